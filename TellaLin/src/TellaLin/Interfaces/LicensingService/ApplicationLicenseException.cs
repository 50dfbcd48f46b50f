/*
 * Licence failure as a TellaLinException with a fixed message; its constructor takes no details.
 */
using System;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.Interfaces.LicensingService
{
    [Serializable]
    public class ApplicationLicenseException : TellaLinException
    {
        public ApplicationLicenseException()
            : base("The application licence is not valid.")
        {
        }
    }
}
