/*
 * Hosts the service as a console program with two subcommands: "service" starts the SignalR host
 * and "firewall add" opens an inbound TCP port in the Windows firewall. The service handler stores
 * the command-line values in static fields and then calls MainAsync. MainAsync builds the logger
 * first, then the configuration, then registers services and binds Kestrel, maps every hub route,
 * starts the outbound server connections on a separate thread and blocks in app.Run. The static
 * configuration field is null until MainAsync builds it, so ConfigureHostingOptions and
 * ConfigureServices must be called after that point.
 */
using IssabelCore.SignalRHub;
using IssabelCore.SignalRHub.AccountingHub;
using IssabelCore.SignalRHub.AccountingHub.Account;
using IssabelCore.SignalRHub.AccountingHub.CallingLog;
using IssabelCore.SignalRHub.AccountingHub.CallingLogDetail;
using IssabelCore.SignalRHub.AccountingHub.Cashier;
using IssabelCore.SignalRHub.AccountingHub.CashierLog;
using IssabelCore.SignalRHub.AccountingHub.CheckedSave;
using IssabelCore.SignalRHub.AccountingHub.ContextHolder;
using IssabelCore.SignalRHub.AccountingHub.Customer;
using IssabelCore.SignalRHub.AccountingHub.CusGroup;
using IssabelCore.SignalRHub.AccountingHub.CusTitel;
using IssabelCore.SignalRHub.AccountingHub.CustomerCompact;
using IssabelCore.SignalRHub.AccountingHub.CustomerRole;
using IssabelCore.SignalRHub.AccountingHub.Desc;
using IssabelCore.SignalRHub.AccountingHub.FileInfo;
using IssabelCore.SignalRHub.AccountingHub.GardeshTafsil;
using IssabelCore.SignalRHub.AccountingHub.Kol;
using IssabelCore.SignalRHub.AccountingHub.LocalSetting;
using IssabelCore.SignalRHub.AccountingHub.MetaData;
using IssabelCore.SignalRHub.AccountingHub.Moein;
using IssabelCore.SignalRHub.AccountingHub.MoeinTafsilGroupRelations;
using IssabelCore.SignalRHub.AccountingHub.Note;
using IssabelCore.SignalRHub.AccountingHub.Order;
using IssabelCore.SignalRHub.AccountingHub.Reception;
using IssabelCore.SignalRHub.AccountingHub.SanadPrint;
using IssabelCore.SignalRHub.AccountingHub.SanadStatusReport;
using IssabelCore.SignalRHub.AccountingHub.Tafsil;
using IssabelCore.SignalRHub.AccountingHub.TafsilGroup;
using IssabelCore.SignalRHub.AccountingHub.TafsilNumber;
using IssabelCore.SignalRHub.AccountingHub.Ticket;
using IssabelCore.SignalRHub.AccountingHub.TicketDetail;
using IssabelCore.SignalRHub.AccountingHub.TicketPart;
using IssabelCore.SignalRHub.AccountingHub.TicketTarget;
using IssabelCore.SignalRHub.AccountingHub.UserAcc;
using IssabelCore.SignalRHub.AccountingHub.UserInformation;
using IssabelCore.SignalRHub.AccountingHub.VisitorArea;
using IssabelCore.TcpLayer;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.SignalR;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.Performance;
using PacketParser.Settings.Host;
using Serilog;
using Serilog.Events;
using Serilog.Sinks.Http;
using Serilog.Sinks.SystemConsole.Themes;
using System.CommandLine;
using System.CommandLine.NamingConventionBinder;
using System.Management.Automation;
using System.Net;
using System.Reflection;
using System.Text;


namespace IssabelCore;

class Program
{
    /// <summary>
    /// Stays null until MainAsync builds it from settingsPath. Both ConfigureHostingOptions and
    /// ConfigureServices read it, so neither may run before the build.
    /// </summary>
    private static IConfigurationRoot? configuration;
    /// <summary>
    /// Full path of the JSON settings file. The "service" handler sets it before calling MainAsync.
    /// </summary>
    private static string? settingsPath;
    /// <summary>
    /// Raw --ip value. An empty string, which is the option's default, means the Host:Ip value from
    /// settings is used instead.
    /// </summary>
    private static string ipParam;
    /// <summary>
    /// Raw --port value. The default is -1, and any value that is not above zero falls back to
    /// Host:Port from settings.
    /// </summary>
    private static int portParam;

    /// <summary>
    /// Address Kestrel actually listens on, after command-line values are merged with the settings
    /// file. It is registered as a singleton so other services can inject the resolved ip and port.
    /// </summary>
    public class ServerEffectiveConfig
    {
        public string Ip { get; private set; }
        public int Port { get; private set; }

        public ServerEffectiveConfig(string ip, int port)
        {
            Ip = ip;
            Port = port;
        }
    }
    /// <summary>
    /// Returns the exit code of the invoked subcommand. It returns -1 only when building or
    /// invoking the command tree throws, because both handlers catch their own exceptions.
    /// </summary>
    public static async Task<int> Main(string[] args)
    {
        try
        {
            RootCommand rootCommand = new RootCommand("This application establishes connections to Issabel and hosts a signalr hub to answer commands.");

            // The command tree has "service" with -s, -i and -p options, and "firewall add
            // [port]".
            AddServiceCommand(rootCommand);
            AddFirewallCommand(rootCommand);
            // Parses args, picks the matching subcommand and awaits its handler. For "service"
            // this await lasts as long as the web host runs.
            return await rootCommand.InvokeAsync(args);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            StringBuilder mess = new StringBuilder();
            mess.AppendLine($@"❌Exceptiom:
{ex.Message}
InnserException:
{ex?.InnerException?.Message}
InnerInnserException:
{ex?.InnerException?.InnerException?.Message}");
            return -1;
        }
        finally
        {
            // Runs whether invocation returned or threw, so the end notice is sent on every normal
            // exit from Main.
            WebTelegramMessage.GetNp_AdministratorCallCenterAlarm_bot().Sent2web("#پایان_سرویس_ایزابل.");
            // The file sink is buffered and wrapped in an async sink, so events still queued are
            // written out only here.
            Log.CloseAndFlush();
        }
    }
    private static void AddFirewallCommand(Command command)
    {
        try
        {
            // The "firewall" command has no handler of its own; only its "add" child does any
            // work.
            var serviceCommand = new Command("firewall");

            AddFirewallAddCommand(serviceCommand);
            command.Add(serviceCommand);
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    /// <summary>
    /// Adds the configuration and SignalR with Newtonsoft JSON. Errors are logged and swallowed, so
    /// startup continues even if a registration here fails.
    /// </summary>
    private static Task ConfigureServices(IServiceCollection services)
    {
        try
        {
            var watVersion = Assembly.GetAssembly(typeof(Program))?.GetName().Version?.ToString() ?? "";

            // The configuration must already be built at this point, which is why MainAsync calls
            // this method after ConfigureHostingOptions.
            services.AddSingleton<IConfiguration>(configuration);

            services.AddSignalR().AddNewtonsoftJsonProtocol();
            // Registers an extra IHubProtocol next to JSON. SignalR chooses between registered
            // protocols by the protocol name each client requests in its handshake.
            services.AddSingleton<Microsoft.AspNetCore.SignalR.Protocol.IHubProtocol, FenviRel.TrailingTokenHubProtocol>();
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
        return Task.CompletedTask;
    }
    /// <summary>
    /// Replaces the inbound rule for a port. If a rule with the same name exists it is removed, and
    /// then a fresh rule is created. For port 6000 the rule name is the fixed prefix followed by
    /// 6000, and the display name mentions port 6000.
    /// </summary>
    private static void CheckFirewall(int port)
    {
        try
        {
            PowerShell ps = PowerShell.Create();
            ps.AddScript(@"Set-ExecutionPolicy -ExecutionPolicy Unrestricted -Scope Process");
            ps.AddScript(@"Import-Module NetSecurity");
            ps.AddScript(@$"Get-NetFirewallRule -Name IssabelService{port}");
            // Cmdlet failures do not throw here. They land in the error stream, and the next check
            // relies on that.
            ps.Invoke();

            // No errors means the Get found a rule with this name, so it is deleted. Without the
            // delete, New-NetFirewallRule would fail on the duplicate name.
            if (!ps.Streams.Error.Any())
            {
                ps = PowerShell.Create();
                ps.AddScript(@$"Remove-NetFirewallRule -Name IssabelService{port}");
                ps.Invoke();
            }

            // A new PowerShell instance is used so that errors from the lookup do not count
            // against the create step.
            ps = PowerShell.Create();
            ps.AddScript($@"New-NetFirewallRule -Name IssabelService{port} -DisplayName ""Allow Issabel on port {port}"" -Direction Inbound -LocalPort {port} -Protocol TCP -Action Allow");
            ps.Invoke();

            // Success is judged only by the create step's error stream.
            if (ps.Streams.Error.Any())
            {
                Log.Error("Failed to add the rule");
            }
            else
            {
                Log.Information("Succesful!");
            }
        }
        catch (Exception ex)
        {
            Log.Fatal(ex, "Fatal error while adding firewall rule");
        }
    }
    private static void AddFirewallAddCommand(Command command)
    {
        try
        {
            // When the port argument is left out, it defaults to 6000.
            Argument<int> port = new Argument<int>("port", () => 6000, "Inbound port of firewall rule");
            var serviceCommand = new Command("add");

            serviceCommand.AddArgument(port);
            command.Add(serviceCommand);

            // The naming-convention binder matches the argument named "port" to CheckFirewall's
            // parameter named port. Renaming either side breaks the binding.
            serviceCommand.Handler = CommandHandler.Create<int>(CheckFirewall); // set the handler
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    private static void AddServiceCommand(Command command)
    {
        try
        {
            // With no -s, the file is appsettings.json in the current directory.
            var settingsOption = new Option<FileInfo>(
                   name: "--settings",
                   getDefaultValue: () => new FileInfo("appsettings.json"),
                   description: "Settings file path");
            settingsOption.AddAlias("-s");

            var ipOption = new Option<string>(
                   name: "--ip",
                   getDefaultValue: () => "",
                   description: "Kestrel server IP");
            ipOption.AddAlias("-i");

            var portOption = new Option<int>(
                   name: "--port",
                   getDefaultValue: () => -1,
                   description: "Kestrel server port");
            portOption.AddAlias("-p");

            var serviceCommand = new Command("service")
            {
                settingsOption,
                ipOption,
                portOption
            };
            command.Add(serviceCommand);
            // Binding is by name here too: settings, ip and port must match --settings, --ip and
            // --port.
            serviceCommand.Handler = CommandHandler.Create<FileInfo, string, int>(async (settings, ip, port) => // set the handler
            {
                try
                {
                    // FullName resolves a relative path against the current directory at parse
                    // time.
                    settingsPath = settings.FullName;

                    ipParam = ip;
                    portParam = port;

                    // Does not return until the web host stops.
                    await MainAsync();
                }
                catch (Exception ex)
                {
                    // Failures are logged here and not rethrown, so Main still returns the exit
                    // code from invocation.
                    Log.Fatal(ex, "Fatal error while running Issabel service");
                }
            });
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }
    private static ServerEffectiveConfig ConfigureHostingOptions(IServiceCollection services)
    {
        try
        {
            HostingOptions serverSettings = new();

            // Values from the Host section fill the HostingOptions properties that have matching
            // keys.
            configuration.GetSection("Host").Bind(serverSettings);
            string ip = !string.IsNullOrEmpty(ipParam) ? ipParam : serverSettings.Ip;
            // The name is mapped to a literal address because ConfigureHosting passes it to
            // IPAddress.Parse, which accepts only numeric addresses.
            if (ip.ToLower() == "localhost")
                ip = "127.0.0.1";

            // Port 0 also falls back to settings, because the test is strictly greater than zero.
            int port = portParam > 0 ? portParam : serverSettings.Port;

            var serverConfig = new ServerEffectiveConfig(ip, port);
            services.AddSingleton(serverConfig);

            // Configure SignalR and set maximum receive message size
            services.AddSignalR(hubOptions =>
            {
                // The limit is 10 * 1024 * 1024 = 10,485,760 bytes per incoming hub message.
                hubOptions.MaximumReceiveMessageSize = 10 * 1024 * 1024;
            });

            return serverConfig;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            // The error is logged and then rethrown, so MainAsync stops before building the host.
            throw;
        }

    }
    /// <summary>
    /// Binds Kestrel to exactly one endpoint. An ip that is not a numeric address makes
    /// IPAddress.Parse throw when Kestrel applies its options.
    /// </summary>
    private static Task ConfigureHosting(ConfigureWebHostBuilder host, ServerEffectiveConfig serverConfig)
    {
        try
        {
            host.ConfigureKestrel(options =>
            {
                options.Listen(IPAddress.Parse(serverConfig.Ip), serverConfig.Port);
            });

            return Task.CompletedTask;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
            throw;
        }
    }
    /// <summary>
    /// Order matters here. The logger is set up first so later steps can log, the configuration is
    /// built before anything reads it, and hosting options come before Kestrel is configured.
    /// app.Run blocks until shutdown.
    /// </summary>
    private static async Task MainAsync()
    {
        try
        {
            WebTelegramMessage.GetNp_SupportCallCenterAlarm_bot().Sent2web($@"#سرویس_ایزابل_استارت_شد.
{IssableTcpClient.GetPcInfo()}");

            string logDirectory = Path.Combine(".", "logger", $"IssabelLog");
            // Creates the NotSent folder before the logger is built, so that folder exists when
            // the HTTP sink starts buffering unsent events.
            FileUtility.CreateDirectory(Path.Combine(logDirectory, "NotSent"));
            // Console output takes Debug and above. The file sink takes Warning and above, rolls
            // every hour or at 1 GiB, keeps 30 files and queues up to 10000 events. The event log
            // takes every level. The durable HTTP sink takes Information and above, posts up to
            // 1000 events per batch, and keeps buffer files of up to 10 MB, retaining 31 of them.
            Serilog.Log.Logger = new LoggerConfiguration()
                   .MinimumLevel.Override("Microsoft.AspNetCore", LogEventLevel.Warning)
                             .MinimumLevel.Override("Jaeger", LogEventLevel.Error)
                   .MinimumLevel.Override("Microsoft", LogEventLevel.Warning)
                           .MinimumLevel.Override("System", LogEventLevel.Warning)
                   .Enrich.FromLogContext()
                    .Enrich.With<CallerEnricher>()
                   .Enrich.WithProperty("Source", ENSource.Telvebex_Issabel.ToString())
                   .Enrich.WithProperty("Version", Assembly.GetExecutingAssembly().GetName().Version.ToString())
                   .Enrich.WithEnvironmentName()
                   .Enrich.FromGlobalLogContext()
                   .WriteTo.Console(restrictedToMinimumLevel: LogEventLevel.Debug, outputTemplate:
                       "[{Timestamp:HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}")
                   .WriteTo.Async(a => a.File(Path.Combine(logDirectory, $"IssabelLog"),
                                                                                        LogEventLevel.Warning,
                                                                                        outputTemplate: "{Timestamp:yyyy-MM-dd HH:mm:ss.fff zzz} [{Level:u3}] {Message:lj}{NewLine}{Exception}",
                                                                                        fileSizeLimitBytes: 1073741824,//1GB
                                                                                        buffered: true,
                                                                                        rollingInterval: RollingInterval.Hour,
                                                                                        rollOnFileSizeLimit: true,
                                                                                        retainedFileCountLimit: 30), bufferSize: 10000)
                   .WriteTo.EventLog(source: ENSource.Telvebex_Issabel.ToString(),
                   logName: "Telvebex_Issabel",
                   manageEventSource: true,
                   formatProvider: null,
                   restrictedToMinimumLevel: LogEventLevel.Verbose,
                   outputTemplate: "{Message}{NewLine}{Exception}",
                   eventIdProvider: null)
                      .WriteTo.DurableHttpUsingFileSizeRolledBuffers(
                        requestUri: "http://microservice.example/v1/observability/log/",
                        bufferBaseFileName: Path.Combine(logDirectory, "NotSent"),
                        bufferFileSizeLimitBytes: 1024 * 1024 * 10,//10MB
                        bufferFileShared: false,
                        retainedBufferFileCountLimit: 31,
                        logEventLimitBytes: null,
                        logEventsInBatchLimit: 1000,  // The maximum number of events to post in a single batch.
                        batchSizeLimitBytes: null,
                        period: null,
                        textFormatter: null,
                        batchFormatter: null,
                        restrictedToMinimumLevel: LogEventLevel.Information,
                        httpClient: null,
                        configuration: null
                        )
                   .CreateLogger();

            var builder = WebApplication.CreateBuilder();

            // Environment variables are added after the JSON file, so a key such as Host__Port
            // overrides Host:Port from the file. Because the file is not optional, a missing file
            // throws here and ends up in the catch below.
            configuration = new ConfigurationBuilder()
           .SetBasePath(Directory.GetCurrentDirectory())
           .AddJsonFile(settingsPath, optional: false)
           .AddEnvironmentVariables()
           .Build();

            // Returns the resolved endpoint, which ConfigureHosting then binds.
            var serverOptions = ConfigureHostingOptions(builder.Services);

            await ConfigureServices(builder.Services);

            await ConfigureHosting(builder.WebHost, serverOptions);

            // A null MaxRequestBodySize removes Kestrel's request body size cap entirely.
            builder.WebHost.UseKestrel(options =>
                   {
                       options.Limits.MaxRequestBodySize = null;
                   });

            var app = builder.Build();

            // Routing must be enabled before the hub endpoints are mapped.
            app.UseRouting();

            // Clients connect by these exact path strings, which do not always match the class
            // names. For example, CallCenterHub is served at /IssableHub and KolAccountingHub at
            // /KolAccountngHub. Any change to a path must be made on the clients as well.
            app.MapHub<ReportHub>("/ReportHub");
            app.MapHub<CallCenterHub>("/IssableHub");

            #region حسابداری
            // Most entities here get a pair of routes, one client hub and one accounting hub.
            app.MapHub<TafsilClientHub>("/TafsilClientHub");

            app.MapHub<TafsilAccountingHub>("/TafsilAccountingHub");

            app.MapHub<UserInfoClientHub>("/UserInfoClientHub");

            app.MapHub<UserCalbeFenHub>("/UserCalbeFenHub");

            app.MapHub<TicketPartClientHub>("/TicketPartClientHub");

            app.MapHub<TicketPartAccountingHub>("/TicketPartAccountingHub");

            app.MapHub<SanadStatusReportClientHub>("/SanadStatusReportClientHub");

            app.MapHub<SanadStatusReportAccountingHub>("/SanadStatusReportAccountingHub");

            app.MapHub<TicketTargetClientHub>("/TicketTargetClientHub");

            app.MapHub<TicketTargetAccountingHub>("/TicketTargetAccountingHub");

            app.MapHub<FileInfoClientHub>("/FileInfoClientHub");

            app.MapHub<FileCalbeFenHub>("/FileCalbeFenHub");

            app.MapHub<TafsilGroupClientHub>("/TafsilGroupClientHub");

            app.MapHub<TafsilGroupAccountingHub>("/TafsilGroupAccountingHub");

            app.MapHub<CashierClientHub>("/CashierClientHub");

            app.MapHub<CashierAccountingHub>("/CashierAccountingHub");

            app.MapHub<UserAccClientHub>("/UserAccClientHub");

            app.MapHub<UserAccAccountingHub>("/UserAccAccountingHub");

            app.MapHub<ContextHolderClientHub>("/ContextHolderClientHub");

            app.MapHub<ContextHolderAccountingHub>("/ContextHolderAccountingHub");


            app.MapHub<TicketClientHub>("/TicketClientHub");

            app.MapHub<TicketAccountingHub>("/TicketAccountingHub");

            app.MapHub<TicketDetailClientHub>("/TicketDetailClientHub");

            app.MapHub<TicketDetailAccountingHub>("/TicketDetailAccountingHub");

            app.MapHub<GardeshTafsilClientHub>("/GardeshTafsilClientHub");

            app.MapHub<GardeshTafsilAccountingHub>("/GardeshTafsilAccountingHub");

            app.MapHub<CheckedSaveClientHub>("/CheckedSaveClientHub");

            app.MapHub<CheckedSaveAccountingHub>("/CheckedSaveAccountingHub");

            app.MapHub<SanadPrintClientHub>("/SanadPrintClientHub");

            app.MapHub<SanadPrintAccountingHub>("/SanadPrintAccountingHub");


            app.MapHub<CustomerCompactClientHub>("/CustomerCompactClientHub");

            app.MapHub<CustomerCompactAccountingHub>("/CustomerCompactAccountingHub");


            app.MapHub<TafsilNumberClientHub>("/TafsilNumberClientHub");

            app.MapHub<TafsilNumberAccountingHub>("/TafsilNumberAccountingHub");

            app.MapHub<DescClientHub>("/DescClientHub");

            app.MapHub<DescAccountingHub>("/DescAccountingHub");

            app.MapHub<CallingLogDetailClientHub>("/CallingLogDetailClientHub");

            app.MapHub<CallingLogDetailAccountingHub>("/CallingLogDetailAccountingHub");

            app.MapHub<CustomerAccountingHub>("/CustomerAccountingHub");

            app.MapHub<CustomerClientHub>("/CustomerClientHub");

            app.MapHub<LocalSettingClientHub>("/LocalSettingClientHub");

            app.MapHub<LocalSettingAccountinHub>("/LocalSettingAccountingHub");

            app.MapHub<OrderAccountingHub>("/OrderAccountingHub");

            app.MapHub<OrderClientHub>("/OrderClientHub");

            app.MapHub<MetaDataAccountinHub>("/MetaDataAccountigHub");

            app.MapHub<MetaDataClientHub>("/MetaDataClientHub");

            app.MapHub<CustomerRoleAccountingHub>("/CustomerRoleAccountingHub");

            app.MapHub<CustomerRuleClientHub>("/CustomerRuleClientHub");

            app.MapHub<VisitorAreaClientHub>("/VisitorAreaClientHub");

            app.MapHub<VisitorAreaAccountingHub>("/VisitorAreaAccountingHub");

            app.MapHub<CusGroupAccountingHub>("/CusGroupAccountingHub");

            app.MapHub<CusGroupClientHub>("/CusGroupClientHub");

            app.MapHub<CusTitelAccountingHub>("/CusTitelAccountingHub");

            app.MapHub<CusTitelClientHub>("/CusTitelClientHub");

            app.MapHub<MoeinClientHub>("/MoeinClientHub");

            app.MapHub<MoeinAccountingHub>("/MoeinAccountingHub");

            app.MapHub<KolClientHub>("/KolClientHub");

            app.MapHub<KolAccountingHub>("/KolAccountngHub");

            app.MapHub<AccountAccountingClientHub>("/AccountAccountingHub");

            app.MapHub<AccountClientHub>("/AccountClientHub");

            app.MapHub<MoeinTafsilGroupRelationsClientHub>("/MoeinTafsilGroupRelationsClientHub");

            app.MapHub<MoeinTafsilGroupRelationsAccountingHub>("/MoeinTafsilGroupRelationsAccountingHub");

            app.MapHub<NoteAccountingHub>("/NoteAccountingHub");

            app.MapHub<NoteClientHub>("/NoteClientHub");

            app.MapHub<NoteGroupAccountingHub>("/NoteGroupAccountingHub");

            app.MapHub<NoteGroupClientHub>("/NoteGroupClientHub");

            app.MapHub<CashierLogClientHub>("/CashierLogClientHub");

            app.MapHub<CashierLogAccountingHub>("/CashierLogAccountingHub");

            app.MapHub<CallingLogClientHub>("/CallingLogClientHub");

            app.MapHub<CallingLogAccountingHub>("/CallingLogAccountingHub");

            app.MapHub<ReceptionAccountingHub>("/ReceptionAccountingHub");

            app.MapHub<ReceptionClientHub>("/ReceptionClientHub");

            #endregion

            // Server connections start on their own thread, so they run at the same time as the
            // web host that app.Run starts next.
            new Thread(async () => { await IssabelUtilities.ConnectToIssableServersAsync(); }).Start();

            // Blocks until the host shuts down. Control then returns through the service handler
            // to Main's finally block.
            app.Run();
        }
        catch (Exception ex)
        {
            // Startup failures such as a missing settings file or a bad address are logged here
            // and not rethrown.
            Log.Error(ex, "");
        }
    }
}
