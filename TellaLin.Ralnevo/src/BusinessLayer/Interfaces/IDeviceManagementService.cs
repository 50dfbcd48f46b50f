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
    ///     This interface is responsible for management / search of the configured <see cref="IDevice" />s.
    /// </summary>
    public interface IDeviceManagementService
    {
        /// <summary>
        ///     Loads all devices.
        /// </summary>
        /// <param name="connection"> The database connection. </param>
        IEnumerable<IDevice> LoadAllDevices(ITellaLinConnection connection);

        /// <summary>
        ///     Searches for devices.
        /// </summary>
        /// <param name="connection">   The database connection. </param>
        /// <param name="deviceSearch"> The device search. </param>
        IEnumerable<IDevice> SearchDevices(ITellaLinConnection connection, IDeviceSearch deviceSearch);

        /// <summary>
        ///     Deletes the devices identified by the given <see cref="Guid" />s.
        /// </summary>
        /// <param name="connection">  The database connection. </param>
        /// <param name="deviceIds">   The device ids. </param>
        void DeleteDevices(ITellaLinConnection connection, IEnumerable<Guid> deviceIds);

        /// <summary>
        ///     Saves the device to the database.
        /// </summary>
        /// <param name="connection"> The database connection. </param>
        /// <param name="data">       The data. </param>
        IDevice SaveDevice(ITellaLinConnection connection, IDevice data);

        /// <summary>
        ///     Sets the service request for the given device.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        /// <param name="deviceIds">The device ids.</param>
        /// <param name="request">The request.</param>
        IEnumerable<IDevice> SetServiceRequest(ITellaLinConnection connection, IEnumerable<Guid> deviceIds,
                                               ServiceRequest request);

        /// <summary>
        ///     Sets the service request for all devices with the connection type IP and the matching <see cref="IpConnectionType" />.
        /// </summary>
        /// <param name="connection">     The database connection. </param>
        /// <param name="request">        The service request. </param>
        /// <param name="connectionTypes"> <see cref="IpConnectionType" /> to select associated devices. </param>
        void SetServiceRequest(ITellaLinConnection connection, ServiceRequest request,
                               IpConnectionType[] connectionTypes);

        /// <summary>
        ///     Updates the alive ping.
        /// </summary>
        /// <param name="connection"> The database connection. </param>
        /// <param name="serialNr">   The serial nr of the device. </param>
        void UpdateAlivePing(ITellaLinConnection connection, string serialNr);

        /// <summary>
        ///     Loads a device by its <see cref="IDevice.SerialNr" />.
        /// </summary>
        /// <param name="connection"> The database connection. </param>
        /// <param name="serialNr">   The serial number. </param>
        IDevice LoadDeviceBySerialNr(ITellaLinConnection connection, string serialNr);

        /// <summary>
        ///     Adds the device manually to the device conection.
        /// </summary>
        /// <param name="connection"> The database connection. </param>
        /// <param name="device">     The device. </param>
        IDevice AddDeviceManually(ITellaLinConnection connection, IDevice device);

        /// <summary>
        ///     Automatically adds the device manually to the ralnevo database upon this start/instance of the ralnevo service,
        ///     to the ralnevo database.
        /// </summary>
        /// <param name="connection">           The database connection. </param>
        /// <param name="port">                 The port the device connected to. </param>
        /// <param name="dontSaveDevice">       True if not save device, false if not. </param>
        /// <returns>
        /// The newly added <see cref="IDevice"/>.
        /// </returns>
        IDevice AddDeviceAutomatically(ITellaLinConnection connection, int port, bool dontSaveDevice = false);
    }
}
