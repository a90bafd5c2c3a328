/*
 * Bridges one scale to a separate order database: in automatic mode it polls that database for
 * sales and forwards each one to the event receiver, and it writes PLU entries into the same
 * database. The constructor reads the scale's stored read-weight type and, only when it is ByAuto,
 * starts a background loop that calls ReadReceiptsAsync about once a second. Weight packets arrive
 * through a lazily created parser whose NewWeight event is relayed to the receiver. The tare,
 * status-change and on-demand weight members return empty results.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Scale;
using PacketParser.Scale.Entities;
using PacketParser.Scale.Entities.Interfaces;
using PacketParser.Scale.EventArguments;
using PacketParser.Scale.Provider;
using ScaleDal.Radin.Order;
using ScaleDal.Radin.RadinPlu;
using ScaleDal_CSharp.Classes;
using ScaleWirelessApi.CommandParsers;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ScaleService.CommandProviders
{
    public class RadinCommandProvider : BaseCommandProvider, IRadinCommandProvider
    {
        /// <summary>
        /// Used both to read and mark sales and to save PLU entries.
        /// </summary>
        private string _radinConnectionString;
        /// <summary>
        /// Used only for scale-configuration lookups through ClsScaleInfo.
        /// </summary>
        private string _scaleConnetionString;
        private IScalePacketParser _packetParser;

        /// <summary>
        /// Holds the mode from the stored scale record, not the ByRequest value passed to the base
        /// constructor; ReadReceiptsAsync and WritePluMemoryAsync both check it.
        /// </summary>
        private EnReadWeightType _readWeightType;

        public override bool ScaleJustWeight => true;

        public RadinCommandProvider(IScaleConnection connection,
                                    string radinConnectionString,
                                    IScaleEventReceiver receiver,
                                    MicroScaleInfo info,
                                    ILogger logger,
                                    string scaleConnectionString) : base(EnReadWeightType.ByRequest, connection, receiver, info, logger)
        {
            try
            {
                // A null connection is allowed; the provider then only works through the database.
                if (connection != null)
                    connection.Received += Connection_Received;

                _radinConnectionString = radinConnectionString;
                _scaleConnetionString = scaleConnectionString;

                // If the record cannot be loaded, the resulting exception is logged by the catch
                // below, no polling loop starts and _readWeightType keeps its default value.
                var ret = ClsScaleInfo.LoadData(info.Id, _scaleConnetionString);
                var item = ret.value as IScaleInfo;
                _readWeightType = item.ReadWeightType;
                // The loop runs on the thread pool without being awaited, so the constructor
                // returns at once.
                if (item.ReadWeightType == EnReadWeightType.ByAuto)
                    _ = Task.Run(() => this.ReadReciptLoopAsync());
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so the object is still built even when setup
                // fails.
                global::PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
        }

        private Task Connection_Received(object sender, ReadEventArgs e)
        {
            return Task.CompletedTask;
        }

        private async Task ReadReciptLoopAsync(CancellationToken token = default)
        {
            // It is started with the default token, which is never cancelled, so only an
            // OperationCanceledException ends the loop.
            while (true
                && token.IsCancellationRequested == false)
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
                    global::PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                    // Together with the delay in finally, a failed pass waits about 6 seconds
                    // (5000 + 1000 ms) before retrying; a successful pass waits 1 second.
                    await Task.Delay(5000);
                }
                finally
                {
                    await Task.Delay(1000);
                }
            }
        }

        public override Task<FactorModel> ReadLastUnfetchedReciept(int scaleNumber, CancellationToken token = default)
        {
            return Task.FromResult<FactorModel>(null);
        }

        private async Task ReadReceiptsAsync(CancellationToken token)
        {
            try
            {
                // The loop only starts in ByAuto mode, so this guard applies only if this method
                // is called in ByRequest mode.
                if (_readWeightType == EnReadWeightType.ByRequest)
                    throw new NotImplementedException();

                // A null or empty result is treated as "nothing to do" by the check below.
                var sales = await RadinOrder.ReadSalesAsync(_radinConnectionString, logger, token);
                if (sales?.Any() == true)
                    foreach (var order in sales)
                    {
                        var hasReceived = await receiver.NewFactor(order, info);
                        // An order is marked as read only after the receiver accepts it; a
                        // rejected order stays unmarked.
                        if (hasReceived)
                            await RadinOrder.MarkAsReadAsync(_radinConnectionString, order);
                    }
            }
            catch (Exception ex)
            {
                global::PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
                // Rethrown so the polling loop applies its longer back-off.
                throw;
            }
        }

        protected override IScalePacketParser GenerateScalePacketParser()
        {
            try
            {
                // Returns the cached parser so the NewWeight handler is attached only once.
                if (_packetParser != null) return _packetParser;

                _packetParser = new RadinScaleCommandParser(connection, logger, info);
                _packetParser.NewWeight += _packetParser_NewWeight;
            }
            catch (Exception ex)
            {
                global::PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
            // Stays null if creating the parser failed.
            return _packetParser;
        }

        private Task _packetParser_NewWeight(object sender, WeightEventArgs e)
        {
            return receiver.NewWeight(e);
        }

        public override async Task<ReturnedSaveFuncInfo> WritePluMemoryAsync(int scaleNumber,
                                                                             int memoryIndex,
                                                                             PluWritableMemory content,
                                                                             CancellationToken token = default)
        {

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                if (_readWeightType == EnReadWeightType.ByRequest)
                    throw new NotSupportedException();

                // An entry with no name and a price of zero or less is skipped with an empty
                // result; for example Name "" with Price 5 is still written.
                if (string.IsNullOrEmpty(content.Name) &&
                    content.Price <= 0)
                    return ret;

                // The scale is looked up by its number as a string to get the port name and speed
                // saved with the PLU.
                var item = ClsScaleInfo.LoadData(scaleNumber.ToString(), false, _scaleConnetionString);
                if (item?.HasError == true ||
                    item?.value == null)
                    return ret.AddError($"ScaleNumbeer ({scaleNumber}) is Invalid");

                ret.AddReturnedValue(await RadinPlu.SaveAsync(_radinConnectionString, content,
                                         item.value.IpSerialPortName,
                                         item.value.IpPortSerialSpeed,
                                         memoryIndex,
                                         token));
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                global::PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
            return ret;
        }

        public override Task<ReturnedSaveFuncInfo> ChangeReadWeightStatusAsync(int scaleNumber,
                                                                    EnReadWeightType type,
                                                                    CancellationToken token = default)
        {
            // Accepts any mode change without doing anything.
            return Task.FromResult(new ReturnedSaveFuncInfo());
        }

        public override Task<ReturnedSaveFuncInfoWithValue<WeightEventArgs>> ReadWeightByRequestAsync(int scaleNumber,
                                                                                                      CancellationToken token = default)
        {
            // Returns an empty result rather than reading a weight.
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
                global::PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
            return ret;
        }
    }
}
