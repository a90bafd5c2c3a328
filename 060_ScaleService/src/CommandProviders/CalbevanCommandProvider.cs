/*
 * Adapts a scale that streams weight without being asked to the shared command-provider base. One
 * packet parser is built over the connection. It raises weight and user-message events, and the
 * provider forwards each one to the event receiver. Only the streamed weight and message paths do
 * real work. Receipt reading and read-mode changes return empty results, while PLU writes, weight
 * requests and tare throw NotSupportedException. Dispose detaches the weight handler before the
 * base is disposed.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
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

public class CalbevanCommandProvider : BaseCommandProvider, ICalbevanCommandProvider
{
    private IScalePacketParser _packetParser;
    private bool _isDisposed;

    /// <summary>
    /// Builds the parser once and caches it in the field. Any later call returns the same instance,
    /// so the NewWeight and MessageForUser handlers are attached only once, however many times this
    /// is called.
    /// </summary>
    protected override IScalePacketParser GenerateScalePacketParser()
    {
        if (this._packetParser != null)
        {
            return this._packetParser;
        }
        this._packetParser = new CalbevanScaleCommandParser(connection, logger, info);

        _packetParser.NewWeight += _packetParser_NewWeight;
        this._packetParser.MessageForUser += this._packetParser_MessageForUser;
        return this._packetParser;
    }

    private Task _packetParser_MessageForUser(object sender, ShowMessageEventArgs e)
    {
        // The title and message are passed through to the receiver.
        return this.receiver.ShowMessageForUser(e.Level, e.Title, e.Message);
    }

    public bool IsDisposed => _isDisposed || base.IsDisposed;

    public override bool ScaleJustWeight => true;

    /// <summary>
    /// Passes NonStop as the read mode. The parser is created here because it needs the connection,
    /// logger and info fields held by the base.
    /// </summary>
    public CalbevanCommandProvider(IScaleConnection connection, IScaleEventReceiver receiver, MicroScaleInfo info, ILogger logger)
        : base(EnReadWeightType.NonStop, connection, receiver, info, logger)
    {
        _packetParser = GenerateScalePacketParser();
    }

    /// <summary>
    /// Hands the parsed weight straight to the receiver and returns the receiver's task, so the
    /// parser can await delivery.
    /// </summary>
    private Task _packetParser_NewWeight(object sender, WeightEventArgs e)
    {
        return this.receiver.NewWeight(e);
    }

    /// <summary>
    /// Always completes with null without contacting the scale.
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
    /// Does not touch the scale. It returns a new, empty result object whatever mode is asked for.
    /// </summary>
    public override Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> ChangeReadWeightStatusAsync(int scaleNumber, EnReadWeightType type, CancellationToken token = default)
    {
        return Task.FromResult(new PacketParser.BusinessLayer.ReturnedSaveFuncInfo());
    }

    /// <summary>
    /// The flag is set before the handler is removed, so a second call returns at once. Any
    /// exception is logged rather than escaping Dispose.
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
