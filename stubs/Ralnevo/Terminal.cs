// Stands in for a time-clock terminal of the terminal maker: a folder named by the terminal's address below
// the terminals folder (RALNEVO_TERMINALS, else <temp>/ralnevo-terminals) holds its state:
//   terminal.ini  serial=<number>, type=<device type>, firmware=<text>, port=<TCP port, 8000>
//   records.txt   the queued records, a line each: <table>\t<field>=<value>\t...
//   lists/<table>.txt  the lists last uploaded, a row a line, fields tab-separated
//   globals.txt   the global and system variables set, name=value
//   clock.txt     the offset of the terminal's clock from this machine's, in seconds
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;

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

        /// <summary>Answers TCP connections at each terminal's address and port until disposed.</summary>
        public static IDisposable Listen()
        {
            var listeners = All().Select(t => new TcpListener(IPAddress.Parse(t.Address), t.Port)).ToList();
            foreach (var listener in listeners)
            {
                listener.Start();
                Accept(listener);
            }
            return new Listeners(listeners);
        }

        private static void Accept(TcpListener listener)
        {
            listener.BeginAcceptTcpClient(result =>
            {
                try
                {
                    listener.EndAcceptTcpClient(result).Close();
                    Accept(listener);
                }
                catch (ObjectDisposedException)
                {
                }
            }, null);
        }

        private class Listeners : IDisposable
        {
            private readonly List<TcpListener> listeners;
            public Listeners(List<TcpListener> listeners) { this.listeners = listeners; }
            public void Dispose() => listeners.ForEach(l => l.Stop());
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
