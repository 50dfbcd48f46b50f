/*
 * DatabaseUpdateBase runs one module update, and Update sets the order. Each of the four steps
 * commits on its own, so a failure leaves the earlier steps in the database and the version
 * unstamped. CheckUpdateVersion is left to subclasses, which decide from the connection string
 * whether an update is due. Overrides may change how failed statements are handled and how the
 * version is stamped.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using PrilaVia.Data;
using PrilaVia.Data.Exceptions;
using PrilaVia.Utils.Logging;
using TellaLin.Dao;
using TellaLin.Enums.Core;
using TellaLin.Module.Infrastructure.UpdateService;

namespace TellaLin.Common.DataAccess
{
    /// <summary>
    /// One update step of a module's database: the script that GetSqlScript names, InternalUpdate, the script
    /// that GetPostSqlScript names, then CommitLogicalTransaction stamps UpdateToVersion. Scripts are embedded
    /// resources of the module's assembly and run statement by statement (statements end with ';').
    /// </summary>
    public abstract class DatabaseUpdateBase : DataAccessBase, IUpdateService
    {
        /// <summary>
        /// Splits at a ';' that ends its line, with only spaces or tabs after it. E.g. "CREATE
        /// TABLE A (X INT);\nCREATE TABLE B (Y INT);" gives two statements. A ';' with more text
        /// after it on the same line does not split.
        /// </summary>
        private static readonly Regex StatementEnd = new Regex(@";[ \t]*(\r?\n|$)");

        protected DatabaseUpdateBase(string moduleKey, ITechLogService techLogService)
            : base(moduleKey, techLogService)
        {
        }

        /// <summary>
        /// Takes a connection string, not an ITellaLinConnection, and tells whether Update is due.
        /// </summary>
        public abstract bool CheckUpdateVersion(string connection);

        protected abstract string GetSqlScript(TpDatabaseType dbType);

        protected abstract string GetPostSqlScript(TpDatabaseType dbType);

        protected abstract void InternalUpdate(ITellaLinConnection connection, ref int currentStep);

        protected abstract string UpdateToVersion { get; }

        /// <summary>
        /// Builds its own connection from the string, so the database type that picks the scripts
        /// comes from that string.
        /// </summary>
        public void Update(string connectionString)
        {
            var connection = new TellaLinConnection(connectionString);
            TechLogService.LogInformation(GetType(), $"Updating {ModuleKey} to {UpdateToVersion}");
            RunScript(connection, GetSqlScript(connection.TpDatabaseType));
            // currentStep starts at zero for each Update; InternalUpdate may advance it.
            var currentStep = 0;
            InternalUpdate(connection, ref currentStep);
            RunScript(connection, GetPostSqlScript(connection.TpDatabaseType));
            CommitLogicalTransaction(connection);
        }

        /// <summary>Logs a failed statement; execution stops unless an override says to go on.</summary>
        protected virtual void LogSqlScriptFile(string sql, SqlCoreException exception, out bool continueExecution)
        {
            TechLogService.LogError(GetType(), exception.Message);
            continueExecution = false;
        }

        /// <summary>Stamps UpdateToVersion as the module's database version.</summary>
        protected virtual void CommitLogicalTransaction(ITellaLinConnection connection)
        {
            using (var transaction = new Transaction(this, connection))
            {
                // Reusing the module's row keeps one version per ModuleKey, which the column's
                // Unique rule needs.
                var version = transaction.Mapper.Query<AppVersion>().FirstOrDefault(v => v.ModuleKey == ModuleKey)
                              ?? new AppVersion { ModuleKey = ModuleKey };
                version.Version = UpdateToVersion;
                transaction.Mapper.FlatSave(version);
                transaction.Commit();
            }
        }

        private void RunScript(ITellaLinConnection connection, string name)
        {
            // A null script name means the step has no script, as CoreDatabaseSetup returns for
            // its post script.
            if (name == null)
                return;
            var assembly = GetType().Assembly;
            // A resource matches by its full name or by ending in "." plus the name, e.g.
            // "TellaLin.SqlServer.ddl" matches a resource whose name has a namespace prefix before
            // it.
            var resource = assembly.GetManifestResourceNames().FirstOrDefault(n => n == name || n.EndsWith("." + name))
                           ?? throw new FileNotFoundException("The update script is missing.", name);
            string script;
            using (var reader = new StreamReader(assembly.GetManifestResourceStream(resource)))
                script = string.Join("\n", reader.ReadToEnd().Split('\n').Where(l => !l.TrimStart().StartsWith("--")));
            using (var transaction = new Transaction(this, connection))
            {
                // Split also returns the captured line ends ("\n", "\r\n" or ""), which Trim
                // empties and the length filter drops.
                foreach (var sql in StatementEnd.Split(script).Select(s => s.Trim()).Where(s => s.Length > 0))
                {
                    try
                    {
                        transaction.Mapper.Execute(sql);
                    }
                    catch (SqlCoreException e)
                    {
                        // When the handler says to go on, the failed statement is skipped and the
                        // loop moves to the next one.
                        LogSqlScriptFile(sql, e, out var continueExecution);
                        if (!continueExecution)
                            throw;
                    }
                }
                // The whole script is committed at once here; a rethrow above leaves the loop
                // before this, and Dispose rolls the transaction back.
                transaction.Commit();
            }
        }
    }
}
