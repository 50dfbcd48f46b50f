/*
 * Exposes the operations of a service interface to devices and a configuration client, covering
 * transponders, infotexts, devices, device and archive logs, and settings. Each public operation
 * first calls Authentication.Evaluate with a right string, which yields a connection and an out
 * fault; if a fault is set, the method returns at once. Otherwise it runs its work inside
 * ExecuteSafeCall, which logs any exception through TechLogService and hands back a TpFault that
 * becomes the method's fault. Results are built inside that lambda by mapping business entities to
 * DTOs, so they stay null whenever the work did not finish. PollAndIntegrateDeviceData is the one
 * multi-stage pipeline: it polls legacy devices, archives their records, then evaluates the
 * unprocessed archive in time order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using PrilaVia.Utils;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using Ninject;
using TellaLin.Core.Services.AuthenticationService;
using TellaLin.Core.Services.AuthenticationService.Dto;
using TellaLin.Core.Wcf.Client;
using TellaLin.Core.Wcf.Client.AuthenticationService;
using TellaLin.Dao;
using TellaLin.Dao.Core;
using TellaLin.Ralnevo.BusinessLayer.Entities;
using TellaLin.Ralnevo.BusinessLayer.Interfaces;
using TellaLin.Ralnevo.DataAccessLayer;
using TellaLin.Ralnevo.DataAccessLayer.Database;
using TellaLin.Ralnevo.DataAccessLayer.Device;
using TellaLin.Ralnevo.Entities;
using TellaLin.Ralnevo.BusinessLayer.Exceptions;
using TellaLin.Ralnevo.Mappings;
using TellaLin.Ralnevo.Enums;
using TellaLin.Module.Infrastructure.Core;

namespace TellaLin.Ralnevo
{
    /// <summary>
    /// Wcf Service for the communication between the Ralnevo Devices and the Ralnevo Configuration client.
    /// </summary>
    public class RalneVoService : IRalneVoService
    {
        /// <summary>
        /// Created in the signaled state, so any wait on it passes at once until something calls
        /// Reset; being static, the one instance is shared by every service instance.
        /// </summary>
        public static readonly ManualResetEvent UpdatePzeMasterEvent = new ManualResetEvent(true);

        /// <summary>
        /// A factory rather than an instance; each use of TpAuthenticationService invokes it again,
        /// so with the default lambda the delegate is resolved from IoC.Kernel on every call.
        /// </summary>
        protected readonly Func<AuthenticationServiceDelegate> tpAuthenticationService;

        #region Constructors

        /// <summary>
        /// Passes null for every dependency, so the chained constructor resolves all of them from
        /// the IoC container.
        /// </summary>
        [ExcludeFromCodeCoverage]
        public RalneVoService()
            : this(null, null, null, null, null, null, null, null, null, null, null, null)
        {
        }

        /// <summary>
        /// Any argument left null is filled from IoC.Kernel at construction time. The
        /// authentication service delegate is the exception: it is wrapped in a lambda and resolved
        /// only when used.
        /// </summary>
        public RalneVoService(IInternalAuthentication authenticationService = null,
            IDeviceUploadService deviceUploadService = null,
            ITransponderService transponderService = null,
            IInfotextService infotextService = null,
            IDeviceLogService deviceLogService = null,
            ITechLogService techLogService = null,
            IDeviceManagementService deviceManagementService = null,
            Func<AuthenticationServiceDelegate> tpAuthenticationService = null,
            AppSettings appSettings = null,
            IRalnevoConfigurationService configurationService = null,
            ITimeTrackingService timeTrackingService = null,
            IPzeQueryParser pzeQueryParser = null)
        {
            Authentication = authenticationService ?? IoC.Kernel.Get<IInternalAuthentication>();
            DeviceUploadService = deviceUploadService ?? IoC.Kernel.Get<IDeviceUploadService>();
            TransponderService = transponderService ?? IoC.Kernel.Get<ITransponderService>();
            InfotextService = infotextService ?? IoC.Kernel.Get<IInfotextService>();
            DeviceLogService = deviceLogService ?? IoC.Kernel.Get<IDeviceLogService>();
            TechLogService = techLogService ?? IoC.Kernel.Get<ITechLogService>();
            DeviceManagementService = deviceManagementService ?? IoC.Kernel.Get<IDeviceManagementService>();
            // Deferring resolution keeps construction from depending on the delegate being
            // available until a method such as LoadTransponderOverview actually needs it.
            this.tpAuthenticationService = tpAuthenticationService ?? (() => IoC.Kernel.Get<AuthenticationServiceDelegate>());
            AppSettings = appSettings ?? IoC.Kernel.Get<AppSettings>();
            ConfigurationService = configurationService ?? IoC.Kernel.Get<IRalnevoConfigurationService>();
            TimeTrackingService = timeTrackingService ?? IoC.Kernel.Get<ITimeTrackingService>();
            PzeQueryParser = pzeQueryParser ?? IoC.Kernel.Get<IPzeQueryParser>();
        }

        #endregion Constructors

        /// <summary>
        /// Invokes the stored factory on each access, so two uses in one method can receive
        /// different delegate instances.
        /// </summary>
        protected AuthenticationServiceDelegate TpAuthenticationService => tpAuthenticationService();

        private IRalnevoConfigurationService ConfigurationService { get; set; }

        private IDeviceUploadService DeviceUploadService { get; set; }

        private IInternalAuthentication Authentication { get; set; }

        private ITransponderService TransponderService { get; set; }

        private IInfotextService InfotextService { get; set; }

        private IDeviceLogService DeviceLogService { get; set; }

        private ITechLogService TechLogService { get; set; }

        private IDeviceManagementService DeviceManagementService { get; set; }

        /// <summary>
        /// Supplies DevicePort for automatic device discovery and MaxSearchResults for archive
        /// loading.
        /// </summary>
        private AppSettings AppSettings { get; set; }

        private ITimeTrackingService TimeTrackingService { get; set; }

        /// <summary>
        /// Turns raw polled device records into table sets; in this class only
        /// PollAndIntegrateDeviceData uses it.
        /// </summary>
        private IPzeQueryParser PzeQueryParser { get; set; }

        #region WCF Interface

        /// <summary>
        /// Loads all data required for the [Third Generation Client] initially.
        /// </summary>
        public TpFault GetInitialData(TpAuthentication authentication, Guid? restrictInfotextToUserId, bool showOnlyActiveInfoTexts, int daysForDeviceLogDtos, int daysForArchiveLogDtos, out List<TransponderDto> transponderDtos, out List<InfotextDto> infotextDtos, out List<DeviceLogDto> deviceLogDtos, out List<ArchiveTableSetDto> archiveLogDtos, out List<DeviceDto> deviceDtos, out RalnevoSettingsDto settingsDto, out TpFault archiveLogFault)
        {
            // Every out parameter must be assigned before any return, so all start as null and
            // only the loaders that actually run replace them.
            infotextDtos = null;
            transponderDtos = null;
            deviceLogDtos = null;
            archiveLogDtos = null;
            deviceDtos = null;
            archiveLogFault = null;
            settingsDto = null;
            TpFault fault;
            // Only the logon right is checked here; each loader below evaluates its own access
            // right again, so a user lacking, say, infotext access gets a fault from that step.
            Authentication.Evaluate(authentication, out fault, "core@logon");
            if (fault == null)
            {
                // First try to load for transponder as this should return without any fault-states.
                transponderDtos = LoadTransponderOverview(authentication, out fault);
            }
            // The loaders run in a fixed order and each later step runs only while fault is still
            // null, so the first failing step leaves every later out parameter null.
            if (fault == null)
            {
                infotextDtos = LoadInfotextOverview(authentication, out fault, restrictInfotextToUserId, null, showOnlyActiveInfoTexts);
            }
            if (fault == null)
            {
                deviceLogDtos = LoadDeviceLogs(authentication, out fault, daysForDeviceLogDtos);
            }
            if (fault == null)
            {
                // The archive loader writes to archiveLogFault, not to fault, so an archive
                // failure does not stop devices and settings from loading; the caller must inspect
                // archiveLogFault separately.
                archiveLogDtos = LoadArchivedTableSets(authentication, out archiveLogFault, daysForArchiveLogDtos, string.Empty);
            }
            if (fault == null)
            {
                deviceDtos = LoadDevices(authentication, out fault);
            }
            if (fault == null)
            {
                settingsDto = LoadRalnevoSettings(authentication, out fault);
            }
            // Returns the first fault from the authentication, transponder, infotext, device-log,
            // device or settings step, or null when all of them succeeded.
            return fault;
        }

        /// <summary>
        /// Loads all transponders available in the database.
        /// </summary>
        public List<TransponderDto> LoadTransponderOverview(TpAuthentication authentication, out TpFault fault)
        {
            // The pattern here repeats across the service: evaluate the right, return null on a
            // fault, otherwise do the work inside ExecuteSafeCall.
            var connection = Authentication.Evaluate(authentication, out fault, "transponder@access");
            if (fault != null)
            {
                return null;
            }
            List<TransponderDto> result = null;
            TpFault tpFault = null;
            // A fault from ExecuteSafeCall takes precedence; only when the safe call returns null
            // does the fault from the licensed-profile lookup, captured in tpFault, become the
            // result.
            fault = ExecuteSafeCall(() =>
                {
                    var transponders = TransponderService.LoadAllTransponder(connection);
                    // Ordering by TransponderId gives the client a stable list regardless of the
                    // order the service returns.
                    result = transponders.Select(Mappings.TransponderMapping.ToTransponderDto).OrderBy(transponder => transponder.TransponderId).ToList();
                    var licensedUser = new List<UserProfileDto>();
                    // The delegate is invoked with a callback that receives s and asks it for
                    // profiles licensed for the application keys; a null answer is replaced by an
                    // empty list, so in that case no transponder is marked licensed.
                    this.TpAuthenticationService(s => licensedUser = s.GetLicensedUserProfiles(out tpFault, authentication, RalnevoDefinitions.RalnevoApplicationKeys.ToList()) ?? new List<UserProfileDto>());
                    // The inner join yields each transponder whose User.Id equals a licensed
                    // profile Id. For users A, B and C with licences for A and C, the transponders
                    // of A and C get IsLicensed set and B's stays unchanged; every transponder
                    // needs a non-null User for the key selector.
                    foreach (
                        var transponder in
                            result.Join(licensedUser, t => t.User.Id, l => l.Id, (transponder, license) => transponder))
                    {
                        transponder.IsLicensed = true;
                    }
                }) ?? tpFault;

            return result;
        }

        /// <summary>
        /// Loads all infotexts available in the database.
        /// </summary>
        public List<InfotextDto> LoadInfotextOverview(TpAuthentication authentication, out TpFault fault, Guid? restrictToUserId, Guid? restrictToDeviceId, bool onlyActive)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "infotext@access");
            if (fault != null)
            {
                return null;
            }
            List<InfotextDto> result = null;
            fault = ExecuteSafeCall(() =>
                {
                    // The first search applies all filters, including the device restriction when
                    // one is given.
                    var infotexts = InfotextService.SearchInfotexts(connection, restrictToUserId, restrictToDeviceId, onlyActive);

                    // Stays empty when no device restriction is given, so the merge below then
                    // adds nothing.
                    var infotextsForAll = new List<IInfotext>();
                    // If a device has to be respected, also search for the ones which are not restricted to a device.
                    if (restrictToDeviceId != null)
                    {
                        // Search for infotexts for all devices, therefore do not restrict anything.
                        infotextsForAll = InfotextService.SearchInfotexts(connection, restrictToUserId, null, onlyActive);
                    }
                    // Both lists are combined by MergeListWith keyed on Id, then sorted so the
                    // infotext valid the longest comes first.
                    result = infotexts
                        .MergeListWith(infotextsForAll, match => match.Id)
                        .Select(Mappings.InfotextMapping.ToInfotextDto)
                        .OrderByDescending(infotext => infotext.ValidUntil)
                        .ToList();
                });
            return result;
        }

        /// <summary>
        /// Loads all time logs available in the database.
        /// </summary>
        public List<DeviceLogDto> LoadDeviceLogs(TpAuthentication authentication, out TpFault fault, int days)
        {
            // Requires the device-log right; days is passed unchanged to the log service to bound
            // the period loaded.
            var connection = Authentication.Evaluate(authentication, out fault, "devicelogs@access");
            if (fault != null)
            {
                return null;
            }
            List<DeviceLogDto> result = null;
            fault = ExecuteSafeCall(() =>
                {
                    // The mapping is applied eagerly with ToList inside the safe call, so a
                    // mapping exception becomes a fault rather than surfacing later to the caller.
                    var logs = DeviceLogService.LoadDeviceLog(connection, days);
                    result = logs.Select(Mappings.DeviceLogMapping.ToDeviceLogDto).ToList();
                });
            return result;
        }

        /// <summary>
        /// Loads all devices available in the database.
        /// </summary>
        public List<DeviceDto> LoadDevices(TpAuthentication authentication, out TpFault fault)
        {
            // Requires device access, unlike LoadDeviceOverview, which only needs the logon right.
            ITellaLinConnection connection = Authentication.Evaluate(authentication, out fault, "device@access");
            if (fault != null)
            {
                return null;
            }
            List<DeviceDto> result = null;
            fault = ExecuteSafeCall(() =>
                {
                    var devices = DeviceManagementService.LoadAllDevices(connection);
                    result = devices.Select(log => Mappings.DeviceMapping.ToDeviceDto(log)).ToList();
                });
            return result;
        }

        /// <summary>
        /// Loads archived tableSets.
        /// </summary>
        public List<ArchiveTableSetDto> LoadArchivedTableSets(TpAuthentication authentication, out TpFault fault, int days, string searchString)
        {
            // Archive table sets are guarded by the time-log access right, not by a device right,
            // even though devices are loaded too.
            ITellaLinConnection connection = Authentication.Evaluate(authentication, out fault, "timelogs@access");
            if (fault != null)
            {
                return null;
            }
            List<ArchiveTableSetDto> result = null;

            // ToDictionary throws on a duplicate or null SerialNr, and that exception ends the
            // whole load inside the safe call, so serial numbers must be unique and present for
            // this method to return data.
            fault = ExecuteSafeCall(() =>
                {
                    //Query distinct devices based on serial numbers
                    Dictionary<string, IDevice> devices = DeviceManagementService.LoadAllDevices(connection).ToDictionary(d => d.SerialNr, d => d);

                    // The configured MaxSearchResults and the search string go to the log service
                    // together with the day range.
                    IEnumerable<IArchiveTableSet> archiveTableSets = DeviceLogService.LoadArchiveTableSets(connection, days, AppSettings.MaxSearchResults, searchString);

                    result =
                        archiveTableSets.Select(log =>
                        {
                            // Stays null when the log has no serial number or no loaded device has
                            // that serial, so the mapping receives a null device in those cases.
                            IDevice device = null;

                            // Guards the lookup because a null key passed to TryGetValue would
                            // throw.
                            if (!string.IsNullOrEmpty(log.SerialNr))
                            {
                                devices.TryGetValue(log.SerialNr, out device);
                            }

                            return Mappings.ArchiveTableSetMapping.ToArchiveTableSetDto(log, device);
                        }).ToList();
                });
            return result;
        }

        /// <summary>
        /// Follows the same device-join logic as LoadArchivedTableSets but takes its filter from a
        /// search DTO instead of a day count and search string.
        /// </summary>
        public List<ArchiveTableSetDto> SearchArchivedTableSets(TpAuthentication authentication, out TpFault fault, ArchiveTableSetSearchDto searchDto)
        {
            ITellaLinConnection connection = Authentication.Evaluate(authentication, out fault, "timelogs@access");
            if (fault != null)
            {
                return null;
            }
            List<ArchiveTableSetDto> result = null;

            fault = ExecuteSafeCall(() =>
            {
                //Query distinct devices based on serial numbers
                Dictionary<string, IDevice> devices = DeviceManagementService.LoadAllDevices(connection).ToDictionary(d => d.SerialNr, d => d);

                // The DTO is converted to the business search object before querying; a conversion
                // failure is caught by the surrounding safe call like any other error.
                IArchiveTableSetSearch searchStub = searchDto.ToArchiveTableSetSearch();
                IEnumerable<IArchiveTableSet> archiveTableSets = DeviceLogService.SearchArchivedTableSets(connection, searchStub);

                result =
                    archiveTableSets.Select(log =>
                    {
                        IDevice device = null;

                        // As above, an empty or missing serial number leaves the device null
                        // instead of attempting a lookup.
                        if (!string.IsNullOrEmpty(log.SerialNr))
                        {
                            devices.TryGetValue(log.SerialNr, out device);
                        }

                        return Mappings.ArchiveTableSetMapping.ToArchiveTableSetDto(log, device);
                    }).ToList();
            });
            return result;
        }

        /// <summary>
        /// Loads only the configuration part of the devics. This is used by the [Third Generation Client].
        /// </summary>
        public List<DeviceDto> LoadDeviceOverview(TpAuthentication authentication, out TpFault fault)
        {
            var connection = Authentication.Evaluate(authentication, out fault, "core@logon");
            // Note: This is not the access/manage rule o.O!
            if (fault != null)
            {
                return null;
            }
            // Only the logon right is evaluated here, so any authenticated user can read this
            // overview.
            List<DeviceDto> result = null;
            fault = ExecuteSafeCall(() =>
                {
                    var devices = DeviceManagementService.LoadAllDevices(connection);
                    result = devices.Select(log => log.ToDeviceDto()).ToList();
                });
            return result;
        }

        /// <summary>
        /// Trys to find a device at the given IP and if found save it in the Database.
        /// </summary>
        public DeviceDto AddDeviceManually(TpAuthentication authentication, out TpFault fault, DeviceDto deviceToAdd)
        {
            // Adding a device needs the device management right.
            var connection = Authentication.Evaluate(authentication, out fault, "device@manage");
            if (fault != null)
            {
                return null;
            }
            DeviceDto result = null;
            fault = ExecuteSafeCall(() =>
                {
                    // The DTO is converted to a device entity and handed to the management
                    // service, which returns the device it stored; that returned device, not the
                    // input, is mapped back.
                    var device = DeviceManagementService.AddDeviceManually(connection, deviceToAdd.ToDevice());
                    result = device.ToDeviceDto();
                });
            return result;
        }

        /// <summary>
        /// Broadcasts all devices in your Subnet and saves them in the Database.
        /// </summary>
        public DeviceDto AddDeviceAutomatically(TpAuthentication authentication, out TpFault fault, bool dontSaveDevice = false)
        {
            // Same management right as the manual add.
            var connection = Authentication.Evaluate(authentication, out fault, "device@manage");
            if (fault != null)
            {
                return null;
            }
            DeviceDto result = null;
            fault = ExecuteSafeCall(() =>
                {
                    // The configured DevicePort is passed for discovery; dontSaveDevice is
                    // forwarded so the caller can look up a device without storing it.
                    var device = DeviceManagementService.AddDeviceAutomatically(connection, AppSettings.DevicePort, dontSaveDevice);
                    result = device.ToDeviceDto();
                });
            return result;
        }

        /// <summary>
        /// Deletes all devices marked to delete in the Database.
        /// </summary>
        public void DeleteDevices(TpAuthentication authentication, out TpFault fault, IEnumerable<Guid> deviceIds)
        {
            // Deletion returns nothing; the caller learns of failure only through the out fault.
            var connection = Authentication.Evaluate(authentication, out fault, "device@manage");
            if (fault != null)
            {
                return;
            }
            // The id sequence is passed through unchanged, so any filtering or validation of ids
            // is up to the management service.
            fault = ExecuteSafeCall(() => DeviceManagementService.DeleteDevices(connection, deviceIds));
        }

        /// <summary>
        /// Creates a new transponder.
        /// </summary>
        public TransponderDto CreateTransponder(TpAuthentication authentication, out TpFault fault)
        {
            // Creating a transponder needs the transponder management right.
            var connection = Authentication.Evaluate(authentication, out fault, "transponder@manage");
            if (fault != null)
            {
                return null;
            }
            TransponderDto result = null;
            fault = ExecuteSafeCall(() =>
                {
                    var transponder = TransponderService.CreateTransponder(connection);
                    result = transponder.ToTransponderDto();
                });
            return result;
        }

        /// <summary>
        /// Loads a transponder using a PK.
        /// </summary>
        public TransponderDto LoadTransponder(TpAuthentication authentication, out TpFault fault, Guid transponderId)
        {
            // Loading a single transponder is guarded by the manage right, not by the access right
            // used for the overview.
            var connection = Authentication.Evaluate(authentication, out fault, "transponder@manage");
            if (fault != null)
            {
                return null;
            }
            TransponderDto result = null;
            fault = ExecuteSafeCall(() =>
                {
                    var transponder = TransponderService.LoadTransponder(connection, transponderId);
                    result = transponder.ToTransponderDto();
                });
            return result;
        }

        /// <summary>
        /// Loads a transponder using a user Id.
        /// </summary>
        public TransponderDto LoadTransponderForUser(TpAuthentication authentication, out TpFault fault, Guid userId)
        {
            // Also guarded by the manage right, matching the other single-transponder operations.
            var connection = Authentication.Evaluate(authentication, out fault, "transponder@manage");
            if (fault != null)
            {
                return null;
            }
            TransponderDto result = null;
            fault = ExecuteSafeCall(() =>
            {
                var search = new TransponderSearchStub { UserId = userId };
                // The search may match several transponders; only the first is used, and none
                // yields null.
                var transponder = TransponderService.SearchForTransponder(connection, search).FirstOrDefault();
                // The null-conditional call keeps a user without a transponder from throwing, so
                // the result is simply null with no fault.
                result = transponder?.ToTransponderDto();
            });
            return result;
        }

        /// <summary>
        /// Saves a transponder.
        /// </summary>
        public void SaveTransponder(TpAuthentication authentication, out TpFault fault, TransponderDto transponderDto)
        {
            // Saving requires the manage right.
            var connection = Authentication.Evaluate(authentication, out fault, "transponder@manage");
            if (fault != null)
            {
                return;
            }
            fault = ExecuteSafeCall(() =>
                {
                    // The single DTO is wrapped in a one-element array because the service saves a
                    // collection.
                    var transponder = transponderDto.ToTransponder();
                    TransponderService.SaveTransponder(connection, new[] { transponder });
                });
        }

        /// <summary>
        /// Saves a list of transponder.
        /// </summary>
        public void SaveTransponderList(TpAuthentication authentication, out TpFault fault, List<TransponderDto> transponderList)
        {
            // Same right as saving a single transponder.
            var connection = Authentication.Evaluate(authentication, out fault, "transponder@manage");
            if (fault != null)
            {
                return;
            }
            fault = ExecuteSafeCall(() =>
            {
                // Every DTO is converted before anything is saved, so a conversion error prevents
                // the whole save.
                List<ITransponder> transponders = transponderList.Select(t => t.ToTransponder()).ToList();
                TransponderService.SaveTransponder(connection, transponders);
            });
        }

        /// <summary>
        /// Deletes transponder.
        /// </summary>
        public void DeleteTransponder(TpAuthentication authentication, out TpFault fault, IEnumerable<Guid> transponderIds)
        {
            // Transponders are removed through the service by id; nothing is returned to the
            // caller.
            var connection = Authentication.Evaluate(authentication, out fault, "transponder@manage");
            if (fault != null)
            {
                return;
            }
            fault = ExecuteSafeCall(() => TransponderService.DeleteTransponder(connection, transponderIds));
        }

        /// <summary>
        /// Imports transponders by logon name in their relation. All transponders with a known logon, but unknown transponderId will be deleted.
        /// </summary>
        public void ImportTransponder(TpAuthentication authentication, out TpFault fault, List<TransponderDto> transponderList)
        {
            // Import has its own right, separate from transponder management.
            var connection = Authentication.Evaluate(authentication, out fault, "transponder@import");
            if (fault != null)
            {
                return;
            }
            fault = ExecuteSafeCall(() =>
            {
                // The stored transponders are loaded once and reused for all three join steps
                // below.
                List<ITransponder> transponders = TransponderService.LoadAllTransponder(connection).ToList();
                foreach (var item in transponderList)
                {
                    // Mutates the caller's DTOs: logon names become lower case and null becomes
                    // empty, before being compared with stored names by exact string equality in
                    // the joins.
                    item.User.LogonName = item.User.LogonName?.ToLowerInvariant() ?? string.Empty;
                }
                // imported entries without transponder id
                var noTransponderId = transponderList.Where(t => string.IsNullOrWhiteSpace(t.TransponderId)).ToList();
                // get delete list
                var deleteIds = transponders.Join(noTransponderId, e => e.User.LogonName, d => d.User.LogonName, (e, d) => e.Id).ToList();
                // Deletion runs before the save below; if the save then fails, the deletions have
                // already been issued.
                TransponderService.DeleteTransponder(connection, deleteIds);
                var transponderId = transponderList.Where(t => !string.IsNullOrWhiteSpace(t.TransponderId)).ToList();
                // Stored transponders whose logon name matches an import row carrying an id take
                // that id. Example: stored rows anna and ben, import rows anna with no id, ben
                // with X9, carl with Y7; anna's stored transponder is deleted above, and ben's
                // gets X9 here.
                var updateTransponder = transponders.Join(transponderId, e => e.User.LogonName, u => u.User.LogonName, (e, u) =>
                {
                    e.TransponderId = u.TransponderId;
                    return e;
                }).ToList();
                // Import rows that have an id but no stored match become new transponders; in the
                // example only carl with Y7 is left after removing anna's row and ben's matched
                // row.
                var newTransponder = transponderList.Except(noTransponderId)
                    .Except(transponders.Join(transponderId, e => e.User.LogonName, u => u.User.LogonName, (e, u) => u))
                    .Select(t => t.ToTransponder()).ToList();
                // Updated and new transponders are saved in a single call.
                TransponderService.SaveTransponder(connection, updateTransponder.Concat(newTransponder));
            });
        }

        /// <summary>
        /// Creates a new Infotext.
        /// </summary>
        public InfotextDto CreateInfotext(TpAuthentication authentication, out TpFault fault, Guid? userId, Guid? deviceId)
        {
            // A new infotext may be tied to a user, a device, both, or neither, depending on which
            // ids are null.
            var connection = Authentication.Evaluate(authentication, out fault, "infotext@manage");
            if (fault != null)
            {
                return null;
            }
            InfotextDto result = null;
            fault = ExecuteSafeCall(() =>
                {
                    // The service creates the entity, and it is mapped back to a DTO.
                    var infotext = InfotextService.CreateInfotext(connection, userId, deviceId);
                    result = infotext.ToInfotextDto();
                });
            return result;
        }

        /// <summary>
        /// Loads a Infotext using a PK.
        /// </summary>
        public InfotextDto LoadInfotext(TpAuthentication authentication, out TpFault fault, Guid infotextId)
        {
            // Loading by id is guarded by the manage right, not by the access right used for the
            // overview.
            var connection = Authentication.Evaluate(authentication, out fault, "infotext@manage");
            if (fault != null)
            {
                return null;
            }
            InfotextDto result = null;
            fault = ExecuteSafeCall(() =>
                {
                    var infotext = InfotextService.LoadInfotext(connection, infotextId);
                    result = infotext.ToInfotextDto();
                });
            return result;
        }

        /// <summary>
        /// Saves a Infotext.
        /// </summary>
        public void SaveInfotext(TpAuthentication authentication, out TpFault fault, InfotextDto infotextDto)
        {
            // Saving needs the same manage right as create and load.
            var connection = Authentication.Evaluate(authentication, out fault, "infotext@manage");
            if (fault != null)
            {
                return;
            }
            fault = ExecuteSafeCall(() =>
                {
                    // The DTO is converted inside the safe call, so a conversion error becomes a
                    // fault.
                    var infotext = infotextDto.ToInfotext();
                    InfotextService.SaveInfotext(connection, infotext);
                });
        }

        /// <summary>
        /// Saves a list of infotext.
        /// </summary>
        public void SaveInfotextList(TpAuthentication authentication, out TpFault fault, List<InfotextDto> infotexts)
        {
            // The list is guarded by the same manage right as a single save.
            var connection = Authentication.Evaluate(authentication, out fault, "infotext@manage");
            if (fault != null)
            {
                return;
            }
            fault = ExecuteSafeCall(() =>
            {
                // Each infotext is converted and saved on its own, so an exception partway through
                // leaves the earlier ones saved and skips the rest.
                foreach (var item in infotexts)
                {
                    var infotext = item.ToInfotext();
                    InfotextService.SaveInfotext(connection, infotext);
                }
            });
        }

        /// <summary>
        /// Deletes a Infotext.
        /// </summary>
        public void DeleteInfotexts(TpAuthentication authentication, out TpFault fault, IEnumerable<Guid> infotextIds)
        {
            // Deletion is delegated by id with no result beyond the out fault.
            var connection = Authentication.Evaluate(authentication, out fault, "infotext@manage");
            if (fault != null)
            {
                return;
            }
            fault = ExecuteSafeCall(() => InfotextService.DeleteInfotexts(connection, infotextIds));
        }

        /// <summary>
        /// Requests an upload of all active and semi-automatic devices and returns all devices.
        /// </summary>
        public List<DeviceDto> UpdateAllPzeMaster(TpAuthentication authentication, out TpFault fault)
        {
            // Uploading requires the device update right.
            var connection = Authentication.Evaluate(authentication, out fault, "device@update");
            if (fault != null)
            {
                return null;
            }
            List<DeviceDto> result = null;
            fault = ExecuteSafeCall(() =>
                {
                    // Only Active and SemiAutomatic IP devices receive the UploadAll request; the
                    // upload itself is not performed here.
                    DeviceManagementService.SetServiceRequest(connection, ServiceRequest.UploadAll, new[] { IpConnectionType.Active, IpConnectionType.SemiAutomatic });
                    // Devices are loaded after the request is set, so the returned DTOs reflect
                    // the new service request state.
                    IEnumerable<IDevice> devices = DeviceManagementService.LoadAllDevices(connection);
                    result = devices.Select(log => log.ToDeviceDto()).ToList();
                });
            return result;
        }

        /// <summary>
        /// Trys to upload one PZE master.
        /// </summary>
        public DeviceDto UpdatePzeMaster(TpAuthentication authentication, out TpFault fault, string serialNr)
        {
            // Same update right as uploading all devices.
            var connection = Authentication.Evaluate(authentication, out fault, "device@update");
            if (fault != null)
            {
                return null;
            }
            IEnumerable<IDevice> uploadedDevice = null;
            fault = ExecuteSafeCall(() =>
            {
                // The device is looked up by serial number.
                var existingDevice = DeviceManagementService.LoadDeviceBySerialNr(connection, serialNr);
                if (existingDevice == null)
                {
                    // An unknown serial raises an exception that ExecuteSafeCall turns into the
                    // returned fault, leaving the result null.
                    throw new DeviceNotFoundException(serialNr);
                }
                // Active or SemiAutomatic IP devices get a queued UploadAll request; every other
                // device, including IP devices using other connection types, is uploaded right
                // away through DeviceUploadService.
                if (existingDevice.Connection == ConnectionType.IP && (existingDevice.IpConnectionType == IpConnectionType.Active ||
                                                                       existingDevice.IpConnectionType == IpConnectionType.SemiAutomatic))
                {
                    uploadedDevice = DeviceManagementService.SetServiceRequest(connection, new[] { existingDevice.Id }, ServiceRequest.UploadAll);
                }
                else
                {
                    // The direct upload needs the caller's customer token and returns the updated
                    // device, which is wrapped in an array so both branches produce a sequence.
                    var device = DeviceUploadService.UpdateDevice(connection, authentication.CustomerToken, existingDevice.Id);
                    uploadedDevice = new[] { device };
                }
            });
            // On a fault uploadedDevice is still null and the null-conditional yields null;
            // otherwise the first device is mapped.
            return uploadedDevice?.FirstOrDefault().ToDeviceDto();
        }

        /// <summary>
        /// Loads settings of the ralnevo configuration component from database.
        /// </summary>
        public RalnevoSettingsDto LoadRalnevoSettings(TpAuthentication authentication, out TpFault fault)
        {
            // Reading settings needs the access right, while saving checks a different, manage
            // right.
            var connection = Authentication.Evaluate(authentication, out fault, "ralnevo@access");
            if (fault != null)
            {
                return null;
            }
            RalnevoSettingsDto result = null;
            fault = ExecuteSafeCall(() =>
                {
                    var ralnevoSettings = ConfigurationService.LoadRalnevoSettings(connection);
                    // The stored settings are mapped first, and the separately stored values below
                    // are then written onto that DTO.
                    result = ralnevoSettings.ToRalnevoSettingsDto();

                    result.KarenzzeitBeiAnmeldung = ConfigurationService.GetKarenzzeitBeiAnmeldung(connection);
                    result.KarenzzeitBeiAbmeldung = ConfigurationService.GetKarenzzeitBeiAbmeldung(connection);
                    
                    string specificMail;
                    // The specific mail address comes back through an out parameter and is copied
                    // next to the sending flag.
                    result.InfoMailSending = ConfigurationService.GetInfoMailSending(connection, out specificMail);
                    result.SpecificMailAddressForInfoMail = specificMail;

                    // The returned tuple carries the project id as Item1 and the task id as Item2;
                    // when it is null, both DTO fields keep the values the mapping gave them.
                    var sickTemperatureTransferData = ConfigurationService.GetSickTemperatureTask(connection);
                    if (sickTemperatureTransferData != null)
                    {
                        result.SickTemperatureProjectId = sickTemperatureTransferData.Item1;
                        result.SickTemperatureTaskId = sickTemperatureTransferData.Item2;
                    }
                });
            return result;
        }

        /// <summary>
        /// Saves the settings of the ralnevo configuration component to the database.
        /// </summary>
        public TpFault SaveRalnevoSettings(TpAuthentication authentication, RalnevoSettingsDto settingsDto)
        {
            // Unlike most operations, this one returns the fault directly instead of through an
            // out parameter.
            TpFault fault;
            // Saving is guarded by the settings manage right, not by the right that
            // LoadRalnevoSettings checks.
            var connection = Authentication.Evaluate(authentication, out fault, "dfsettings@manage");
            if (fault != null)
            {
                return fault;
            }
            // The settings are written in several separate service calls; nothing here rolls back
            // earlier writes if a later one throws.
            fault = ExecuteSafeCall(() =>
            {
                var ralnevoSettings = settingsDto.ToRalnevoSettings();
                ConfigurationService.SaveRalnevoSettings(connection, ralnevoSettings);

                ConfigurationService.SaveKarenzzeitBeiAnmeldung(connection, settingsDto.KarenzzeitBeiAnmeldung);
                ConfigurationService.SaveKarenzzeitBeiAbmeldung(connection, settingsDto.KarenzzeitBeiAbmeldung);

                ConfigurationService.SaveInfoMailSending(connection, settingsDto.InfoMailSending, settingsDto.SpecificMailAddressForInfoMail);

                // The project id and task id are written as one pair, mirroring the tuple read in
                // LoadRalnevoSettings.
                ConfigurationService.SaveSickTemperatureTask(connection, settingsDto.SickTemperatureProjectId, settingsDto.SickTemperatureTaskId);
            });
            return fault;
        }

        /// <summary>
        /// Polls all ip devices with legacy polling and saves all unknown logs.
        /// </summary>
        public TpFault PollAndIntegrateDeviceData(TpAuthentication authentication)
        {
            TpFault fault;
            // Polling and integration only require the device access right.
            var connection = Authentication.Evaluate(authentication, out fault, "device@access");
            if (fault != null)
            {
                return fault;
            }
            fault = ExecuteSafeCall(() =>
            {
                // Only devices configured for legacy polling are polled.
                var searchDevicesStud = new DeviceSearchStub
                {
                    IpConnectionType = IpConnectionType.LegacyPolling,
                };
                var devices = DeviceManagementService.SearchDevices(connection, searchDevicesStud).ToList();
                // Having no such device is reported as a fault through the thrown exception, and
                // nothing is archived.
                if (!devices.Any())
                {
                    throw new NoDeviceFoundException();
                }
                // Collects the parsed records from every device that polled successfully.
                var records = new List<IPzeTableSet>();
                // Only devices whose poll finished without an exception are kept, so only they get
                // an alive ping at the end.
                var polledDevices = new List<IDevice>();
                // Holds only the most recent poll exception; earlier ones are logged but not
                // rethrown.
                Exception exceptionOccurred = null;
                foreach (var device in devices)
                {
                    try
                    {
                        //Newer FW types return an invalid null date instead of no records, set them not to null so they will be ignored at the next step
                        bool acceptSendRequest;
                        // Each raw record is parsed, and parses that return null are dropped; the
                        // acceptSendRequest out value is overwritten for every record.
                        var deviceRecords =
                            DeviceUploadService.PollTimeRecordingRecords(connection, device.Id)
                                .Select(r => PzeQueryParser.ParseTableSetRequest(r, out acceptSendRequest))
                                .Where(r => r != null).ToList();
                        // Records are added only after the whole device's list parsed, so a
                        // failing device contributes none of its records.
                        records.AddRange(deviceRecords);
                        polledDevices.Add(device);
                    }
                    catch (Exception exc)
                    {
                        // Logging and continuing lets the remaining devices still be polled.
                        IoC.TechLogService.LogException(GetType(), exc);
                        exceptionOccurred = exc;
                    }
                }
                // Archive records
                TimeTrackingService.ArchiveLogs(connection, records);

                // A poll error ends the run here, so evaluation, message sending and alive pings
                // are skipped for every device.
                if(exceptionOccurred != null)
                { throw exceptionOccurred; }
                // Load unprocessed records
                var uprocessedRecords = new List<LoggingMessage>();
                // Collects the temperature messages, which are sent separately from the work-time
                // messages.
                var tempMessages = new List<LoggingMessage>();
                // Loads all unprocessed archive entries, not just those polled in this run,
                // ordered by LoggedTime so the next-record search below sees them chronologically.
                records = TimeTrackingService.LoadUnprocessedArchiveLogs(connection).OrderBy(r => r.LoggedTime).ToList();

                // Each record is evaluated on its own; an exception on one is logged and the loop
                // moves on.
                foreach (var record in records)
                {
                    if (record != null)
                    {
                        var transponder = record.TransponderId;
                        // Finds the next Start or End record of the same transponder after the
                        // current one. Example: a transponder with Start at 08:00, Temperature at
                        // 08:05 and End at 16:00 gives the Start record the End at 16:00 as its
                        // next record, while the End record gets null.
                        var nextRecord = records
                            .SkipWhile(e => e != record)
                            .FirstOrDefault(e => e.TransponderId == transponder && e != record &&
                                                 (e.Usage == TimeEntryUsage.Start || e.Usage == TimeEntryUsage.End));
                        try
                        {
                            LoggingMessage message = null;
                            // The switch has no default branch, so records with any other usage
                            // are neither evaluated nor reported.
                            switch (record.Usage)
                            {
                                case TimeEntryUsage.Start:
                                case TimeEntryUsage.End:
                                    // Work-time evaluation gets the paired next record; any
                                    // message it produces is queued for sending.
                                    TimeTrackingService.EvaluateWorktimeLogging(connection, authentication.CustomerToken, record, nextRecord, out message);
                                    if (message != null)
                                    {
                                        uprocessedRecords.Add(message);
                                    }
                                    break;
                                case TimeEntryUsage.Entrance:
                                    // Entrance evaluation may set a message, but it is not
                                    // collected or sent.
                                    TimeTrackingService.EvaluateEntranceLogging(connection, authentication.CustomerToken, record, out message);
                                    break;
                                case TimeEntryUsage.Temperature:
                                    // Temperature messages go to a separate list because they are
                                    // sent under a different usage.
                                    TimeTrackingService.EvaluateTemperatureLogging(connection, authentication.CustomerToken, record, out message);
                                    if (message != null)
                                    {
                                        tempMessages.Add(message);
                                    }
                                    break;
                                    
                            }
                        }
                        catch (Exception exc)
                        {
                            // One failing record does not stop the others from being evaluated.
                            IoC.TechLogService.LogException(GetType(), exc);
                        }
                    }
                }

                // All work-time messages, from Start and End records alike, are sent under the
                // Start usage.
                TimeTrackingService.SendLoggingMessages(connection, authentication.CustomerToken, TimeEntryUsage.Start,
                    uprocessedRecords);
                // Temperature messages are sent in their own call after the work-time messages.
                TimeTrackingService.SendLoggingMessages(connection, authentication.CustomerToken, TimeEntryUsage.Temperature,
                    tempMessages);

                // Alive pings go only to devices polled without error; a failing ping is logged
                // and does not affect the others.
                foreach (var device in polledDevices)
                {
                    try
                    {
                        DeviceManagementService.UpdateAlivePing(connection, device.SerialNr);
                    }
                    catch (Exception exc)
                    {
                        IoC.TechLogService.LogException(GetType(), exc);
                    }
                }
            });
            return fault;
        }
        #endregion

        /// <summary>
        /// Routes every exception from the action to TechLogService with this type and returns the
        /// TpFault from ServiceHelper, which callers treat as success when null.
        /// </summary>
        protected TpFault ExecuteSafeCall(Action action)
        {
            return ServiceHelper.ExecuteSafeCall(exc => TechLogService.LogException(GetType(), exc), action);
        }
    }
}
