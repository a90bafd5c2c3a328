/*
 * Drives one scale through a command-and-response protocol. Most public operations build a command
 * object, send it through PacketParser with the shared sem and logger, and await its response
 * strings. The first response is then parsed with a regex or a model constructor, or the method
 * returns nothing. Unsolicited traffic comes in through the parser built in
 * GenerateScalePacketParser, whose weight, factor and user-message events are forwarded to the
 * receiver; a factor the receiver accepts is marked delivered on the scale with SetFetchStatus.
 * ChangeReadWeightStatusAsync and MonitorWeightAsync share _lastWeightReceiveTime,
 * _lastScaleNumber and _monitorWeightToken to re-send the Auto read request when weights stop
 * arriving.
 */
using PacketParser.BusinessLayer;
using PacketParser.EventArgs;
using PacketParser.Scale;
using PacketParser.Scale.EventArguments;
using PacketParser.Scale.Provider;
using ScaleWirelessApi.CommandParsers;
using ScaleWirelessApi.Commands;
using Serilog;
using Serilog.Events;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Scale.Entities;

namespace ScaleWirelessApi
{
    public class CalmeniaCommandProvider : BaseCommandProvider, ICalmeniaCommandProvider
    {
        /// <summary>
        /// Matches the real-time clock reply, with two characters for each date and time part, for
        /// example D03/01/15_10:20:30. Regex.Match is not anchored, so the reply may carry other
        /// text before or after this.
        /// </summary>
        private const string _ReadRtcPattern = @"S1,I101,A0,D(?<year>.{2,2})\/(?<month>..)\/(?<day>..)_(?<hour>..):(?<minute>..):(?<second>..),";
        /// <summary>
        /// Captures exactly four characters after D as the password.
        /// </summary>
        private const string _ReadAccessPasswordPattern = @"S1,I102,A3,D(?<password>....),";
        /// <summary>
        /// Captures a memory index of one to four digits, so a reply of S1,I11,A25,D0, yields 25.
        /// </summary>
        private const string _FindFirstBlankPattern = @"S1,I11,A(?<index>[0-9]{1,4}),D0,";
        private const string _ReadDisplayPattern = @"S1,I100,A0,D[(?<weight>.*?)][(?<unit>.*?)][(?<total>.*?)],";
        /// <summary>
        /// The barcode group is greedy, so it runs to the last comma in the reply: for
        /// S1,I6,A12,D123456, it captures 123456.
        /// </summary>
        private const string _ReadBarcodeMemoryPattern = @"S1,I6,A([0-9]*),D(?<barcode>.*),";

        private bool _isDisposed;
        /// <summary>
        /// True once this instance or its base has been disposed; MonitorWeightAsync checks it to
        /// end its loop.
        /// </summary>
        public bool IsDisposed
        {
            get { return _isDisposed || base.IsDisposed; }
        }

        private IScalePacketParser _packetParser;
        /// <summary>
        /// Source for the running weight watchdog's token; it is cancelled on every
        /// ChangeReadWeightStatusAsync call and replaced only when Auto mode is requested.
        /// </summary>
        private CancellationTokenSource _monitorWeightToken;
        /// <summary>
        /// Scale number from the last ChangeReadWeightStatusAsync call, reused by the watchdog when
        /// it re-sends the Auto request and shown in its error messages.
        /// </summary>
        private int _lastScaleNumber;
        /// <summary>
        /// Time the last weight arrived; MonitorWeightAsync compares it with the clock to spot a
        /// sixty-second silence.
        /// </summary>
        private DateTime _lastWeightReceiveTime = DateTime.Now;

        public CalmeniaCommandProvider(IScaleConnection connection, IScaleEventReceiver receiver, MicroScaleInfo info, ILogger logger)
            : base(connection, receiver, info, logger)
        {

            // Regex.CacheSize is a process-wide static setting, and it covers the static
            // Regex.Match calls in this class.
            System.Text.RegularExpressions.Regex.CacheSize = 50;
            // Builds the parser and subscribes its events once, at construction.
            _packetParser = GenerateScalePacketParser();

        }




        /// <summary>
        /// Stamps the arrival time before forwarding, so that requested weights as well as pushed
        /// ones keep the watchdog from firing.
        /// </summary>
        Task _packetParser_NewWeight(object sender, WeightEventArgs e)
        {
            _lastWeightReceiveTime = DateTime.Now;
            return base.receiver.NewWeight(e);
        }
        /// <summary>
        /// Raw parser messages are accepted and ignored.
        /// </summary>
        Task _packetParser_NewMessage(object arg1, PacketEventArgs arg2)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Forwards a factor pushed by the scale to the receiver. Only when the receiver returns
        /// true is the factor's memory slot set to Delivered on the scale; otherwise its fetch
        /// status is left as it was. Cancellations are swallowed. Other errors are written to both
        /// the instance logger and the static Serilog Log, and they are not rethrown, so the
        /// parser's event dispatch is not broken.
        /// </summary>
        protected override async Task PacketParser_NewFactor(object sender, FactorEventArgs e)
        {
            var isDelivered = false;
            try
            {
                isDelivered = await base.receiver.NewFactor(e.Factor, info);
            }
            catch (OperationCanceledException ocex)
            {

            }
            catch (Exception exception)
            {
                logger.Error(exception, "Error thrown from upstream while invoking scale's newFactor event");
                Log.Error(exception, "Error thrown from upstream while invoking scale's newFactor event");
            }


            if (isDelivered)
            {
                try
                {
                    // MemoryNumber is converted to int because SetFetchStatus takes the receipt
                    // index as an int.
                    await SetFetchStatus(info.ScaleNumber, Convert.ToInt32(e.Factor.MemoryNumber), FetchStatus.Delivered);
                }
                catch (OperationCanceledException ocex)
                {

                }
                catch (Exception exception)
                {
                    logger.Error(exception, "Could not set fetch status");
                    Log.Error(exception, "Could not set fetch status");
                }
            }


        }





        /// <summary>
        /// Reads the scale clock, which reports a Persian calendar date, and returns it as a
        /// DateTime. The timeout is logged and rethrown; a reply that does not match
        /// _ReadRtcPattern raises FormatException.
        /// </summary>
        public async Task<DateTime> ReadRtc(int scaleNumber, CancellationToken token = default(CancellationToken))
        {
            var cmd = new ReadRtcCommand(scaleNumber, PacketParser, sem, logger);

            List<string> results;
            try
            {
                results = await cmd.SendAndWaitForResponseAsync(token);
            }
            catch (OperationCanceledException e)
            {
                logger.Warning(e, "Scale read rtc operation timed out.");
                throw;
            }

            // Only the first response string is examined.
            var myMatch = Regex.Match(results[0], _ReadRtcPattern);

            if (!myMatch.Success)
            {
                throw new FormatException("output message format is not valid");
            }
            int year, month, day, hour, minute, second;
            try
            {
                // The scale sends a two-digit year, which is offset into the Persian calendar's
                // 1400s: 03 becomes 1403.
                year = Convert.ToInt32(myMatch.Groups["year"].Value) + 1400;
                month = Convert.ToInt32(myMatch.Groups["month"].Value);
                day = Convert.ToInt32(myMatch.Groups["day"].Value);

                hour = Convert.ToInt32(myMatch.Groups["hour"].Value);
                minute = Convert.ToInt32(myMatch.Groups["minute"].Value);
                second = Convert.ToInt32(myMatch.Groups["second"].Value);


            }
            catch (Exception e)
            {
                logger.Warning(e, "could not parse datetime values");
                throw;
            }

            // The DateTime constructor that takes a calendar reads year, month and day as Persian
            // values and stores the equivalent Gregorian instant; out-of-range parts such as month
            // 13 throw ArgumentOutOfRangeException, which is not caught here.
            PersianCalendar pc = new PersianCalendar();
            var dt = new DateTime(year, month, day, hour, minute, second, pc);
            return dt;
        }

        /// <summary>
        /// Sends a Gregorian DateTime to the scale's clock; the timeout is logged and rethrown.
        /// </summary>
        public async Task WriteRtc(int scaleNumber, DateTime miladi, CancellationToken token = default(CancellationToken))
        {
            var cmd = new WriteRtcCommand(scaleNumber, miladi, PacketParser, sem, logger);
            try
            {
                await cmd.SendAndWaitForResponseAsync(token);
            }
            catch (OperationCanceledException e)
            {
                logger.Warning(e, "Scale write rtc operation timed out.");
                throw;
            }
        }

        /// <summary>
        /// Clears the scale memory at the given index.
        /// </summary>
        public async Task ClearMemory(int scaleNumber, uint index, CancellationToken token = default(CancellationToken))
        {
            var cmd = new ClearMemoryCommand(scaleNumber, index, PacketParser, sem, logger);
            try
            {
                await cmd.SendAndWaitForResponseAsync(token);
            }
            catch (OperationCanceledException e)
            {
                logger.Warning(e, "Scale clear memory operation timed out.");
                throw;
            }
        }


        /// <summary>
        /// Round-trips a ping command; completing without an exception means the scale answered
        /// before the token was cancelled.
        /// </summary>
        public async Task Ping(int scaleNumber, CancellationToken token = default(CancellationToken))
        {
            var cmd = new PingCommand(scaleNumber, PacketParser, sem, logger);
            try
            {
                await cmd.SendAndWaitForResponseAsync(token);
            }
            catch (OperationCanceledException e)
            {
                logger.Warning(e, "Scale ping operation timed out.");
                throw;
            }
        }

        public async Task DisableAccessPassword(int scaleNumber, CancellationToken token = default(CancellationToken))
        {
            var cmd = new DisableAccessPasswordCommand(scaleNumber, PacketParser, sem, logger);
            try
            {
                await cmd.SendAndWaitForResponseAsync(token);
            }
            catch (OperationCanceledException e)
            {
                logger.Warning(e, "Scale disable access password operation timed out.");
                throw;
            }
        }

        public async Task EnableAccessPassword(int scaleNumber, CancellationToken token = default(CancellationToken))
        {
            var cmd = new EnableAccessPasswordCommand(scaleNumber, PacketParser, sem, logger);
            try
            {
                await cmd.SendAndWaitForResponseAsync(token);
            }
            catch (OperationCanceledException e)
            {
                logger.Warning(e, "Scale enable access password operation timed out.");
                throw;
            }
        }

        /// <summary>
        /// Returns the four-character password captured from the first reply, or throws
        /// FormatException if the reply does not match.
        /// </summary>
        public async Task<string> ReadAccessPassword(int scaleNumber, CancellationToken token = default(CancellationToken))
        {
            var cmd = new ReadAccessPasswordCommand(scaleNumber, PacketParser, sem, logger);
            List<string> results;
            try
            {
                results = await cmd.SendAndWaitForResponseAsync(token);
            }
            catch (OperationCanceledException e)
            {
                logger.Warning(e, "Scale read access password operation timed out.");
                throw;
            }
            var myMatch = Regex.Match(results[0], _ReadAccessPasswordPattern);
            if (!myMatch.Success)
            {
                throw new FormatException("output message format is not valid");
            }
            return myMatch.Groups["password"].Value;


        }

        public async Task WriteAccessPassword(int scaleNumber, string password, CancellationToken token = default(CancellationToken))
        {
            var cmd = new WriteAccessPasswordCommand(scaleNumber, password, PacketParser, sem, logger);
            try
            {
                await cmd.SendAndWaitForResponseAsync(token);
            }
            catch (OperationCanceledException e)
            {
                logger.Warning(e, "Scale write access password operation timed out.");
                throw;
            }
        }

        /// <summary>
        /// Asks the scale for the first blank memory slot from startIndex on and returns its index
        /// as parsed from the reply.
        /// </summary>
        public async Task<int> FindFirstBlankMemory(int scaleNumber, int startIndex, CancellationToken token = default(CancellationToken))
        {
            var cmd = new FindFirstBlankCommand(scaleNumber, startIndex, PacketParser, sem, logger);
            List<string> results;
            try
            {
                results = await cmd.SendAndWaitForResponseAsync(default(CancellationToken));
            }
            catch (OperationCanceledException e)
            {
                logger.Warning(e, "Scale find first blank memory operation timed out.");
                throw;
            }
            var myMatch = Regex.Match(results[0], _FindFirstBlankPattern);
            if (!myMatch.Success)
            {
                throw new FormatException("output message format is not valid");
            }
            return Convert.ToInt32(myMatch.Groups["index"].Value);


        }

        /// <summary>
        /// Returns the text captured after D in the first reply; the index is cast to uint, so a
        /// negative memoryIndex wraps to a large value.
        /// </summary>
        public async Task<string> ReadBarcodeMemory(int scaleNumber, int memoryIndex, CancellationToken token = default(CancellationToken))
        {
            var cmd = new ReadBarcodeMemoryCommand(scaleNumber, (uint)memoryIndex, PacketParser, sem, logger);
            List<string> results;
            try
            {
                results = await cmd.SendAndWaitForResponseAsync(token);
            }
            catch (OperationCanceledException e)
            {
                logger.Warning(e, "Scale read barcode memory operation timed out.");
                throw;
            }
            var myMatch = Regex.Match(results[0], _ReadBarcodeMemoryPattern);
            if (!myMatch.Success)
            {
                throw new FormatException("output message format is not valid");
            }
            return myMatch.Groups["barcode"].Value;
        }

        /// <summary>
        /// Unlike the other reads, a cancellation here gives null instead of an exception, so
        /// callers must check for null; other failures propagate.
        /// </summary>
        public override async Task<FactorModel> ReadLastUnfetchedReciept(int scaleNumber, CancellationToken token = default(CancellationToken))
        {
            var cmd = new ReadLastUnfetchedReceiptCommand(scaleNumber, PacketParser, sem, logger);

            var results = new List<string>();

            try
            {
                results = await cmd.SendAndWaitForResponseAsync(token);
            }
            catch (OperationCanceledException e)
            {
                return null;
            }

            var fac = new FactorModel(results[0]);
            return fac;
        }

        /// <summary>
        /// ProductModel.Parse can yield several products from one reply; only the first is
        /// returned, or null if none were parsed.
        /// </summary>
        public async Task<ProductModel> ReadPluMemory(int scaleNumber, int memoryIndex, CancellationToken token = default(CancellationToken))
        {
            var cmd = new ReadPluMemoryCommand(scaleNumber, (uint)memoryIndex, PacketParser, sem, logger);
            List<string> results;
            try
            {
                results = await cmd.SendAndWaitForResponseAsync(token);
            }
            catch (OperationCanceledException e)
            {
                logger.Warning(e, "Scale read PLU memory operation timed out.");
                throw;
            }

            var pro = ProductModel.Parse(results[0], memoryIndex);
            return pro.FirstOrDefault();
        }

        /// <summary>
        /// Every response string is parsed with the same starting memoryIndex, and the products
        /// from all responses are joined in the order they arrived.
        /// </summary>
        public async Task<List<ProductModel>> ReadPluMemoryBatch(int scaleNumber, int memoryIndex, int length, CancellationToken token = default(CancellationToken))
        {
            var products = new List<ProductModel>();
            var cmd = new ReadPluMemoryBatchCommand(scaleNumber, (uint)memoryIndex, (uint)length, PacketParser, sem, logger);
            List<string> results = null;
            try
            {
                results = await cmd.SendAndWaitForResponseAsync(token);
            }
            catch (OperationCanceledException e)
            {
                logger.Warning(e, "Scale batch read PLU memory operation timed out.");
                throw;
            }

            foreach (var batch in results)
            {
                products.AddRange(ProductModel.Parse(batch, memoryIndex));
            }

            return products;
        }

        /// <summary>
        /// Builds one FactorModel for each response string, in the order they arrived.
        /// </summary>
        public async Task<List<FactorModel>> ReadReceiptBatch(int scaleNumber, int startIndex, int length, CancellationToken token = default(CancellationToken))
        {
            var models = new List<FactorModel>();
            var cmd = new ReadReceiptBatchCommand(scaleNumber, (uint)startIndex, (uint)length, PacketParser, sem, logger);

            List<string> results;
            try
            {
                results = await cmd.SendAndWaitForResponseAsync(token);
            }
            catch (OperationCanceledException e)
            {
                logger.Warning(e, "Scale batch read receipt operation timed out.");
                throw;
            }

            foreach (var batch in results)
            {
                models.Add(new FactorModel(batch));
            }

            return models;
        }



        public async Task<FactorModel> ReadReceipt(int scaleNumber, int receiptIndex, CancellationToken token = default(CancellationToken))
        {
            var cmd = new ReadReceiptCommand(scaleNumber, (uint)receiptIndex, PacketParser, sem, logger);

            List<string> results;
            try
            {
                results = await cmd.SendAndWaitForResponseAsync(token);
            }
            catch (OperationCanceledException e)
            {
                logger.Warning(e, "Scale read receipt operation timed out.");
                throw;
            }

            var pro = new FactorModel(results[0]);
            return pro;
        }

        /// <summary>
        /// Sends the enum's underlying integer as decimal text. PacketParser_NewFactor uses it to
        /// mark received receipts as delivered.
        /// </summary>
        public async Task SetFetchStatus(int scaleNumber, int receiptIndex, FetchStatus status, CancellationToken token = default(CancellationToken))
        {
            var cmd = new SetFetchStatusCommand(scaleNumber, (uint)receiptIndex, ((int)status).ToString(), PacketParser, sem, logger);
            try
            {
                await cmd.SendAndWaitForResponseAsync(token);
            }
            catch (OperationCanceledException e)
            {
                logger.Warning(e, "Scale set fetch status operation timed out.");
                throw;
            }
        }

        /// <summary>
        /// Stores a barcode in the given memory slot.
        /// </summary>
        public async Task WriteBarcodeMemory(int scaleNumber, int memoryIndex, string barcode, CancellationToken token = default(CancellationToken))
        {
            var cmd = new WriteBarcodeMemoryCommand(scaleNumber, (uint)memoryIndex, barcode, PacketParser, sem, logger);
            try
            {
                await cmd.SendAndWaitForResponseAsync(token);
            }
            catch (OperationCanceledException e)
            {
                logger.Warning(e, "Scale write barcode memory operation timed out.");
                throw;
            }
        }



        /// <summary>
        /// A timeout is not thrown here; it is recorded in the returned ReturnedSaveFuncInfo, so
        /// callers must inspect the result. Other exceptions still propagate.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> WritePluMemoryAsync(int scaleNumber, int memoryIndex, PluWritableMemory content, CancellationToken token = default(CancellationToken))
        {
            var cmd = new WritePluMemoryCommand(scaleNumber, (uint)memoryIndex, content, PacketParser, sem, logger);
            var ret = new ReturnedSaveFuncInfo();

            try
            {
                await cmd.SendAndWaitForResponseAsync(token);
            }
            catch (OperationCanceledException e)
            {
                logger.Warning(e, "Scale write PLU memory operation timed out.");
                ret.AddReturnedValue(e);
            }
            return ret;
        }

        /// <summary>
        /// Writes several PLU memories in one command, with indices and contents handed over as
        /// given. A timeout is recorded in the result rather than thrown.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> WritePluMemoryBatchAsync(int scaleNumber, IEnumerable<uint> memoryIndices, IEnumerable<PluWritableMemory> contents, CancellationToken token = default(CancellationToken))
        {
            var cmd = new WritePluMemoryBatchCommand(scaleNumber, memoryIndices, contents, this.PacketParser, sem, logger);
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                await cmd.SendAndWaitForResponseAsync(token);

            }
            catch (OperationCanceledException e)
            {
                ret.AddReturnedValue(e);
                logger.Warning(e, "Scale write batch PLU memory operation timed out.");

            }
            return ret;
        }

        /// <summary>
        /// Polls the scale once for its weight and returns it inside the result. A cancellation is
        /// recorded in the result, with no value set; other exceptions propagate.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfoWithValue<PacketParser.Scale.EventArguments.WeightEventArgs>> ReadWeightByRequestAsync(int scaleNumber, CancellationToken token = default(CancellationToken))
        {
            var ret = new ReturnedSaveFuncInfoWithValue<PacketParser.Scale.EventArguments.WeightEventArgs>();

            try
            {

                decimal? weight = null;
                // The validated weight and the total price are never filled from the reply; the
                // event always carries zero for both.
                decimal validatedWeight = 0;
                decimal total = 0;

                // Serial and TCP links answer in different formats, so the request command and the
                // parsing depend on the connection type.
                if (this.PacketParser.Connection.ConnectionType == ConnectionType.Serial)
                {
                    var cmd = new ReadWeightForSerialByRequestCommand(scaleNumber, this.PacketParser, sem, logger);

                    List<string> results = await cmd.SendAndWaitForResponseAsync(token);
                    // Takes the first response, strips the $ and w characters and parses the rest
                    // with four digits after the point.
                    weight = results.FirstOrDefault().Replace("$", "").Replace("w","").ParseToDecimal(digitAfterPoint: 4);
                }
                else
                {
                    var command = new ReadWeightForTcpByRequestCommand(scaleNumber, this.PacketParser, sem, logger);
                    var commandResult = await command.SendAndWaitForResponseAsync(token);
                    // The TCP command's ResponseBody is used as a regex. Single requires exactly
                    // one response, and the first match must contain a weight group, parsed with
                    // six digits after the point.
                    var regex = new Regex(command.ResponseBody);
                    var match = regex.Matches(commandResult.Single())[0];
                    weight = match.Groups["weight"].Value.ParseToDecimal(digitAfterPoint: 6);

                    
                }





                WeightEventArgs e =
                    new WeightEventArgs(weight.Value, validatedWeight, totalPrice: total, this.info, DateTime.Now);

                // Routes the polled weight through the same handler as pushed weights, which
                // stamps _lastWeightReceiveTime and forwards it to the receiver.
                _packetParser_NewWeight(this, e);

                return new ReturnedSaveFuncInfoWithValue<WeightEventArgs>()
                {
                    value = e
                };


            }
            catch (OperationCanceledException e)
            {
                ret.AddReturnedValue(e);
                logger.Warning(e, "Scale Change read Weight Status operation timed out.");
            }

            return ret;
        }

        /// <summary>
        /// Switches the scale's weight reporting mode and restarts the watchdog. Any running
        /// watchdog is cancelled first. A new token source is created only for Auto, so in every
        /// other mode the monitor started in finally sees a cancelled token and exits at once. A
        /// timeout shows a user message and is returned in the result; any other error shows the
        /// same message, is logged and is rethrown.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> ChangeReadWeightStatusAsync(int scaleNumber, EnReadWeightType type, CancellationToken token = default(CancellationToken))
        {
            var cmd = new ReadWeightCommand(scaleNumber, PacketParser, sem, logger, type);

            var ret = new ReturnedSaveFuncInfo();
            // Starts already cancelled, so if an exception is thrown before the real token is
            // picked up, the monitor started in finally exits without running.
            var monitorWeightToken = new CancellationToken(true);
            try
            {

                // Saved before sending, so the watchdog and the error messages use this scale
                // number even if the send fails.
                _lastScaleNumber = scaleNumber;

                _monitorWeightToken?.Cancel();

                if (type == EnReadWeightType.Auto)
                {
                    _monitorWeightToken = new CancellationTokenSource();
                }

                // After the Cancel call above, a source that was not replaced hands out a
                // cancelled token, so only the Auto case yields a live one.
                monitorWeightToken = _monitorWeightToken?.Token ?? new CancellationToken(true);

                await cmd.SendAndWaitForResponseAsync(token);

            }
            catch (OperationCanceledException e)
            {
                // The user message is built from the display name of the requested mode, the
                // exception message and the last scale number.
                base.receiver.ShowMessageForUser(LogEventLevel.Error, "خطا ارسال پیام به ترازو",
                    @"در تغییر وضعیت ترازو به حالت " + type.GetDisplay() + " به خطا خوردم" + "\r\n" +
                    e.Message + "\r\n" +
                    $"شماره ترازو({_lastScaleNumber}) بررسی شود.");

                ret.AddReturnedValue(e);
                logger.Warning(e, "Scale Change read Weight Status operation timed out.");
            }
            catch (Exception e)
            {


                base.receiver.ShowMessageForUser(LogEventLevel.Error, "خطا ارسال پیام به ترازو",
                     @"در تغییر وضعیت ترازو به حالت " + type.GetDisplay() + " به خطا خوردم" + "\r\n" +
                     e.Message + "\r\n" +
                     $"شماره ترازو({_lastScaleNumber}) بررسی شود.");
                logger.Error(e, "");
                Log.Error(e, "");
                throw;
            }
            finally
            {
                // The token is copied into a local so the lambda captures its current value. The
                // monitor is started without being awaited, and it starts even when the send
                // failed or was rethrown.
                var mwToken = monitorWeightToken;
                Task.Run(() => { return MonitorWeightAsync(mwToken); });
            }

            return ret;

        }
        /// <summary>
        /// Watchdog loop for Auto mode, run on a background task. Once per second it checks whether
        /// more than sixty seconds have passed since the last weight; if so, it re-sends the Auto
        /// request for _lastScaleNumber. That call cancels this loop's token and starts a fresh
        /// monitor, so the loop replaces itself. Errors are logged and the loop continues.
        /// </summary>
        private async Task MonitorWeightAsync(CancellationToken token)
        {
            while (!token.IsCancellationRequested && !IsDisposed)
            {
                try
                {
                    // The delay does not take the token, so a cancellation is noticed up to one
                    // second later, at the while check.
                    await Task.Delay(1000);

                    if (DateTime.Now.Subtract(_lastWeightReceiveTime).TotalSeconds > 60)
                    {
                        // The timestamp is reset before re-sending, so a failing request is
                        // retried no sooner than sixty seconds later rather than every second.
                        _lastWeightReceiveTime = DateTime.Now;
                        await ChangeReadWeightStatusAsync(_lastScaleNumber, EnReadWeightType.Auto);
                    }
                }
                catch (Exception e)
                {
                    Log.Error(e, "");
                }
            }
        }


        /// <summary>
        /// Can be called more than once: the flag returns early after the first call, and setting
        /// it also ends MonitorWeightAsync through IsDisposed. It removes the same four handlers
        /// that GenerateScalePacketParser added, then disposes the base. Errors are logged and not
        /// thrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;

                _packetParser.NewFactor -= PacketParser_NewFactor;
                _packetParser.NewMessage -= _packetParser_NewMessage;
                _packetParser.NewWeight -= _packetParser_NewWeight;
                _packetParser.MessageForUser -= PacketParser_MessageForUser;
                base.Dispose();

            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Returns the existing parser if there is one, so repeated calls neither build a second
        /// parser nor subscribe the handlers twice.
        /// </summary>
        protected override IScalePacketParser GenerateScalePacketParser()
        {
            if (_packetParser != null) return _packetParser;
            _packetParser = new CalmeniaScaleCommandParser(this.connection, this.logger, info);
            _packetParser.MessageForUser += PacketParser_MessageForUser;
            _packetParser.NewMessage += _packetParser_NewMessage;
            _packetParser.NewWeight += _packetParser_NewWeight;
            _packetParser.NewFactor += PacketParser_NewFactor;
            return _packetParser;
        }

        /// <summary>
        /// Passes the parser's level, title and message straight on to the receiver.
        /// </summary>
        private Task PacketParser_MessageForUser(object sender, ShowMessageEventArgs e)
        {
            return base.receiver.ShowMessageForUser(e.Level, e.Title, e.Message);
        }


        public event Func<LogEventLevel, string, string, Task> MessageForUser;

        /// <summary>
        /// Taring is not supported by this provider; every call throws NotSupportedException.
        /// </summary>
        public override Task<ReturnedSaveFuncInfo> TareAsync(MicroScaleInfo scaleInfo, CancellationToken token)
        {
            throw new NotSupportedException();
        }
    }
}
