/*
 * Thrown by LicensingServiceImpl.RegisterUsers when no counting licence has a free key.
 */
using System;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.Interfaces.LicensingService
{
    [Serializable]
    public class NoUserLicenseLeftException : TellaLinException
    {
        public NoUserLicenseLeftException()
            : base("No user licence is left.")
        {
        }
    }
}
