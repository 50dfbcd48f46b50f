/*
 * Pushes staff, info text, balance, project, task, customer and business-trip lists from
 * server-side data to time-recording terminals, and reads booking records back from them. Three
 * entry points drive the uploads: a polling pass over legacy-polling devices, a pass over
 * terminals already connected to the active-mode listener, and a single-device update. Each of
 * them gathers the lists in EvaluateUploadData and then calls the Upload…ToDevice methods in turn
 * on one open channel. The static lockDevice object serializes the code paths here that open a
 * channel themselves. Remote lists are fetched through callback-based service calls, which
 * EvaluateUploadData turns into blocking steps.
 */
using PrilaVia.Utils;
using IoC = PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using MoreLinq;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Services.CustomerService.Dto;
using TellaLin.Core.Services.ProjectService.Dto;
using TellaLin.Core.Services.SummaryService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.AuthenticationService;
using TellaLin.Core.Wcf.Client.CustomerService;
using TellaLin.Core.Wcf.Client.Mandant;
using TellaLin.Core.Wcf.Client.ProjectService;
using TellaLin.Core.Wcf.Client.SummaryService;
using TellaLin.Dao;
using TellaLin.Ralnevo.BusinessLayer.Core;
using TellaLin.Ralnevo.BusinessLayer.Exceptions;
using TellaLin.Ralnevo.BusinessLayer.Interfaces;
using TellaLin.Ralnevo.BusinessLayer.Mappings;
using TellaLin.Ralnevo.DataAccessLayer;
using TellaLin.Ralnevo.DataAccessLayer.Database;
using TellaLin.Ralnevo.DataAccessLayer.Device;
using TellaLin.Ralnevo.Enums;
using TellaLin.Enums.Projects;
using TellaLin.Enums.Settings;
using TellaLin.Enums.Users;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.Core;
using TellaLin.Module.Infrastructure.DatabaseProvider;

namespace TellaLin.Ralnevo.BusinessLayer.ServiceImplementation
{
    /// <summary>
    /// Collaborators are injected through the constructor. The four remote-service factories and
    /// the tenant config handler fall back to the IoC kernel when null is passed.
    /// </summary>
    public class DeviceUploadService : IDeviceUploadService
    {
        #region Fields

        /// <summary>
        /// Static, so one lock is shared by every instance in the process. Every path that opens a
        /// channel through OpenConnection or InitializeDevice holds it while that channel is open,
        /// so those sessions never overlap across instances.
        /// </summary>
        private static readonly object lockDevice = new object();

        #endregion

        #region Properties

        /// <summary>
        /// These are factories rather than delegates: the Delegate Properties below call them on
        /// every access, so each remote call resolves its delegate anew.
        /// </summary>
        protected Func<AuthenticationServiceDelegate> authenticationService;

        protected Func<ProjectServiceDelegate> projectService;

        protected Func<UserProfileServiceDelegate> userProfileService;

        protected Func<ReportingServiceDelegate> reportingService;

        protected IDeviceCommunicator DeviceCommunicator { get; }

        protected IInfotextStorage TextStorage { get; }

        protected ITransponderStorage TransponderStorage { get; }

        protected IDeviceManager DeviceManager { get; }

        protected ITechLogService LogService { get; }

        protected IDeviceLogService DeviceLogService { get; }

        protected IRalnevoConfigurationService ConfigurationService { get; }

        protected IMandantenConfigHandler MandantenConfigHandler { get; }

        /// <summary>
        /// Supplies the IP and COM connection timeouts and the switch that decides whether the
        /// device clock is set after a full upload.
        /// </summary>
        protected AppSettings AppSettings { get; }

        #endregion

        #region ctor / dtor

        public DeviceUploadService(ITransponderStorage transponderStorage, IInfotextStorage textStorage,
           IDeviceManager deviceManager, IDeviceCommunicator deviceCommunicator,
           ITechLogService logService, IDeviceLogService deviceLogService,
           Func<AuthenticationServiceDelegate> authenticationServiceFunc,
           Func<ProjectServiceDelegate> projectServiceFunc,
           AppSettings appSettings, IRalnevoConfigurationService configurationService, IMandantenConfigHandler configHandler,
           Func<UserProfileServiceDelegate> userProfileServiceFunc,
           Func<ReportingServiceDelegate> reportingServiceFunc)
        {
            TransponderStorage = transponderStorage;
            TextStorage = textStorage;
            DeviceManager = deviceManager;
            DeviceCommunicator = deviceCommunicator;
            LogService = logService;
            DeviceLogService = deviceLogService;
            // A null factory is replaced by one that asks the IoC kernel at call time, not now.
            // The same holds for the other service factories below.
            authenticationService = authenticationServiceFunc ?? (() => IoC.IoC.Kernel.Get<AuthenticationServiceDelegate>());
            projectService = projectServiceFunc ?? (() => IoC.IoC.Kernel.Get<ProjectServiceDelegate>());
            ConfigurationService = configurationService;
            AppSettings = appSettings;
            // Unlike the service factories, the tenant config handler is resolved once, here, when
            // null is passed.
            MandantenConfigHandler = configHandler ?? IoC.IoC.Kernel.Get<IMandantenConfigHandler>();
            userProfileService = userProfileServiceFunc ?? (() => IoC.IoC.Kernel.Get<UserProfileServiceDelegate>());
            reportingService = reportingServiceFunc ?? (() => IoC.IoC.Kernel.Get<ReportingServiceDelegate>());
        }

        #endregion
        #region Delegate Properties

        /// <summary>
        /// Invokes the factory each time it is read, so two reads may return two different
        /// delegates.
        /// </summary>
        protected AuthenticationServiceDelegate AuthenticationService
        {
            get { return authenticationService(); }
        }

        protected UserProfileServiceDelegate UserProfileService
        {
            get { return userProfileService(); }
        }

        protected ProjectServiceDelegate ProjectService
        {
            get { return projectService(); }
        }

        protected ReportingServiceDelegate ReportingService
        {
            get { return reportingService(); }
        }

        #endregion

        #region TIS-Server Methods

        /// <summary>
        /// Logs the invocation with its arguments and hands all four values unchanged to the
        /// communicator. None of them is checked here.
        /// </summary>
        public void StartActiveModeListener(int port, int timeOut, int alivePing, int maxConnections)
        {
            LogService.LogMethodInvocation(GetType(), "StartActiveModeListener", port, timeOut, alivePing, maxConnections);

            DeviceCommunicator.StartActiveModeListener(port, timeOut, alivePing, maxConnections);
        }

        public void StopActiveModeListener()
        {
            LogService.LogMethodInvocation(GetType(), "StopActiveModeListener");

            DeviceCommunicator.StopActiveModeListener();
        }

        /// <summary>
        /// Serves devices the server must call itself. Every device marked LegacyPolling in this
        /// connection's database gets the full set of lists, plus the device time when that is
        /// enabled. Only devices whose uploads all succeeded are returned. A device whose channel
        /// fails to open, or whose upload throws, is logged and left out, and the pass moves on to
        /// the next device.
        /// </summary>
        public IEnumerable<IDevice> UpdateAllPassiveDevices(ITellaLinConnection connection, string customerToken)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            var updatedDevices = new List<IDevice>();

            LogService.LogMethodInvocation(GetType(), "UpdateAllPassiveDevices", connection.ToString());

            // The whole pass holds lockDevice, so no locking path can open another channel until
            // every polling device is done.
            lock (lockDevice)
            {
                var search = new DeviceSearchStub
                {
                    IpConnectionType = IpConnectionType.LegacyPolling
                };
                foreach (var device in DeviceManager.SearchDevices(
                    connection,
                    search))
                {

                    List<TimeAccountDto> balances;
                    List<ITransponder> transponders;
                    List<IInfotext> infoTexts;
                    ProjectDto shortBusinessTripProject;
                    List<ProjectDto> projects;
                    List<CustomerDto> customers;
                    // Data is gathered before the channel opens and outside the try below. A
                    // failing service or storage call here therefore escapes the method and ends
                    // the whole pass, not just this device.
                    EvaluateUploadData(connection, customerToken, device, out balances, out transponders, out infoTexts, out shortBusinessTripProject, out projects, out customers);

                    Exception exception;
                    // On failure OpenConnection has already logged the exception. The device is
                    // then skipped and not added to the result.
                    if (OpenConnection(device, out exception))
                    {
                        try
                        {
                            // Every call passes handleConnection false, so they all share this one
                            // open channel. The order is fixed, and the first upload that throws
                            // skips the rest for this device; each Upload method archives its own
                            // error before rethrowing.
                            UploadPersonnelDataToDevice(connection, transponders, device, false);
                            UploadInfoTextsToDevice(connection, transponders, infoTexts, device, false);
                            UploadBalanceDataToDevice(connection, transponders, balances, device, false);
                            UploadShortBusinessTripDataToDevice(connection, shortBusinessTripProject, device, false);
                            UploadProjectDataToDevice(connection, transponders, projects, device, false);
                            UploadTaskDataToDevice(connection, projects, device, false);
                            UploadCustomerDataToDevice(connection, customers, device, false);
                            // Sets the device time only after every list has arrived, and only
                            // when AutomaticDevicetimeUpdate is on.
                            if (AppSettings.AutomaticDevicetimeUpdate)
                            {
                                DeviceCommunicator.SetSystemTime(device.ChannelId);
                            }
                            updatedDevices.Add(device);
                        }
                        catch (Exception x)
                        {
                            LogService.LogException(GetType(), x);
                        }
                        finally
                        {
                            // Runs whether the uploads succeeded or not, so the channel never
                            // stays open past this device.
                            DeviceCommunicator.CloseConnection(device.ChannelId);
                        }
                    }
                }

            }
            return updatedDevices;
        }

        /// <summary>
        /// Opens the channel on the transport named by the stored settings. ConnectionType.IP uses
        /// the IP address and port with the IP timeout; any other type uses the COM port and baud
        /// rate with the COM timeout. Instead of throwing, it logs any failure and returns false
        /// with the exception in the out value. Callers then choose to skip the device (polling
        /// pass) or rethrow (the other paths).
        /// </summary>
        private bool OpenConnection(IDevice device, out Exception exception)
        {
            try
            {
                if (device.Connection == ConnectionType.IP)
                {
                    DeviceCommunicator.OpenIpConnection(device.ChannelId, device.IpAddress,
                       device.Port, AppSettings.IpConnectionTimeout);
                }
                else
                {
                    DeviceCommunicator.OpenSerialConnection(device.ChannelId, device.ComPort,
                       device.BaudRate, AppSettings.ComConnectionTimeout);
                }
            }
            catch (Exception x)
            {
                LogService.LogException(GetType(), x);
                exception = x;
                return false;
            }
            exception = null;
            return true;
        }

        /// <summary>
        /// Serves terminals already connected to the listener. For each one it finds the matching
        /// device record by serial number across all tenant databases and runs the single upload
        /// its pending ServiceRequest names. The channels come from the iterator already open, so
        /// nothing here calls OpenConnection or takes lockDevice. The result holds the devices
        /// whose requested upload finished without throwing.
        /// </summary>
        public IEnumerable<IDevice> UpdateAllActiveDevices()
        {
            var updatedDevices = new List<IDevice>();

            LogService.LogMethodInvocation(GetType(), "UpdateAllActiveDevices");



            // Each item pairs the live channel (`Item1`) with the serial number the terminal
            // reported (`Item2`). The channel is closed after the tenant loop below, also when it
            // fails.
            foreach (var connectedDevice in DeviceCommunicator.ConnectedDeviceIterator)
            {
                // An error anywhere in one terminal's handling is logged by the catch below, and
                // the loop goes on to the next terminal.
                try
                {
                    LogService.LogInformation(GetType(), string.Format("Active Device {0}", connectedDevice));

                    // Get all Connection Strings!

                    foreach (var connStr in MandantenConfigHandler.GetAllMandantenConfigs().DistinctBy(c => c.ConnectionString))
                    {
                        // Tenant configs are de-duplicated by connection string, so each database
                        // is searched once, using the first config's CustomerToken. The
                        // SingularMandantRegion scope is disposed at the end of each tenant's
                        // iteration.
                        using (var singularRegion = new SingularMandantRegion(connStr))
                        {
                            ITellaLinConnection connection = new TellaLinConnection(connStr.ConnectionString);

                            var search = new DeviceSearchStub
                            {
                                SerialNr = connectedDevice.Item2
                            };
                            // The serial number reported by the terminal is the only key. The
                            // first matching record wins, and a database without one is skipped.
                            var device = DeviceManager.SearchDevices(connection, search).FirstOrDefault();
                            if (device == null)
                            {
                                continue;
                            }

                            var customerToken = connStr.CustomerToken;
                            // The stored ChannelId is kept aside and the live channel put in its
                            // place, because every upload talks to device.ChannelId. The finally
                            // below writes the stored value back before saving, so the record
                            // keeps its configured channel.
                            var chnl = device.ChannelId;
                            device.ChannelId = connectedDevice.Item1;


                            // With no pending request nothing is uploaded or saved, and the search
                            // moves on to the next tenant database.
                            if (device.ServiceRequest != ServiceRequest.None)
                            {
                                List<TimeAccountDto> balances;
                                List<ITransponder> transponders;
                                List<IInfotext> infoTexts;
                                ProjectDto shortBusinessTripProject;
                                List<ProjectDto> projects;
                                List<CustomerDto> customers;
                                // This call sits outside the try. If it throws, the finally is
                                // skipped: the request stays pending, the record is not saved, and
                                // the outer catch logs the error.
                                EvaluateUploadData(connection, customerToken, device, out balances, out transponders, out infoTexts, out shortBusinessTripProject, out projects, out customers);

                                try
                                {
                                    // One request selects one upload. UploadAll sends personnel,
                                    // info texts, balances, business trip, projects and tasks, in
                                    // that order; customers are sent only for UploadCustomers. An
                                    // unknown value throws ArgumentOutOfRangeException, which the
                                    // catch below logs like any failed upload.
                                    switch (device.ServiceRequest)
                                    {
                                        case ServiceRequest.UploadAll:
                                            UploadPersonnelDataToDevice(connection, transponders, device, false);
                                            UploadInfoTextsToDevice(connection, transponders, infoTexts, device, false);
                                            UploadBalanceDataToDevice(connection, transponders, balances, device, false);
                                            UploadShortBusinessTripDataToDevice(connection, shortBusinessTripProject, device, false);
                                            UploadProjectDataToDevice(connection, transponders, projects, device, false);
                                            UploadTaskDataToDevice(connection, projects, device, false);
                                            break;
                                        case ServiceRequest.UploadTransponder:
                                            UploadPersonnelDataToDevice(connection, transponders, device, false);
                                            break;
                                        case ServiceRequest.UploadInfotexts:
                                            UploadInfoTextsToDevice(connection, transponders, infoTexts, device, false);
                                            break;
                                        case ServiceRequest.UploadBalances:
                                            UploadBalanceDataToDevice(connection, transponders, balances, device, false);
                                            break;
                                        case ServiceRequest.UploadShortBusinessTrip:
                                            UploadShortBusinessTripDataToDevice(connection, shortBusinessTripProject, device, false);
                                            break;
                                        case ServiceRequest.UploadProjects:
                                            UploadProjectDataToDevice(connection, transponders, projects, device, false);
                                            break;
                                        case ServiceRequest.UploadTasks:
                                            UploadTaskDataToDevice(connection, projects, device, false);
                                            break;
                                        case ServiceRequest.UploadCustomers:
                                            UploadCustomerDataToDevice(connection, customers, device, false);
                                            break;
                                        default:
                                            throw new ArgumentOutOfRangeException();
                                    }

                                    updatedDevices.Add(device);
                                }
                                catch (Exception x)
                                {
                                    LogService.LogException(GetType(), x);
                                }
                                finally
                                {
                                    // Clears the request even when the upload failed, so a failed
                                    // request is not repeated on the next connection unless it is
                                    // set again. The saved record gets the restored channel id.
                                    device.ServiceRequest = ServiceRequest.None;
                                    device.ChannelId = chnl;
                                    DeviceManager.SaveDevice(connection, device);
                                }

                                // Stops after the first tenant database that had a pending request
                                // for this serial number. Later databases are not searched for
                                // this terminal.
                                break;
                            }
                        }
                    }
                }
                catch (Exception x)
                {
                    LogService.LogException(GetType(), x);
                }
                finally
                {
                    DeviceCommunicator.CloseConnection(connectedDevice.Item1);
                }
            }

            return updatedDevices;
        }

        /// <summary>
        /// Like the polling pass, this sends every list, info texts and balances among them. The alive
        /// time is set and the pending request cleared only when every upload succeeded. Any failure
        /// is rethrown.
        /// </summary>
        public IDevice UpdateDevice(ITellaLinConnection connection, string customerToken, Guid deviceId)
        {
            // A missing record raises ArgumentException before any service call is made or any
            // channel is opened.
            var device = DeviceManager.LoadDevice(connection, deviceId);
            if (device == null)
            {
                throw new ArgumentException("DeviceId not found", "deviceId");
            }

            List<TimeAccountDto> balances;
            List<ITransponder> transponders;
            List<IInfotext> infoTexts;
            ProjectDto shortBusinessTripProject;
            List<ProjectDto> projects;
            List<CustomerDto> customers;
            // Data is gathered before the lock is taken, so slow service calls do not hold
            // lockDevice. Failures here propagate uncaught.
            EvaluateUploadData(connection, customerToken, device, out balances, out transponders, out infoTexts, out shortBusinessTripProject, out projects, out customers);

            lock (lockDevice)
            {
                Exception exception;
                if (!OpenConnection(device, out exception))
                {
                    // Rethrows the exception that OpenConnection caught and logged, so the caller
                    // sees the transport failure itself.
                    throw exception;
                }
                try
                {
                    UploadPersonnelDataToDevice(connection, transponders, device, false);
                    UploadInfoTextsToDevice(connection, transponders, infoTexts, device, false);
                    UploadBalanceDataToDevice(connection, transponders, balances, device, false);
                    UploadShortBusinessTripDataToDevice(connection, shortBusinessTripProject, device, false);
                    UploadProjectDataToDevice(connection, transponders, projects, device, false);
                    UploadTaskDataToDevice(connection, projects, device, false);
                    UploadCustomerDataToDevice(connection, customers, device, false);
                    if (AppSettings.AutomaticDevicetimeUpdate)
                    {
                        DeviceCommunicator.SetSystemTime(device.ChannelId);
                    }
                    // Stamps the device with TimeHelper.Now and saves it through DeviceManager
                    // while the channel is still open. A SaveDevice failure also lands in the
                    // catch and is rethrown.
                    device.LastAlivePing = TimeHelper.Now();
                    device.ServiceRequest = ServiceRequest.None;
                    DeviceManager.SaveDevice(connection, device);
                }
                catch (Exception x)
                {
                    LogService.LogException(GetType(), x);
                    throw;
                }
                finally
                {
                    DeviceCommunicator.CloseConnection(device.ChannelId);
                }
            }
            return device;
        }

        #endregion

        #region CustomerManagement-Server Methods

        /// <summary>
        /// Collects every list the uploads need, in a fixed order: tenant settings, time accounts,
        /// the business-trip project, transponders for this device, info texts, projects and
        /// customers. The four remote loads are callback-based. Each is started and then waited on
        /// with the shared AutoResetEvent, so the loads run one after another and the method
        /// returns only when all have answered. A load error ends the method with an Exception
        /// carrying the service's message.
        /// </summary>
        protected internal virtual void EvaluateUploadData(ITellaLinConnection connection, string customerToken,
           IDevice device, out List<TimeAccountDto> balances, out List<ITransponder> transponders,
           out List<IInfotext> infoTexts, out ProjectDto shortBusinessTripProject,
           out List<ProjectDto> projects, out List<CustomerDto> customers)
        {
            var authentication = AuthentificationHelper.CreateAuthentication(customerToken);

            // All-user filter for the time-account load. GetTransponder builds the same kind of
            // filter again for its authorized-user search.
            var userSearch = new UserSearchDto { UserFiltering = UserFiltering.AllUser };
            using AutoResetEvent autoReset = new AutoResetEvent(false);
            // Set by whichever error callback fires. It is checked after each wait, so the error
            // thrown is the one from the load that just finished.
            Exception returnedError = null;

            // Settings are loaded first because the business-trip load needs
            // ShortBusinessTripProjectId; the transponder lookup also receives them.
            var ralnevoSettings = ConfigurationService.LoadRalnevoSettings(connection);

            List<TimeAccountDto> balancesAsync = null;
            // The callbacks may run on another thread. Each stores its result in a captured local
            // and signals the event, and the WaitOne below blocks this thread until either
            // callback has fired.
            LoadBalancesAsync(authentication, userSearch, (List<TimeAccountDto> b) =>
            {
                balancesAsync = b;
                autoReset.Set();
            }, (string error) =>
            {
                returnedError = new Exception(error);
                autoReset.Set();
            });
            // AutoResetEvent resets itself when it releases a wait, so the same event can be
            // reused for the next load without a manual Reset.
            autoReset.WaitOne();
            if (returnedError != null)
            {
                throw returnedError;
            }
            balances = balancesAsync;


            ProjectDto shortBusinessTripProjectAsync = null;

            LoadShortBusinessTripTasks(authentication, ralnevoSettings.ShortBusinessTripProjectId, (ProjectDto project) =>
            {
                shortBusinessTripProjectAsync = project;
                autoReset.Set();
            }, (string error) =>
            {
                returnedError = new Exception(error);
                autoReset.Set();
            });
            autoReset.WaitOne();
            if (returnedError != null)
            {
                throw returnedError;
            }
            shortBusinessTripProject = shortBusinessTripProjectAsync;


            // ToList forces the deferred join in GetTransponder here. The authorized-user call
            // runs now, and the resulting list stays fixed for the info-text search and every
            // upload.
            transponders = GetTransponder(connection, ralnevoSettings, customerToken, TransponderStorage, device).ToList();

            // Searches texts for this device's users that are valid today (since and until both
            // today), restricted to this device. The stub is reused for two queries that differ
            // only in DeviceContext.
            var searchStub = new InfotextStub
            {
                UserContext = ValidFor.Undefined,
                Users = transponders.Select(tr => new CoreUserStub { UserId = tr.UserId }).Cast<ICoreUser>().ToList(),
                DeviceContext = ValidFor.ValidForAll,
                ValidPzeMasters = new List<IDevice> { device },
                ValidSince = TimeHelper.Today,
                ValidUntil = TimeHelper.Today,
            };
            searchStub.DeviceContext = ValidFor.ValidForAll;
            var textsForAllDevices = TextStorage.SearchInfotexts(connection, searchStub).ToList();

            searchStub.DeviceContext = ValidFor.ValidForSelected;
            var textsForSelectedDevices = TextStorage.SearchInfotexts(connection, searchStub).ToList();

            // Texts for all devices come first, and DistinctBy keeps the first text per Id, so a
            // text returned by both queries is sent once. Example: queries returning ids {1,2} and
            // {2,3} give 1, 2, 3.
            infoTexts = textsForAllDevices.Concat(textsForSelectedDevices).DistinctBy(text => text.Id).ToList();

            List<ProjectDto> projectsAsync = null;

            // Projects are requested with tasks, the active lifecycle and the time-frame filter
            // (see LoadProjects). The same list feeds both the project upload and the task upload.
            LoadProjects(authentication, (List<ProjectDto> p) =>
            {
                projectsAsync = p;
                autoReset.Set();
            }, (string error) =>
            {
                returnedError = new Exception(error);
                autoReset.Set();
            });
            autoReset.WaitOne();

            if (returnedError != null)
            {
                throw returnedError;
            }
            projects = projectsAsync;

            List<CustomerDto> customersAsync = null;
            // Customers are loaded last; after this wait every out value holds loaded data.
            LoadCustomers(authentication, (List<CustomerDto> p) =>
            {
                customersAsync = p;
                autoReset.Set();
            }, (string error) =>
            {
                returnedError = new Exception(error);
                autoReset.Set();
            });
            autoReset.WaitOne();

            if (returnedError != null)
            {
                throw returnedError;
            }
            customers = customersAsync;
        }

        /// <summary>
        /// Builds project entries per transponder. Every transponder gets each project valid today
        /// that is available for selected users, plus each valid project it is linked to through
        /// the exported project-user relations. The relation export is a blocking remote call made
        /// before any channel is opened. The upload and archive steps then follow the same pattern
        /// as the other Upload methods.
        /// </summary>
        protected internal virtual void UploadUserProjectDataToDevice(ITellaLinConnection connection, string customerToken, List<ITransponder> transponderList, List<ProjectDto> projects,
           IDevice device, bool handleConnection = true)
        {
            if (projects == null)
            {
                throw new ArgumentNullException("projects");
            }

            if (device == null)
            {
                throw new ArgumentNullException("device");
            }
            LogService.LogInformation(GetType(), string.Format("UploadProjectDataToDevice with Id: {0}", device.Id));

            // Get all projects that have an ExlusiveUser AND are valid now
            var exlusiveUserProjects = projects
                .Where(p => p.IsValidForReferenceDate(TimeHelper.Today) && p.ProjectAvailability == ProjectAvailability.AvailableForSelected)
                .ToList();

            // Only the ids of projects that are available for all and valid today go into the
            // relation export below.
            var availableForAllProjects = projects
                .Where(p => p.IsValidForReferenceDate(TimeHelper.Today) && p.ProjectAvailability == ProjectAvailability.AvailableForAll)
                .ToList();

            List<ProjectData> projectDataList = new List<ProjectData>();

            var projectSearch = new ProjectSearchDto
            {
                UsePaging = false,
                ProjectIds = availableForAllProjects.Select(p => p.Id).ToList()
            };
            var authentication = AuthentificationHelper.CreateAuthentication(customerToken);
            TpFault fault = null;
            var success = false;
            List<ProjectUserRelationDto> projectUserRelations = null;
            var errorMsg = string.Empty;
            // The lambda runs the export inside SecuredWebCall, which returns a success flag and
            // an error message. EvaluateFault then combines these with the service fault.
            ProjectService.Invoke(p =>
            {
                success = StaticServiceCallHelper.SecuredWebCall(p as ICommunicationObject, out errorMsg, () =>
                {
                    projectUserRelations = p.ExportProjectUserRelations(out fault, authentication, projectSearch);
                });
            });
            // If the relation export fails, its error is thrown, with no upload and no archive
            // entry, success or error.
            if (!StaticServiceCallHelper.EvaluateFault(fault, success, ref errorMsg))
            {
                throw new Exception(errorMsg);
            }

            foreach (var transponder in transponderList)
            {
                // Joins projects to relations by project id. It keeps rows whose relation Id
                // equals this transponder's UserId and whose project is valid today. Example: two
                // transponders, one selected-only project, and a relation linking the first user
                // to one common project give three entries, two for the first transponder and one
                // for the second.
                var commonProjects = projects
                    .Join(projectUserRelations, p => p.Id, ur => ur.ProjectId, (p, ur) => new { Project = p, Relation = ur })
                    .Where(data => data.Project.IsValidForReferenceDate(TimeHelper.Today) && data.Relation.Id == transponder.UserId)
                    .Select(data => data.Project).ToList();

                // Project
                projectDataList.AddRange(GetProjectDataList(transponder.TransponderId, exlusiveUserProjects));
                projectDataList.AddRange(GetProjectDataList(transponder.TransponderId, commonProjects));
            }

            try
            {
                var result = false;
                // With handleConnection true the method is self-contained: it takes lockDevice,
                // opens the channel, uploads, and closes the channel even on failure. With false,
                // the caller must already have the channel open.
                if (handleConnection)
                {
                    lock (lockDevice)
                    {
                        Exception exception;
                        if (!OpenConnection(device, out exception))
                        {
                            throw exception;
                        }
                        try
                        {
                            result = DeviceCommunicator.UploadUserProjectData(device.ChannelId, device.SerialNr,
                               projectDataList);
                        }
                        finally
                        {
                            DeviceCommunicator.CloseConnection(device.ChannelId);
                        }
                    }
                }
                else
                {
                    result = DeviceCommunicator.UploadUserProjectData(device.ChannelId, device.SerialNr,
                       projectDataList);
                }

                // A false result from the device is neither archived nor thrown; only true writes
                // a success entry.
                if (result)
                {
                    DeviceLogService.ArchiveDeviceUploadSuccess(connection, device, UploadType.Projects);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a failed open, is archived as a Projects upload error and
                // then rethrown to the caller.
                DeviceLogService.ArchiveDeviceUploadError(connection, device, UploadType.Projects, ex);
                throw;
            }
        }

        /// <summary>
        /// Sends one flat project list with an empty transponder id on every entry. Only projects
        /// valid today with AvailableForSelected or AvailableForAll availability are kept,
        /// selected-only ones first. Example: a valid selected project, a valid all-users project
        /// and an expired all-users project give two entries, in that order.
        /// </summary>
        protected internal virtual void UploadProjectDataToDevice(ITellaLinConnection connection, List<ITransponder> transponderList, List<ProjectDto> projects,
           IDevice device, bool handleConnection = true)
        {
            if (projects == null)
            {
                throw new ArgumentNullException("projects");
            }
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }
            LogService.LogInformation(GetType(), string.Format("UploadProjectDataToDevice with Id: {0}", device.Id));

            // Get all projects that have an ExlusiveUser AND are valid now
            var exlusiveUserProjects = projects
                .Where(p => p.IsValidForReferenceDate(TimeHelper.Today) && p.ProjectAvailability == ProjectAvailability.AvailableForSelected)
                .ToList();

            var availableForAllProjects = projects
                .Where(p => p.IsValidForReferenceDate(TimeHelper.Today) && p.ProjectAvailability == ProjectAvailability.AvailableForAll)
                .ToList();

            List<ProjectData> projectDataList = new List<ProjectData>();

            projectDataList.AddRange(GetProjectDataList(string.Empty, exlusiveUserProjects));

            projectDataList.AddRange(GetProjectDataList(string.Empty, availableForAllProjects));

            try
            {
                var result = false;
                // Connection handling matches the other uploads. When true, it locks, opens,
                // uploads and closes in the finally; when false, it uses the caller's open
                // channel.
                if (handleConnection)
                {
                    lock (lockDevice)
                    {
                        Exception exception;
                        if (!OpenConnection(device, out exception))
                        {
                            throw exception;
                        }
                        try
                        {
                            result = DeviceCommunicator.UploadProjectData(device.ChannelId, device.SerialNr,
                               projectDataList);
                        }
                        finally
                        {
                            DeviceCommunicator.CloseConnection(device.ChannelId);
                        }
                    }
                }
                else
                {
                    result = DeviceCommunicator.UploadProjectData(device.ChannelId, device.SerialNr,
                       projectDataList);
                }

                if (result)
                {
                    DeviceLogService.ArchiveDeviceUploadSuccess(connection, device, UploadType.Projects);
                }
            }
            catch (Exception ex)
            {
                // Errors are archived under UploadType.Projects before being rethrown; a false
                // result leaves no archive entry.
                DeviceLogService.ArchiveDeviceUploadError(connection, device, UploadType.Projects, ex);
                throw;
            }
        }

        /// <summary>
        /// Unlike the project upload, the project list is not filtered here by date or
        /// availability. GetTaskDataList turns every project into at least one task entry.
        /// </summary>
        protected internal virtual void UploadTaskDataToDevice(ITellaLinConnection connection, List<ProjectDto> projects, IDevice device,
           bool handleConnection = true)
        {
            if (projects == null)
            {
                throw new ArgumentNullException("projects");
            }
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }
            LogService.LogInformation(GetType(), string.Format("UploadTaskDataToDevice with Id: {0}", device.Id));

            try
            {
                var result = false;
                if (handleConnection)
                {
                    lock (lockDevice)
                    {
                        Exception exception;
                        if (!OpenConnection(device, out exception))
                        {
                            throw exception;
                        }
                        try
                        {
                            // The task list is built while the channel is open and inside the try,
                            // so a failure while building it is archived as a Tasks error.
                            result = DeviceCommunicator.UploadTaskData(device.ChannelId, device.SerialNr,
                               GetTaskDataList(projects));
                        }
                        finally
                        {
                            DeviceCommunicator.CloseConnection(device.ChannelId);
                        }
                    }
                }
                else
                {
                    result = DeviceCommunicator.UploadTaskData(device.ChannelId, device.SerialNr,
                       GetTaskDataList(projects));
                }
                if (result)
                {
                    DeviceLogService.ArchiveDeviceUploadSuccess(connection, device, UploadType.Tasks);
                }
            }
            catch (Exception ex)
            {
                DeviceLogService.ArchiveDeviceUploadError(connection, device, UploadType.Tasks, ex);
                throw;
            }
        }

        /// <summary>
        /// Uploads a code and name pair for every customer in the list. An empty list is still
        /// sent; a null list is an argument error.
        /// </summary>
        protected internal virtual void UploadCustomerDataToDevice(ITellaLinConnection connection, List<CustomerDto> customers, IDevice device, bool handleConnection = true)
        {
            if (customers == null)
            {
                throw new ArgumentNullException("customers");
            }

            if (device == null)
            {
                throw new ArgumentNullException("device");
            }
            LogService.LogInformation(GetType(), string.Format("UploadCustomerDataToDevice with Id: {0}", device.Id));

            try
            {
                var result = false;
                if (handleConnection)
                {
                    lock (lockDevice)
                    {
                        Exception exception;
                        if (!OpenConnection(device, out exception))
                        {
                            throw exception;
                        }
                        try
                        {
                            result = DeviceCommunicator.UploadCustomerData(device.ChannelId, device.SerialNr,
                               GetCustomerDataList(customers));
                        }
                        finally
                        {
                            DeviceCommunicator.CloseConnection(device.ChannelId);
                        }
                    }
                }
                else
                {
                    result = DeviceCommunicator.UploadCustomerData(device.ChannelId, device.SerialNr,
                       GetCustomerDataList(customers));
                }
                if (result)
                {
                    DeviceLogService.ArchiveDeviceUploadSuccess(connection, device, UploadType.Customers);
                }
            }
            catch (Exception ex)
            {
                DeviceLogService.ArchiveDeviceUploadError(connection, device, UploadType.Customers, ex);
                throw;
            }
        }

        /// <summary>
        /// Sends one personnel entry (transponder id, user name, user code) per transponder. Unlike
        /// the other uploads, the communicator call returns no result here, so success is archived
        /// whenever no exception occurs.
        /// </summary>
        protected internal virtual void UploadPersonnelDataToDevice(ITellaLinConnection connection, List<ITransponder> transponders, IDevice device, bool handleConnection = true)
        {
            if (transponders == null)
            {
                throw new ArgumentNullException("transponders");
            }
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }
            LogService.LogInformation(GetType(),
               string.Format("UploadPersonnelDataToDevice with Id: {0}", device.Id));
            try
            {
                if (handleConnection)
                {
                    lock (lockDevice)
                    {
                        Exception exception;
                        if (!OpenConnection(device, out exception))
                        {
                            throw exception;
                        }
                        try
                        {
                            // GetPersonalDataList reads transponder.User, so a transponder with a
                            // null User throws here, and the error is archived as a Transponder
                            // error.
                            DeviceCommunicator.UploadPersonnelData(device.ChannelId, device.SerialNr,
                               GetPersonalDataList(transponders));
                        }
                        finally
                        {
                            DeviceCommunicator.CloseConnection(device.ChannelId);
                        }
                    }
                }
                else
                {
                    DeviceCommunicator.UploadPersonnelData(device.ChannelId, device.SerialNr,
                       GetPersonalDataList(transponders));
                }
                DeviceLogService.ArchiveDeviceUploadSuccess(connection, device, UploadType.Transponder);
            }
            catch (Exception ex)
            {
                DeviceLogService.ArchiveDeviceUploadError(connection, device, UploadType.Transponder, ex);
                throw;
            }
        }

        /// <summary>
        /// Without a business-trip project (none set in the settings) nothing is uploaded, and the
        /// other uploads go on.
        /// </summary>
        protected internal virtual void UploadShortBusinessTripDataToDevice(ITellaLinConnection connection, ProjectDto project, IDevice device,
           bool handleConnection = true)
        {
            if (project == null)
            {
                return;
            }
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            LogService.LogInformation(GetType(),
               string.Format("UploadShortBusinessTripDataToDevice with Id: {0}", device.Id));
            try
            {
                // Only non-deleted tasks are sent, as id and description pairs sorted by
                // description. A project whose tasks are all deleted still sends its id and name,
                // with an empty task list.
                var taskData = project.TaskList
                    .Where(t => !t.IsDeleted)
                    .Select(t => new ShortBusinessTripData(t.Id, t.TaskDescription))
                    .OrderBy(t => t.Description)
                    .ToList();

                var result = false;
                if (handleConnection)
                {
                    lock (lockDevice)
                    {
                        Exception exception;
                        if (!OpenConnection(device, out exception))
                        {
                            throw exception;
                        }
                        try
                        {
                            result = DeviceCommunicator.UploadShortBusinessTripData(device.ChannelId, device.SerialNr,
                                project.Id, project.ProjectName, taskData);
                        }
                        finally
                        {
                            DeviceCommunicator.CloseConnection(device.ChannelId);
                        }
                    }
                }
                else
                {
                    result = DeviceCommunicator.UploadShortBusinessTripData(device.ChannelId, device.SerialNr,
                        project.Id, project.ProjectName, taskData);
                }

                // Unlike most other uploads, a false result counts as an error here. The error is
                // archived with a fixed message but not thrown, so the caller's remaining uploads
                // still run.
                if (result)
                {
                    DeviceLogService.ArchiveDeviceUploadSuccess(connection, device, UploadType.ShortBusinessTrip);
                }
                else
                {
                    DeviceLogService.ArchiveDeviceUploadError(connection, device, UploadType.ShortBusinessTrip, new Exception("Geräteupdate erforderlich: Dienstgang wird nicht unterstützt."));
                }
            }
            catch (Exception ex)
            {
                DeviceLogService.ArchiveDeviceUploadError(connection, device, UploadType.ShortBusinessTrip, ex);
                throw;
            }
        }

        /// <summary>
        /// Converts the texts for the given transponders with ToDeviceInfoText and uploads them.
        /// Both lists must be non-null; an empty list still goes through the conversion and the
        /// upload.
        /// </summary>
        protected internal virtual void UploadInfoTextsToDevice(ITellaLinConnection connection, List<ITransponder> transponders,
           List<IInfotext> infoTexts, IDevice device, bool handleConnection = true)
        {
            if (infoTexts == null)
            {
                throw new ArgumentNullException("infoTexts");
            }
            if (transponders == null)
            {
                throw new ArgumentNullException("transponders");
            }
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            LogService.LogInformation(GetType(),
               string.Format("UploadInfoTextsToDevice with Id: {0}", device.Id));
            try
            {
                var result = false;
                if (handleConnection)
                {
                    lock (lockDevice)
                    {
                        Exception exception;
                        if (!OpenConnection(device, out exception))
                        {
                            throw exception;
                        }
                        try
                        {
                            // transponders.ToList hands the conversion its own list, separate from
                            // the caller's.
                            result = DeviceCommunicator.UploadInfoTexts(device.ChannelId, device.SerialNr,
                               infoTexts.ToDeviceInfoText(transponders.ToList()));
                        }
                        finally
                        {
                            DeviceCommunicator.CloseConnection(device.ChannelId);
                        }
                    }
                }
                else
                {
                    result = DeviceCommunicator.UploadInfoTexts(device.ChannelId, device.SerialNr,
                       infoTexts.ToDeviceInfoText(transponders.ToList()));
                }
                if (result)
                {
                    DeviceLogService.ArchiveDeviceUploadSuccess(connection, device, UploadType.Infotext);
                }
            }
            catch (Exception ex)
            {
                DeviceLogService.ArchiveDeviceUploadError(connection, device, UploadType.Infotext, ex);
                throw;
            }
        }

        /// <summary>
        /// Writes the server's callback settings into a terminal found by serial number. It always
        /// opens an IP connection, whatever connection type the record has. The modem variables are
        /// written only for Active and SemiAutomatic devices, and the method stops at the first one
        /// that fails. Each COM variable after them goes through SecureCall, so a failing variable
        /// is logged and the rest are still tried.
        /// </summary>
        public void InitializeDevice(ITellaLinConnection connection, string serialNr, string hostAddress, int activeListenerPort,
           string httpSendUrl)
        {
            var search = new DeviceSearchStub
            {
                SerialNr = serialNr
            };
            var device = DeviceManager.SearchDevices(connection, search).FirstOrDefault();

            if (device == null)
            {
                // Unlike UpdateDevice, a missing device raises the custom DeviceNotFoundException,
                // carrying the serial number.
                throw new DeviceNotFoundException(serialNr);
            }

            lock (lockDevice)
            {
                try
                {
                    DeviceCommunicator.OpenIpConnection(device.ChannelId, device.IpAddress,
                       device.Port, AppSettings.IpConnectionTimeout);

                    if (device.IpConnectionType == IpConnectionType.Active ||
                        device.IpConnectionType == IpConnectionType.SemiAutomatic)
                    {
                        DeviceCommunicator.SetSystemVariable(device.ChannelId, "MODEM_MC35i.HOST",
                           hostAddress);
                        DeviceCommunicator.SetSystemVariable(device.ChannelId, "MODEM_MC35i.PORT",
                           "80");
                        // The URL is wrapped into a request line, with "GET " before it and "?"
                        // after it.
                        DeviceCommunicator.SetSystemVariable(device.ChannelId, "MODEM_MC35i.HTTPSEND",
                           "GET " + httpSendUrl + "?");
                        DeviceCommunicator.SetSystemVariable(device.ChannelId, "MODEM_MC35i.ALIVE", "60");
                        DeviceCommunicator.SetSystemVariable(device.ChannelId, "MODEM_MC35i.HTTPTIMEOUT",
                           "20000");
                        DeviceCommunicator.SetSystemVariable(device.ChannelId, "MODEM_MC35i.HTTPTYPE", "1.1");
                    }

                    SecureCall(() =>
                    {
                        // LegacyPolling devices get 0 for both COM.NOTIFY and COM.HTTP, and every
                        // other connection type gets 1; the two values are computed the same way.
                        DeviceCommunicator.SetSystemVariable(device.ChannelId, "COM.NOTIFY",
                           device.IpConnectionType == IpConnectionType.LegacyPolling ? "0" : "1");
                    });

                    SecureCall(() =>
                    {
                        DeviceCommunicator.SetSystemVariable(device.ChannelId, "COM.HOST",
                           hostAddress);
                    });
                    SecureCall(() =>
                    {
                        // Invariant culture formats the port independently of the server's locale
                        // settings.
                        DeviceCommunicator.SetSystemVariable(device.ChannelId, "COM.PORT",
                           activeListenerPort.ToString(CultureInfo.InvariantCulture));
                    });
                    SecureCall(() =>
                    {
                        DeviceCommunicator.SetSystemVariable(device.ChannelId, "COM.RETRY", "3");
                    });
                    SecureCall(() =>
                    {
                        DeviceCommunicator.SetSystemVariable(device.ChannelId, "COM.TIMEOUT",
                           "60");
                    });
                    SecureCall(() =>
                    {
                        DeviceCommunicator.SetSystemVariable(device.ChannelId, "COM.REPEAT",
                           "60");
                    });
                    SecureCall(() =>
                    {
                        DeviceCommunicator.SetSystemVariable(device.ChannelId, "COM.ACTIVE", "0");
                    });
                    SecureCall(() =>
                    {
                        DeviceCommunicator.SetSystemVariable(device.ChannelId, "COM.HTTP",
                           device.IpConnectionType == IpConnectionType.LegacyPolling ? "0" : "1");
                    });
                }
                finally
                {
                    // Closes the channel whether or not setup finished. Exceptions from the modem
                    // writes still reach the caller after the close.
                    DeviceCommunicator.CloseConnection(device.ChannelId);
                }
            }
        }

        /// <summary>
        /// Runs the action and logs any exception instead of propagating it, which lets
        /// InitializeDevice go on with the next variable.
        /// </summary>
        private void SecureCall(Action action)
        {
            try
            {
                action();
            }
            catch (Exception ex)
            {
                LogService.LogException(GetType(), ex);
            }
        }

        /// <summary>
        /// Reads the records from one device and returns only those whose "table" value is PZE,
        /// Zutrittsmeldung or Fieber; other records read are not returned. An empty id is rejected
        /// before any lookup.
        /// </summary>
        public List<NameValueCollection> PollTimeRecordingRecords(ITellaLinConnection connection, Guid deviceId)
        {
            if (deviceId == Guid.Empty)
            {
                throw new ArgumentException("deviceId should not be empty", "deviceId");
            }

            lock (lockDevice)
            {
                // The record is loaded inside the lock, so the lock is also held across the
                // database read.
                var device = DeviceManager.LoadDevice(connection, deviceId);
                Exception exception;
                if (!OpenConnection(device, out exception))
                {
                    throw exception;
                }
                try
                {
                    // ToList materializes the filtered records inside the try, before the finally
                    // closes the channel.
                    return DeviceCommunicator
                        .ReadRecords(device.ChannelId)
                        .Where(x => x.Get("table") == "PZE" || x.Get("table") == "Zutrittsmeldung" || x.Get("table") == "Fieber")
                        .ToList();
                }
                catch (CommonDeviceException ex)
                {
                    LogService.LogException(GetType(), ex);
                    // Only a CommonDeviceException triggers a device restart before the rethrow.
                    // Other exceptions just close the channel and propagate.
                    DeviceCommunicator.RestartDevice(device.ChannelId, device.Connection);
                    throw;
                }
                finally
                {
                    DeviceCommunicator.CloseConnection(device.ChannelId);
                }
            }
        }

        /// <summary>
        /// Uploads the text balance lines built by GetDeviceBalances. Both balances and
        /// transponders are required, and only users present in both lists produce lines.
        /// </summary>
        protected internal virtual void UploadBalanceDataToDevice(ITellaLinConnection connection, List<ITransponder> transponders,
           List<TimeAccountDto> balances, IDevice device, bool handleConnection = true)
        {
            if (transponders == null)
            {
                throw new ArgumentNullException("transponders");
            }
            if (balances == null)
            {
                throw new ArgumentNullException("balances");
            }
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }
            LogService.LogInformation(GetType(),
               string.Format("UploadBalanceDataToDevice with Id: {0}", device.Id));
            try
            {
                var result = false;
                if (handleConnection)
                {
                    lock (lockDevice)
                    {
                        Exception exception;
                        if (!OpenConnection(device, out exception))
                        {
                            throw exception;
                        }
                        try
                        {
                            result = DeviceCommunicator.UploadBalances(device.ChannelId, device.SerialNr,
                               GetDeviceBalances(balances, transponders));
                        }
                        finally
                        {
                            DeviceCommunicator.CloseConnection(device.ChannelId);
                        }
                    }
                }
                else
                {
                    result = DeviceCommunicator.UploadBalances(device.ChannelId, device.SerialNr,
                       GetDeviceBalances(balances, transponders));
                }
                if (result)
                {
                    DeviceLogService.ArchiveDeviceUploadSuccess(connection, device, UploadType.Balances);
                }
            }
            catch (Exception ex)
            {
                DeviceLogService.ArchiveDeviceUploadError(connection, device, UploadType.Balances, ex);
                throw;
            }
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Returns the transponders assigned to this device whose user is among the customer's
        /// authorized users. A service fault is logged and yields an empty list, so callers then
        /// work with no transponders instead of failing. The join is deferred: both sources are
        /// enumerated only when the caller materializes the result.
        /// </summary>
        private IEnumerable<ITransponder> GetTransponder(ITellaLinConnection connection, IRalnevoSettings ralnevoSettings, string customerToken, ITransponderStorage transponderStorage, IDevice device)
        {
            var transponderSearch = new TransponderSearchStub
            {
                Context = ValidFor.Undefined,
                ValidPzeMasters = new List<IDevice> { device }
            };

            var authentication = AuthentificationHelper.CreateAuthentication(customerToken);
            var transponders = transponderStorage.SearchForTransponder(connection, transponderSearch);
            TpFault fault = null;
            List<UserProfileDto> userProfiles = null;

            // Reads AuthenticationService once. A null user list from the service becomes an empty
            // one, which makes the join below return nothing.
            AuthenticationService.Invoke(s =>
            {
                userProfiles = s.SearchAuthorizedUsers(out fault, authentication, new UserSearchDto { UserFiltering = UserFiltering.AllUser })
                               ?? new List<UserProfileDto>();
            });

            if (fault != null)
            {
                LogService.LogError(GetType(), fault.Message);
                return new List<ITransponder>();
            }

            // Inner join on UserId: a transponder without a matching profile is dropped, and a
            // transponder appears once for each profile whose Id matches.
            return transponders.Join(userProfiles, t => t.UserId, up => up.Id, (t, up) => t);
        }

        /// <summary>
        /// One entry per transponder, in input order, with no filtering or de-duplication.
        /// </summary>
        internal static List<PersonnelData> GetPersonalDataList(IEnumerable<ITransponder> transponders)
        {
            var personnelDataList = new List<PersonnelData>();
            foreach (var transponder in transponders)
            {
                personnelDataList.Add(new PersonnelData(transponder.TransponderId,
                   transponder.User.UserName, transponder.User.UserCode));
            }
            return personnelDataList;
        }

        /// <summary>
        /// Copies each project's code and name, tagging every entry with the same transponder id.
        /// </summary>
        internal static List<ProjectData> GetProjectDataList(string transponderId, IEnumerable<ProjectDto> projects)
        {
            var projectDataList = new List<ProjectData>();
            foreach (var project in projects)
            {
                projectDataList.Add(new ProjectData(transponderId, project.ProjectCode, project.ProjectName));
            }
            return projectDataList;
        }

        /// <summary>
        /// Produces task entries for each project: one per non-deleted task, or a single
        /// placeholder when none remain, so every project reaches the device with at least one
        /// task. Example: one project with two live tasks and one with only deleted tasks yield
        /// three entries.
        /// </summary>
        internal static List<TaskData> GetTaskDataList(IEnumerable<ProjectDto> projects)
        {
            var taskDataList = new List<TaskData>();
            foreach (var project in projects)
            {
                var tasks = project.TaskList.Where(t => !t.IsDeleted).ToList();
                if (tasks.Count == 0)
                {
                    // The placeholder uses the converted Guid.Empty as task code and "NN" as its
                    // description.
                    taskDataList.Add(new TaskData(project.ProjectCode, GuidHelper.ConvertGuidToRawString(Guid.Empty), "NN"));
                }
                else
                {
                    foreach (var task in tasks)
                    {
                        taskDataList.Add(new TaskData(project.ProjectCode, task.TaskCode, task.TaskDescription));
                    }
                }
            }
            return taskDataList;
        }

        /// <summary>
        /// One code and name entry per customer, in input order.
        /// </summary>
        internal static List<CustomerData> GetCustomerDataList(IEnumerable<CustomerDto> customers)
        {
            var customerDataList = new List<CustomerData>();
            foreach (var customer in customers)
            {
                customerDataList.Add(new CustomerData(customer.CustomerCode, customer.CustomerName));
            }
            return customerDataList;
        }

        /// <summary>
        /// Turns time accounts into display lines per transponder. Accounts are joined to
        /// transponders by user id: a user with two transponders gets the lines twice, once per
        /// transponder id, and users without a transponder get none. The result is sorted by
        /// transponder id.
        /// </summary>
        internal List<Balance> GetDeviceBalances(IEnumerable<TimeAccountDto> timeAccountDtos, IEnumerable<ITransponder> transponders)
        {
            if (timeAccountDtos == null)
            {
                throw new ArgumentNullException("timeAccountDtos", "The parameter should not be null");
            }
            if (transponders == null)
            {
                throw new ArgumentNullException("transponders", "The parameter should not be null");
            }

            var deviceBalances = new List<Balance>();

            var transponderList = timeAccountDtos.Join(transponders, tiA => tiA.User.Id, tra => tra.UserId,
                (tiA, tra) => new
                {
                    TransponderId = tra.TransponderId,
                    AnnualLeave = tiA.AnnualLeave,
                    PlannedLeaveDaysInYear = tiA.PlannedLeaveDaysInYear,
                    SickDaysInYear = tiA.SickDaysInYear,
                    TotalOvertimeUntilToday = tiA.TotalOvertimeUntilToday,
                    UnplannedLeaveDaysInYear = tiA.UnplannedLeaveDaysInYear,
                    WorktimeInMonth = tiA.WorktimeInMonth
                })
                .OrderBy(account => account.TransponderId).ToList();

            // Each label is translated once, before the loop. The leave and sick labels already
            // carry a one-decimal "{0:0.#}" placeholder, followed by the translated unit.
            var translatedStunden = "{{de:Arbeitszeit}{en:worktime}}: ".Translate();
            var translatedGleitzeit = "{{de:Gleitzeit}{en:flexitime}}: ".Translate();
            var translatedResturlaub = ("{{de:Resturlaub}{en:remain.leave}}: ").Translate() + "{0:0.#}" + " {{de:Tage}{en:days}}".Translate();
            var translatedKrankheit = ("{{de:Krankheit}{en:sick days}}: ").Translate() + "{0:0.#}" + " {{de:Tage}{en:days}}".Translate();
            var translatedHours = "{{de:Std}{en:h}}".Translate();

            foreach (var account in transponderList)
            {
                // Worktime and sick days are always added; flexitime and remaining leave only when
                // their values are set, so each account gives two to four lines. Example: no
                // overtime value and 2.5 leave days give three lines, with the leave line showing
                // 2.5; a value of 3.0 would show as 3.
                deviceBalances.Add(new Balance(account.TransponderId, translatedStunden +
                    TimeConverter.ConvertTimeSpan(account.WorktimeInMonth, ViewingSystem.System60, translatedHours, true, true)?.ToString()));

                if (account.TotalOvertimeUntilToday.HasValue)
                {
                    deviceBalances.Add(new Balance(account.TransponderId, translatedGleitzeit +
                       TimeConverter.ConvertTimeSpan(account.TotalOvertimeUntilToday.Value, ViewingSystem.System60, translatedHours, true, true)?.ToString()));
                }

                if (account.UnplannedLeaveDaysInYear.HasValue)
                {
                    deviceBalances.Add(new Balance(account.TransponderId,
                       string.Format(translatedResturlaub, account.UnplannedLeaveDaysInYear.Value)));
                }

                deviceBalances.Add(new Balance(account.TransponderId,
                   string.Format(translatedKrankheit, account.SickDaysInYear)));
            }

            return deviceBalances;
        }
        #endregion

        /// <summary>
        /// Starts an asynchronous time-account load for all users, with the day before today as
        /// reference date, and reports through one of the two callbacks. The end call runs inside
        /// SecuredWebCall. EvaluateFault merges the transport result with the service fault, and
        /// only a clean result reaches onOk.
        /// </summary>
        internal static void LoadBalancesAsync(TpAuthentication authentication, UserSearchDto userFilter, Action<List<TimeAccountDto>> onOk, Action<string> onError)
        {
            IoC.IoC.Kernel.Get<SummaryServiceDelegate>().Invoke((ISummaryService service) =>
            {
                service.BeginLoadTimeAccounts(authentication, userFilter,
                    TimeHelper.Today.AddDays(-1),
                    (IAsyncResult async) =>
                    {
                        TpFault fault = null;
                        List<TimeAccountDto> timeAccounts = null;

                        var success = StaticServiceCallHelper.SecuredWebCall(service as ICommunicationObject, out string errorMsg, () =>
                        {
                            // ToList copies the returned sequence into the list that onOk
                            // receives.
                            timeAccounts = service.EndLoadTimeAccounts(out fault, async).ToList();
                        });

                        if (!StaticServiceCallHelper.EvaluateFault(fault, success, ref errorMsg))
                        {
                            onError(errorMsg);
                            return;
                        }

                        onOk(timeAccounts);
                    }, null);
            });
        }

        /// <summary>
        /// Loads one project by id and passes it to onOk, or the error message to onError.
        /// EvaluateUploadData passes the business-trip project id from the tenant settings.
        /// </summary>
        internal static void LoadShortBusinessTripTasks(TpAuthentication authentication, Guid shortBusinessTripProject, Action<ProjectDto> onOk, Action<string> onError)
        {
            IoC.IoC.Kernel.Get<ProjectServiceDelegate>()(service =>
            {
                service.BeginLoadProject(authentication, shortBusinessTripProject, (IAsyncResult async) =>
                {
                    TpFault fault = null;
                    ProjectDto project = null;

                    var success = StaticServiceCallHelper.SecuredWebCall(service as ICommunicationObject, out string errorMsg, () =>
                    {
                        project = service.EndLoadProject(out fault, async);
                    });

                    if (!StaticServiceCallHelper.EvaluateFault(fault, success, ref errorMsg))
                    {
                        onError(errorMsg);
                        return;
                    }

                    onOk(project);
                }, null);
            });
        }

        internal static void LoadProjects(TpAuthentication authentication, Action<List<ProjectDto>> onOk, Action<string> onError)
        {
            // Unpaged, so one call returns every match. Tasks are included because GetTaskDataList
            // reads each project's TaskList.
            var search = new ProjectSearchDto
            {
                UsePaging = false,
                EnrichWithTasks = true,
                ProjectLifeCycle = ProjectLifeCycle.Active,
                InTimeFrame = true
            };

            IoC.IoC.Kernel.Get<ProjectServiceDelegate>()(service =>
            {
                service.BeginSearchAuthorizedProjects(authentication, search, (IAsyncResult async) =>
                {
                    TpFault fault = null;
                    List<ProjectDto> projects = null;

                    var success = StaticServiceCallHelper.SecuredWebCall(service as ICommunicationObject, out string errorMsg, () =>
                    {
                        projects = service.EndSearchAuthorizedProjects(out fault, async);
                    });

                    if (!StaticServiceCallHelper.EvaluateFault(fault, success, ref errorMsg))
                    {
                        onError(errorMsg);
                        return;
                    }

                    onOk(projects);
                }, null);
            });
        }

        /// <summary>
        /// Searches active customers without paging and reports through the callbacks in the same
        /// way as the other loaders.
        /// </summary>
        internal static void LoadCustomers(TpAuthentication authentication, Action<List<CustomerDto>> onOk, Action<string> onError)
        {
            var search = new CustomerSearchDto
            {
                UsePaging = false
            };

            IoC.IoC.Kernel.Get<CustomerServiceDelegate>()(service =>
            {
                service.BeginSearchActiveCustomers(authentication, search, (IAsyncResult async) =>
                {
                    TpFault fault = null;
                    List<CustomerDto> customers = null;

                    var success = StaticServiceCallHelper.SecuredWebCall(service as ICommunicationObject, out string errorMsg, () =>
                    {
                        customers = service.EndSearchActiveCustomers(out fault, async);
                    });

                    if (!StaticServiceCallHelper.EvaluateFault(fault, success, ref errorMsg))
                    {
                        onError(errorMsg);
                        return;
                    }

                    onOk(customers);
                }, null);
            });
        }
    }
}
