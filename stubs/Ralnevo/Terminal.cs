// Stands in for a time-clock terminal of the terminal maker: a folder named by the terminal's address below
// the terminals folder (RALNEVO_TERMINALS, else <temp>/ralnevo-terminals) holds its state:
//   terminal.ini  serial=<number>, type=<device type>, firmware=<text>, port=<TCP port, 8000>
//   records.txt   the queued records, a line each: <table>\t<field>=<value>\t...
//   lists/<table>.txt  the lists last uploaded, a row a line, fields tab-separated
//   globals.txt   the global and system variables set, name=value
//   clock.txt     the offset of the terminal's clock from this machine's, in seconds
// A terminal whose variables name a host (MODEM_MC35i.HOST) keeps a connection to the host's active-mode listener
// (COM.HOST, COM.PORT) and sends its records to the host over HTTP (MODEM_MC35i.PORT, MODEM_MC35i.HTTPSEND).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace Ralnevo
{
    public class Terminal
    {
        public static string Root
        {
            get
            {
                var root = Environment.GetEnvironmentVariable("RALNEVO_TERMINALS");
                return string.IsNullOrEmpty(root) ? Path.Combine(Path.GetTempPath(), "ralnevo-terminals") : root;
            }
        }

        private Terminal(string folder)
        {
            Folder = folder;
            Settings = File.ReadAllLines(Path.Combine(folder, "terminal.ini"))
                .Where(l => l.Contains('='))
                .ToDictionary(l => l.Substring(0, l.IndexOf('=')).Trim().ToLowerInvariant(), l => l.Substring(l.IndexOf('=') + 1).Trim());
        }

        public string Folder { get; }

        public string Address => Path.GetFileName(Folder);

        public Dictionary<string, string> Settings { get; }

        public int Port => Settings.TryGetValue("port", out var port) ? int.Parse(port) : 8000;

        /// <summary>The terminals of the folder.</summary>
        public static List<Terminal> All()
            => Directory.Exists(Root)
                ? Directory.GetDirectories(Root).Where(d => File.Exists(Path.Combine(d, "terminal.ini"))).Select(d => new Terminal(d)).ToList()
                : new List<Terminal>();

        public static Terminal At(string address) => All().FirstOrDefault(t => t.Address == address);

        private static readonly Dictionary<string, TcpClient> HostConnections = new Dictionary<string, TcpClient>();

        /// <summary>Answers TCP connections at each terminal's address and port until disposed; meanwhile, every second,
        /// the terminals set up for a host call it.</summary>
        public static IDisposable Listen()
        {
            var listeners = All().Select(t => new TcpListener(IPAddress.Parse(t.Address), t.Port)).ToList();
            foreach (var listener in listeners)
            {
                listener.Start();
                Accept(listener, client => client.Close());
            }
            var stop = new ManualResetEvent(false);
            new Thread(() =>
            {
                while (!stop.WaitOne(1000))
                    foreach (var terminal in All())
                        try
                        {
                            terminal.CallHost();
                        }
                        catch (Exception e)
                        {
                            Console.Error.WriteLine($"Terminal {terminal.Address}: {e.Message}");
                        }
            }) { IsBackground = true }.Start();
            return new Listeners(listeners, stop);
        }

        /// <summary>Hands each connection accepted to take, until the listener stops.</summary>
        internal static void Accept(TcpListener listener, Action<TcpClient> take)
        {
            listener.BeginAcceptTcpClient(result =>
            {
                try
                {
                    take(listener.EndAcceptTcpClient(result));
                    Accept(listener, take);
                }
                catch (ObjectDisposedException)
                {
                }
            }, null);
        }

        private class Listeners : IDisposable
        {
            private readonly List<TcpListener> listeners;
            private readonly ManualResetEvent stop;
            public Listeners(List<TcpListener> listeners, ManualResetEvent stop) { this.listeners = listeners; this.stop = stop; }
            public void Dispose()
            {
                stop.Set();
                listeners.ForEach(l => l.Stop());
            }
        }

        /// <summary>Connects from the terminal's address to the host's listener unless connected, then sends the
        /// queued records, each as the GET of its fields with SN and checksum; a record is dropped on a 200.</summary>
        private void CallHost()
        {
            var variables = Variables();
            if (!variables.TryGetValue("MODEM_MC35i.HOST", out var host))
                return;
            HostConnections.TryGetValue(Address, out var connection);
            if (connection == null || connection.Client.Poll(0, SelectMode.SelectRead) && connection.Available == 0)
            {
                connection?.Close();
                HostConnections.Remove(Address);
                var client = new TcpClient(new IPEndPoint(IPAddress.Parse(Address), 0));
                try
                {
                    client.Connect(variables["COM.HOST"], int.Parse(variables["COM.PORT"]));
                    HostConnections[Address] = client;
                }
                catch (SocketException)
                {
                    client.Close();
                }
            }
            foreach (var record in Records())
            {
                var fields = Pairs(record.Split('\t').Skip(1));
                fields["SN"] = Settings["serial"];
                var checksum = fields.Values.Sum(v => v.Sum(c => (int)c));
                var query = string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value))) + "&checksum=" + checksum;
                try
                {
                    using (WebRequest.Create("http://" + host + ":" + variables["MODEM_MC35i.PORT"] + variables["MODEM_MC35i.HTTPSEND"].Substring("GET ".Length) + query).GetResponse())
                        SetRecords(Records().Skip(1));
                }
                catch (WebException)
                {
                    return;
                }
            }
        }

        /// <summary>True when something answers at the terminal's address and port.</summary>
        public bool Answers(int port, int timeout)
        {
            using (var client = new TcpClient())
            {
                try
                {
                    return client.ConnectAsync(Address, port).Wait(Math.Max(timeout, 100)) && client.Connected;
                }
                catch (AggregateException)
                {
                    return false;
                }
            }
        }

        public List<string> Records()
        {
            var file = Path.Combine(Folder, "records.txt");
            return File.Exists(file) ? File.ReadAllLines(file).Where(l => l.Trim().Length > 0).ToList() : new List<string>();
        }

        public void SetRecords(IEnumerable<string> records) => File.WriteAllLines(Path.Combine(Folder, "records.txt"), records);

        public void SaveList(string table, IEnumerable<string> rows)
        {
            Directory.CreateDirectory(Path.Combine(Folder, "lists"));
            File.WriteAllLines(Path.Combine(Folder, "lists", table + ".txt"), rows);
        }

        /// <summary>The name=value items among these, by name.</summary>
        internal static Dictionary<string, string> Pairs(IEnumerable<string> items)
            => items.Where(i => i.Contains('=')).ToDictionary(i => i.Substring(0, i.IndexOf('=')), i => i.Substring(i.IndexOf('=') + 1));

        public Dictionary<string, string> Variables()
        {
            var file = Path.Combine(Folder, "globals.txt");
            return Pairs(File.Exists(file) ? File.ReadAllLines(file) : new string[0]);
        }

        public void SetVariable(string name, string value)
        {
            var file = Path.Combine(Folder, "globals.txt");
            var lines = File.Exists(file) ? File.ReadAllLines(file).Where(l => !l.StartsWith(name + "=")).ToList() : new List<string>();
            lines.Add(name + "=" + value);
            File.WriteAllLines(file, lines);
        }

        public TimeSpan ClockOffset
        {
            get
            {
                var file = Path.Combine(Folder, "clock.txt");
                return File.Exists(file) ? TimeSpan.FromSeconds(double.Parse(File.ReadAllText(file))) : TimeSpan.Zero;
            }
            set => File.WriteAllText(Path.Combine(Folder, "clock.txt"), ((long)value.TotalSeconds).ToString());
        }
    }
}
