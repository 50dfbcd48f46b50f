using System;

namespace TellaLin.Ralnevo.DataAccessLayer.Device
{
    /// <summary>
    /// Determine Ethernet connection technology.
    /// </summary>
    public enum IpConnectionType
    {
        /// <summary>
        /// Used to state that no Dialer was used while establishing the connection.
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// Used to state that the Dialer is Passive.
        /// </summary>
        [Obsolete("Passiv connection will be replaced with SemiAutomatic Connection", true)]
        Passiv = 1,
        /// <summary>
        /// Used to state that the Dialer is Active.
        /// </summary>
        Active = 2,
        /// <summary>
        /// Used to state that the Dialer is SemiAutomatic.
        /// </summary>
        SemiAutomatic = 3,
        /// <summary>
        /// Used to state that the Dialer is LegacyPolling.
        /// </summary>
        LegacyPolling = 4
    }
}
