using System.ServiceModel;

namespace TellaLin.Core.Wcf.Client.ReportingService
{
    /// <summary>The reporting service of the application server (no member is called here).</summary>
    [ServiceContract]
    public interface IReportingService
    {
    }
}
