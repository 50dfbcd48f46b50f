namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using Dao;

    #endregion

    /// <summary>
    ///     This interface provides all acces methods for storing/retrieving <see cref="ITransponder" /> on the database.
    /// </summary>
    public interface ITransponderStorage
    {
        /// <summary>
        ///     Searches for a <see cref="ITransponder" /> by the given search parameters.
        /// </summary>
        /// <param name="connection">  The database connection. </param>
        /// <param name="searchFields">The search fields. </param>
        IEnumerable<ITransponder> SearchForTransponder(ITellaLinConnection connection, ITransponderSearch searchFields);

        /// <summary>
        /// Saves the transponder data.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        /// <param name="transponder">The transponder.</param>
        void SaveTransponderData(ITellaLinConnection connection, IEnumerable<ITransponder> transponder);

        /// <summary>
        /// Loads a <see cref="ITransponder"/>.
        /// </summary>
        /// <param name="connection">    The database connection.</param>
        /// <param name="transponderId"> The transponder identifier.</param>
        /// <returns>
        /// The transponder data.
        /// </returns>
        ITransponder LoadTransponderData(ITellaLinConnection connection, Guid transponderId);

        /// <summary>
        /// Deletes a transponder.
        /// </summary>
        /// <param name="connection">    The database connection.</param>
        /// <param name="transponderIds"> The transponder identifiers.</param>
        void DeleteTransponderData(ITellaLinConnection connection, IEnumerable<Guid> transponderIds);

        /// <summary>
        /// Enhance transponder with user identifier.
        /// </summary>
        /// <param name="connection"> The database connection.</param>
        /// <param name="transponder">The transponders.</param>
        void EnhanceTransponderWithUserId(ITellaLinConnection connection, List<ITransponder> transponder);
    }
}
