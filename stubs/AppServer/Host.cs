// Stands in for the TellaLin application server: the host's part. It binds what the host gives its modules,
// finds the modules through their MEF exports, brings the mandants' databases up to date and opens the
// Ralnevo service through its service host factory; for the Ralnevo terminals it makes the calls that the
// module hands its host (initialisation, active-mode listener, timed uploads, bookings over HTTP).
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Globalization;
using System.Linq;
using System.Net;
using System.ServiceModel;
using System.Threading;
using Ninject;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;
using PrilaVia.Utils.Registry;
using AppServer.CoreServices;
using TellaLin.Common.DataAccess;
using TellaLin.Core.Services.AuthenticationService;
using TellaLin.Core.Wcf.Client;
using TellaLin.Module.Infrastructure.Configuration;
using TellaLin.Dao;
using TellaLin.Module.Infrastructure.UpdateService;
using TellaLin.Ralnevo;
using TellaLin.Ralnevo.BusinessLayer;
using TellaLin.Ralnevo.BusinessLayer.Entities;
using TellaLin.Ralnevo.BusinessLayer.Interfaces;
using TellaLin.Ralnevo.DataAccessLayer;
using TellaLin.Ralnevo.DataAccessLayer.Database;
using TellaLin.Ralnevo.Enums;
using TellaLin.Ralnevo.Mappings;

namespace AppServer
{
    public static class Host
    {
        private class ServiceFactory : RalnevoServiceFactory
        {
            public ServiceHost Create(Uri address) => CreateServiceHost(typeof(RalneVoService), new[] { address });
        }

        /// <summary>The path to which the terminals send their bookings (the GET of the booking's fields).</summary>
        public const string BookingPath = "/RalnevoBooking";

        private static readonly IRegistry Settings = new RegistryBase(Environment.SpecialFolder.CommonApplicationData, @"TellaLin\TellaLin.ini", "ApplicationServer", false);
        private static List<ITechModuleInformation> modules;

        public static IEnumerable<IMandantenConfiguration> Mandants => IoC.Kernel.Get<IMandantenConfigHandler>().GetAllMandantenConfigs();

        /// <summary>Binds and updates once; opens a new service host on the port (the setting Port, else 8733).</summary>
        public static ServiceHost Start(int? port = null)
        {
            if (modules == null)
            {
                Bind();
                foreach (var mandant in Mandants)
                    UpdateDatabase(mandant.ConnectionString);
            }
            // Mono's service host leaves an ambient transaction on the thread that opens it, which would hold
            // back the caller's database writes: it is opened on a thread of its own.
            ServiceHost host = null;
            Exception error = null;
            var opener = new Thread(() =>
            {
                try
                {
                    host = new ServiceFactory().Create(new Uri($"http://127.0.0.1:{port ?? Settings.GetValue("Port", 8733)}/RalneVoService.svc"));
                    host.Open();
                }
                catch (Exception e)
                {
                    error = e;
                }
            });
            opener.Start();
            opener.Join();
            return error == null ? host : throw error;
        }

        /// <summary>The host's part for the terminals: initialises each mandant's Active and SemiAutomatic IP devices,
        /// starts the active-mode listener, updates the devices every UPDATE_INTERVAL (connected ones) and
        /// DAILY_UPDATE_INTERVAL (legacy polling ones) seconds and takes the bookings sent to port 80, the port
        /// that InitializeDevice gives the terminals.</summary>
        public static void ServeTerminals()
        {
            var settings = IoC.Kernel.Get<AppSettings>();
            var uploads = IoC.Kernel.Get<IDeviceUploadService>();
            var devices = IoC.Kernel.Get<IDeviceManagementService>();
            foreach (var mandant in Mandants)
                Logged(() =>
                {
                    var connection = new TellaLinConnection(mandant.ConnectionString);
                    foreach (var device in devices.SearchDevices(connection, new DeviceSearchStub())
                        .Where(d => d.Connection == ConnectionType.IP && (d.IpConnectionType == IpConnectionType.Active || d.IpConnectionType == IpConnectionType.SemiAutomatic)))
                        Logged(() => uploads.InitializeDevice(connection, device.SerialNr, settings.HostAddress, settings.ActiveListenerPort, BookingPath));
                });
            uploads.StartActiveModeListener(settings.ActiveListenerPort, settings.ActiveModeTimeout, settings.AlivePing, settings.MaxConnections);
            Every(settings.UpdateInterval, () => Logged(() => uploads.UpdateAllActiveDevices()));
            Every(settings.DailyUpdateInterval, () =>
            {
                foreach (var mandant in Mandants)
                    Logged(() => uploads.UpdateAllPassiveDevices(new TellaLinConnection(mandant.ConnectionString), mandant.CustomerToken));
            });
            var bookings = new HttpListener();
            bookings.Prefixes.Add("http://127.0.0.1:80" + BookingPath + "/");
            bookings.Start();
            new Thread(() =>
            {
                while (true)
                    Book(bookings.GetContext());
            }) { IsBackground = true }.Start();
        }

        /// <summary>A terminal's booking, on the mandant whose database knows the terminal (field SN), evaluated and its
        /// message sent as PollAndIntegrateDeviceData does; answered 200 when the evaluation takes it, else 400.</summary>
        private static void Book(HttpListenerContext context)
        {
            var query = context.Request.QueryString;
            var booked = false;
            Logged(() =>
            {
                var devices = IoC.Kernel.Get<IDeviceManagementService>();
                var tracking = IoC.Kernel.Get<ITimeTrackingService>();
                var mandant = Mandants.FirstOrDefault(m => devices.LoadDeviceBySerialNr(new TellaLinConnection(m.ConnectionString), query["SN"]) != null);
                if (mandant == null)
                    return;
                var connection = new TellaLinConnection(mandant.ConnectionString);
                devices.UpdateAlivePing(connection, query["SN"]);
                LoggingMessage message;
                var kind = query["Kennung"];
                booked = kind == "E" ? tracking.EvaluateEntranceLogging(connection, mandant.CustomerToken, query, out message)
                    : kind == "T" ? tracking.EvaluateTemperatureLogging(connection, mandant.CustomerToken, query, out message)
                    : tracking.EvaluateWorktimeLogging(connection, mandant.CustomerToken, query, out message);
                if (message != null && kind != "E")
                    tracking.SendLoggingMessages(connection, mandant.CustomerToken, kind == "T" ? TimeEntryUsage.Temperature : TimeEntryUsage.Start, new List<LoggingMessage> { message });
            });
            context.Response.StatusCode = booked ? 200 : 400;
            context.Response.Close();
        }

        private static void Every(int seconds, Action action) => new Thread(() =>
        {
            while (true)
            {
                Thread.Sleep(TimeSpan.FromSeconds(seconds));
                action();
            }
        }) { IsBackground = true }.Start();

        /// <summary>Runs the action; its failure is logged.</summary>
        private static void Logged(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                IoC.TechLogService.LogException(typeof(Host), e);
            }
        }

        private static void Bind()
        {
            var kernel = IoC.Kernel;
            kernel.Bind<ITechLogService>().To<TechLogService>().InSingletonScope();
            kernel.Bind<IMandantenConfigHandler>().To<MandantenConfigHandler>().InSingletonScope();
            kernel.Bind<IInternalAuthentication>().To<InternalAuthentication>().InSingletonScope();
            kernel.Bind<ModuleServerSettings>().ToConstant(new ModuleServerSettings { CultureInfo = new CultureInfo(Settings.GetValue("SystemCulture", "de")) });
            kernel.Bind<AuthenticationServiceDelegate>().ToConstant(new AuthenticationServiceDelegate(call => call(new AuthenticationService())));
            kernel.Bind<ProjectServiceDelegate>().ToConstant(new ProjectServiceDelegate(call => call(new ProjectService())));
            kernel.Bind<CustomerServiceDelegate>().ToConstant(new CustomerServiceDelegate(call => call(new ProjectService())));
            kernel.Bind<SummaryServiceDelegate>().ToConstant(new SummaryServiceDelegate(call => call(new SummaryService())));
            kernel.Bind<TimeEntryServiceDelegate>().ToConstant(new TimeEntryServiceDelegate(call => call(new TimeEntryService())));
            kernel.Bind<TimeEntryLoggingServiceDelegate>().ToConstant(new TimeEntryLoggingServiceDelegate(call => call(new TimeEntryService())));
            kernel.Bind<WorkModelServiceDelegate>().ToConstant(new WorkModelServiceDelegate(call => call(new WorkModelService())));
            kernel.Bind<MailingServiceDelegate>().ToConstant(new MailingServiceDelegate(call => call(new MailingService())));
            kernel.Bind<UserGroupServiceDelegate>().ToConstant(new UserGroupServiceDelegate(call => call(new UserGroupService())));
            kernel.Bind<UserProfileServiceDelegate>().ToConstant(new UserProfileServiceDelegate(call => call(new UserGroupService())));
            kernel.Bind<ReportingServiceDelegate>().ToConstant(new ReportingServiceDelegate(call => call(new UserGroupService())));
            TellaLin.Business.Factory.Init();
            TellaLin.Business.Client.ClientFactory.InitBindings();
            using (var catalog = new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "TellaLin.*.dll"))
            using (var container = new CompositionContainer(catalog))
                modules = container.GetExportedValues<ITechModuleInformation>().ToList();
            foreach (var module in modules)
                kernel.Bind<ITechModuleInformation>().ToConstant(module);
            ServiceLocator.InitServiceBindings();
            ArchiveTableSetMapping.Init();
            DeviceLogMapping.Init();
            DeviceMapping.Init();
            InfotextMapping.Init();
            RalnevoSettingsMapping.Init();
            TransponderMapping.Init();
        }

        /// <summary>Runs, in order, each update step of the core and of the modules whose check answers true.</summary>
        public static void UpdateDatabase(string connectionString)
        {
            var updates = new List<IUpdateService> { new CoreDatabaseSetup(IoC.TechLogService) }.Concat(modules.SelectMany(m => m.GetUpdateServices()));
            foreach (var update in updates.Where(u => u.CheckUpdateVersion(connectionString)))
                update.Update(connectionString);
        }
    }
}
