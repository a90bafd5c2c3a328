/*
 * Starts the service process. The main thread sends a startup notice and configures Serilog with
 * three sinks: console, hourly rolling files and a buffered HTTP sink. It then starts the SignalR
 * web host on a background task while it loads or creates server settings and connects to the
 * servers. MainAsync builds configuration from environment variables into a static field,
 * registers it and SignalR, binds Kestrel to the address from ConfigureHostingOptions, and maps
 * CallCenterHub. The main thread then blocks on console input forever, so the finally block, which
 * sends a shutdown notice and flushes the log, is reached only after an exception.
 */
using AsterNET.NetStandard;
using AsterNET.NetStandard.Manager;
using AsterNET.NetStandard.Manager.Event;
using ConsoleApp1;
using IssabelCore.SignalRHub;
using IssabelCore;
using IssabelCore.Dal;
using IssabelCore.TcpLayer;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.Performance;
using Serilog;
using Serilog.Events;
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;

namespace AsterNET.Test
{
    class Program
    {
        private static string ASTERISK_HOST = "192.168.2.5";
        private static int ASTERISK_Port = 5038;

        private static string ASTERISK_LOGINNAME = "admintcp";
        private static string ASTERISK_LOGINPWD = "<ASTERISK_PASSWORD>";
        static void Main(string[] args)
        {
            var e = new StringBuilder();
            try
            {
                #region Config LogSink
                WebTelegramMessage.GetNp_SupportCallCenterAlarm_bot().Sent2web("#سرویس_ایزابل_استارت_شد.\r\n" + IssableTcpClient.GetPcInfo());
                var logDirectory = System.IO.Path.Combine(".", "logger", "log");
                // The NotSent directory holds the HTTP sink's buffer files, so it must exist
                // before the logger below starts writing there.
                FileUtility.CreateDirectory(System.IO.Path.Combine(logDirectory, "NotSent"), true);

                // Each sink filters at its own level: console at Debug, file at Warning and HTTP
                // at Information. The overrides also hold Microsoft, System and AspNetCore sources
                // at Warning and Jaeger at Error for every sink.
                Log.Logger = new LoggerConfiguration()
                    // Allow Microsoft.AspNetCore.* logs ONLY if they are Warning or above
                    .MinimumLevel.Override("Microsoft.AspNetCore", LogEventLevel.Warning)
                    .MinimumLevel.Override("Jaeger", LogEventLevel.Error)
                    .MinimumLevel.Override("Microsoft", LogEventLevel.Warning)
                    .MinimumLevel.Override("System", LogEventLevel.Warning)
                    // Injects the LogContext to the enrichers, extracting already known properties from the log context
                    .Enrich.FromLogContext()
                    .Enrich.With<CallerEnricher>()
                    .Enrich.WithProperty("Source", ENSource.Issabel_CoreServer.ToString())
                    .Enrich.WithProperty("Version", Assembly.GetExecutingAssembly().GetName().Version.ToString())
                    .Enrich.WithCorrelationId()
                    .Enrich.WithEnvironmentName()
                    .Enrich.FromGlobalLogContext()

                    .WriteTo.Console(
                            restrictedToMinimumLevel: LogEventLevel.Debug,
                            outputTemplate: "[{Timestamp:HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}")
                    .WriteTo.Async(a => a.File(
                            System.IO.Path.Combine(logDirectory, "log.log"),
                            restrictedToMinimumLevel: LogEventLevel.Warning,
                            outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}",
                            fileSizeLimitBytes: 1073741824L,
                            buffered: true,
                            rollingInterval: RollingInterval.Hour,
                            rollOnFileSizeLimit: true,
                            retainedFileCountLimit: 30))
                    // Batches and Sends bulk to HTTP endpoint
                    .WriteTo.DurableHttpUsingFileSizeRolledBuffers(
                        requestUri: "http://logs.example/v1/observability/log/",
                        bufferBaseFileName: System.IO.Path.Combine(logDirectory, "NotSent"),
                        bufferFileSizeLimitBytes: 10485760L,
                        logEventsInBatchLimit: 1000,
                        restrictedToMinimumLevel: LogEventLevel.Information)
                    .CreateLogger();
                #endregion


                // Not awaited, because app.Run blocks its own thread; the main thread goes on
                // loading settings and connecting while the hub serves requests.
                Task.Run(MainAsync);

                var model = SolvereneServerSetting.GetSettings();
                // A missing settings record is replaced by a default instance, and SetSettings
                // then stores whichever instance ends up being used.
                if (model == null)
                {
                    model = new SolvereneServerSetting();
                }

                Log.Error("تست ");
                SolvereneServerSetting.SetSettings(model);

                IssabelUtilities.ConnectToIssableServers();
                // Keeps the process alive, and nothing leaves this loop, so control exits the try
                // only through an exception.
                while (true)
                {
                    Console.ReadLine();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Collects up to two levels of inner exception message; each level is empty text
                // when that inner exception is absent.
                e.AppendLine($"❌Exceptiom:\r\n{ex.Message}\r\nInnserException:\r\n{ex?.InnerException?.Message}\r\nInnerInnserException:\r\n{ex?.InnerException?.InnerException?.Message}");
            }
            finally
            {
                WebTelegramMessage.GetNp_AdministratorCallCenterAlarm_bot().Sent2web("#پایان_سرویس_ایزابل.");
                Log.CloseAndFlush();
            }


        }
        private static async Task MainAsync()
        {
            try
            {
                var builder = WebApplication.CreateBuilder();
                // Assigned here, before ConfigureServices runs, because that method registers this
                // static instance as the IConfiguration singleton.
                configuration = new ConfigurationBuilder()
                   .SetBasePath(Directory.GetCurrentDirectory())
                   .AddEnvironmentVariables()
                   .Build();


                // Runs before builder.Build so the ServerEffectiveConfig singleton is registered,
                // and the same instance is handed to ConfigureHosting for the listen address.
                var serverOptions = ConfigureHostingOptions(builder.Services);

                await ConfigureServices(builder.Services);
                await ConfigureHosting(builder.WebHost, serverOptions);

                //End Of Config HOST
                var app = builder.Build();

                app.UseRouting();

                app.MapHub<CallCenterHub>("/IssableHub");
                // Blocks this background task until the host shuts down; startup failures surface
                // here and are logged by the catch below.
                app.Run();



            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        private static async Task ConfigureServices(IServiceCollection services)
        {
            try
            {
                var version = Assembly.GetAssembly(typeof(Program))?.GetName().Version?.ToString() ?? "";

                services.AddSingleton<IConfiguration>(configuration);
                services.AddSignalR().AddNewtonsoftJsonProtocol();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        //Config Hosting

        public class ServerEffectiveConfig
        {
            /// <summary>
            /// Must be a literal address string, because ConfigureHosting passes it to
            /// IPAddress.Parse.
            /// </summary>
            public string Ip { get; private set; }
            public int Port { get; private set; }

            public ServerEffectiveConfig(string ip, int port)
            {
                this.Ip = ip;
                this.Port = port;
            }

        }
        private static ServerEffectiveConfig ConfigureHostingOptions(IServiceCollection services)
        {
            try
            {
                var serverEffectiveConfig = new ServerEffectiveConfig("0.0.0.0", 8754);
                services.AddSingleton(serverEffectiveConfig);
                return serverEffectiveConfig;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Rethrows after logging, so MainAsync stops building the host while the main
                // thread keeps running without it.
                throw;
            }

        }
        private static async Task ConfigureHosting(ConfigureWebHostBuilder host, ServerEffectiveConfig serverConfig)
        {
            try
            {
                // The lambda runs later, when Kestrel's options are built at startup, so a parse
                // failure is raised from app.Run rather than caught by this try.
                host.ConfigureKestrel(options =>
                {
                    options.Listen(IPAddress.Parse(serverConfig.Ip), serverConfig.Port);
                });

            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
                throw;
            }



        }

        /// <summary>
        /// Shared by MainAsync, which fills it, and ConfigureServices, which registers it; it stays
        /// null until MainAsync reaches that assignment.
        /// </summary>
        private static IConfigurationRoot configuration;
    }
}
