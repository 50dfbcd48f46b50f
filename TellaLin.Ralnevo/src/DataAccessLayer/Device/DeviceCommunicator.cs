using PrilaVia.Utils;
using PrilaVia.Utils.Logging;
using Ralnevo;

using TellaLin.Ralnevo.Enums;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Text;
using System.IO;
using System.Collections.Specialized;
using TellaLin.Ralnevo.Entities;

namespace TellaLin.Ralnevo.DataAccessLayer.Device
{
    /// <summary>
    /// Default implementation of the <see cref="IDeviceCommunicator">IDeviceCommunicator</see>
    /// interface. Uses the dfc32.dll to contact the device.
    /// </summary>
    public class DeviceCommunicator : IDeviceCommunicator
    {
        private const int DEVICE_ID = 254;
        private const string DUMMY_TRANSPONDERID = "0000000000000";
        private const string DUMMY_TEXT = "Dummy";
        private readonly ITechLogService logService;
        private readonly IPzeQueryParser queryParser;

        public DeviceCommunicator(ITechLogService logService, IPzeQueryParser queryParser)
        {
            this.logService = logService;
            this.queryParser = queryParser;
        }

        /// <summary>
        /// Returns the connection status of the given device.
        /// </summary>
        /// <param name="channelId">The channel / node id of the device.</param>
        /// <param name="connectionType">The connection type of the device.</param>
        /// <returns></returns>
        internal ConnectionStatus GetConnectionStatus(int channelId, ConnectionType connectionType = ConnectionType.IP)
        {
            int deviceId = connectionType == ConnectionType.IP ? DEVICE_ID : 1;

            int val;
            const int checkOpen = 1;
            int result = DFComDLL.DFCCheckDevice(channelId, deviceId, out val, checkOpen);

            if (result != 1 || val != 0)
            {
                if (result == 0 && val == 3)
                {
                    return ConnectionStatus.Closed;
                }
                return ConnectionStatus.Error;
            }

            return ConnectionStatus.Opend;
        }

        /// <summary>
        /// Establishes a connection to the device.
        /// </summary>
        /// <param name="channelId">The channel / node id of the device.</param>
        /// <param name="connectionType">The connection type of the device.</param>
        /// <param name="commString">A connection specific string (e.g. ComPort, IP address, ...)</param>
        /// <param name="commValue">A connection specific value (e.g. Baudrate, port, ...)</param>
        /// <param name="timeout">The amount of time, in milliseconds, the application should wait for the device to respond.</param>
        /// <exception cref="CommunicationException" />
        internal void OpenConnection(int channelId, ConnectionType connectionType, string commString, int commValue, int timeout)
        {
            var status = GetConnectionStatus(channelId, connectionType);
            if (status == ConnectionStatus.Opend)
            {
                return;
            }
            else if(status == ConnectionStatus.Error)
            {
                DFComDLL.DFCComClose(channelId);
            }

            int result = DFComDLL.DFCComOpenIV(channelId, 0, (int)connectionType, commString, commValue, timeout);

            // DFCComOpenIV signals failure with 0. The device is then checked once more only to
            // obtain an error code for readable text in the exception.
            if (result == 0)
            {
                int deviceId = connectionType == ConnectionType.IP ? DEVICE_ID : 1;

                int err;
                DFComDLL.DFCCheckDevice(channelId, deviceId, out err, 1);

                StringBuilder res = new StringBuilder(255);
                DFComDLL.DFCGetErrorText(channelId, err, 0, res, res.Capacity);

                throw new CommunicationException(string.Format("OpenConnection, Connection could not be established: {0}", res), channelId, (int)connectionType, commString, commValue, timeout);
            }
        }

        /// <summary>
        /// Starts the device in active mode.
        /// </summary>
        /// <param name="port">The port to listen on.</param>
        /// <param name="timeOut">The duration, in seconds, for which the device waits for actions.</param>
        /// <param name="alivePing">The ping interval.</param>
        /// <param name="maxConnections">Maximum number of connections.</param>
        /// <exception cref="CommunicationException" />
        public void StartActiveModeListener(int port, int timeOut, int alivePing, int maxConnections)
        {
            if (DFComDLL.DFCSetRecordAvailable(0) == 0)
            {
                throw new CommonDeviceException("DFCSetRecordAvailable");
            }

            int errorPosition;
            if (DFComDLL.DFCStartActiveConnection("0.0.0.0", port, 0, timeOut, alivePing, maxConnections, 0, 0, out errorPosition) == 0)
            {
                throw new ActiveModeException("StartActiveModeListener", port, timeOut, alivePing, maxConnections, errorPosition);
            }
        }

        /// <summary>
        /// Stops the listener for active devices.
        /// </summary>
        /// <exception cref="CommunicationException" />
        public void StopActiveModeListener()
        {
            int errorPosition;
            if (DFComDLL.DFCStopActiveConnection(out errorPosition) == 0)
            {
                throw new Exception("StopActiveModeListener");
            }
        }

        /// <summary>
        /// Returns an iterator of all connected devices.
        /// </summary>
        public IEnumerable<Tuple<int, string>> ConnectedDeviceIterator
        {
            get
            {
                var activeChannel = DFComDLL.DFCGetFirstActiveChannelID();
                if (activeChannel == -1)
                {
                    yield break;
                }

                do 
                {
                    logService.LogMethodInvocation(GetType(), "ConnectedDeviceIterator", new object[] { activeChannel });

                    string serialNum;
                    // A channel whose serial number cannot be read is closed, logged and skipped
                    // instead of ending the enumeration. The next channel is still looked up from
                    // the closed channel's id.
                    try
                    {
                        serialNum = GetSerialNumber(activeChannel);
                    }
                    catch (Exception ex)
                    {
                        serialNum = null;
                        CloseConnection(activeChannel);
                        logService.LogError(GetType(), new object[] { "ConnectedDeviceIterator", activeChannel });
                        logService.LogException(GetType(), ex);
                    }
                    if (!string.IsNullOrEmpty(serialNum))
                    {
                        yield return new Tuple<int, string>(activeChannel, serialNum);
                    }

                    activeChannel = DFComDLL.DFCGetNextActiveChannelID(activeChannel);
                }
                while (activeChannel != -1);
            }
        }

        /// <summary>
        /// Opens a connection to a dfc device via IP.
        /// </summary>
        /// <param name="channelId">The channel id.</param>
        /// <param name="ipAddress">The ip address of the device.</param>
        /// <param name="port">The port.</param>
        /// <param name="timeout">The amount of time, in milliseconds, the application should wait for the device to respond.</param>
        /// <exception cref="DeviceCommunicationException" />
        public void OpenIpConnection(int channelId, string ipAddress, int port, int timeout)
        {
            logService.LogMethodInvocation(GetType(), "OpenIpConnection", new object[] { channelId, ipAddress, port, timeout });
            if (string.IsNullOrEmpty(ipAddress))
            {
                throw new ArgumentException("ipAddress should not be null or empty", "ipAddress");
            }

            // The ping uses its own fixed 4000 ms timeout, independent of the connection timeout.
            // A null reply is not treated as a failure, so only a non-success status stops the
            // connect.
            using var ping = new Ping();
            var result = ping.Send(ipAddress, 4000);
            if (result != null && result.Status != IPStatus.Success)
            {
                throw new CommunicationException(
                    string.Format("Ping failed with {0}", result.Status),
                    channelId,
                    (int)ConnectionType.IP,
                    ipAddress,
                    port,
                    timeout);
            }

            OpenConnection(channelId, ConnectionType.IP, ipAddress, port, timeout);
        }

        /// <summary>
        /// Opens a connection to a dfc device via serial interface.
        /// </summary>
        /// <param name="channelId">The channel id.</param>
        /// <param name="comPort">The com port the device is connected to.</param>
        /// <param name="baudRate">The baudrate.</param>
        /// <param name="timeout">The amount of time, in milliseconds, the application should wait for the device to respond.</param>
        /// <exception cref="DeviceCommunicationException" />
        public void OpenSerialConnection(int channelId, int comPort, int baudRate, int timeout)
        {
            logService.LogMethodInvocation(GetType(), "OpenSerialConnection", new object[] { channelId, comPort, baudRate, timeout });
            // The port number becomes a name such as "COM3" for comPort 3.
            OpenConnection(channelId, ConnectionType.RS232, string.Format("COM{0}", comPort), baudRate, timeout);
        }

        /// <summary>
        /// Closes the connection to the device.
        /// </summary>
        /// <param name="channelId">The channel id.</param>
        /// <exception cref="DeviceCommunicationException" />
        public void CloseConnection(int channelId)
        {
            logService.LogMethodInvocation(GetType(), "CloseConnection");

            DFComDLL.DFCComClose(channelId);
        }

        /// <summary>
        /// Uploads infotexts to a connected device.
        /// </summary>
        /// <param name="channelId">The com port the device is connected to.</param>
        /// <param name="serialNr">The serial nr used for the folder name when logging.</param>
        /// <param name="infoTexts">A list of <see cref="Infotext">Infotext</see> objects.</param>
        /// <exception cref="DeviceCommunicationException" />
        public bool UploadInfoTexts(int channelId, string serialNr, List<Infotext> infoTexts)
        {
            // A null list is treated as empty. Note that the placeholder row below is added to the
            // caller's own list instance when one was passed in.
            infoTexts = infoTexts ?? new List<Infotext>();

            if(GetConnectionStatus(channelId) != ConnectionStatus.Opend)
            {
                throw new NoConnectionException();
            }

            // An empty input still uploads one placeholder row, so the list sent to the device is
            // never empty.
            if (!infoTexts.Any())
            {
                infoTexts.Add(new Infotext('C', DUMMY_TRANSPONDERID, DUMMY_TEXT));
            }

            // The third column is always the fixed placeholder text, whatever the infotext holds.
            var lines = infoTexts
                .Select(infotext => string.Format("{0}\t{1}\t{2}\t{3}", infotext.InfoTextType, infotext.TransponderId, DUMMY_TEXT, infotext.Text))
                .ToList();

            return UploadTableData(channelId, serialNr, "Infotexte", lines, false);
        }

        /// <summary>
        /// Uploads balances to a connected device.
        /// </summary>
        /// <param name="channelId">The com port the device is connected to.</param>
        /// <param name="serialNr">The serial nr used for the folder name when logging.</param>
        /// <param name="balances">A list of <see cref="Balance">Balance</see> objects.</param>
        /// <exception cref="DeviceCommunicationException" />
        public bool UploadBalances(int channelId, string serialNr, List<Balance> balances)
        {
            balances = balances ?? new List<Balance>();

            if (GetConnectionStatus(channelId) != ConnectionStatus.Opend)
            {
                throw new NoConnectionException();
            }

            if (!balances.Any())
            {
                balances.Add(new Balance(DUMMY_TRANSPONDERID, DUMMY_TEXT));
            }

            var lines = balances
                .Select(balance => string.Format("{0}\t{1}", balance.TransponderId, balance.BalanceText))
                .ToList();

            return UploadTableData(channelId, serialNr, "Salden", lines, false);
        }

        /// <summary>
        /// Uploads personnel data to a connected device.
        /// </summary>
        /// <param name="channelId">The com port the device is connected to.</param>
        /// <param name="serialNr">The serial nr used for the folder name when logging.</param>
        /// <param name="personnelData">A list of <see cref="PersonnelData">PersonnelData</see> objects.</param>
        /// <exception cref="DeviceCommunicationException" />
        public void UploadPersonnelData(int channelId, string serialNr, List<PersonnelData> personnelData)
        {
            personnelData = personnelData ?? new List<PersonnelData>();

            if (GetConnectionStatus(channelId) != ConnectionStatus.Opend)
            {
                throw new NoConnectionException();
            }

            if (!personnelData.Any())
            {
                personnelData.Add(new PersonnelData(DUMMY_TRANSPONDERID, DUMMY_TEXT, DUMMY_TEXT));
            }

            // Rows are sent sorted by transponder id. Names are limited to 40 characters and a
            // missing barcode becomes "0000".
            var lines = personnelData
                .OrderBy(pData => pData.TransponderId)
                .Select(pData => string.Format("{0}\t{1}\t{2}", pData.TransponderId, StringHelper.Limit(pData.UserName, 40), (string.IsNullOrEmpty(pData.UserBarcode) ? "0000" : pData.UserBarcode)))
                .ToList();

            UploadTableData(channelId, serialNr, "PersonalstammPZE", lines, true);
        }

        /// <summary>
        /// Uploads project data to a connected device.
        /// </summary>
        /// <param name="channelId">The com port the device is connected to.</param>
        /// <param name="serialNr">The serial nr used for the folder name when logging.</param>
        /// <param name="projectData">A list of <see cref="ProjectData">ProjectData</see> objects.</param>
        /// <exception cref="DeviceCommunicationException" />
        public bool UploadProjectData(int channelId, string serialNr, List<ProjectData> projectData)
        {
            projectData = projectData ?? new List<ProjectData>();

            if (GetConnectionStatus(channelId) != ConnectionStatus.Opend)
            {
                throw new NoConnectionException();
            }

            if (!projectData.Any())
            {
                projectData.Add(new ProjectData(DUMMY_TRANSPONDERID, DUMMY_TRANSPONDERID, DUMMY_TEXT));
            }

            // Rows are sorted by name, and a missing project barcode becomes "0000".
            var lines = projectData
                .OrderBy(pData => pData.Name)
                .Select(pData => string.Format("{0}\t{1}", (string.IsNullOrEmpty(pData.ProjectBarcode) ? "0000" : pData.ProjectBarcode), pData.Name))
                .ToList();

            return UploadTableData(channelId, serialNr, "Projekte", lines, false);
        }

        /// <summary>
        /// Uploads project data to a connected device.
        /// </summary>
        /// <param name="channelId">The com port the device is connected to.</param>
        /// <param name="serialNr">The serial nr used for the folder name when logging.</param>
        /// <param name="projectData">A list of <see cref="ProjectData">ProjectData</see> objects.</param>
        /// <exception cref="DeviceCommunicationException" />
        public bool UploadUserProjectData(int channelId, string serialNr, List<ProjectData> projectData)
        {
            projectData = projectData ?? new List<ProjectData>();

            if (GetConnectionStatus(channelId) != ConnectionStatus.Opend)
            {
                throw new NoConnectionException();
            }

            if (!projectData.Any())
            {
                projectData.Add(new ProjectData(DUMMY_TRANSPONDERID, DUMMY_TRANSPONDERID, DUMMY_TEXT));
            }

            // Rows are sorted by transponder id and then by name. The transponder id is written as
            // the last column.
            var lines = projectData
                .OrderBy(pData => pData.TransponderId)
                .ThenBy(pData => pData.Name)
                .Select(pData => string.Format("{0}\t{1}\t{2}", (string.IsNullOrEmpty(pData.ProjectBarcode) ? "0000" : pData.ProjectBarcode), pData.Name, pData.TransponderId))
                .ToList();

            return UploadTableData(channelId, serialNr, "PersonalProjekte", lines, false);
        }

        /// <summary>
        /// Uploads tasks data to a connected device.
        /// </summary>
        /// <param name="channelId">The com port the device is connected to.</param>
        /// <param name="serialNr">The serial nr used for the folder name when logging.</param>
        /// <param name="taskData">A list of <see cref="TaskData">TaskData</see> objects.</param>
        /// <exception cref="DeviceCommunicationException" />
        public bool UploadTaskData(int channelId, string serialNr, List<TaskData> taskData)
        {
            taskData = taskData ?? new List<TaskData>();

            if (GetConnectionStatus(channelId) != ConnectionStatus.Opend)
            {
                throw new NoConnectionException();
            }

            if (!taskData.Any())
            {
                taskData.Add(new TaskData(DUMMY_TRANSPONDERID, DUMMY_TRANSPONDERID, DUMMY_TEXT));
            }

            // Rows are sorted by project barcode and then by name. A missing project or task
            // barcode becomes "0000".
            var lines = taskData
                .OrderBy(pData => pData.ProjectBarcode)
                .ThenBy(pData => pData.Name)
                .Select(pData => string.Format("{0}\t{1}\t{2}", (string.IsNullOrEmpty(pData.ProjectBarcode) ? "0000" : pData.ProjectBarcode), (string.IsNullOrEmpty(pData.TaskBarcode) ? "0000" : pData.TaskBarcode), pData.Name))
                .ToList();

            return UploadTableData(channelId, serialNr, "Tasks", lines, false);
        }
        
        /// <summary>
        /// Uploads customer data to a connected device.
        /// </summary>
        /// <param name="channelId">The com port the device is connected to.</param>
        /// <param name="serialNr">The serial nr used for the folder name when logging.</param>
        /// <param name="customerData">A list of <see cref="CustomerData">CustomerData</see> objects.</param>
        /// <exception cref="DeviceCommunicationException" />
        public bool UploadCustomerData(int channelId, string serialNr, List<CustomerData> customerData)
        {
            customerData = customerData ?? new List<CustomerData>();

            if (GetConnectionStatus(channelId) != ConnectionStatus.Opend)
            {
                throw new NoConnectionException();
            }

            if (!customerData.Any())
            {
                customerData.Add(new CustomerData(DUMMY_TRANSPONDERID, DUMMY_TEXT));
            }

            // Rows are sorted by name, and a missing customer barcode becomes "0000".
            var lines = customerData
                .OrderBy(pData => pData.Name)
                .Select(pData => string.Format("{0}\t{1}", (string.IsNullOrEmpty(pData.CustomerBarcode) ? "0000" : pData.CustomerBarcode), pData.Name))
                .ToList();

            return UploadTableData(channelId, serialNr, "Kunden", lines, false);
        }

        /// <summary>
        /// Uploads short business trip data to a connected device.
        /// </summary>
        /// <param name="channelId">The com port the device is connected to.</param>
        /// <param name="serialNr">The serial nr used for the folder name when logging.</param>
        /// <param name="shortBusinessTripData">A list of <see cref="ShortBusinessTripData">ShortBusinessTripData</see> objects.</param>
        /// <exception cref="DeviceCommunicationException" />
        public bool UploadShortBusinessTripData(
            int channelId, 
            string serialNr,
            Guid shortBusinessTripProjectId,
            string shortBusinessTripName,
            List<ShortBusinessTripData> shortBusinessTripData)
        {
            if (GetConnectionStatus(channelId) != ConnectionStatus.Opend)
            {
                throw new NoConnectionException();
            }

            shortBusinessTripData = shortBusinessTripData ?? new List<ShortBusinessTripData>();

            // Returns false without uploading when the device declares no table named exactly
            // "Dienstgang". An empty input uploads a single empty-Guid row described "NN".
            var tables = GetTables(channelId);

            if (tables.All(t => t.Name != "Dienstgang"))
            {
                return false;
            }

            if (!shortBusinessTripData.Any())
            {
                shortBusinessTripData.Add(new ShortBusinessTripData(Guid.Empty, "NN"));
            }

            var lines = shortBusinessTripData
                .Select(pData => string.Format("{0}\t{1}", pData.TaskId, pData.Description))
                .ToList();


            // The two global variables are set only after the list upload. The trip name and
            // project id go to the device as separate variables.
            UploadTableData(channelId, serialNr, "Dienstgang", lines, false);

            SetGlobalVariable(channelId, "DienstgangName", shortBusinessTripName);
            SetGlobalVariable(channelId, "DienstgangId", GuidHelper.ConvertGuidToRawString(shortBusinessTripProjectId));

            return true;
        }

        /// <summary>
        /// Sets a system variable on the given device.
        /// </summary>
        /// <param name="channelId">The channel id.</param>
        /// <param name="variable">The name of the variable.</param>
        /// <param name="value">The value the variable is set to.</param>
        /// <exception cref="DeviceCommunicationException" />
        public void SetSystemVariable(int channelId, string variable, string value)
        {
            if (GetConnectionStatus(channelId) != ConnectionStatus.Opend)
            {
                throw new NoConnectionException();
            }

            int errorType;
            // VT_SY addresses a system variable. SetGlobalVariable makes the same call with VT_GV.
            if (DFComDLL.DFCSetGlobVar(channelId, DEVICE_ID, variable, (int)VariableTypesEnum.VT_SY, value, out errorType) == 0)
            {
                StringBuilder res = new StringBuilder(255);
                DFComDLL.DFCGetErrorText(channelId, errorType, 0, res, res.Capacity);
                throw new CommonDeviceException(string.Format("SetSystemVariable: {0}={1}", variable, value));
            }
        }

        /// <summary>
        /// Sets a global variable on the given device.
        /// </summary>
        /// <param name="channelId">The channel id.</param>
        /// <param name="variable">The name of the variable.</param>
        /// <param name="value">The value the variable is set to.</param>
        /// <exception cref="DeviceCommunicationException" />
        public void SetGlobalVariable(int channelId, string variable, string value)
        {
            if (GetConnectionStatus(channelId) != ConnectionStatus.Opend)
            {
                throw new NoConnectionException();
            }

            int errorType;
            if (DFComDLL.DFCSetGlobVar(channelId, DEVICE_ID, variable, (int)VariableTypesEnum.VT_GV, value, out errorType) == 0)
            {
                StringBuilder res = new StringBuilder(255);
                DFComDLL.DFCGetErrorText(channelId, errorType, 0, res, res.Capacity);
                throw new CommonDeviceException(string.Format("SetSystemVariable: {0}={1}", variable, value));
            }
        }

        /// <summary>
        /// Returns the firmware of the given connected device.
        /// </summary>
        /// <param name="channelId">The com port the device is connected to.</param>
        /// <exception cref="DeviceCommunicationException" />
        public string GetFirmwareVersion(int channelId)
        {
            if (GetConnectionStatus(channelId) != ConnectionStatus.Opend)
            {
                throw new NoConnectionException();
            }

            int errorType;
            StringBuilder error = new StringBuilder(255);
            StringBuilder firmwareVersion = new StringBuilder(255);

            // On failure this logs the error and returns an empty string rather than throwing,
            // unlike the other readers here.
            if (DFComDLL.DFCGetVersionFirmware(channelId, DEVICE_ID, firmwareVersion, out errorType) == 0)
            {
                DFComDLL.DFCGetErrorText(channelId, errorType, 0, error, error.Capacity);
                logService.LogError(GetType(), string.Format("Could not read firmware version.\n\nResult:\n{0}", error));
                return string.Empty;
            }

            return firmwareVersion.ToString();
        }
        /// <summary>
        /// Returns the serial number of the given connected device.
        /// </summary>
        /// <param name="channelId">The com port the device is connected to.</param>
        /// <exception cref="DeviceCommunicationException" />
        public string GetSerialNumber(int channelId)
        {
            if (GetConnectionStatus(channelId) != ConnectionStatus.Opend)
            {
                throw new NoConnectionException();
            }

            StringBuilder er = new StringBuilder(255);
            int serialOne;
            int serialTwo;

            // Only the second returned number is used as the serial number. On failure the first
            // out value is passed to DFCGetErrorText as the error code.
            if (DFComDLL.DFCGetSeriennummer(channelId, DEVICE_ID, out serialOne, out serialTwo) == 0)
            {
                DFComDLL.DFCGetErrorText(channelId, serialOne, 0, er, er.Capacity);
                throw new CommonDeviceException(string.Format("Could not read serial number.\n\nResult:\n{0}", er));
            }

            return serialTwo.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns the hardware info of the given connected device.
        /// </summary>
        /// <remarks>
        /// This method is only working on devices with jetfira hardware.
        /// </remarks>
        /// <param name="channelId">The channel id.</param>
        /// <param name="serialNr">The serial number.</param>
        /// <param name="deviceType">The type of the device.</param>
        /// <exception cref="DeviceCommunicationException" />
        public void GetHardwareInfo(int channelId, out string serialNr, out DeviceType deviceType)
        {
            if (GetConnectionStatus(channelId) != ConnectionStatus.Opend)
            {
                throw new NoConnectionException();
            }

            int errorType;
            StringBuilder error = new StringBuilder(255);
            StringBuilder hardwareInfo = new StringBuilder(255);
            int strLength = 255;
            if (DFComDLL.DFCReadHardwareInfo(channelId, DEVICE_ID, hardwareInfo, ref strLength, 0, out errorType) == 0)
            {
                DFComDLL.DFCGetErrorText(channelId, errorType, 0, error, error.Capacity);
                throw new CommonDeviceException(string.Format("Could not read the hardware info.\n\nResult:\n{0}", error));
            }

            // The info arrives as newline-separated "key=value" lines. Keys are lower-cased but
            // values are not. Every non-empty line must contain '=', and each key may appear only
            // once, or building the dictionary throws.
            var values = hardwareInfo
                .ToString()
                .Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries)
                .ToDictionary(
                    v => v.ToLower().Substring(0, v.IndexOf('=')),
                    v => v.Substring(v.IndexOf('=') + 1));

            string type;
            serialNr = null;
            var value = 0;
            deviceType = DeviceType.Undefined;
            if (values.TryGetValue("serial", out serialNr))
            {
                value = int.Parse(serialNr);
            }
            if (values.TryGetValue("type", out type))
            {
                deviceType = (DeviceType)int.Parse(type);

                // A reported type of 0 together with a serial number below 19000 is mapped to
                // PZEMasterBasic. When no serial is present, the value stays 0 and so also
                // satisfies the check.
                if (deviceType == 0 && value < 19000)
                {
                    deviceType = DeviceType.PZEMasterBasic;
                }
            }
        }

        /// <summary>
        /// Loads the list-type table declarations from the device. A load failure and an empty
        /// table set are reported as two different exceptions, so callers can tell a read error
        /// from an unconfigured device.
        /// </summary>
        internal virtual DFTable[] GetTables(int channelId)
        {
            var tableDeclarations = new TableDeclarations(TableDeclarations.TableType.List);

            if (!tableDeclarations.LoadFromDevice(channelId, DEVICE_ID, ""))
            {
                throw new CommonDeviceException(string.Format("Could not read table declarations."));
            }

            var tables = tableDeclarations.Tables ?? new DFTable[0];
            if (!tables.Any())
            {
                throw new DeviceNotConfiguredException();
            }

            return tables;
        }

        /// <summary>
        /// Packs the tab-separated lines into fixed-width rows that match the device's declaration
        /// of the named table, sends them as one list, then tells the device to load it. Returns
        /// false only when the table is missing and throwException is false. Every other failure
        /// throws.
        /// </summary>
        internal virtual bool UploadTableData(int channelId, string serialNr, string tableName, List<string> lines, bool throwException)
        {
            if (string.IsNullOrWhiteSpace(tableName))
            {
                throw new ArgumentException("tableName");
            }

            if (GetConnectionStatus(channelId) != ConnectionStatus.Opend)
            {
                throw new NoConnectionException();
            }

            logService.LogMethodInvocation(typeof(DeviceCommunicator), "UploadTableData", new object[] { channelId, tableName });

            var tables = GetTables(channelId);

            DFTable table = null;
            int indexOfTable = 0;

            // Matching uses a case-insensitive prefix, and the first declared table that starts
            // with tableName wins. Its position in the declaration array is the index later passed
            // to DFCMakeListe, so the two must come from the same GetTables call.
            for (int i = 0; i < tables.Length; i++)
            {
                logService.LogFieldContent(typeof(DeviceCommunicator), string.Format("Table{0}", i), tables[i].Name);
                if (tables[i].Name.StartsWith(tableName, StringComparison.InvariantCultureIgnoreCase))
                {
                    table = tables[i];
                    indexOfTable = i;
                    break;
                }
            }

            if (table == null)
            {
                if (throwException)
                {
                    throw new TableNotFoundException(tableName);
                }
                else
                {
                    return false;
                }
            }

            // Clears the device-side list buffer before the new list is built and sent.
            DFComDLL.DFCClrListenBuffer(channelId);

            const string encodingName = "Latin1";

            // Latin1 gives one byte per character, so each field's byte count equals its character
            // count.
            var encoding = Encoding.GetEncoding(encodingName);
            // The buffer starts zero-filled. Any field value shorter than its declared width is
            // therefore padded with zero bytes; a longer one is cut at its width.
            var bytes = new byte[table.Length * lines.Count()];
            var target = new StringBuilder();

            int start = 0;
            // Each row starts at a multiple of table.Length, and each item starts at the sum of
            // the preceding field widths. For example, with fields 13 and 40 wide (table.Length
            // 53), the second line's first item goes at byte 53 and its second item at 53 + 13 =
            // 66. The order of the tab-separated items must match the table's field order.
            foreach (var line in lines)
            {
                // The readable text copy is kept only for the upload log file. It is not sent to
                // the device.
                target.AppendLine(line);

                var items = line.Split(new char[] { '\t' });
                int offset = 0;
                for (int j = 0; j < items.Length; j++)
                {
                    var itemBytes = encoding.GetBytes(items[j]);
                    Array.Copy(itemBytes, 0, bytes, start + offset, Math.Min(itemBytes.Length, table.Fields[j].Length));

                    offset += table.Fields[j].Length;
                }

                start += table.Length;
            }

            try
            {
                // The file is written before transmission, so it shows what was attempted even if
                // the upload then fails.
                LogDeviceUploadContent(serialNr, tableName, encoding, target);

                // DFCMakeListe only transfers the packed rows. DFCLoadListen below makes the
                // device take the list over, so both calls must succeed.
                if (DFComDLL.DFCMakeListe(channelId, indexOfTable, lines.Count(), bytes.Length, bytes, 0) == 0)
                {
                    throw new ListUploadFailedException(tableName);
                }
                logService.LogInformation(GetType(), string.Format("Transfer of list data from file '{0}' succeeded.", tableName));

                var devNr = DEVICE_ID;
                int errCode;
                StringBuilder error = new StringBuilder(255);
                if (DFComDLL.DFCLoadListen(channelId, devNr, out errCode) == 0)
                {
                    DFComDLL.DFCGetErrorText(channelId, errCode, 0, error, error.Capacity);
                    throw new ListImportFailedException(tableName, error.ToString());
                }
            }
            catch (ListImportFailedException ex)
            {
                logService.LogException(GetType(), ex);
                throw;
            }

            return true;
        }

        /// <summary>
        /// Writes the uploaded text to the shared application data folder as
        /// "&lt;serialNr&gt;_&lt;tableName&gt;.txt", replacing the previous upload for that device
        /// and table. Any failure is only logged as a warning, so logging never stops an upload.
        /// </summary>
        private void LogDeviceUploadContent(string serialNr, string tableName, Encoding encoding, StringBuilder target)
        {
            try
            {
                string baseFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"TellaLin\Ralnevo");
                if (!Directory.Exists(baseFolder))
                {
                    Directory.CreateDirectory(baseFolder);
                }

                var fileWithPath = Path.Combine(baseFolder, serialNr + "_" + tableName + ".txt");

                File.WriteAllText(fileWithPath, target.ToString(), encoding);
            }
            catch (Exception ex)
            {
                logService.LogWarning(GetType(), "Could not log device upload: " + ex.Message);
            }
        }

        /// <summary>
        /// Restart the given connected device.
        /// </summary>
        /// <param name="channelId">The com port the device is connected to.</param>
        /// <param name="connectionType">The connection type to check.</param>
        /// <exception cref="DeviceCommunicationException" />
        public void RestartDevice(int channelId, ConnectionType connectionType)
        {
            if (GetConnectionStatus(channelId) != ConnectionStatus.Opend)
            {
                throw new NoConnectionException();
            }

            int deviceId = connectionType == ConnectionType.IP ? DEVICE_ID : 1;

            int errCode;
            // typ = 1 => Restart Gerät
            if (DFComDLL.DFCReset(channelId, deviceId, 1, out errCode) == 0)
            {
                StringBuilder res = new StringBuilder(255);
                DFComDLL.DFCGetErrorText(channelId, errCode, 0, res, res.Capacity);
                throw new CommonDeviceException(string.Format("Could not restart the device.\n\nResult:\n{0}", res));
            }
        }

        /// <summary>
        /// Read records from the given connected device.
        /// </summary>
        /// <param name="channelId">The com port the device is connected to.</param>
        /// <exception cref="DeviceCommunicationException" />
        public List<NameValueCollection> ReadRecords(int channelId)
        {
            if (GetConnectionStatus(channelId) != ConnectionStatus.Opend)
            {
                throw new NoConnectionException();
            }

            var records = new List<NameValueCollection>();

            const int maxRecordSize = 256;
            byte[] buffer = new byte[maxRecordSize];

            var tableDeclarations = new TableDeclarations(TableDeclarations.TableType.Record);

            if (!tableDeclarations.LoadFromDevice(channelId, DEVICE_ID, ""))
            {
                throw new CommonDeviceException(string.Format("Could not read table declarations."));
            }

            if (tableDeclarations.Tables == null)
            {
                throw new DeviceNotConfiguredException();
            }

            int recordBufferSize = 255;
            int error;
            do
            {
                // Reset before every read because the previous call overwrote it with the last
                // record's size.
                recordBufferSize = 255;
                int recordErrorResult = DFComDLL.DFCReadRecord(channelId, DEVICE_ID, buffer, out recordBufferSize, out error);

                if (recordErrorResult < 0)
                {
                    StringBuilder sb = new StringBuilder(255);
                    DFComDLL.DFCGetErrorText(channelId, error, 0, sb, sb.Capacity);
                    throw new CommonDeviceException(string.Format("Could not read record.\n\nResult:\n{0}", sb));
                }

                if (recordErrorResult == 0)
                {
                    return records;
                }

                // The first byte of a record is the index of its record table declaration.
                var dfTable = tableDeclarations.Tables[(int)buffer[0]];
                var record = new DFRecord(buffer, tableDeclarations);
                // Values are paired with field names by position. Values without a matching field
                // are dropped by the join.
                var items = record.TabbedString().Split(new char[] { '\t' }).Select((v, i) => new { value = v.Trim(), index = i });
                var dataTuples = items
                    .Join(
                        dfTable.Fields.Select((f, i) => new { field = f, index = i }),
                        v => v.index,
                        f => f.index,
                        (v, f) => new { f.field.Name, v.value })
                        .ToDictionary(f => f.Name, f => f.value);

                NameValueCollection data = new NameValueCollection();
                foreach (var dataTuple in dataTuples)
                {
                    data.Add(dataTuple.Key, dataTuple.Value);
                }

                // The checksum is computed after the "table" entry is added, so the table name is
                // part of the checksummed data.
                data.Add("table", dfTable.Name);
                data.Add("checksum", queryParser.GetCheckSum(data).ToString(System.Globalization.CultureInfo.InvariantCulture));
                records.Add(data);
            }
            while (DFComDLL.DFCQuitRecord(channelId, DEVICE_ID, out error) >= 0);

            StringBuilder sb2 = new StringBuilder(255);
            DFComDLL.DFCGetErrorText(channelId, error, 0, sb2, sb2.Capacity);
            throw new CommonDeviceException(string.Format("Could not quit record.\n\nResult:\n{0}", sb2));
        }

        /// <summary>
        /// Sets the system time on the given connected device.
        /// </summary>
        /// <param name="channelId">The com port the device is connected to.</param>
        /// <exception cref="DeviceCommunicationException" />
        public void SetSystemTime(int channelId)
        {
            if (GetConnectionStatus(channelId) != ConnectionStatus.Opend)
            {
                throw new NoConnectionException();
            }

            // The year is sent as two bytes: the century, then the year minus 2000. For 2024, the
            // bytes are 20 and 24.
            var now = TimeHelper.Now();
            byte[] time = new byte[]
                          {
                              // Year
                              (byte)(now.Year / 100),
                              (byte)(now.Year - 2000),

                              (byte)now.Month,
                              (byte)now.Day,
                              (byte)now.Hour,
                              (byte)now.Minute,
                              (byte)now.Second
                          };

            DFComDLL.DFCComSetTime(channelId, DEVICE_ID, time);
        }

        /// <summary>
        /// Returns the system time from on the given connected device.
        /// </summary>
        /// <param name="channelId">The com port the device is connected to.</param>
        /// <exception cref="DeviceCommunicationException" />
        public DateTime GetSystemTime(int channelId)
        {
            if (GetConnectionStatus(channelId) != ConnectionStatus.Opend)
            {
                throw new NoConnectionException();
            }

            // Reverses the year split used by SetSystemTime. Bytes 20 and 24 give 20 * 100 + 24 =
            // 2024.
            var time = new byte[7];
            if (DFComDLL.DFCComGetTime(channelId, DEVICE_ID, time) == 0)
            {
                throw new CommonDeviceException("Could not read the device's time.");
            }
            return new DateTime(((time[0] * 100) + time[1]), time[2], time[3], time[4], time[5], time[6]);
        }
    }
}
