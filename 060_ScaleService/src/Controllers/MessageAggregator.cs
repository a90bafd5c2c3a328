/*
 * Passes scale events between the scale connections and the scale hub's clients. When a connection
 * is handled, a manager is picked by the type of its command provider, any manager already stored
 * for that scale is cancelled and removed, and the new one is stored with its cancellation source
 * and started. Unhandled and Reset cancel stored managers and take them out of the shared manager
 * store. Receipts are saved to the scale's sales before the outcome is broadcast. ResolveIp maps a
 * connection's address or port name to the scale's settings row.
 */
using System.Collections.Concurrent;
using System.Net;
using Microsoft.AspNetCore.SignalR;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Scale;
using PacketParser.Scale.Entities;
using PacketParser.Scale.EventArguments;
using PacketParser.Scale.Provider;
using PacketParser.Scale.Services;
using ScaleDal_CSharp.Classes;
using ScaleService.Hubs;
using ScaleService.Services;
using ScaleService.Services.Dibal;
using ScaleService.Services.Radin;
using ScaleService.Services.Radin_Label_Printer;
using ScaleService.Services.Sadr;
using ScaleService.Services.Takin;
using Serilog.Events;

namespace ScaleService.Controllers;

/// <summary>
/// Where the scales' connections and command providers report: it names a connected scale by its address (from the
/// scale table), starts the scale's manager once the connection manager has its provider and stops it when the scale
/// goes, and hands weights, receipts and messages for the user on to the clients of the scale hub.
/// </summary>
public class MessageAggregator : IMessageAggregator
{
    /// <summary>
    /// A running scale manager and what stops it.
    /// </summary>
    public class CancellableManager
    {
        /// <summary>
        /// Pairs a manager with the source whose token is passed to its Start, so cancelling
        /// Cancellation stops that manager.
        /// </summary>
        public CancellableManager(IScaleManager manager, CancellationTokenSource cancellation)
        {
            Manager = manager;
            Cancellation = cancellation;
        }

        public IScaleManager Manager { get; }
        public CancellationTokenSource Cancellation { get; }
    }

    private readonly IHubContext<ScaleHub, IScaleNotificationClient> hubContext;
    /// <summary>
    /// Shared by Handled, Unhandled and Reset; keyed by the scale's MicroScaleInfo.
    /// </summary>
    private readonly CalmeniaManagerStore managerStore;
    private readonly ConnectionStringOptions conProvider;
    private readonly ILogger logger;

    public MessageAggregator(IHubContext<ScaleHub, IScaleNotificationClient> hubContext, CalmeniaManagerStore managerStore,
        ConnectionStringOptions conProvider, LogCache loggerFactory)
    {
        this.hubContext = hubContext;
        this.managerStore = managerStore;
        this.conProvider = conProvider;
        // Every log line from this class goes to the logger registered under the name "scale".
        logger = loggerFactory.Get("scale");
    }

    /// <summary>
    /// A receipt read from a scale is saved among the scale's sales, and shown to the hub's clients with how the save went;
    /// the scale is told it was fetched only when it was saved.
    /// </summary>
    public async Task<bool> NewFactor(FactorModel factor, MicroScaleInfo info)
    {
        // Created outside the try so a parse or save exception is recorded in it and still reaches
        // the clients below.
        var saved = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
        try
        {
            // Each text field is parsed with ParseToDecimal and then cast, so a casted value like
            // "12.7" becomes 12. A receipt with no Items gives null lines.
            var lines = factor.Items?.Select(i => new ClsScale_SaleDet
            {
                PluNo = (int)i.MemoryNumber.ParseToDecimal(),
                PrdCode = i.ProductCode,
                Qt = (double)i.WeightOrCount.ParseToDecimal(),
                UnitPriceOnScale = i.UnitPrice.ParseToDecimal(),
                TotalPriceOnScale = i.Price.ParseToDecimal()
            }).ToList();
            // The cashier is parsed, truncated to int and turned back into text. A default DateM
            // falls back to the current time.
            var sale = new ClsScale_Sales(lines, info.ScaleNumber.ToString(), ((int)factor.Cashier.ParseToDecimal()).ToString(),
                (int)factor.Number.ParseToDecimal(), info.Ip, factor.Tax.ParseToDecimal(), factor.Off.ParseToDecimal(),
                factor.DateM == default ? DateTime.Now : factor.DateM, DateTime.Now, (int)factor.MemoryNumber.ParseToDecimal(), "",
                conProvider.Default);
            saved.AddReturnedValue(await ClsScale_Sales.SaveAsync(sale, conProvider.Default));
        }
        catch (Exception ex)
        {
            saved.AddReturnedValue(ex);
        }
        // The broadcast happens whether the save worked or not. The return value is true only when
        // no error was added.
        await hubContext.Clients.All.NewFactor(factor, info, saved);
        return !saved.HasError;
    }

    public async Task<bool> NewWeight(WeightEventArgs e)
    {
        await hubContext.Clients.All.NewWeight(e);
        // Always true. Nothing about the broadcast changes the result.
        return true;
    }

    public Task ShowMessageForUser(LogEventLevel level, string title, string message)
        => hubContext.Clients.All.ShowMessageForUser(level, title, message);

    public Task Handled(CacheEventArgs args)
    {
        // The manager is built before anything is stopped, so when no arm matches, any manager
        // already running for this scale keeps running.
        IScaleManager manager = CreateManager(args.Info, args.ScaleCommandProvider);
        if (manager == null)
        {
            logger.Warning("No scale manager for {@scale}", args.Info);
            return Task.CompletedTask;
        }
        // Cancels and removes the earlier manager stored under this scale's info before the new
        // one is added.
        Unhandled(args);
        var cancellation = new CancellationTokenSource();
        managerStore.Add(args.Info, new CancellableManager(manager, cancellation));
        // The returned task is the manager's Start, run with the token of the source just stored.
        return manager.Start(cancellation.Token);
    }

    public Task Unhandled(CacheEventArgs args)
    {
        // Does nothing when no manager is stored for the scale.
        if (managerStore.TryGetValue(args.Info, out var running))
        {
            running.Cancellation.Cancel();
            managerStore.Remove(args.Info);
        }
        return Task.CompletedTask;
    }

    /// <summary>
    /// Arms are tried in order and the first match wins. The guarded Sadr arms must stay above
    /// their unguarded arms, or SadrLsg, UsbSadr and ComSadr connections would get the general
    /// managers. Null when no provider type matches.
    /// </summary>
    private IScaleManager CreateManager(MicroScaleInfo info, IScaleCommandProvider provider) => provider switch
    {
        ICalmeniaCommandProvider p => new CalmeniaManager(info, hubContext, p, logger, conProvider),
        IDibalCommandProvider p => new DibalManager(info, hubContext, p, logger, conProvider),
        IPandCommandProvider p => new PandManager(info, hubContext, p, logger, conProvider),
        IRadinCommandProvider p => new RadinManager(info, hubContext, p, logger, conProvider),
        IRadin_Label_Printer_CommandProvider p => new Radin_Label_PrinterManager(info, hubContext, p, logger, conProvider),
        ITakinCommandProvider p => new TakinManager(info, hubContext, p, logger, conProvider),
        IDaldaRoPosCommandProvider p => new DaldaRo_PosScaleManager(info, hubContext, p, logger, conProvider),
        ISadrCommandProvider p when info.Type == ConnectionType.SadrLsg => new SadrLsgManager(info, hubContext, p, logger, conProvider),
        ISadrCommandProvider p => new SadrManager(info, hubContext, p, logger, conProvider),
        ISadrSerialCommandProvider p when info.Type == ConnectionType.UsbSadr => new SadrUsbSerialManager(info, hubContext, p, logger, conProvider),
        ISadrSerialCommandProvider p when info.Type == ConnectionType.ComSadr => new SadrComSerialManager(info, hubContext, p, logger, conProvider),
        ISadrSerialCommandProvider p => new SadrSerialManager(info, hubContext, p, logger, conProvider),
        _ => null
    };

    /// <summary>
    /// Uses the address's text form, so it follows the same lookup as a serial port's name.
    /// </summary>
    public Task<ScaleResolutionResult> ResolveIp(IPAddress remoteAddress) => ResolveIp(remoteAddress.ToString());

    /// <summary>
    /// The scale whose settings row has this address (an IP or a serial port's name); Id 0 where none has.
    /// </summary>
    public Task<ScaleResolutionResult> ResolveIp(string serialPortName)
    {
        // The lookup runs synchronously and its result is wrapped in a completed task.
        var scale = ClsScaleInfo.LoadData(serialPortName, conProvider.Default);
        if (scale.HasError || scale.value == null)
        {
            logger.Warning("No scale at {address}: {error}", serialPortName, scale.ErrorMessage);
            // Only Ip is set, so Id and the weight-reading fields keep their defaults.
            return Task.FromResult(new ScaleResolutionResult { Ip = serialPortName });
        }
        return Task.FromResult(new ScaleResolutionResult
        {
            Ip = serialPortName,
            Id = scale.value.Id,
            ScaleNumber = scale.value.ScaleId,
            ReadWeightRegex = scale.value.ReadWeightRegex,
            ReadWeightRequest = scale.value.ReadWeightRequest,
            ReadWeightType = scale.value.ReadWeightType,
            WeightZarib = scale.value.WeightZarib
        });
    }

    public void Reset()
    {
        // Cancels each stored manager first and then empties the store.
        foreach (var running in managerStore.Values)
            running.Cancellation.Cancel();
        managerStore.Clear();
    }
}
