/*
 * Reads the mandant lines straight from the ini file on each call and takes only the file path
 * from RegistryBase. A new list is built every time, so the file's current contents are returned.
 */
using PrilaVia.Utils.Registry;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace TellaLin.Module.Infrastructure.Configuration
{
    /// <summary>The mandants of the application server: section [Mandants] of TellaLin\TellaLin.ini below the common
    /// application data, a line each: customer token = connection string.</summary>
    public class MandantenConfigHandler : IMandantenConfigHandler
    {
        private class Mandant : IMandantenConfiguration
        {
            public string CustomerToken { get; set; }
            public string ConnectionString { get; set; }
        }

        public IEnumerable<IMandantenConfiguration> GetAllMandantenConfigs()
        {
            var file = new RegistryBase(Environment.SpecialFolder.CommonApplicationData, @"TellaLin\TellaLin.ini", "Mandants", false).FileName;
            var inSection = false;
            var result = new List<IMandantenConfiguration>();
            // Each line is trimmed before it is checked; a missing file gives an empty list.
            foreach (var line in File.Exists(file) ? File.ReadAllLines(file).Select(l => l.Trim()) : new string[0])
            {
                // Every section header resets the flag, so only lines under [Mandants] (matched
                // ignoring case) count, until the next header. A line splits at its first '=' and
                // both sides are trimmed, e.g. "A = Data Source=x" gives token A and connection
                // string "Data Source=x". Lines without a token before '=' are skipped, and
                // duplicate tokens are kept as separate entries.
                if (line.StartsWith("["))
                    inSection = line.Equals("[Mandants]", StringComparison.OrdinalIgnoreCase);
                else if (inSection && line.IndexOf('=') > 0)
                    result.Add(new Mandant { CustomerToken = line.Substring(0, line.IndexOf('=')).Trim(), ConnectionString = line.Substring(line.IndexOf('=') + 1).Trim() });
            }
            return result;
        }
    }
}
