/*
 * Reads weights from a Sadr scale over a serial connection and hands each reading to the event
 * receiver. The constructor builds one SadrScaleCommandParser on the shared connection and
 * subscribes to its NewWeight event. A weight request sends a read command, splits the
 * 16-character reply into gross, net and count fields, and reports the result both to the caller
 * and to the receiver. Tare, receipt and PLU operations are not supported for this scale.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale;
using PacketParser.Scale.Entities;
using PacketParser.Scale.Entities.Interfaces;
using PacketParser.Scale.EventArguments;
using PacketParser.Scale.Provider;

using ScaleService.Hubs;

using ScaleWirelessApi.Commands.ReadWeight;
using ScaleWirelessApi.CommandParsers;


namespace ScaleService.CommandProviders;

public class SadrSerialCommandProvider : BaseCommandProvider, ISadrSerialCommandProvider
{
    #region Fields
    private string _sqlConnectionString;
    private IScalePacketParser _packetParser;
    #endregion Fields

    #region Ctor
    public SadrSerialCommandProvider(IScaleConnection connection, string sqlConnectionString, IScaleEventReceiver receiver, MicroScaleInfo info, Serilog.ILogger logger) : base(connection, receiver, info, logger)
    {
        _sqlConnectionString = sqlConnectionString;
        // The parser is created and cached here, so later calls to GenerateScalePacketParser
        // return this instance.
        _packetParser = GenerateScalePacketParser();
    }

    protected override IScalePacketParser GenerateScalePacketParser()
    {
        // Returning the cached parser keeps a repeated call from building a second parser and
        // subscribing the NewWeight handler twice.
        if (_packetParser != null)
            return _packetParser;

        _packetParser = new SadrScaleCommandParser(base.connection, logger, info);
        _packetParser.NewWeight += _packetParser_NewWeight;
        return _packetParser;
    }
    #endregion Ctor

    #region Methods

    public override async Task<ReturnedSaveFuncInfoWithValue<WeightEventArgs>> ReadWeightByRequestAsync(int scaleNumber, CancellationToken token = default)
    {
        ReturnedSaveFuncInfoWithValue<WeightEventArgs> ret = new();
        try
        {
            decimal? grossWeight = null;
            decimal? netWeight;
            // The command is given the base parser and the shared semaphore `sem`, so it uses the
            // same connection as the other commands.
            var cmd = new ReadWeight_SadrVistaByRequestCommand(scaleNumber, base.PacketParser, sem, logger);
            var r = await cmd.SendAndWaitForResponseAsync(token);
            // Replies of any length other than 16 are returned as an error result without parsing
            // or raising a weight event.
            if (r[0].Length != 16)

                return ret.AddError("wrong data length");

            // Fixed-width layout: characters 0–5 are gross, 6–10 are net and 11–15 are count. A
            // parsed net field of 12345 divided by 1000 gives 12.345, while gross is kept as
            // parsed.
            grossWeight = r[0].Substring(0, 6).ParseToDecimal();
            netWeight = r[0].Substring(6, 5).ParseToDecimal() / 1000;
            decimal count = r[0].Substring((11), 5).ParseToDecimal();
            var btol = new WeightEventArgs(netWeight!.Value, count, grossWeight, sender: info, date: DateTime.Now);
            // Raising the handler directly sends request-driven readings to the receiver, just as
            // parser-pushed weights are sent.
            _packetParser_NewWeight(this, btol);
            return new ReturnedSaveFuncInfoWithValue<WeightEventArgs> { value = btol };
        }
        catch (OperationCanceledException oce)
        {
            ret.AddReturnedValue(oce);
            logger.Warning(oce, "Scale Change read Weight Status operation timed out.");
            return ret;
        }
    }


    /// <summary>
    /// Passes each weight straight to the receiver and returns the receiver's task.
    /// </summary>
    private Task _packetParser_NewWeight(object sender, WeightEventArgs e) => receiver.NewWeight(e);

    /// <summary>
    /// Does nothing for this scale and completes at once with an empty result.
    /// </summary>
    public override Task<ReturnedSaveFuncInfo> ChangeReadWeightStatusAsync(int scaleNumber, EnReadWeightType type, CancellationToken token = default) => Task.FromResult(new ReturnedSaveFuncInfo());

    // The serial Sadr scale is only read for its weight.
    public override Task<ReturnedSaveFuncInfo> TareAsync(MicroScaleInfo scaleInfo, CancellationToken token)
    {
        throw new NotImplementedException();
    }

    public override Task<FactorModel> ReadLastUnfetchedReciept(int scaleNumber, CancellationToken token = default)
    {
        throw new NotImplementedException();
    }

    public override Task<ReturnedSaveFuncInfo> WritePluMemoryAsync(int scaleNumber, int memoryIndex, PluWritableMemory content, CancellationToken token = default)
    {
        throw new NotImplementedException();
    }

    #endregion Methods
}
