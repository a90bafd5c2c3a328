/*
 * Binds the shared workflow of BaseScaleManager to ISadrSerialCommandProvider, the same provider
 * type SadrComSerialManager takes; no behaviour is added.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Scale;
using PacketParser.Scale.Services;
using ScaleService.Hubs;
using Serilog;
using PacketParser.Scale.Provider;
using PacketParser.Scale.Entities;

namespace ScaleService.Services.Sadr
{
    public class SadrUsbSerialManager : BaseScaleManager, IScaleManager
    {
        /// <summary>
        /// Every argument, including the serial provider, passes unchanged to the base constructor.
        /// </summary>
        public SadrUsbSerialManager(
            MicroScaleInfo scaleInfo,
            IHubContext<ScaleHub, IScaleNotificationClient> hubContext,
            ISadrSerialCommandProvider scaleCommandProvider,
            ILogger logger,
            ConnectionStringOptions conProvider) : 
            base(scaleInfo, hubContext, scaleCommandProvider, logger, conProvider)
        { }
    }
}
