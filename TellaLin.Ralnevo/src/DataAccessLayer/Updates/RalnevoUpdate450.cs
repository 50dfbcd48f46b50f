/*
 * Defines the update step from version 4.40 to 4.50, naming one script for Access and one for SQL
 * Server. CheckUpdateVersion applies only at exactly 4.40, the target of RalnevoUpdate440.
 * UpdateToVersion gives 4.50, which RalnevoUpdate451 checks for.
 */
using PrilaVia.Utils.Logging;
using TellaLin.Common.DataAccess;
using TellaLin.Dao;
using TellaLin.Enums.Core;

namespace TellaLin.Ralnevo.DataAccessLayer.Updates
{
    public class RalnevoUpdate450 : DatabaseUpdateBase
    {
        public RalnevoUpdate450(ITechLogService techLogService) : base("Ralnevo", techLogService) { }

        public override bool CheckUpdateVersion(string connection)
        {
			// No database type filter is applied here, so both Access and SQL Server qualify at
			// 4.40.
			var tpConnection = new TellaLinConnection(connection);
            var version = GetAppVersion(tpConnection);
            // A missing version, or any value other than exactly 4.40, returns false.
            return (version != null && version.Version == "4.40");
        }

        protected override string GetSqlScript(TpDatabaseType dbType)
        {
            switch (dbType)
            {
				case TpDatabaseType.Access:
                    return "RalnevoUpdate450.Access.sql";

                case TpDatabaseType.SqlServer:
                    return "RalnevoUpdate450.SqlServer.sql";
            }

            // Any database type other than Access or SQL Server throws.
            throw new System.ArgumentOutOfRangeException("dbType", dbType, "The given database type is not supported.");
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType)
        {
            return null;
        }

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        { }

        protected override string UpdateToVersion { get { return "4.50"; } }
    }
}
