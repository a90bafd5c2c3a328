/*
 * Relays scale connection changes to Changed subscribers, then logs each new status.
 */
using System;
using PacketParser.Scale.EventArguments;
using Serilog;

namespace ScaleUi_CSharp.Services
{
    public class ScaleInfoEventsService
    {
        readonly ILogger logger;

        /// <summary>
        /// The empty default delegate lets RaiseChanged invoke Changed without a null check.
        /// </summary>
        public event EventHandler<ScaleConnectionEventArgs> Changed = delegate { };

        public ScaleInfoEventsService()
        {
            logger = Log.Logger;
        }

        public void RaiseChanged(ScaleConnectionEventArgs args)
        {
            Changed(this, args);
            logger.Debug($"Raised Changed to status:{args.Status}");
        }
    }
}
