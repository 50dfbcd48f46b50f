#region Using Directives

using System;
using System.Collections.Generic;
using TellaLin.Dao;
using TellaLin.Ralnevo.DataAccessLayer.Database;

#endregion

namespace TellaLin.Ralnevo.BusinessLayer.Interfaces
{
    /// <summary>
    ///     This interface is a service to manage infotexts displayed on Ralnevo PZE Master IV devices.
    /// </summary>
    public interface IInfotextService
    {
        /// <summary>
        ///     Returns a list of all infotexts matching the search criteria. To search over all
        ///     devices or all users use <c>Guid.Empty</c> as parameter <c>restrictoToDeviceId</c>
        ///     or <c>restrictToUserId</c>.
        /// </summary>
        /// <param name="connection">        The database connection. </param>
        /// <param name="restrictToUserId">  Optional userid to restrict the search to a user's id or
        ///     <c>Guid.Empty</c> for all users. </param>
        /// <param name="restrictToDeviceId">Optional device id to restrict the search to a device's id or
        ///     <c>Guid.Empty</c> for all devices. </param>
        /// <param name="onlyActive">      True to only active. </param>
        List<IInfotext> SearchInfotexts(ITellaLinConnection connection, Guid? restrictToUserId, Guid? restrictToDeviceId, bool onlyActive);

        /// <summary>
        ///     Creates a new infotext db entity.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        /// <param name="userId">    The userId or <c>null</c>.</param>
        /// <param name="deviceId">  The device database id or <c>null</c>.</param>
        IInfotext CreateInfotext(ITellaLinConnection connection, Guid? userId, Guid? deviceId);

        /// <summary>
        ///     Loads an <see cref="IInfotext" /> by the <see cref="Guid" />.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        /// <param name="infotextId">The infotext.</param>
        IInfotext LoadInfotext(ITellaLinConnection connection, Guid infotextId);

        /// <summary>
        ///     Saves the given infotext.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        /// <param name="infotext">  The infotext.</param>
        void SaveInfotext(ITellaLinConnection connection, IInfotext infotext);

        /// <summary>
        ///     Deletes all infotexts identified by the given ids.
        /// </summary>
        /// <param name="connection">  The database connection. </param>
        /// <param name="infotextIds"> The infotext ids. </param>
        void DeleteInfotexts(ITellaLinConnection connection, IEnumerable<Guid> infotextIds);
    }
}
