using System;

namespace TellaLin.Ralnevo.DataAccessLayer.Device
{
    /// <summary>
    /// Indicates that a csv list has not been imported correctly.
    /// </summary>
    public class ListImportFailedException : Exception
    {
        /// <summary>
        /// creates a new instance of the exception.
        /// </summary>
        /// <param name="filename">name of the file</param>
        /// <param name="errorMessage">the error message</param>
        public ListImportFailedException(string filename, string errorMessage)
            : base(string.Format("Import of file '{0}' failed with message: {1}", filename, errorMessage))
        {
        }
    }
}
