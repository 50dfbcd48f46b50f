/*
 * Records device upload outcomes and reads device logs and archived table sets back. Each method
 * except SearchArchivedTableSets first logs its own invocation through the tech log service and
 * then delegates. An upload outcome is mapped into a DeviceLogStub and saved through the device
 * log storage. A read builds a search object from a day count relative to today and passes it to
 * the matching storage.
 */
using System;
using System.Collections.Generic;
using PrilaVia.Utils;
using PrilaVia.Utils.Logging;
using TellaLin.Dao;
using TellaLin.Ralnevo.BusinessLayer.Interfaces;
using TellaLin.Ralnevo.BusinessLayer.Mappings;
using TellaLin.Ralnevo.DataAccessLayer.Database;
using TellaLin.Ralnevo.Enums;

namespace TellaLin.Ralnevo.BusinessLayer.ServiceImplementation
{
    public class DeviceLogService : IDeviceLogService
    {
        public DeviceLogService(ITechLogService techLogService, IDeviceLogStorage deviceLogStorage,
                                IPzeTableSetArchiveStorage archiveStorage)
        {
            TechLogService = techLogService;
            DeviceLogStorage = deviceLogStorage;
            ArchiveStorage = archiveStorage;
        }

        protected IDeviceLogStorage DeviceLogStorage { get; set; }

        protected ITechLogService TechLogService { get; set; }

        protected IPzeTableSetArchiveStorage ArchiveStorage { get; set; }

        #region IDeviceLogService Members

        public void ArchiveDeviceUploadSuccess(ITellaLinConnection connection, IDevice device, UploadType uploadType)
        {
            TechLogService.LogMethodInvocation(GetType(), "ArchiveDeviceUploadSuccess", device, uploadType);

            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            // A null exception marks the entry as a success. ArchiveDeviceUploadError calls the
            // same mapping with the caught exception instead.
            DeviceLogStub log = DeviceLogMapping.ToDeviceLog(device, uploadType, null);
            DeviceLogStorage.SaveDeviceLog(connection, log);
        }

        public void ArchiveDeviceUploadError(ITellaLinConnection connection, IDevice device, UploadType uploadType, Exception exception)
        {
            TechLogService.LogMethodInvocation(GetType(), "ArchiveDeviceUploadError", device, uploadType, exception);

            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            DeviceLogStub log = DeviceLogMapping.ToDeviceLog(device, uploadType, exception);
            DeviceLogStorage.SaveDeviceLog(connection, log);
        }

        public IEnumerable<IDeviceLog> LoadDeviceLog(ITellaLinConnection connection, int daysToLoad)
        {
            TechLogService.LogMethodInvocation(GetType(), "LoadDeviceLog", daysToLoad);

            // The stub serves only as a search filter. Its Created value is TimeHelper.Today moved
            // back by daysToLoad days, so a daysToLoad of 7 searches from the same day one week
            // earlier.
            IDeviceLog log = new DeviceLogStub
                             {
                                 Created = TimeHelper.Today.AddDays(-daysToLoad)
                             };

            return DeviceLogStorage.SearchDeviceLog(connection, log);
        }

        public IEnumerable<IArchiveTableSet> LoadArchiveTableSets(ITellaLinConnection connection, int daysToLoad, int maxResults,
                                                                  string searchString)
        {
            TechLogService.LogMethodInvocation(GetType(), "LoadArchiveTableSets", daysToLoad);

            // The date bound is built the same way as in LoadDeviceLog. maxResults goes into
            // LastRow and searchString into SearchValue, and neither is checked here.
            IArchiveTableSetSearch search = new ArchiveTableSetSearchStub
            {
                SearchFromDate = TimeHelper.Today.AddDays(-daysToLoad),
                LastRow = maxResults,
                SearchValue = searchString
            };

            return ArchiveStorage.SearchArchivePzeTableSets(connection, search);
        }

        /// <summary>
        /// The caller builds the search object, and it goes straight to the archive storage without
        /// the invocation being logged.
        /// </summary>
        public IEnumerable<IArchiveTableSet> SearchArchivedTableSets(ITellaLinConnection connection, IArchiveTableSetSearch search)
        {
            return ArchiveStorage.SearchArchivePzeTableSets(connection, search);
        }

        #endregion
    }
}
