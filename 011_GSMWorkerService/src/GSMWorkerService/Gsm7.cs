/*
 * Drives GSM modem number 7 through a native DLL: it queues outgoing SMS and sends them one at a
 * time, and on a timer it reads the modem's status, inbox, SIM number, balance and IMEI.
 * Start(GSM) selects the device and launches two background loops, a send loop that drains the
 * BufferBlock and an information loop that wakes every 30 seconds. SendMessageAsync posts a
 * message and awaits its SendResult, which the send loop completes, then saves the outcome. The
 * two loops share the modem through TryTakeModem, which sets _onSendingMessage or _startGetInfo
 * under a lock so only one of them holds the modem, and each loop clears its own flag when done.
 */
using GSMWorkerService.DTO;
using GSMWorkerService.Gsms.Commands;
using System.Runtime.InteropServices;
using PacketParser;
using PacketParser.Entities;
using PayamakService;
using System.Threading.Tasks.Dataflow;
using GSMWorkerService;
using Serilog;

namespace GSMWorkerService
{
	public class Gsm7
	{
		/// <summary>
		/// Cancelled and replaced on every Start(GSM) call, so a new call stops the previous send
		/// loop at its next token check.
		/// </summary>
		private static CancellationTokenSource _sendToken;
		/// <summary>
		/// Cancelled and replaced the same way for the information loop.
		/// </summary>
		private static CancellationTokenSource _GetInformationToken;
		/// <summary>
		/// Passed to SMS_Select_Device before the loops start, and used in log text.
		/// </summary>
		private static short _deviceNumber = 7;
		public const string path = "GSMDLLs/DllManshoorGSM7.dll";
		/// <summary>
		/// Shared queue: SendMessageAsync produces, the send loop consumes, and its Count feeds the
		/// pending-messages flag in every status update.
		/// </summary>
		private static BufferBlock<Message> _messsageList = new();
		[DllImport(path, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern void SMS_Select_Device(short t3);

		/// <summary>
		/// SendMessage treats a non-null oleVar after this call as a successful send.
		/// </summary>
		[DllImport(path, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern void S_SMS3(
			[MarshalAs(UnmanagedType.BStr)] string phoneNumber,
			[MarshalAs(UnmanagedType.BStr)] string txt,
			bool Request,
			Int16 t1,
			Int16 t2,
			Int16 t3,
			Int16 t4,
			[MarshalAs(UnmanagedType.BStr)] string SmsCenter,
			ref object oleVar);
		[DllImport(path, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		private static extern Int16 GSM_Get_Device_NO();

		[DllImport(path, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		private static extern bool GSM_Set_Device_NO(Int16 tag);

		[DllImport(path, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		private static extern Int16 SMS_Device_Count();

		/// <summary>
		/// Sends a raw AT command. The reply comes back in result, which the USSD helpers poll
		/// until it contains the text they look for.
		/// </summary>
		[DllImport(path, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		private static extern void GSM_Send_AT([In, MarshalAs(UnmanagedType.BStr)] string cmd, ref Int16 Response_Len, ref object result);


		[DllImport(path, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		private static extern void SMS_Char_Mode(byte CharMode);


		[DllImport(path, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		private static extern void Send_SMS_Error_Code(ref object result);


		[DllImport(path, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		private static extern void Res_AT_Delay(int milisecond);

		[DllImport(path, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		private static extern bool GSM_Test_Connect();

		[DllImport(path, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		private static extern bool GSM_Ready();


		[DllImport(path, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		private static extern void GSM_Signal(ref object signal);


		[DllImport(path, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		private static extern int Get_SMS_NO();

		/// <summary>
		/// Reads the message at slot Indx. GetSMS stores the content returned in oleVar and checks
		/// SmsText only for emptiness and ERROR.
		/// </summary>
		[DllImport(path, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern void R_SMS4(
		bool PDU,
		Int16 Indx,
		[MarshalAs(UnmanagedType.BStr)]string SMS_Center,
		[MarshalAs(UnmanagedType.BStr)]string SMS_Type,
		[MarshalAs(UnmanagedType.BStr)]string Tel_Number,
		[MarshalAs(UnmanagedType.BStr)]string Time_stamp,
		[MarshalAs(UnmanagedType.BStr)]string S_Discharge,
		ref object SmsText,
		[MarshalAs(UnmanagedType.BStr)]string TP_PID,
		[MarshalAs(UnmanagedType.BStr)]string TP_DCS,
		[MarshalAs(UnmanagedType.BStr)]string TP_VP,
		[MarshalAs(UnmanagedType.BStr)]string TP_ST,
		[MarshalAs(UnmanagedType.BStr)]string S_Reference,
		[MarshalAs(UnmanagedType.BStr)]string All_Part,
		[MarshalAs(UnmanagedType.BStr)]string Part_NO,
		ref object oleVar);

		/// <summary>
		/// DeleteSMS always passes type 0, and a false return makes it try again.
		/// </summary>
		[DllImport(path, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern bool SMS_Delete(int payamakNumber, int type);

		[DllImport(path, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		public static extern void R_IMEI(
			ref object t);

		[DllImport(path, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		private static extern void GSM_ON();


		[DllImport(path, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
		private static extern void GSM_OFF();

		/// <summary>
		/// Resumes only after the send loop completes message.SendResult with true or false, so
		/// nothing is saved until Start(GSM) has a loop running.
		/// </summary>
		public static async Task SendMessageAsync(Message message)
		{
			try
			{
				_ = _messsageList.Post(message);
				var result = await message.SendResult.Task.ConfigureAwait(false);
				if (result)
				{
					message.DeliveryStatus = true;
				}
				else
				{

					message.DeliveryStatus = false;
					Log.Warning($"ارسال پیام با شماره خط {message.SenderNumber} به شماره {message.Mobile} با شکست مواجه شد");
				}
				// Failures are persisted as well as successes, with DeliveryStatus already set.
				await GSMCommands.SaveSendSMSResultAsync(message).ConfigureAwait(false);
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
				WebErrorLog.Instance.StartLog(ex);
			}
		}

		public static void Start(GSM gsm)
		{
			try
			{


				SMS_Select_Device(_deviceNumber);
				// Cancelling before replacing ends any loops from an earlier call, so restarting
				// does not leave two loops sharing the modem.
				_sendToken?.Cancel();
				_sendToken = new CancellationTokenSource();

				_GetInformationToken?.Cancel();
				_GetInformationToken = new CancellationTokenSource();
				_ = Task.Run(async () => await GetGSMInformation(_GetInformationToken.Token, gsm));
				// Copied into a local so the send loop keeps this call's token even after a later
				// Start replaces _sendToken.
				var sendToken = _sendToken.Token;
				_ = Task.Run(async () => await Start(sendToken));
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex);
				Console.WriteLine(ex.Message);
			}
		}
		/// <summary>
		/// Modem ownership flags, set only through TryTakeModem. Whoever sets one must clear it, or
		/// the other loop never gets the modem.
		/// </summary>
		static bool _startGetInfo = false;
		static bool _onSendingMessage = false;
		private static readonly object _modemLock = new();
		/// <summary>
		/// Countdown for RestartDevice. The power cycle happens on every tenth call, so it starts
		/// at 10.
		/// </summary>
		private static int _tryCount = 10;
		private static async Task Start(CancellationToken token)
		{
			while (!token.IsCancellationRequested)
			{
				try
				{
					// While the information loop owns the modem, no message is taken from the
					// queue.
					if (!_startGetInfo)
					{
						// Blocks the worker thread until a message arrives. Cancellation throws
						// OperationCanceledException, caught below, after which the while
						// condition ends the loop.
						var message = _messsageList.Receive(token);
						if (message == null)
						{
							await Task.Delay(5000).ConfigureAwait(false);
							continue;
						}
						Console.WriteLine($"sender{_deviceNumber} has message for send. invoking ui...");
						try
						{
							Console.WriteLine($"sender{_deviceNumber} start sending message");
							var messageResult = await SendMessage(_deviceNumber, message).ConfigureAwait(false);
							Console.WriteLine($"sender{_deviceNumber} message has been sent. result=>{messageResult}");
							// Completing SendResult wakes the SendMessageAsync call that is
							// waiting on this message.
							_ = message.SendResult.TrySetResult(messageResult);
						}
						catch (Exception ex)
						{
							_ = message.SendResult.TrySetResult(false);
							WebErrorLog.Instance.StartLog(ex);
							Console.WriteLine(ex);
						}
					}
				}
				catch (OperationCanceledException)
				{
					Console.WriteLine("cancelation token 1 is cancel");
				}
				catch (Exception ex)
				{
					WebErrorLog.Instance.StartLog(ex);
					Console.WriteLine(ex);
				}
			}
		}
		/// <summary>
		/// If the modem is busy it waits 5 seconds and calls itself again, repeating until
		/// TryTakeModem succeeds. Both exits after taking the modem clear _onSendingMessage.
		/// </summary>
		private static async Task<bool> SendMessage(Int16 deviceNumber, Message message)
		{
			if (TryTakeModem(false))
			{
				try
				{
					if (string.IsNullOrEmpty(message.Text))
					{
						message.Text = $"message from deviceNumber {deviceNumber}";
					}
					object result = new();
					// A 0 is put before message.Mobile, so a value of 9121234567 is sent to
					// 09121234567.
					S_SMS3($"0{message.Mobile}", message.Text, true, 20000, 5, 7, 0, "", ref result);
					var answer = false;
					// Success is judged only by result being non-null after the call, not by its
					// content.
					if (result != null)
					{
						answer = true;
					}
					else
					{
						answer = false;
					}
					_onSendingMessage = false;
					return answer;
				}
				catch (Exception ex)
				{
					Console.WriteLine(ex);
					WebErrorLog.Instance.StartLog(ex, $"خطا در دستگاه با شماره {_deviceNumber} رخ داده است\r\n ex = {ex.Message}");
					_onSendingMessage = false;
					return false;
				}
			}
			await Task.Delay(5000).ConfigureAwait(false);
			var answer1 = await SendMessage(deviceNumber, message).ConfigureAwait(false);
			return answer1;
		}
		private static bool TryTakeModem(bool forStatus)
		{
			// The lock makes the check and the set one step, so both loops can never claim the
			// modem at once. It returns false while either flag is set.
			lock (_modemLock)
			{
				if (_onSendingMessage || _startGetInfo)
					return false;
				if (forStatus)
					_startGetInfo = true;
				else
					_onSendingMessage = true;
				return true;
			}
		}
		public static async Task GetGSMInformation(CancellationToken token, GSM gsm)
		{
			while (!token.IsCancellationRequested)
			{
				try
				{
					// Combined with the delay at the end of the pass, a normal pass starts about
					// 60 seconds after the previous one.
					await Task.Delay(30000).ConfigureAwait(false);
					if (TryTakeModem(true))
					{
						var deviceCount = SMS_Device_Count(); //تعداد دستگاه متصل
						// Any device count other than 1 goes to the else branch, which reports not
						// connected and counts toward a restart.
						if (deviceCount == 1)
						{
							var isConnect = GSM_Test_Connect();
							int n = Get_SMS_NO();
							//اگه شماره پیامک وجود داشت متن های پیامک رو از دستگاه میخونه 
							await GetSMSFromGSM(gsm.Id, gsm.SenderNumber).ConfigureAwait(false);
							await Task.Delay(3000).ConfigureAwait(false);
							Res_AT_Delay(5000); //5 seconds
							var result2 = GSM_Ready(); //دستور انتظار میماند تا چراغ شبکه روشن شود
							// When both the connection test and the ready check fail, it reports
							// zero balance, releases the modem before RestartDevice, and skips the
							// trailing delay, having already waited 30 seconds here.
							if (!isConnect && !result2)
							{
								await Task.Delay(30000).ConfigureAwait(false);
								await gsm.UpdateGsmAsync(gsm.SenderNumber, 0, true, _messsageList.Count > 0, isConnect, "0").ConfigureAwait(false);
								await GSMCommands.SendMessageToClients(gsm).ConfigureAwait(false);
								_startGetInfo = false;
								await RestartDevice().ConfigureAwait(false);
								continue;
							}
							
							await GetSMSFromGSM(gsm.Id, gsm.SenderNumber).ConfigureAwait(false);
							// A single 60-second token bounds the signal read and both USSD
							// polling loops, so GetSimNumber and GetSimCharge share whatever time
							// is left.
							CancellationTokenSource cancelationToken = new(60000); //one minuted
							var signal = GSM_Signal(cancelationToken.Token); //شدت آنتن
							if (result2 || (signal.ParseToLong() > 0)) //اگر اتصال باشد یا آنتن بیشتر از صفر باشد
							{
								SMS_Char_Mode(Convert.ToByte(1));
								var simNumber = GetSimNumber(cancelationToken.Token); //شماره سیم کارت
								// An empty SIM number, from a timeout or error, ends the pass
								// after notifying clients, without calling UpdateGsmAsync.
								if (string.IsNullOrEmpty(simNumber))
								{
									await GSMCommands.SendMessageToClients(gsm).ConfigureAwait(false);
									cancelationToken.Cancel();
									cancelationToken.Dispose();
									_startGetInfo = false;
									continue;
								}
								// GetSimNumber returns either an empty string or 11 characters, so
								// the four-character prefix below is in range. A number starting
								// 0912 is in this list and sets isIrancell to false. Any prefix
								// not listed leaves it true, and that choice selects the balance
								// command.
								var operatorNames = "0910_0911_0912_0913_0914_0915_0916_0917_0918_0919_0990_0991_0992_0993_0994".Split("_").ToList();
								var isIrancell = true;
								if (operatorNames.Contains(simNumber[..4]))
								{
									isIrancell = false;
								}
								// Runs on the same token, so it gets only the time GetSimNumber
								// left.
								var charge = GetSimCharge(cancelationToken.Token, isIrancell); //شارژ
								var imei = GetIMEI();
								if (!string.IsNullOrEmpty(imei))
								{
									gsm.IMEI = imei;
								}
								await gsm.UpdateGsmAsync(simNumber, charge.RemoveNoNumbers().ParseToDecimal(), true, _messsageList.Count > 0, result2, signal).ConfigureAwait(false);
							}
							else
							{
								await gsm.UpdateGsmAsync(gsm.SenderNumber, 0, true, _messsageList.Count > 0, result2, signal).ConfigureAwait(false);
							}
							await GSMCommands.SendMessageToClients(gsm).ConfigureAwait(false);
							cancelationToken.Cancel();
							cancelationToken.Dispose();
						}
						else
						{
							await gsm.UpdateGsmAsync(gsm.SenderNumber, 0, true, _messsageList.Count > 0, false, "0").ConfigureAwait(false);
							await GSMCommands.SendMessageToClients(gsm).ConfigureAwait(false);
							await RestartDevice().ConfigureAwait(false);
						}
						// Releases the modem after a normal pass so the send loop can take it.
						_startGetInfo = false;
					}
				}
				catch (Exception ex)
				{
					// Also releases the modem here, so an exception in a pass does not block
					// sending.
					_startGetInfo = false;
					Console.WriteLine(ex);
					WebErrorLog.Instance.StartLog(ex);
				}

				await Task.Delay(30000).ConfigureAwait(false);
			}
		}

		private static string GetSimNumber(CancellationToken token)
		{
			object result = new();
			var res = "";
			try
			{
				// Sent again and again until a reply contains 09 or the token cancels. The result
				// is the 11 characters starting at the first 09, so a reply ending "is
				// 09121234567." yields 09121234567.
				var cmd = $"AT+CUSD=1,\"*733*2#\",15";
				Int16 length = 0;
				while (!token.IsCancellationRequested)
				{
					GSM_Send_AT(cmd, ref length, ref result);
					if (result != null)
					{
						if (result.ToString().Length > 0 && result.ToString().Contains("09"))
						{
							// If fewer than 11 characters follow the 09, Substring throws and the
							// catch returns an empty string.
							res = result.ToString().Substring(result.ToString().IndexOf("09"), 11);
							return res;
						}
						result = new();
					}
				}
				res = "";
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
				WebErrorLog.Instance.StartLog(ex);
				res = "";
			}
			return res;
		}
		/// <summary>
		/// موجودی سیمکارت
		/// </summary>
		private static string GetSimCharge(CancellationToken token, bool isIrancell)
		{
			object result = new();
			var res = "";
			try
			{
				// This command is used when isIrancell is true, and the next one otherwise.
				var cmd = "AT+CUSD=1,\"*141*1#\",15";
				if (!isIrancell)
				{
					cmd = "AT+CUSD=1,\"*10*121#\",15";
				}
				Int16 length = 0;
				while (!token.IsCancellationRequested)
				{
					GSM_Send_AT(cmd, ref length, ref result);
					if (result != null && result.ToString().Length > 0)
					{
						if (result.ToString().Contains("CUSD:"))
						{
							var tempResult = result.ToString();
							if (isIrancell)
							{
								// The balance is the text between the word Etebar and Rial, so
								// "CUSD: ... Etebar 12500 Rial" gives 12500. Without Rial,
								// Substring throws and the catch returns "0".
								var etebarIndex = tempResult.ToString().IndexOf("Etebar");
								if (etebarIndex >= 0)
								{
									var etebarStart = tempResult.ToString().IndexOf("Etebar") + 6;
									var etebarEnd = tempResult.ToString().IndexOf("Rial");
									var etebar = tempResult.ToString().Substring(etebarStart, etebarEnd - etebarStart).Trim('\n').Trim();

									res = etebar;
									break;
								}
								else
								{
									// res becomes "0" only when the token has expired after this
									// attempt. Otherwise the loop sends the command again.
									if (token.IsCancellationRequested)
									{
										res = "0";
									}
								}
							}
							else
							{
								var etebarIndex = tempResult.IndexOf("?????? ???");

								if (etebarIndex >= 0)
								{
									// Takes 20 characters from the marker, then strips newlines
									// and question marks. Fewer than 20 remaining characters
									// throws, and the catch returns "0".
									var etebar = tempResult.Substring(tempResult.IndexOf("?????? ???"), 20).Trim('\n').Trim('?');
									res = etebar.Replace("?", "");
									break;
								}
								else
								{
									if (token.IsCancellationRequested)
									{
										res = "0";
									}
								}
							}
						}
						else
						{
							if (token.IsCancellationRequested)
							{
								res = "0";
							}
						}
					}
					else
					{
						if (token.IsCancellationRequested)
						{
							res = "0";
						}
					}
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
				WebErrorLog.Instance.StartLog(ex);
				return "0";
			}

			return res;
		}

		private static string GSM_Signal(CancellationToken token)
		{
			object temp = new();
			var res = "";
			try
			{

				// Returns an empty string without calling the DLL if the shared token has already
				// run out.
				if (token.IsCancellationRequested)
				{
					return "";
				}
				GSM_Signal(ref temp);
				if (temp == null)
				{
					// A null from the DLL becomes "0", so the caller's signal check reads no
					// signal.
					res = "0";
				}
				else
				{
					res = temp.ToString();
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine(ex);
				WebErrorLog.Instance.StartLog(ex);
				// On an exception the caller receives this error text as the signal string.
				return $"خطا در دستگاه با شماره {1} رخ داده است\r\n ex = {ex.Message}";
			}
			return res;
		}

		private static async Task GetSMS(string simNumber, int smsCount)
		{
			try
			{
				var PDU = true;
				// Counts saved messages. The scan stops when it reaches smsCount.
				Int16 counter = 0; //تعداد پیام های دریافتی که شماره های فرستداشون از قبل تو دیتابیس ثبت  شده
				Int16 MAX = 50;
				object response = new();
				object smsText = new();
				// Scans slots 1 to 50 at most. If fewer than smsCount readable messages exist, all
				// 50 slots are read.
				for (Int16 index = 1; index <= MAX; index++)
				{
					if (counter == smsCount)
					{
						break;
					}
					R_SMS4(PDU, index, "", "", "", "", "", ref smsText, "", "", "", "", "", "", "", ref response);
					if (response != null && smsText != null && !string.IsNullOrEmpty(smsText.ToString()) && !string.IsNullOrEmpty(response.ToString()))
					{
						// A slot is skipped when either the text or the response is "ERROR".
						if (smsText.ToString() != "ERROR" && response.ToString() != "ERROR")
						{
							counter = (Int16)(counter + 1);
							// Only the raw response is stored, under the sender number passed in.
							_ = await GSMCommands.SaveInbox(response.ToString() ?? "", 0, simNumber).ConfigureAwait(false);
							// Each saved slot is deleted so the next poll does not read and store
							// it again.
							await DeleteSMS(index, 10).ConfigureAwait(false);
						}
					}
				}
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex);
			}
		}
		/// <summary>
		/// Only every tenth call actually switches the modem off and on. That call resets the counter and
		/// waits 30 seconds for it to come up, and the other calls just count down.
		/// </summary>
		private static async Task RestartDevice()
		{
			try
			{
				_tryCount--;
				if (_tryCount == 0)
				{
					_tryCount = 10;
					Log.Warning($"Restart Device Number_{_deviceNumber}");
					GSM_OFF();
					GSM_ON();
					await Task.Delay(30000).ConfigureAwait(false);
				}
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex, "ریستارت شکست خورد");
			}
		}
		private static string GetIMEI()
		{
			try
			{
				object t = new();
				R_IMEI(ref t);
				// A null from R_IMEI casts to null, which the caller's IsNullOrEmpty check skips.
				// A non-string object throws, and the catch returns an empty string.
				return (string)t;
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex);
				return "";
			}
		}
		/// <summary>
		/// On failure it calls itself with one fewer try, so with tryCount 10 SMS_Delete is called
		/// at most 11 times, for tryCount 10 down to 0.
		/// </summary>
		private static Task DeleteSMS(Int32 number, Int16 tryCount)
		{
			try
			{
				if (tryCount < 0)
				{
					return Task.CompletedTask;
				}
				var result = SMS_Delete(number, 0);
				if (!result)
				{
					tryCount--;
					_ = Task.Delay(1000);
					_ = DeleteSMS(number, tryCount);
				}
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex);
				tryCount--;
				_ = Task.Delay(1000);
				_ = DeleteSMS(number, tryCount);
			}
			return Task.CompletedTask;
		}
		private static async Task GetSMSFromGSM(int id, string sender)
		{
			try
			{

				var smsCount = Get_SMS_NO();
				// The inbox is read only when the modem reports messages and the GSM record has a
				// positive id and a sender number, under which the messages are stored.
				if (smsCount > 0 && id > 0 && !string.IsNullOrEmpty(sender))
				{
					await GetSMS(sender, smsCount).ConfigureAwait(false);
				}
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex.Message);
			}
		}
	}
}
