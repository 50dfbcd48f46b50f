/*
 * Loads, searches, saves and deletes devices, and hands out free channel numbers. Reads go through
 * a LinqProvider that each method disposes, so results are materialized with ToList or
 * FirstOrDefault first. Writes run in a Transaction that is committed explicitly before it is
 * disposed. SaveDevice chooses insert or update by looking up the device id, and DeleteDevices
 * removes the DF_TRANSPONDER_DEVICE links before the device rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrilaVia.Data;
using PrilaVia.Utils;
using PrilaVia.Utils.Logging;
using TellaLin.Common.DataAccess;
using TellaLin.Common.DataAccess.Mappings;
using TellaLin.Dao;
using TellaLin.Ralnevo.Enums;

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    public class DeviceManager : RalnevoDataAccessBase, IDeviceManager
    {
        public DeviceManager(ITechLogService logService) : base(logService)
        {
        }

        public IEnumerable<IDevice> LoadAllDevices(ITellaLinConnection connection)
        {
            TechLogService.LogMethodInvocation(GetType(), "LoadAllDevices");
            using (var dataContext = new LinqProvider(connection))
            {
                return dataContext.Devices.ToList();
            }
        }

        public IEnumerable<IDevice> SearchDevices(ITellaLinConnection connection, IDeviceSearch deviceSearch)
        {
            // A null search becomes an empty DeviceSearchStub; its unset strings skip the address,
            // description and serial filters.
            deviceSearch = deviceSearch ?? new DeviceSearchStub();

            TechLogService.LogMethodInvocation(GetType(), "SearchDevices", deviceSearch);
            using (var dataContext = new LinqProvider(connection))
            {
                var query = dataContext.Devices;

                // IsServiceRequested keeps devices that have any pending request; if a specific
                // ServiceRequest is also given, both conditions apply.
                if (deviceSearch.IsServiceRequested)
                    query = query.Where(device => device.ServiceRequest != ServiceRequest.None);
                if (deviceSearch.ServiceRequest != ServiceRequest.None)
                    query = query.Where(device => device.ServiceRequest == deviceSearch.ServiceRequest);
                if (!string.IsNullOrEmpty(deviceSearch.IpAddress))
                    query = query.Where(device => device.IpAddress == deviceSearch.IpAddress);
                if (deviceSearch.IpConnectionType != IpConnectionType.Undefined)
                    query = query.Where(device => device.IpConnectionType == deviceSearch.IpConnectionType);
                // Compares trimmed, upper-cased text by containment, so " door " matches "Back
                // Door 1".
                if (!string.IsNullOrEmpty(deviceSearch.Description))
                    query = query.Where(device =>
                        device.Description.Trim().ToUpper().Contains(deviceSearch.Description.Trim().ToUpper()));
                if (!string.IsNullOrEmpty(deviceSearch.SerialNr))
                    query = query.Where(device => device.SerialNr == deviceSearch.SerialNr);

                return query.ToList();
            }
        }

        public IDevice SaveDevice(ITellaLinConnection connection, IDevice device)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            TechLogService.LogMethodInvocation(GetType(), "SaveDevice", device);
            using (var uow = new Transaction(this, connection))
            {
                // Looks up the stored row by id; null means the device is not in the table yet, so
                // it is cloned into a new Device and marked IsNew for insertion.
                var dbDevice = uow.Mapper.FlatLoad(typeof(Device), device.Id) as Device;
                if (dbDevice == null)
                {
                    dbDevice = device.Clone<Device, IDevice>();
                    dbDevice.IsNew = true;
                }
                else
                {
                    // For an existing row, copies the incoming values onto the loaded Device,
                    // which is then saved as an update; the mapped Device is returned, not the
                    // caller's object.
                    ObjectHelper.CopyMembers(device, dbDevice, true, true);
                    dbDevice.IsNew = false;
                }

                uow.Mapper.FlatSave(dbDevice);

                uow.Commit();

                return dbDevice;
            }
        }

        public void DeleteDevices(ITellaLinConnection connection, IEnumerable<Guid> deviceIds)
        {
            if (deviceIds == null)
                throw new ArgumentNullException("deviceIds");

            using (var uow = new Transaction(this, connection))
            {
                // Casts to INativePersister to run raw SQL; the explicit cast throws
                // InvalidCastException if the mapper uses another persister type.
                var nativePersister = (INativePersister)uow.Mapper.Persister;
                foreach (var id in deviceIds)
                {
                    // For each id, deletes the link rows in DF_TRANSPONDER_DEVICE that point at
                    // the device, then the device row; all statements share one transaction,
                    // committed once after the loop.
                    nativePersister.ExecuteWithParameter
                        ("DELETE FROM #SR#DF_TRANSPONDER_DEVICE WHERE PROPERTY=@p01", id);
                    nativePersister.ExecuteWithParameter
                        ("DELETE FROM #SR#DF_DEVICES WHERE ID=@p01", id);
                }
                uow.Commit();
            }
        }

        public IDevice LoadDevice(ITellaLinConnection connection, Guid pzeMasterId)
        {
            // Rejects Guid.Empty up front; an id that matches no device returns null from
            // FirstOrDefault.
            if (pzeMasterId == Guid.Empty)
            {
                throw new ArgumentException("The PzeMasterId is Empty", "pzeMasterId");
            }

            using (var dataContext = new LinqProvider(connection))
            {
                return dataContext.Devices.FirstOrDefault(pze => pze.Id == pzeMasterId);
            }
        }

        public IDevice CreateDevice()
        {
            return new Device();
        }

        /// <summary>
        /// Takes n as the number of devices and first searches downward from n+1 to 1 for a channel
        /// no device uses. For example, with devices on channels 1, 2 and 4, it tries 4, which is
        /// taken, and returns 3. Only if every channel from 1 to n+1 is taken does it search upward
        /// from n+2 to 249, and it throws NotSupportedException if that finds nothing.
        /// </summary>
        public int GetNewChannelId(ITellaLinConnection connection)
        {
            using (var dataContext = new LinqProvider(connection))
            {
                var devices = dataContext.Devices;
                var count = devices.Count() + 1;
                for (var freeChannel = count; freeChannel > 0; freeChannel--)
                {
                    if (devices.FirstOrDefault(d => d.ChannelId == freeChannel) == null)
                        return freeChannel;
                }
                for (var freeChannel = count + 1; freeChannel < 250; freeChannel++)
                {
                    if (devices.FirstOrDefault(d => d.ChannelId == freeChannel) == null)
                        return freeChannel;
                }

                throw new NotSupportedException("We could not found any unused channel");
            }
        }
    }
}
