/*
 * Defines the update step from version 1.95 to 3.20, with a separate script for Access and for SQL
 * Server. CheckUpdateVersion accepts a database at exactly 1.95, the target RalnevoUpdate195
 * reports. UpdateToVersion gives 3.20, which RalnevoUpdate420 checks for.
 */
using PrilaVia.Utils.Logging;
using TellaLin.Common.DataAccess;
using TellaLin.Dao;
using TellaLin.Enums.Core;

namespace TellaLin.Ralnevo.DataAccessLayer.Updates
{
    public class RalnevoUpdate320 : DatabaseUpdateBase
    {
        public RalnevoUpdate320(ITechLogService techLogService) : base("Ralnevo", techLogService) { }

        public override bool CheckUpdateVersion(string connection)
        {
			// Unlike the 1.50 to 1.80 steps, no database type filter is applied, so both Access
			// and SQL Server qualify at 1.95.
			var tpConnection = new TellaLinConnection(connection);
            var version = GetAppVersion(tpConnection);
            // A missing version, or any value other than exactly 1.95, returns false.
            return (version != null && version.Version == "1.95");
        }

        protected override string GetSqlScript(TpDatabaseType dbType)
        {
            switch (dbType)
            {
				case TpDatabaseType.Access:
                    return "RalnevoUpdate320.Access.sql";

                case TpDatabaseType.SqlServer:
                    return "RalnevoUpdate320.SqlServer.sql";
            }

            // Any database type other than Access or SQL Server throws.
            throw new System.ArgumentOutOfRangeException("dbType", dbType, "The given database type is not supported.");
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType) { return null; }
        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep) { }

        protected override string UpdateToVersion { get { return "3.20"; } }
    }
}
