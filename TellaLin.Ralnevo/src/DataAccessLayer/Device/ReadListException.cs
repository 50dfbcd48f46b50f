using System;

namespace TellaLin.Ralnevo.DataAccessLayer.Device
{
    /// <summary>
    /// Indicates that a csv ListData has not been read correctly from the Terminal Manager Device.
    /// </summary>
    public class ReadListException : Exception
    {
        /// <summary>
        /// Creates a new instance of the exception.
        /// </summary>
        /// <param name="message">the message</param>
        public ReadListException(string message)
            : base(message)
        {
        }
    }
}
