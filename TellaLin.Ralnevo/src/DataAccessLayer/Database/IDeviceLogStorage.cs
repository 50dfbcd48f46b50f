#region Using Directives

using TellaLin.Dao;

#endregion

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    /// <summary>
    ///     This interface handles the access to the device log in the database.
    /// </summary>
    public interface IDeviceLogStorage
    {
        /// <summary>
        ///     Saves the device log entity to the database.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        /// <param name="deviceLog">The device log.</param>
        void SaveDeviceLog(ITellaLinConnection connection, IDeviceLog deviceLog);

        /// <summary>
        ///     Searches the device log entites in the database depending en the search parameter.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        /// <param name="search">The seach.</param>
        System.Collections.Generic.IEnumerable<IDeviceLog> SearchDeviceLog(ITellaLinConnection connection,
                                                                           IDeviceLog            search);
    }
}
