using System.Net;
using Microsoft.Extensions.Configuration;
using PacketParser.Entities;
using Serilog;
using Server.Core.Connection;

namespace BridaDor
{
    /// <summary>
    /// The main server's start: reads the address and port of its listener from appsettings.json (or
    /// --Server:Ip / --Server:Port), creates the ServerFactory (the key exchange with each client) and its
    /// TCP listener, and runs until it is stopped (Ctrl+C or SIGTERM).
    /// </summary>
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            Log.Logger = new LoggerConfiguration().WriteTo.Console().CreateLogger();
            var config = new ConfigurationBuilder()
                .SetBasePath(AppContext.BaseDirectory)
                .AddJsonFile("appsettings.json", optional: false)
                .AddCommandLine(args)
                .Build();
            var ip = IPAddress.Parse(config["Server:Ip"] ?? "127.0.0.1");
            int port = int.Parse(config["Server:Port"] ?? "7600");

            var stopped = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stopped.TrySetResult(true); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => stopped.TrySetResult(true);

            using (var server = Start(ip, port, config["Server:ContextGuid"]))
            {
                Log.Information("Main server listening on {Ip}:{Port}", ip, port);
                await stopped.Task;
                Log.Information("Main server stopping");
            }
            Log.CloseAndFlush();
            return 0;
        }

        /// <summary>Creates the server factory and its listener on the given address.</summary>
        public static TcpServer Start(IPAddress ip, int port, string contextGuid = null)
        {
            ServerFactory.Instance = new ServerFactory();
            var context = WebContextHolder.GetWebContextHolder(contextGuid ?? "");
            return new TcpServer(ServerFactory.Instance, context, ip, port, null, Log.Logger);
        }
    }
}
