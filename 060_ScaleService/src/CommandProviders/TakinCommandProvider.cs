/*
 * Drives a scale whose base read mode is BySecounds, so weights reach the receiver only through
 * the NewWeight event of a TakinScaleCommandParser built once in the constructor. Requested reads
 * are not served here. TareAsync writes a one-character command straight to the connection.
 * Dispose removes the forwarding handler before disposing the base and sends any failure to the
 * error log instead of throwing it.
 */
using PacketParser.Entities;
using PacketParser.Scale;
using PacketParser.Scale.Entities;
using PacketParser.Scale.EventArguments;
using PacketParser.Scale.Provider;
using ScaleWirelessApi.CommandParsers;
using ScaleWirelessApi.Commands.Core;
using ScaleWirelessApi.Commands.ReadWeight;
using Serilog;
using BusinessLayer = PacketParser.BusinessLayer;

namespace ScaleService.CommandProviders;

public class TakinCommandProvider : BaseCommandProvider, ITakinCommandProvider
{
    /// <summary>
    /// Single parser instance, created lazily and kept so its NewWeight subscription is made once
    /// and can be removed in Dispose.
    /// </summary>
    private IScalePacketParser _packetParser;
    /// <summary>
    /// Set by this class's Dispose; combined with the base flag in IsDisposed.
    /// </summary>
    private bool _isDisposed;

    protected override IScalePacketParser GenerateScalePacketParser()
    {
        // Returning the existing instance stops repeated calls from adding a second NewWeight
        // handler.
        if (_packetParser != null)
        {
            return _packetParser;
        }

        _packetParser = new TakinScaleCommandParser(connection, logger, info);
        _packetParser.NewWeight += _packetParser_NewWeight;
        return _packetParser;
    }

    /// <summary>
    /// Hides rather than overrides the base property, so code holding a BaseCommandProvider
    /// reference sees only base.IsDisposed.
    /// </summary>
    public new bool IsDisposed
    {
        get { return _isDisposed || base.IsDisposed; }
    }

    public override bool ScaleJustWeight
    {
        get { return true; }
    }

    public TakinCommandProvider(IScaleConnection connection,
        IScaleEventReceiver receiver, MicroScaleInfo info, ILogger logger) : base(EnReadWeightType.BySecounds,
        connection, receiver, info, logger)
    {
        _packetParser = GenerateScalePacketParser();
    }

    private Task _packetParser_NewWeight(object sender, WeightEventArgs e)
    {
        return receiver.NewWeight(e);
    }

    /// <summary>
    /// Completes at once with a null model, so callers must handle null.
    /// </summary>
    public override Task<FactorModel> ReadLastUnfetchedReciept(int scaleNumber, CancellationToken token = default)
        => Task.FromResult((FactorModel) null);

    public override Task<BusinessLayer.ReturnedSaveFuncInfo> WritePluMemoryAsync(int scaleNumber, int memoryIndex,
        PluWritableMemory content, CancellationToken token = default)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Treats any mode change as a no-op, returning a new result without contacting the scale.
    /// </summary>
    public override Task<BusinessLayer.ReturnedSaveFuncInfo>
        ChangeReadWeightStatusAsync(int scaleNumber, EnReadWeightType type, CancellationToken token = default)
    {
        return Task.FromResult(new BusinessLayer.ReturnedSaveFuncInfo());
    }

    public override void Dispose()
    {
        try
        {
            // Makes repeated Dispose calls return early, so the handler is removed and the base
            // disposed at most once.
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;
            if (_packetParser != null)
            {
                // Unsubscribing first stops the parser from pushing weights to the receiver after
                // disposal.
                _packetParser.NewWeight -= _packetParser_NewWeight;
            }

            base.Dispose();
        }
        catch (Exception exc)
        {
            // Failures during disposal go to the error log rather than being rethrown to the
            // caller.
            WebErrorLog.Instance.StartLog(exc, "");
        }
    }

    public override Task<BusinessLayer.ReturnedSaveFuncInfoWithValue<WeightEventArgs>>
        ReadWeightByRequestAsync(int scaleNumber, CancellationToken token = default)
    {
        throw new NotImplementedException();
    }

    public override async Task<BusinessLayer.ReturnedSaveFuncInfo> TareAsync(MicroScaleInfo scaleInfo,
        CancellationToken token)
    {
        // Returns as soon as the send completes: no reply is awaited, and the token is not passed
        // on.
        await connection.SendAsync("z");
        return new BusinessLayer.ReturnedSaveFuncInfo();
    }
}
