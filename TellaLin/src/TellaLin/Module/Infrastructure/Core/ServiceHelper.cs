using System;
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.Module.Infrastructure.Core
{
    public static class ServiceHelper
    {
        /// <summary>Runs the action; an exception is handed to onException and comes back as the fault, else null.</summary>
        public static TpFault ExecuteSafeCall(Action<Exception> onException, Action action)
        {
            try
            {
                action();
                return null;
            }
            catch (Exception e)
            {
                onException(e);
                return new TpFault(e);
            }
        }
    }
}
