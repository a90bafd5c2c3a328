/*
 * Drives a scale whose replies carry only a weight (ScaleJustWeight is true) through the shared
 * Calmenia command base. ChangeReadWeightStatusAsync sends the enable or disable command, replaces
 * the weight-monitoring cancellation source and then starts MonitorWeightAsync in the background.
 * ReadWeightByRequestAsync asks for one weight, parses it and passes it to the new-weight handler
 * as well as returning it. Timeouts are reported back in the returned result, while other errors
 * are shown to the user, logged and rethrown.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using ScaleWirelessApi.Commands;
using Serilog.Events;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ScaleWirelessApi
{
    using PacketParser.Entities;
    using PacketParser.Scale;
    using PacketParser.Scale.EventArguments;
    using Serilog;

    public class Calmenia1FlashCommandProvider : CalmeniaBaseCommandProvider
    {

        public Calmenia1FlashCommandProvider(EnReadWeightType readWeightType, IScaleConnection connection, IScaleEventReceiver receiver, MicroScaleInfo info, Serilog.ILogger logger) :
            base(readWeightType, connection, receiver, info, logger)
        {
        }
        public override bool ScaleJustWeight => true;

        public override async Task<ReturnedSaveFuncInfo> ChangeReadWeightStatusAsync(int scaleNumber, EnReadWeightType type, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            // Starts out already cancelled, so if building the command throws, the background
            // monitor is handed a cancelled token.
            var monitorWeightToken = new CancellationToken(true);
            try
            {
                var changeReadWeightStatusCommand = new ChangeReadWeightSt_1FlashCommand(scaleNumber, base.PacketParser, sem, logger, type);
                this._lastScaleNumber = scaleNumber;
                // Any previous monitor is cancelled first. A fresh source is made only for Enable,
                // so after Disable the stored source stays cancelled and the monitor started below
                // gets a cancelled token.
                this._monitorWeightToken?.Cancel();
                if (type == EnReadWeightType.Enable)
                {
                    this._monitorWeightToken = new CancellationTokenSource();
                }

                // Falls back to a cancelled token when no source has ever been created, for
                // example on a first call with a type other than Enable.
                monitorWeightToken = this._monitorWeightToken?.Token ?? new CancellationToken(true);
                await changeReadWeightStatusCommand.SendAndWaitForResponseAsync(token);
            }
            catch (OperationCanceledException e)
            {
                // A cancellation or timeout is shown to the user with the requested mode and scale
                // number, and is recorded in ret instead of being thrown.
                base.receiver.ShowMessageForUser(LogEventLevel.Error, "خطا ارسال پیام به ترازو", $"در تغییر وضعیت ترازو به حالت {type.GetDisplay()} به خطا خوردم\r\n" + e.Message + "\r\n" +
                                                 string.Format("شماره ترازو({0}) بررسی شود.", this._lastScaleNumber));
                ret.AddReturnedValue(e);
                logger.Warning(e, "Scale Change read Weight Status operation timed out.");
            }
            catch (Exception e)
            {
                base.receiver.ShowMessageForUser(LogEventLevel.Error, "خطا ارسال پیام به ترازو", $"در تغییر وضعیت ترازو به حالت {type.GetDisplay()} به خطا خوردم\r\n" + e.Message + "\r\n" +
                                                 $"شماره ترازو({_lastScaleNumber}) بررسی شود.");
                logger.Error(e, "");
                Log.Error(e, "");
                throw;
            }
            finally
            {
                // Runs whether the send succeeded, timed out or failed. It is not awaited, so the
                // method returns without waiting for monitoring.
                var t = Task.Run(new Func<Task>(() => this.MonitorWeightAsync(monitorWeightToken)));
            }
            return ret;
        }

        public override async Task<ReturnedSaveFuncInfoWithValue<WeightEventArgs>> ReadWeightByRequestAsync(int scaleNumber, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<WeightEventArgs>();
            try
            {
                

                decimal? netWeight = null;
                // Only Scale and ScaleController connections are handled; any other type throws
                // NotImplementedException, which is not caught here.
                if (PacketParser.Connection.ConnectionType == ConnectionType.Scale || PacketParser.Connection.ConnectionType == ConnectionType.ScaleController)
                {
                    var readWeightByRequestCommand = new ScaleWirelessApi.Commands.ReadWeight.ReadWeight_1flashByRequestCommand(scaleNumber, PacketParser, sem, logger);
                    var weight = await readWeightByRequestCommand.SendAndWaitForResponseAsync(token);
                    // Takes the first reply line and strips every '$' and 'w' before parsing, so a
                    // reply such as "$12.5w" is parsed as "12.5".
                    netWeight = Utilities.ParseToDecimal(weight.FirstOrDefault().Replace("$", "").Replace("w", ""), 0, 4);
                }
                else
                {
                    throw new NotImplementedException("نباید به اینجا برسه!");
                }

                var weightEventArgs = new WeightEventArgs(info.WeightZarib, netWeight.Value, 0, 0, info, DateTime.Now);
                // The weight goes to _packetParser_NewWeight as well as back to the caller.
                this._packetParser_NewWeight(this, weightEventArgs);
                return new ReturnedSaveFuncInfoWithValue<WeightEventArgs>()
                {
                    value = weightEventArgs
                };
            }
            catch (OperationCanceledException e)
            {
                // On cancellation the result carries the exception and no value.
                ret.AddReturnedValue(e);
                logger.Warning(e, "Scale Change read Weight Status operation timed out.");
            }

            return ret;
        }

    }
}
