/*
 * Binds the shared workflow of BaseScaleManager to the label printer's command provider; the class
 * adds no behaviour of its own.
 */
using Microsoft.AspNetCore.SignalR;
using PacketParser.BusinessLayer;
using PacketParser.Scale;
using PacketParser.Scale.Services;
using ScaleService.Hubs;
using Serilog;
using PacketParser.Scale.Provider;
using PacketParser.Scale.Entities;

namespace ScaleService.Services.Radin_Label_Printer
{
    public class Radin_Label_PrinterManager : BaseScaleManager, IScaleManager
    {
        /// <summary>
        /// The provider type, IRadin_Label_Printer_CommandProvider, is its only difference from the
        /// other managers; every argument goes unchanged to the base.
        /// </summary>
        public Radin_Label_PrinterManager(
            MicroScaleInfo scaleInfo,
            IHubContext<ScaleHub, IScaleNotificationClient> hubContext,
            IRadin_Label_Printer_CommandProvider scaleCommandProvider,
            ILogger logger,
            ConnectionStringOptions conProvider) :
            base(scaleInfo, hubContext, scaleCommandProvider, logger, conProvider)
        { }
    }
}
