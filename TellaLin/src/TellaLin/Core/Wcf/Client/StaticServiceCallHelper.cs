using System;
using System.ServiceModel;
using TellaLin.Core.Services.AuthenticationService.Dto;

namespace TellaLin.Core.Wcf.Client
{
    /// <summary>Runs service calls so that a communication failure becomes an error text.</summary>
    public static class StaticServiceCallHelper
    {
        /// <summary>Runs the call; false with the error's text when it or the channel fails.</summary>
        public static bool SecuredWebCall(ICommunicationObject client, out string errorMessage, Action call)
        {
            errorMessage = string.Empty;
            try
            {
                call();
                return true;
            }
            catch (Exception e) when (e is CommunicationException || e is TimeoutException || e is ObjectDisposedException)
            {
                errorMessage = e.Message;
                client?.Abort();
                return false;
            }
        }

        /// <summary>True when the call succeeded without a fault; else the error text is the fault's, where there is one.</summary>
        public static bool EvaluateFault(TpFault fault, bool success, ref string errorMessage)
        {
            if (fault != null)
                errorMessage = fault.Message;
            return success && fault == null;
        }
    }
}
