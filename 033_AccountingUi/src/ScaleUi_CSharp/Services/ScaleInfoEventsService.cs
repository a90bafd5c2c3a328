/*
 * Relays scale connection status changes to subscribers through the Changed event, logging each
 * raised status to the global Serilog logger.
 */
using System;
using PacketParser.Scale.EventArguments;
using Serilog;

namespace ScaleUi_CSharp.Services;

public class ScaleInfoEventsService
{
    private readonly ILogger logger;

    public ScaleInfoEventsService()
    {
        logger = Serilog.Log.Logger;
    }

    /// <summary>
    /// The empty default delegate lets RaiseChanged invoke Changed without a null check, even with
    /// no subscribers.
    /// </summary>
    public event EventHandler<ScaleConnectionEventArgs> Changed = delegate { };
    public void RaiseChanged(ScaleConnectionEventArgs args)
    {
        Changed(this, args);
        logger.Debug($"Raised Changed to status:{args.Status}");
    }

}
