/*
 * Manages the registered terminals, loading, searching, deleting and saving device records through
 * the device manager. It reads a terminal's serial number and type over IP through the device
 * communicator. Saving a device with an IP address first reads its hardware info, then deletes
 * every other record with that IP, or with the same serial number when there is no IP.
 * AddDeviceAutomatically scans the host's /24 network using ping and a TCP port check. It reads
 * the first terminal that responds and stores it the same way. All communicator calls use a
 * channel id obtained from the device manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using TellaLin.Dao;
using TellaLin.Ralnevo.BusinessLayer.Interfaces;
using TellaLin.Ralnevo.DataAccessLayer;
using TellaLin.Ralnevo.DataAccessLayer.Database;
using TellaLin.Ralnevo.DataAccessLayer.Device;
using TellaLin.Ralnevo.Enums;
using TellaLin.Ralnevo.BusinessLayer.Resources;

namespace TellaLin.Ralnevo.BusinessLayer.ServiceImplementation
{
    public class DeviceManagementService : IDeviceManagementService
    {
        public DeviceManagementService(ITechLogService techLogService, IDeviceManager deviceManager,
                                       IDeviceCommunicator deviceCommunicator)
        {
            TechLogService = techLogService;
            DeviceManager = deviceManager;
            DeviceCommunicator = deviceCommunicator;
        }

        protected IDeviceManager DeviceManager { get; private set; }

        protected ITechLogService TechLogService { get; private set; }

        protected IDeviceCommunicator DeviceCommunicator { get; private set; }

        #region IDeviceManagementService Members

        public IEnumerable<IDevice> LoadAllDevices(ITellaLinConnection connection)
        {
            TechLogService.LogMethodInvocation(GetType(), "LoadAllDevices");
            return DeviceManager.LoadAllDevices(connection);
        }

        public IEnumerable<IDevice> SearchDevices(ITellaLinConnection connection, IDeviceSearch deviceSearch)
        {
            TechLogService.LogMethodInvocation(GetType(), "SearchDevices");
            return DeviceManager.SearchDevices(connection, deviceSearch);
        }

        public void DeleteDevices(ITellaLinConnection connection, IEnumerable<Guid> deviceIds)
        {
            TechLogService.LogMethodInvocation(GetType(), "DeleteDevice", deviceIds);
            DeviceManager.DeleteDevices(connection, deviceIds);
        }

        /// <summary>
        /// Decides IsNew from whether a record with the same Id already exists and fills in a
        /// channel id when none is given. For IP devices it takes the serial number and type from
        /// the hardware, then removes duplicates before saving.
        /// </summary>
        public IDevice SaveDevice(ITellaLinConnection connection, IDevice deviceToAdd)
        {
            if (deviceToAdd == null)
            {
                throw new ArgumentNullException("deviceToAdd");
            }

            TechLogService.LogMethodInvocation(GetType(), "SaveDevice", deviceToAdd.Description, deviceToAdd.IpAddress);

            if (string.IsNullOrEmpty(deviceToAdd.IpAddress))
            {
                deviceToAdd.IpAddress = "0.0.0.0";
            }

            IDevice existingDevice = DeviceManager.LoadDevice(connection, deviceToAdd.Id);
            if (existingDevice != null)
            {
                deviceToAdd.IsNew = false;

                // A channel id of 0 means none was given. An existing record keeps its stored
                // channel, while a new one gets a fresh id from the device manager.
                if (deviceToAdd.ChannelId == 0)
                {
                    deviceToAdd.ChannelId = existingDevice.ChannelId;
                }
            }
            else
            {
                deviceToAdd.IsNew = true;

                if (deviceToAdd.ChannelId == 0)
                {
                    deviceToAdd.ChannelId = DeviceManager.GetNewChannelId(connection);
                }
            }

            IEnumerable<IDevice> devices;
            if (deviceToAdd.IpAddress != "0.0.0.0")
            {
                // Talks to the terminal with a 20000 ms connection timeout. A communicator
                // exception propagates and nothing is saved.
                IDevice deviceToDelete = this.ReadDeviceInfo(deviceToAdd.ChannelId, deviceToAdd.IpAddress, deviceToAdd.Port, 20000);
                if (deviceToDelete == null)
                {
                    throw new ApplicationException(string.Format(DfExceptions.DeviceWithIpNotFound, deviceToAdd.IpAddress));
                }

                // The hardware's serial number and type overwrite whatever values the caller sent.
                deviceToAdd.SerialNr = deviceToDelete.SerialNr;
                deviceToAdd.DeviceType = deviceToDelete.DeviceType;

                devices = DeviceManager.SearchDevices(connection, new DeviceSearchStub { IpAddress = deviceToAdd.IpAddress }).Where(d => d.Id != deviceToAdd.Id).ToList();
            }
            else
            {
                devices = DeviceManager.SearchDevices(connection, new DeviceSearchStub { SerialNr = deviceToAdd.SerialNr }).Where(d => d.Id != deviceToAdd.Id).ToList();
            }

            // Duplicates are deleted before the save, and only when there are any.
            if (devices.Any())
            {
                DeviceManager.DeleteDevices(connection, devices.Select(device => device.Id));
            }

            return DeviceManager.SaveDevice(connection, deviceToAdd);
        }

        /// <summary>
        /// Loads each device by Id, sets the request, saves the device and collects the saved
        /// instances in input order. An empty id list returns an empty list and changes nothing.
        /// </summary>
        public IEnumerable<IDevice> SetServiceRequest(ITellaLinConnection connection, IEnumerable<Guid> deviceIds, ServiceRequest request)
        {
            TechLogService.LogMethodInvocation(GetType(), "SetServiceRequest", deviceIds, request);
            var devices = new List<IDevice>();
            foreach (Guid deviceId in deviceIds)
            {
                IDevice device = DeviceManager.LoadDevice(connection, deviceId);
                device.ServiceRequest = request;
                device = DeviceManager.SaveDevice(connection, device);
                devices.Add(device);
            }

            return devices;
        }

        /// <summary>
        /// Searches once per listed connection type and saves every device found individually. A
        /// type listed twice updates its devices twice, and an empty array changes nothing.
        /// </summary>
        public void SetServiceRequest(ITellaLinConnection connection, ServiceRequest request, IpConnectionType[] connectionTypes)
        {
            TechLogService.LogMethodInvocation(GetType(), "SetServiceRequest", request);
            foreach (IpConnectionType connectionType in connectionTypes)
            {
                IDeviceSearch search = new DeviceSearchStub { IpConnectionType = connectionType};
                foreach (IDevice device in DeviceManager.SearchDevices(connection, search))
                {
                    device.ServiceRequest = request;
                    DeviceManager.SaveDevice(connection, device);
                }
            }
        }

        /// <summary>
        /// Only the first device found with the serial number gets the current time as its alive
        /// ping. An unknown serial number is ignored without error.
        /// </summary>
        public void UpdateAlivePing(ITellaLinConnection connection, string serialNr)
        {
            TechLogService.LogMethodInvocation(GetType(), "UpdateAlivePing");
            IDeviceSearch search = new DeviceSearchStub { SerialNr = serialNr };
            IDevice device = DeviceManager.SearchDevices(connection, search).FirstOrDefault();
            if (device != null)
            {
                device.LastAlivePing = TimeHelper.Now();
                DeviceManager.SaveDevice(connection, device);
            }
        }

        /// <summary>
        /// Returns null when no device has this serial number. With several matches, the first one
        /// returned by the search is used.
        /// </summary>
        public IDevice LoadDeviceBySerialNr(ITellaLinConnection connection, string serialNr)
        {
            TechLogService.LogMethodInvocation(GetType(), "LoadDeviceBySerialNr", serialNr);
            IDeviceSearch search = new DeviceSearchStub { SerialNr = serialNr };
            return DeviceManager.SearchDevices(connection, search).FirstOrDefault();
        }

        /// <summary>
        /// Manual adding goes through the same SaveDevice path, including the hardware read for
        /// devices with an IP address.
        /// </summary>
        public IDevice AddDeviceManually(ITellaLinConnection connection, IDevice deviceToAdd)
        {
            return SaveDevice(connection, deviceToAdd);
        }

        /// <summary>
        /// Describes the terminal at the address as a legacy-polling IP device, using the serial
        /// number and type the hardware reports.
        /// </summary>
        private IDevice ReadDeviceInfo(int channelid, string deviceIpAddress, int port, int timeout)
        {
            IDevice device = new DeviceStub();
            try
            {
                DeviceCommunicator.OpenIpConnection(channelid, deviceIpAddress, port, timeout);
                DeviceType deviceType;
                string serialNr;
                DeviceCommunicator.GetHardwareInfo(channelid, out serialNr, out deviceType);

                device.SerialNr = serialNr;
                device.DeviceType = deviceType;
                device.ChannelId = channelid;
                device.Port = port;
                device.IpAddress = deviceIpAddress;
                device.IpConnectionType = IpConnectionType.LegacyPolling;
                device.Connection = ConnectionType.IP;
            }
            finally
            {
                // The channel is closed even when opening or reading fails, so the caller can
                // reuse the same channel id for the next address. The exception still reaches the
                // caller.
                DeviceCommunicator.CloseConnection(channelid);
            }

            return device;
        }

        /// <summary>
        /// Scans the host's /24 network for an unregistered terminal listening on the port and
        /// returns the first one found, or null if none answers. With dontSaveDevice set, it
        /// returns the device without changing the database.
        /// </summary>
        public IDevice AddDeviceAutomatically(ITellaLinConnection connection, int port, bool dontSaveDevice = false)
        {
            TechLogService.LogMethodInvocation(GetType(), "AddDeviceAutomatically", port);
            List<int> addresses = DeviceManager.LoadAllDevices(connection).Where(d => d.Connection == ConnectionType.IP)
                                         .Select(d => int.Parse(d.IpAddress.Substring(d.IpAddress.LastIndexOf('.') + 1)))
                                         .ToList();
            // The module's host address setting (HOST_ADDRESS) is this host's address, and the scan
            // covers that address's /24 range only.
            string localip = IoC.Kernel.Get<AppSettings>().HostAddress;
            // Adding the host's own last octet keeps the scan from probing this machine.
            addresses.Add(int.Parse(localip.Substring(localip.LastIndexOf('.') + 1)));
            string first3Octetts = localip.Substring(0, localip.LastIndexOf('.') + 1);
            // One channel id is taken for the whole scan and reused for every candidate's hardware
            // read.
            int channelid = DeviceManager.GetNewChannelId(connection);
            // Set once the found terminal is being stored; a failure from then on ends the scan.
            bool storing = false;

            // Makes two passes over the network, with ping timeouts of 100 ms and then 200 ms. A
            // host missed in the first pass is pinged again with the longer wait.
            for (int time_out = 100; time_out <= 0xc8; time_out += 100)
            {
                TechLogService.LogFieldContent(GetType(), "PingTime", time_out);
                // Each pass creates its own Ping and disposes it when the pass ends.
                using var pSender = new Ping();
                for (int j = 0; j < 0x40; j++)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        // Exceptions thrown before storing is set, such as ping errors or a failed
                        // hardware read, only skip the current address.
                        try
                        {
                            // j and i together cover octets 0 to 255 in interleaved order. j=0
                            // gives 0, 64, 128 and 192, then j=1 gives 1, 65, 129 and 193, and so
                            // on.
                            int lastOctett = (i * 0x40) + j;
                            string ip = first3Octetts + lastOctett;

                            if (addresses.Contains(lastOctett))
                            {
                                continue;
                            }

                            TechLogService.LogFieldContent(GetType(), "Ping Ip", ip);
                            PingReply reply = pSender.Send(ip, time_out);
                            if ((reply == null) || (reply.Status != IPStatus.Success))
                            {
                                continue;
                            }

                            TechLogService.LogFieldContent(GetType(), "Check Port", port);
                            // A host that answers ping must also accept a TCP connection on the
                            // port within 500 ms. Only then is the hardware read tried, with a
                            // 1000 ms timeout.
                            if (!IsServerUp(ip, port, 500))
                            {
                                continue;
                            }

                            IDevice device = ReadDeviceInfo(channelid, ip, port, 1000);
                            // GetDeviceName throws for unlisted device types. Because storing is
                            // still false at this point, the filter swallows that exception and
                            // the scan continues with the next address.
                            device.Description = GetDeviceName(device.DeviceType);

                            if (dontSaveDevice)
                            {
                                return device;
                            }

                            // From here on the catch filter no longer applies, so a failure while
                            // deleting or saving reaches the caller instead of continuing the
                            // scan.
                            storing = true;
                            // Existing records with this IP are deleted before the new device is
                            // saved.
                            IEnumerable<IDevice> devices = DeviceManager.SearchDevices(connection, new DeviceSearchStub { IpAddress = device.IpAddress });
                            DeviceManager.DeleteDevices(connection, devices.Select(d => d.Id));

                            device = DeviceManager.SaveDevice(connection, device);
                            return device;
                        }
                        catch (Exception) when (!storing)
                        {
                            continue;
                        }
                    }
                }
            }

            // Reached when neither pass found a terminal that passed every check.
            return null;
        }

        /// <summary>
        /// Returns whether a TCP connection to server and port completes within timeout
        /// milliseconds. A timeout or a SocketException gives false, and other exception types
        /// propagate.
        /// </summary>
        public static bool IsServerUp(string server, int port, int timeout)
        {
            bool isUp;
            try
            {
                using (var client = new TcpClient())
                {
                    IAsyncResult result = client.BeginConnect(server, port, null, null);
                    WaitHandle handle = result.AsyncWaitHandle;
                    try
                    {
                        // On timeout the client is closed and a SocketException is thrown, so the
                        // catch below returns false.
                        if (!handle.WaitOne(TimeSpan.FromMilliseconds(timeout), false))
                        {
                            client.Close();
                            throw new SocketException();
                        }

                        // isUp is set before EndConnect. If EndConnect then throws a
                        // SocketException, for example on a refused connection, the catch changes
                        // the result to false.
                        isUp = true;
                        client.EndConnect(result);
                    }
                    finally
                    {
                        handle.Close();
                    }
                }
            }
            catch (SocketException)
            {
                isUp = false;
            }

            return isUp;
        }

        /// <summary>
        /// Gives the description stored for automatically added devices, with Undefined mapped to
        /// "---".
        /// </summary>
        private string GetDeviceName(DeviceType deviceType)
        {
            switch (deviceType)
            {
                case DeviceType.Undefined:
                    return "---";
                case DeviceType.PZEMasterIV:
                    return "PZE Master IV";
                case DeviceType.ZKMasterIV:
                    return "ZK Master IV";
                case DeviceType.BDEMasterIV:
                    return "BDE Master IV";
                case DeviceType.MobilMasterIV:
                    return "Mobil Master IV";
                case DeviceType.MDEBoxIV:
                    return "MDE Box IV";
                case DeviceType.AEMasterIV:
                    return "AE Master IV";
                case DeviceType.TimeboyIV:
                    return "Timeboy IV";
                case DeviceType.ExklusivLineIV:
                    return "Exklusiv Line IV";
                case DeviceType.FlexMasterIV:
                    return "Flex Master IV";
                case DeviceType.TimeboyMobilPZE:
                    return "Timeboy Mobil PZE";
                case DeviceType.EVOLine28:
                    return "EVO Line 2.8";
                case DeviceType.EVOLine35:
                    return "EVO Line 3.5";
                case DeviceType.EVOLine35Universal:
                    return "EVO Line 3.5 Universal";
                case DeviceType.EVOLine43:
                    return "EVO Line 4.3";
                case DeviceType.IPCExtensionA:
                    return "IPC Extension A";
                case DeviceType.IPCExtensionB:
                    return "IPC Extension B";
                case DeviceType.IPCExtensionC:
                    return "IPC Extension C";
                case DeviceType.IOBox:
                    return "IO Box";
                case DeviceType.ZKBox:
                    return "ZK Box";
                case DeviceType.MobilBox:
                    return "Mobil Box";
                case DeviceType.PZEMasterBasic:
                    return "PZE Master Basic";
                default:
                    // Unlisted types throw here, and the scan in AddDeviceAutomatically then
                    // treats that address as a failed candidate.
                    throw new ArgumentOutOfRangeException("deviceType");
            }
        }

        #endregion
    }
}
