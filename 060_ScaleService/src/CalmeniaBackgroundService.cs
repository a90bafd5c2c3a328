/*
 * Hosted service that reads every scale record from the database and starts a receiver for each
 * Calmenia connection type. TCP flash and Tak scales are grouped by their IpPortSerialSpeed value,
 * so scales sharing a port share one server connection, which is handed to the listener manager.
 * Each serial scale gets its own API instance, started on the thread pool. The service then idles
 * until cancellation, and disposes both managers once the host reports it has stopped.
 * ResetService clears the shared state and re-runs the same setup.
 */
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using PacketParser;
using PacketParser.Assistance.Net;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale;
using ScaleDal_CSharp.Classes;
using ScaleService.Connection.TCP;
using ScaleService.Services;
using ScaleWirelessApi;
using Serilog;
using System.Net;

namespace ScaleService;

/// <summary>
/// Carries the database connection string, which the service reads once in its constructor.
/// </summary>
public class ConnectionStringOptions
{
    public string Default { get; set; }
}

public class CalmeniaBackgroundService : BackgroundService
{
   
    private readonly ScaleConnectionManager connectionManager;
    private readonly TcpListenerManager<Connection.TcpServerConnectionBase> listenerManager;
    private readonly IMessageAggregator messageAggregator;
    private readonly IHostApplicationLifetime appLifetime;
    private readonly LogCache loggerFactory;
    private readonly string connectionString;
    private readonly ILogger logger;

    public CalmeniaBackgroundService(ScaleConnectionManager connectionManager,
        TcpListenerManager<Connection.TcpServerConnectionBase> listenerManager,
        IMessageAggregator messageAggregator,
        IHostApplicationLifetime appLifetime,
        ConnectionStringOptions conProvider,
        ScaleInfoStatusWatcher watcher,
        LogCache loggerFactory)
    {
        this.connectionManager = connectionManager;
        this.listenerManager = listenerManager;
        this.messageAggregator = messageAggregator;
        this.appLifetime = appLifetime;
        this.loggerFactory = loggerFactory;
        // Only this string is kept, so later changes to the options object are not seen.
        connectionString = conProvider.Default;
        logger = loggerFactory.Get("scale");
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        // Disposal is tied to the host's stopped event, so it runs even though the cancellation
        // path below only logs and rethrows.
        appLifetime.ApplicationStopped.Register(OnStopped);

        // This await yields before the synchronous database read, so the host's startup is not
        // held up by it.
        await Task.Delay(10);

        try
        {
            await InitializeAsync();

            // Cancellation of stoppingToken ends this wait with OperationCanceledException, which
            // is logged and rethrown.
            await Task.Delay(Timeout.Infinite, stoppingToken);
        }
        catch (OperationCanceledException ex)
        {
            WebErrorLog.Instance.StartLog(ex);

            throw;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);

            throw;
        }
    }

    private Task InitializeAsync()
    {
        ReturnedSaveFuncInfoWithValue<List<PacketParser.Scale.Entities.Interfaces.IScaleInfo>> allScalesResult = ClsScaleInfo.ListAll(connectionString);

        // On failure nothing is created; the thrown exception reaches the catch blocks in
        // ExecuteAsync.
        if (allScalesResult.HasError == true)
        {
            logger.Error("Could not list scales. {ErrorMessage}", allScalesResult.ErrorMessage);

            allScalesResult.throwExceptionIfError();
        }

        // For example, three flash scales on ports 5000, 5000 and 5001 yield two server
        // connections. A null list yields none.
        var calmenia2flasServerPortList = allScalesResult?.value?
            .Where(x => x.ConnetcionType == ConnectionType.TcpCalmenia2Flash)
            .GroupBy(x => x.IpPortSerialSpeed)
            .Select(x => x.Key) ?? new List<int>();
        foreach (int port in calmenia2flasServerPortList)
        {
            // Kept by port in the listener manager, which ResetService and the service's stop clear.
            var tcpConnection = new CalmeniaTcp2FlashServerConnection(IPAddress.Any,
                port,
                messageAggregator,
                connectionManager,
                loggerFactory.Get("scale"),
                loggerFactory.Get("scaleCommand"));
            listenerManager.TryAdd(port, tcpConnection);
        }

        var calmenia2takServerPortList = allScalesResult?.value?
            .Where(x => x.ConnetcionType == ConnectionType.CalmeniaTak2Serial)
            .GroupBy(x => x.IpPortSerialSpeed)
            .Select(x => x.Key) ?? new List<int>();
        foreach (int port in calmenia2takServerPortList)
        {
            var calmeniaTakStream = new CalmeniaTakFlashServerConnection(IPAddress.Any,
                            port,
                            messageAggregator,
                            connectionManager,
                            loggerFactory.Get("scale"),
                            loggerFactory.Get("scaleCommand"));
            listenerManager.TryAdd(port, calmeniaTakStream);
        }

        // Serial scales are not grouped: each record starts its own reader.
        var calmeniaSerial = allScalesResult.value?.Where(x => x.ConnetcionType == ConnectionType.CalmeniaSerial);
        if (calmeniaSerial is not null && calmeniaSerial.Any())
        {
            foreach (var item in calmeniaSerial)
            {
                var serialApi = new CalmeniaSerialApi(item,
                    loggerFactory.Get("scale"),
                    connectionManager,
                    messageAggregator);

                // Not awaited, so InitializeAsync returns before the serial readers have started.
                Task.Run(serialApi.StartAsync);
            }
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Order matters: shared state is cleared before InitializeAsync re-reads the database and
    /// registers new receivers. Its returned task is already complete, and its errors surface here
    /// directly.
    /// </summary>
    public void ResetService()
    {
        messageAggregator.Reset();
        listenerManager.Clear();
        connectionManager.Clear();
        InitializeAsync();
    }

    private void OnStopped()
    {
        listenerManager.Dispose();
        connectionManager.Dispose();
    }
}
