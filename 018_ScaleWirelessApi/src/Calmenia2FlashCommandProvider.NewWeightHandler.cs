/*
 * Drives a 2Flash scale with the same flow as the 1Flash provider. ChangeReadWeightStatusAsync
 * sends the mode command, cancels any earlier monitoring, and starts a background monitor whose
 * token is live only in continuous mode. ReadWeightByRequestAsync parses the reply in one of two
 * ways, depending on the connection type. A plain Scale connection gets character stripping, and
 * every other type gets the command's own response pattern. Either way the weight passes through
 * the shared new-weight handler, and cancellation is reported in the result object.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale;
using PacketParser.Scale.EventArguments;
using ScaleWirelessApi.Commands;
using ScaleWirelessApi.Commands.ReadWeight;
using Serilog;
using Serilog.Events;

namespace ScaleWirelessApi
{
    public class Calmenia2FlashCommandProvider : CalmeniaBaseCommandProvider
    {
        public Calmenia2FlashCommandProvider(IScaleConnection connection, IScaleEventReceiver receiver, MicroScaleInfo info, ILogger logger) : base(connection, receiver, info, logger)
        {
        }

        public override async Task<ReturnedSaveFuncInfo> ChangeReadWeightStatusAsync(int scaleNumber, EnReadWeightType type, CancellationToken token)
        { 
            // The command is built before the try block, so an exception from its constructor
            // skips the catch handlers and the finally, and no monitor is started.
            var existed_command = new ChangeReadWeightSt_2FlashCommand(scaleNumber, PacketParser, sem, logger: logger, type: type);
            var ret = new ReturnedSaveFuncInfo();
            // Defaults to a cancelled token, so the background monitor exits unless continuous
            // mode replaces it.
            var monitorWeightToken = new CancellationToken(true);
            try
            {
                _lastScaleNumber = scaleNumber;
                _monitorWeightToken?.Cancel();
                if (type == EnReadWeightType.Continues)
                {
                    _monitorWeightToken = new CancellationTokenSource();
                }

                // Outside continuous mode this is the token of the source cancelled above, or a
                // fresh cancelled token when there was none.
                monitorWeightToken = _monitorWeightToken?.Token ?? new CancellationToken(true);

                var response = await existed_command.SendAndWaitForResponseAsync(token);
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is shown to the user with the mode and scale number, recorded in
                // ret, and not rethrown.
                receiver.ShowMessageForUser(LogEventLevel.Error,
                    "خطا ارسال پیام به ترازو",
                    $"در تغییر وضعیت ترازو به حالت {type.GetDisplay()} به خطا خوردم\r\n{ex.Message}\r\n" + $"شماره ترازو({_lastScaleNumber}) بررسی شود.");
                ret.AddReturnedValue(ex);
                logger.Warning(ex, "Scale Change read Weight Status operation timed out.");
            }
            catch (Exception ex)
            {
                receiver.ShowMessageForUser(LogEventLevel.Error,
                    "خطا ارسال پیام به ترازو",
                    $"در تغییر وضعیت ترازو به حالت {type.GetDisplay()} به خطا خوردم\r\n{ex.Message}\r\n" + $"شماره ترازو({_lastScaleNumber}) بررسی شود.");
                logger.Error(ex, "");
                Log.Error(ex, "");
                // Other exceptions are rethrown after the user message and both log calls.
                throw;
            }
            finally
            {
                // Runs on every exit path from the try and is not awaited, so the caller does not
                // wait for monitoring.
                Task.Run(() => MonitorWeightAsync(monitorWeightToken));
            }


            return ret;
        }

        public override async Task<ReturnedSaveFuncInfoWithValue<WeightEventArgs>> ReadWeightByRequestAsync(int scaleNumber, CancellationToken token = default)
        {
            var response_object = new ReturnedSaveFuncInfoWithValue<WeightEventArgs>();
            try
            {
                decimal? weight = null;

                // Only the Scale type uses the stripping parser; every other type, DummyScale
                // included, takes the regex branch.
                if (PacketParser.Connection.ConnectionType == ConnectionType.Scale)
                {
                    var responseStr = await new Commands.ReadWeight.ReadWeight_2flashByRequestCommand(scaleNumber, PacketParser, sem , logger: logger).SendAndWaitForResponseAsync(token);
                    // Uses the first response line with "$" and "w" removed, so "$7.25w" is parsed
                    // from "7.25".
                    weight = responseStr.FirstOrDefault().Replace("$", "").Replace("w", "").ParseToDecimal();
                }
                else
                {
                    var command = new ReadWeight_2flashByRequestCommand(scaleNumber, PacketParser, sem, logger: logger);
                    var responseStr = await command.SendAndWaitForResponseAsync(token);
                    // The command's ResponseBody is compiled as a regex that must define a group
                    // named "weight".
                    var m = new Regex(command.ResponseBody);
                    // Single() throws unless exactly one response line came back, and indexing [0]
                    // throws ArgumentOutOfRangeException when the pattern does not match.
                    var match = m.Matches(responseStr.Single())[0];
                    weight = match.Groups["weight"].Value.ParseToDecimal(decimal.Zero,6);
                }

                // A missing weight throws ArgumentNullException instead of producing an empty
                // event.
                var we = new WeightEventArgs(weight ?? throw new ArgumentNullException(nameof(weight)), 0, 0, info, DateTime.Now);
                _packetParser_NewWeight(this, we);
                response_object.value = we;
            }
            catch (OperationCanceledException ex)
            {
                // Only cancellation is turned into a result entry; other exceptions reach the
                // caller.
                response_object.AddReturnedValue(ex);
                logger.Warning(ex, "Scale Change read Weight Status operation timed out.");
            }

            return response_object;
        }


    }
}
