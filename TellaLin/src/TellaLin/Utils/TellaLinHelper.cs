/*
 * Binds TechLogService as the singleton ITechLogService in the shared container, but only when
 * none can be resolved yet, so repeated calls add no second binding.
 */
using Ninject;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Logging;

namespace TellaLin.Utils
{
    public static class TellaLinHelper
    {
        /// <summary>Readies the client's services: its technical log.</summary>
        public static void Initialize(object owner)
        {
            if (IoC.Kernel.TryGet<ITechLogService>() == null)
                IoC.Kernel.Bind<ITechLogService>().To<TechLogService>().InSingletonScope();
        }
    }
}
