/*
 * Defines the database update step that takes a SQL Server Ralnevo database from version 1.00 to
 * 1.50. CheckUpdateVersion decides whether the step applies and GetSqlScript names the script for
 * the database type. UpdateToVersion reports 1.50, which is the version RalnevoUpdate160 checks
 * for.
 */
using PrilaVia.Utils.Logging;
using TellaLin.Common.DataAccess;
using TellaLin.Dao;
using TellaLin.Enums.Core;

namespace TellaLin.Ralnevo.DataAccessLayer.Updates
{
    public class RalnevoUpdate150 : DatabaseUpdateBase
    {
        public RalnevoUpdate150(ITechLogService techLogService) : base("Ralnevo", techLogService) { }

        public override bool CheckUpdateVersion(string connection)
        {
            var tpConnection = new TellaLinConnection(connection);
            // Access databases never qualify for this step; RalnevoUpdate195 takes Access
            // databases directly from 1.00.
            if (tpConnection.TpDatabaseType != TpDatabaseType.SqlServer) return false;
            var version = GetAppVersion(tpConnection);
            // The step applies only when a version exists and equals exactly 1.00; a missing
            // version or any other value gives false.
            return (version != null && version.Version == "1.00");
        }

        protected override string GetSqlScript(TpDatabaseType dbType)
        {
            switch (dbType)
            {
                case TpDatabaseType.Access:
                    return null;

                case TpDatabaseType.SqlServer:
                    return "RalnevoUpdate150.SqlServer.sql";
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

        protected override string UpdateToVersion { get { return "1.50"; } }
    }
}
