using Ninject;
using PrilaVia.Utils.IoC;
using System;
using System.Collections.Concurrent;

namespace TellaLin.Module.Infrastructure.Configuration
{
    /// <summary>Each module's password key: a secret that the server process makes on first use and keeps to itself.</summary>
    public class TechnicalAccounts : ITechnicalAccounts
    {
        private readonly ConcurrentDictionary<string, string> keys = new ConcurrentDictionary<string, string>();

        public static void InitBindings()
        {
            if (IoC.Kernel.TryGet<ITechnicalAccounts>() == null)
                IoC.Kernel.Bind<ITechnicalAccounts>().To<TechnicalAccounts>().InSingletonScope();
        }

        public string GetModulePasswordKey(string moduleKey) => keys.GetOrAdd(moduleKey, _ => Guid.NewGuid().ToString("N"));
    }
}
