#region Using Directives

using System;
using TellaLin.Dao;
using TellaLin.Ralnevo.DataAccessLayer.Database;
using TellaLin.Ralnevo.Enums;

#endregion

namespace TellaLin.Ralnevo.BusinessLayer.Interfaces
{
    /// <summary>
    ///     This interface provides access to the possible (manageable) ralnevo configuration settings.
    /// </summary>
    public interface IRalnevoConfigurationService
    {
        /// <summary>
        ///     Loads the ralnevo settings.
        /// </summary>
        /// <param name="connection">  The database connection. </param>
        IRalnevoSettings LoadRalnevoSettings(ITellaLinConnection connection);

        /// <summary>
        ///     Saves the given ralnevo settings.
        /// </summary>
        /// <param name="connection"> The database connection. </param>
        /// <param name="settings">   The settings. </param>
        void SaveRalnevoSettings(ITellaLinConnection connection, IRalnevoSettings settings);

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
        /// <param name="connection">  The database connection. </param>
        /// <param name="karenzzeit">  The new karenz in minutes. </param>
        void SaveKarenzzeitBeiAbmeldung(ITellaLinConnection connection, int karenzzeit);

        /// <summary>
        ///     Saves the karenzzeit bei anmeldung in minutes.
        /// </summary>
        /// <param name="connection">  The database connection. </param>
        /// <param name="karenzzeit">  The new karenz in minutes. </param>
        void SaveKarenzzeitBeiAnmeldung(ITellaLinConnection connection, int karenzzeit);

        /// <summary>
        ///     Gets the project and task for raised tempertature details.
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
        /// Returns how info mails are sent; specificMail is only meaningful when the result is
        /// SendToSpecificMail.
        /// </summary>
        InfoMailSending GetInfoMailSending(ITellaLinConnection connection, out string specificMail);

        /// <summary>
        /// Stores the sending mode together with the address, which only takes effect for
        /// SendToSpecificMail.
        /// </summary>
        void SaveInfoMailSending(ITellaLinConnection connection, InfoMailSending infoMailSending, string specificMail);
    }
}
