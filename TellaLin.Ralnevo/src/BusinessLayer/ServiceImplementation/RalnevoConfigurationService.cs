/*
 * Reads and writes the module's settings. The general settings go through the configuration
 * object, while the Karenzzeit values for Anmeldung and Abmeldung, the sick temperature task and
 * the info mail setting go through the app setting DAO. Each method logs its call, including any
 * values being saved, and then delegates without checking or changing anything.
 */
using System;
using PrilaVia.Utils;
using PrilaVia.Utils.Logging;
using TellaLin.Dao;
using TellaLin.Ralnevo.BusinessLayer.Interfaces;
using TellaLin.Ralnevo.DataAccessLayer.Database;
using TellaLin.Ralnevo.Enums;

namespace TellaLin.Ralnevo.BusinessLayer.ServiceImplementation
{
    public class RalnevoConfigurationService : IRalnevoConfigurationService
    {
        public RalnevoConfigurationService(ITechLogService techLogService,
                                           IRalnevoConfiguration ralnevoConfiguration,
                                           IAppSettingDao appSettingDao)
        {
            TechLogService = techLogService;
            RalnevoConfiguration = ralnevoConfiguration;
            AppSettingsDao = appSettingDao;
        }

        protected IRalnevoConfiguration RalnevoConfiguration { get; set; }

        protected ITechLogService TechLogService { get; set; }

        protected IAppSettingDao AppSettingsDao { get; set; }

        #region IRalnevoConfigurationService Members

        /// <summary>
        /// These general settings come from the configuration object, not from the DAO used by the
        /// other members.
        /// </summary>
        public IRalnevoSettings LoadRalnevoSettings(ITellaLinConnection connection)
        {
            TechLogService.LogMethodInvocation(GetType(), "LoadRalnevoSettings");
            return RalnevoConfiguration.LoadRalnevoSettings(connection);
        }

        public void SaveRalnevoSettings(ITellaLinConnection connection, IRalnevoSettings settings)
        {
            TechLogService.LogMethodInvocation(GetType(), "SaveRalnevoSettings", settings);
            RalnevoConfiguration.SaveRalnevoSettings(connection, settings);
        }

        /// <summary>
        /// The Anmeldung and Abmeldung values are read and written separately, and each setter only
        /// writes its own value.
        /// </summary>
        public int GetKarenzzeitBeiAnmeldung(ITellaLinConnection connection)
        {
            TechLogService.LogMethodInvocation(GetType(), "GetKarenzzeitBeiAnmeldung");
            return AppSettingsDao.GetKarenzzeitBeiAnmeldung(connection);
        }

        public int GetKarenzzeitBeiAbmeldung(ITellaLinConnection connection)
        {
            TechLogService.LogMethodInvocation(GetType(), "GetKarenzzeitBeiAbmeldung");
            return AppSettingsDao.GetKarenzzeitBeiAbmeldung(connection);
        }

        /// <summary>
        /// The value is passed to the DAO unchanged, with no range check here.
        /// </summary>
        public void SaveKarenzzeitBeiAbmeldung(ITellaLinConnection connection, int karenzzeit)
        {
            TechLogService.LogMethodInvocation(GetType(), "SaveKarenzzeitBeiAbmeldung", karenzzeit);
            AppSettingsDao.SaveKarenzzeitBeiAbmeldung(connection, karenzzeit);
        }

        public void SaveKarenzzeitBeiAnmeldung(ITellaLinConnection connection, int karenzzeit)
        {
            TechLogService.LogMethodInvocation(GetType(), "SaveKarenzzeitBeiAnmeldung", karenzzeit);
            AppSettingsDao.SaveKarenzzeitBeiAnmeldung(connection, karenzzeit);
        }

        /// <summary>
        /// The returned pair has the same types as the projectId and nullable taskId that
        /// SaveSickTemperatureTask takes.
        /// </summary>
        public Tuple<Guid, Guid?> GetSickTemperatureTask(ITellaLinConnection connection)
        {
            TechLogService.LogMethodInvocation(GetType(), "GetSickTemperatureTask");
            return AppSettingsDao.GetSickTemperatureTask(connection);
        }

        /// <summary>
        /// taskId may be null and is passed through unchanged.
        /// </summary>
        public void SaveSickTemperatureTask(ITellaLinConnection connection, Guid projectId, Guid? taskId)
        {
            TechLogService.LogMethodInvocation(GetType(), "SaveSickTemperatureTask", projectId, taskId);
            AppSettingsDao.SaveSickTemperatureTask(connection, projectId, taskId);
        }

        /// <summary>
        /// Returns the sending mode, and the specific mail address comes back through the out
        /// parameter exactly as the DAO fills it.
        /// </summary>
        public InfoMailSending GetInfoMailSending(ITellaLinConnection connection, out string specificMail)
        {
            TechLogService.LogMethodInvocation(GetType(), "GetInfoMailSending");
            return AppSettingsDao.GetInfoMailSending(connection, out specificMail);
        }

        public void SaveInfoMailSending(ITellaLinConnection connection, InfoMailSending infoMailSending,
                                        string specificMail)
        {
            TechLogService.LogMethodInvocation(GetType(), "SaveInfoMailSending", infoMailSending, specificMail);
            AppSettingsDao.SaveInfoMailSending(connection, infoMailSending, specificMail);
        }

        #endregion
    }
}
