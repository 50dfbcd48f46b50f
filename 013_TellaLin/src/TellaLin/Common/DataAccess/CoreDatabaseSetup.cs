using PrilaVia.Utils.Logging;
using TellaLin.Dao;
using TellaLin.Enums.Core;

namespace TellaLin.Common.DataAccess
{
    /// <summary>Makes the core tables in a database that has none.</summary>
    public class CoreDatabaseSetup : DatabaseUpdateBase
    {
        public const string MODULE_KEY = "Core";

        public CoreDatabaseSetup(ITechLogService techLogService)
            : base(MODULE_KEY, techLogService)
        {
        }

        public override bool CheckUpdateVersion(string connection) => GetAppVersion(new TellaLinConnection(connection)) == null;

        protected override string GetSqlScript(TpDatabaseType dbType) => dbType == TpDatabaseType.SqlServer ? "TellaLin.SqlServer.ddl" : throw new System.ArgumentOutOfRangeException(nameof(dbType), dbType, "The given database type is not supported.");

        protected override string GetPostSqlScript(TpDatabaseType dbType) => null;

        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
        }

        protected override string UpdateToVersion => "1.00";
    }
}
