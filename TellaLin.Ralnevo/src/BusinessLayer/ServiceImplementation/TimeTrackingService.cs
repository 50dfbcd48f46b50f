using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Xml.Linq;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using MoreLinq;
using Ninject;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.AuthenticationService.Mappings;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Core.Services.MailingService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.Core.Dto;
using TellaLin.Core.Services.TimeEntryLoggingService.Dto;
using TellaLin.Core.Services.TimeEntryService.Dto;
using TellaLin.Core.Services.UserGroupService.Dto;
using TellaLin.Core.Services.WorkModelService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.TimeEntryLoggingService;
using TellaLin.Dao;
using TellaLin.Ralnevo.BusinessLayer.Entities;
using TellaLin.Ralnevo.BusinessLayer.Interfaces;
using TellaLin.Ralnevo.BusinessLayer.Resources;
using TellaLin.Ralnevo.DataAccessLayer;
using TellaLin.Ralnevo.DataAccessLayer.Database;
using TellaLin.Ralnevo.DataAccessLayer.Device;
using TellaLin.Ralnevo.Enums;
using TellaLin.Enums;
using TellaLin.Enums.TimeEntries;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.Ralnevo.BusinessLayer.ServiceImplementation
{
    /// <summary>
    /// All fields are readonly and set in the constructor, so instances keep no per-request state;
    /// each Evaluate method changes the IPzeTableSet it is given and passes the connection and
    /// customer token on to the helpers.
    /// </summary>
    public class TimeTrackingService : ITimeTrackingService
    {
        #region Fields

        private readonly ITechLogService logService;
        /// <summary>
        /// Looks up transponders by id; EvaluateUserId takes the user of the first result.
        /// </summary>
        private readonly ITransponderService transponderService;
        /// <summary>
        /// Upper bound for how long an active time entry may run. When LogonTime plus this span
        /// lies before a new stamp, StartTimeTracking and EndTimeTracking treat the entry as
        /// forgotten. Example: LogonTime 07:00 with 12 hours and a stamp at 20:30 gives 19:00 &lt;
        /// 20:30, so the forgotten branch runs.
        /// </summary>
        private readonly TimeSpan maxDurationOfSingleEntry;
        /// <summary>
        /// Factories for the remote service delegates. The protected properties below invoke them
        /// on every access, so each read asks the factory again instead of reusing one delegate.
        /// </summary>
        private readonly Func<ProjectServiceDelegate> projectService;
        private readonly Func<TimeEntryServiceDelegate> timeEntryService;
        private readonly Func<CustomerServiceDelegate> customerService;
        private readonly Func<AuthenticationServiceDelegate> authenticationService;
        private readonly Func<MailingServiceDelegate> mailingService;
        private readonly Func<UserGroupServiceDelegate> userGroupService;
        #endregion Fields

        #region Properties

        /// <summary>
        /// Holds the raw stamp records, their user data and their processed state. Each
        /// Evaluate*Logging path archives a record before acting on it and marks it processed
        /// afterwards.
        /// </summary>
        private IPzeTableSetArchiveStorage ArchiveStorage { get; }
        /// <summary>
        /// Supplies the settings read below (default project and task, short business trip project,
        /// rounding precision) and the task used for temperature stamps.
        /// </summary>
        private IRalnevoConfigurationService RalnevoConfiguration { get; }
        /// <summary>
        /// Used only to find a terminal by serial number, so that its description can serve as the
        /// geo address of started and ended entries.
        /// </summary>
        private IDeviceManagementService DeviceManagement { get; }
        /// <summary>
        /// Reads the grace minutes passed to the rounder, and the info mail mode together with its
        /// specific address.
        /// </summary>
        private IAppSettingDao AppSettingDao { get; }

        /// <summary>
        /// Gets a delegate for requesting the <see cref="ProjectService" />
        /// </summary>
        protected ProjectServiceDelegate ProjectService { get => projectService.Invoke(); }

        /// <summary>
        /// Gets a delegate for requesting the <see cref="TimeEntryService" />
        /// </summary>
        protected TimeEntryServiceDelegate TimeEntryService { get => timeEntryService.Invoke(); }

        /// <summary>
        /// Gets a delegate for requesting the <see cref="CustomerService" />
        /// </summary>
        protected CustomerServiceDelegate CustomerService { get => customerService.Invoke(); }

        /// <summary>
        /// Gets a delegate for requesting the <see cref="AuthenticationService" />
        /// </summary>
        protected AuthenticationServiceDelegate AuthenticationService { get => authenticationService.Invoke(); }

        /// <summary>
        /// Gets a delegate for requesting the <see cref="MailingService" />
        /// </summary>
        protected MailingServiceDelegate MailingService { get => mailingService.Invoke(); }

        /// <summary>
        /// Gets a delegate for requesting the <see cref="UserGroupService" />
        /// </summary>
        protected UserGroupServiceDelegate UserGroupService { get => userGroupService.Invoke(); }

        /// <summary>
        /// Rounds the logged time of start and end stamps, using the configured precision and grace
        /// minutes, before that time is compared with the active entry.
        /// </summary>
        private ITimeRounder TimeRounder { get; }

        #endregion Properties

        /// <summary>
        /// Initializes a new instance of the <see cref="TimeTrackingService" /> class.
        /// </summary>
        /// <param name="appSettings">The application settings.</param>
        /// <param name="logServiceParam">The log service parameter.</param>
        /// <param name="ralnevoConfigurationService">The ralnevo configuration service.</param>
        /// <param name="deviceManagementService">The device management.</param>
        /// <param name="projectServiceDelegate">The project service delegate.</param>
        /// <param name="timeEntryServiceDelegate">A delegate for requesting the <see cref="TimeEntryService" />.</param>
        /// <param name="customerServiceDelegate">A delegate for requesting the <see cref="CustomerService" />.</param>
        /// <param name="authenticationServiceDelegate">A delegate for requesting the <see cref="AuthenticationService" />.</param>
        /// <param name="userGroupServiceDelegate">A delegate for requesting the <see cref="UserGroupService" />.</param>
        /// <param name="pzeArchiveStorage">The pze archive storage.</param>
        /// <param name="pzeTransponderService">The transponder service.</param>
        /// <param name="appSettingDao">The application setting dao</param>
        /// <param name="timeRounder">The time rounder</param>
        /// <param name="mailingServiceDelegate">A delegate for requesting the <see cref="MailingService" />.</param>
        [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
        public TimeTrackingService(AppSettings appSettings, ITechLogService logServiceParam, IRalnevoConfigurationService ralnevoConfigurationService, IDeviceManagementService deviceManagementService, Func<ProjectServiceDelegate> projectServiceDelegate, Func<TimeEntryServiceDelegate> timeEntryServiceDelegate, Func<CustomerServiceDelegate> customerServiceDelegate, Func<AuthenticationServiceDelegate> authenticationServiceDelegate, Func<UserGroupServiceDelegate> userGroupServiceDelegate, IPzeTableSetArchiveStorage pzeArchiveStorage, ITransponderService pzeTransponderService, IAppSettingDao appSettingDao, ITimeRounder timeRounder, Func<MailingServiceDelegate> mailingServiceDelegate)
        {
            // appSettings must not be null because MaxDurationOfSingleEntry is read from it here;
            // the other collaborators are stored as given.
            RalnevoConfiguration = ralnevoConfigurationService;
            DeviceManagement = deviceManagementService;
            this.logService = logServiceParam;
            maxDurationOfSingleEntry = appSettings.MaxDurationOfSingleEntry;
            // A null factory falls back to resolving the delegate from the IoC kernel. Because the
            // lambda is kept rather than its result, the kernel is asked again on every property
            // access.
            this.projectService = projectServiceDelegate ?? (() => IoC.Kernel.Get<ProjectServiceDelegate>());
            this.timeEntryService = timeEntryServiceDelegate ?? (() => IoC.Kernel.Get<TimeEntryServiceDelegate>());
            this.customerService = customerServiceDelegate ?? (() => IoC.Kernel.Get<CustomerServiceDelegate>());
            this.authenticationService = authenticationServiceDelegate ?? (() => IoC.Kernel.Get<AuthenticationServiceDelegate>());
            this.mailingService = mailingServiceDelegate ?? (() => IoC.Kernel.Get<MailingServiceDelegate>());
            this.userGroupService = userGroupServiceDelegate ?? (() => IoC.Kernel.Get<UserGroupServiceDelegate>());
            ArchiveStorage = pzeArchiveStorage;
            transponderService = pzeTransponderService;
            AppSettingDao = appSettingDao;
            TimeRounder = timeRounder;
        }

        /// <summary>
        /// Evaluates the user ID.
        /// </summary>
        /// <param name="rawDataset">The raw dataset.</param>
        /// <returns>An IPzeTableSet with the evaluated user ID</returns>
        public IPzeTableSet EvaluateUserId(ITellaLinConnection connection, IPzeTableSet rawDataset)
        {
            // Resolves the user by transponder id. The dataset is changed in place and the same
            // instance is returned.
            if (rawDataset == null)
            {
                throw new ArgumentNullException("rawDataset");
            }

            if (string.IsNullOrEmpty(rawDataset.TransponderId))
            {
                throw new ArgumentException("The transponder Id is empty", "rawDataset");
            }

            // Only the transponder id is set on the search stub, so the first match of that search
            // decides the user.
            var transponderStub = new TransponderSearchStub
            {
                TransponderId = rawDataset.TransponderId
            };

            var transponder = transponderService.SearchForTransponder(connection, transponderStub).FirstOrDefault();
            // Without a match, UserId keeps its previous value, and callers test it for Guid.Empty
            // to detect an unknown transponder. With a match, the new user id is also written to
            // the archive storage.
            if (transponder != null)
            {
                rawDataset.UserId = transponder.UserId;
                ArchiveStorage.UpdateUserData(connection, rawDataset);
            }
            return rawDataset;
        }

        /// <summary>
        /// Fills LogonName from the user's logons. Later steps set that name as the authentication
        /// identity of their remote calls, so it has to be present before they run.
        /// </summary>
        public IPzeTableSet EvaluateUserLogon(string customerToken, IPzeTableSet rawDataset)
        {
            if (rawDataset == null)
            {
                throw new ArgumentNullException("rawDataset");
            }

            // The user id is the only search key for the logon lookup, so EvaluateUserId has to
            // run before this method.
            if (rawDataset.UserId == Guid.Empty)
            {
                throw new ArgumentException("The user Id is empty", "rawDataset");
            }

            // A logon name that is already present is kept, and the remote call is skipped.
            if (!string.IsNullOrEmpty(rawDataset.LogonName))
            {
                return rawDataset;
            }

            var authentication = AuthentificationHelper.CreateAuthentication(customerToken);
            TpFault fault = null;
            var result = false;
            var errorMsg = string.Empty;
            List<UserLogonDto> logon = null;
            // The search is limited to this one user id. The lambdas write result, errorMsg, fault
            // and logon through closures, so these values only have meaning after Invoke returns.
            AuthenticationService.Invoke(a => result = StaticServiceCallHelper.SecuredWebCall(a as System.ServiceModel.ICommunicationObject, out errorMsg, () => logon = a.SearchUserLogons(out fault, authentication, new UserSearchDto
            {
                UserFiltering = TellaLin.Enums.Users.UserFiltering.SelfDefined,
                UserIds = new[] { rawDataset.UserId }
            })));
            // The name is taken only when EvaluateFault returns true and at least one logon came
            // back. Otherwise the dataset is returned with its LogonName still empty.
            if (StaticServiceCallHelper.EvaluateFault(fault, result, ref errorMsg) && logon.Any())
            {
                rawDataset.LogonName = logon.First().LogonName;
            }

            return rawDataset;
        }

        /// <summary>
        /// Parses the query string into a record. When no record comes out, the method returns
        /// whether the parser recognised supported parameters, and message stays null.
        /// </summary>
        public bool EvaluateEntranceLogging(ITellaLinConnection connection, string customerToken, NameValueCollection queryString, out LoggingMessage message)
        {
            bool hasSupportedParameters;
            var dataset = ServiceLocator.PzeQueryParser.ParseTableSetRequest(queryString, out hasSupportedParameters);
            message = null;

            return dataset != null
                ? EvaluateEntranceLogging(connection, customerToken, dataset, out message)
                : hasSupportedParameters;
        }

        /// <summary>
        /// Handles entrance stamps. They are recorded in the archive together with their state, but
        /// no time entry is ever started or ended on this path.
        /// </summary>
        public bool EvaluateEntranceLogging(ITellaLinConnection connection, string customerToken, IPzeTableSet dataSet, out LoggingMessage message)
        {
            if (dataSet == null)
            {
                throw new ArgumentNullException("dataSet");
            }

            // States listed here count as successful entrance results and are archived without a
            // state text; any other state gets its text from EntranceState.EvaluateStateMessage.
            var exclution = new[]
            {
                LoggingResult.Ok,
                LoggingResult.TransponderCorrect,
                LoggingResult.PinEnteredCorrectly,
                LoggingResult.MasterPinEnteredCorectly,
                LoggingResult.MasterTransponderCorrect
            };

            dataSet = EvaluateUserId(connection, dataSet);
            // An unknown transponder returns true with an unknown-user message, and the stamp is
            // not archived on this path.
            if (dataSet.UserId == Guid.Empty)
            {
                message = new LoggingMessage(LoggingResult.TimeEntryUnknownUser, dataSet.LoggedTime, Guid.Empty, LoggingText.TimeEntryUnknownUser(dataSet.SerialNr));
                return true;
            }

            dataSet = EvaluateUserLogon(customerToken, dataSet);
            var archivedDataset = ArchiveStorage.ArchivePzeTableSet(connection, dataSet);
            var message2 = string.Empty;
            // The raw State value is cast to LoggingResult, both for this exclusion test and for
            // the processed mark below.
            if (!exclution.Contains((LoggingResult)dataSet.State))
            {
                message2 = EntranceState.EvaluateStateMessage(dataSet.State);
            }
            ArchiveStorage.MarkArchivedTableSetAsProcessed(connection, archivedDataset, (LoggingResult)dataSet.State, message2);
            // A handled entrance stamp hands no message back to the caller.
            message = null;
            return true;
        }

        /// <summary>
        /// Follows the same parse-and-delegate pattern as the entrance overload. No follow-up
        /// record is passed, so the one-minute pairing check never skips this stamp.
        /// </summary>
        public bool EvaluateWorktimeLogging(ITellaLinConnection connection, string customerToken, NameValueCollection queryString, out LoggingMessage message)
        {
            bool hasSupportedParameters;
            var dataset = ServiceLocator.PzeQueryParser.ParseTableSetRequest(queryString, out hasSupportedParameters);
            message = null;

            return dataset != null
                ? EvaluateWorktimeLogging(connection, customerToken, dataset, null, out message)
                : hasSupportedParameters;
        }

        /// <summary>
        /// Follows the same parse-and-delegate pattern as the other query string overloads.
        /// </summary>
        public bool EvaluateTemperatureLogging(ITellaLinConnection connection, string customerToken, NameValueCollection queryString, out LoggingMessage message)
        {
            bool hasSupportedParameters;
            var dataset = ServiceLocator.PzeQueryParser.ParseTableSetRequest(queryString, out hasSupportedParameters);
            message = null;

            return dataset != null
                ? EvaluateTemperatureLogging(connection, customerToken, dataset, out message)
                : hasSupportedParameters;
        }

        /// <summary>
        /// Handles temperature stamps by starting a time entry on the configured sick temperature
        /// task. Once the user is known, it reports a TemperatureRaised message whether or not the
        /// start succeeded.
        /// </summary>
        public bool EvaluateTemperatureLogging(ITellaLinConnection connection, string customerToken, IPzeTableSet dataSet, out LoggingMessage message)
        {
            // There is no null check here; EvaluateUserId rejects a null dataSet with
            // ArgumentNullException.
            dataSet = EvaluateUserId(connection, dataSet);
            if (dataSet.UserId == Guid.Empty)
            {
                message = new LoggingMessage(LoggingResult.TimeEntryUnknownUser, dataSet.LoggedTime, Guid.Empty, LoggingText.TimeEntryUnknownUser(dataSet.SerialNr));
                return true;
            }

            dataSet = EvaluateUserLogon(customerToken, dataSet);

            // The stamp's project and task are replaced by the configured sick temperature task. A
            // null task part becomes Guid.Empty, which StartWorktimeLogging later sends as no
            // task.
            var task = RalnevoConfiguration.GetSickTemperatureTask(connection);
            dataSet.ProjectId = task.Item1;
            dataSet.TaskId = task.Item2 ?? Guid.Empty;

            // With a project id already set, EvaluateProjectAndTask skips the barcode and default
            // lookups and only fills in the project and task names. An End usage would instead
            // clear them.
            dataSet = EvaluateProjectAndTask(connection, customerToken, dataSet);
            var archivedDataset = ArchiveStorage.ArchivePzeTableSet(connection, dataSet);
            // This one text is used three times: in the wrapper message that StartTimeTracking
            // turns into the new entry's description, in the returned message, and in the archive
            // note.
            var message2 = LoggingText.TemperaturException(dataSet.Temperature);

            TpFault fault = null;
            try
            {
                // StartTimeTracking rounds LoggedTime on the object it receives. dataSet now
                // refers to ForceClone's result, so the returned message below carries the time as
                // StartTimeTracking left it.
                dataSet = ObjectHelper.ForceClone<PzeTableSetStub, IPzeTableSet>(dataSet);
                var wrapperMessage = new LoggingMessage(LoggingResult.TemperatureRaised, dataSet.LoggedTime, dataSet.UserId, message2);
                // StartTimeTracking reads wrapperMessage.Message as the description of the entry
                // it starts. It may replace wrapperMessage, but this method does not read the
                // replacement.
                StartTimeTracking(connection, customerToken, dataSet, ref wrapperMessage, out fault);
            }
            catch (Exception exception)
            {
                // Exceptions, including the ArgumentException that StartTimeTracking throws for
                // End usage, are logged and turned into a fault, so the archive record is still
                // marked as processed.
                logService.LogException(GetType(), exception);
                if (fault == null)
                {
                    fault = new TpFault(exception);
                }
            }

            // A fault marks the archive record as Unknown, but the returned message stays
            // TemperatureRaised in both cases.
            var result = LoggingResult.Ok;
            if (fault != null)
            {
                IoC.TechLogService.LogError(GetType(), fault.Message);
                result = LoggingResult.Unknown;
            }

            message = new LoggingMessage(LoggingResult.TemperatureRaised, dataSet.LoggedTime, dataSet.UserId, message2);
            ArchiveStorage.MarkArchivedTableSetAsProcessed(connection, archivedDataset, result, message2);
            return true;
        }

        /// <summary>
        /// Processes one start or end stamp, and the enrichment order matters. EvaluateUserLogon
        /// needs the user id. EvaluateProjectAndTask uses the logon name as identity when it asks
        /// for a proposed entry. EvaluateCustomer skips its lookups when the project step already
        /// filled in the customer.
        /// </summary>
        public bool EvaluateWorktimeLogging(ITellaLinConnection connection, string customerToken, IPzeTableSet dataSet, IPzeTableSet followUpRecord, out LoggingMessage message)
        {
            // Unlike the other overloads, a null dataSet returns false here instead of throwing.
            if (dataSet == null)
            {
                message = null;
                return false;
            }

            dataSet = EvaluateUserId(connection, dataSet);
            if (dataSet.UserId == Guid.Empty)
            {
                message = new LoggingMessage(LoggingResult.TimeEntryUnknownUser, dataSet.LoggedTime, Guid.Empty, LoggingText.TimeEntryUnknownUser(dataSet.SerialNr));
                return true;
            }

            dataSet = EvaluateUserLogon(customerToken, dataSet);
            dataSet = EvaluateProjectAndTask(connection, customerToken, dataSet);
            dataSet = EvaluateCustomer(dataSet, customerToken);

            // The enriched stamp is archived before any time entry is touched, so it is stored
            // even when the processing below fails or is skipped.
            var archivedDataset = ArchiveStorage.ArchivePzeTableSet(connection, dataSet);

            TpFault fault = null;
            LoggingMessage wrapperMessage = null;
            try
            {
                //Wenn die Buchung 2 Zeilen hintereinander kommt, zuerst die ende dann der start
                if (followUpRecord == null || followUpRecord.LoggedTime - dataSet.LoggedTime >= TimeSpan.FromMinutes(1))
                {
                    // StartTimeTracking or EndTimeTracking round and change ForceClone's result.
                    // Usages other than Start and End fall through the switch and leave
                    // wrapperMessage null.
                    dataSet = ObjectHelper.ForceClone<PzeTableSetStub, IPzeTableSet>(dataSet);
                    switch (dataSet.Usage)
                    {
                        case TimeEntryUsage.Start:
                            StartTimeTracking(connection, customerToken, dataSet, ref wrapperMessage, out fault);
                            break;
                        case TimeEntryUsage.End:
                            EndTimeTracking(connection, customerToken, dataSet, ref wrapperMessage, out fault);
                            break;
                    }
                    if (wrapperMessage != null)
                    {
                        // Some helper messages carry the active entry's user id; here they are set
                        // to the stamp's user.
                        wrapperMessage.UserId = dataSet.UserId;
                    }
                }
            }
            catch (Exception exception)
            {
                logService.LogException(GetType(), exception);
                if (fault == null)
                {
                    fault = new TpFault(exception);
                }
            }

            // A fault takes precedence: the archive record gets Unknown with the fault text.
            // Otherwise it gets the helper message's result and text, and with neither it is
            // marked Ok with no text.
            var result = LoggingResult.Ok;
            string message2 = null;
            if (fault != null)
            {
                IoC.TechLogService.LogError(GetType(), fault.Message);
                message2 = fault.Message;
                result = LoggingResult.Unknown;
            }
            else if (wrapperMessage != null)
            {
                message2 = wrapperMessage.Message;
                result = wrapperMessage.Result;
            }

            ArchiveStorage.MarkArchivedTableSetAsProcessed(connection, archivedDataset, result, message2);
            // The caller receives the helper's message even when a fault was also recorded, or
            // null when no helper set one.
            message = wrapperMessage;
            return true;
        }

        /// <summary>
        /// Evaluates the project and task.
        /// </summary>
        /// <param name="connection">The connection</param>
        /// <param name="customerToken">The customer token.</param>
        /// <param name="rawDataset">The raw dataset.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException">rawDataset</exception>
        public IPzeTableSet EvaluateProjectAndTask(ITellaLinConnection connection, string customerToken, IPzeTableSet rawDataset)
        {
            // Fills project, task and possibly customer on a start-type stamp. It tries the
            // project barcode first, then the configured default project, then a proposed entry
            // from the time entry service, and finally loads the names for whichever project id
            // results.
            if (rawDataset == null)
            {
                throw new ArgumentNullException("rawDataset");
            }

            // End stamps carry no project, so ids and names are cleared and no remote call is
            // made.
            if (rawDataset.Usage == TimeEntryUsage.End)
            {
                rawDataset.ProjectId = rawDataset.TaskId = Guid.Empty;
                rawDataset.ProjectName = rawDataset.TaskName = string.Empty;
                return rawDataset;
            }

            ProjectDto project = null;
            TaskDto task = null;
            // The barcode lookup runs only when no project id was sent, so a sent id always takes
            // precedence over a barcode.
            if (rawDataset.ProjectId == Guid.Empty && !string.IsNullOrEmpty(rawDataset.ProjectBarcode))
            {
                TpFault fault = null;
                var result = false;
                var errorMsg = string.Empty;
                var authentication = AuthentificationHelper.CreateAuthentication(customerToken);
                // Tasks and the user-defined customer are requested together with the project, so
                // the task code and the customer can be resolved from this one result without
                // further calls.
                var projectSearch = new ProjectSearchDto()
                {
                    ProjectCode = rawDataset.ProjectBarcode,
                    EnrichWithTasks = true,
                    EnrichWithUserDefinedCustomer = true
                };
                ProjectService.Invoke(service =>
                    result = StaticServiceCallHelper.SecuredWebCall(service as System.ServiceModel.ICommunicationObject, out errorMsg, () =>
                        project = service.SearchProjects(out fault, authentication, projectSearch).FirstOrDefault()));
                if (StaticServiceCallHelper.EvaluateFault(fault, result, ref errorMsg) && project != null)
                {
                    rawDataset.ProjectId = project.Id;
                    // The task code is matched only within the found project's tasks, and only if
                    // no task id was sent; a sent task id is found in the same tasks.
                    if (rawDataset.TaskId == Guid.Empty && !string.IsNullOrEmpty(rawDataset.TaskBarcode))
                    {
                        task = project.TaskList.FirstOrDefault(t => t.TaskCode == rawDataset.TaskBarcode);
                        if (task != null)
                        {
                            rawDataset.TaskId = task.Id;
                        }
                    }
                    else if (rawDataset.TaskId != Guid.Empty)
                    {
                        task = project.TaskList.FirstOrDefault(t => t.Id == rawDataset.TaskId);
                    }

                    // The project's customer is copied onto the stamp, which later makes
                    // EvaluateCustomer skip both of its lookups.
                    if (project.Customer != null)
                    {
                        rawDataset.CustomerId = project.Customer.Id;
                        rawDataset.CustomerName = project.Customer.CustomerName;
                    }
                }
                else
                {
                    // A failed call and a missing project are both recorded as barcode not found.
                    // The fallbacks below still assign a project, and StartTimeTracking then
                    // writes the not-found text into the entry's description.
                    rawDataset.ProjectBarcodeNotFound = true;
                }
            }

            // Reached when neither a sent id nor a matching barcode produced a project.
            if (rawDataset.ProjectId == Guid.Empty)
            {
                var ralnevoSetting = RalnevoConfiguration.LoadRalnevoSettings(connection);

                // Without a configured default project, the time entry service is asked for a
                // proposed entry at the logged time, and its project and task are taken. With a
                // default project, the configured project and task (a null task becomes
                // Guid.Empty) are used directly.
                if (ralnevoSetting.DefaultProjectId == Guid.Empty)
                {
                    //Find current entry start
                    TpFault fault = null;
                    var authentication = AuthentificationHelper.CreateAuthentication(customerToken);

                    //Set Identity as normal user to ensure only related time entries are returned.
                    authentication.Identity = rawDataset.LogonName;

                    var result = false;
                    var errorMsg = string.Empty;
                    TimeEntryDto entry = null;
                    TimeEntryService.Invoke(service =>
                        result = StaticServiceCallHelper.SecuredWebCall(service as System.ServiceModel.ICommunicationObject, out errorMsg, () =>
                            entry = service.CreateNewTimeEntry(out fault, authentication, rawDataset.LoggedTime)));

                    // When the proposal call fails or returns nothing, ProjectId stays empty and
                    // the name step below is skipped, leaving the names as they were sent.
                    if (StaticServiceCallHelper.EvaluateFault(fault, result, ref errorMsg) && entry != null)
                    {
                        rawDataset.ProjectId = entry.ProjectId;
                        rawDataset.TaskId = entry.TaskId;
                    }
                }
                else
                {
                    rawDataset.ProjectId = ralnevoSetting.DefaultProjectId;
                    rawDataset.TaskId = ralnevoSetting.DefaultTaskId ?? Guid.Empty;
                }
            }

            if (rawDataset.ProjectId != Guid.Empty)
            {
                // A project found by barcode is reused. Otherwise the project is loaded by id only
                // to get its names, and the task is then looked up by id inside it.
                if (project == null)
                {
                    TpFault fault = null;
                    var authentication = AuthentificationHelper.CreateAuthentication(customerToken);
                    var result = false;
                    var errorMsg = string.Empty;
                    ProjectService.Invoke(service =>
                        result = StaticServiceCallHelper.SecuredWebCall(service as System.ServiceModel.ICommunicationObject, out errorMsg, () =>
                            project = service.LoadProject(out fault, authentication, rawDataset.ProjectId)));

                    if (StaticServiceCallHelper.EvaluateFault(fault, result, ref errorMsg) && project != null)
                    {
                        if (rawDataset.TaskId != Guid.Empty)
                        {
                            task = project.TaskList.FirstOrDefault(t => t.Id == rawDataset.TaskId);
                        }
                    }
                }
                // The names are overwritten even when the load failed, so a failed lookup leaves
                // empty names rather than the names sent with the stamp.
                rawDataset.ProjectName = project != null ? project.ProjectName : string.Empty;
                rawDataset.TaskName = task != null ? task.TaskDescription : string.Empty;
            }

            return rawDataset;
        }

        /// <summary>
        /// Resolves the customer of a start-type stamp, by barcode or by id. The stamp is left
        /// unchanged when neither lookup applies or succeeds.
        /// </summary>
        private IPzeTableSet EvaluateCustomer(IPzeTableSet rawDataset, string customerToken)
        {
            if (rawDataset == null)
            {
                throw new ArgumentNullException("rawDataset");
            }

            // End stamps lose any customer id and name.
            if (rawDataset.Usage == TimeEntryUsage.End)
            {
                rawDataset.CustomerId = rawDataset.CustomerId = Guid.Empty;
                rawDataset.CustomerName = string.Empty;
                return rawDataset;
            }

            // fault, result and errorMsg are shared by both lookups. When neither lookup runs,
            // customer stays null and the final check leaves the stamp unchanged.
            CustomerDto customer = null;
            TpFault fault = null;
            var result = false;
            var errorMsg = String.Empty;

            // The barcode search runs only when neither an id nor a name is present, and it
            // searches active customers only.
            if (rawDataset.CustomerId == Guid.Empty && string.IsNullOrEmpty(rawDataset.CustomerName) && !string.IsNullOrEmpty(rawDataset.CustomerBarcode))
            {
                var authentication = AuthentificationHelper.CreateAuthentication(customerToken);
                var customerSearch = new CustomerSearchDto
                {
                    CustomerCode = rawDataset.CustomerBarcode
                };

                CustomerService.Invoke(service =>
                    result = StaticServiceCallHelper.SecuredWebCall(service as System.ServiceModel.ICommunicationObject, out errorMsg, () =>
                        customer = service.SearchActiveCustomers(out fault, authentication, customerSearch).FirstOrDefault()));
            }

            // A known id without a name is loaded by id. This step is skipped when the barcode
            // search already found a customer.
            if (rawDataset.CustomerId != Guid.Empty && string.IsNullOrEmpty(rawDataset.CustomerName) && customer == null)
            {
                var authentication = AuthentificationHelper.CreateAuthentication(customerToken);

                CustomerService.Invoke(service =>
                    result = StaticServiceCallHelper.SecuredWebCall(service as System.ServiceModel.ICommunicationObject, out errorMsg, () =>
                        customer = service.LoadCustomers(out fault, authentication, new[] { rawDataset.CustomerId }.ToList()).FirstOrDefault()));
            }

            if (StaticServiceCallHelper.EvaluateFault(fault, result, ref errorMsg) && customer != null)
            {
                rawDataset.CustomerId = customer.Id;
                rawDataset.CustomerName = customer.CustomerName;
            }

            return rawDataset;
        }

        /// <summary>
        /// Starts the time tracking.
        /// </summary>
        /// <param name="connection">The connection</param>
        /// <param name="customerToken">The customer token.</param>
        /// <param name="data">The data.</param>
        /// <param name="loggingMessage">The logging message.</param>
        /// <param name="fault">The fault.</param>
        /// <exception cref="System.ArgumentNullException">data</exception>
        /// <exception cref="System.ArgumentException">The usage is wrongly used;data</exception>
        public void StartTimeTracking(ITellaLinConnection connection, string customerToken, IPzeTableSet data, ref LoggingMessage loggingMessage, out TpFault fault)
        {
            // Closes or replaces the user's active entry as needed, then starts a new entry at the
            // rounded stamp time. Failures are reported through fault and end the method early,
            // while wrong arguments throw.
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            // Only End is rejected, so Start, Temperature and any other usage are all treated as
            // starts.
            if (data.Usage == TimeEntryUsage.End)
            {
                throw new ArgumentException("The usage is wrongly used", "data");
            }

            logService.LogMethodInvocation(GetType(), nameof(StartTimeTracking), data);

            var settings = RalnevoConfiguration.LoadRalnevoSettings(connection);

            var gracetimeForAttendanceInMinutes = AppSettingDao.GetKarenzzeitBeiAnmeldung(connection);
            // The stamp time is rounded with the Kommen rules and written back into data, so every
            // later use of data.LoggedTime, here and in the caller, sees the rounded time.
            data.LoggedTime = TimeRounder.RoundKommenBuchung(data.LoggedTime, settings.RoundPrecisionInMinutes, gracetimeForAttendanceInMinutes);
            var authentication = AuthentificationHelper.CreateAuthentication(customerToken);
            // All calls below are made with the stamp user's logon name as identity.
            authentication.Identity = data.LogonName;
            var activeTimeentry = GetActiveTimeEntry(authentication, out fault);
            if (fault != null)
            {
                return;
            }

            // The incoming message text is read before any helper can replace loggingMessage, and
            // it becomes the description of the new entry.
            var message = loggingMessage?.Message ?? string.Empty;

            if (data.ProjectBarcodeNotFound)
            {
                // A project code that could not be resolved replaces that description with the
                // not-found text, where the @PROJECT@ placeholder is filled with the sent barcode.
                message = LoggingText.ProjectNotFound.Replace("@PROJECT@", data.ProjectBarcode);
            }

            // Resolved once here and passed to every start and end call below.
            var geoLocation = GetGeoLocation(connection, data);

            //If there is no active TimeEntry beginn new logging
            if (activeTimeentry == null)
            {
                StartWorktimeLogging(authentication, geoLocation, data.LoggedTime, data.ProjectId, data.TaskId, data.CustomerId, message, out fault);
                return;
            }

            //time entry more then the maxDurationOfSingleEntry, foregotten timestamp
            if (activeTimeentry.LogonTime + maxDurationOfSingleEntry < data.LoggedTime)
            {
                // Reached when the active entry began more than maxDurationOfSingleEntry before
                // this stamp. Example: an entry started Monday 08:00 with a 14-hour maximum and a
                // stamp on Tuesday 07:30 gives Monday 22:00 < Tuesday 07:30. A running short
                // business trip is turned into a series instead of being cut off.
                if (activeTimeentry.ProjectId == settings.ShortBusinessTripProjectId)
                {
                    //End a PZE business trip with the correct end time
                    EndShortBusinessTrip(authentication, geoLocation, activeTimeentry, data.LoggedTime, out fault);
                    if (fault != null)
                    {
                        return;
                    }

                    //Start a new worktime logging for the current day
                    StartWorktimeLogging(authentication, geoLocation, data.LoggedTime, data.ProjectId, data.TaskId, data.CustomerId, message, out fault);
                    return;
                }

                //end the old entry with max duration
                EndPreviousDayForgottonTimeEntry(authentication, activeTimeentry, ref loggingMessage, out fault);
                // After the forgotten entry was closed, or ignored as already stored, fault is
                // null and the new entry starts. loggingMessage then holds the closing message, if
                // one was written.
                if (fault != null)
                {
                    return;
                }
                //Create a new entry from the PZE time stamp
                StartWorktimeLogging(authentication, geoLocation, data.LoggedTime, data.ProjectId, data.TaskId, data.CustomerId, message, out fault);
                return;
            }

            //Skip closing previous active time entry for regular worktimes sent by a PZE system with no project codes transmitted.
            //Skip it also for previous time entries to default projects, indicating  red temperatur alarm stop entry 
            //O recorded to be ended by a regular worktime "Kommen" entry
            if (data.ProjectId == settings.DefaultProjectId && activeTimeentry.ProjectId == settings.DefaultProjectId)
            {
                // When both the stamp and the active entry are on the default project, the active
                // entry is closed through EndForgottonTimeEntry, which adds a note to it or
                // cancels it, instead of being ended plainly.
                EndForgottonTimeEntry(authentication, activeTimeentry, data.LoggedTime, ref loggingMessage, out fault);
                if (fault != null)
                {
                    return;
                }
            }
            else
            {
                // Any other combination ends the active entry at the stamp time, and the new entry
                // starts at that same time.
                EndWorktimeLogging(authentication, geoLocation, data.LoggedTime, out fault);
                if (fault != null)
                {
                    return;
                }
            }

            //Create a new entry from the PZE time stamp
            StartWorktimeLogging(authentication, geoLocation, data.LoggedTime, data.ProjectId, data.TaskId, data.CustomerId, message, out fault);
        }

        /// <summary>
        /// Builds a location from the terminal's description only, with coordinates fixed at zero
        /// and accuracy at 1. It returns null when the serial number, the device or the description
        /// is missing.
        /// </summary>
        private GeoLocationDto GetGeoLocation(ITellaLinConnection connection, IPzeTableSet data)
        {
            if (data == null || string.IsNullOrEmpty(data.SerialNr))
                return null;

            var device = DeviceManagement.LoadDeviceBySerialNr(connection, data.SerialNr);
            if (device == null || string.IsNullOrEmpty(device.Description))
                return null;

            return new GeoLocationDto { GeoAddress = device.Description, GeoAccuracy = 1, Longitude = 0, Latitude = 0 };
        }

        /// <summary>
        /// Ends the time tracking.
        /// </summary>
        /// <param name="connection">The connection</param>
        /// <param name="customerToken">The customer token.</param>
        /// <param name="data">The data.</param>
        /// <param name="loggingMessage">The logging message.</param>
        /// <param name="fault">The fault.</param>
        /// <exception cref="System.ArgumentNullException">data</exception>
        /// <exception cref="System.ArgumentException">The usage is wrongly used;data</exception>
        public void EndTimeTracking(ITellaLinConnection connection, string customerToken, IPzeTableSet data, ref LoggingMessage loggingMessage, out TpFault fault)
        {
            // Ends the user's active entry at the rounded stamp time, or closes it as forgotten
            // when it is too old. It never calls StartWorktimeLogging.
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            // Only Start is rejected, so any other usage is handled as an end.
            if (data.Usage == TimeEntryUsage.Start)
            {
                throw new ArgumentException("The usage is wrongly used", "data");
            }

            logService.LogMethodInvocation(GetType(), nameof(EndTimeTracking), data);

            var settings = RalnevoConfiguration.LoadRalnevoSettings(connection);
            var gracetimeForAbsenceInMinutes = AppSettingDao.GetKarenzzeitBeiAbmeldung(connection);
            // Rounded with the Gehen rules and the absence grace minutes, and written back into
            // data.
            data.LoggedTime = TimeRounder.RoundGehenBuchung(data.LoggedTime, settings.RoundPrecisionInMinutes, gracetimeForAbsenceInMinutes);
            var authentication = AuthentificationHelper.CreateAuthentication(customerToken);
            authentication.Identity = data.LogonName;
            var activeTimeentry = GetActiveTimeEntry(authentication, out fault);
            if (fault != null)
            {
                return;
            }

            var geoLocation = GetGeoLocation(connection, data);

            //If there is no active TimeEntry skip the end
            if (activeTimeentry == null)
            {
                // Without an active entry the end is dropped, and the message tells the caller
                // why.
                loggingMessage = new LoggingMessage(LoggingResult.TimeEntrySkipedDueToMissingStart, data.LoggedTime, data.UserId, LoggingText.TimeEntrySkipedDueToMissingStart(data.LoggedTime));
                return;
            }

            //time entry more then the maxDurationOfSingleEntry, foregotten timestamp
            if (activeTimeentry.LogonTime + maxDurationOfSingleEntry < data.LoggedTime)
            {
                // For an entry too old for a normal end, the stamp time matters only for a short
                // business trip, where it marks the trip's end. Otherwise the entry is closed at
                // the computed default end, and the stamp time is not used.
                if (activeTimeentry.ProjectId == settings.ShortBusinessTripProjectId)
                {
                    //End a PZE business trip with the correct end time
                    EndShortBusinessTrip(authentication, geoLocation, activeTimeentry, data.LoggedTime, out fault);
                    return;
                }

                EndPreviousDayForgottonTimeEntry(authentication, activeTimeentry, ref loggingMessage, out fault);
                return;
            }

            // A normal end closes the active entry at the rounded stamp time and leaves
            // loggingMessage unchanged.
            EndWorktimeLogging(authentication, geoLocation, data.LoggedTime, out fault);
        }

        /// <summary>
        /// Archives the logs.
        /// </summary>
        /// <param name="connection">The connection</param>
        /// <param name="records">The records.</param>
        public void ArchiveLogs(ITellaLinConnection connection, List<IPzeTableSet> records)
        {
            // Passes the records straight to the archive storage.
            ArchiveStorage.ArchiveLogs(connection, records);
        }

        /// <summary>
        /// Loads the unprocessed archive logs.
        /// </summary>
        /// <param name="connection">The connection</param>
        /// <returns>A list of unprocessed archived logs.</returns>
        public IEnumerable<IPzeTableSet> LoadUnprocessedArchiveLogs(ITellaLinConnection connection)
        {
            // Delegates to the archive storage.
            return ArchiveStorage.LoadUnprocessedArchiveLogs(connection);
        }

        /// <summary>
        /// Sends the logging messages.
        /// </summary>
        /// <param name="connection">The connection</param>
        /// <param name="customerToken">The customer token.</param>
        /// <param name="usage">The usage.</param>
        /// <param name="messages">The messages.</param>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public void SendLoggingMessages(ITellaLinConnection connection, string customerToken, TimeEntryUsage usage, List<LoggingMessage> messages)
        {
            // Each guard returns silently: no messages, no connection, no customer token, or a
            // non-server environment all mean that no mail is sent.
            if (messages.Any() == false)
            {
                return;
            }

            if (connection == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(customerToken))
            {
                return;
            }

            if (TpEnvironment.IsServerEnvironmet == false)
            {
                return;
            }

            var specificInfoMail = string.Empty;
            // Selects the mail mode; specificInfoMail is used only by SendToSpecificMail.
            var infoMailSending = AppSettingDao.GetInfoMailSending(connection, out specificInfoMail);
            var authentication = AuthentificationHelper.CreateAuthentication(customerToken);
            TpFault fault = null;

            switch (infoMailSending)
            {
                case InfoMailSending.SendToManagers:
                    // Sends one mail per leading user. The leaders of the users in messages are
                    // searched and restricted to TeamLeader, GroupDirector and GranularRights, and
                    // each message is paired with every leader who covers its user.
                    UserGroupService(ugs =>
                    {
                        var result = false;
                        var errorMsg = string.Empty;
                        result = StaticServiceCallHelper.SecuredWebCall(ugs as System.ServiceModel.ICommunicationObject,
                            out errorMsg, () =>
                            {
                                // Distinct user ids keep the search to one entry per user, even
                                // when a user has several messages.
                                var leadinguserSearch = new LeadingUserSearchDto(messages.Select(m => m.UserId).Distinct().ToList());
                                var leadingUserDtos = ugs
                                    .SearchLeadingUsers(out fault, authentication, leadinguserSearch)
                                    .Where(l =>
                                        l.Rights == TellaLin.Enums.Users.UserRights.TeamLeader ||
                                        l.Rights == TellaLin.Enums.Users.UserRights.GroupDirector ||
                                        l.Rights == TellaLin.Enums.Users.UserRights.GranularRights)
                                    .ToList();

                                if (!leadingUserDtos.Any())
                                {
                                    // no correct user found
                                    // maybe he was not able to see the user
                                    return;
                                }

                                // join the leader user with their messages
                                var joinedMessages = messages
                                    .Join(
                                        leadingUserDtos,
                                        m => m.UserId,
                                        l => l.CoveredUserId,
                                        (m, l) => new Tuple<LeadingUserDto, LoggingMessage>(l, m))
                                    .ToList();

                                // remove joined message, after the group director was informed that his colleges record an event
                                joinedMessages.RemoveAll(jm => jm.Item1.GroupName == null &&
                                                               joinedMessages.Any(m =>
                                                                   m.Item1.GroupName != null && ReferenceEquals(m.Item2, jm.Item2)));

                                // Example of the removal above: a message for user U, paired with
                                // leader A whose GroupName is set and with leader B whose
                                // GroupName is null, keeps only the pair with A, so B gets no mail
                                // for it.
                                if (!joinedMessages.Any())
                                {
                                    return;
                                }

                                // every user can be a group leader or coveredUser -> information to every user
                                // send the information mail for every user that is a manager
                                foreach (var hashedMessages in joinedMessages.ToLookup(jm => jm.Item1.Id))
                                {
                                    // Grouping by leader id gives each leader one mail that lists
                                    // the messages of all users that leader covers.
                                    if (hashedMessages == null || !hashedMessages.Any())
                                    {
                                        continue;
                                    }

                                    string subject;
                                    string body;
                                    CreateInfoMailContent(hashedMessages.ToList(), usage, out subject, out body);

                                    // send the mail
                                    var receiver = new List<UserMailAddressDto>()
                                    {
                                        new UserMailAddressDto
                                        {
                                            // The receiver is given by the leader's user id rather
                                            // than by a plain address.
                                            MailAddressType = TellaLin.Enums.Mails.MailAddressType.To,
                                            UserId = hashedMessages.Key
                                        }
                                    };

                                    // fault is reset before each send, so the check below sees
                                    // only this mail's outcome. A failed send is logged, and the
                                    // loop goes on to the next leader.
                                    fault = null;
                                    var result2 = false;
                                    var errorMsg2 = string.Empty;
                                    MailingService.Invoke(service =>
                                        result2 = StaticServiceCallHelper.SecuredWebCall(service as System.ServiceModel.ICommunicationObject, out errorMsg2, () =>
                                            fault = service.SendMail(AuthentificationHelper.CreateAuthentication(customerToken), subject, body, receiver, new List<PlainMailAddressDto>())));
                                    if (!StaticServiceCallHelper.EvaluateFault(fault, result2, ref errorMsg2))
                                    {
                                        IoC.TechLogService.LogError(GetType(), errorMsg2);
                                    }
                                }
                            });
                    });
                    break;
                case InfoMailSending.SendToSpecificMail:
                    // Sends one mail to the configured address. The users in messages are loaded,
                    // and each message is wrapped with a LeadingUserDto built from its own user,
                    // so the shared HTML builder can group the messages by user name.
                    AuthenticationService(authService =>
                    {
                        var result = false;
                        var errorMsg = string.Empty;
                        result = StaticServiceCallHelper.SecuredWebCall(authService as System.ServiceModel.ICommunicationObject,
                            out errorMsg, () =>
                            {
                                var loggedUsers = authService.SearchAuthorizedUsers(out fault, authentication, new UserSearchDto
                                {
                                    UserFiltering = TellaLin.Enums.Users.UserFiltering.SelfDefined,
                                    UserIds = messages.Select(m => m.UserId).ToArray()
                                });
                                // When no users are found, nothing is sent.
                                if (loggedUsers == null || !loggedUsers.Any())
                                {
                                    return;
                                }

                                var joinedMessages = messages.Join(loggedUsers,
                                        m => m.UserId,
                                        u => u.Id,
                                        (coveringUser, covertedUser) => new Tuple<LeadingUserDto, LoggingMessage>(new LeadingUserDto(UserProfileMapping.ToCoreUser(covertedUser), string.Empty, null, TellaLin.Enums.Users.UserRights.Unknown, UserProfileMapping.ToCoreUser(covertedUser)), coveringUser))
                                    .ToList();

                                // An empty join, meaning no message matched a loaded user, also
                                // sends nothing.
                                if (!joinedMessages.Any())
                                {
                                    return;
                                }

                                // create the infomail content
                                string subject;
                                string body;
                                CreateInfoMailContent(joinedMessages, usage, out subject, out body);

                                // send the mail
                                List<PlainMailAddressDto> receiver = new List<PlainMailAddressDto>()
                                {
                                    new PlainMailAddressDto
                                    {
                                        MailAddressType = TellaLin.Enums.Mails.MailAddressType.To,
                                        MailAddress = specificInfoMail
                                    }
                                };

                                // Reset so that the check sees only the send result; a failure is
                                // logged, not thrown.
                                fault = null;
                                var result2 = false;
                                var errorMsg2 = string.Empty;
                                MailingService.Invoke(service2 =>
                                    result2 = StaticServiceCallHelper.SecuredWebCall(service2 as System.ServiceModel.ICommunicationObject, out errorMsg2, () =>
                                        fault = service2.SendMail(authentication, subject, body, new List<UserMailAddressDto>(), receiver)));
                                if (!StaticServiceCallHelper.EvaluateFault(fault, result2, ref errorMsg2))
                                {
                                    IoC.TechLogService.LogError(GetType(), errorMsg2);
                                }

                            });
                    });
                    break;
                // Unlisted modes throw. The DontSendMails case after default is still matched by
                // its value, because the order of case labels does not change which one a switch
                // takes.
                default:
                    throw new ArgumentOutOfRangeException();
                case InfoMailSending.DontSendMails:
                    return;
            }
        }

        /// <summary>
        /// Temperature messages get the fever subject and intro, Start and End messages get the
        /// protocol subject and intro, and any other usage throws ArgumentOutOfRangeException. The
        /// intro and the HTML protocol are joined with a br tag.
        /// </summary>
        private void CreateInfoMailContent(List<Tuple<LeadingUserDto, LoggingMessage>> messagesByUser, TimeEntryUsage timeEntryUsage, out string subject, out string body)
        {
            switch (timeEntryUsage)
            {
                case TimeEntryUsage.Temperature:
                    subject = LoggingText.FeverMailSubject;
                    body = LoggingText.StartOfFeverMail + "<br/>" + CreateHtmlProtocol(messagesByUser);
                    break;
                case TimeEntryUsage.Start:
                case TimeEntryUsage.End:
                    subject = LoggingText.ProtocolMailSubject;
                    body = LoggingText.StartOfInfoMail + "<br/>" + CreateHtmlProtocol(messagesByUser);
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(timeEntryUsage), timeEntryUsage, null);
            }
        }

        /// <summary>
        /// Builds one div holding an h2 per covered user name. Each h2 is followed by h4 date
        /// headings, and each h4 by a ul with that day's messages.
        /// </summary>
        private string CreateHtmlProtocol(IEnumerable<Tuple<LeadingUserDto, LoggingMessage>> messagesByLeader)
        {
            var div = new XElement("div");
            foreach (var messagesOfUser in messagesByLeader.ToLookup(m => m.Item1.CoveredUserName))
            {
                var h2 = new XElement("h2", messagesOfUser.Key);
                div.Add(h2);
                // Each h4 is inserted directly after the h2, so iterating the dates newest first
                // leaves them in ascending order. Example: days 1, 2 and 3, processed as 3, 2, 1,
                // end up as the h2 followed by day 1, day 2 and day 3, each heading followed by
                // its ul.
                foreach (var group in messagesOfUser.ToLookup(m => m.Item2.DateAndTime.Date).OrderByDescending(m => m.Key))
                {
                    var h4 = new XElement("h4", group.Key.ToShortDateString());
                    h2.AddAfterSelf(h4);
                    var ul = new XElement("ul");
                    foreach (var message in group)
                    {
                        var type = message.Item2.Result;
                        // Only Unknown, GateLocked, FuelAvailable and TemperatureRaised results
                        // become list items. A day with none of them still gets its h4 and an
                        // empty ul.
                        if (type == LoggingResult.Unknown
                            || type == LoggingResult.GateLocked
                            || type == LoggingResult.FuelAvailable
                            || type == LoggingResult.TemperatureRaised)
                        {
                            // Line breaks in the text become br elements between the lines, so
                            // "a\nb" gives a, br, b. The lines are added as text content, which
                            // LINQ to XML escapes.
                            var li = new XElement("li", message.Item2.Message.Split('\n').SelectMany((line, i) => i == 0 ? new object[] { line } : new object[] { new XElement("br"), line }));
                            ul.Add(li);
                        }
                    }
                    h4.AddAfterSelf(ul);
                }
            }
            // XElement.ToString serializes the div as indented XML markup.
            return div.ToString();
        }

        /// <summary>
        /// Ends the previous day forgotton time entry.
        /// </summary>
        /// <param name="authentication">The authentication.</param>
        /// <param name="activeTimeentry">The active timeentry.</param>
        /// <param name="message">The message.</param>
        /// <param name="fault">The fault.</param>
        internal void EndPreviousDayForgottonTimeEntry(TpAuthentication authentication, ActiveTimeEntryDto activeTimeentry, ref LoggingMessage message, out TpFault fault)
        {
            // Closes an active entry that ran past the maximum duration at the end of its day's
            // work model, adds a note to its description and sets message to match.
            logService.LogMethodInvocation(GetType(), nameof(EndPreviousDayForgottonTimeEntry), authentication.Identity, activeTimeentry.LogonTime);

            TimeEntryDto duplicateMatch = null;
            TimeEntryService.Invoke(service =>
            {
                TpFault fault2;
                // The active entry's id is looked up among the stored time entries. A hit makes
                // the method return with a null fault and an unchanged message.
                duplicateMatch = service.LoadTimeEntries(out fault2, authentication, new List<Guid> { activeTimeentry.Id })?.FirstOrDefault();
            });

            if (duplicateMatch != null)
            {
                logService.LogError(GetType(), "Ignore duplicated time entry: ", activeTimeentry.Id);
                fault = null;
                return;
            }

            // The work model is requested for the start day only, so both tuple items describe
            // that day.
            var workdayTuple = GetWorkdayModel(authentication, activeTimeentry.LogonTime, activeTimeentry.LogonTime, out fault);
            if (fault != null)
            {
                return;
            }

            var workdayModel = workdayTuple.Item1;

            // The default end is the start day's begin of work plus its estimated hours. Example:
            // a begin at 07:30 with 8.5 hours gives 16:00; an entry started at 17:10 lies after
            // that, so its end becomes 17:11.
            var defaultEnd = workdayModel.BeginOfWork.AddHours(workdayModel.EstimatedDuration);
            //eintrag der nicht innerhalb der arbeitszeit begonnen wurde min intervall
            if (activeTimeentry.LogonTime > defaultEnd)
            {
                defaultEnd = activeTimeentry.LogonTime.AddMinutes(1);
            }

            var message2 = LoggingText.TimeEntryOfPreviousDayClosedDueToMissingEnd(activeTimeentry.LogonTime, defaultEnd);

            //update time entry for forgotton user question at the end of day (Jemand hat auf die Frage nicht geantwortet)
            if (!string.IsNullOrEmpty(activeTimeentry.Description))
            {
                // The note is appended on a new line, so an existing description is kept.
                activeTimeentry.Description += "\n" + message2;
            }
            else
            {
                activeTimeentry.Description = message2;
            }

            // The message carries the computed end, not the stamp time.
            message = new LoggingMessage(LoggingResult.TimeEntryOfPreviousDayClosedDueToMissingEnd, defaultEnd, activeTimeentry.UserId, message2);

            // The changed description is saved first. Only if that succeeds is the entry ended at
            // the default end, without a location.
            SaveActiveTimeEntry(authentication, activeTimeentry, out fault);
            if (fault != null)
            {
                return;
            }

            EndWorktimeLogging(authentication, null, defaultEnd, out fault);
        }

        /// <summary>
        /// Ends the forgotton time entry.
        /// </summary>
        /// <param name="authentication">The authentication.</param>
        /// <param name="activeTimeentry">The active timeentry.</param>
        /// <param name="loggedTime">The logged time.</param>
        /// <param name="message">The message.</param>
        /// <param name="fault">The fault.</param>
        internal void EndForgottonTimeEntry(TpAuthentication authentication, ActiveTimeEntryDto activeTimeentry, DateTime loggedTime, ref LoggingMessage message, out TpFault fault)
        {
            // Works like the previous-day variant, but the active entry is ended at loggedTime
            // instead of at a work-model end.
            logService.LogMethodInvocation(GetType(), nameof(EndForgottonTimeEntry), authentication.Identity, activeTimeentry.LogonTime, loggedTime);

            TimeEntryDto duplicateMatch = null;
            TimeEntryService.Invoke(service =>
            {
                TpFault fault2;
                duplicateMatch = service.LoadTimeEntries(out fault2, authentication, new List<Guid> { activeTimeentry.Id })?.FirstOrDefault();
            });

            if (duplicateMatch != null)
            {
                logService.LogError(GetType(), "Ignore duplicated time entry: ", activeTimeentry.Id);
                fault = null;
                return;
            }

            //delete time entry at the same minute as the start
            if (activeTimeentry.LogonTime > loggedTime)
            {
                // The caller rounds loggedTime first, so it can fall before the active entry's
                // start. In that case the entry is cancelled instead of ended, and message is
                // cleared.
                CancelWorktimeLogging(authentication, out fault);
                message = null;
                return;
            }

            var message2 = LoggingText.TimeEntryClosedDueToMissingEnd(activeTimeentry.LogonTime, loggedTime);

            //update time entry for forgotton user question at the end of day (Jemand hat auf die Frage nicht geantwortet)
            if (!string.IsNullOrEmpty(activeTimeentry.Description))
            {
                activeTimeentry.Description += "\n" + message2;
            }
            else
            {
                activeTimeentry.Description = message2;
            }

            // The message is set before saving, so it is returned even when the save or the end
            // fails.
            message = new LoggingMessage(LoggingResult.TimeEntryClosedDueToMissingEnd, loggedTime, activeTimeentry.UserId, message2);

            SaveActiveTimeEntry(authentication, activeTimeentry, out fault);
            if (fault != null)
            {
                return;
            }

            // Ended without a location.
            EndWorktimeLogging(authentication, null, loggedTime, out fault);
        }

        /// <summary>
        /// Cancels the user's running entry through the logging service. When EvaluateFault returns
        /// false, the fault is replaced by a TpFault carrying errorMsg.
        /// </summary>
        private void CancelWorktimeLogging(TpAuthentication authentication, out TpFault fault)
        {
            logService.LogMethodInvocation(GetType(), nameof(CancelWorktimeLogging), authentication.Identity);

            // The logging service delegate is resolved from the IoC kernel on every call, not
            // through the injectable factories held in the fields.
            var logginServiceDelegate = IoC.Kernel.Get<TimeEntryLoggingServiceDelegate>();
            TpFault faultReturn = null;
            logginServiceDelegate.Invoke(service =>
            {
                var result = StaticServiceCallHelper.SecuredWebCall(service as System.ServiceModel.ICommunicationObject, out var errorMsg, () => faultReturn = service.CancelLogging(authentication));

                if (!StaticServiceCallHelper.EvaluateFault(faultReturn, result, ref errorMsg))
                {
                    faultReturn = new TpFault(errorMsg);
                }
            });

            fault = faultReturn;
        }

        /// <summary>
        /// Splits a forgotten short business trip. The active entry ends at the first day's default
        /// end, and the remaining days up to the trip's end are saved as a time entry series with
        /// the same project, task and customer.
        /// </summary>
        internal void EndShortBusinessTrip(TpAuthentication authentication, GeoLocationDto geoLocation, ActiveTimeEntryDto activeTimeentry, DateTime endOfBusinessTrip, out TpFault fault)
        {
            logService.LogMethodInvocation(GetType(), nameof(EndShortBusinessTrip), authentication.Identity, activeTimeentry.LogonTime, endOfBusinessTrip);

            // The work models of the trip's first and last day arrive as the first and last items
            // of the tuple.
            var workdayTuple = GetWorkdayModel(authentication, activeTimeentry.LogonTime, endOfBusinessTrip, out fault);
            if (fault != null)
            {
                return;
            }

            var workdayModelStart = workdayTuple.Item1;
            var workdayModelEnd = workdayTuple.Item2;

            var defaultEnd = workdayModelStart.BeginOfWork.AddHours(workdayModelStart.EstimatedDuration);
            //eintrag der nicht innerhalb der arbeitszeit begonnen wurde min intervall
            if (activeTimeentry.LogonTime > defaultEnd)
            {
                defaultEnd = activeTimeentry.LogonTime.AddMinutes(1);
            }

            //End active time entry
            SaveActiveTimeEntry(authentication, activeTimeentry, out fault);
            if (fault != null)
            {
                return;
            }

            // The active entry ends at the first day's default end, with the given location.
            EndWorktimeLogging(authentication, geoLocation, defaultEnd, out fault);
            if (fault != null)
            {
                return;
            }

            //Create the new ungoing time entry
            var startOfBusinessTrip = defaultEnd.Date.AddDays(1);

            TimeOfDay endTimeOfDay;
            // The series starts on the morning after the first day's default end. When the last
            // day has work, the stamp's time of day sets the series end. Example: a begin at 08:00
            // with WorkingTime 8 and EstimatedDuration 8.5 gives an afternoon start of 12:00 and
            // an evening end of 16:30; a stamp at 10:00 ends the series the evening before, one at
            // 14:00 at midday, one at 17:00 in the evening.
            if (workdayModelEnd.HasToWork)
            {
                var beginAfternoon = workdayModelEnd.BeginOfWork.AddHours(workdayModelEnd.WorkingTime / 2).TimeOfDay;
                var endEvening = workdayModelEnd.BeginOfWork.AddHours(workdayModelEnd.EstimatedDuration).TimeOfDay;
                if (endOfBusinessTrip.TimeOfDay < beginAfternoon)
                {
                    endOfBusinessTrip = endOfBusinessTrip.AddDays(-1);
                    endTimeOfDay = TimeOfDay.Evening;
                }
                else if (endOfBusinessTrip.TimeOfDay < endEvening)
                {
                    endTimeOfDay = TimeOfDay.Midday;
                }
                else
                {
                    endTimeOfDay = TimeOfDay.Evening;
                }
            }
            else //wenn am Tag 2 nicht gearbeitet werden muss
            {
                // When the last day has no work, the series ends on the evening before it.
                endOfBusinessTrip = endOfBusinessTrip.AddDays(-1);
                endTimeOfDay = TimeOfDay.Evening;
            }

            logService.LogInformation(GetType(), "CreateShortBusinessTrip", startOfBusinessTrip.ToShortDateString(), TimeOfDay.Morning.ToString(), endOfBusinessTrip.ToShortDateString(), endTimeOfDay.ToString());

            // The series is saved only when its start is not after its end. Example: a trip begun
            // Monday and stamped Tuesday 10:00 gets a series end of Monday evening, which is
            // before its Tuesday start, so only the active entry is ended.
            if (startOfBusinessTrip <= endOfBusinessTrip)
            {
                TpFault faultReturn = null;
                IoC.Kernel.Get<TimeEntryServiceDelegate>().Invoke(service =>
                {
                    var result = StaticServiceCallHelper.SecuredWebCall(service as System.ServiceModel.ICommunicationObject, out var errorMsg, () => service.ValidateAndSaveTimeEntrySeries(
                        out faultReturn, authentication, new TimeEntrySeriesDto
                        {
                            ProjectId = activeTimeentry.ProjectId,
                            TaskId = activeTimeentry.TaskId,
                            CustomerId = activeTimeentry.CustomerId,
                            LogonDate = startOfBusinessTrip,
                            LogonTimeOfDay = TimeOfDay.Morning,
                            LogoffDate = endOfBusinessTrip,
                            LogoffTimeOfDay = endTimeOfDay
                        }));

                    if (!StaticServiceCallHelper.EvaluateFault(faultReturn, result, ref errorMsg))
                    {
                        faultReturn = new TpFault(errorMsg);
                    }
                });

                // Without a series, fault keeps the value left by EndWorktimeLogging.
                fault = faultReturn;
            }
        }

        /// <summary>
        /// Starts a new running entry through the logging service. Empty task and customer ids are
        /// sent as null, while the project id is sent as given, and any failure becomes a TpFault
        /// carrying errorMsg.
        /// </summary>
        internal void StartWorktimeLogging(TpAuthentication authentication, GeoLocationDto geoLocation, DateTime logonTime, Guid projectId, Guid taskId, Guid customerId, string description, out TpFault fault)
        {
            logService.LogMethodInvocation(GetType(), nameof(StartWorktimeLogging), authentication.Identity, logonTime, projectId, taskId);

            var logginServiceDelegate = IoC.Kernel.Get<TimeEntryLoggingServiceDelegate>();

            TpFault faultReturn = null;
            logginServiceDelegate.Invoke(service =>
            {
                var result = StaticServiceCallHelper.SecuredWebCall(service as System.ServiceModel.ICommunicationObject, out var errorMsg, () => service.StartWorkTimeLogging(
                    out faultReturn,
                    out _,
                    authentication,
                    projectId,
                    taskId == Guid.Empty ? (Guid?)null : taskId,
                    customerId == Guid.Empty ? (Guid?)null : customerId,
                    description,
                    geoLocation,
                    logonTime));

                if (!StaticServiceCallHelper.EvaluateFault(faultReturn, result, ref errorMsg))
                {
                    faultReturn = new TpFault(errorMsg);
                }
            });

            fault = faultReturn;
        }

        /// <summary>
        /// Returns the running entry of the authenticated identity, or null. A failed call sets
        /// fault, and every caller stops when fault is set.
        /// </summary>
        private ActiveTimeEntryDto GetActiveTimeEntry(TpAuthentication authentication, out TpFault fault)
        {
            logService.LogMethodInvocation(GetType(), nameof(GetActiveTimeEntry), authentication.Identity);

            var logginServiceDelegate = IoC.Kernel.Get<TimeEntryLoggingServiceDelegate>();
            TpFault faultReturn = null;
            ActiveTimeEntryDto activeTimeEntry = null;
            logginServiceDelegate.Invoke(service =>
            {
                var result = StaticServiceCallHelper.SecuredWebCall(service as System.ServiceModel.ICommunicationObject, out var errorMsg, () => activeTimeEntry = service.GetActiveTimeEntry(out faultReturn, authentication));

                if (!StaticServiceCallHelper.EvaluateFault(faultReturn, result, ref errorMsg))
                {
                    faultReturn = new TpFault(errorMsg);
                }
            });

            fault = faultReturn;
            return activeTimeEntry;
        }

        /// <summary>
        /// Saves the active entry as given, including any description change the caller made to it.
        /// </summary>
        private void SaveActiveTimeEntry(TpAuthentication authentication, ActiveTimeEntryDto activetimeEntry, out TpFault fault)
        {
            logService.LogMethodInvocation(GetType(), nameof(SaveActiveTimeEntry), authentication.Identity, activetimeEntry);

            var logginServiceDelegate = IoC.Kernel.Get<TimeEntryLoggingServiceDelegate>();
            TpFault faultReturn = null;
            logginServiceDelegate.Invoke(service =>
            {
                var result = StaticServiceCallHelper.SecuredWebCall(service as System.ServiceModel.ICommunicationObject, out var errorMsg, () => service.ValidateAndSaveActiveTimeEntry(out faultReturn, authentication, activetimeEntry));

                if (!StaticServiceCallHelper.EvaluateFault(faultReturn, result, ref errorMsg))
                {
                    faultReturn = new TpFault(errorMsg);
                }
            });

            fault = faultReturn;
        }

        /// <summary>
        /// Ends the identity's running entry at logoffTime; the extra out values of EndLogging are
        /// discarded.
        /// </summary>
        private void EndWorktimeLogging(TpAuthentication authentication, GeoLocationDto geoLocation, DateTime logoffTime, out TpFault fault)
        {
            logService.LogMethodInvocation(GetType(), nameof(EndWorktimeLogging), authentication.Identity, logoffTime);

            var logginServiceDelegate = IoC.Kernel.Get<TimeEntryLoggingServiceDelegate>();
            TpFault faultReturn = null;
            logginServiceDelegate.Invoke(service =>
            {
                var result = StaticServiceCallHelper.SecuredWebCall(service as System.ServiceModel.ICommunicationObject, out var errorMsg, () => service.EndLogging(out faultReturn, out _, out _, authentication, geoLocation, logoffTime));

                if (!StaticServiceCallHelper.EvaluateFault(faultReturn, result, ref errorMsg))
                {
                    faultReturn = new TpFault(errorMsg);
                }
            });

            fault = faultReturn;
        }

        /// <summary>
        /// Returns the first and last work models of the range as a tuple, or null together with a
        /// fault.
        /// </summary>
        private Tuple<WorkdayDto, WorkdayDto> GetWorkdayModel(TpAuthentication authentication, DateTime firstDate, DateTime lastDate, out TpFault fault)
        {
            logService.LogMethodInvocation(GetType(), nameof(GetWorkdayModel), authentication.Identity, firstDate, lastDate);

            Tuple<WorkdayDto, WorkdayDto> result = null;
            TpFault faultReturn = null;
            var workModelServiceDelegate = IoC.Kernel.Get<WorkModelServiceDelegate>();

            workModelServiceDelegate.Invoke(service =>
            {
                List<WorkdayDto> workmodels = null;
                var r = StaticServiceCallHelper.SecuredWebCall(service as System.ServiceModel.ICommunicationObject, out var errorMsg, () => workmodels = service.GetWorkDayModels(out faultReturn, authentication, firstDate, lastDate));

                // An empty or missing list is reported like a failed call, with a fault built from
                // errorMsg.
                if (!StaticServiceCallHelper.EvaluateFault(faultReturn, r, ref errorMsg) || workmodels == null || !workmodels.Any())
                {
                    faultReturn = new TpFault(errorMsg);
                    return;
                }

                // With one model, as in a single-day range, both items refer to the same object.
                result = new Tuple<WorkdayDto, WorkdayDto>(workmodels.First(), workmodels.Last());
            });

            fault = faultReturn;
            return result;
        }
    }
}
