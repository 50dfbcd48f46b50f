#region Using Directives

using System;
using System.Collections.Generic;
using TellaLin.Dao;
using TellaLin.Ralnevo.DataAccessLayer.Database;

#endregion

namespace TellaLin.Ralnevo.BusinessLayer.Interfaces
{
    /// <summary>
    ///     This interface helps to manage <see cref="ITransponder" />.
    /// </summary>
    public interface ITransponderService
    {
        /// <summary>
        ///     Loads all <see cref="ITransponder" />s.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        IEnumerable<ITransponder> LoadAllTransponder(ITellaLinConnection connection);

        /// <summary>
        ///     Creates the transponder.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        ITransponder CreateTransponder(ITellaLinConnection connection);

        /// <summary>
        ///     Loads a specific <see cref="ITransponder" />.
        /// </summary>
        /// <param name="connection">   The database connection. </param>
        /// <param name="transponderId">The <see cref="ITransponder" /> id. </param>
        ITransponder LoadTransponder(ITellaLinConnection connection, Guid transponderId);

        /// <summary>
        ///     Searches for user specific transponders.
        /// </summary>
        /// <param name="connection">        The database connection. </param>
        /// <param name="transponderSearch"> The transponder search parameter. </param>
        IEnumerable<ITransponder> SearchForTransponder(ITellaLinConnection      connection,
                                                       ITransponderSearch transponderSearch);

        /// <summary>
        ///     Saves the transponder to the database.
        /// </summary>
        /// <param name="connection">   The database connection. </param>
        /// <param name="transponder">  The transponder. </param>
        void SaveTransponder(ITellaLinConnection connection, IEnumerable<ITransponder> transponder);

        /// <summary>
        ///     Deletes a specific transponder.
        /// </summary>
        /// <param name="connection">    The database connection. </param>
        /// <param name="transponderIds">The transponder ids to delete. </param>
        void DeleteTransponder(ITellaLinConnection connection, IEnumerable<Guid> transponderIds);
    }
}
