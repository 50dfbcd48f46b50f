using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Dao.Users
{
    public interface IUser : ICoreUser
    {
        /// <summary>The name under which the user's data are shown and saved.</summary>
        string SaveAsName { get; }
        string Md5PassHash { get; set; }
        UserRights Rights { get; set; }
        UserAccountType UserAccountType { get; set; }
    }
}
