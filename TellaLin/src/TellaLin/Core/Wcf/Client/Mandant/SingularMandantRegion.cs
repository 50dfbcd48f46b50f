using System;
using TellaLin.Module.Infrastructure.Configuration;

namespace TellaLin.Core.Wcf.Client.Mandant
{
    /// <summary>A region of code that works for one mandant; regions nest per thread.</summary>
    public sealed class SingularMandantRegion : IDisposable
    {
        [ThreadStatic]
        private static IMandantenConfiguration current;
        private readonly IMandantenConfiguration previous;

        public SingularMandantRegion(IMandantenConfiguration mandant)
        {
            previous = current;
            current = mandant;
        }

        /// <summary>The mandant of the innermost region of this thread, or null.</summary>
        public static IMandantenConfiguration Current => current;

        public void Dispose() => current = previous;
    }
}
