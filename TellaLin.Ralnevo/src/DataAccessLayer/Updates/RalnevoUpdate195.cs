using PrilaVia.Utils.Logging;
using TellaLin.Common.DataAccess;
using TellaLin.Dao;
using TellaLin.Enums.Core;

namespace TellaLin.Ralnevo.DataAccessLayer.Updates
{
    /// <summary>
    /// Moves the module schema from 1.80 to 1.95 and is the first step with an Access script.
    /// </summary>
    public class RalnevoUpdate195 : DatabaseUpdateBase
    {
        public RalnevoUpdate195(ITechLogService techLogService) : base("Ralnevo", techLogService) { }

        /// <summary>
        /// SQL Server databases at 1.80 take this step, and so do Access databases at 1.00, which
        /// skip the 1.50 to 1.80 steps.
        /// </summary>
        public override bool CheckUpdateVersion(string connection)
        {
			var tpConnection = new TellaLinConnection(connection);
            var version = GetAppVersion(tpConnection);
            // Runs only when the stored version is exactly the one the previous step leaves, so the
            // steps chain in order.
            return (version != null && version.Version == (tpConnection.TpDatabaseType == TpDatabaseType.Access ? "1.00" : "1.80"));
        }

        protected override string GetSqlScript(TpDatabaseType dbType)
        {
            switch (dbType)
            {
                case TpDatabaseType.Access:
                    return "RalnevoUpdate195.Access.sql";

                case TpDatabaseType.SqlServer:
                    return "RalnevoUpdate195.SqlServer.sql";
            }

            throw new System.ArgumentOutOfRangeException("dbType", dbType, "The given database type is not supported.");
        }

        protected override string GetPostSqlScript(TpDatabaseType dbType) { return null; }
        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep) { }

        protected override string UpdateToVersion { get { return "1.95"; } }
    }
}
