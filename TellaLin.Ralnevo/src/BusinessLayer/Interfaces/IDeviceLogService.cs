#region Using Directives

using System;
using System.Collections.Generic;
using TellaLin.Dao;
using TellaLin.Ralnevo.DataAccessLayer.Database;
using TellaLin.Ralnevo.Enums;

#endregion

namespace TellaLin.Ralnevo.BusinessLayer.Interfaces
{
    /// <summary>
    ///     This interface provides services related to the
    ///     device / time entry logging.
    /// </summary>
    public interface IDeviceLogService
    {
        /// <summary>
        ///     Archives the successfull upload to/from the device.
        /// </summary>
        /// <param name="connection"> The database connection. </param>
        /// <param name="device">     The device. </param>
        /// <param name="uploadType"> The upload type. </param>
        void ArchiveDeviceUploadSuccess(ITellaLinConnection connection, IDevice device, UploadType uploadType);

        /// <summary>
        ///     Archives the error upload to/from the device.
        /// </summary>
        /// <param name="connection"> The database connection. </param>
        /// <param name="device">     The device. </param>
        /// <param name="uploadType"> The upload type. </param>
        /// <param name="exception">  The exception. </param>
        void ArchiveDeviceUploadError(
            ITellaLinConnection connection,
            IDevice              device,
            UploadType           uploadType,
            Exception            exception);

        /// <summary>
        ///     Loads the device log of the given number of days.
        /// </summary>
        /// <param name="connection">  The database connection. </param>
        /// <param name="daysToLoad">  The days to load. </param>
        IEnumerable<IDeviceLog> LoadDeviceLog(ITellaLinConnection connection, int daysToLoad);

        /// <summary>
        ///     Loads the archive table sets.
        /// </summary>
        /// <param name="connection">   The database connection. </param>
        /// <param name="daysToLoad">   The days to load in a descending order. </param>
        /// <param name="maxResults">   The max results. </param>
        /// <param name="searchString"> The search string for the searchable columns. </param>
        IEnumerable<IArchiveTableSet> LoadArchiveTableSets(
            ITellaLinConnection connection,
            int                  daysToLoad,
            int                  maxResults,
            string               searchString);

        /// <summary>
        ///     Searches the archived table sets.
        /// </summary>
        /// <param name="connection"> The database connection. </param>
        /// <param name="search">     The search. </param>
        IEnumerable<IArchiveTableSet> SearchArchivedTableSets(ITellaLinConnection connection,
                                                              IArchiveTableSetSearch search);
    }
}
