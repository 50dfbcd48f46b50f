/*
 * Registers the module's services, storages, database update steps and service client factories in
 * the shared IoC kernel, and exposes a few of them as static properties. InitServiceBindings must
 * run once before any property getter or any other resolution through IoC.Kernel, because the
 * getters only ask the kernel and hold no state of their own. Most bindings are singletons, so
 * each getter returns the same instance on every call. Upload and device communication objects are
 * transient and are built anew on each request. Some bindings are conditional, so the same
 * requested type can resolve differently depending on the consumer.
 */
using System;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Registry;
using TellaLin.Ralnevo.BusinessLayer.Interfaces;
using TellaLin.Ralnevo.BusinessLayer.ServiceImplementation;
using TellaLin.Ralnevo.DataAccessLayer;
using TellaLin.Ralnevo.DataAccessLayer.Database;
using TellaLin.Ralnevo.DataAccessLayer.Device;
using TellaLin.Ralnevo.DataAccessLayer.Updates;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Module.Infrastructure.DatabaseProvider;
using TellaLin.Module.Infrastructure.UpdateService;

namespace TellaLin.Ralnevo.BusinessLayer
{
    using System;
    using PrilaVia.Utils.IoC;
    using PrilaVia.Utils.Registry;
    using TellaLin.Core.Wcf.Client;
    using TellaLin.Core.Wcf.Client.SummaryService;
    using DataAccessLayer;
    using DataAccessLayer.Database;
    using DataAccessLayer.Device;
    using DataAccessLayer.Updates;
    using Mappings;
    using TellaLin.Ralnevo.DataAccessLayer.Mappings;
    using Module.Infrastructure.Configuration;

    public static class ServiceLocator
    {
        /// <summary>
        /// Registers every binding and initializes the mappings. Calling it a second time would add
        /// duplicate bindings for the same types.
        /// </summary>
        public static void InitServiceBindings()
        {
            // This registry binding applies only when an AppSettings instance is built, so that
            // class reads the RalnevoSection while other IRegistry consumers are not affected by
            // it.
            IoC.Kernel
               .Bind<IRegistry>()
               .To<AppSettings.RalnevoSection>()
               .WhenInjectedInto<AppSettings>();

            // AppSettings is a singleton, so the RalnevoSection above is injected once and shared
            // for the process lifetime.
            IoC.Kernel
               .Bind<AppSettings>()
               .ToSelf()
               .InSingletonScope();

            IoC.Kernel
               .Bind<ITimeTrackingService>()
               .To<ServiceImplementation.TimeTrackingService>()
               .InSingletonScope();

            // PzeQueryParser can be resolved by its concrete type, which the PzeQueryParser
            // property uses, as well as through the IPzeQueryParser binding further down.
            IoC.Kernel
               .Bind<PzeQueryParser>()
               .ToSelf()
               .InSingletonScope();

            IoC.Kernel
               .Bind<IDeviceManagementService>()
               .To<DeviceManagementService>()
               .InSingletonScope();

            IoC.Kernel
               .Bind<ITransponderService>()
               .To<TransponderService>()
               .InSingletonScope();

            IoC.Kernel
               .Bind<IInfotextService>()
               .To<InfotextService>()
               .InSingletonScope();

            IoC.Kernel
               .Bind<IDeviceLogService>()
               .To<DeviceLogService>()
               .InSingletonScope();

            IoC.Kernel
               .Bind<IRalnevoConfigurationService>()
               .To<RalnevoConfigurationService>()
               .InSingletonScope();

            IoC.Kernel
               .Bind<ITimeRounder>()
               .To<TimeRounder>()
               .InSingletonScope();

            IoC.Kernel
               .Bind<IPzeQueryParser>()
               .To<PzeQueryParser>()
               .InSingletonScope();

            // The database setup and update steps are bound to themselves so
            // TechModuleInformation.GetUpdateServices can fetch them by concrete type.
            IoC.Kernel
               .Bind<InitialDatabaseSetup>()
               .ToSelf()
               .InSingletonScope();

            IoC.Kernel
               .Bind<RalnevoUpdate150>()
               .ToSelf()
               .InSingletonScope();

            IoC.Kernel
               .Bind<RalnevoUpdate160>()
               .ToSelf()
               .InSingletonScope();

            IoC.Kernel
               .Bind<RalnevoUpdate180>()
               .ToSelf()
               .InSingletonScope();

            IoC.Kernel
               .Bind<RalnevoDatabaseProvider>()
               .ToSelf()
               .InSingletonScope();

            IoC.Kernel
               .Bind<IPzeTableSetArchiveStorage>()
               .To<PzeTableSetArchiveStorage>()
               .InSingletonScope();

            IoC.Kernel
               .Bind<ITransponderStorage>()
               .To<TransponderStorage>()
               .InSingletonScope();

            IoC.Kernel
               .Bind<IInfotextStorage>()
               .To<InfotextStorage>()
               .InSingletonScope();

            IoC.Kernel
               .Bind<IDeviceManager>()
               .To<DeviceManager>()
               .InSingletonScope();

            IoC.Kernel
               .Bind<IDeviceLogStorage>()
               .To<DeviceLogStorage>()
               .InSingletonScope();

           IoC.Kernel
               .Bind<IRalnevoConfiguration>()
               .To<RalnevoConfiguration>()
               .InSingletonScope();

            #region WcfClient

            // The kernel hands out a constant factory rather than a client instance; each call of
            // the factory resolves a fresh AuthenticationServiceDelegate from the kernel at that
            // moment.
            IoC.Kernel
               .Bind<Func<AuthenticationServiceDelegate>>()
               .ToConstant<Func<AuthenticationServiceDelegate>>(() => IoC.Kernel.Get<AuthenticationServiceDelegate>());

            //DeviceUploadService specific bound clients
            IoC.Kernel
               .Bind<Func<ProjectServiceDelegate>>()
               .ToConstant<Func<ProjectServiceDelegate>>(() => IoC.Kernel.Get<ProjectServiceDelegate>())
               .WhenInjectedInto<IDeviceUploadService>();

            IoC.Kernel
               .Bind<Func<ReportingServiceDelegate>>()
               .ToConstant<Func<ReportingServiceDelegate>>(() => IoC.Kernel.Get<ReportingServiceDelegate>())
               .WhenInjectedInto<IDeviceUploadService>();

            IoC.Kernel
               .Bind<Func<UserProfileServiceDelegate>>()
               .ToConstant<Func<UserProfileServiceDelegate>>(() => IoC.Kernel.Get<UserProfileServiceDelegate>())
               .WhenInjectedInto<IDeviceUploadService>();
               
            //TimeTrackingService specific bound clients
            IoC.Kernel
                .Bind<Func<ProjectServiceDelegate>>()
                .ToConstant<Func<ProjectServiceDelegate>>(() => IoC.Kernel.Get<ProjectServiceDelegate>())
                .WhenInjectedInto<ITimeTrackingService>();

            IoC.Kernel
                .Bind<Func<TimeEntryServiceDelegate>>()
                .ToConstant<Func<TimeEntryServiceDelegate>>(() => IoC.Kernel.Get<TimeEntryServiceDelegate>())
                .WhenInjectedInto<ITimeTrackingService>();

            IoC.Kernel
                .Bind<Func<CustomerServiceDelegate>>()
                .ToConstant<Func<CustomerServiceDelegate>>(() => IoC.Kernel.Get<CustomerServiceDelegate>())
                .WhenInjectedInto<ITimeTrackingService>();

            IoC.Kernel
                .Bind<Func<MailingServiceDelegate>>()
                .ToConstant<Func<MailingServiceDelegate>>(() => IoC.Kernel.Get<MailingServiceDelegate>())
                .WhenInjectedInto<ITimeTrackingService>();

            IoC.Kernel
                .Bind<Func<UserGroupServiceDelegate>>()
                .ToConstant<Func<UserGroupServiceDelegate>>(() => IoC.Kernel.Get<UserGroupServiceDelegate>())
                .WhenInjectedInto<ITimeTrackingService>();

            // AppSettingDao registers its own bindings at this point, after the client factories
            // and before the upload service that depends on them.
            AppSettingDao.InitBindings();

            // A transient binding: every resolution, including every read of the
            // DeviceUploadService property, builds a new DeviceUploadService with new factory
            // injections.
            IoC.Kernel
               .Bind<IDeviceUploadService>()
               .To<DeviceUploadService>()
               .InTransientScope();

            IoC.Kernel
               .Bind<IDeviceCommunicator>()
               .To<DeviceCommunicator>()
               .InTransientScope();

            #endregion //WcfClient

            // TechnicalAccounts registers its bindings here; AuthentificationHelper and
            // TechModuleInformation resolve ITechnicalAccounts from the kernel at call time.
            TechnicalAccounts.InitBindings();

            IoC.Kernel
               .Bind<ISummaryService>()
               .To<SummaryServiceClient>()
               .InSingletonScope();

            // The mapping initializers run after all bindings are in place, so the method finishes
            // with both the bindings and the mappings set up.
            DeviceLogMapping.Init();
            RalnevoSettingsMapping.Init();
            TellaLin.Core.Services.AuthenticationService.Mappings.UserProfileMapping.Init();
        }

        #region Singleton Services
        #region Interfaces

        /// <summary>
        /// Gets access to device management business functions
        /// </summary>
        public static IDeviceManagementService DeviceManagementService
        {
            // Resolves on each access; because the binding is a singleton, the same instance comes
            // back every time.
            get { return IoC.Kernel.Get<IDeviceManagementService>(); }
        }

        /// <summary>
        /// Gets access to time tracking business functions
        /// </summary>
        public static ITimeTrackingService TimeTrackingService
        {
            get { return IoC.Kernel.Get<ITimeTrackingService>(); }
        }

        public static PzeQueryParser PzeQueryParser
        {
            get { return IoC.Kernel.Get<PzeQueryParser>(); }
        }

        public static IDeviceUploadService DeviceUploadService
        {
            // Unlike the other properties, this one returns a new instance on each read because
            // the binding is transient, so callers should keep the returned object if they need it
            // again.
            get { return IoC.Kernel.Get<IDeviceUploadService>(); }
        }

        #endregion //Interfaces
        #endregion //Singleton Services
    }
}
