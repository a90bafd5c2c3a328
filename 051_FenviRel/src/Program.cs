/*
 * Runs a command-line program with two subcommands. "service" hosts an ASP.NET Core web app with
 * controllers and SignalR hubs on a Kestrel endpoint. "firewall add" uses PowerShell to replace an
 * inbound TCP firewall rule for a port. Main first builds the Serilog logger, the error handler
 * and tracing, all tagged with the lock serial, then parses the arguments. The service action
 * passes its options to the host setup through static fields rather than parameters, so those
 * fields must be set before MainAsync runs. One static cancellation source supplies the token for
 * all async work and is cancelled when Main ends.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Server.Kestrel.Core;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using FenviRel.Business;
using FenviRel.SignalRHub;
using FenviRel.SystemVariable;
using PacketParser;
using PacketParser.Entities;
using PacketParser.LkService;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.Json;
using Serilog;
using System.CommandLine;
using System.Management.Automation;
using PacketParser.Settings.Host;
using Microsoft.AspNetCore.Mvc;
using PacketParser.Performance;

namespace FenviRel;

/// <summary>
/// Static state here is shared between the command-line actions and the host configuration methods,
/// which read it instead of taking parameters.
/// </summary>
internal static class Program
{
    /// <summary>
    /// Set in UTC just before the web app starts running, so it is the default value until startup
    /// has finished.
    /// </summary>
    public static DateTime StartTimeUtc { get; set; }

    /// <summary>
    /// Assigned in MainAsync from the builder; ConfigureHostingOptions and ConfigureServices read
    /// it, so they only work after that assignment.
    /// </summary>
    private static IConfigurationRoot configuration;
    /// <summary>
    /// Filled by the service action; an empty string and -1 are sentinels meaning "take the value
    /// from the Host section" instead.
    /// </summary>
    private static string ipParam;
    private static int portParam;
    private static FileInfo settingsParam;
    /// <summary>
    /// Its token is handed to every async call, and the source is cancelled and nulled in Main's
    /// finally block.
    /// </summary>
    private static CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();


    [STAThread]
    public static async Task<int> Main(string[] args)
    {
        using var jaegerMonitor = new JaegerMonitor("Main");
        var stringBuilder = new StringBuilder();

        try
        {
            var token = cancellationTokenSource.Token;

            // Falls back to an empty string when the assembly has no version, so the log property
            // is never null.
            var currentVersion = Assembly.GetExecutingAssembly().GetName().Version?.ToString() ?? "";

            // The serial is fetched before the logger exists because it is an enrichment property;
            // an exception here reaches the outer catch while Log still has Serilog's default
            // silent logger.
            var lkSerial = await EnvironmentBusiness.GetLkSerialAsync(token: token).ConfigureAwait(false);
            // Microsoft and System categories are raised to Warning; events go to the console and
            // to the Windows event log "LockService", with manageEventSource letting Serilog
            // create the source if missing.
            Log.Logger = new LoggerConfiguration().
                MinimumLevel.Override("Microsoft", Serilog.Events.LogEventLevel.Warning).
                MinimumLevel.Override("System", Serilog.Events.LogEventLevel.Warning).
                Enrich.FromLogContext().
                Enrich.With(new CallerEnricher()).
                Enrich.WithProperty("Source", ENSource.LKService).
                Enrich.WithProperty("Version", currentVersion).
                Enrich.WithProperty("Path", "LockService").
                Enrich.WithProperty("LkSerial", lkSerial).
                WriteTo.Console().
                WriteTo.EventLog(
                    source: ENSource.LKService.ToString(),
                    logName: "LockService",
                    manageEventSource: true).
                CreateLogger();

            WebErrorLog.Instance.Information("lkService started.");

            ErrorHandler.AddHandler(ErroHandler.Logger.LoggerInstance, useEmail: false, useFile: false, useGraylog: false,
                currentVersion, ENSource.LKService, AppDomain.CurrentDomain.BaseDirectory, lkSerial: lkSerial,
                cancellationToken: token);

            // Tracing setup has its own try so that a failure is only logged and startup still
            // continues to the command parsing.
            try
            {
                var jaegerBuilder = new JaegerBuilder()
                    .SetEnabled(true)
                    .SetVersion(currentVersion)
                    .SetSource(ENSource.LKService)
                    .SetServiceName(ENSource.LKService.GetDisplay())
                    .SetLock(lkSerial.ToString())
                    .SetExpireDate(new DateTime(2026, 9, 20));


                jaegerBuilder.Build(token);

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

            var rootCommand = new RootCommand("")
            {
                Description = "This application establishes connections to lock and hosts a signalr hub to answer commands."
            };
            AddCommands(rootCommand, token);
            // The value returned by the invoked command action becomes the process exit code.
            return await rootCommand.Parse(args).InvokeAsync().ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            Log.Fatal(ex, "Fatal");
            stringBuilder.AppendLine($"Exception:\r\n{ex.Message}\r\nInsserException\r\n{ex.InnerException?.Message}InnerInsserException\r\n{ex.InnerException?.InnerException?.Message}");
            // Any exception that escapes parsing or the command actions turns into exit code -1
            // after a fatal log entry.
            return -1;
        }
        finally
        {
            // The logger is flushed first, then the token is cancelled so that background work
            // started with it, such as the web service check, is told to stop.
            Log.CloseAndFlush();
            cancellationTokenSource?.Cancel();
            cancellationTokenSource = null;
        }
    }
    private static void AddCommands(RootCommand rootCommand, CancellationToken token)
    {
        AddServiceCommand(rootCommand, token);
        AddFirewallCommand(rootCommand);
    }

    /// <summary>
    /// Builds the "firewall" group with its single "add" child; errors are logged but not rethrown,
    /// so the root command still gets the service command.
    /// </summary>
    private static void AddFirewallCommand(Command command)
    {
        using var jaegerMonitor = new JaegerMonitor("AddFirewallCommand");
        try
        {
            var firewallCommand = new Command("firewall");
            AddFirewallAddCommand(firewallCommand);
            command.Add(firewallCommand);
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    private static void AddFirewallAddCommand(Command command)
    {
        using var jaegerMonitor = new JaegerMonitor("AddFirewallAddCommand");
        try
        {
            // When the argument is omitted it defaults to 6000, so "firewall add" alone creates
            // the rule for port 6000.
            var portArgument = new Argument<int>("port")
            {
                DefaultValueFactory = (result) => 6000,
                Description = "Inbound port of firewall rule"
            };
            var addCommand = new Command("add");
            addCommand.Arguments.Add(portArgument);
            command.Add(addCommand);
            addCommand.SetAction((result) =>
            {
                var port = result.GetValue<int>("port");
                CheckFirewall(port);
            });
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    /// <summary>
    /// Runs three separate PowerShell instances in turn: query, remove if found, then create. The
    /// rule is judged to exist when the query leaves its error stream empty, because
    /// Get-NetFirewallRule writes an error when no rule has that name.
    /// </summary>
    private static void CheckFirewall(int port)
    {
        using var jaegerMonitor = new JaegerMonitor("CheckFirewall");
        try
        {
            var command = PowerShell.Create();
            // The execution policy change is scoped to this PowerShell process only.
            command.AddScript("Set-ExecutionPolicy -ExecutionPolicy Unrestricted -Scope Process");
            command.AddScript("Import-Module NetSecurity");
            command.AddScript($"Get-NetFirewallRule -Name lockService{port}");
            command.Invoke();
            var hasRule = !command.Streams.Error.Any();
            if (hasRule)
            {
                // A fresh instance is created so the earlier scripts and their error records are
                // not run or counted again.
                command = PowerShell.Create();
                command.AddScript($"Remove-NetFirewallRule -Name LockService{port}");
                command.Invoke();
            }

            command = PowerShell.Create();
            // For port 6000 this creates a rule named LockService6000, displayed as "Allow Lock on
            // port 6000", allowing inbound TCP on that port.
            command.AddScript($"New-NetFirewallRule -Name LockService{port} -DisplayName \"Allow Lock on port {port}\" -Direction Inbound -LocalPort {port} -Protocol TCP -Action Allow");
            command.Invoke();
            // A failed creation is only logged; the command still completes without an error exit.
            if (command.Streams.Error.Any())
            {
                WebErrorLog.Instance.StartLog("Failed to add the rule");
            }
            else
            {
                Log.Information("Succesful!");
            }
        }
        catch (Exception ex)
        {
            // Exceptions are logged as fatal but swallowed, so the firewall action never fails the
            // process.
            Log.Fatal(ex, "Fatal error while adding firewall rule");
        }
    }
    private static void AddServiceCommand(Command command, CancellationToken token)
    {
        using var jaegerMonitor = new JaegerMonitor("AddServiceCommand");
        try
        {
            // The default file name is resolved against the current working directory when the
            // FileInfo is created.
            var settingsOption = new Option<FileInfo>("--settings", "-s")
            {
                DefaultValueFactory = (result) => new FileInfo("appsettings.json"),
                Description = "Settings file path"
            };
            // The defaults "" and -1 are the sentinels that ConfigureHostingOptions replaces with
            // settings-file values.
            var ipOption = new Option<string>("--ip", "-i")
            {
                DefaultValueFactory = (result) => "",
                Description = "Kestrel server IP"
            };
            var portOption = new Option<int>("--port", "-p")
            {
                DefaultValueFactory = (result) => -1,
                Description = "Kestrel server port"
            };

            var serviceCommand = new Command("service");
            serviceCommand.Add(settingsOption);
            serviceCommand.Add(ipOption);
            serviceCommand.Add(portOption);

            command.Add(serviceCommand);
            // The option values are copied into static fields before MainAsync, because the host
            // setup reads those fields rather than receiving them as arguments.
            serviceCommand.SetAction(async (result) =>
            {
                var ip = result.GetValue<string>("--ip");
                var port = result.GetValue<int>("--port");
                settingsParam = result.GetValue<FileInfo>("--settings");
                try
                {
                    ipParam = ip;
                    portParam = port;
                    await MainAsync(token).ConfigureAwait(false);
                    // Reached only after MainAsync returns, that is after the web host has
                    // stopped.
                    Log.Information($"serviceLock Whith Ip{ip} port{port} run");
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is rethrown without a fatal log entry, since it is a normal
                    // shutdown path.
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Fatal(ex, "Fatal error while running lock service");
                    throw;
                }

            });
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            // Rethrown so that a failure while building the service command aborts Main through
            // its outer catch.
            throw;
        }

    }

    /// <summary>
    /// Merges the command line with the Host section, and the command line wins when given. For
    /// example, --port -1 with Host:Port 5000 gives 5000, while --port 7000 gives 7000 whatever the
    /// file says.
    /// </summary>
    private static ServerEffectiveConfig ConfigureHostingOptions(IServiceCollection services)
    {
        using var jaegerMonitor = new JaegerMonitor("ConfigureHostingOptions");
        try
        {
            var hostingOptions = new HostingOptions();
            configuration.GetSection("Host").Bind(hostingOptions);
            var finalIp = string.IsNullOrEmpty(ipParam)
                ? hostingOptions.Ip
                : ipParam;
            var finalPort = portParam == -1
                ? hostingOptions.Port
                : portParam;
            var serverConfig = new ServerEffectiveConfig(finalIp, finalPort);
            // Registered as a singleton so that other services can resolve the effective address.
            services.AddSingleton(serverConfig);
            return serverConfig;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
    }

    private static Task ConfigureHosting(ConfigureWebHostBuilder host, ServerEffectiveConfig serverConfig)
    {
        using var jaegerMonitor = new JaegerMonitor("ConfigureHosting");
        try
        {
            // The callback runs later, when Kestrel options are built, so an invalid or empty Ip
            // makes IPAddress.Parse throw there, outside this method's catch.
            host.ConfigureKestrel(options =>
            {
                options.Listen(System.Net.IPAddress.Parse(serverConfig.Ip), serverConfig.Port);
                // A null limit removes the cap on request body size.
                options.Limits.MaxRequestBodySize = null;
            });
            return Task.CompletedTask;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
    }

    private static async Task MainAsync(CancellationToken token)
    {
        using var jaegerMonitor = new JaegerMonitor("MainAsync");
        try
        {
            // Subscribes to process exit so a final log line and a flush happen even when the host
            // is torn down abruptly.
            AppDomain.CurrentDomain.ProcessExit += CurrentDomain_ProcessExit;

            // No arguments are passed, so command-line values reach the host only through the
            // static fields.
            var builder = WebApplication.CreateBuilder();
            configuration = builder.Configuration;
            // The settings file is added last, so its keys override earlier default sources;
            // optional: true means a missing file is not an error.
            builder.Configuration.AddJsonFile(settingsParam?.FullName ?? "appsettings.json", optional: true);
            // Order matters: configuration must be assigned and the JSON file added before these
            // two calls read it.
            var serverOptions = ConfigureHostingOptions(builder.Services);
            ConfigureServices(builder.Services, serverOptions);

            await ConfigureHosting(builder.WebHost, serverOptions).ConfigureAwait(false);
            WebErrorLog.Instance.StartLog($"starting... service lockService Ip:{serverOptions.Ip} Port:{serverOptions.Port}");
            var app = builder.Build();

            if (app.Environment.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }
            else
            {
                // Outside Development every unhandled exception becomes a fixed JSON 500 body with
                // no details of the error.
                app.UseExceptionHandler(exceptionHandlerApp =>
                {
                    exceptionHandlerApp.Run(async context =>
                    {
                        context.Response.StatusCode = 500;
                        context.Response.ContentType = "application/json";
                        await context.Response.WriteAsync(@"{""error"":""An unexpected error occurred.""}");
                    });
                });
            }
            if (app.Environment.IsDevelopment())
            {
                app.UseSwagger();
                app.UseSwaggerUI();
            }

            // Routing must come before authorization, and both before the endpoints are mapped.
            app.UseRouting();


            app.UseAuthorization();


            app.MapControllers();
            app.MapHub<CheckActivationHub>("/CheckActivationHub");
            app.MapHub<LkEnvironmentHub>("/LkEnvironmentHub");
            app.MapHub<DemoHub>("/DemoHub");
            app.MapHub<ActivationCodeHub>("/ActivationCodeHub");
            app.MapHub<SoftWareSerialManagerHub>("/SoftWareSerialManagerHub");
            app.MapHub<LkServerHub>("/LkServerHub");



            // Client lists for both packages are cleared at startup so that entries saved by a
            // previous run do not remain; a null result skips the write.
            var settings = await EnvironmentBusiness.GetLockInformationAsync(Package.Accounting, token).ConfigureAwait(false);

            if (settings != null)
            {
                settings.ListOfClient.Clear();
                await EnvironmentBusiness.SetLockInformationAsync(settings, Package.Accounting, token).ConfigureAwait(false);
            }
            var lockInformation = await EnvironmentBusiness.GetLockInformationAsync(Package.Hozoor, token).ConfigureAwait(false);
            if (lockInformation != null)
            {
                lockInformation.ListOfClient.Clear();
                await EnvironmentBusiness.SetLockInformationAsync(lockInformation, Package.Hozoor, token).ConfigureAwait(false);
            }
            // Fire-and-forget: the task is discarded, so its exceptions are not observed here, and
            // it stops through the shared token.
            _ = Task.Run(() => ChechLkWithWebService.CheckLKWithWebServiceAsync(token: token).ConfigureAwait(false));

            SaveLogEvent($"started service! lockService Ip:{serverOptions.Ip} Port:{serverOptions.Port}");
            StartTimeUtc = DateTime.UtcNow;
            // Disposed early so the trace span covers only startup and not the whole lifetime of
            // the host.
            jaegerMonitor.Dispose();
            // Blocks until the token is cancelled or the host shuts down.
            await app.RunAsync(token);

        }
        catch (Exception ex)
        {
            // Logged through several channels and then rethrown, so the service action's catch
            // also sees the failure.
            SaveLogEvent("Error on starting service lockService\r\n" + ex.Message);
            Log.Fatal(ex, "");
            WebErrorLog.Instance.StartLog(ex);
            Log.CloseAndFlush();
            throw;
        }
        finally
        {
            // Runs on both a normal stop and a failure.
            SaveLogEvent("Finished service!(application finally!) lockService.");
            Log.CloseAndFlush();
        }
    }
    private static void CurrentDomain_ProcessExit(object sender, EventArgs e)
    {
        using var jaegerMonitor = new JaegerMonitor("CurrentDomain_ProcessExit");
        SaveLogEvent("CurrentDomain_ProcessExit");
        Console.WriteLine("exit");
        Log.CloseAndFlush();
    }
    /// <summary>
    /// Never throws: the outer catch swallows every error, and the inner try lets the file write
    /// still happen when the log call fails.
    /// </summary>
    private static void SaveLogEvent(string message)
    {
        using var jaegerMonitor = new JaegerMonitor("SaveLogEvent");
        try
        {
            try
            {
                WebErrorLog.Instance.Information(message);
            }
            catch { }

            // A fixed path at the drive root; writing there may fail without rights, which the
            // outer catch silently absorbs.
            var path = "c:\\fenviRelLog.txt";

            if (File.Exists(path))
            {
                // Both branches write the same line with a local-time timestamp; WriteAllText
                // creates the file when it does not yet exist.
                File.AppendAllText(path, $"\r\n{DateTime.Now}) {message}");
            }
            else
            {
                File.WriteAllText(path, $"\r\n{DateTime.Now}) {message}");
            }

        }
        catch
        {
        }
    }

    [STAThread]
    private static void ConfigureServices(IServiceCollection services, ServerEffectiveConfig options)
    {
        using var jaegerMonitor = new JaegerMonitor("ConfigureServices");
        try
        {
            // 10 * 1024 * 1024 = 10,485,760 bytes per incoming hub message.
            services.AddSignalR(e =>
            {
                // Set MaximumReceiveMessageSize to 10 MB
                e.MaximumReceiveMessageSize = 10 * 1024 * 1024;
            })
                .AddNewtonsoftJsonProtocol();
            services.AddSingleton<Microsoft.AspNetCore.SignalR.Protocol.IHubProtocol, TrailingTokenHubProtocol>();

            // Binds the LkCache section for the client cache singleton and its hosted cleanup
            // service.
            services.Configure<FenviRel.Services.LkCacheOptions>(configuration.GetSection("LkCache"));
            services.AddSingleton<FenviRel.Services.LkServerClientCache>();
            services.AddHostedService<FenviRel.Services.LkServerCacheCleanupService>();
            services.AddHttpContextAccessor();
            services.AddSingleton<FenviRel.LockV2.Services.LockV2Service>();
            // Both interfaces resolve through the concrete registration, so they share one
            // LockV2Service instance instead of creating separate singletons.
            services.AddSingleton<FenviRel.LockV2.Services.ILockV2Service>(p => p.GetRequiredService<FenviRel.LockV2.Services.LockV2Service>());
            services.AddSingleton<FenviRel.LockV2.Services.ITaskServices>(p => p.GetRequiredService<FenviRel.LockV2.Services.LockV2Service>());
            // Scoped, so a new instance is created for each request.
            services.AddScoped<FenviRel.LockV2.Services.IHttpContextService, FenviRel.LockV2.Services.HttpContextService>();

            services.AddControllers().AddNewtonsoftJson(@as =>
            {
                // Null properties are left out of controller JSON responses.
                @as.SerializerSettings.NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore;

            });

            // Requests with no version are treated as 1.0, and supported versions are reported in
            // responses.
            services.AddApiVersioning(by =>
            {
                by.DefaultApiVersion = new Asp.Versioning.ApiVersion(1, 0);
                by.AssumeDefaultVersionWhenUnspecified = true;
                by.ReportApiVersions = true;
            })
                    .AddApiExplorer(e =>
                    {
                        // Formats the API explorer group names by version and puts the version
                        // into route templates that contain a version parameter.
                        e.GroupNameFormat = "'v'VVV";
                        e.SubstituteApiVersionInUrl = true;
                    });

            services.AddEndpointsApiExplorer();
            services.AddSwaggerGen();
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }

    }
}
