using System;

namespace TellaLin.Ralnevo.DataAccessLayer.Device
{
    /// <summary>
    /// Indicates that a csv ListData has not been uploaded correctly to the Terminal Manager Device.
    /// </summary>
    public class ListUploadFailedException : Exception
    {
        /// <summary>
        /// creates a new instance of the exception.
        /// </summary>
        /// <param name="filename">name of the file</param>
        public ListUploadFailedException(string filename)
            : base(string.Format("Upload of file '{0}' failed", filename))
        {
        }
    }
}
