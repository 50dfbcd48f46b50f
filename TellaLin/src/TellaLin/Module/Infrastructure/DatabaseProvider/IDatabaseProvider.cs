/*
 * Database checks for a connection string: the integrity problems found and the stored version.
 */
using System.Collections.Generic;

namespace TellaLin.Module.Infrastructure.DatabaseProvider
{
    public interface IDatabaseProvider
    {
        IEnumerable<IIntegrityInfo> CheckDatabaseIntegrity(string connectionString);
        IAppVersion CurrentDatabaseVersion(string connectionString);
    }
}
