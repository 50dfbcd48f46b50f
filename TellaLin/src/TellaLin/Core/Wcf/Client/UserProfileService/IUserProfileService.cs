using System.ServiceModel;

namespace TellaLin.Core.Wcf.Client.UserProfileService
{
    /// <summary>The userprofile service of the application server (no member is called here).</summary>
    [ServiceContract]
    public interface IUserProfileService
    {
    }
}
