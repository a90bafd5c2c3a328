/*
 * Gives a scale a request/response API over one connection. Each public request method builds one
 * command object and passes it the base class's PacketParser, the semaphore sem and the logger. It
 * then awaits SendAndWaitForResponseAsync and turns the first reply string into a value, either
 * with a regex or with a model parser. Separately, one packet parser is created at construction
 * and its events are wired to the receiver, so weights, receipts and user messages pushed by the
 * scale flow upstream without a request. A received receipt that the receiver accepts is marked as
 * fetched on the scale. In continuous weight mode a background loop re-sends the mode command
 * whenever no weight has arrived for more than 60 seconds.
 */
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Scale;
using PacketParser.Scale.Entities;
using PacketParser.Scale.EventArguments;
using PacketParser.Scale.Provider;
using PacketParser.Serialization;
using ScaleWirelessApi.Commands;
using ScaleWirelessApi.CommandParsers;
using Serilog;
using Serilog.Events;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace ScaleWirelessApi
{
	public abstract class CalmeniaCommandProvider : BaseCommandProvider, ICalmeniaCommandProvider
	{
		#region Constants...
		/// <summary>
		/// Matches a reply such as "S1,I101,A0,D03/07/15_10:20:30,". The year is two characters and
		/// ReadRtc later turns it into a Persian-calendar year.
		/// </summary>
		private const string _ReadRtcPattern = @"S1,I101,A0,D(?<year>.{2,2})\/(?<month>..)\/(?<day>..)_(?<hour>..):(?<minute>..):(?<second>..),";
		/// <summary>
		/// The password group takes exactly four characters, whatever they are.
		/// </summary>
		private const string _ReadAccessPasswordPattern = @"S1,I102,A3,D(?<password>....),";
		/// <summary>
		/// The address field carries the found index as 1 to 4 digits, so it always fits in an int.
		/// The data field must be exactly 0.
		/// </summary>
		private const string _FindFirstBlankPattern = @"S1,I11,A(?<index>[0-9]{1,4}),D0,";
		private const string _ReadDisplayPattern = @"S1,I100,A0,D[(?<weight>.*?)][(?<unit>.*?)][(?<total>.*?)],";
		/// <summary>
		/// The greedy barcode group runs to the last comma in the reply, so commas inside the
		/// barcode are kept in the captured value.
		/// </summary>
		private const string _ReadBarcodeMemoryPattern = @"S1,I6,A([0-9]*),D(?<barcode>.*),";
		#endregion

		#region Private members...
		private bool _isDisposed = false;
		private IScalePacketParser _packetParser;
		/// <summary>
		/// Source for the running weight-watch loop. It stays null until continuous mode is first
		/// requested, and it is cancelled on every mode change so that only one loop stays active.
		/// </summary>
		private CancellationTokenSource _monitorWeightToken = null;
		/// <summary>
		/// Refreshed on every incoming weight and read by MonitorWeightAsync. It starts at
		/// construction time, so the watchdog cannot trip within the first 60 seconds.
		/// </summary>
		private DateTime _lastWeightReceiveTime = DateTime.Now;
		/// <summary>
		/// The scale number of the last mode change, reused by the watchdog when it re-requests
		/// continuous mode and quoted in error messages.
		/// </summary>
		private int _lastScaleNumber = 0;
		#endregion

		#region public properties
		/// <summary>
		/// Hides the base property and reports disposed if either this class or the base has been
		/// disposed. MonitorWeightAsync checks it on every pass.
		/// </summary>
		public new bool IsDisposed => _isDisposed || base.IsDisposed;
		#endregion

		#region Constructor...
		public CalmeniaCommandProvider(EnReadWeightType readWeightType, IScaleConnection connection, IScaleEventReceiver receiver, MicroScaleInfo info, ILogger logger) : base(readWeightType, connection, receiver, info, logger)
		{
			// Regex.CacheSize is static and process-wide. It sizes the cache that the static
			// Regex.Match calls in this class draw on.
			Regex.CacheSize = 50;
			// The virtual generator runs here, before any derived constructor body. It returns the
			// cached parser if one is already set, so the four handlers are subscribed only once.
			_packetParser = GenerateScalePacketParser();
		}

		#endregion

		#region Methods...
		/// <summary>
		/// Refreshes the watchdog timestamp before forwarding, so both pushed weights and requested
		/// weights keep continuous mode from being re-sent.
		/// </summary>
		private Task _packetParser_NewWeight(object sender, WeightEventArgs e)
		{
			_lastWeightReceiveTime = DateTime.Now;
			return receiver.NewWeight(e);
		}

		/// <summary>
		/// Subscribed so the parser has a NewMessage handler, but it does nothing with the packet.
		/// </summary>
		private Task _packetParser_NewMessage(object arg1, PacketEventArgs arg2)
		{
			return Task.CompletedTask;
		}
		#endregion

		#region Protected methods...
		/// <summary>
		/// Passes a pushed receipt to the receiver and writes the fetched flag back to the scale
		/// only when the receiver returns true. A cancellation leaves result false, so nothing is
		/// written back. Other errors are logged to both the instance logger and the static Serilog
		/// Log and are not rethrown, so the event source never sees them.
		/// </summary>
		protected
			override async Task PacketParser_NewFactor(object sender, FactorEventArgs e)
		{
			bool result = false;
			try
			{
				result = await receiver.NewFactor(e.Factor, info);
			}
			catch (OperationCanceledException) { }
			catch (Exception c)
			{
				logger.Error(c, "Error thrown from upstream while invoking scale's newFactor event");
				Log.Error(c, "Error thrown from upstream while invoking scale's newFactor event");
			}

			if (result == true)
			{
				try
				{
					// Uses info.ScaleNumber and the receipt's MemoryNumber as the index. A
					// non-numeric MemoryNumber makes Convert.ToInt32 throw FormatException, which
					// is logged by the generic catch below.
					await SetFetchStatus(info.ScaleNumber, Convert.ToInt32(e.Factor.MemoryNumber), FetchStatus.Fetched);
				}
				catch (OperationCanceledException) { }
				catch (Exception ea)
				{
					logger.Error(ea, "Could not set fetch status");
					Log.Error(ea, "Could not set fetch status");
				}
			}
		}
		#endregion

		#region Public methods...
		public async Task<DateTime> ReadRtc(int scaleNumber, CancellationToken token = default)
		{
			ReadRtcCommand readRtcCommand = new ReadRtcCommand(scaleNumber, PacketParser, sem, logger);

			List<string> response;
			try
			{
				response = await readRtcCommand.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException oex)
			{
				logger.Warning(oex, "Scale read rtc operation timed out.");
				throw;
			}

			// Only the first reply line is examined. An empty reply list throws
			// ArgumentOutOfRangeException here.
			Match match = Regex.Match(response[0], _ReadRtcPattern);

			if (!match.Success)
			{
				throw new FormatException("output message format is not valid");
			}

			int year, month, day, hour, minute, second;
			try
			{
				// Adds 1400 to the two-digit year to get a Persian-calendar year, so "03" becomes
				// 1403. Month, day and time are taken as sent.
				year = Convert.ToInt32(match.Groups["year"].Value) + 1400;
				month = Convert.ToInt32(match.Groups["month"].Value);
				day = Convert.ToInt32(match.Groups["day"].Value);
				hour = Convert.ToInt32(match.Groups["hour"].Value);
				minute = Convert.ToInt32(match.Groups["minute"].Value);
				second = Convert.ToInt32(match.Groups["second"].Value);
			}
			catch (Exception ex)
			{
				logger.Warning(ex, "could not parse datetime values");
				throw;
			}

			PersianCalendar pCalendar = new PersianCalendar();
			// Building the DateTime with a PersianCalendar interprets the fields as Persian and
			// stores the Gregorian equivalent. Out-of-range fields, for example a month of 13,
			// throw ArgumentOutOfRangeException, which is not caught here.
			DateTime miladi = new DateTime(year, month, day, hour, minute, second, pCalendar);

			return miladi;
		}

		/// <summary>
		/// Only a timeout or cancellation surfaces to the caller: it is logged as a warning and
		/// rethrown. The reply content is ignored. ClearMemory, Ping, the access-password commands
		/// and the fetch-status and barcode writers below follow the same shape.
		/// </summary>
		public async Task WriteRtc(int scaleNumber, DateTime miladi, CancellationToken token = default)
		{
			WriteRtcCommand rtcCommand = new WriteRtcCommand(scaleNumber, miladi, PacketParser, sem, logger, keepTrying: false);

			try
			{
				await rtcCommand.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException oex)
			{
				logger.Warning(oex, "Scale write rtc operation timed out.");
				throw;
			}
		}

		public async Task ClearMemory(int scaleNumber, uint index, CancellationToken token = default)
		{
			ClearMemoryCommand clearMemoryCommand = new ClearMemoryCommand(scaleNumber, index, PacketParser, sem, logger, keepTrying: false);

			try
			{
				_ = await clearMemoryCommand.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException oex)
			{
				logger.Warning(oex, "Scale clear memory operation timed out.");
				throw;
			}
		}

		public async Task Ping(int scaleNumber, CancellationToken token = default)
		{
			PingCommand pingCommand = new PingCommand(scaleNumber, PacketParser, sem, logger);

			try
			{
				_ = await pingCommand.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException oex)
			{
				logger.Warning(oex, "Scale ping operation timed out.");
				throw;
			}
		}

		public async Task DisableAccessPassword(int scaleNumber, CancellationToken token = default)
		{
			DisableAccessPasswordCommand disableAccessPasswordCommand = new DisableAccessPasswordCommand(scaleNumber, PacketParser, sem, logger);

			try
			{
				_ = await disableAccessPasswordCommand.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException oex)
			{
				logger.Warning(oex, "Scale disable access password operation timed out.");
				throw;
			}
		}

		public async Task EnableAccessPassword(int scaleNumber, CancellationToken token = default)
		{
			EnableAccessPasswordCommand enableAccessPasswordCommand = new EnableAccessPasswordCommand(scaleNumber, PacketParser, sem, logger);

			try
			{
				_ = await enableAccessPasswordCommand.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException oex)
			{
				logger.Warning(oex, "Scale enable access password operation timed out.");
				throw;
			}
		}

		/// <summary>
		/// Returns the four characters captured from the data field. A reply in any other format
		/// throws FormatException.
		/// </summary>
		public async Task<String> ReadAccessPassword(int scaleNumber, CancellationToken token = default)
		{
			ReadAccessPasswordCommand readAccessPasswordCommand = new ReadAccessPasswordCommand(scaleNumber, PacketParser, sem, logger);

			List<string> response;
			try
			{
				response = await readAccessPasswordCommand.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException oex)
			{
				logger.Warning(oex, "Scale read access password operation timed out.");
				throw;
			}

			Match match = Regex.Match(response[0], _ReadAccessPasswordPattern);

			if (!match.Success)
			{
				throw new FormatException("output message format is not valid");
			}

			string password = match.Groups["password"].Value;

			return password;
		}

		public async Task WriteAccessPassword(int scaleNumber, string password, CancellationToken token = default)
		{
			WriteAccessPasswordCommand writeAccessPasswordCommand = new WriteAccessPasswordCommand(scaleNumber, password, PacketParser, sem, logger);

			try
			{
				_ = await writeAccessPasswordCommand.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException oex)
			{
				logger.Warning(oex, "Scale write access password operation timed out.");
				throw;
			}
		}

		/// <summary>
		/// Returns the address where the scale reports a blank slot, starting the search from
		/// startIndex. The surrounding try only rethrows, so conversion errors pass straight to the
		/// caller.
		/// </summary>
		public async Task<int> FindFirstBlankMemory(int scaleNumber, int startIndex, CancellationToken token = default)
		{
			FindFirstBlankCommand findFirstBlankCommand = new FindFirstBlankCommand(scaleNumber, startIndex, PacketParser, sem, logger, keepTrying: false);

			List<string> response;
			try
			{
				response = await findFirstBlankCommand.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException oex)
			{
				logger.Warning(oex, "Scale find first blank memory operation timed out.");
				throw;
			}

			Match match = Regex.Match(response[0], _FindFirstBlankPattern);

			if (!match.Success)
			{
				throw new FormatException("output message format is not valid");
			}

			int index;
			try
			{
				index = Convert.ToInt32(match.Groups["index"].Value);
			}
			catch (Exception)
			{
				throw;
			}

			return index;
		}

		public async Task<string> ReadBarcodeMemory(int scaleNumber, int memoryIndex, CancellationToken token = default)
		{
			// The cast to uint is unchecked by default, so a negative index wraps. For example, -1
			// becomes 4294967295.
			ReadBarcodeMemoryCommand readBarcodeMemoryCommand = new ReadBarcodeMemoryCommand(scaleNumber, (uint)memoryIndex, PacketParser, sem, logger, keepTrying: false);

			List<string> response;
			try
			{
				response = await readBarcodeMemoryCommand.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException oex)
			{
				logger.Warning(oex, "Scale read barcode memory operation timed out.");
				throw;
			}

			Match match = Regex.Match(response[0], _ReadBarcodeMemoryPattern);

			if (!match.Success)
			{
				throw new FormatException("output message format is not valid");
			}

			string basket = match.Groups["barcode"].Value;

			return basket;
		}

		/// <summary>
		/// Unlike the other readers, a cancellation here is neither logged nor rethrown: the method
		/// returns null, and callers must check for it.
		/// </summary>
		public override async Task<FactorModel> ReadLastUnfetchedReciept(int scaleNumber, CancellationToken token = default)
		{
			ReadLastUnfetchedReceiptCommand readLastReceiptCommand = new ReadLastUnfetchedReceiptCommand(scaleNumber, PacketParser, sem, logger);

			List<string> response = new List<string>();
			try
			{
				response = await readLastReceiptCommand.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException)
			{
				return null;
			}
			return new FactorModel(response[0]);
		}

		public async Task<ProductModel> ReadPluMemory(int scaleNumber, int memoryIndex, CancellationToken token = default)
		{
			ReadPluMemoryCommand readPluMemoryCommand = new ReadPluMemoryCommand(scaleNumber, (uint)memoryIndex, PacketParser, sem, logger, keepTrying: false);

			List<string> response;
			try
			{
				response = await readPluMemoryCommand.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException oex)
			{
				logger.Warning(oex, "Scale read PLU memory operation timed out.");
				throw;
			}

			// The parser may yield several products or none. Only the first is returned, and null
			// is returned when there is none.
			return ProductModel.Parse(response[0], memoryIndex).FirstOrDefault();
		}

		public async Task<List<ProductModel>> ReadPluMemoryBatch(int scaleNumber, int memoryIndex, int length, CancellationToken token = default)
		{
			List<ProductModel> products = new List<ProductModel>();
			ReadPluMemoryBatchCommand readPluMemoryBatchCommand = new ReadPluMemoryBatchCommand(scaleNumber, (uint)memoryIndex, (uint)length, PacketParser, sem, logger, keepTrying: false);

			List<string> response;
			try
			{
				response = await readPluMemoryBatchCommand.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException oex)
			{
				logger.Warning(oex, "Scale batch read PLU memory operation timed out.");
				throw;
			}

			// Each reply line may hold several products. All lines are parsed with the same
			// starting memoryIndex and concatenated in reply order.
			foreach (string item in response)
			{
				products.AddRange(ProductModel.Parse(item, memoryIndex));
			}

			return products;
		}

		public async Task<List<FactorModel>> ReadReceiptBatch(int scaleNumber, int startIndex, int length, CancellationToken token = default)
		{
			List<FactorModel> models = new List<FactorModel>();
			ReadReceiptBatchCommand readReceiptBatchCommand = new ReadReceiptBatchCommand(scaleNumber, (uint)startIndex, (uint)length, PacketParser, sem, logger);

			List<string> response;
			try
			{
				response = await readReceiptBatchCommand.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException oex)
			{
				logger.Warning(oex, "Scale batch read receipt operation timed out.");
				throw;
			}

			// Exactly one FactorModel is built from each reply line, in the order the lines
			// arrived.
			foreach (string item in response)
			{
				models.Add(new FactorModel(item));
			}
			return models;
		}

		public async Task<FactorModel> ReadReceipt(int scaleNumber, int receiptIndex, CancellationToken token = default)
		{
			ReadReceiptCommand readReceiptCommand = new ReadReceiptCommand(scaleNumber, (uint)receiptIndex, PacketParser, sem, logger);

			List<string> response;
			try
			{
				response = await readReceiptCommand.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException oex)
			{
				logger.Warning(oex, "Scale read receipt operation timed out.");
				throw;
			}

			return new FactorModel(response[0]);
		}

		public async Task SetFetchStatus(int scaleNumber, int receiptIndex, FetchStatus status, CancellationToken token = default)
		{
			// Sends the status enum's numeric value as decimal text.
			SetFetchStatusCommand setFetchStatusCommand = new SetFetchStatusCommand(scaleNumber, (uint)receiptIndex, ((int)status).ToString(), PacketParser, sem, logger);

			try
			{
				_ = await setFetchStatusCommand.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException oex)
			{
				logger.Warning(oex, "Scale set fetch status operation timed out.");
				throw;
			}
		}

		public async Task WriteBarcodeMemory(int scaleNumber, int memoryIndex, string barcode, CancellationToken token = default)
		{
			WriteBarcodeMemoryCommand writeBarcodeMemoryCommand = new WriteBarcodeMemoryCommand(scaleNumber, (uint)memoryIndex, barcode, PacketParser, sem, logger, keepTrying: false);

			try
			{
				_ = await writeBarcodeMemoryCommand.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException oex)
			{
				logger.Warning(oex, "Scale write barcode memory operation timed out.");
				throw;
			}
		}

		/// <summary>
		/// Reports a timeout or cancellation through the returned object instead of throwing. Any
		/// other exception still propagates to the caller.
		/// </summary>
		public override async Task<ReturnedSaveFuncInfo> WritePluMemoryAsync(int scaleNumber, int memoryIndex, PluWritableMemory content, CancellationToken token = default)
		{
			WritePluMemoryCommand writePluMemoryCommand = new WritePluMemoryCommand(scaleNumber, (uint)memoryIndex, content, PacketParser, sem, logger, keepTrying: false);
			ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
			try
			{
				await writePluMemoryCommand.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException oex)
			{
				logger.Warning(oex, "Scale write PLU memory operation timed out.");
				ret.AddReturnedValue(oex);
			}
			return ret;
		}

		public override async Task<ReturnedSaveFuncInfo> WritePluMemoryBatchAsync(int scaleNumber, IEnumerable<uint> memoryIndices, IEnumerable<PluWritableMemory> contents, CancellationToken token = default)
		{
			WritePluMemoryBatchCommand writePluMemoryBatchCommand = new WritePluMemoryBatchCommand(scaleNumber, memoryIndices, contents, PacketParser, sem, logger);
			ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
			try
			{
				await writePluMemoryBatchCommand.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException oex)
			{
				ret.AddReturnedValue(oex);
				logger.Warning(oex, "Scale write batch PLU memory operation timed out.");
			}
			return ret;
		}

		/// <summary>
		/// The serial path strips "$" and "w" from the first reply before parsing. The TCP path
		/// matches the single reply against the command's ResponseBody regex and reads its weight
		/// group; Single throws if the reply count is not exactly one. Only cancellation is caught.
		/// On success a fresh result carries the weight; after a timeout the returned object holds
		/// the exception and no value.
		/// </summary>
		public override async Task<ReturnedSaveFuncInfoWithValue<WeightEventArgs>> ReadWeightByRequestAsync(int scaleNumber, CancellationToken token = default)
		{
			ReturnedSaveFuncInfoWithValue<WeightEventArgs> ret = new ReturnedSaveFuncInfoWithValue<WeightEventArgs>();
			try
			{
				decimal? netWeight = null;
				if (PacketParser.Connection.ConnectionType == ConnectionType.Serial)
				{
					ReadWeightForSerialByRequestCommand readForReadForSerialByRequestCommand = new ReadWeightForSerialByRequestCommand(scaleNumber, PacketParser, sem, logger);
					var res = await readForReadForSerialByRequestCommand.SendAndWaitForResponseAsync(token);
					netWeight = res.FirstOrDefault().Replace("$", "").Replace("w", "").ParseToDecimal(0, 4);
				}
				else
				{
					ReadWeightForTcpByRequestCommand readForReadForTcpByRequestCommand = new ReadWeightForTcpByRequestCommand(scaleNumber, PacketParser, sem, logger);
					var res = await readForReadForTcpByRequestCommand.SendAndWaitForResponseAsync(token);
					var rg = new Regex(readForReadForTcpByRequestCommand.ResponseBody);
					var rss = rg.Matches(res.Single());
					var ress = rss[0];
					netWeight = ress.Groups["weight"].Value.ParseToDecimal(0, 6);
				}
				WeightEventArgs weightEventArgs = new WeightEventArgs(info.WeightZarib, netWeight.Value, 0, 0, info, DateTime.Now);
				// Raised through the same handler as pushed weights, so the receiver is notified
				// and the watchdog timestamp is refreshed. The returned task is not awaited.
				_ = _packetParser_NewWeight(this, weightEventArgs);
				return new ReturnedSaveFuncInfoWithValue<WeightEventArgs>() { value = weightEventArgs };
			}
			catch (OperationCanceledException oex)
			{
				ret.AddReturnedValue(oex);
				logger.Warning(oex, "Scale Change read Weight Status operation timed out.");
			}
			return ret;
		}

		/// <summary>
		/// The order of steps matters here. It records the scale number, cancels any running watch
		/// loop, and creates a new source only for continuous mode. In every other mode
		/// _monitorWeightToken still holds the just-cancelled source, so the loop started in
		/// finally sees a cancelled token and exits at once.
		/// </summary>
		public override async Task<ReturnedSaveFuncInfo> ChangeReadWeightStatusAsync(int scaleNumber, EnReadWeightType type, CancellationToken token = default)
		{
			ReadWeightCommand readWeightCommand = new ReadWeightCommand(scaleNumber, PacketParser, sem, logger, type);
			ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
			// Starts out already cancelled, so if anything throws before the real token is taken,
			// the loop launched in finally ends immediately.
			CancellationToken monitorWeightToken = new CancellationToken(true);
			try
			{
				_lastScaleNumber = scaleNumber;
				_monitorWeightToken?.Cancel();
				if (type == EnReadWeightType.Continous)
					_monitorWeightToken = new CancellationTokenSource();
				monitorWeightToken = _monitorWeightToken?.Token ?? new CancellationToken(true);
				await readWeightCommand.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException oex)
			{
				// Tells the user, in the application's own language, which mode change failed and
				// which scale number to check. The failure is then returned in ret rather than
				// thrown.
				receiver.ShowMessageForUser(LogEventLevel.Error, "خطا ارسال پیام به ترازو", "در تغییر وضعیت ترازو به حالت " + type.GetDisplay() + " به خطا خوردم\r\n" + oex.Message + "\r\n" + $"شماره ترازو({_lastScaleNumber}) بررسی شود.");
				ret.AddReturnedValue(oex);
				logger.Warning(oex, "Scale Change read Weight Status operation timed out.");
			}
			catch (Exception e)
			{
				// Any failure other than a timeout is shown to the user, logged and rethrown. The
				// finally block still starts the watch loop.
				receiver.ShowMessageForUser(LogEventLevel.Error, "خطا ارسال پیام به ترازو", "در تغییر وضعیت ترازو به حالت " + type.GetDisplay() + " به خطا خوردم\r\n" + e.Message + "\r\n" + $"شماره ترازو({_lastScaleNumber}) بررسی شود.");
				logger.Error(e, "");
				Log.Error(e, "");
				throw;
			}
			finally
			{
				// Started without awaiting, so the caller never waits on the loop and never sees
				// its errors.
				_ = Task.Run(() =>
				{
					return MonitorWeightAsync(monitorWeightToken);
				});
			}
			return ret;
		}

		/// <summary>
		/// Checks once a second. When more than 60 seconds pass without a weight, it resets the
		/// timestamp first, so the next retry is at least another 60 seconds away, and then
		/// re-requests continuous mode. That call cancels this loop's own source and starts a
		/// replacement, so this loop ends at its next check. Because Task.Delay takes no token,
		/// noticing cancellation can lag by up to a second. Exceptions are logged and the loop
		/// keeps going.
		/// </summary>
		private async Task MonitorWeightAsync(CancellationToken token)
		{
			while (!token.IsCancellationRequested && !IsDisposed)
			{
				try
				{
					await Task.Delay(1000);
					if (DateTime.Now.Subtract(_lastWeightReceiveTime).TotalSeconds > 60)
					{
						_lastWeightReceiveTime = DateTime.Now;
						_ = await ChangeReadWeightStatusAsync(_lastScaleNumber, EnReadWeightType.Continous);
					}
				}
				catch (Exception e)
				{
					Log.Error(e, "");
				}
			}
		}

		/// <summary>
		/// A second call returns early. The flag is set before the handlers are detached, so a
		/// running watch loop exits through IsDisposed on its next pass; its token source is not
		/// cancelled here. Errors are logged rather than thrown.
		/// </summary>
		public override void Dispose()
		{
			try
			{
				if (_isDisposed == true)
					return;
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
		/// Creates the parser only once. Returning the cached instance prevents duplicate event
		/// subscriptions. Dispose detaches these same four handlers.
		/// </summary>
		protected override IScalePacketParser GenerateScalePacketParser()
		{
			if (_packetParser != null)
				return _packetParser;
			_packetParser = new CalmeniaScaleCommandParser(connection, logger, info);
			_packetParser.MessageForUser += PacketParser_MessageForUser;
			_packetParser.NewMessage += _packetParser_NewMessage;
			_packetParser.NewWeight += _packetParser_NewWeight;
			_packetParser.NewFactor += PacketParser_NewFactor;
			return _packetParser;
		}
		#endregion

		#region Events and handlers

		public event Func<LogEventLevel, string, string, Task> MessageForUser;
		/// <summary>
		/// Forwards the parser's user messages straight to the receiver, keeping their level, title
		/// and text.
		/// </summary>
		private Task PacketParser_MessageForUser(object sender, ShowMessageEventArgs e)
		{
			return receiver.ShowMessageForUser(e.Level, e.Title, e.Message);
		}
		#endregion
	}
}
