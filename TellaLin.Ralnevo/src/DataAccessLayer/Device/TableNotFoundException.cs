using System;

namespace TellaLin.Ralnevo.DataAccessLayer.Device
{
    /// <summary>
    /// Indicates, that the named table could not be found
    /// </summary>
    public class TableNotFoundException : Exception
    {
        /// <summary>
        /// creates a new instance of the exception.
        /// </summary>
        /// <param name="tableName">the table name</param>
        public TableNotFoundException(string tableName)
            : base("The table " + tableName + " could not be found.")
        {
        }
    }
}
