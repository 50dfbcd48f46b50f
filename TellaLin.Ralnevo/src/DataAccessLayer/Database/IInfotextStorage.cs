#region Using Directives

using System;
using System.Collections.Generic;
using TellaLin.Dao;

#endregion

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    /// <summary>
    ///     This interfaces handles the storage of <see cref="IInfotext" />s.
    /// </summary>
    public interface IInfotextStorage
    {
        /// <summary>
        /// Searches for infotexts in the database.
        /// </summary>
        /// <param name="connection">    The database connection.</param>
        /// <param name="infotextSearch">The infotext search.</param>
        IEnumerable<IInfotext> SearchInfotexts(ITellaLinConnection connection, IInfotext infotextSearch);

        /// <summary>
        ///     Deletes all infotexts identified by their ids.
        /// </summary>
        /// <param name="connection">  The database connection. </param>
        /// <param name="infoTextIds"> The info text ids. </param>
        void DeleteInfotexts(ITellaLinConnection connection, IEnumerable<Guid> infoTextIds);

        /// <summary>
        ///     Loads an <see cref="IInfotext" />.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        /// <param name="infoTextId">The info text.</param>
        IInfotext LoadInfotext(ITellaLinConnection connection, Guid infoTextId);

        /// <summary>
        /// Saves the infotext in the database.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        /// <param name="infotext">  The infotext.</param>
        void SaveInfotext(ITellaLinConnection connection, IInfotext infotext);

        /// <summary>
        ///     Creates a new <see cref="IInfotext" />.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        /// <param name="userId">    The userId or <c>null</c>.</param>
        /// <param name="deviceId">  The device's database id  or <c>null</c>.</param>
        IInfotext CreateInfotext(ITellaLinConnection connection, Guid? userId, Guid? deviceId);
    }
}
