/*
 * Combines the SignalR connection state of eleven hub-backed services into one status and
 * republishes it. The constructor subscribes Service_Changed to every service's Changed event. It
 * then seeds a dictionary, keyed by each service's runtime type, with whether that service's State
 * is Connected. Status reduces the dictionary: all false gives Disconnected, all true gives
 * Connected, and any mix gives Connecting. Changes are applied one at a time under a semaphore,
 * then Changed is raised with the new status and a fresh cancellation token. Whenever the result
 * is Connected, the windows-service hub is asked for GetFendadorStatusAsync and an error result is
 * logged.
 */
using ClientHub;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Scale;
using PacketParser.Scale.EventArguments;
using ScaleUi_CSharp.Services.Ui;
using Serilog;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;

namespace ScaleUi_CSharp.Services;

public class ServiceStatus
{
    /// <summary>
    /// Holds one entry per service type, true when that service last reported
    /// HubConnectionState.Connected; two services of the same runtime type would share one entry.
    /// </summary>
    private readonly ConcurrentDictionary<Type, bool> statuses = new();
    private readonly CommandService commandService;
    private readonly Message_ReadSaleService message_ReadSaleService;
    private readonly Message_WriteMemService message_WriteMemService;
    private readonly ProductGroupService productGroupService;
    private readonly ProductService productService;
    private readonly ProductVahedService productVahedService;
    private readonly ReportsService reportsService;
    private readonly ScaleInfoService scaleInfoService;
    private readonly ScaleMemoryService scaleMemoryService;
    private readonly SettingsService settingsService;
    private readonly WindowsService_Service windowsService_Service;
    private readonly ILogger logger;
    /// <summary>
    /// A single-slot gate, so concurrent Changed callbacks update the dictionary and raise Changed
    /// one at a time.
    /// </summary>
    private readonly SemaphoreSlim sem = new(1, 1);
    /// <summary>
    /// Supplies the token handed to Changed subscribers; it is cancelled when the next change is
    /// processed or 60000 ms after creation, whichever comes first.
    /// </summary>
    private CancellationTokenSource changedTokenSource = new(60000);

    /// <summary>
    /// Starts with an empty handler, so raising Changed needs no null check.
    /// </summary>
    public event EventHandler<MultipleConnectionStatusEventArgs> Changed = (a, b) => { };
    public MultipleConnectionStatus Status
    {
        get
        {
            // An empty dictionary satisfies both All checks, so this check, which comes first,
            // would report Disconnected; after Initialize every service has an entry. Example: ten
            // true and one false fails both checks and yields Connecting.
            if (statuses.All(x => !x.Value))
            {
                return MultipleConnectionStatus.Disconnected;
            }
            if (statuses.All(x => x.Value))
            {
                return MultipleConnectionStatus.Connected;
            }

            return MultipleConnectionStatus.Connecting;
        }
    }

    public ServiceStatus(CommandService commandService,
                         Message_ReadSaleService message_ReadSaleService,
                         Message_WriteMemService message_WriteMemService,
                         ProductGroupService productGroupService,
                         ProductService productService,
                         ProductVahedService productVahedService,
                         ReportsService reportsService,
                         ScaleInfoService scaleInfoService,
                         ScaleMemoryService scaleMemoryService,
                         SettingsService settingsService,
                         WindowsService_Service windowsService_Service)
    {
        this.commandService = commandService;
        this.message_ReadSaleService = message_ReadSaleService;
        this.message_WriteMemService = message_WriteMemService;
        this.productGroupService = productGroupService;
        this.productService = productService;
        this.productVahedService = productVahedService;
        this.reportsService = reportsService;
        this.scaleInfoService = scaleInfoService;
        this.scaleMemoryService = scaleMemoryService;
        this.settingsService = settingsService;
        this.windowsService_Service = windowsService_Service;
        logger = Log.Logger;
        Initialize();
        // Covers the case where every hub was already connected when the services were passed in,
        // since otherwise the status check runs only from Service_Changed.
        if (Status == MultipleConnectionStatus.Connected)
        {
            OnAllConnected();
        }

    }

    private void Initialize()
    {
        // Subscribing before seeding keeps a change raised in between: GetOrAdd below leaves any
        // entry the handler has already written untouched.
        commandService.Changed += Service_Changed;
        message_ReadSaleService.Changed += Service_Changed;
        message_WriteMemService.Changed += Service_Changed;
        productGroupService.Changed += Service_Changed;
        productService.Changed += Service_Changed;
        productVahedService.Changed += Service_Changed;
        reportsService.Changed += Service_Changed;
        scaleInfoService.Changed += Service_Changed;
        scaleMemoryService.Changed += Service_Changed;
        settingsService.Changed += Service_Changed;
        windowsService_Service.Changed += Service_Changed;

        _ = statuses.GetOrAdd(commandService.GetType(), commandService.State == HubConnectionState.Connected);
        _ = statuses.GetOrAdd(message_ReadSaleService.GetType(), message_ReadSaleService.State == HubConnectionState.Connected);
        _ = statuses.GetOrAdd(message_WriteMemService.GetType(), message_WriteMemService.State == HubConnectionState.Connected);
        _ = statuses.GetOrAdd(productGroupService.GetType(), productGroupService.State == HubConnectionState.Connected);
        _ = statuses.GetOrAdd(productService.GetType(), productService.State == HubConnectionState.Connected);
        _ = statuses.GetOrAdd(productVahedService.GetType(), productVahedService.State == HubConnectionState.Connected);
        _ = statuses.GetOrAdd(reportsService.GetType(), reportsService.State == HubConnectionState.Connected);
        _ = statuses.GetOrAdd(scaleInfoService.GetType(), scaleInfoService.State == HubConnectionState.Connected);
        _ = statuses.GetOrAdd(scaleMemoryService.GetType(), scaleMemoryService.State == HubConnectionState.Connected);
        _ = statuses.GetOrAdd(settingsService.GetType(), settingsService.State == HubConnectionState.Connected);
        _ = statuses.GetOrAdd(windowsService_Service.GetType(), windowsService_Service.State == HubConnectionState.Connected);
    }

    /// <summary>
    /// An async void method has no task to carry an exception, so failures of the remote call are
    /// caught and logged here.
    /// </summary>
    private async void OnAllConnected()
    {
        try
        {
            // A result with HasError is logged with the whole result object; a successful result
            // is not used further.
            var result = await windowsService_Service.GetFendadorStatusAsync();
            if (result.HasError)
            {
                logger.Error("ارتقا بر روی سرویس به خطا خورده است. {@result}", result);
            }
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private async void Service_Changed(object? sender, HubConnectionState e)
    {
        var semaphoreHasBeenTaken = false;
        try
        {

            // Waits up to 60 seconds. On timeout WaitAsync returns false and the update still
            // proceeds, and the flag tells finally not to release a slot it never held.
            semaphoreHasBeenTaken = await sem.WaitAsync(60000);
            // Cancelling the previous source tells subscribers still working on an older status
            // that it has been superseded, before the new token is issued.
            changedTokenSource.Cancel();
            changedTokenSource = new(60000);
            var cancellationToken = changedTokenSource.Token;

            // The sender's runtime type selects the entry, so it must match the type used as the
            // key when seeding in Initialize.
            statuses[sender.GetType()] = e == HubConnectionState.Connected;

            var newStatus = Status;

            Changed(this, new MultipleConnectionStatusEventArgs()
            {
                Status = newStatus,
                Token = cancellationToken,
            });
            Console.WriteLine("ServiceStatus Status: " + newStatus.ToString());

            // Runs on every change that leaves all services connected, not only on the first.
            if (newStatus == MultipleConnectionStatus.Connected)
            {
                OnAllConnected();
            }
        }
        finally
        {
            if (semaphoreHasBeenTaken)
            {
                sem.Release();
            }
        }
    }

    /// <summary>
    /// Each Set...Hub method only replaces one service's hub connection; the dictionary changes
    /// only in Initialize or through that service's Changed event.
    /// </summary>
    public void SetScaleInfoHub(RetriableHubConnection connection)
    {
        scaleInfoService.hub = connection;
    }
    public void SetSettingHub(RetriableHubConnection connection)
    {
        settingsService.hub = connection;
    }
    public void SetMemoryHub(RetriableHubConnection connection)
    {
        scaleMemoryService.hub = connection;
    }

    public void SetReadSaleHub(RetriableHubConnection connection)
    {
        message_ReadSaleService.hub = connection;
    }
    public void SetWriteMemoryHub(RetriableHubConnection connection)
    {
        message_WriteMemService.hub = connection;
    }
    public void SetCommandHub(RetriableHubConnection connection)
    {
        commandService.hub = connection;
    }
    public void SetReportHub(RetriableHubConnection connection)
    {
        reportsService.hub = connection;
    }
    public void SetProductHub(RetriableHubConnection connection)
    {
        productService.hub = connection;
    }
    public void SetProductVahedHub(RetriableHubConnection connection)
    {
        productVahedService.hub = connection;
    }
    public void SetProductGroupHub(RetriableHubConnection connection)
    {
        productGroupService.hub = connection;
    }
    public void SetWindowsServiceHub(RetriableHubConnection connection)
    {
        windowsService_Service.hub = connection;
    }
}
