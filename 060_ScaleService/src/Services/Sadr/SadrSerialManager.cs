/*
 * Manager for a Sadr serial scale that adds no behaviour of its own. It only passes its scale
 * info, hub context, serial command provider, logger and connection-string options to
 * BaseScaleManager.
 */
using Microsoft.AspNetCore.SignalR;

using PacketParser.Scale;
using PacketParser.Scale.Services;

using ScaleService.Hubs;


namespace ScaleService.Services.Sadr;

public class SadrSerialManager : BaseScaleManager , IScaleManager
{
    #region Ctor
    public SadrSerialManager(MicroScaleInfo scaleInfo, IHubContext<ScaleHub, IScaleNotificationClient> hubContext, PacketParser.Scale.Provider.ISadrSerialCommandProvider scaleCommandProvider, Serilog.ILogger logger, ConnectionStringOptions conProvider) : base(scaleInfo, hubContext, scaleCommandProvider, logger, conProvider)
    {
    }
    #endregion Ctor

}
