/*
 * Reads weights from a scale over a serial link by sending a by-request read command and turning
 * the reply string into a WeightEventArgs. The constructor builds one SadrScaleNewCommandParser
 * and forwards its NewWeight event to the receiver. ReadWeightByRequestAsync tells replies apart
 * only by length, five or sixteen characters. Of the two, only the sixteen-character form is also
 * pushed to the receiver; both are returned to the caller.
 */
using PacketParser;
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

public class SadrComSerialCommandProvider : BaseCommandProvider, ISadrSerialCommandProvider
{
    private string _sqlConnectionString;
    /// <summary>
    /// Single parser instance, created lazily by GenerateScalePacketParser and kept so its
    /// NewWeight subscription is made once.
    /// </summary>
    private IScalePacketParser _packetParser;

    public override bool ScaleJustWeight
    {
        get { return true; }
    }

    /// <summary>
    /// Passes ByRequestOrSpontaneously as the read mode to the base, then builds the parser so
    /// weight events reach the receiver from construction on.
    /// </summary>
    public SadrComSerialCommandProvider(IScaleConnection connection, string sqlConnectionString,
        IScaleEventReceiver receiver,
        MicroScaleInfo info, ILogger logger)
        : base(EnReadWeightType.ByRequestOrSpontaneously, connection, receiver, info, logger)
    {
        _sqlConnectionString = sqlConnectionString;
        _packetParser = GenerateScalePacketParser();
    }

    protected override IScalePacketParser GenerateScalePacketParser()
    {
        // Returning the existing instance stops repeated calls from adding a second NewWeight
        // handler, which would deliver every weight twice.
        if (_packetParser != null)
        {
            return _packetParser;
        }

        _packetParser = new SadrScaleNewCommandParser(connection, logger, info);
        _packetParser.NewWeight += _packetParser_NewWeight;
        return _packetParser;
    }

    /// <summary>
    /// Forwards parser weight events unchanged to the receiver; also called directly below so
    /// request-read results reach the same consumer.
    /// </summary>
    private Task _packetParser_NewWeight(object sender, WeightEventArgs e)
    {
        return receiver.NewWeight(e);
    }

    public override async Task<BusinessLayer.ReturnedSaveFuncInfoWithValue<WeightEventArgs>>
        ReadWeightByRequestAsync(int scaleNumber, CancellationToken token = default)
    {
        BusinessLayer.ReturnedSaveFuncInfoWithValue<WeightEventArgs> ret =
            new BusinessLayer.ReturnedSaveFuncInfoWithValue<WeightEventArgs>();
        try
        {
            logger.Verbose("sadrCom2Serial...");

            decimal? valueWeight = null;
            decimal? valueTare = null;
            // A fresh command is built per call for the requested scale number, passing along the
            // base class's PacketParser and sem members.
            var x = new ReadWeight_SadrVistaByRequestCommand(scaleNumber, PacketParser, sem, logger);

            var result = await x.SendAndWaitForResponseAsync(token);
            // A five-character reply is parsed whole as the value, with the other numeric fields
            // zero; it is returned but not forwarded to the receiver.
            if (result[0].Length == 5) // new
            {
                ret.value = new WeightEventArgs(info.WeightZarib,
                    result[0].ParseToDecimal(), 0, 0, info, DateTime.Now);
            }
            else if (result[0].Length == 16) //old
            {
                // A sixteen-character reply holds three fixed-width fields at characters 0-5, 6-10
                // and 11-15; for example "0012340050000123" gives 1234, 500 / 1000 = 0.5 and 123,
                // if ParseToDecimal reads the digits as a number.
                valueWeight = result[0].Substring(0, 6).ParseToDecimal();
                valueTare = result[0].Substring(6, 5).ParseToDecimal() / 1000;
                var valueTime = result[0].Substring(11, 5).ParseToDecimal();
                // Field order differs from the five-character branch: the scaled second field goes
                // in the second slot and the first field in the fourth.
                var e = new WeightEventArgs(
                    info.WeightZarib,
                    valueTare.Value,
                    valueTime,
                    valueWeight,
                    info,
                    DateTime.Now);
                // The returned task is not awaited, so the receiver may still be handling the
                // weight when this method returns.
                _packetParser_NewWeight(this, e);

                ret.value = e;
            }
            else
            {
                // Any other length yields an error result with no value instead of an exception.
                return ret.AddError("wrong data length");
            }
        }
        catch (OperationCanceledException oce)
        {
            ret.AddReturnedValue(oce);
            logger.Warning(oce, "Scale Change read Weight Status operation timed out.");
        }

        return ret;
    }

    public override Task<BusinessLayer.ReturnedSaveFuncInfo> TareAsync(MicroScaleInfo scaleInfo,
        CancellationToken token)
    {
        throw new NotImplementedException();
    }

    public override Task<FactorModel> ReadLastUnfetchedReciept(int scaleNumber, CancellationToken token = default)
    {
        throw new NotImplementedException();
    }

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
}
