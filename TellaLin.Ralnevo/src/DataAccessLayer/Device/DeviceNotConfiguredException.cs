using System;

namespace TellaLin.Ralnevo.DataAccessLayer.Device
{
    /// <summary>
    /// Indicates, that configuration data is missing.
    /// </summary>
    public class DeviceNotConfiguredException : Exception
    {
        /// <summary>
        /// creates a new instance of the exception.
        /// </summary>
        public DeviceNotConfiguredException()
            : base("The Ralnevo Device has not been correctly configured.")
        {
        }
    }
}
