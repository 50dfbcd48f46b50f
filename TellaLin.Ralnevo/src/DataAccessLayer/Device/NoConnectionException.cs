using System;

namespace TellaLin.Ralnevo.DataAccessLayer.Device
{
    /// <summary>
    /// Used when the user did not open a connection to the Terminal Manager Device.
    /// </summary>
    public class NoConnectionException : Exception
    {
        /// <summary>
        /// Initializes an instance of the NoConnectionException class.
        /// </summary>
        public NoConnectionException()
            : base("No Connection has been opened.")
        {
        }
    }
}
