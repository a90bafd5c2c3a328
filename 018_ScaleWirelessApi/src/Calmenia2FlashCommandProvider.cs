/*
 * Drives a scale that reports more than a bare weight (ScaleJustWeight is false) through the
 * shared Calmenia command base. Switching read mode cancels the running weight monitor, sends the
 * enable or disable command and restarts MonitorWeightAsync in the background with a token that is
 * live only after Enable. Requested readings are parsed in one of two ways depending on the
 * connection type, passed to _packetParser_NewWeight and returned. Timeouts come back inside the
 * result rather than as exceptions.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using ScaleWirelessApi.Commands;
using ScaleWirelessApi.Commands.ReadWeight;
using Serilog;
using Serilog.Events;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace ScaleWirelessApi
{
    using PacketParser.Entities;
    using PacketParser.Scale;
    using PacketParser.Scale.EventArguments;
    public class Calmenia2FlashCommandProvider : CalmeniaBaseCommandProvider
    {
        public Calmenia2FlashCommandProvider(EnReadWeightType readWeightType, IScaleConnection connection, IScaleEventReceiver receiver, MicroScaleInfo info, Serilog.ILogger logger) :
            base(readWeightType, connection, receiver, info, logger)
        {
        }
        public override bool ScaleJustWeight => false;

        public override async Task<ReturnedSaveFuncInfo> ChangeReadWeightStatusAsync(int scaleNumber, EnReadWeightType type, CancellationToken token)
        {
            // Built outside the try block, so an exception here propagates directly and no
            // background monitor is started.
            var changeReadWeightStatusCommand = new ChangeReadWeightSt_2FlashCommand(scaleNumber, base.PacketParser, sem, this.logger, type);
            var ret = new ReturnedSaveFuncInfo();
            var monitorWeightToken = new CancellationToken(true);
            try
            {
                this._lastScaleNumber = scaleNumber;
                // The stored source is cancelled before it may be replaced, so earlier monitor
                // loops lose their live token. After Disable the old, cancelled source is kept.
                this._monitorWeightToken?.Cancel();
                if (type == EnReadWeightType.Enable)
                {
                    this._monitorWeightToken = new CancellationTokenSource();
                }

                // When no source exists yet, the monitor receives an already-cancelled token.
                monitorWeightToken = this._monitorWeightToken?.Token ?? new CancellationToken(true);
                await changeReadWeightStatusCommand.SendAndWaitForResponseAsync(token);
            }
            catch (OperationCanceledException e)
            {
                base.receiver.ShowMessageForUser(LogEventLevel.Error, "خطا ارسال پیام به ترازو", $"در تغییر وضعیت ترازو به حالت {type.GetDisplay()} به خطا خوردم\r\n" + e.Message + "\r\n" +
                                                 string.Format("شماره ترازو({0}) بررسی شود.", this._lastScaleNumber));
                ret.AddReturnedValue(e);
                this.logger.Warning(e, "Scale Change read Weight Status operation timed out.");
            }
            catch (Exception e)
            {
                // Other failures are shown to the user, logged to both loggers and rethrown; the
                // finally block still starts the monitor.
                base.receiver.ShowMessageForUser(LogEventLevel.Error, "خطا ارسال پیام به ترازو", $"در تغییر وضعیت ترازو به حالت {type.GetDisplay()} به خطا خوردم\r\n" + e.Message + "\r\n" +
                                                 $"شماره ترازو({_lastScaleNumber}) بررسی شود.");
                this.logger.Error(e, "");
                Log.Error(e, "");
                throw;
            }
            finally
            {
                // Started without awaiting, so this method neither waits for monitoring nor
                // observes its errors.
                var t = Task.Run(new Func<Task>(() => this.MonitorWeightAsync(monitorWeightToken)));
            }
            return ret;
        }

        public override async Task<ReturnedSaveFuncInfoWithValue<WeightEventArgs>> ReadWeightByRequestAsync(int scaleNumber, CancellationToken token = default)
        {
            var ret = new ReturnedSaveFuncInfoWithValue<WeightEventArgs>();
            try
            {
                

                decimal? netWeight = null;
                // A direct Scale connection is parsed as on the single-weight scale: '$' and 'w'
                // are stripped from the first reply line and the rest is parsed.
                if (base.PacketParser.Connection.ConnectionType == ConnectionType.Scale)
                {
                    var readWeightByRequestCommand = new ReadWeight_2flashByRequestCommand(scaleNumber, PacketParser, sem, logger);
                    var weight = await readWeightByRequestCommand.SendAndWaitForResponseAsync(token);
                    netWeight = Utilities.ParseToDecimal(weight.FirstOrDefault().Replace("$", "").Replace("w", ""), 0, 4);
                }
                else
                {
                    var readWeightByRequestCommand = new ReadWeight_2flashByRequestCommand(scaleNumber, PacketParser, sem, this.logger);
                    var weight = await readWeightByRequestCommand.SendAndWaitForResponseAsync(token);
                    // For other connection types the command's ResponseBody serves as the regex
                    // pattern. Single requires exactly one reply line, and the value comes from
                    // the first match's named group "weight".
                    var regex = new Regex(readWeightByRequestCommand.ResponseBody);
                    Match matches = regex.Matches(weight.Single())[0];
                    // Parsed with 6 here instead of the 4 used on the direct Scale path.
                    netWeight = Utilities.ParseToDecimal(matches.Groups["weight"].Value, 0, 6);
                }

                // Both branches above assign netWeight or throw, so .Value is always set here.
                var weightEventArgs = new WeightEventArgs(info.WeightZarib, netWeight.Value, 0, 0, info, DateTime.Now);
                this._packetParser_NewWeight(this, weightEventArgs);
                return new ReturnedSaveFuncInfoWithValue<WeightEventArgs>()
                {
                    value = weightEventArgs
                };
            }
            catch (OperationCanceledException e)
            {
                // A timeout leaves ret without a value and carries the exception instead.
                ret.AddReturnedValue(e);
                this.logger.Warning(e, "Scale Change read Weight Status operation timed out.");
            }

            return ret;
        }



    }

}
