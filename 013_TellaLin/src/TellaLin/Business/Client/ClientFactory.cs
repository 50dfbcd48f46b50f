using PrilaVia.Utils.IoC;
using TellaLin.ClientInterfaces.ConfigurationProvider;

namespace TellaLin.Business.Client
{
    public static class ClientFactory
    {
        public static void InitBindings()
        {
            IoC.Kernel.Bind<IGalreTroGuiProvider>().To<GalreTroGuiProvider>().InSingletonScope();
        }

        public static IGalreTroGuiProvider GalreTroGuiProvider => IoC.Kernel.Get<IGalreTroGuiProvider>();
    }
}
