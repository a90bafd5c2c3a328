/*
 * Builds one web host that serves the desktops' API and hubs and also runs the GSM workers as a
 * hosted service. It then fills the workers' static settings in GSMCommands: the connection string
 * before the host runs, and the hub client once it is listening. An error anywhere in setup or run
 * ends in one fatal log.
 */
using GSMWorkerService;
using GSMWorkerService.Gsms.Commands;
using GSMWorkerService.SignalR.Client;
using LordaZo.SignalR.Hubs;
using PayamakService;
using Serilog;
using System.Net;

/// <summary>
/// The SMS service's start: reads Host (Ip, Port) and ConnectionStrings:Default from appsettings.json (or the
/// file given as its first argument), serves the api/v1 controllers and the hubs /SmsHub and /SmsTemplateHub on
/// that address, and runs the GSM workers (GsmWorkersService) until stopped.
/// </summary>
internal static class Program
{
    public static DateTime StartTimeUtc { get; private set; }

    public static async Task Main(string[] args)
    {
        StartTimeUtc = DateTime.UtcNow;
        Log.Logger = new LoggerConfiguration().Enrich.FromLogContext().WriteTo.Console().CreateLogger();
        try
        {
            var builder = WebApplication.CreateBuilder(new WebApplicationOptions { ContentRootPath = AppContext.BaseDirectory });
            // A path argument is made absolute. The file is optional, so a missing file leaves
            // Host to the defaults below and the connection string to null.
            builder.Configuration.AddJsonFile(args.Length > 0 ? Path.GetFullPath(args[0]) : "appsettings.json", optional: true);
            var ip = builder.Configuration["Host:Ip"] ?? "127.0.0.1";
            // A non-numeric Port makes int.Parse throw, which the catch logs as fatal.
            var port = int.Parse(builder.Configuration["Host:Port"] ?? "7598");
            builder.WebHost.ConfigureKestrel(options => options.Listen(IPAddress.Parse(ip), port));
            builder.Host.UseSerilog();

            var connectionString = new ConnectionStringOptions { Default = builder.Configuration.GetConnectionString("Default") };
            builder.Services.AddSingleton(connectionString);
            builder.Services.AddControllers().AddNewtonsoftJson();
            builder.Services.AddApiVersioning().AddMvc();
            builder.Services.AddSignalR().AddNewtonsoftJsonProtocol();
            builder.Services.AddSingleton<Microsoft.AspNetCore.SignalR.Protocol.IHubProtocol, FenviRel.TrailingTokenHubProtocol>();
            builder.Services.AddHostedService<GsmWorkersService>();

            var app = builder.Build();
            app.MapControllers();
            app.MapHub<SmsHub>("/SmsHub");
            app.MapHub<SmsTemplateHub>("/SmsTemplateHub");

            // Set before RunAsync, because the hosted workers start inside it and read this value
            // for every outbox query.
            GSMCommands.ConnectionString = connectionString.Default;
            // The client connects to this same process's /SmsHub, so it is made only after the
            // host is listening. Until then, SendMessageToClients finds it null and completes
            // without notifying anyone.
            app.Lifetime.ApplicationStarted.Register(() =>
                GSMCommands.HubClient = new GSMsClientSignalR($"http://{ip}:{port}/SmsHub", Log.Logger));
            await app.RunAsync();
        }
        catch (Exception ex)
        {
            Log.Fatal(ex, "the SMS service stopped");
        }
        finally
        {
            Log.CloseAndFlush();
        }
    }
}
