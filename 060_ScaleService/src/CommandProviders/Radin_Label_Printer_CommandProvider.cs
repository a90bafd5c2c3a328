/*
 * Bridges a label-printer scale to an order database: for TCP-connected printers it polls for
 * sales filtered by the scale's IP address and forwards each to the event receiver, marking it
 * read once accepted. The constructor saves the scale info and connection strings and starts the
 * polling loop, which waits a random 0 to 9999 ms before its first pass and then repeats with a
 * one-second pause. PLU entries are saved to the same database using the port name and speed from
 * the stored scale record. Weight packets come through a lazily created parser whose NewWeight
 * event is relayed to the receiver; the tare, status-change and on-demand weight members return
 * empty results.
 */
using PacketParser.Scale;
using PacketParser.Entities;
using System;
using System.Linq;
using System.Threading.Tasks;
using PacketParser.Scale.EventArguments;
using ScaleWirelessApi.CommandParsers;
using PacketParser.BusinessLayer;
using ScaleDal.Radin_Label_Printer.Order_Radin_Label_Printer;
using ScaleDal.Radin_Label_Printer.Radin_Label_Printer_Plu;
using PacketParser.Scale.Entities;
using ScaleDal_CSharp.Classes;
using Serilog;
using System.Threading;
using PacketParser.Scale.Provider;

namespace ScaleService.CommandProviders
{
    public class Radin_Label_Printer_CommandProvider : BaseCommandProvider, IRadin_Label_Printer_CommandProvider
    {
        /// <summary>
        /// Used both for the sales tables and for PLU saves.
        /// </summary>
        private string _radinConnectionString;
        /// <summary>
        /// Used only to look up the scale record when writing PLU entries.
        /// </summary>
        private string _scaleConnetionString;
        private IScalePacketParser _packetParser;
        /// <summary>
        /// Kept so the polling query can filter by this scale's IP address.
        /// </summary>
        private MicroScaleInfo _scale;

        /// <summary>
        /// False, unlike the weight-only providers, so this device is reported as more than a
        /// weighing scale.
        /// </summary>
        public override bool ScaleJustWeight => false;

        public Radin_Label_Printer_CommandProvider(IScaleConnection connection,
                                                       string radinConnectionString,
                                                       IScaleEventReceiver receiver,
                                                       MicroScaleInfo info,
                                                       ILogger logger,
                                                       string scaleConnectionString) : base(EnReadWeightType.ByRequest, connection, receiver, info, logger)
        {
            try
            {
                _scale = info;
                if (connection != null)
                    connection.Received += Connection_Received;

                _radinConnectionString = radinConnectionString;
                _scaleConnetionString = scaleConnectionString;

                // Only the TCP label-printer connection type starts polling; any other type never
                // reads sales.
                if (info.Type == ConnectionType.customType_Rasin_Label_Printer_Tcp)
                    _ = Task.Run(() => this.ReadReciptLoopAsync());

            }
            catch (Exception ex)
            {
                // Setup errors are logged and swallowed, so construction still succeeds.
                global::PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async Task ReadReciptLoopAsync(CancellationToken token = default)
        {
            // Random.Next(10000) yields 0 to 9999 ms, so providers created together begin polling
            // at different moments.
            await Task.Delay(new Random().Next(10000));
            // The default token is never cancelled, so only an OperationCanceledException ends
            // this loop.
            while (true
                && token.IsCancellationRequested == false)
            {
                try
                {
                    try
                    {
                        await ReadReceiptsAsync(token);
                    }
                    catch (OperationCanceledException)
                    {
                        return;
                    }
                    catch (Exception ex)
                    {
                        // Failures are logged without extra back-off, so the next attempt comes
                        // after the 1000 ms delay below.
                        global::PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                    }
                }
                finally
                {
                    await Task.Delay(1000);
                }
            }
        }

        private async Task ReadReceiptsAsync(CancellationToken token)
        {
            try
            {
                // Sales are filtered by the scale's IP, so several printers can share one
                // database.
                var sales = await Radin_Label_Printer_Order.ReadSalesAsync(_radinConnectionString, logger, _scale.Ip,  token);

                if (sales?.Any() == true)
                    foreach (var order in sales)
                    {
                        var hasReceived = await receiver.NewFactor(order, info);
                        // Only orders the receiver accepts are marked as read; the others stay
                        // unmarked.
                        if (hasReceived)
                            await Radin_Label_Printer_Order.MarkAsReadAsync(_radinConnectionString, order);
                    }
            }
            catch (Exception ex)
            {
                global::PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                // Rethrown so the loop logs it; that logs the same failure a second time.
                throw;
            }
        }

        private Task Connection_Received(object arg1, ReadEventArgs arg2)
        {
            return Task.CompletedTask;
        }

        public override Task<ReturnedSaveFuncInfo> ChangeReadWeightStatusAsync(int scaleNumber,
                                                                    EnReadWeightType type,
                                                                    CancellationToken token = default)
        {
            // Accepts any mode change without doing anything.
            return Task.FromResult(new ReturnedSaveFuncInfo());
        }

        public override Task<FactorModel> ReadLastUnfetchedReciept(int scaleNumber, CancellationToken token = default)
        {
            // Always returns null; sales are delivered only through the polling loop.
            return Task.FromResult<FactorModel>(null);
        }

        public override Task<ReturnedSaveFuncInfoWithValue<WeightEventArgs>> ReadWeightByRequestAsync(int scaleNumber,
                                                                                                      CancellationToken token = default)
        {
            // Returns an empty result instead of reading a weight.
            return Task.FromResult(new ReturnedSaveFuncInfoWithValue<WeightEventArgs>());
        }

        public override async Task<ReturnedSaveFuncInfo> TareAsync(MicroScaleInfo scaleInfo,
                                                                   CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new();
            try
            {
                throw new NotImplementedException();
            }
            catch (Exception ex)
            {
                // The exception is logged and an empty result is returned, not thrown.
                global::PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
            return ret;
        }

        public override async Task<ReturnedSaveFuncInfo> WritePluMemoryAsync(int scaleNumber,
                                                                             int memoryIndex,
                                                                             PluWritableMemory content,
                                                                             CancellationToken token = default)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {

                // Unlike RadinCommandProvider, there is no read-mode check here; only entries with
                // both no name and a non-positive price are skipped.
                if (string.IsNullOrEmpty(content.Name) && content.Price <= 0)
                    return ret;

                var item = ClsScaleInfo.LoadData(scaleNumber.ToString(), false, _scaleConnetionString);
                // A missing record or a lookup error returns a failure message instead of
                // throwing.
                if (item?.HasError == true || item?.value == null)
                    return ret.AddError($"ScaleNumbeer ({scaleNumber}) is Invalid");


                ret.AddReturnedValue(await Radin_Label_Printer_Plu.SaveAsync(_radinConnectionString, content,
                                            item.value.IpSerialPortName, 
                                            item.value.IpPortSerialSpeed,
                                            memoryIndex,
                                            token));
            }
            catch (Exception ex)
            {
                // Exceptions are added to the result so callers get a failed result rather than an
                // exception.
                ret.AddReturnedValue(ex);
                global::PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }

            return ret;
        }

        protected override IScalePacketParser GenerateScalePacketParser()
        {
            try
            {
                // Caching ensures the NewWeight handler is subscribed only once.
                if (_packetParser != null) return _packetParser;

                _packetParser = new RadinScaleCommandParser(connection, logger, info);
                _packetParser.NewWeight += _packetParser_NewWeight;
            }
            catch (Exception ex)
            {
                global::PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
            return _packetParser;
        }

        private Task _packetParser_NewWeight(object sender, WeightEventArgs e)
        {
            // Passes the weight on unchanged and returns the receiver's task so the parser can
            // await it.
            return receiver.NewWeight(e);
        }

    }
}
