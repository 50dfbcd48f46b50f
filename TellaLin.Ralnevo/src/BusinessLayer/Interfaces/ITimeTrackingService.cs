#region Using Directives

using System.Collections.Specialized;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Dao;
using TellaLin.Ralnevo.BusinessLayer.Entities;
using TellaLin.Ralnevo.DataAccessLayer.Database;
using TellaLin.Ralnevo.Enums;

#endregion

namespace TellaLin.Ralnevo.BusinessLayer.Interfaces
{
    /// <summary>
    ///     The Time Tracking Service encapsulates all business logic regarding evaluation and
    ///     archiving of time-entries and executes them against a <see cref="ITellaLinConnection" />.
    /// </summary>
    public interface ITimeTrackingService
    {
        /// <summary>
        ///     Evaluates the incoming HTTP SEND such as the worktime logging and returns whether it logged successfully or not.
        /// </summary>
        /// <param name="connection">            The database connection. </param>
        /// <param name="customerToken">       The unique customer token.</param>
        /// <param name="queryString">         The query string that contains the parameters. </param>
        /// <param name="message"> [out] The message. </param>
        bool EvaluateWorktimeLogging(ITellaLinConnection connection, string customerToken,
                                     NameValueCollection queryString, out LoggingMessage message);

        /// <summary>
        ///     Evaluates the incoming HTTP SEND such as the worktime logging and returns whether it logged successfully or not.
        /// </summary>
        /// <param name="connection">            The database connection. </param>
        /// <param name="customerToken">       The unique customer token.</param>
        /// <param name="rawDataset">        The raw dataset. </param>
        /// <param name="followUpRecord">   The follow up record. </param>
        /// <param name="message"> [out]     The message. </param>
        bool EvaluateWorktimeLogging(ITellaLinConnection connection, string customerToken,
                                     IPzeTableSet rawDataset, IPzeTableSet followUpRecord,
                                     out LoggingMessage message);

        /// <summary>
        ///     Evaluates the incoming HTTP SEND such as an entrance logging and returns whether it logged successfully or not.
        /// </summary>
        /// <param name="connection">            The database connection. </param>
        /// <param name="customerToken">       The unique customer token.</param>
        /// <param name="queryString">         The query string that contains the parameters. </param>
        /// <param name="message"> [out] The message. </param>
        bool EvaluateEntranceLogging(ITellaLinConnection connection, string customerToken, NameValueCollection queryString, out LoggingMessage message);

        /// <summary>
        ///     Evaluates the incoming HTTP SEND such as an entrance logging and returns whether it logged successfully or not.
        /// </summary>
        /// <param name="connection">            The database connection. </param>
        /// <param name="customerToken">       The unique customer token.</param>
        /// <param name="rawDataset">        The raw dataset. </param>
        /// <param name="message"> [out]     The message. </param>
        bool EvaluateEntranceLogging(ITellaLinConnection connection, string customerToken,
                                     IPzeTableSet rawDataset, out LoggingMessage message);

        /// <summary>
        /// Evaluates the temperature logging.
        /// </summary>
        /// <param name="connection">  The database connection. </param>
        /// <param name="customerToken">The unique customer token.</param>
        /// <param name="queryString"> The query string. </param>
        /// <param name="message">     [out]. </param>
        bool EvaluateTemperatureLogging(ITellaLinConnection connection, string customerToken, NameValueCollection queryString, out LoggingMessage message);

        /// <summary>
        ///     Evaluates the temperature logging.
        /// </summary>
        /// <param name="connection">       The database connection. </param>
        /// <param name="customerToken">       The unique customer token.</param>
        /// <param name="rawDataset"> The raw dataset. </param>
        /// <param name="message">    [out]. </param>
        bool EvaluateTemperatureLogging(ITellaLinConnection connection, string customerToken, IPzeTableSet rawDataset, out LoggingMessage message);

        /// <summary>
        ///     Evaluates the project and task barcode logging.
        /// </summary>
        /// <param name="connection">       The database connection. </param>
        /// <param name="customerToken">       The unique customer token.</param>
        /// <param name="rawDataset"> The raw dataset. </param>
        IPzeTableSet EvaluateProjectAndTask(ITellaLinConnection connection, string customerToken, IPzeTableSet rawDataset);

        /// <summary>
        ///     Performs the start of the time tracking.
        /// </summary>
        /// <param name="connection">            The database connection. </param>
        /// <param name="customerToken">       The unique customer token.</param>
        /// <param name="data">              The data. </param>
        /// <param name="loggingMessage">    Message describing the logging. </param>
        /// <param name="fault">       [out] The fault. </param>
        void StartTimeTracking(ITellaLinConnection connection, string customerToken, IPzeTableSet data, ref LoggingMessage loggingMessage, out TpFault fault);

        /// <summary>
        ///     Performs the end of the time tracking.
        /// </summary>
        /// <param name="connection">            The database connection. </param>
        /// <param name="customerToken">       The unique customer token.</param>
        /// <param name="data">              The data. </param>
        /// <param name="loggingMessage">    Message describing the logging. </param>
        /// <param name="fault">       [out] The fault. </param>
        void EndTimeTracking(ITellaLinConnection connection, string customerToken, IPzeTableSet data, ref LoggingMessage loggingMessage, out TpFault fault);

        /// <summary>
        ///     Archives the logs.
        /// </summary>
        /// <param name="connection"> The database connection. </param>
        /// <param name="records">    The records. </param>
        void ArchiveLogs(ITellaLinConnection connection, System.Collections.Generic.List<IPzeTableSet> records);

        /// <summary>
        ///     Loads the unprocessed archived logs.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        System.Collections.Generic.IEnumerable<IPzeTableSet> LoadUnprocessedArchiveLogs(ITellaLinConnection connection);

        /// <summary>
        /// Sends the logging messages to the configured mailing addresses.
        /// </summary>
        /// <param name="connection">The database connection.</param>
        /// <param name="customerToken">The unique customer token.</param>
        /// <param name="usage">The usage.</param>
        /// <param name="messages">The messages.</param>
        void SendLoggingMessages(ITellaLinConnection connection, string customerToken, TimeEntryUsage usage, System.Collections.Generic.List<LoggingMessage> messages);
    }
}
