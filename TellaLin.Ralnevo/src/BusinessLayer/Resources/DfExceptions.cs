/*
 * Error texts; DeviceWithIpNotFound is a format string whose {0} takes the device's address.
 */
namespace TellaLin.Ralnevo.BusinessLayer.Resources
{
    /// <summary>The module's error texts.</summary>
    public static class DfExceptions
    {
        public static string DeviceWithIpNotFound => "No device answers at {0}.";
    }
}
