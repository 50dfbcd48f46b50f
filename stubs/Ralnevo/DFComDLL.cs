// Stands in for the terminal maker's SDK DFComDLL (over the native dfc32.dll): channels to the simulated
// terminals of the terminals folder (see Terminal). A call returns 0 where the SDK fails; a channel opens
// only to a terminal of the folder that answers at its address and port, or that connects in to the active-mode
// listener (from its own address).
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Ralnevo
{
    public static class DFComDLL
    {
        // 3 is also the value DFCCheckDevice gives for a closed channel.
        private const int NoConnection = 3;
        private const int NoList = 4;
        private const int NoRecord = 5;
        private static readonly string[] ErrorTexts = { "", "", "", "The terminal does not answer.", "The terminal has no such list.", "The terminal has no record to acknowledge." };
        private static readonly ConcurrentDictionary<int, Terminal> Channels = new ConcurrentDictionary<int, Terminal>();
        private static readonly ConcurrentDictionary<int, Tuple<int, int, byte[]>> Lists = new ConcurrentDictionary<int, Tuple<int, int, byte[]>>();
        private static readonly ConcurrentDictionary<int, TcpClient> Active = new ConcurrentDictionary<int, TcpClient>();
        private static TcpListener activeListener;
        private static int lastActiveChannel = 1000;

        internal static Terminal TerminalOf(int channelId) => Channels.TryGetValue(channelId, out var terminal) ? terminal : null;

        /// <summary>1 with value 0 while the channel is open, 0 with value 3 while it is closed.</summary>
        public static int DFCCheckDevice(int channelId, int deviceId, out int value, int checkOpen)
        {
            var open = TerminalOf(channelId) != null;
            value = open ? 0 : 3;
            return open ? 1 : 0;
        }

        /// <summary>Opens the channel to the terminal at address:port (type 3, TCP); serial ports (type 1) have no terminal here.</summary>
        public static int DFCComOpenIV(int channelId, int reserved, int type, string address, int port, int timeout)
        {
            var terminal = type == 3 ? Terminal.At(address) : null;
            if (terminal == null || !terminal.Answers(port, timeout))
                return 0;
            Channels[channelId] = terminal;
            return 1;
        }

        public static int DFCComClose(int channelId)
        {
            Lists.TryRemove(channelId, out _);
            if (Active.TryRemove(channelId, out var client))
                client.Close();
            return Channels.TryRemove(channelId, out _) ? 1 : 0;
        }

        public static int DFCGetErrorText(int channelId, int error, int language, StringBuilder text, int capacity)
        {
            text.Clear();
            text.Append(error > 0 && error < ErrorTexts.Length ? ErrorTexts[error] : "Error " + error);
            return 1;
        }

        public static int DFCSetRecordAvailable(int value) => 1;

        /// <summary>Listens on the loopback address at the port: a terminal of the folder that connects in gets an active
        /// channel of its own (1001 and up) until the channel is closed.</summary>
        public static int DFCStartActiveConnection(string address, int port, int reserved, int timeout, int alivePing, int maxConnections, int r1, int r2, out int errorPosition)
        {
            errorPosition = 0;
            try
            {
                activeListener = new TcpListener(IPAddress.Loopback, port);
                activeListener.Start();
            }
            catch (SocketException)
            {
                return 0;
            }
            Terminal.Accept(activeListener, client =>
            {
                var terminal = Terminal.At(((IPEndPoint)client.Client.RemoteEndPoint).Address.ToString());
                if (terminal == null)
                    client.Close();
                else
                {
                    var channelId = Interlocked.Increment(ref lastActiveChannel);
                    Channels[channelId] = terminal;
                    Active[channelId] = client;
                }
            });
            return 1;
        }

        public static int DFCStopActiveConnection(out int errorPosition)
        {
            errorPosition = 0;
            activeListener?.Stop();
            foreach (var channelId in Active.Keys)
                DFCComClose(channelId);
            return 1;
        }

        public static int DFCGetFirstActiveChannelID() => DFCGetNextActiveChannelID(0);

        /// <summary>The next active channel after this one, -1 at the end.</summary>
        public static int DFCGetNextActiveChannelID(int channelId) => Active.Keys.Where(c => c > channelId).DefaultIfEmpty(-1).Min();

        public static int DFCSetGlobVar(int channelId, int deviceId, string name, int type, string value, out int error)
        {
            var terminal = TerminalOf(channelId);
            error = terminal == null ? NoConnection : 0;
            terminal?.SetVariable(name, value);
            return terminal == null ? 0 : 1;
        }

        public static int DFCGetVersionFirmware(int channelId, int deviceId, StringBuilder version, out int error)
            => Read(channelId, t => version.Append(t.Settings.TryGetValue("firmware", out var f) ? f : "1.0"), out error);

        /// <summary>The serial number comes as the second number; on failure the first is the error code.</summary>
        public static int DFCGetSeriennummer(int channelId, int deviceId, out int error, out int serial)
        {
            var terminal = TerminalOf(channelId);
            serial = terminal == null ? 0 : int.Parse(terminal.Settings["serial"]);
            error = terminal == null ? NoConnection : 0;
            return terminal == null ? 0 : 1;
        }

        /// <summary>key=value lines: serial and type.</summary>
        public static int DFCReadHardwareInfo(int channelId, int deviceId, StringBuilder info, ref int length, int reserved, out int error)
        {
            var ok = Read(channelId, t => info.Append($"serial={t.Settings["serial"]}\ntype={(t.Settings.TryGetValue("type", out var type) ? type : "0")}\n"), out error);
            length = info.Length;
            return ok;
        }

        public static int DFCClrListenBuffer(int channelId)
        {
            Lists.TryRemove(channelId, out _);
            return TerminalOf(channelId) == null ? 0 : 1;
        }

        /// <summary>Takes the rows of a list, packed at the widths of its declaration.</summary>
        public static int DFCMakeListe(int channelId, int tableIndex, int rows, int byteLength, byte[] data, int reserved)
        {
            if (TerminalOf(channelId) == null)
                return 0;
            Lists[channelId] = Tuple.Create(tableIndex, rows, data.Take(byteLength).ToArray());
            return 1;
        }

        /// <summary>The terminal takes over the list made last: it is stored as its rows, fields tab-separated.</summary>
        public static int DFCLoadListen(int channelId, int deviceId, out int error)
        {
            var terminal = TerminalOf(channelId);
            if (terminal == null || !Lists.TryRemove(channelId, out var list))
            {
                error = terminal == null ? NoConnection : NoList;
                return 0;
            }
            var declarations = new TableDeclarations(TableDeclarations.TableType.List);
            declarations.LoadFromDevice(channelId, deviceId, "");
            var table = declarations.Tables[list.Item1];
            var rows = Enumerable.Range(0, list.Item2).Select(r => table.Decode(list.Item3, r * table.Length));
            terminal.SaveList(table.Name, rows);
            error = 0;
            return 1;
        }

        public static int DFCReset(int channelId, int deviceId, int mode, out int error) => Read(channelId, t => { }, out error);

        /// <summary>The first queued record: 1 and its bytes; 0 when none is queued; -1 without connection.</summary>
        public static int DFCReadRecord(int channelId, int deviceId, byte[] buffer, out int length, out int error)
        {
            length = 0;
            var terminal = TerminalOf(channelId);
            error = terminal == null ? NoConnection : 0;
            if (terminal == null)
                return -1;
            var record = terminal.Records().FirstOrDefault();
            if (record == null)
                return 0;
            var parts = record.Split('\t');
            var index = Array.FindIndex(TableDeclarations.Records, t => t.Name == parts[0]);
            var table = TableDeclarations.Records[index];
            var values = Terminal.Pairs(parts.Skip(1));
            Array.Clear(buffer, 0, buffer.Length);
            buffer[0] = (byte)index;
            var offset = 1;
            foreach (var field in table.Fields)
            {
                if (values.TryGetValue(field.Name, out var value))
                {
                    var bytes = TableDeclarations.Latin1.GetBytes(value);
                    Array.Copy(bytes, 0, buffer, offset, Math.Min(bytes.Length, field.Length));
                }
                offset += field.Length;
            }
            length = offset;
            return 1;
        }

        /// <summary>Acknowledges the first queued record, which the terminal then drops.</summary>
        public static int DFCQuitRecord(int channelId, int deviceId, out int error)
        {
            var terminal = TerminalOf(channelId);
            var records = terminal?.Records();
            if (records == null || records.Count == 0)
            {
                error = terminal == null ? NoConnection : NoRecord;
                return -1;
            }
            terminal.SetRecords(records.Skip(1));
            error = 0;
            return 1;
        }

        /// <summary>century, year - 2000, month, day, hour, minute, second</summary>
        public static int DFCComSetTime(int channelId, int deviceId, byte[] time)
        {
            var terminal = TerminalOf(channelId);
            if (terminal == null)
                return 0;
            var set = new DateTime(time[0] * 100 + time[1], time[2], time[3], time[4], time[5], time[6]);
            terminal.ClockOffset = set - DateTime.Now;
            return 1;
        }

        public static int DFCComGetTime(int channelId, int deviceId, byte[] time)
        {
            var terminal = TerminalOf(channelId);
            if (terminal == null)
                return 0;
            var now = DateTime.Now + terminal.ClockOffset;
            new[] { now.Year / 100, now.Year % 100, now.Month, now.Day, now.Hour, now.Minute, now.Second }.Select(v => (byte)v).ToArray().CopyTo(time, 0);
            return 1;
        }

        private static int Read(int channelId, Action<Terminal> read, out int error)
        {
            var terminal = TerminalOf(channelId);
            error = terminal == null ? NoConnection : 0;
            if (terminal == null)
                return 0;
            read(terminal);
            return 1;
        }
    }
}
