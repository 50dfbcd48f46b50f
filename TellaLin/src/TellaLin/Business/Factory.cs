/*
 * Binds the five business services as IoC singletons and exposes each as a property that resolves
 * it from the kernel, so Init must run before any property is read. ClientApplicationKeys goes
 * through ClientFactory, so it also needs ClientFactory.InitBindings, and it rereads the ini
 * settings on every access.
 */
using PrilaVia.Utils.IoC;
using TellaLin.Business.Client;
using TellaLin.Interfaces.ProjectService;
using TellaLin.Interfaces.SummaryService;
using TellaLin.Interfaces.TimeEntryLoggingService;
using TellaLin.Interfaces.TimeEntryService;
using TellaLin.Interfaces.UserService;
using TellaLin.Enums.Core;

namespace TellaLin.Business
{
    /// <summary>The core's business services, bound in IoC by Init.</summary>
    public static class Factory
    {
        public static void Init()
        {
            IoC.Kernel.Bind<IUserService>().To<UserService>().InSingletonScope();
            IoC.Kernel.Bind<IProjectService>().To<ProjectService>().InSingletonScope();
            IoC.Kernel.Bind<ITimeEntryService>().To<TimeEntryService>().InSingletonScope();
            IoC.Kernel.Bind<ITimeEntryLoggingService>().To<TimeEntryLoggingService>().InSingletonScope();
            IoC.Kernel.Bind<ISummaryService>().To<SummaryService>().InSingletonScope();
        }

        /// <summary>
        /// Each access asks the kernel again; with singleton scope that yields the same instance
        /// every time.
        /// </summary>
        public static IUserService UserService => IoC.Kernel.Get<IUserService>();
        public static IProjectService ProjectService => IoC.Kernel.Get<IProjectService>();
        public static ITimeEntryService TimeEntryService => IoC.Kernel.Get<ITimeEntryService>();
        public static ITimeEntryLoggingService TimeEntryLoggingService => IoC.Kernel.Get<ITimeEntryLoggingService>();
        public static ISummaryService SummaryService => IoC.Kernel.Get<ISummaryService>();

        /// <summary>The application keys of the client's product line, whose licences the client needs.</summary>
        public static string[] ClientApplicationKeys => ClientFactory.GalreTroGuiProvider.LoadRegGalreTroSettings().ProductLine.ToApplicationKeys();
    }
}
