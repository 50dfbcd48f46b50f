namespace TellaLin.Ralnevo.DataAccessLayer.Device
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Collections.Specialized;
    using Database;
    using Enums;

    #endregion

    /// <summary>
    ///     Provides the communication with PZE Masters.
    /// </summary>
    public interface IDeviceCommunicator
    {
        /// <summary>
        ///     Starts the active mode listener.
        /// </summary>
        /// <param name="port">           The port. </param>
        /// <param name="timeOut">        The time out. </param>
        /// <param name="alivePing">      The alive ping in seconds. </param>
        /// <param name="maxConnections"> The max connections. </param>
        void StartActiveModeListener(int port, int timeOut, int alivePing, int maxConnections);

        /// <summary>
        ///     Stops the active mode listener.
        /// </summary>
        void StopActiveModeListener();

        /// <summary>
        ///     Gets the <see cref="IDevice" /> iterator.
        /// </summary>
        IEnumerable<Tuple<int, string>> ConnectedDeviceIterator
        {
            get;
        }

        /// <summary>
        ///     Opens an IP connection.
        /// </summary>
        /// <param name="channelId">The channel id.</param>
        /// <param name="ipAddress">The ip address.</param>
        /// <param name="port">     The port.</param>
        /// <param name="timeout">  The timeout in seconds.</param>
        void OpenIpConnection(int channelId, string ipAddress, int port, int timeout);

        /// <summary>
        ///     Opens an RS232 serial connection.
        /// </summary>
        /// <param name="channelId">The channel id.</param>
        /// <param name="comPort">  The com port.</param>
        /// <param name="baudRate"> The baud rate.</param>
        /// <param name="timeout">The timeout in seconds.</param>
        void OpenSerialConnection(int channelId, int comPort, int baudRate, int timeout);

        /// <summary>
        ///     Closes the connection.
        /// </summary>
        /// <exception cref="ArgumentNullException">In case of a invalid channel id.</exception>
        void CloseConnection(int channelId);

        /// <summary>
        ///     Uploads the info texts.
        /// </summary>
        /// <param name="channelId"> The channel id. </param>
        /// <param name="serialNr">  The serial nr. </param>
        /// <param name="infoTexts"> The info texts. </param>
        bool UploadInfoTexts(int channelId, string serialNr, System.Collections.Generic.List<Infotext> infoTexts);

        /// <summary>
        ///     Uploads the project balances.
        /// </summary>
        /// <param name="channelId"> The channel id. </param>
        /// <param name="serialNr">  The serial nr. </param>
        /// <param name="balances">  The balances. </param>
        bool UploadBalances(int channelId, string serialNr, System.Collections.Generic.List<Balance> balances);

        /// <summary>
        ///     Uploads the personnel data.
        /// </summary>
        /// <param name="channelId">    The channel id. </param>
        /// <param name="serialNr">     The serial nr. </param>
        /// <param name="personnelData">The personnelData. </param>
        void UploadPersonnelData(int channelId, string serialNr, List<PersonnelData> personnelData);

        /// <summary>
        ///     Uploads the project data.
        /// </summary>
        /// <param name="channelId">   The channel id. </param>
        /// <param name="serialNr">    The serial nr. </param>
        /// <param name="projectData"> The project data. </param>
        bool UploadProjectData(int channelId, string serialNr, List<ProjectData> projectData);

        /// <summary>
        ///     Uploads the user project data.
        /// </summary>
        /// <param name="channelId">   The channel id. </param>
        /// <param name="serialNr">    The serial nr. </param>
        /// <param name="projectData"> The project data. </param>
        bool UploadUserProjectData(int channelId, string serialNr, List<ProjectData> projectData);

        /// <summary>
        ///     Uploads the costplace data.
        /// </summary>
        /// <param name="channelId">  The channel id. </param>
        /// <param name="serialNr">   The serial nr. </param>
        /// <param name="taskData">   The task data. </param>
        bool UploadTaskData(int channelId, string serialNr, List<TaskData> taskData);

        /// <summary>
        ///     Uploads the customer data.
        /// </summary>
        /// <param name="channelId">    The channel id. </param>
        /// <param name="serialNr">     The serial nr. </param>
        /// <param name="customerData"> The customer data. </param>
        bool UploadCustomerData(int channelId, string serialNr, List<CustomerData> customerData);

        /// <summary>
        ///     Uploads the short business trip data.
        /// </summary>
        /// <param name="channelId">              The channel id. </param>
        /// <param name="serialNr">               The serial nr. </param>
        /// <param name="shortBusinessTripProjectId">        The short business trip project id. </param>
        /// <param name="shortBusinessTripName">  The short business trip name. </param>
        /// <param name="shortBusinessTripData">  The short business trip data. </param>
        bool UploadShortBusinessTripData(int channelId, string serialNr, Guid shortBusinessTripProjectId, string shortBusinessTripName, List<ShortBusinessTripData> shortBusinessTripData);


        /// <summary>
        ///     Sets a system variable.
        /// </summary>
        /// <param name="channelId"> The channel id. </param>
        /// <param name="variable">  The variable. </param>
        /// <param name="value">     The value. </param>
        void SetSystemVariable(int channelId, string variable, string value);

        /// <summary>
        ///     Sets a global variable.
        /// </summary>
        /// <param name="channelId"> The channel id. </param>
        /// <param name="variable">  The variable. </param>
        /// <param name="value">     The value. </param>
        void SetGlobalVariable(int channelId, string variable, string value);

        /// <summary>
        ///     Reads the time recording records.
        /// </summary>
        /// <param name="channelId">The channel id.</param>
        List<NameValueCollection> ReadRecords(int channelId);

        /// <summary>
        ///     Restarts a <see cref="IDevice" />.
        /// </summary>
        /// <param name="channelId">The channel id.</param>
        /// <param name="connectionType">The connection type.</param>
        void RestartDevice(int channelId, ConnectionType connectionType);

        /// <summary>
        ///     Sets the <see cref="IDevice" /> system time.
        /// </summary>
        /// <param name="channelId">The channel id.</param>
        void SetSystemTime(int channelId);

        /// <summary>
        ///     Gets the serial number of a <see cref="IDevice" />.
        /// </summary>
        /// <param name="channelId">The channel id.</param>
        string GetSerialNumber(int channelId);

        /// <summary>
        /// Reads the serial number and device type from the terminal on the given channel in one
        /// call.
        /// </summary>
        void GetHardwareInfo(int channelId, out string serialNr, out DeviceType deviceType);

        /// <summary>
        ///     Get the system time of a <see cref="IDevice" />.
        /// </summary>
        /// <param name="channelId">The channel id.</param>
        DateTime GetSystemTime(int channelId);
    }
}
