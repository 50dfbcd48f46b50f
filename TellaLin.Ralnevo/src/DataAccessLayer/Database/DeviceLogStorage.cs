/*
 * Writes device log entries and queries them back. Saving copies the caller's object into a
 * DeviceLog and flat-saves it inside a committed transaction. Searching builds a LINQ query from
 * whichever criteria in the search object are set and returns the matches newest first as a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Utils;
using PrilaVia.Utils.Logging;
using TellaLin.Common.DataAccess;
using TellaLin.Dao;
using TellaLin.Ralnevo.Enums;

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    public class DeviceLogStorage : RalnevoDataAccessBase, IDeviceLogStorage
    {
        public DeviceLogStorage(ITechLogService logService) : base(logService)
        {
        }

        public void SaveDeviceLog(ITellaLinConnection connection, IDeviceLog deviceLog)
        {
            TechLogService.LogMethodInvocation(GetType(), "SaveDeviceLog", deviceLog);
            if (deviceLog == null)
                throw new ArgumentNullException("deviceLog");
            // Cloning into the mapped DeviceLog type lets any IDeviceLog implementation,
            // DeviceLogStub included, be saved.
            var modDeviceLog = deviceLog.Clone<DeviceLog, IDeviceLog>();

            using (var transaction = new Transaction(this, connection))
            {
                transaction.Mapper.FlatSave(modDeviceLog);

                transaction.Commit();
            }
        }

        public IEnumerable<IDeviceLog> SearchDeviceLog(ITellaLinConnection connection, IDeviceLog search)
        {
            TechLogService.LogMethodInvocation(GetType(), "SearchDeviceLog", search);
            // A null search becomes an empty stub, whose unset date, description and connection
            // leave those filters off.
            search = search ?? new DeviceLogStub();
            using (var provider = new LinqProvider(connection))
            {
                var query = provider.DeviceLogs;

                if (search.Created != DateTime.MinValue)
                    query = query.Where(log => log.Created >= search.Created);

                if (!string.IsNullOrEmpty(search.Description))
                {
                    var desc = search.Description.Trim().ToUpper();
                    // Matches case-insensitively on trimmed text, so " Reader " becomes "READER"
                    // and finds "Main reader 2".
                    query = query.Where(log => log.Description.Trim().ToUpper().Contains(desc));
                }

                if (!string.IsNullOrEmpty(search.Connection))
                    query = query.Where(log => log.Connection == search.Connection);

                if (search.UploadType != UploadType.Undefined)
                    query = query.Where(log => log.UploadType == search.UploadType);

                // ToList runs the query while the provider is still open, before the using block
                // disposes it.
                return query.OrderByDescending(l => l.Created).ToList();
            }
        }
    }
}
