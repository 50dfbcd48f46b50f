#region Using Directives

using System.Collections.Generic;
using System.Collections.Specialized;
using TellaLin.Dao;
using TellaLin.Ralnevo.DataAccessLayer.Database;

#endregion

namespace TellaLin.Ralnevo.BusinessLayer.Interfaces
{
    /// <summary>
    ///     This interface provides methods that allow to upload
    ///     configurations and personal data to the devices.
    /// </summary>
    public interface IDeviceUploadService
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
        /// Updates all devices that are available and setup in active mode
        /// </summary>
        IEnumerable<IDevice> UpdateAllActiveDevices();

        /// <summary>
        ///     Updates all defined passive devices.
        /// </summary>
        /// <param name="connection"> The database connection. </param>
        /// <param name="customerToken">The unique customer token.</param>
        IEnumerable<IDevice> UpdateAllPassiveDevices(ITellaLinConnection connection, string customerToken);

        /// <summary>
        ///     Updates a single device.
        /// </summary>
        /// <param name="connection">     The database connection. </param>
        /// <param name="customerToken">The unique customer token.</param>
        /// <param name="deviceId">       The device id. </param>
        IDevice UpdateDevice(ITellaLinConnection connection, string customerToken, System.Guid deviceId);

        /// <summary>
        ///     Initializes a new device or if already in the device manager updates the changeable data.
        /// </summary>
        /// <param name="connection">          The database connection. </param>
        /// <param name="serialNr">            The serial nr of the device. </param>
        /// <param name="hostAddress">         The ip address in case of an outgoing connection. </param>
        /// <param name="activeListenerPort">  The active listener port of the pc the ralnevo service runs on. </param>
        /// <param name="httpSendUrl">         The URL for the HTTP SEND method. </param>
        void InitializeDevice(ITellaLinConnection connection, string serialNr, string hostAddress,
                              int activeListenerPort,
                              string httpSendUrl);

        /// <summary>
        ///     Polls the time entries from a specific device.
        /// </summary>
        /// <param name="connection"> The database connection. </param>
        /// <param name="deviceId">   The device's database id. </param>
        List<NameValueCollection> PollTimeRecordingRecords(ITellaLinConnection connection, System.Guid deviceId);
    }
}
