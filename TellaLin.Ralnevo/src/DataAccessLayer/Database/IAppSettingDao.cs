#region Using Directives

using System;
using TellaLin.Dao;
using TellaLin.Ralnevo.Enums;

#endregion

namespace TellaLin.Ralnevo.DataAccessLayer.Database
{
    /// <summary>
    ///     This interface handles the access to the application settings in the database.
    /// </summary>
    public interface IAppSettingDao
    {
        /// <summary>
        ///     Gets the karenzzeit bei anmeldung in minutes.
        /// </summary>
        /// <param name="connection"> The database connection. </param>
        int GetKarenzzeitBeiAnmeldung(ITellaLinConnection connection);

        /// <summary>
        ///     Gets the karenzzeit bei abmeldung in minutes.
        /// </summary>
        /// <param name="connection"> The database connection. </param>
        int GetKarenzzeitBeiAbmeldung(ITellaLinConnection connection);

        /// <summary>
        ///     Saves the karenzzeit bei abmeldung in minutes.
        /// </summary>
        /// <param name="connection"> The database connection. </param>
        /// <param name="karenzzeit"> The new karenz in minutes. </param>
        void SaveKarenzzeitBeiAbmeldung(ITellaLinConnection connection, int karenzzeit);

        /// <summary>
        ///     Saves the karenzzeit bei anmeldung in minutes.
        /// </summary>
        /// <param name="connection"> The database connection. </param>
        /// <param name="karenzzeit"> The new karenz in minutes. </param>
        void SaveKarenzzeitBeiAnmeldung(ITellaLinConnection connection, int karenzzeit);

        /// <summary>
        ///     Gets the info mail sending.
        /// </summary>
        /// <param name="connection">   The database connection. </param>
        /// <param name="specificMail"> [out] The specific mail address. </param>
        InfoMailSending GetInfoMailSending(ITellaLinConnection connection, out string specificMail);

        /// <summary>
        ///     Saves the info mail sending.
        /// </summary>
        /// <param name="connection">      The database connection. </param>
        /// <param name="infoMailSending"> The info mail sending. </param>
        /// <param name="specificMail">    The specific mail address. </param>
        void SaveInfoMailSending(ITellaLinConnection connection, InfoMailSending infoMailSending, string specificMail);

        /// <summary>
        ///     Gets the project and task for raised tempertature.
        /// </summary>
        /// <param name="connection"> The database connection. </param>
        Tuple<Guid, Guid?> GetSickTemperatureTask(ITellaLinConnection connection);

        /// <summary>
        ///     Saves the project and task for raised tempertature.
        /// </summary>
        /// <param name="connection"> The database connection. </param>
        /// <param name="projectId">  The project's id. </param>
        /// <param name="taskId">     The task's id. </param>
        void SaveSickTemperatureTask(ITellaLinConnection connection, Guid projectId, Guid? taskId);

        /// <summary>
        ///     Saves the given app setting.
        /// </summary>
        /// <param name="connection"> The database connection. </param>
        /// <param name="appSetting"> The app setting. </param>
        void Save(ITellaLinConnection connection, IAppSetting appSetting);
    }
}
