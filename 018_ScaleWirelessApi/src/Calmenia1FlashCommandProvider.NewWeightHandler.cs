/*
 * Drives a 1Flash scale over the shared packet parser and semaphore inherited from the Calmenia
 * base provider. ChangeReadWeightStatusAsync sends a mode-change command and manages the
 * cancellation source that controls background weight monitoring. ReadWeightByRequestAsync asks
 * the scale for one reading, parses it, and feeds it through the same new-weight handler as other
 * readings. Cancellation is reported in the returned result object, while other errors are shown
 * to the user and rethrown.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale;
using PacketParser.Scale.EventArguments;
using ScaleWirelessApi.Commands;
using Serilog;
using Serilog.Events;

namespace ScaleWirelessApi
{
    /// <summary>
    ///     Class that provides API for calmenia scale model 1Flash
    /// </summary>
    public class Calmenia1FlashCommandProvider : CalmeniaBaseCommandProvider
    {
        public Calmenia1FlashCommandProvider(IScaleConnection connection, IScaleEventReceiver receiver, MicroScaleInfo info, ILogger logger) : base(connection, receiver, info, logger)
        {
        }

        public override async Task<ReturnedSaveFuncInfo> ChangeReadWeightStatusAsync(int scaleNumber, EnReadWeightType type, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            // Starts as an already-cancelled token, so the monitor started in finally stops at
            // once unless continuous mode installs a live source.
            var monitorWeightToken = new CancellationToken(true);
            try
            {
                var existed_command = new ChangeReadWeightSt_1FlashCommand(scaleNumber, PacketParser, sem, logger: logger, type: type);
                _lastScaleNumber = scaleNumber;
                // Any previous monitoring session is cancelled before a new mode is applied.
                _monitorWeightToken?.Cancel();
                if (type == EnReadWeightType.Continues)
                {
                    _monitorWeightToken = new CancellationTokenSource();
                }

                // Outside continuous mode this yields the just-cancelled old source's token, or a
                // new cancelled one when none exists, so monitoring runs only in continuous mode.
                monitorWeightToken = _monitorWeightToken?.Token ?? new CancellationToken(true);

                var response = await existed_command.SendAndWaitForResponseAsync(token);
            }
            catch (OperationCanceledException ex)
            {
                // A cancelled or timed-out send is shown to the user with the requested mode and
                // last scale number, then stored in ret instead of being thrown.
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
                // Rethrows after notifying and logging; the finally block still runs first.
                throw;
            }
            finally
            {
                // Runs on every exit path and is not awaited; if the failure came after the
                // continuous source was created, monitoring still starts with a live token.
                Task.Run(() => MonitorWeightAsync(monitorWeightToken));
            }


            return ret;
        }

        public override async Task<ReturnedSaveFuncInfoWithValue<WeightEventArgs>> ReadWeightByRequestAsync(int scaleNumber, CancellationToken token)
        {
            var response_object = new ReturnedSaveFuncInfoWithValue<WeightEventArgs>();
            try
            {
                decimal? weight = null;

                // Only Scale and DummyScale connections are handled; any other type throws an
                // InvalidOperationException, which is not caught here and reaches the caller.
                if (PacketParser.Connection.ConnectionType == ConnectionType.Scale || PacketParser.Connection.ConnectionType == ConnectionType.DummyScale)
                {
                    var responseStr = await new Commands.ReadWeight.ReadWeight_1flashByRequestCommand(scaleNumber, PacketParser, sem, logger: logger).SendAndWaitForResponseAsync(token);
                    // Only the first response line is used; "$" and "w" are stripped before
                    // parsing, so "$12.5w" becomes "12.5".
                    weight = responseStr.FirstOrDefault().Replace("$", "").Replace("w", "").ParseToDecimal();
                }
                else
                {
                    throw new InvalidOperationException("نباید به اینجا برسه!");
                }



                // A null weight throws ArgumentNullException; the two zero arguments and the local
                // time are passed as given.
                var we = new WeightEventArgs(weight ?? throw new ArgumentNullException(nameof(weight)), 0, 0, info, DateTime.Now);
                // The requested reading goes through the same new-weight handler as other readings
                // before being returned.
                _packetParser_NewWeight(this, we);
                response_object.value = we;
            }
            catch (OperationCanceledException ex)
            {
                // Only cancellation is captured in the result; any other exception propagates.
                response_object.AddReturnedValue(ex);
                logger.Warning(ex, "Scale Change read Weight Status operation timed out.");
            }
            return response_object;
        }
    }
}
