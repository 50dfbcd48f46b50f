/*
 * Reads and writes application settings stored as key/value text rows through the data layer's
 * LINQ provider. Each getter opens its own context, looks up one key and falls back to a fixed
 * default when the row is absent. Each setter builds a setting object and hands it to Save, which
 * inserts or updates by key. Save does the lookup in one context and writes in a separate
 * transaction, so a setter that writes two keys commits each one on its own. InitBindings must run
 * before the IoC kernel can resolve IAppSettingDao to this class.
 */
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using TellaLin.Common.DataAccess;
using TellaLin.Dao;
using TellaLin.Ralnevo.Enums;

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    /// <summary>
    /// Represents IAppSettingDao abstraction.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AppSettingDao : RalnevoDataAccessBase, IAppSettingDao
    {
        /// <summary>
        /// Fallback texts for GetSickTemperatureTask when the matching keys have no row; they must
        /// stay parseable by the Guid constructor.
        /// </summary>
        private const string DEFAULT_OTHERS_PROJECT = "DF9AD89B-50C0-4D0E-896A-719D1CE5EEAD";
        private const string DEFAULT_SICK_TASK = "65350882-E9A5-4EAE-AFC7-78D14D04E2FB";

        /// <summary>
        /// Determines whether the current dao has been initialized.
        /// </summary>
        private static bool isInitialized = false;

        /// <summary>
        /// Initializes abstraction bindings.
        /// </summary>
        public static void InitBindings()
        {
            // Makes repeated calls a no-op, so the singleton binding is registered only once.
            if (isInitialized)
            {
                return;
            }

            IoC.Kernel.Bind<IAppSettingDao>().To<AppSettingDao>().InSingletonScope();

            isInitialized = true;
        }
        /* ********************* Read **********************/

        /// <summary>
        /// Returns karenzzeitBeiAnmeldung
        /// </summary>
        /// <param name="connection">the connection</param>
        /// <returns>karenzzeitBeiAnmeldung</returns>
        public int GetKarenzzeitBeiAnmeldung(ITellaLinConnection connection)
        {
            TechLogService.LogMethodInvocation(GetType(), "GetKarenzzeitBeiAnmeldung");

            using (var context = new LinqProvider(connection))
            {
                // Only the first row with this key is used; if the key is missing, the method
                // returns 0 instead of throwing.
                var karenzzeitBeiAnmeldung = context.AppSettingDbos.FirstOrDefault(s => s.Key == "KarenzzeitBeiAnmeldung");
                if (karenzzeitBeiAnmeldung.IsNull())
                {
                    return 0;
                }

                // The stored text is parsed back to an int, so saving 15 stores "15" and this
                // returns 15. Text that is not numeric makes Convert throw.
                return Convert.ToInt32(karenzzeitBeiAnmeldung.Value);
            }
        }

        /// <summary>
        /// Returns karenzzeitBeiAbmeldung
        /// </summary>
        /// <param name="connection">the connection</param>
        /// <returns>karenzzeitBeiAbmeldung</returns>
        public int GetKarenzzeitBeiAbmeldung(ITellaLinConnection connection)
        {
            TechLogService.LogMethodInvocation(GetType(), "GetKarenzzeitBeiAbmeldung");

            using (var context = new LinqProvider(connection))
            {
                // Same lookup as the registration setting, but on a different key; a missing row
                // also gives 0.
                var karenzzeitBeiAbmeldung = context.AppSettingDbos.FirstOrDefault(s => s.Key == "KarenzzeitBeiAbmeldung");
                if (karenzzeitBeiAbmeldung.IsNull())
                {
                    return 0;
                }

                return Convert.ToInt32(karenzzeitBeiAbmeldung.Value);
            }
        }

        /// <summary>
        /// Returns send mail info status
        /// </summary>
        /// <param name="connection">the connection</param>
        /// <param name="specificMail">specific mail, if mentioned. Otherwise empty</param>
        /// <returns>mail notification status</returns>
        public InfoMailSending GetInfoMailSending(ITellaLinConnection connection, out string specificMail)
        {
            TechLogService.LogMethodInvocation(GetType(), "GetInfoMailSending");
            using (var context = new LinqProvider(connection))
            {
                var setting = context.AppSettingDbos.FirstOrDefault(s => s.Key == "InfoMailSending");
                // A missing SpecificInfoMail row yields an empty string, so callers never receive
                // null through the out parameter.
                specificMail = context.AppSettingDbos.FirstOrDefault(s => s.Key == "SpecificInfoMail")?.Value ?? string.Empty;
                // SendToManagers is the result when no InfoMailSending row exists.
                var enableInfoMailSending = InfoMailSending.SendToManagers;
                if (setting != null)
                {
                    // The value is stored as the enum member's name by SaveInfoMailSending, so
                    // parsing by name restores it.
                    Enum.TryParse(setting.Value, out enableInfoMailSending);
                }

                return enableInfoMailSending;
            }
        }

        /* ********************* Save **********************/

        /// <summary>
        /// Saves info mail sending status
        /// </summary>
        /// <param name="connection">database connection</param>
        /// <param name="infoMailSending">send mail notification status</param>
        /// <param name="specificMail">specific mail, if mentioned. Otherwise empty</param>
        public void SaveInfoMailSending(ITellaLinConnection connection, InfoMailSending infoMailSending, string specificMail)
        {
            TechLogService.LogMethodInvocation(GetType(), "SaveInfoMailSending");
            // The enum is written by name and a null mail address becomes an empty string, which
            // matches what GetInfoMailSending reads back.
            var settings = new[]
            {
                new AppSettingDbo { Key = "InfoMailSending", Value = infoMailSending.ToString() },
                new AppSettingDbo { Key = "SpecificInfoMail", Value = specificMail ?? string.Empty }
            };

            // Each setting goes through Save separately, so each key is looked up and committed in
            // its own transaction.
            foreach (var setting in settings)
            {
                Save(connection, setting);
            }
        }

        /// <summary>
        /// Returns the task and project ids to be used for sick travels etc.
        /// </summary>
        /// <param name="connection">the connection</param>
        /// <returns>the sick temperature task, the project id is always value, the task id is the second element</returns>
        public Tuple<Guid, Guid?> GetSickTemperatureTask(ITellaLinConnection connection)
        {
            TechLogService.LogMethodInvocation(GetType(), "GetSickTemperatureTask");
            using (var context = new LinqProvider(connection))
            {
                // Missing rows fall back to the default constants, so the project part of the
                // result always gets a value.
                string projectId = context.AppSettingDbos.FirstOrDefault(s => s.Key == "TemperatureProjectId")?.Value ??
                                   DEFAULT_OTHERS_PROJECT;
                string taskId = context.AppSettingDbos.FirstOrDefault(s => s.Key == "TemperatureTaskId")?.Value ??
                                DEFAULT_SICK_TASK;

                // An all-zero task id marks "no task". SaveSickTemperatureTask writes that value
                // for a null task, so saving (P, null) and reading it back gives (P, null).
                if (taskId != Guid.Empty.ToString())
                {
                    return new Tuple<Guid, Guid?>(new Guid(projectId), new Guid(taskId));
                }

                // Returns a null task while keeping the project id.
                return new Tuple<Guid, Guid?>(new Guid(projectId), null);
            }
        }

        /// <summary>
        /// Saves a sick temperature project and task
        /// </summary>
        /// <param name="connection">database connection</param>
        /// <param name="projectId">the project id</param>
        /// <param name="taskId">the task id, may be null</param>
        public void SaveSickTemperatureTask(ITellaLinConnection connection, Guid projectId, Guid? taskId)
        {
            TechLogService.LogMethodInvocation(GetType(), "SaveSickTemperatureTask", new object[] { projectId, taskId });

            var prj = new AppSettingDbo
            {
                Key = "TemperatureProjectId",
                Value = projectId.ToString()
            };

            // A null task id is stored as the all-zero Guid text rather than an empty value,
            // because GetSickTemperatureTask compares against exactly that text.
            var tsk = new AppSettingDbo
            {
                Key = "TemperatureTaskId",
                Value = (taskId == null ? Guid.Empty.ToString() : taskId.ToString())
            };

            // Project and task are saved one after the other, each in its own Save transaction.
            Save(connection, prj);
            Save(connection, tsk);
        }

        /// <summary>
        /// Saves karenzzeitBeiAbmeldung
        /// </summary>
        /// <param name="connection">database connection</param>
        /// <param name="karenzzeit">karenzzeitBeiAbmeldung</param>
        public void SaveKarenzzeitBeiAbmeldung(ITellaLinConnection connection, int karenzzeit)
        {
            TechLogService.LogMethodInvocation(GetType(), "SaveKarenzzeitBeiAbmeldung", new object[] { karenzzeit });

            // The int is stored as its text form and read back by GetKarenzzeitBeiAbmeldung
            // through Convert.ToInt32.
            var appDbo = new AppSettingDbo()
            {
                Key = "KarenzzeitBeiAbmeldung",
                Value = karenzzeit.ToString()
            };

            Save(connection, appDbo);
        }

        /// <summary>
        /// Saves karenzzeitBeiAnmeldung
        /// </summary>
        /// <param name="connection">database connection</param>
        /// <param name="karenzzeit">karenzzeitBeiAnmeldung</param>
        public void SaveKarenzzeitBeiAnmeldung(ITellaLinConnection connection, int karenzzeit)
        {
            TechLogService.LogMethodInvocation(GetType(), "SaveKarenzzeitBeiAnmeldung", new object[] { karenzzeit });

            // Same storage form as the deregistration setting, under the KarenzzeitBeiAnmeldung
            // key.
            var appDbo = new AppSettingDbo()
            {
                Key = "KarenzzeitBeiAnmeldung",
                Value = karenzzeit.ToString()
            };

            Save(connection, appDbo);
        }

        /// <summary>
        /// Saves a value in the database.
        /// </summary>
        /// <param name="connection">database connection</param>
        /// <param name="appSetting">An app setting value to save</param>
        public void Save(ITellaLinConnection connection, IAppSetting appSetting)
        {
            TechLogService.LogMethodInvocation(GetType(), "Save", new object[] { appSetting });
            // Rejects null settings before any database access is made.
            if (appSetting.IsNull())
            {
                throw new ArgumentNullException(nameof(appSetting));
            }

            AppSettingDbo dbo;
            using (var context = new LinqProvider(connection))
            {
                // An existing row is loaded so its Value can be replaced. If no row exists, a new
                // object is built with the same key, which gives insert-or-update behaviour by
                // key.
                dbo = context.AppSettingDbos.FirstOrDefault(s => s.Key == appSetting.Key);
                if (dbo == null)
                {
                    dbo = new AppSettingDbo();
                    dbo.Key = appSetting.Key;
                }

                // The value is copied while the read context is still open; the object itself is
                // used after that context is disposed.
                dbo.Value = appSetting.Value;
            }

            // The write runs in a separate transaction from the lookup above, using the same
            // connection.
            using (Transaction transaction = new Transaction(this, connection))
            {
                // A copy of the prepared object, cloned through the IAppSetting shape, is what
                // gets handed to the mapper.
                AppSettingDbo appSettingDbo = dbo.Clone<AppSettingDbo, IAppSetting>();
                transaction.Mapper.FlatSave(appSettingDbo);
                // Nothing is persisted until Commit runs; leaving the using block without it ends
                // the transaction uncommitted.
                transaction.Commit();
            }
        }
    }
}
