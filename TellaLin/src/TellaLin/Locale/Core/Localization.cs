using System;
using System.Collections.Generic;
using System.IO;

namespace TellaLin.Locale.Core
{
    /// <summary>The registered texts of the modules: a module's texts are the file &lt;module&gt;.texts beside the program.</summary>
    public class Localization
    {
        private readonly Dictionary<string, ReadLocalization> readers = new Dictionary<string, ReadLocalization>();

        public static Localization Singleton { get; } = new Localization();

        public ReadLocalization GetReader(string module)
        {
            lock (readers)
            {
                if (!readers.TryGetValue(module, out var reader))
                    readers[module] = reader = new ReadLocalization(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, module + ".texts"));
                return reader;
            }
        }
    }
}
