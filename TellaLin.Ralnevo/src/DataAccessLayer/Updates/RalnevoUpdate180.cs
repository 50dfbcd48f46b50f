/*
 * Defines the database update step that takes a SQL Server Ralnevo database from version 1.60 to
 * 1.80. It accepts only SQL Server at exactly 1.60, the target that RalnevoUpdate160 reports. Its
 * target, 1.80, is the SQL Server version that RalnevoUpdate195 checks for.
 */
using PrilaVia.Utils.Logging;
using TellaLin.Common.DataAccess;
using TellaLin.Dao;
using TellaLin.Enums.Core;

namespace TellaLin.Ralnevo.DataAccessLayer.Updates
{
    public class RalnevoUpdate180 : DatabaseUpdateBase
    {
        public RalnevoUpdate180(ITechLogService techLogService) : base("Ralnevo", techLogService) { }

        public override bool CheckUpdateVersion(string connection)
        {
            var tpConnection = new TellaLinConnection(connection);
            // Access databases are rejected here; they move on from 1.00 through RalnevoUpdate195
            // instead.
            if (tpConnection.TpDatabaseType != TpDatabaseType.SqlServer) return false;
            var version = GetAppVersion(tpConnection);
            // A missing version, or any value other than exactly 1.60, returns false.
            return (version != null && version.Version == "1.60");
        }

        protected override string GetSqlScript(TpDatabaseType dbType)
        {
            switch (dbType)
            {
                case TpDatabaseType.Access:
                    return null;

                case TpDatabaseType.SqlServer:
                    return "RalnevoUpdate180.SqlServer.sql";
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

        protected override string UpdateToVersion { get { return "1.80"; } }
    }
}
