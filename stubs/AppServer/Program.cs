// Stands in for the TellaLin application server: it does the host's part and no more. Its settings are in
// TellaLin\TellaLin.ini below the common application data: the mandants in [Mandants] (customer token =
// connection string), Port (8733) and SystemCulture (de) in [ApplicationServer]. It brings each mandant's
// database up to date, serves the Ralnevo module on http://127.0.0.1:<Port>/RalneVoService.svc and its
// terminals (Host.ServeTerminals), and stays up until it is stopped.
using System;
using System.Threading;

namespace AppServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            try
            {
                using (var host = Host.Start())
                {
                    Host.ServeTerminals();
                    foreach (var mandant in Host.Mandants)
                        Console.WriteLine($"Mandant {mandant.CustomerToken}: database ready.");
                    Console.WriteLine($"Ralnevo service at {host.BaseAddresses[0]}");
                    Thread.Sleep(Timeout.Infinite);
                }
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }
        }
    }
}
