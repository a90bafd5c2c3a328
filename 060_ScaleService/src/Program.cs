/*
 * Runs as a command-line program with two commands: "service" and "firewall add". The service
 * command copies its options into static fields and calls MainAsync. MainAsync sets the language
 * and the Serilog logger, then reads the settings file and environment variables. It works out the
 * Kestrel address, then checks and upgrades the database before registering services, and finally
 * maps the SignalR hubs and runs the web host. "firewall add" uses PowerShell to replace the
 * inbound TCP rule for a port.
 */
namespace ScaleService {
	using System;
	using System.CommandLine;
	using System.CommandLine.NamingConventionBinder;
	using System.Data.SqlClient;
	using System.IO;
	using System.Linq;
	using System.Management.Automation;
	using System.Reflection;
	using System.Threading.Tasks;
	using Microsoft.AspNetCore.Builder;
	using Microsoft.AspNetCore.Hosting;
	using Microsoft.Extensions.Configuration;
	using Microsoft.Extensions.DependencyInjection;
	using PacketParser;
	using PacketParser.BusinessLayer;
	using PacketParser.Entities;
	using PacketParser.Performance;
	using ScaleDal_CSharp.Classes;
	using ScaleService.BackgroundServices;
	using ScaleService.Extensions;
	using ScaleService.Hubs;
	using ScaleService.Services;
	using Serilog;
	using ILogger = Serilog.ILogger;

	internal static class Program {

		#region Fields

		private static string settingsPath;
		private static string ipParam;
		/// <summary>
		/// A value of -1 means no port was given on the command line, so ConfigureHostingOptions
		/// falls back to Host:Port from configuration.
		/// </summary>
		private static int portParam;
		/// <summary>
		/// When empty, ConfigureServices uses the "Default" connection string from configuration
		/// instead.
		/// </summary>
		private static string connectionStringParam;
		private static IServiceProvider serviceProvider;
		/// <summary>
		/// Built at the start of MainAsync. ConfigureHostingOptions and ConfigureServices both read
		/// it, so they must run after that point.
		/// </summary>
		private static IConfigurationRoot configuration;

		private static Serilog.Core.Logger uiLogger;

		#endregion

		#region Methods

		/// <summary>
		/// Returns the exit code produced by the invoked command handler. An exception escaping the
		/// parser is logged as fatal and mapped to 0.
		/// </summary>
		public static async Task<int> Main(string[] args) {
			try {
				RootCommand rootCommand = new("This application establishes connections to scales and hosts a signalr hub to answer commands.");
				AddServiceCommand(rootCommand);
				AddFirewallCommand(rootCommand);
				int i = await rootCommand.InvokeAsync(args);
				return i;
			} catch (Exception ex) {
				Log.Fatal(ex, "Fatal");
				return 0;
			} finally {
				Log.CloseAndFlush();
			}
		}

		private static void AddServiceCommand(Command command) {
			// A relative path such as the default appsettings.json becomes absolute through
			// FileInfo.FullName, resolved against the current working directory.
			Option<FileInfo> settingsOption = new(
				"--settings",
				getDefaultValue: () => new FileInfo("appsettings.json"),
				description: "Settings file path"
			) {
					IsRequired = false
				};
			settingsOption.AddAlias("-s");
			// An empty string means no override; the Host:Ip setting is used instead.
			Option<string> ipOption = new(
								"--ip",
								getDefaultValue: () => "",
								description: "Kestrel server IP"
							) {
					IsRequired = false
				};
			ipOption.AddAlias("-i");
			// -1 is the marker for "not given" that ConfigureHostingOptions checks before using
			// the configured port.
			Option<int> portOption = new(
								"--port",
								getDefaultValue: () => -1,
								description: "Kestrel server port"
							) {
					IsRequired = false
				};
			portOption.AddAlias("-p");
			Option<string> connectionStringOption = new(
								"--connection-string",
								getDefaultValue: () => "",
								description: "Database connection string"
							) {
					IsRequired = false
				};
			connectionStringOption.AddAlias("-c");
			Command serviceCommand = new("service") {
					settingsOption,
					ipOption,
					portOption,
					connectionStringOption
				};
			command.Add(serviceCommand);
			// The naming-convention binder matches lambda parameters to options by name, with
			// --connection-string binding to connectionString. Renaming a parameter breaks that
			// binding. Exceptions are logged here and not passed back to Main.
			serviceCommand.Handler = CommandHandler.Create(
								async (FileInfo settings, string ip, int port, string connectionString) => {
									try {
										settingsPath = settings.FullName;
										ipParam = ip;
										portParam = port;
										connectionStringParam = connectionString;
										await MainAsync();
									} catch (Exception ex) {
										Log.Fatal(ex, "Fatal error while running scale service");
									}
								}
							);
		}

		private static void AddFirewallCommand(Command command) {
			Command firewallCommand = new("firewall");
			AddFirewallAddCommand(firewallCommand);
			command.Add(firewallCommand);
		}

		private static void AddFirewallAddCommand(Command command) {
			// Without an argument, "firewall add" uses port 6000 and creates the rule
			// ScaleService6000.
			Argument<int> portArgument = new(
								"port",
								getDefaultValue: () => 6000,
								description: "Inbound port of firewall rule"
							);
			Command addCommand = new("add");
			addCommand.AddArgument(portArgument);
			command.Add(addCommand);
			addCommand.Handler = CommandHandler.Create<int>(CheckFirewall);
		}

		private static void InitLogger(string version) {
			string basePath = "";
			long lkSerial = EnvironmentManager<long>.GetValue("LkSerial");
			// A positive LkSerial adds its own folder level. For example, 42 gives
			// BaseDirectory\Logger\LogScale\42, and 0 gives BaseDirectory\Logger\LogScale.
			if (lkSerial > 0) {
				basePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logger", @"LogScale", lkSerial.ToString());
			} else {
				basePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logger", @"LogScale");
			}
			string file_path_NotSent = Path.Combine(basePath, "NotSent");

			// Everything is logged from Verbose upward, except sources under the Microsoft and
			// System namespaces, which are raised to Warning. Output goes to the console and to
			// the Windows event log under the ENSource.Scale source.
			Log.Logger = new LoggerConfiguration()
				 .MinimumLevel.Override("Microsoft", Serilog.Events.LogEventLevel.Warning)
				 .MinimumLevel.Override("System", Serilog.Events.LogEventLevel.Warning)
				 .MinimumLevel.Verbose()
				 .Enrich.FromLogContext()
				 .Enrich.With<CallerEnricher>()
				 .Enrich.WithProperty(name: "Source", value: ENSource.Scale.ToString())
				 .Enrich.WithProperty(name: "Version", value: version)
				 .Enrich.WithMachineName()
				 .Enrich.WithEnvironmentUserName()
				 .Enrich.WithProperty(name: "Path", value: "ScaleService")
				 .Enrich.FromLogContext()
				 .Enrich.WithProperty(name: "LkSerial", value: lkSerial)
				 .WriteTo.Console(outputTemplate: "[{Timestamp:HH:mm:ss} {Level:u3}] {Message:lj}{NewLine}{Exception}")
				 .WriteTo.EventLog(ENSource.Scale.ToString(), logName: "Telvebex_Scale", manageEventSource: true, outputTemplate: "{Message}{NewLine}{Exception}")
				 .CreateLogger();



			// Registers the shared error handler with file creation, stopping and message sending
			// all turned off.
			ErrorHandler.AddHandler(logger: PacketParser.Performance.ErroHandler.Logger.LoggerInstance,
													createFile_InProject: false,
													createFile_InInstallerPath: false,
													createFile_InAppData: false,
													version: version,
													source: ENSource.Scale,
													installerPath: AppDomain.CurrentDomain.BaseDirectory,
													lkSerial: lkSerial,
													errorDetailPublicPath: "accountingerrorlog",
													errorDetailPrivatePath: "accountingerrorlog",
													publicFileSize: 10,
													privateFileSize: 30,
													minimumLevel_LogIn_PublicFile: Microsoft.Extensions.Logging.LogLevel.Error,
													detailError_LogIn_PublicFile: false,
													minimumLevel_LogIn_PrivateFile: Microsoft.Extensions.Logging.LogLevel.Debug,
													tip_text: "",
													stop: false,
													stopLevel: Microsoft.Extensions.Logging.LogLevel.Error,
													sendMessage: false,
													sendMessageLevel: Microsoft.Extensions.Logging.LogLevel.Error,
													reportMSG: "");
		}

		private static async Task MainAsync() {
			try {
				// Language and logger are set first so that everything after them can log and
				// produce localized text.
				PacketParser.LanguageAndCalendar.Instance.ChangeLanguage(language: PacketParser.Assistance.MultiLingual.LanguageTypes.Farsi, path: Path.Combine("LanguageFarsi.csv"), createNewFile: false, ENSource.Scale);
				InitLogger(Assembly.GetExecutingAssembly().GetName()?.Version?.ToString() ?? "");
				var builder = WebApplication.CreateBuilder();
				// A brand's service that cannot list its scales (no database yet) stops alone; the hubs keep
				// answering, so the database can be built through the service hub and the services reset.
				builder.Services.Configure<Microsoft.Extensions.Hosting.HostOptions>(o => o.BackgroundServiceExceptionBehavior = Microsoft.Extensions.Hosting.BackgroundServiceExceptionBehavior.Ignore);
				// The settings file is optional: if it is missing, only environment variables are
				// read. Environment variables are added later, so they override JSON keys with the
				// same name.
				configuration = new ConfigurationBuilder()
				  .SetBasePath(Directory.GetCurrentDirectory())
				  .AddJsonFile(settingsPath, optional: true)
				  .AddEnvironmentVariables()
				  .Build();
				// Must run after configuration is built. The resulting address is both registered
				// as a singleton and passed to Kestrel.
				ServerEffectiveConfig serverOptions = ConfigureHostingOptions(builder.Services);
				// Awaited because it checks and upgrades the database before the app is built, so
				// startup waits for that work.
				await ConfigureServices(builder.Services);
				await ConfigureHosting(builder.WebHost, serverOptions);
				WebApplication app = builder.Build();
				serviceProvider = app.Services;
				// Each hub is reachable at the path given here, which clients must use when
				// connecting.
				app.UseRouting();
				app.MapHub<ScaleHub>("/scaleHub");
				app.MapHub<ProductGroupHub>("/productGroupHub");
				app.MapHub<ProductHub>("/productHub");
				app.MapHub<ReportsHub>("/reportsHub");
				app.MapHub<ScaleInfoHub>("/scaleInfoHub");
				app.MapHub<ScaleMemoryHub>("/scaleMemoryHub");
				app.MapHub<ScaleMessage_ReadSaleHub>("/scaleMessage_ReadSaleHub");
				app.MapHub<ScaleMessage_WriteMemHub>("/scaleMessage_WriteMemHub");
				app.MapHub<SettingsHub>("/settingsHub");
				app.MapHub<ScalePrdVahedHub>("/prdvahedhub");
				app.MapHub<ServiceHub>("/servicehub");
				// Blocks until the host shuts down.
				app.Run();
			} catch (Exception ex) {
				Log.Fatal(ex, "");
				WebErrorLog.Instance.StartLog(ex);
				// Waits ten seconds before rethrowing to the service command handler, which logs
				// the error again.
				await Task.Delay(10000);
				throw;
			} finally {
				Log.CloseAndFlush();
			}
		}

		/// <summary>
		/// Picks the connection string, then checks and upgrades the database and stores the
		/// outcome in a FendadorResult singleton for other components to read. It then registers
		/// SignalR, the messaging and connection services, and the brand background services.
		/// Exceptions are logged and swallowed, so the builder continues with whatever was
		/// registered before the failure.
		/// </summary>
		private static async Task ConfigureServices(IServiceCollection services) {
			try {
				string version = Assembly.GetAssembly(typeof(Program))?.GetName().Version?.ToString() ?? "";
				services.AddSingleton<IConfiguration>(configuration);
				ConnectionStringOptions conStringOption = new ConnectionStringOptions();
				// For example, -c "Server=x" wins over ConnectionStrings:Default, and an empty -c
				// falls back to it.
				conStringOption.Default = String.IsNullOrEmpty(connectionStringParam) ? configuration.GetConnectionString("Default") : connectionStringParam;
				services.AddSingleton(conStringOption);
				services.AddSingleton<CalmeniaManagerStore>();
				LogCache loggerFactory = services.AddNpObservability(version);
				var ret1 = await DataBaseExistAsync(connectionString: conStringOption.Default, logger: loggerFactory.Get("scale"));
				// When the database cannot be opened, the upgrade is not tried and that error is the outcome.
				var ret = ret1.HasError ? ret1 : await UpgradeDb(serviceVersion: version, connectionString: conStringOption.Default, logger: loggerFactory.Get("scale"));
				services.AddSingleton(new FendadorResult { Result = ret });

				services.AddSignalR()
					.AddNewtonsoftJsonProtocol();

				services.AddMessageAggregator();

				services.AddConnectionManager(connectionString: conStringOption.Default);
				services.AddSingleton<PacketParser.Assistance.Net.TcpListenerManager<Connection.TcpServerConnectionBase>>();
				services.AddSingleton<ScaleInfoStatusWatcher>();
				services.AddSingleton<CalmeniaBackgroundService>();
				services.AddSingleton<DibalBackgroundService>();
				services.AddSingleton<SadrBackgroundService>();
				services.AddSingleton<RadinBackgroundService>();
				services.AddSingleton<PandBackgroundService>();
				services.AddSingleton<TakinBackgroundService>();
				services.AddSingleton<DaldaRo_PosScaleBackgroundService>();
				services.AddSingleton<CalbevanBackgroundService>();
				// Each hosted service is resolved from its singleton registration. The instance
				// the host runs is therefore the same one other services receive by injection, not
				// a second copy.
				services.AddHostedService(sp => sp.GetService<CalmeniaBackgroundService>());
				services.AddHostedService(sp => sp.GetService<DibalBackgroundService>());
				services.AddHostedService(sp => sp.GetService<SadrBackgroundService>());
				services.AddHostedService(sp => sp.GetService<RadinBackgroundService>());
				services.AddHostedService(sp => sp.GetService<PandBackgroundService>());
				services.AddHostedService(sp => sp.GetService<TakinBackgroundService>());
				services.AddHostedService(sp => sp.GetService<CalbevanBackgroundService>());
				// Hosted services start in the order they are added here, which differs from the
				// singleton order for the last two.
				services.AddHostedService(sp => sp.GetService<DaldaRo_PosScaleBackgroundService>());
			} catch (Exception x) {
				WebErrorLog.Instance.StartLog(x);
			}
		}

		private static async Task ConfigureHosting(ConfigureWebHostBuilder host, ServerEffectiveConfig serverConfig) {
			try {
				host.ConfigureKestrel(options => {
					options.Listen(System.Net.IPAddress.Parse(serverConfig.Ip), serverConfig.Port);
				});
			} catch (Exception ex) {
				WebErrorLog.Instance.StartLog(ex);
				throw;
			}

		}

		private static ServerEffectiveConfig ConfigureHostingOptions(IServiceCollection services) {
			try {
				HostingOptions hostOptions = new();
				configuration.GetSection("Host").Bind(hostOptions);

				string ip = string.IsNullOrEmpty(ipParam) ? hostOptions.Ip : ipParam;
				if (ip.ToLower() == "localhost") {
					ip = "127.0.0.1";
				}

				int port = portParam == -1 ? hostOptions.Port : portParam;
				var serverEffectiveConfig = new ServerEffectiveConfig(ip, port);

				services.AddSingleton(serverEffectiveConfig);
				return serverEffectiveConfig;
			} catch (Exception ex) {
				WebErrorLog.Instance.StartLog(ex);
				throw;
			}
		}

		/// <summary>
		/// Opens and immediately closes a connection only to prove the database is reachable. A
		/// failure is logged at Information level and recorded in the returned result rather than
		/// thrown.
		/// </summary>
		private static async Task<ReturnedSaveFuncInfo> DataBaseExistAsync(string connectionString, ILogger logger) {

			ReturnedSaveFuncInfo ret = new();
			using var cn = new SqlConnection(connectionString);
			try {
				await cn.OpenAsync();
				cn.Close();
			} catch (Exception ex) {
				logger.Information(ex, "Could not open database connection. Check the connection string.");
				ret.AddReturnedValue(ex);
			}

			return ret;
		}

		/// <summary>
		/// Compares the service version with the version stored in the database. With no stored
		/// version, the setup script runs. If the service's version is lower than the database's,
		/// an error naming both versions is returned. If the second comparison finds it equal or
		/// higher, the script runs and a success message is added. When neither comparison matches,
		/// nothing is done and an empty result is returned.
		/// </summary>
		private static async Task<ReturnedSaveFuncInfo> UpgradeDb(string serviceVersion, string connectionString, ILogger logger) {

			ReturnedSaveFuncInfo ret = new();
			try {
				string dbVer = await CLSSettings.GetApplicationExeVersionAsync(connectionString);
				if (string.IsNullOrEmpty(dbVer)) {
					ret.AddReturnedValue(await RunScript.Instance.StartFendadorAsync(serviceVersion, connectionString));
				} else {
					// The two comparisons call VersionStringToLong with different flags, so they
					// can disagree. That leaves a third case in which no script runs.
					if (Utilities.VersionStringToLong(serviceVersion, true) < Utilities.VersionStringToLong(dbVer, true)) {
						return ret.AddError($"نسخه بانک اطلاعاتی : {dbVer}\r\n" + $"از نسخه فایل اجرایی نرم افزار ترازو بالاتر است.\r\n{serviceVersion}");
					} else if (Utilities.VersionStringToLong(serviceVersion, false) >= Utilities.VersionStringToLong(dbVer, false)) {
						ret.AddReturnedValue(await RunScript.Instance.StartFendadorAsync(serviceVersion, connectionString));
						if (!ret.HasError) {
							ret.AddInformation("باز سازی اطلاعات با موفقیت انجام شد");
						}
					}
				}
			} catch (Exception ex1) {
				// Any exception is logged as fatal and folded into the result, so callers see it
				// through HasError.
				logger.Fatal(ex1, "Could not upgrade scale db");
				ret.AddReturnedValue(ex1);
			}

			return ret;
		}

		/// <summary>
		/// Deletes any existing rule for the port, then creates a new inbound TCP allow rule. Each
		/// step uses a new PowerShell instance so that the error stream checked afterwards holds
		/// only that step's errors.
		/// </summary>
		private static void CheckFirewall(int port) {
			try {
				PowerShell ps = PowerShell.Create();
				ps.AddScript("Set-ExecutionPolicy -ExecutionPolicy Unrestricted -Scope Process");
				ps.AddScript("Import-Module NetSecurity");
				ps.AddScript($"Get-NetFirewallRule -Name ScaleService{port}");
				ps.Invoke();
				// Get-NetFirewallRule writes to the error stream when no rule has that name. No
				// errors therefore means the rule exists and is removed before being recreated.
				if (!ps.Streams.Error.Any()) {
					ps = PowerShell.Create();
					ps.AddScript($"Remove-NetFirewallRule -Name ScaleService{port}");
					ps.Invoke();
				}
				ps = PowerShell.Create();
				ps.AddScript($"New-NetFirewallRule -Name ScaleService{port} -DisplayName \"Allow scale on port {port}\" -Direction Inbound -LocalPort {port} -Protocol TCP -Action Allow");
				ps.Invoke();
				// Errors from New-NetFirewallRule are reported through the shared error log.
				// Without errors, success is logged.
				if (ps.Streams.Error.Any()) {
					WebErrorLog.Instance.StartLog("Failed to add the rule");
				}	 // show errors
				else Log.Information("Succesful!");	 // handle success
			} catch (Exception ex) {
				Log.Fatal(ex, "Fatal error while adding firewall rule");
			}
		}

		#endregion
	}
}
