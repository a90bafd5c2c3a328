/*
 * Adapts a scale that reports stable weight to the shared command-provider base. One cached packet
 * parser reads the connection, and every weight it raises is passed to the event receiver. The
 * scale accepts no commands here. PLU writes, weight requests and tare throw
 * NotSupportedException, and receipt reads and read-mode changes return empty results. Dispose
 * removes the weight handler before disposing the base.
 */
using PacketParser.Entities;
using PacketParser.Scale;
using PacketParser.Scale.Entities;
using PacketParser.Scale.EventArguments;
using PacketParser.Scale.Provider;
using ScaleWirelessApi.CommandParsers;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ScaleService.CommandProviders;

public class PandCommandProvider : BaseCommandProvider, IPandCommandProvider
{
    private IScalePacketParser _packetParser;
    private bool _isDisposed;

    /// <summary>
    /// Returns the cached parser if one exists. Only the first call builds it and attaches
    /// NewWeight, so the handler is never added twice.
    /// </summary>
    protected override IScalePacketParser GenerateScalePacketParser()
    {
        if (this._packetParser != null)
        {
            return this._packetParser;
        }
        this._packetParser = new PandScaleCommandParser(connection, logger, info);
        _packetParser.NewWeight += _packetParser_NewWeight;
        return this._packetParser;
    }

    public bool IsDisposed => _isDisposed || base.IsDisposed;

    public override bool ScaleJustWeight => true;

    /// <summary>
    /// StableWeight goes to the base as the read mode. The parser is built afterwards from the
    /// connection, logger and info the base holds.
    /// </summary>
    public PandCommandProvider(IScaleConnection connection, IScaleEventReceiver receiver, MicroScaleInfo info, ILogger logger)
        : base(EnReadWeightType.StableWeight, connection, receiver, info, logger)
    {
        _packetParser = GenerateScalePacketParser();
    }

    /// <summary>
    /// Forwards each weight and returns the receiver's task so the parser can await it.
    /// </summary>
    private Task _packetParser_NewWeight(object sender, WeightEventArgs e)
    {
        return this.receiver.NewWeight(e);
    }

    /// <summary>
    /// Completes with null right away without reading anything.
    /// </summary>
    public override Task<FactorModel> ReadLastUnfetchedReciept(int scaleNumber, CancellationToken token = default)
    {
        return Task.FromResult<FactorModel>(null);
    }

    public override Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> WritePluMemoryAsync(int scaleNumber, int memoryIndex, PluWritableMemory content, CancellationToken token = default)
    {
        throw new NotSupportedException();
    }

    /// <summary>
    /// The mode is not changed; a fresh empty result is returned for any type.
    /// </summary>
    public override Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> ChangeReadWeightStatusAsync(int scaleNumber, EnReadWeightType type, CancellationToken token = default)
    {
        return Task.FromResult(new PacketParser.BusinessLayer.ReturnedSaveFuncInfo());
    }

    /// <summary>
    /// Sets the flag first so later calls return immediately. Teardown errors are logged, not
    /// thrown.
    /// </summary>
    public override void Dispose()
    {
        try
        {
            if (_isDisposed)
            {
                return;
            }
            _isDisposed = true;
            if (_packetParser != null)
            {
                _packetParser.NewWeight -= _packetParser_NewWeight;
            }
            base.Dispose();
        }
        catch (Exception ex)
        {
            _ = global::PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
        }
    }

    public override Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfoWithValue<WeightEventArgs>> ReadWeightByRequestAsync(int scaleNumber, CancellationToken token = default)
    {
        throw new NotSupportedException();
    }

    public override Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> TareAsync(MicroScaleInfo scaleInfo, CancellationToken token)
    {
        throw new NotSupportedException();
    }
}
