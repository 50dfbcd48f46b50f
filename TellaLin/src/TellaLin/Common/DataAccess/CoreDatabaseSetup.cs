using System.Globalization;
using PrilaVia.Utils;
using PrilaVia.Utils.Logging;
using TellaLin.Dao;
using TellaLin.Enums.Core;

namespace TellaLin.Common.DataAccess
{
    /// <summary>Makes the core tables in a database that has none.</summary>
    public class CoreDatabaseSetup : DatabaseUpdateBase
    {
        public const string MODULE_KEY = "Core";

        /// <summary>How long a database without a verified licence may be used.</summary>
        public const int TRIAL_DAYS = 30;

        public CoreDatabaseSetup(ITechLogService techLogService)
            : base(MODULE_KEY, techLogService)
        {
        }

        public override bool CheckUpdateVersion(string connection) => GetAppVersion(new TellaLinConnection(connection)) == null;

        protected override string GetSqlScript(TpDatabaseType dbType) => dbType == TpDatabaseType.SqlServer ? "TellaLin.SqlServer.ddl" : throw new System.ArgumentOutOfRangeException(nameof(dbType), dbType, "The given database type is not supported.");

        protected override string GetPostSqlScript(TpDatabaseType dbType) => null;

        /// <summary>Records the end of the trial that starts with the new database.</summary>
        protected override void InternalUpdate(ITellaLinConnection connection, ref int currentStep)
        {
            using (var transaction = new Transaction(this, connection))
            {
                var trialEnd = TimeHelper.Today.AddDays(TRIAL_DAYS).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                transaction.Mapper.FlatSave(new Setting { Key = Setting.TRIAL_END, Value = trialEnd });
                transaction.Commit();
            }
        }

        protected override string UpdateToVersion => "1.00";
    }
}
