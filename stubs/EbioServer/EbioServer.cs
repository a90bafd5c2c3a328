// Stand-in for the Ebio terminals' real-time server link (PacketParser.Assistance.Net.Ebio, a device's, not in the
// tree): only the members the code calls. It opens no port and speaks no wire protocol: the terminal is
// ATTENDANCE_DEVICE_FILE (AttendanceDeviceFile). With none set, no terminal connects and no event is raised. With one,
// the server hands each punch of the file ("log;<person no>;<yyyy-MM-dd HH:mm:ss>;<status text, such as Duty On>")
// to the TimeLog handlers, from the terminal of the file's "terminal;<type>;<id>;<serial>" record, as the terminal
// pushing its punches would; each reply the code sends goes into the file as "reply;<transaction id>;<reply>".
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PacketParser.Assistance.Net.Ebio
{
    public delegate Task EbioEventHandler<T>(object sender, T e);

    /// <summary>The server the Ebio terminals of one port send their logs to.</summary>
    public class EbioServer : IDisposable
    {
        private readonly Timer _timer;
        private int _delivered;

        public event EbioEventHandler<AdminLogEventArgs> AdminLog;
        public event EbioEventHandler<TimeLogEventLog> TimeLog;
        public event EbioEventHandler<AlarmEventArgs> AlarmLog;
        public event EbioEventHandler<PingEventLog> PingLog;

        public EbioServer(int port)
        {
            Port = port;
            _timer = new Timer(_ => Deliver(), null, 1000, 1000);
        }

        public int Port { get; }

        /// <summary>Hands the file's punches not yet handed on to the TimeLog handlers, one after the other.</summary>
        private void Deliver()
        {
            if (!Monitor.TryEnter(_timer)) return;
            try
            {
                var terminal = AttendanceDeviceFile.Read("terminal").Find(f => f.Length > 2) ?? new[] { "", "0", "" };
                var logs = AttendanceDeviceFile.Read("log");
                for (; _delivered < logs.Count && TimeLog != null; _delivered++)
                {
                    var f = logs[_delivered];
                    var time = AttendanceDeviceFile.ParseTime(f[1]);
                    var e = new TimeLogEventLog
                    {
                        termType = terminal[0], termId = AttendanceDeviceFile.Int(terminal, 1), serialNumber = terminal[2],
                        transId = _delivered + 1, userID = AttendanceDeviceFile.Int(f, 0), attendStatus = AttendanceDeviceFile.Text(f, 2),
                        year = time.Year, month = time.Month, day = time.Day, hour = time.Hour, minute = time.Minute, second = time.Second
                    };
                    TimeLog(new SybenixTcpClientConnection { Ip = System.Net.IPAddress.Loopback, Port = Port }, e).Wait();
                }
            }
            finally { Monitor.Exit(_timer); }
        }

        public void Dispose()
        {
            _timer.Dispose();
            EbioServerInstanceHolder.Remove(this);
        }
    }

    /// <summary>One server a port.</summary>
    public class EbioServerInstanceHolder
    {
        private static readonly Dictionary<int, EbioServer> Servers = new Dictionary<int, EbioServer>();

        public EbioServer GetInstance(int port, Serilog.ILogger logger)
        {
            lock (Servers)
            {
                if (!Servers.TryGetValue(port, out var server) || server == null)
                    Servers[port] = server = new EbioServer(port);
                return server;
            }
        }

        internal static void Remove(EbioServer server)
        {
            lock (Servers)
                if (Servers.TryGetValue(server.Port, out var held) && held == server) Servers.Remove(server.Port);
        }
    }

    /// <summary>A connected Ebio terminal, as the server's handlers get it.</summary>
    public class EbioTcpClientConnection
    {
        /// <summary>The terminal's address and the server port it reached (the file's terminal is on this machine).</summary>
        public System.Net.IPAddress Ip { get; set; }
        public int Port { get; set; }

        public Task<bool> SendReplyAsync(string reply, long transId) =>
            Task.FromResult(AttendanceDeviceFile.Write("reply", false, transId, reply));
    }

    /// <summary>A connected Sybenix terminal: its punches are acknowledged (or refused) by transaction.</summary>
    public class SybenixTcpClientConnection : EbioTcpClientConnection
    {
        public Task<bool> SendReplyAsync(bool accepted, long transId) => SendReplyAsync(accepted ? "accepted" : "refused", transId);
    }
}
