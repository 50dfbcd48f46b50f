using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Dao;

namespace TellaLin.Core.Services.AuthenticationService
{
    /// <summary>Checks a caller on the server side.</summary>
    public interface IInternalAuthentication
    {
        /// <summary>The caller's mandant connection when it may use the permission; else null and the fault.</summary>
        ITellaLinConnection Evaluate(TpAuthentication authentication, out TpFault fault, string permission);
    }
}
