/*
 * Registers the module's key once in an internal code table: inside one transaction, it inserts a
 * row with a new Guid only when no row holds the key, then commits.
 */
using System.Linq;
using PrilaVia.Utils.Logging;
using TellaLin.Dao;

namespace TellaLin.Common.DataAccess
{
    /// <summary>Registers a module in the core's internal code tables.</summary>
    public class InternalCodeFactory : DataAccessBase
    {
        /// <summary>
        /// Each member's name is put into the SQL as the table name, so renaming a member changes
        /// the table used.
        /// </summary>
        public enum CodeTable
        {
            IC_BOOKMODE,
            IC_DO_TYPE
        }

        public InternalCodeFactory(string moduleKey, ITechLogService techLogService)
            : base(moduleKey, techLogService)
        {
        }

        /// <summary>Adds the module's code to the table unless it is there.</summary>
        public void CreateInternalCodes(ITellaLinConnection connection, CodeTable table)
        {
            using (var transaction = new Transaction(this, connection))
            {
                var mapper = transaction.Mapper;
                if (!mapper.Select($"SELECT ID FROM {table} WHERE MODULEKEY = @p01", ModuleKey).Any())
                    mapper.Execute($"INSERT INTO {table} (ID, MODULEKEY) VALUES (@p01, @p02)", System.Guid.NewGuid(), ModuleKey);
                // Without this call, disposing the transaction rolls the insert back.
                transaction.Commit();
            }
        }
    }
}
