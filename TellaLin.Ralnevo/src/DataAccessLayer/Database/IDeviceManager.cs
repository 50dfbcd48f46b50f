#region Using Directives

using System;
using System.Collections.Generic;
using TellaLin.Dao;

#endregion

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    /// <summary>
    ///     This interface represents the access to the database table responsible for the management of every single
    ///     device the TellaLin PZE servcie has/should have connection to.
    /// </summary>
    public interface IDeviceManager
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
        ///     Saves the given device to the database.
        /// </summary>
        /// <param name="connection">   The database connection. </param>
        /// <param name="device">       The device. </param>
        IDevice SaveDevice(ITellaLinConnection connection, IDevice device);

        /// <summary>
        ///     Deletes the devices identified by the given ids.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        /// <param name="deviceIds">The device ids.</param>
        void DeleteDevices(ITellaLinConnection connection, IEnumerable<Guid> deviceIds);

        /// <summary>
        ///     Loads a IDevice identified by its given pzeMasterId.
        /// </summary>
        /// <param name="connection">     The database connection. </param>
        /// <param name="pzeMasterId">    The pze master identifier. </param>
        IDevice LoadDevice(ITellaLinConnection connection, Guid pzeMasterId);

        /// <summary>
        ///     Makes an instance of a (e.g. newly added) <see cref="IDevice" />.
        /// </summary>
        IDevice CreateDevice();

        /// <summary>
        ///     Gets a new channel id.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        int GetNewChannelId(ITellaLinConnection connection);
    }
}
