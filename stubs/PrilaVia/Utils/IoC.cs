// Stands in for the maker's framework PrilaVia.Utils.IoC: one process-wide kernel that hands on to Ninject.
using Ninject;
using PrilaVia.Utils.Logging;

namespace PrilaVia.Utils.IoC
{
    public static class IoC
    {
        private static readonly ITechLogService fallbackLog = new TechLogService();

        public static IoCKernel Kernel { get; } = new IoCKernel();

        /// <summary>The bound log, or a log to stderr while none is bound.</summary>
        public static ITechLogService TechLogService => Kernel.TryGet<ITechLogService>() ?? fallbackLog;
    }

    /// <summary>A Ninject kernel whose Get&lt;T&gt;() is an instance member, so callers need not import Ninject.</summary>
    public class IoCKernel : StandardKernel
    {
        public T Get<T>() => ResolutionExtensions.Get<T>(this);
    }
}
