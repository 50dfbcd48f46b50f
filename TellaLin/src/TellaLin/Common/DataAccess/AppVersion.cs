/*
 * The row that holds the database version one module has reached, read by GetAppVersion and
 * written by CommitLogicalTransaction.
 */
using PrilaVia.Data;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Common.DataAccess
{
    /// <summary>The database version of one module.</summary>
    [Table("TP_APPVERSION")]
    public class AppVersion : Entity, IAppVersion
    {
        /// <summary>
        /// Unique keeps one row per module, so finding it by ModuleKey gives at most one match.
        /// </summary>
        [PropertyName("MODULEKEY"), PropertyLength(32), Required, Unique]
        public string ModuleKey { get; set; }

        [PropertyName("VERSION"), PropertyLength(16), Required]
        public string Version { get; set; }

        public override IValueObject CreateNewObject() => new AppVersion();
    }
}
