#region Using Directives

using System;

#endregion

namespace TellaLin.Ralnevo.Enums
{
    /// <summary>
    ///     Describes the possible IP connection types.
    /// </summary>
    public enum IpConnectionType
    {
        /// <summary>
        /// The type is unknown, yet.
        /// </summary>
        Undefined = 0,

        /// <summary>
        ///     Passiv connection type will be replaced with semi automatic
        /// </summary>
        [Obsolete("Passiv connection will be replaced with SemiAutomatic Connection", true)]
        // ReSharper disable once InconsistentNaming
        Passiv = 1,

        /// <summary>
        ///  The type is Active.
        /// </summary>
        Active = 2,

        /// <summary>
        ///     The type is SemiAutomatic.
        /// </summary>
        SemiAutomatic = 3,

        /// <summary>
        /// The type is LegacyPolling.
        /// </summary>
        LegacyPolling = 4
    }
}
