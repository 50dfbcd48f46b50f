/*
 * Registers the client's settings provider and time-entry export service as IoC singletons.
 * GalreTroGuiProvider resolves the provider from the kernel, so InitBindings must run before that
 * property is read. Every read then returns the same instance.
 */
using PrilaVia.Utils.IoC;
using TellaLin.ClientInterfaces.ConfigurationProvider;
using TellaLin.ClientInterfaces.ExportService;

namespace TellaLin.Business.Client
{
    public static class ClientFactory
    {
        public static void InitBindings()
        {
            IoC.Kernel.Bind<IGalreTroGuiProvider>().To<GalreTroGuiProvider>().InSingletonScope();
            IoC.Kernel.Bind<ITimeEntryExportService>().To<TimeEntryExportService>().InSingletonScope();
        }

        public static IGalreTroGuiProvider GalreTroGuiProvider => IoC.Kernel.Get<IGalreTroGuiProvider>();
    }
}
