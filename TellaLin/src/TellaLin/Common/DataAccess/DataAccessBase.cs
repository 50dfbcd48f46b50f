/*
 * Base of the module data classes: it holds the module key and the log, opens object mappers on a
 * connection, and reads the version this module has stamped.
 */
using System.Linq;
using PrilaVia.Data;
using PrilaVia.Data.Exceptions;
using PrilaVia.Utils.Logging;
using TellaLin.Dao;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Common.DataAccess
{
    public abstract class DataAccessBase
    {
        protected DataAccessBase(string moduleKey, ITechLogService techLogService)
        {
            ModuleKey = moduleKey;
            TechLogService = techLogService;
        }

        public string ModuleKey { get; }

        public ITechLogService TechLogService { get; }

        /// <summary>
        /// Reuses the connection when it already is a DatabaseConnection, else builds a new one
        /// from its connection string.
        /// </summary>
        public ObjectMapper CreateMapper(ITellaLinConnection connection)
            => OBM.CreateMapper(connection as DatabaseConnection ?? new DatabaseConnection(connection.ConnectionString));

        /// <summary>The version stamped for this module, or null while the module has none.</summary>
        public IAppVersion GetAppVersion(ITellaLinConnection connection)
        {
            // The mapper is disposed once the lookup ends, whether it found a row, found none or
            // threw.
            using (var mapper = CreateMapper(connection))
            {
                try
                {
                    return mapper.Query<AppVersion>().FirstOrDefault(v => v.ModuleKey == ModuleKey);
                }
                catch (SqlCoreException)
                {
                    // A database without the version table has no version yet.
                    return null;
                }
            }
        }
    }
}
