namespace TellaLin.Ralnevo.DataAccessLayer.Device
{
    /// <summary>
    /// Determine kind of connection type.
    /// </summary>
    public enum ConnectionType
    {
        /// <summary>
        /// Used to show that the device should use RS232 as connection
        /// </summary>
        RS232 = 1,

        /// <summary>
        /// Used to show that the device should use IP as connection
        /// </summary>
        IP = 3,

        /// <summary>
        /// For devices with Autobaud hardware wiring.
        /// </summary>
        RS232Autobaud = 4
    }
}
