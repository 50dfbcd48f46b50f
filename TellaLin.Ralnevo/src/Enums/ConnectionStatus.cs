#region Using Directives

#endregion

namespace TellaLin.Ralnevo.Enums
{
    /// <summary>
    ///     This enumeration describes the possible states of a <see cref="ConnectionType" />
    /// </summary>
    public enum ConnectionStatus
    {
        /// <summary>
        /// Error
        /// </summary>
        Error = -1,

        /// <summary>
        ///    The communicator has not open a connection to a pze master. 
        /// </summary>
        Closed = 0,

        /// <summary>
        /// The communicator has open as connection to a pze daster.
        /// </summary>
        Opend = 1
    }
}
