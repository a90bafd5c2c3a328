/*
 * Implements the Calmenia scale commands. Each public operation builds a command object from the
 * scale number, the base's PacketParser, the shared `sem` and the logger, then awaits
 * SendAndWaitForResponseAsync. Reads either match the first response line against a fixed pattern
 * or hand the lines to FactorModel or ProductModel. A CalmeniaScaleCommandParser is created once,
 * its receipt, weight, message and user-message events are routed to the receiver, and Dispose
 * detaches them again. Receipts the receiver accepts are marked as fetched on the scale, and a
 * monitor loop switches weight reading to idle after 60 seconds without a weight.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale;
using PacketParser.Scale.Entities;
using PacketParser.Scale.EventArguments;
using PacketParser.Scale.Provider;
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
	public abstract class CalmeniaBaseCommandProvider : BaseCommandProvider, ICalmeniaCommandProvider
	{

		private bool _isDisposed = false;
		/// <summary>
		/// True when either this class or the base has been disposed; being declared `new`, callers
		/// holding a base-typed reference get the base's property instead.
		/// </summary>
		public new bool IsDisposed => _isDisposed || base.IsDisposed;

		public event Func<Serilog.Events.LogEventLevel, string, string, Task> MessageForUser;


		#region Regular Expressions

		/// <summary>
		/// Groups are two characters each, so "S1,I101,A0,D14/08/15_14:53:25," yields year "14",
		/// month "08", day "15", hour "14", minute "53", second "25"; the match is not anchored and
		/// may start anywhere in the line.
		/// </summary>
		private const string _ReadRtcPattern = "S1,I101,A0,D(?<year>.{2,2})\\/(?<month>..)\\/(?<day>..)_(?<hour>..):(?<minute>..):(?<second>..),";
		private const string _ReadAccessPasswordPattern = "S1,I102,A3,D(?<password>....),";
		/// <summary>
		/// The index is one to four digits and the data field must be exactly D0.
		/// </summary>
		private const string _FindFirstBlankPattern = "S1,I11,A(?<index>[0-9]{1,4}),D0,";
		private const string _ReadDisplayPattern = "S1,I100,A0,D[(?<weight>.*?)][(?<unit>.*?)][(?<total>.*?)],";
		/// <summary>
		/// The barcode group is greedy and stops before the last comma, so "S1,I6,A5,D123,456,"
		/// yields "123,456".
		/// </summary>
		private const string _ReadBarcodeMemoryPattern = "S1,I6,A([0-9]*),D(?<barcode>.*),";

		#endregion



		/// <summary>
		/// Created on first call to GenerateScalePacketParser and reused afterwards; Dispose
		/// unsubscribes from it.
		/// </summary>
		private IScalePacketParser _packetParser = null;
		protected CancellationTokenSource _monitorWeightToken;


		/// <summary>
		/// Refreshed by every weight event and by the monitor when it fires; the 60-second idle
		/// check measures from here.
		/// </summary>
		private DateTime _lastWeightReceiveTime = DateTime.Now;
		/// <summary>
		/// Scale number the monitor uses when it switches reading to idle; it is not assigned in
		/// this class.
		/// </summary>
		protected int _lastScaleNumber = 0;

		public CalmeniaBaseCommandProvider(IScaleConnection connection, IScaleEventReceiver receiver, MicroScaleInfo info, ILogger logger) : base(connection, receiver, info, logger)
		{
			// Regex.CacheSize is static, so this sets the process-wide cache used by the static
			// Regex.Match calls below.
			Regex.CacheSize = 50;
			// Field initializers run before the base constructor, so if the base already called
			// this override, the cached parser is returned and handlers are not attached twice.
			_packetParser = GenerateScalePacketParser();
		}


		public CalmeniaBaseCommandProvider(EnReadWeightType readWeightType, IScaleConnection connection, IScaleEventReceiver receiver, MicroScaleInfo info, ILogger logger) : base(readWeightType, connection, receiver, info, logger)
		{
			Regex.CacheSize = 50;
			_packetParser = GenerateScalePacketParser();
		}

		/// <summary>
		/// A Calmenia scale is not tared from the computer.
		/// </summary>
		public override Task<ReturnedSaveFuncInfo> TareAsync(MicroScaleInfo scaleInfo, CancellationToken token)
		{
			// The method is not async, so the exception is thrown directly to the caller rather
			// than returned in a faulted task.
			throw new NotSupportedException();
		}

		protected Task _packetParser_NewWeight(object sender, WeightEventArgs e)
		{
			// Keeps the monitor loop from switching the scale to idle while weights are still
			// arriving.
			_lastWeightReceiveTime = DateTime.Now;
			return receiver.NewWeight(e);
		}

		private Task _packetParser_NewMessage(object arg1, PacketEventArgs arg2)
		{
			return Task.CompletedTask;
		}

		
		protected override async Task PacketParser_NewFactor(object sender, FactorEventArgs e)
		{
			// Stays false if the receiver throws or cancels, and in that case the receipt is not
			// marked as fetched on the scale.
			bool fetchStatus = false;
			try
			{
				fetchStatus = await receiver.NewFactor(e.Factor, info);
			}
			catch (OperationCanceledException) { }
			catch (Exception ex)
			{
				logger.Error(ex, "Error thrown from upstream while invoking scale's newFactor event");
				// Written both to the instance logger and to the global Serilog logger.
				Serilog.Log.Error(ex, "Error thrown from upstream while invoking scale's newFactor event");
			}

			if (fetchStatus)
			{
				try
				{
					// Uses this provider's own scale number and the receipt's memory number, sends
					// no cancellation token, and logs any failure without rethrowing it to the
					// event source.
					await SetFetchStatus(info.ScaleNumber, Convert.ToInt32(e.Factor.MemoryNumber), FetchStatus.Fetched);
				}
				catch (OperationCanceledException) { }
				catch (Exception ex)
				{
					logger.Error(ex, "Could not set fetch status");
					Serilog.Log.Error(ex, "Could not set fetch status");
				}
			}
		}




		public async Task<DateTime> ReadRtc(int scaleNumber, CancellationToken token = default)
		{
			var rtc = new ReadRtcCommand(scaleNumber, PacketParser, sem, logger);
			List<string> rtcResult;
			try
			{
				rtcResult = await rtc.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException ex)
			{
				logger.Warning(ex, "Scale read rtc operation timed out.");
				throw;
			}
			// S1,I101,A0,D14/08/15_14:53:25,
			var match = Regex.Match(rtcResult[0], _ReadRtcPattern);
			// Only the first response line is examined; a non-matching reply becomes a
			// FormatException.
			if (!match.Success) throw new FormatException("output message format is not valid");

			int year;
			int month;
			int day;
			int hour;
			int minute;
			int second;
			try
			{

				// The scale sends a two-digit year that is taken as an offset from 1400, so "14"
				// becomes 1414.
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

			var pc = new PersianCalendar();
			// The PersianCalendar overload converts the Persian date into a Gregorian DateTime,
			// e.g. 1414/08/15; out-of-range fields such as month 13 throw here and are not caught.
			return new DateTime(year, month, day, hour, minute, second, pc);
		}



		public async Task WriteRtc(int scaleNumber, DateTime miladi, CancellationToken token = default)
		{
			var wrtc = new WriteRtcCommand(scaleNumber, miladi, PacketParser, sem, logger, false);
			try
			{
				await wrtc.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException ex)
			{
				logger.Warning(ex, "Scale write rtc operation timed out.");
				throw;
			}
		}



		public async Task ClearMemory(int scaleNumber, uint index, CancellationToken token = default)
		{
			var cmd = new ClearMemoryCommand(scaleNumber, index, PacketParser, sem, logger, false);
			try
			{
				await cmd.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException ex)
			{
				logger.Warning(ex, "Scale clear memory operation timed out.");
				throw;
			}
		}

		/// <summary>
		/// Checks if there's a communication with the scale
		/// </summary>
		public async Task Ping(int scaleNumber, CancellationToken token = default)
		{
			var cmd = new PingCommand(scaleNumber, PacketParser, sem, logger);
			try
			{
				await cmd.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException ex)
			{
				logger.Warning(ex, "Scale ping operation timed out.");
				throw;
			}
		}


		public async Task DisableAccessPassword(int scaleNumber, CancellationToken token = default)
		{
			var cmd = new DisableAccessPasswordCommand(scaleNumber, PacketParser, sem, logger);
			try
			{
				await cmd.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException ex)
			{
				logger.Warning(ex, "Scale disable access password operation timed out.");
				throw;
			}
		}


		public async Task EnableAccessPassword(int scaleNumber, CancellationToken token = default)
		{
			var cmd = new EnableAccessPasswordCommand(scaleNumber, PacketParser, sem, logger);
			try
			{
				await cmd.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException ex)
			{
				logger.Warning(ex, "Scale enable access password operation timed out.");
				throw;
			}
		}


		public async Task<string> ReadAccessPassword(int scaleNumber, CancellationToken token = default)
		{
			var cmd = new ReadAccessPasswordCommand(scaleNumber, PacketParser, sem, logger);
			List<string> outputList;
			try
			{
				outputList = await cmd.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException ex)
			{
				logger.Warning(ex, "Scale read access password operation timed out.");
				throw;
			}
			var match = Regex.Match(outputList[0], _ReadAccessPasswordPattern);
			if (!match.Success) throw new FormatException("output message format is not valid");
			// The pattern captures exactly four characters.
			return match.Groups["password"].Value;
		}


		public async Task WriteAccessPassword(int scaleNumber, string password, CancellationToken token = default)
		{
			var cmd = new WriteAccessPasswordCommand(scaleNumber, password, PacketParser, sem, logger);
			try
			{
				await cmd.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException ex)
			{
				logger.Warning(ex, "Scale write access password operation timed out.");
				throw;
			}
		}

		public async Task<int> FindFirstBlankMemory(int scaleNumber, int startIndex, CancellationToken token = default)
		{
			var cmd = new FindFirstBlankCommand(scaleNumber, startIndex,PacketParser, sem, logger, false);
			List<string> outputList;
			try
			{
				outputList = await cmd.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException ex)
			{
				logger.Warning(ex, "Scale find first blank memory operation timed out.");
				throw;
			}
			var match = Regex.Match(outputList[0], _FindFirstBlankPattern);
			if (!match.Success) throw new FormatException("output message format is not valid");
			// The group has at most four digits, so the result lies between 0 and 9999.
			return Convert.ToInt32(match.Groups["index"].Value);
		}

		public async Task<string> ReadBarcodeMemory(int scaleNumber, int memoryIndex, CancellationToken token = default)
		{
			// A negative index wraps when cast to uint, e.g. -1 becomes 4294967295.
			var cmd = new ReadBarcodeMemoryCommand(scaleNumber, (uint)memoryIndex, PacketParser, sem, logger, false);
			List<string> outputList;
			try
			{
				outputList = await cmd.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException ex)
			{
				logger.Warning(ex, "Scale read barcode memory operation timed out.");
				throw;
			}
			var match = Regex.Match(outputList[0], _ReadBarcodeMemoryPattern);
			if (!match.Success) throw new FormatException("output message format is not valid");
			return match.Groups["barcode"].Value;
		}



		public override async Task<FactorModel> ReadLastUnfetchedReciept(int scaleNumber, CancellationToken token = default)
		{
			var cmd = new ReadLastUnfetchedReceiptCommand(scaleNumber, PacketParser, sem, logger);
			List<string> datas = new List<string>();
			try
			{
				datas = await cmd.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException)
			{
				// Unlike the other reads, a timeout is not logged or rethrown; the caller receives
				// null.
				return null;
			}
			// Only the first response line is turned into a receipt.
			return new FactorModel(datas[0]);
		}
		public async Task<ProductModel> ReadPluMemory(int scaleNumber, int memoryIndex, CancellationToken token = default)
		{
			var cmd = new ReadPluMemoryCommand(scaleNumber, (uint)memoryIndex, PacketParser, sem, logger, false);
			List<string> datas;
			try
			{
				datas = await cmd.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException ex)
			{
				logger.Warning(ex, "Scale read PLU memory operation timed out.");
				throw;
			}
			// Parse may yield several products; only the first is returned, or null when there are
			// none.
			return ProductModel.Parse(datas[0], memoryIndex).FirstOrDefault();
		}

		public async Task<List<ProductModel>> ReadPluMemoryBatch(int scaleNumber, int memoryIndex, int length, CancellationToken token = default)
		{
			List<ProductModel> products = new List<ProductModel>();
			var cmd = new ReadPluMemoryBatchCommand(scaleNumber, (uint)memoryIndex, (uint)length, PacketParser, sem, logger, false);
			List<string> datas;
			try
			{
				datas = await cmd.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException ex)
			{
				logger.Warning(ex, "Scale batch read PLU memory operation timed out.");
				throw;
			}
			foreach (var item in datas)
			{
				// Every response line is parsed with the same starting memoryIndex.
				products.AddRange(ProductModel.Parse(item, memoryIndex));
			}
			return products;
		}

		public async Task<List<FactorModel>> ReadReceiptBatch(int scaleNumber, int startIndex, int length, CancellationToken token = default)
		{
			List<FactorModel> models = new List<FactorModel>();
			var cmd = new ReadReceiptBatchCommand(scaleNumber, (uint)startIndex, (uint)length, PacketParser, sem, logger);
			List<string> datas;
			try
			{
				datas = await cmd.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException ex)
			{
				logger.Warning(ex, "Scale batch read receipt operation timed out.");
				throw;
			}

			foreach (var item in datas)
			{
				// Each response line becomes one receipt, in the order received.
				models.Add(new FactorModel(item));
			}
			return models;
		}

		public async Task<FactorModel> ReadReceipt(int scaleNumber, int receiptIndex, CancellationToken token = default)
		{
			var cmd = new ReadReceiptCommand(scaleNumber, (uint)receiptIndex, PacketParser, sem, logger);
			List<string> datas;
			try
			{
				datas = await cmd.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException ex)
			{
				logger.Warning(ex, "Scale read receipt operation timed out.");
				throw;
			}

			return new FactorModel(datas[0]);
		}

		public async Task SetFetchStatus(int scaleNumber, int receiptIndex, FetchStatus status, CancellationToken token = default)
		{
			// The status goes to the scale as the enum's numeric value in text, e.g. 1 becomes
			// "1".
			var cmd = new SetFetchStatusCommand(scaleNumber, (uint)receiptIndex, ((int)status).ToString(), PacketParser, sem, logger);
			try
			{
				await cmd.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException ex)
			{
				logger.Warning(ex, "Scale set fetch status operation timed out.");
				throw;
			}
		}



		public async Task WriteBarcodeMemory(int scaleNumber, int memoryIndex, string barcode, CancellationToken token = default)
		{
			var cmd = new WriteBarcodeMemoryCommand(scaleNumber, (uint)memoryIndex, barcode, PacketParser, sem, logger, false);
			try
			{
				await cmd.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException ex)
			{
				logger.Warning(ex, "Scale write barcode memory operation timed out.");
				throw;
			}
		}

		public override async Task<ReturnedSaveFuncInfo> WritePluMemoryAsync(int scaleNumber, int memoryIndex, PluWritableMemory content, CancellationToken token = default)
		{
			var cmd = new WritePluMemoryCommand(scaleNumber, (uint)memoryIndex, content, PacketParser, sem, logger, false);
			var ret = new ReturnedSaveFuncInfo();
			try
			{
				await cmd.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException ex)
			{
				logger.Warning(ex, "Scale write PLU memory operation timed out.");
				// A timeout is recorded in the returned info instead of being thrown; any other
				// exception still propagates.
				ret.AddReturnedValue(ex);
			}
			return ret;
		}
		public override async Task<ReturnedSaveFuncInfo> WritePluMemoryBatchAsync(int scaleNumber, IEnumerable<uint> memoryIndices, IEnumerable<PluWritableMemory> contents, CancellationToken token = default)
		{
			var cmd = new WritePluMemoryBatchCommand(scaleNumber, memoryIndices, contents, PacketParser, sem, logger);
			var ret = new ReturnedSaveFuncInfo();
			try
			{
				await cmd.SendAndWaitForResponseAsync(token);
			}
			catch (OperationCanceledException ex)
			{
				// As with the single write, a timeout is reported through the returned info rather
				// than thrown.
				ret.AddReturnedValue(ex);
				logger.Warning(ex, "Scale write batch PLU memory operation timed out.");
			}
			return ret;
		}

		protected async Task MonitorWeightAsync(CancellationToken token)
		{
			// Both conditions are checked only once per pass, that is, about once a second.
			while (!token.IsCancellationRequested && !IsDisposed)
			{
				try
				{
					// The delay is not given the token, so cancellation is noticed up to one
					// second late.
					await Task.Delay(1000);
					// For example, with the last weight at 10:00:00 the check at 10:01:01 sees 61
					// seconds and switches to idle.
					if (DateTime.Now.Subtract(_lastWeightReceiveTime).TotalSeconds > 60)
					{
						// The timestamp is reset before the switch, so another attempt comes only
						// after 60 more seconds even if this one throws.
						_lastWeightReceiveTime = DateTime.Now;
						await ChangeReadWeightStatusAsync(_lastScaleNumber, EnReadWeightType.Idle);
					}
				}
				catch (Exception ex)
				{
					// Errors are logged with an empty message and the loop keeps running.
					Log.Error(ex, "");
				}
			}
		}

		#region IDisposable Support
		public override void Dispose()
		{
			try
			{

				// Repeated calls return here, so handlers are detached and the base disposed at
				// most once.
				if (_isDisposed) return;

				_isDisposed = true;

				// Handlers are removed before the base is disposed, so parser events raised during
				// or after base disposal no longer reach the receiver.
				_packetParser.NewFactor -= PacketParser_NewFactor;
				_packetParser.NewMessage -= _packetParser_NewMessage;
				_packetParser.NewWeight -= _packetParser_NewWeight;
				_packetParser.MessageForUser -= PacketParser_MessageForUser;

				base.Dispose();
			}
			catch (Exception ex)
			{
				// Exceptions are swallowed; since _isDisposed is already true, a failed dispose is
				// not retried.
				Log.Error(ex, "");
			}
		}


		protected override IScalePacketParser GenerateScalePacketParser()
		{
			// Returns the cached parser so the constructor and the base share one instance with
			// one set of handlers.
			if (_packetParser != null) return _packetParser;

			_packetParser = new CalmeniaScaleCommandParser(connection, logger, info);
			_packetParser.MessageForUser += PacketParser_MessageForUser;
			_packetParser.NewMessage += _packetParser_NewMessage;
			_packetParser.NewWeight += _packetParser_NewWeight;
			_packetParser.NewFactor += PacketParser_NewFactor;
			return _packetParser;
		}
		#endregion

		private Task PacketParser_MessageForUser(object sender, PacketParser.EventArgs.ShowMessageEventArgs e)
		{
			// Passes the level, title and message unchanged to the receiver.
			return receiver.ShowMessageForUser(e.Level, e.Title, e.Message);
		}
	}
}
