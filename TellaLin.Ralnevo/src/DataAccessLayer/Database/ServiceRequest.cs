namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    /// <summary>
    ///     The service requests that can be set for a <see cref="IDevice" />.
    /// </summary>
    public enum ServiceRequest
    {
        /// <summary>
        ///     No service is requested.
        /// </summary>
        None = 0,

        /// <summary>
        ///     Upload all data.
        /// </summary>
        UploadAll = 1,

        /// <summary>
        ///     Upload the transponders.
        /// </summary>
        UploadTransponder = 2,

        /// <summary>
        ///     Upload the infotexts.
        /// </summary>
        UploadInfotexts = 3,

        /// <summary>
        ///     Upload the balances.
        /// </summary>
        UploadBalances = 4,

        /// <summary>
        ///     Upload the short business trip data.
        /// </summary>
        UploadShortBusinessTrip = 5,

        /// <summary>
        ///     Upload the projects.
        /// </summary>
        UploadProjects = 6,

        /// <summary>
        ///     Upload the tasks.
        /// </summary>
        UploadTasks = 7,

        /// <summary>
        ///     Upload the customers.
        /// </summary>
        UploadCustomers = 8
    }
}
