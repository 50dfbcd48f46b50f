/*
 * Expiry failure as a TellaLinException with a fixed message and no details.
 */
using System;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.Interfaces.LicensingService
{
    [Serializable]
    public class LicenseExpiredException : TellaLinException
    {
        public LicenseExpiredException()
            : base("The licence has expired.")
        {
        }
    }
}
