/*
 * Drives one GSM modem through a native DLL and runs two background loops that share it. Callers
 * queue messages with SendMessageAsync into a shared BufferBlock. The send loop started by Start
 * takes them one at a time, sends each through S_SMS3, and completes its SendResult, which
 * SendMessageAsync awaits before saving the outcome. The status loop reads stored SMS into the
 * inbox, queries signal, SIM number, charge and IMEI, updates the GSM record, notifies clients,
 * and restarts the modem after repeated failures. TryTakeModem hands the modem to only one loop at
 * a time, and each holder must clear its flag when it finishes.
 */
using PayamakService;
using System.Runtime.InteropServices;
using Serilog;
using System.Threading.Tasks.Dataflow;
using GSMWorkerService.DTO;
using PacketParser;
using PacketParser.Entities;
using GSMWorkerService.Gsms.Commands;

namespace GSMWorkerService;

public class Gsm10 {
    #region Variable
    /// <summary>
    /// Token for the running send loop; Start cancels the old source before replacing it, so a
    /// second Start ends the earlier loop.
    /// </summary>
    private static CancellationTokenSource _sendToken;
    /// <summary>
    /// Used by every DllImport below; as an attribute argument it has to be a compile-time
    /// constant.
    /// </summary>
    public const string path = "GSMDLLs/DllManshoorGSM10.dll";

    private static CancellationTokenSource _GetInformationToken;

    /// <summary>
    /// Selected in Start and shown in logs; S_SMS3 has no device parameter, so the selection made
    /// by SMS_Select_Device is the only link to this number.
    /// </summary>
    private static short _deviceNumber = 10;
    /// <summary>
    /// Single queue between SendMessageAsync producers and the one send-loop consumer; its Count is
    /// passed to UpdateGsmAsync as the pending-messages flag.
    /// </summary>
    private static BufferBlock<Message> _messsageList = new BufferBlock<Message>();
    /// <summary>
    /// Set by TryTakeModem for the status loop and cleared on each of that loop's exits, including
    /// its catch; while true, the send loop takes nothing from the queue.
    /// </summary>
    private static bool _startGetInfo = false;
    /// <summary>
    /// Set by TryTakeModem for sending and cleared by SendMessage on both its success and exception
    /// paths.
    /// </summary>
    private static bool _onSendingMessage = false;
    /// <summary>
    /// Countdown shared by all RestartDevice calls; it is reset only when it reaches zero.
    /// </summary>
    private static int _tryCount = 10;
    private static readonly object _modemLock = new object();
    #endregion

    #region DLL Functions
    /// <summary>
    /// Native exports use StdCall; strings go over as COM BSTRs, and each ref object parameter is
    /// marshaled as a VARIANT, so callers pre-set it to new object() and inspect it after the call.
    /// </summary>
    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    public static extern void SMS_Select_Device(short t3);

    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    public static extern void S_SMS3([MarshalAs(UnmanagedType.BStr)] string phoneNumber,
        [MarshalAs(UnmanagedType.BStr)] string txt, bool Request, short t1, short t2, short t3,
        short t4, [MarshalAs(UnmanagedType.BStr)] string SmsCenter, ref object oleVar);

    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern short GSM_Get_Device_NO();

    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern bool GSM_Set_Device_NO(short tag);

    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern short SMS_Device_Count();

    /// <summary>
    /// GetSimNumber and GetSimCharge read only the result VARIANT; Response_Len is passed but never
    /// read.
    /// </summary>
    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern void GSM_Send_AT([MarshalAs(UnmanagedType.BStr)] string cmd, ref short Response_Len, ref object result);

    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern void SMS_Char_Mode(byte CharMode);

    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern void Send_SMS_Error_Code(ref object result);

    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern void Res_AT_Delay(int milisecond);

    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern bool GSM_Test_Connect();

    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern bool GSM_Ready();

    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern void GSM_Signal(ref object signal);

    /// <summary>
    /// Its count bounds how many valid messages GetSMS saves before it stops scanning.
    /// </summary>
    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern int Get_SMS_NO();

    /// <summary>
    /// GetSMS passes empty strings for all string parameters and reads only SmsText and oleVar.
    /// </summary>
    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    public static extern void R_SMS4(bool PDU, short Indx, [MarshalAs(UnmanagedType.BStr)] string SMS_Center, [MarshalAs(UnmanagedType.BStr)] string SMS_Type,
            [MarshalAs(UnmanagedType.BStr)] string Tel_Number, [MarshalAs(UnmanagedType.BStr)] string Time_stamp, [MarshalAs(UnmanagedType.BStr)] string S_Discharge,
            ref object SmsText, [MarshalAs(UnmanagedType.BStr)] string TP_PID, [MarshalAs(UnmanagedType.BStr)] string TP_DCS, [MarshalAs(UnmanagedType.BStr)] string TP_VP,
            [MarshalAs(UnmanagedType.BStr)] string TP_ST, [MarshalAs(UnmanagedType.BStr)] string S_Reference, [MarshalAs(UnmanagedType.BStr)] string All_Part,
            [MarshalAs(UnmanagedType.BStr)] string Part_NO, ref object oleVar);

    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    public static extern bool SMS_Delete(int payamakNumber, int type);

    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    public static extern void R_IMEI(ref object t);

    /// <summary>
    /// GSM_ON and GSM_OFF are called only by RestartDevice, OFF first.
    /// </summary>
    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern void GSM_ON();

    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern void GSM_OFF();

    #endregion DLL Functions

    /// <summary>
    /// Returns only after SendResult is completed, which in this class the send loop does; the
    /// outcome is then saved whether it is true or false.
    /// </summary>
    public static async Task SendMessageAsync(Message message) {
        try {
            _messsageList.Post(message);
            if (await message.SendResult.Task.ConfigureAwait(false)) {
                message.DeliveryStatus = true;
            } else {
                message.DeliveryStatus = false;
                Log.Warning($"ارسال پیام با شماره خط {message.SenderNumber} به شماره {message.Mobile} با شکست مواجه شد");
            }
            await GSMCommands.SaveSendSMSResultAsync(message).ConfigureAwait(false);
        } catch ( Exception ex ) {
            Console.WriteLine(ex);
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    /// <summary>
    /// Cancels any earlier loops, then starts both loops on the thread pool without awaiting them;
    /// each lambda reads the static token field when its task runs.
    /// </summary>
    public static void Start(GSM gsm) {
        try {
            SMS_Select_Device(_deviceNumber);
            _sendToken?.Cancel();
            _sendToken = new CancellationTokenSource();

            _GetInformationToken?.Cancel();
            _GetInformationToken = new CancellationTokenSource();
            Task.Run(() => GetGSMInformation(_GetInformationToken.Token, gsm));
            Task.Run(() => Start(_sendToken.Token));
        }catch(Exception ex) { WebErrorLog.Instance.StartLog(ex); Console.WriteLine(ex.Message); }
    }

    /// <summary>
    /// /ارسال پیام به دستگاه
    /// </summary>
    private static async Task Start(CancellationToken token) {
        // The private overload is the send loop; it runs until the token is cancelled.
        while(!token.IsCancellationRequested) {
            try {
                // A message is taken only while the status poll is not holding the modem;
                // otherwise the loop goes round again.
                if( _startGetInfo == false) {
                    // Receive blocks the thread until a message arrives; cancellation throws
                    // OperationCanceledException, which is caught below, and the while test then
                    // ends the loop.
                    Message message = _messsageList.Receive(token);
                    if(message is null) {
                        await Task.Delay(5000).ConfigureAwait(false);
                        continue;
                    }
                    Console.WriteLine($"sender{_deviceNumber} has message for send. invoking ui...");
                    try {
                        Console.WriteLine($"sender{_deviceNumber} start sending message");
                        bool result = await SendMessage(_deviceNumber, message).ConfigureAwait(false);
                        Console.WriteLine($"sender{_deviceNumber} message has been sent. result=>{result}");
                        // TrySetResult does not throw if the source was already completed;
                        // SendMessageAsync receives this bool.
                        message.SendResult.TrySetResult(result);
                    } catch(Exception ex) {
                        // A failed send still completes SendResult with false, so the waiting
                        // SendMessageAsync can finish.
                        message.SendResult.TrySetResult(false);
                        WebErrorLog.Instance.StartLog(ex);
                        Console.WriteLine(ex);
                    }
                }
            } catch(OperationCanceledException){
                Console.WriteLine("cancelation token 1 is cancel");
            } catch(Exception ex) {
                WebErrorLog.Instance.StartLog(ex);
                Console.WriteLine(ex);
            }
        }
    }

    /// <summary>
    ///     ارسال پیام از طریق دستگاه و مودم
    /// </summary>
    /// <param name="deviceNumber">
    ///     شماره دستگاه جی اس ام
    /// </param>
    private static async Task<bool> SendMessage(short deviceNumber, Message message) {
        // Retries every 5 seconds until TryTakeModem grants the modem for sending. Each retry is a
        // recursive awaited call, so the method returns only once it has sent or failed.
        if(TryTakeModem(false)) {
            try {
                // An empty text is replaced with one naming the device, for example "message from
                // deviceNumber 10".
                if(string.IsNullOrEmpty(message.Text))
                    message.Text = $"message from deviceNumber {deviceNumber}";

                object t = new object();
                // A leading "0" is prepended to Mobile before sending.
                S_SMS3("0" + message.Mobile, message.Text, true, 20_000, 5, 7, 0, "", ref t);
                bool result = false;
                // Success is judged only by whether the DLL left the VARIANT non-null; t starts
                // non-null, so the result is false only if the call clears it.
                if(t is not null) {
                    result = true;
                } else
                    result = false;

                // Releases the modem; without this the status loop could never take it again.
                _onSendingMessage = false;
                return result;
            } catch(Exception ex) {
                Console.WriteLine(ex);
                WebErrorLog.Instance.StartLog(ex, $"خطا در دستگاه با شماره {_deviceNumber} رخ داده است\r\n ex = {ex.Message}");
                _onSendingMessage = false;
                return false;
            }
        }else {
            await Task.Delay(5000).ConfigureAwait(false);
            return await SendMessage(deviceNumber, message).ConfigureAwait(false);
        }
    }

    //گرفتن مشخصات سیستم
    public static async Task GetGSMInformation(CancellationToken token, GSM gsm) {
        while(!token.IsCancellationRequested) {
            try {
                // With the 30-second wait at the bottom, normal rounds are at least a minute
                // apart; rounds ended by continue skip the bottom wait.
                await Task.Delay(30_000).ConfigureAwait(false);
                // If a send holds the modem, this round does nothing.
                if(TryTakeModem(true)) {
                    short deviceCount = SMS_Device_Count();
                    // Only a count of exactly one is handled; any other count is reported offline
                    // with signal "0" and counts toward a restart.
                    if(deviceCount == 1) {
                        // TryTakeModem has set _startGetInfo. While it is true, the send loop takes
                        // no message from the queue, and SendMessage waits in 5-second steps.
                        bool isConnect = GSM_Test_Connect();

                        int smsCount = Get_SMS_NO();
                        // With stored messages and a GSM that has an Id and SenderNumber, the
                        // round only reads the inbox and skips the status update.
                        if(smsCount > 0 && gsm.Id > 0 && !string.IsNullOrEmpty(gsm.SenderNumber)) {
                            await GetSMS(gsm.SenderNumber, smsCount).ConfigureAwait(false);
                            _startGetInfo = false;
                            continue;
                        }else {

                            // Waits 3 seconds and calls Res_AT_Delay(5000) before asking
                            // GSM_Ready.
                            await Task.Delay(3_000).ConfigureAwait(false);
                            Res_AT_Delay(5_000);
                            var signalResult = GSM_Ready();
                            // Offline only when both the connection test and the ready check fail;
                            // the record gets zero charge and signal "0", and the modem is
                            // released before RestartDevice.
                            if(!isConnect && !signalResult) {
                                await Task.Delay(30_000).ConfigureAwait(false);
                                await gsm.UpdateGsmAsync(gsm.SenderNumber, 0, true, _messsageList.Count > 0, isConnect, "0").ConfigureAwait(false);
                                await GSMCommands.SendMessageToClients(gsm).ConfigureAwait(false);
                                _startGetInfo = false;
                                await RestartDevice().ConfigureAwait(false);
                                continue;
                            }

                            // Awaited so it does not overlap the commands below; its failures
                            // are logged inside GetSMSFromGSM.
                            await GetSMSFromGSM(gsm.Id, gsm.SenderNumber).ConfigureAwait(false);
                            // One 60-second budget covers the signal, SIM-number and charge
                            // queries, because GetSimNumber and GetSimCharge loop until they get
                            // an answer or this token fires.
                            CancellationTokenSource cancelationToken = new CancellationTokenSource(60_000);
                            string signal = GSM_Signal(cancelationToken.Token);
                            // SIM details are queried if the modem reports ready or if
                            // signal.ParseToLong() is above zero.
                            if(signalResult || signal.ParseToLong() > 0) {
                                SMS_Char_Mode(Convert.ToByte(value: 1));
                                string simNumberResult = GetSimNumber(cancelationToken.Token);
                                // An empty SIM number means the query failed or timed out; clients
                                // are notified without a record update, and the modem is released.
                                if(string.IsNullOrEmpty(simNumberResult)) {
                                    await GSMCommands.SendMessageToClients(gsm).ConfigureAwait(false);
                                    cancelationToken.Cancel();
                                    cancelationToken.Dispose();
                                    _startGetInfo = false;
                                    continue;
                                }

                                // The first four characters are compared with this list: a SIM
                                // number starting "0912" matches, which sets isIrancell false and
                                // picks the other USSD command in GetSimCharge. GetSimNumber
                                // returns either 11 characters or an empty string, and the empty
                                // case was handled above, so Substring(0, 4) has enough
                                // characters.
                                List<string> irrancell = "0910_0911_0912_0913_0914_0915_0916_0917_0918_0919_0990_0991_0992_0993_0994".Split("_").ToList();
                                bool isIrancell = true;
                                if(irrancell.Contains(simNumberResult.Substring(0, 4)))
                                    isIrancell = false;

                                string simCharge = GetSimCharge(cancelationToken.Token, isIrancell);
                                string IMEI_Result = GetIMEI();
                                // An empty or null IMEI leaves the stored one unchanged.
                                if(!string.IsNullOrEmpty(IMEI_Result)) {
                                    gsm.IMEI = IMEI_Result;
                                }

                                // The SIM number read from the modem is passed in place of
                                // gsm.SenderNumber.
                                await gsm.UpdateGsmAsync(simNumberResult, Text.RemoveNoNumbers(simCharge).ParseToDecimal(), true, _messsageList.Count > 0, signalResult, signal).ConfigureAwait(false);
                            } else {
                                // Without a usable signal, the existing sender number is kept and
                                // the charge is reported as zero.
                                await gsm.UpdateGsmAsync(gsm.SenderNumber, 0, true, _messsageList.Count > 0, signalResult, signal).ConfigureAwait(false);
                            }
                            await GSMCommands.SendMessageToClients(gsm).ConfigureAwait(false);
                            cancelationToken.Cancel();
                            cancelationToken.Dispose();
                        }
                    } else {
                        await gsm.UpdateGsmAsync(gsm.SenderNumber, 0, true, _messsageList.Count > 0, false, "0").ConfigureAwait(false);
                        await GSMCommands.SendMessageToClients(gsm).ConfigureAwait(false);
                        await RestartDevice().ConfigureAwait(false);
                    }
                    // Releases the modem on every path that reaches the end of the round.
                    _startGetInfo = false;
                }
            } catch(Exception ex) {
                // Also released on exceptions, so one failed round does not block sending.
                _startGetInfo = false;
                Console.WriteLine(ex);
                WebErrorLog.Instance.StartLog(ex);
            }
            await Task.Delay(30_000).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// The check and the set happen under one lock, so the two loops cannot both claim the modem. A
    /// false return changes nothing, and forStatus chooses which flag is set.
    /// </summary>
    private static bool TryTakeModem(bool forStatus) {
        lock(_modemLock) {
            if(_onSendingMessage || _startGetInfo)
                return false;
            if(forStatus)
                _startGetInfo = true;
            else
                _onSendingMessage = true;
            return true;
        }
    }

    /// <summary>
    /// Repeats the USSD command until the reply contains "09", then returns the 11 characters
    /// starting there, for example "09xxxxxxxxx". Returns an empty string on timeout, or on an
    /// exception such as fewer than 11 characters after "09".
    /// </summary>
    private static string GetSimNumber(CancellationToken token) {
        try {
            string cmd = "AT+CUSD=1,\"*733*2#\",15";
            short response = 0;
            object objResult = new object();
            while(!token.IsCancellationRequested) {
                GSM_Send_AT(cmd, ref response, ref objResult);
                if(objResult != null) {
                    if(objResult.ToString().Length > 0 && objResult.ToString().Contains("09")) {
                        string result = objResult.ToString().Substring(objResult.ToString().IndexOf("09"), 11);
                        return result;
                    } else {
                        // A non-matching reply is replaced with a fresh object before the next
                        // try; a null reply is simply sent again.
                        objResult = new object();
                    }
                }
            }
            return "";
        } catch ( Exception ex ) {
            Console.WriteLine(ex);
            WebErrorLog.Instance.StartLog(ex);
            return "";
        }
    }

    /// <summary>
    /// Sends one of two USSD commands depending on isIrancell and parses only replies containing
    /// "CUSD:". A failed or timed-out query usually gives "0", but gives "" if the token fires
    /// between an inner check and the loop test.
    /// </summary>
    private static string GetSimCharge(CancellationToken token, bool isIrancell) {
        object objResult = new object();
        string result = "";
        try {
            string cmd = "AT+CUSD=1,\"*141*1#\",15";
            if(!isIrancell)
                cmd = "AT+CUSD=1,\"*10*121#\",15";

            short response = 0;
            while(!token.IsCancellationRequested) {
                GSM_Send_AT(cmd, ref response, ref objResult);
                if(objResult != null && objResult.ToString().Length > 0 && objResult.ToString().Contains("CUSD:")) {
                    string sms = objResult.ToString();
                    if(isIrancell) {
                        int start = sms.ToString().IndexOf("Etebar");
                        if(start >= 0) {
                            // The 6 skips the length of "Etebar", so parsing starts just after
                            // that word.
                            int statIndex = sms.ToString().IndexOf("Etebar") + 6;
                            int endIndex = sms.ToString().IndexOf("Rial");
                            // Takes the text between "Etebar" and "Rial", so "Etebar 12,345 Rial"
                            // gives "12,345", which the caller reduces to digits. If "Rial" is
                            // missing or comes first, Substring throws and "0" is returned
                            // instead.
                            string Sub1 = sms.ToString().Substring(statIndex, endIndex - statIndex).Trim('\n').Trim();
                            result = Sub1;
                            break;
                        } else {
                            if(token.IsCancellationRequested) {
                                result = "0";
                                break;
                            }
                        }
                    } else {
                        int start = sms.IndexOf("?????? ???");
                        if(start >= 0) {
                            // Takes 20 characters from the marker and removes the '?' characters;
                            // if fewer than 20 remain, Substring throws and the catch returns "0".
                            string tmp = sms.Substring(sms.IndexOf("?????? ???"), 20).Trim('\n').Trim('?');
                            result = tmp.Replace("?", "");
                            break;
                        } else {
                            if(token.IsCancellationRequested) {
                                result = "0";
                                break;
                            }
                        }
                    }
                } else {
                    if(token.IsCancellationRequested) {
                        result = "0";
                        break;
                    }
                }
            }
        } catch(Exception ex) {
            Console.WriteLine(ex);
            WebErrorLog.Instance.StartLog(ex);
            return "0";
        }
        return result;
    }

    /// <summary>
    /// Overload of the native GSM_Signal. Returns "" if the token is already cancelled, "0" for a
    /// null VARIANT, and otherwise its text; on an exception it returns an error sentence, which
    /// the caller then passes to ParseToLong.
    /// </summary>
    private static string GSM_Signal(CancellationToken token) {
        object objResult = new object();
        string result = "";
        try {
            if(token.IsCancellationRequested) return "";
            GSM_Signal(ref objResult);
            if(objResult == null)
                result = "0";
            else
                result = objResult.ToString();
        } catch ( Exception ex ) {
            Console.WriteLine(ex);
            WebErrorLog.Instance.StartLog(ex);
            return $"خطا در دستگاه با شماره {1} رخ داده است\r\n ex = {ex.Message}";
        }
        return result;
    }

    /// <summary>
    /// Reads SIM slots 1 to 50 and stops early once smsCount valid messages are saved. If smsCount
    /// is 2 and slots 3 and 7 hold messages, the loop breaks at the start of slot 8.
    /// </summary>
    private static async Task GetSMS(string simNumber, int smsCount) {
        try {
            bool PDU = true;
            short counter = 0;
            object response = new object();
            object smsText = new object();
            for(short i = 1 ; i <=50 ; i++) {
                if(counter == smsCount)
                    break;

                R_SMS4(PDU, i, "", "", "", "", "", ref smsText, "", "", "", "", "", "", "", ref response);
                if(response != null && smsText != null && !string.IsNullOrEmpty(smsText.ToString()) && !string.IsNullOrEmpty(response.ToString())) {
                    // A slot is saved only when neither the text nor the response reads "ERROR". The
                    // response, not smsText, is what goes to the inbox.
                    if(smsText.ToString() != "ERROR" && response.ToString() != "ERROR") {
                        counter++;
                        await GSMCommands.SaveInbox($"{response}", 0, simNumber).ConfigureAwait(false);
                        // Each saved message is deleted from slot i, using the same retry count as
                        // the other callers.
                        await DeleteSMS(i, 10).ConfigureAwait(false);
                    }
                }
            }
        } catch ( Exception ex ) {
            // An exception stops the scan; messages already saved and deleted stay that way.
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    /// <summary>
    /// The status loop calls this when the modem is unreachable. The counter starts at 10 and never
    /// resets on success, so failures from separate outages add up toward a restart.
    /// </summary>
    private static async Task RestartDevice() {
        try {
            _tryCount--;
            // Only every tenth call acts. It calls GSM_OFF and GSM_ON and waits 30 seconds before
            // returning, and the counter is shared by all callers.
            if (_tryCount == 0) {
                _tryCount = 10;
                Log.Warning($"Restart Device Number_{_deviceNumber}");
                GSM_OFF();
                GSM_ON();
                await Task.Delay(30_000).ConfigureAwait(false);
            }
        } catch(Exception ex) {
            WebErrorLog.Instance.StartLog(ex,"ریستارت شکست خورد");
        }
    }

    /// <summary>
    /// If the VARIANT holds something other than a string, the cast throws and "" is returned; a
    /// null VARIANT gives null, which the caller checks for.
    /// </summary>
    private static string GetIMEI() {
        try {
            object t = new object();
            R_IMEI(ref t);
            return (string)t;
        } catch(Exception ex) {
            WebErrorLog.Instance.StartLog(ex);
            return "";
        }
    }

    //حذف پیام با شماره مشخص از حافظه سیم کارت 
    private static async Task DeleteSMS(int number, short tryCount) {
        try {
            if(tryCount < 0)
                return;

            bool result = SMS_Delete(number, 0);
            if(!result) {
                tryCount--;
                await Task.Delay(1000).ConfigureAwait(false);
                await DeleteSMS(number, tryCount).ConfigureAwait(false);
            }
        } catch(Exception ex) {
            WebErrorLog.Instance.StartLog(ex);
            tryCount--;
            await Task.Delay(1000).ConfigureAwait(false);
            await DeleteSMS(number, tryCount).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Reads the count again, so messages that arrived since the status loop's own check are still
    /// collected; only the exception message is logged.
    /// </summary>
    private static async Task GetSMSFromGSM(int id, string sender) {
        try {
            int smsCount = Get_SMS_NO();
            if(smsCount > 0 && id > 0 && !string.IsNullOrEmpty(sender)) {
                await GetSMS(sender, smsCount).ConfigureAwait(false);
            }
        } catch(Exception ex) {
            WebErrorLog.Instance.StartLog(ex.Message);
        }
    }
}
