#region Using Directives

#endregion

namespace TellaLin.Ralnevo.Enums
{
    /// <summary>
    ///     Describes the connection types of the pze masters.
    /// </summary>
    public enum ConnectionType
    {
        /// <summary>
        ///     An RS232 connection wiht a baud rate of 38400
        /// </summary>
        RS232 = 1,
        
        /// <summary>
        ///     An IP connection - documented as an TCP ip connection
        /// </summary>
        IP = 3,

        /// <summary>
        ///  An RS232 connetion with the AutoBaud functionality on - baud will be controlled by the module
        /// </summary>
        RS232Autobaud = 4
    }
}
