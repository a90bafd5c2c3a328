/*
 * Drives the second attached GSM modem through a native DLL. Callers queue a message and wait on
 * its completion source while a send loop pulls messages one at a time and sends them through
 * S_SMS3. A polling loop checks the modem and reports connection, signal, SIM number, charge and
 * IMEI through gsm.UpdateGsmAsync and SendMessageToClients; it also saves incoming messages and
 * deletes them from the modem. The two loops share the static flags _onSendingMessage and
 * _startGetInfo, which TryTakeModem sets under _modemLock, so they do not use the modem at once.
 * Start(GSM) must run before any queued message is sent.
 */
using GSMWorkerService.DTO;
using PacketParser.Entities;
using PayamakService;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

namespace GSMWorkerService
{
    public class Gsm2
    {
        /// <summary>
        /// Passed to SMS_Select_Device in Start and shown in log text; it is never changed.
        /// </summary>
        private static short _deviceNumber = 2;
        /// <summary>
        /// Static queue shared by every caller: SendMessageAsync posts to it and the send loop is
        /// its only reader. Its Count is reported as the "has pending messages" flag in every
        /// UpdateGsmAsync call.
        /// </summary>
        private static BufferBlock<Message> _messsageList = new BufferBlock<Message>();
        /// <summary>
        /// True while the polling loop holds the modem. Only TryTakeModem(true) sets it, and the
        /// polling loop clears it on each exit path, including the catch, so the send loop is not
        /// blocked for good.
        /// </summary>
        private static bool _startGetInfo = false;
        /// <summary>
        /// Each call to Start cancels and replaces both sources, which ends the loops that an
        /// earlier Start launched.
        /// </summary>
        private static CancellationTokenSource _sendToken;
        private static CancellationTokenSource _GetInformationToken;
        /// <summary>
        /// True while SendMessage holds the modem. Only TryTakeModem(false) sets it, and
        /// SendMessage clears it on both return paths.
        /// </summary>
        private static bool _onSendingMessage = false;
        /// <summary>
        /// Makes the check-and-set of the two flags in TryTakeModem a single step.
        /// </summary>
        private static readonly object _modemLock = new object();
        /// <summary>
        /// Countdown for RestartDevice: every tenth call power-cycles the modem and sets it back to
        /// 10.
        /// </summary>
        private static int _tryCount = 10;
        public const string path = "GSMDLLs/DllManshoorGSM2.dll";

        /// <summary>
        /// Chooses which attached device later DLL calls address. Start calls it with _deviceNumber
        /// before launching the loops.
        /// </summary>
        [DllImport(path, EntryPoint = "SMS_Select_Device", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern void SMS_Select_Device(short t3);

        /// <summary>
        /// Sends one SMS. SendMessage judges success only by whether oleVar is non-null after the
        /// call.
        /// </summary>
        [DllImport(path, EntryPoint = "S_SMS3", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern void S_SMS3([MarshalAs(UnmanagedType.BStr)] string phoneNumber, [MarshalAs(UnmanagedType.BStr)] string txt, bool Request, short t1, short t2, short t3, short t4, [MarshalAs(UnmanagedType.BStr)] string SmsCenter, ref object oleVar);

        [DllImport(path, EntryPoint = "GSM_Get_Device_NO", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern short GSM_Get_Device_NO();

        [DllImport(path, EntryPoint = "GSM_Set_Device_NO", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern bool GSM_Set_Device_NO(short tag);

        [DllImport(path, EntryPoint = "SMS_Device_Count", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern short SMS_Device_Count();

        /// <summary>
        /// Runs an AT command and returns the reply through result. GetSimNumber and GetSimCharge
        /// use it to send USSD requests.
        /// </summary>
        [DllImport(path, EntryPoint = "GSM_Send_AT", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void GSM_Send_AT([MarshalAs(UnmanagedType.BStr)] string cmd, ref short Response_Len, ref object result);

        [DllImport(path, EntryPoint = "SMS_Char_Mode", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void SMS_Char_Mode(byte CharMode);

        [DllImport(path, EntryPoint = "Send_SMS_Error_Code", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void Send_SMS_Error_Code(ref object result);

        [DllImport(path, EntryPoint = "Res_AT_Delay", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void Res_AT_Delay(int milisecond);

        [DllImport(path, EntryPoint = "GSM_Test_Connect", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern bool GSM_Test_Connect();

        [DllImport(path, EntryPoint = "GSM_Ready", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern bool GSM_Ready();

        [DllImport(path, EntryPoint = "GSM_Signal", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void GSM_Signal(ref object signal);

        /// <summary>
        /// Count of messages stored on the modem. The polling loop uses it to decide whether to
        /// read the inbox, and GetSMS uses it to know when to stop scanning.
        /// </summary>
        [DllImport(path, EntryPoint = "Get_SMS_NO", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern int Get_SMS_NO();

        /// <summary>
        /// Reads the stored message at slot Indx. Only SmsText and oleVar come back by reference;
        /// the string arguments are passed as empty strings.
        /// </summary>
        [DllImport(path, EntryPoint = "R_SMS4", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern void R_SMS4(bool PDU, short Indx, [MarshalAs(UnmanagedType.BStr)] string SMS_Center, [MarshalAs(UnmanagedType.BStr)] string SMS_Type, [MarshalAs(UnmanagedType.BStr)] string Tel_Number, [MarshalAs(UnmanagedType.BStr)] string Time_stamp, [MarshalAs(UnmanagedType.BStr)] string S_Discharge, ref object SmsText, [MarshalAs(UnmanagedType.BStr)] string TP_PID, [MarshalAs(UnmanagedType.BStr)] string TP_DCS, [MarshalAs(UnmanagedType.BStr)] string TP_VP, [MarshalAs(UnmanagedType.BStr)] string TP_ST, [MarshalAs(UnmanagedType.BStr)] string S_Reference, [MarshalAs(UnmanagedType.BStr)] string All_Part, [MarshalAs(UnmanagedType.BStr)] string Part_NO, ref object oleVar);

        [DllImport(path, EntryPoint = "SMS_Delete", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern bool SMS_Delete(int payamakNumber, int type);

        [DllImport(path, EntryPoint = "R_IMEI", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        public static extern void R_IMEI(ref object t);
      
        /// <summary>
        /// GSM_ON and GSM_OFF are used only by RestartDevice, which calls off and then on.
        /// </summary>
        [DllImport(path, EntryPoint = "GSM_ON", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void GSM_ON();

        [DllImport(path, EntryPoint = "GSM_OFF", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
        private static extern void GSM_OFF();

        /// <summary>
        /// Queues the message and waits until the send loop completes SendResult. The await returns
        /// only after Start has launched the loop and this message has been taken from the queue
        /// and sent. It then records DeliveryStatus and saves the outcome. Exceptions are logged
        /// and not rethrown.
        /// </summary>
        public static async Task SendMessageAsync(Message message)
        {
            try
            {
                _messsageList.Post(message);
                var result = await message.SendResult.Task.ConfigureAwait(false);
                if (result)
                    message.DeliveryStatus = true;
                else
                {
                    message.DeliveryStatus = false;
                    Serilog.Log.Warning($"ارسال پیام با شماره خط {message.SenderNumber} به شماره {message.Mobile} با شکست مواجه شد");
                }
                // Runs for both outcomes, so failed sends are stored as well.
                await GSMWorkerService.Gsms.Commands.GSMCommands.SaveSendSMSResultAsync(message).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                WebErrorLog.Instance.StartLog(ex);
            }

        }
        /// <summary>
        /// Selects the device and then launches the polling loop and the send loop as background
        /// tasks that are not awaited. A second call cancels the earlier loops through their old
        /// token sources before creating new ones.
        /// </summary>
        public static void Start(GSM gsm)
        {
            try
            {
                SMS_Select_Device(_deviceNumber);
                _sendToken?.Cancel();
                _sendToken = new();
                _GetInformationToken?.Cancel();
                _GetInformationToken = new();
                Task.Run(() => GetGSMInformation(_GetInformationToken.Token, gsm)).ConfigureAwait(false);
                Task.Run(() => Start(_sendToken.Token)).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                Console.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// Send loop. Receive blocks until a message is posted or the token is cancelled.
        /// Cancellation throws OperationCanceledException, which is caught; continue then re-checks
        /// the token and the loop ends.
        /// </summary>
        private static async Task Start(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                bool result;
                try
                {
                    // While the polling loop holds the modem, this skips Receive and goes straight
                    // back to the top of the loop until the flag clears.
                    if (_startGetInfo)
                        continue;
                    // Receive blocks this thread until a message is posted or the token is cancelled.
                    var message = _messsageList.Receive(token);
                    // A posted null is skipped after a 5-second pause.
                    if (message == null)
                    {
                        await Task.Delay(5000).ConfigureAwait(false);
                        continue;
                    }
                    Console.WriteLine($"sender{_deviceNumber} has message for send. invoking ui...");
                    try
                    {
                        Console.WriteLine($"sender{_deviceNumber} start sending message");
                        result = await SendMessage(_deviceNumber, message).ConfigureAwait(false);
                        Console.WriteLine($"sender{_deviceNumber} message has been sent. result=>{result}");
                        // Completing SendResult wakes the matching SendMessageAsync call.
                        // TrySetResult does nothing if the result was already set.
                        message.SendResult.TrySetResult(result);
                    }
                    catch (Exception ex)
                    {
                        // Completes the wait with false on an exception, so the caller in
                        // SendMessageAsync still resumes.
                        message.SendResult.TrySetResult(false);
                        WebErrorLog.Instance.StartLog(ex);
                        Console.WriteLine(ex);
                    }
                    continue;
                }
                catch (OperationCanceledException)
                {
                    Console.WriteLine("cancelation token 1 is cancel");
                    continue;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    Console.WriteLine(ex);
                    continue;
                }
            }
        }
        /// <summary>
        /// Waits for the modem by calling itself again after each 5-second pause, so it returns
        /// only after an actual send attempt. The call chain grows by one level for each wait.
        /// </summary>
        private static async Task<bool> SendMessage(short deviceNumber, Message message)
        {
            if (TryTakeModem(false))
            {
                // TryTakeModem has set _onSendingMessage, which keeps the poller off the modem
                // while S_SMS3 runs. It is cleared on both the success and the failure path.
                try
                {
                    // An empty text is replaced so S_SMS3 always gets a body.
                    if (String.IsNullOrEmpty(message.Text))
                        message.Text = $"message from deviceNumber {deviceNumber}";
                    object result2 = new object();
                    // Prefixes "0" to the stored number; for example, Mobile "9121234567" is sent
                    // to "09121234567". The numeric arguments and the empty SMS center are passed
                    // unchanged for every message.
                    S_SMS3("0" + message.Mobile, message.Text, true, 20000, 5, 7, 0, "", ref result2);
                    bool result = false;
                    // The DLL replaces result2 through ref. Only a null value after the call
                    // counts as failure; no reply content is checked.
                    if (result2 != null)
                        result = true;
                    else
                        result = false;
                    _onSendingMessage = false;
                    return result;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    WebErrorLog.Instance.StartLog(ex, string.Format("خطا در دستگاه با شماره {0} رخ داده است\r\n ex = {1}", new short() + _deviceNumber, ex.Message));
                    _onSendingMessage = false;
                    return false;

                }
            }
            else
            {
                await Task.Delay(5000).ConfigureAwait(false);

                return await SendMessage(deviceNumber, message).ConfigureAwait(false);
            }
        }
        /// <summary>
        /// Grants the modem only when neither flag is set, and then sets the caller's flag:
        /// _startGetInfo when forStatus is true, _onSendingMessage otherwise. A caller that gets
        /// true must clear that flag itself.
        /// </summary>
        private static bool TryTakeModem(bool forStatus)
        {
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
        /// <summary>
        /// Polling loop. It waits 30 seconds, tries to take the modem, and then waits another 30
        /// seconds at the bottom of the loop. If the modem is busy, nothing else happens in that
        /// round. Exactly one attached device counts as healthy; any other count is reported as
        /// disconnected and counts toward a restart.
        /// </summary>
        public static async Task GetGSMInformation(CancellationToken token, GSM gsm)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    await Task.Delay(30000).ConfigureAwait(false);
                    if (TryTakeModem(true))
                    {
                        var deviceCOunt = SMS_Device_Count();
                        if (deviceCOunt == 1)
                        {
                            // _startGetInfo, set by TryTakeModem, blocks the send loop while the
                            // modem answers status and USSD queries.
                            bool isConnect = GSM_Test_Connect();
                            // If stored messages exist and the gsm has an Id and a sender number,
                            // this round only reads the inbox. The continue skips the 30-second
                            // delay at the end of the loop, so the next attempt comes after the
                            // 30-second delay at the top.
                            var smsCount = Get_SMS_NO();
                            if (smsCount > 0 && gsm.Id > 0 && !String.IsNullOrEmpty(gsm.SenderNumber))
                            {
                                await GetSMS(gsm.SenderNumber, smsCount).ConfigureAwait(false);
                                _startGetInfo = false;
                                continue;
                            }
                            await Task.Delay(3000).ConfigureAwait(false);
                            Res_AT_Delay(5000);

                            bool IsReady = GSM_Ready();

                            // The modem is neither connected nor ready. It stays held for another
                            // 30 seconds, is then reported with zero charge and signal "0", is
                            // released, and the round counts toward RestartDevice.
                            if (!isConnect && !IsReady)
                            {
                                await Task.Delay(30000).ConfigureAwait(false);
                                await gsm.UpdateGsmAsync(gsm.SenderNumber, 0, true, _messsageList.Count > 0, isConnect, "0").ConfigureAwait(false);
                                await GSMWorkerService.Gsms.Commands.GSMCommands.SendMessageToClients(gsm).ConfigureAwait(false);
                                _startGetInfo = false;
                                await RestartDevice().ConfigureAwait(false);
                                continue;
                            }

                            // Awaited, so reading the inbox does not overlap the signal and USSD
                            // queries below.
                            await GetSMSFromGSM(gsm.Id, gsm.SenderNumber).ConfigureAwait(false);


                            // This 60-second timeout bounds the USSD retry loops in GetSimNumber
                            // and GetSimCharge. The GSM_Signal overload only checks it once before
                            // querying.
                            CancellationTokenSource cancelationToken = new CancellationTokenSource(60000);
                            var arae = GSM_Signal(cancelationToken.Token);
                            // Continues with SIM queries when the modem reports ready or when the
                            // signal text parses to a number above zero.
                            if (IsReady || PacketParser.Utilities.ParseToLong(arae, 0) > 0)
                            {
                                SMS_Char_Mode(Convert.ToByte(1));
                                var simNumber = GetSimNumber(cancelationToken.Token);
                                // No SIM number came back within the timeout. The clients are
                                // notified but UpdateGsmAsync is not called in this round.
                                if (string.IsNullOrEmpty(simNumber))
                                {
                                    await GSMWorkerService.Gsms.Commands.GSMCommands.SendMessageToClients(gsm).ConfigureAwait(false);
                                    cancelationToken.Cancel();
                                    cancelationToken.Dispose();
                                    _startGetInfo = false;
                                    continue;
                                }
                                // Compares the first four characters of the SIM number with this
                                // list. For example, "09121234567" gives "0912", which is in the
                                // list, so isIrancell becomes false and the charge query uses the
                                // other USSD code. A non-empty result from GetSimNumber always has
                                // 11 characters, so Substring(0, 4) has enough input.
                                var listSimAllowedRequestCharge = "0910_0911_0912_0913_0914_0915_0916_0917_0918_0919_0990_0991_0992_0993_0994".Split(new string[] { "_" }, StringSplitOptions.None).ToList();
                                var isIrancell = true;
                                if (listSimAllowedRequestCharge.Contains(simNumber.Substring(0, 4)))
                                {
                                    isIrancell = false;
                                }
                                var simCharge = GetSimCharge(cancelationToken.Token, isIrancell);
                                // A null or empty IMEI leaves the earlier gsm.IMEI in place.
                                var imei = GetIMEI();
                                if (!String.IsNullOrEmpty(imei))
                                    gsm.IMEI = imei;
                                // The charge text goes through RemoveNoNumbers and ParseToDecimal,
                                // and the parsed value is reported together with the SIM number,
                                // ready state and signal text.
                                await gsm.UpdateGsmAsync(simNumber, PacketParser.Utilities.ParseToDecimal(PacketParser.Text.RemoveNoNumbers(simCharge, ""), 0, 0), true, _messsageList.Count > 0, IsReady, arae).ConfigureAwait(false);
                            }
                            else
                            {
                                // Not ready and no signal: the old sender number is reported with
                                // zero charge and the raw signal text.
                                await gsm.UpdateGsmAsync(gsm.SenderNumber, 0, true, _messsageList.Count > 0, IsReady, arae).ConfigureAwait(false);
                            }
                            await GSMWorkerService.Gsms.Commands.GSMCommands.SendMessageToClients(gsm).ConfigureAwait(false);
                            cancelationToken.Cancel();
                            cancelationToken.Dispose();
                        }
                        else
                        {
                            // A device count other than 1 is reported as disconnected, and the
                            // round counts toward RestartDevice.
                            await gsm.UpdateGsmAsync(gsm.SenderNumber, 0, true, _messsageList.Count > 0, false, "0").ConfigureAwait(false);
                            await GSMWorkerService.Gsms.Commands.GSMCommands.SendMessageToClients(gsm).ConfigureAwait(false);
                            await RestartDevice().ConfigureAwait(false);
                        }
                        // Releases the modem on the normal paths. The early continue paths above
                        // release it themselves.
                        _startGetInfo = false;
                    }
                }
                catch (Exception ex)
                {
                    // Releases the modem after any exception so the send loop can run again.
                    _startGetInfo = false;
                    Console.WriteLine(ex);
                    WebErrorLog.Instance.StartLog(ex);
                }
                await Task.Delay(30000).ConfigureAwait(false);
            }
        }
        /// <summary>
        /// Sends the USSD request again and again until a reply contains "09" or the token expires.
        /// It then takes the 11 characters starting at the first "09"; for example, "...
        /// 09121234567 ..." gives "09121234567". If fewer than 11 characters follow "09", or the
        /// reply is null, an exception is thrown and the catch returns "".
        /// </summary>
        private static string GetSimNumber(CancellationToken token)
        {
            object result2 = new object();
            var Sim_Number = "";
            try
            {
                var USSD1 = "AT+CUSD=1,\"*733*2#\",15";
                short sendRslt = 0;
                while (!token.IsCancellationRequested)
                {
                    GSM_Send_AT(USSD1, ref sendRslt, ref result2);
                    if (result2.ToString().Length > 0 && result2.ToString().Contains("09"))
                    {
                        Sim_Number = result2.ToString().Substring(result2.ToString().IndexOf("09"), 11);
                        return Sim_Number;
                    }
                    // Replaces the reply object before each retry.
                    result2 = new object();
                }
                Sim_Number = "";
                return Sim_Number;
            }
            catch (Exception x)
            {
                Console.WriteLine(x);
                WebErrorLog.Instance.StartLog(x);
                Sim_Number = "";
                return Sim_Number;
            }
        }
        /// <summary>
        /// Picks the USSD code from isIrancell and resends it until a reply containing "CUSD:"
        /// yields a charge or the token expires, in which case "0" is set. Any exception returns
        /// "0".
        /// </summary>
        private static string GetSimCharge(CancellationToken token, bool isIrancell)
        {
            object Result = new object();
            string shrett = "";
            try
            {
                var USSD1 = "AT+CUSD=1,\"*141*1#\",15";
                if (!isIrancell)
                    USSD1 = "AT+CUSD=1,\"*10*121#\",15";
                short sendRslt = 0;
                while (!token.IsCancellationRequested)
                {
                    GSM_Send_AT(USSD1, ref sendRslt, ref Result);
                    // An empty or null reply is retried until the timeout, and then "0" is
                    // returned.
                    if (Result == null || Result.ToString().Length <= 0)
                    {
                        if (!token.IsCancellationRequested)
                            continue;
                        shrett = "0";
                        return shrett;
                    }

                    if (Result.ToString().Contains("CUSD:"))
                    {
                        var txt = Result.ToString();
                        if (isIrancell)
                        {
                            if (txt.ToString().IndexOf("Etebar") >= 0)
                            {
                                // The charge is the text between the end of "Etebar" (6
                                // characters) and "Rial", so "Etebar 12000 Rial" gives "12000". If
                                // "Rial" is missing or comes first, Substring throws and the catch
                                // returns "0" instead.
                                var bSadrestring = txt.ToString().IndexOf("Etebar") + 6;
                                var aSadrestring = txt.ToString().IndexOf("Rial");

                                var result = txt.ToString().Substring(bSadrestring, aSadrestring - bSadrestring).Trim('\n').Trim();
                                shrett = result;
                                break;
                            }
                            if (token.IsCancellationRequested)
                            {
                                shrett = "0";
                            }
                        }
                        else
                        {
                            // When the reply contains this marker, the 20 characters starting at
                            // the marker are taken and every '?' is removed. If fewer than 20
                            // characters remain, Substring throws and the catch returns "0".
                            if (txt.IndexOf("?????? ???") >= 0)
                            {
                                var result = txt.Substring(txt.IndexOf("?????? ???"), 20).Trim('\n').Trim('?');
                                shrett = result.Replace("?", "");
                                break;
                            }
                            if (token.IsCancellationRequested)
                            {
                                shrett = "0";
                            }
                        }

                    }
                    else if (token.IsCancellationRequested)
                    {
                        shrett = "0";
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                WebErrorLog.Instance.StartLog(ex);
                return "0";
            }
            return shrett;
        }
        /// <summary>
        /// ميزان آنتن دهي سيم كارت
        /// </summary>
        private static string GSM_Signal(CancellationToken token)
        {
            // Returns "" if the token has already expired, "0" when the DLL leaves the value null,
            // and otherwise the value's text. On an exception it returns a formatted error string
            // instead of a signal value.
            object arae = new object();
            string Sh = "";
            try
            {
                if (token.IsCancellationRequested)
                    return "";
                GSM_Signal(ref arae);
                if (arae == null)
                {
                    Sh = "0";
                }
                else
                {
                    Sh = arae.ToString();
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                WebErrorLog.Instance.StartLog(ex);
                return string.Format("خطا در دستگاه با شماره {0} رخ داده است\r\n ex = {1}", 1, ex.Message);
            }
            return Sh;
        }
        /// <summary>
        /// Scans slots 1 to 50 and stops once smsCount readable messages have been saved. For
        /// example, with smsCount 3 and messages in slots 2, 5 and 9, it stops before slot 10. Each
        /// saved message is deleted from its slot before the scan goes on. An exception ends the
        /// scan and is only logged.
        /// </summary>
        private static async Task GetSMS(string simNumber, int smsCount)
        {
            try
            {
                bool PDU = true;
                short Counter = 0;
                object response = new object();
                object SMS_Text = new object();
                for (short t = (short)1; t <= 50; ++t)
                {
                    if (Counter == smsCount) break;
                    // SMS_Text and response are reused across slots, so the DLL's writes through
                    // ref are the only source of each slot's values.
                    R_SMS4(PDU, t, "", "", "", "", "", ref SMS_Text, "", "", "", "", "", "", "", ref response);
                    if (response != null && SMS_Text != null && !String.IsNullOrEmpty(SMS_Text.ToString()) &&
                        !String.IsNullOrEmpty(response.ToString()))
                    {
                        // A slot counts as a message only when neither value is "ERROR". The response
                        // value, not SMS_Text, is what gets saved.
                        if (SMS_Text.ToString() != "ERROR" && response.ToString() != "ERROR")
                        {
                            Counter++;
                            await GSMWorkerService.Gsms.Commands.GSMCommands.SaveInbox(response.ToString() ?? "", 0, simNumber).ConfigureAwait(false);
                            await DeleteSMS(t, 10).ConfigureAwait(false);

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
        /// Decrements the shared counter on each call, and only the call that reaches zero restarts
        /// the modem. Starting from 10, the tenth call powers the modem off and on, waits 30
        /// seconds, and sets the counter back to 10.
        /// </summary>
        private static async Task RestartDevice()
        {
            try
            {
                _tryCount--;
                if (_tryCount == 0)
                {
                    _tryCount = 10;
                    Serilog.Log.Warning($"Restart Device Number_{_deviceNumber}");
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
        /// <summary>
        /// The value returned through ref is cast to string. A value of another type throws and
        /// gives "", and a null value is returned as null; the caller checks for both.
        /// </summary>
        private static string GetIMEI()
        {
            try
            {
                object t = new object();
                R_IMEI(ref t);

                return (string)t;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return "";
            }
        }
        /// <summary>
        /// Retries once a second while SMS_Delete returns false or throws, and stops once tryCount
        /// drops below zero. Starting from 10, that is at most 11 attempts: with tryCount 10, 9,
        /// down to 0.
        /// </summary>
        private static async Task DeleteSMS(int number, short tryCount)
        {
            try
            {
                if (tryCount < 0)
                    return;
                var result = SMS_Delete(number, 0);
                if (!result)
                {
                    tryCount--;
                    await Task.Delay(1000).ConfigureAwait(false);
                    await DeleteSMS(number, tryCount).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                tryCount--;
                await Task.Delay(1000).ConfigureAwait(false);
                await DeleteSMS(number, tryCount).ConfigureAwait(false);
            }
        }
        /// <summary>
        /// Reads the stored-message count again and saves the inbox only under the same guard the
        /// polling loop uses inline: a positive count, a positive Id and a non-empty sender.
        /// </summary>
        private static async Task GetSMSFromGSM(int id, string sender)
        {
            try
            {
                var smsCount = Get_SMS_NO();
                if (smsCount > 0 && id > 0 && !String.IsNullOrEmpty(sender))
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
