// Stands in for the TellaLin application server: it does the host's part and no more. On start it reads
// the mandants (customer token = connection string) from section [Mandants] of TellaLin\TellaLin.ini below
// the common application data folder and brings each mandant's database up to date.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PrilaVia.Utils.IoC;
using PrilaVia.Utils.Registry;
using TellaLin.Common.DataAccess;
using TellaLin.Module.Infrastructure.UpdateService;

namespace AppServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            try
            {
                foreach (var mandant in Mandants())
                {
                    UpdateDatabase(mandant.Value, new[] { new CoreDatabaseSetup(IoC.TechLogService) });
                    Console.WriteLine($"Mandant {mandant.Key}: database ready.");
                }
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }
        }

        /// <summary>The mandants of the ini file: customer token -> connection string.</summary>
        public static Dictionary<string, string> Mandants()
        {
            var file = new RegistryBase(Environment.SpecialFolder.CommonApplicationData, @"TellaLin\TellaLin.ini", "Mandants", false).FileName;
            var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            if (!File.Exists(file))
                return result;
            var inSection = false;
            foreach (var line in File.ReadAllLines(file).Select(l => l.Trim()))
            {
                if (line.StartsWith("["))
                    inSection = line.Equals("[Mandants]", StringComparison.OrdinalIgnoreCase);
                else if (inSection && line.IndexOf('=') > 0)
                    result[line.Substring(0, line.IndexOf('=')).Trim()] = line.Substring(line.IndexOf('=') + 1).Trim();
            }
            return result;
        }

        /// <summary>Runs, in order, each update step whose check answers true.</summary>
        public static void UpdateDatabase(string connectionString, IEnumerable<IUpdateService> updates)
        {
            foreach (var update in updates.Where(u => u.CheckUpdateVersion(connectionString)))
                update.Update(connectionString);
        }
    }
}
