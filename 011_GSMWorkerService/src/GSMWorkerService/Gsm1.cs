/*
 * Drives one GSM modem through a native DLL using P/Invoke. Callers queue outgoing SMS messages
 * and await their results, while two background loops started by Start share the modem. The sender
 * loop takes queued messages one at a time and passes them to the DLL. The status loop
 * periodically checks the connection, reads and deletes inbox messages, and queries the SIM
 * number, balance, signal and IMEI, then stores and broadcasts the result. The loops take turns
 * through the _onSendingMessage and _startGetInfo flags, each set under _modemLock only after
 * checking the other, so one loop's work does not begin while the other's flag is raised.
 */
using GSMWorkerService.DTO;
using GSMWorkerService.Gsms.Commands;
using PacketParser;
using PacketParser.Entities;

using System.Runtime.InteropServices;
using Serilog;

namespace GSMWorkerService;

/// <summary>
/// All state is static, so every caller in the process shares one modem, one queue and one pair of
/// loops.
/// </summary>
public class Gsm1
{
    // GSM1.dll
    #region declare

    public const string path = "GSMDLLs/DllManshoorGSM1.dll";

    /// <summary>
    /// Start calls this with _deviceNumber before launching either loop.
    /// </summary>
    [DllImport(path, EntryPoint = "SMS_Select_Device",
        CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    public static extern void SMS_Select_Device(Int16 t3);

    /// <summary>
    /// Strings are marshaled as BSTRs, and the outcome comes back through oleVar, which SendMessage
    /// inspects only for null.
    /// </summary>
    [DllImport(path, EntryPoint = "S_SMS3",
        CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    public static extern
        void S_SMS3([MarshalAs(UnmanagedType.BStr)] string phoneNumber, [MarshalAs(UnmanagedType.BStr)] string txt,
            bool Request, Int16 t1, Int16 t2, Int16 t3, Int16 t4, [MarshalAs(UnmanagedType.BStr)] string SmsCenter,
            ref object oleVar);

    [DllImport(path, EntryPoint = "GSM_Get_Device_NO",
        CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    static extern Int16 GSM_Get_Device_NO();

    [DllImport(path, EntryPoint = "GSM_Set_Device_NO",
        CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    static extern bool GSM_Set_Device_NO(Int16 tag);

    [DllImport(path, EntryPoint = "SMS_Device_Count",
        CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    static extern Int16 SMS_Device_Count();

    /// <summary>
    /// Sends a raw AT command and writes the modem's reply into result; GetSimNumber and
    /// GetSimCharge poll this for their USSD answers.
    /// </summary>
    [DllImport(path, EntryPoint = "GSM_Send_AT",
        CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    static extern void GSM_Send_AT([MarshalAs(UnmanagedType.BStr)] string cmd, ref Int16 Response_Len,
        ref object result);


    [DllImport(path, EntryPoint = "SMS_Char_Mode", CharSet = CharSet.Ansi,
        CallingConvention = CallingConvention.StdCall)]
    private static extern void SMS_Char_Mode(byte CharMode);

    [DllImport(path, EntryPoint = "Send_SMS_Error_Code",
        CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    static extern void Send_SMS_Error_Code(ref object result);

    [DllImport(path, EntryPoint = "Res_AT_Delay", CharSet = CharSet.Ansi,
        CallingConvention = CallingConvention.StdCall)]
    static extern void Res_AT_Delay(Int32 milisecond);

    [DllImport(path, EntryPoint = "GSM_Test_Connect", CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    static extern bool GSM_Test_Connect();

    [DllImport(path, EntryPoint = "GSM_Ready", CharSet = CharSet.Ansi,
        CallingConvention = CallingConvention.StdCall)]
    static extern bool GSM_Ready();

    [DllImport(path, EntryPoint = "GSM_Signal",
        CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    static extern void GSM_Signal(ref object signal);

    [DllImport(path, EntryPoint = "Get_SMS_NO",
        CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    static extern int Get_SMS_NO();

    /// <summary>
    /// Only SmsText and oleVar are passed by reference, so they are the only outputs; GetSMS passes
    /// empty strings for the rest.
    /// </summary>
    [DllImport(path, EntryPoint = "R_SMS4",
        CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    public static extern void R_SMS4(bool PDU, Int16 Indx, [MarshalAs(UnmanagedType.BStr)] string SMS_Center,
        [MarshalAs(UnmanagedType.BStr)] string SMS_Type, [MarshalAs(UnmanagedType.BStr)] string Tel_Number,
        [MarshalAs(UnmanagedType.BStr)] string Time_stamp, [MarshalAs(UnmanagedType.BStr)] string S_Discharge,
        ref object SmsText, [MarshalAs(UnmanagedType.BStr)] string TP_PID,
        [MarshalAs(UnmanagedType.BStr)] string TP_DCS, [MarshalAs(UnmanagedType.BStr)] string TP_VP,
        [MarshalAs(UnmanagedType.BStr)] string TP_ST,
        [MarshalAs(UnmanagedType.BStr)] string S_Reference, [MarshalAs(UnmanagedType.BStr)] string All_Part,
        [MarshalAs(UnmanagedType.BStr)] string Part_NO,
        ref object oleVar);

    /// <summary>
    /// The returned flag drives the retries in DeleteSMS.
    /// </summary>
    [DllImport(path, EntryPoint = "SMS_Delete",
        CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    public static extern bool SMS_Delete(int payamakNumber, int type);

    [DllImport(path, EntryPoint = "R_IMEI", CharSet = CharSet.Ansi,
        CallingConvention = CallingConvention.StdCall)]
    public static extern void R_IMEI(ref object t);


    [DllImport(path, EntryPoint = "GSM_ON",
        CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    static extern void GSM_ON();

    [DllImport(path, EntryPoint = "GSM_OFF",
        CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    static extern void GSM_OFF();

    #endregion

    #region Fields

    /// <summary>
    /// Each Start call cancels the previous source before replacing it, so older loops stop at
    /// their next token check.
    /// </summary>
    private static CancellationTokenSource _sendToken;
    private static CancellationTokenSource _GetInformationToken;

    /// <summary>
    /// Never changed here; it selects the device in Start and labels console and error-log output.
    /// </summary>
    private static Int16 _deviceNumber = 1;

    /// <summary>
    /// Unbounded queue between SendMessageAsync (producer) and the sender loop (consumer); its
    /// Count also feeds the pending-messages argument of each status update.
    /// </summary>
    private static System.Threading.Tasks.Dataflow.BufferBlock<PayamakService.Message> _messsageList =
        new System.Threading.Tasks.Dataflow.BufferBlock<PayamakService.Message>();

    /// <summary>
    /// Raised while a status pass owns the modem; the sender loop neither receives nor sends while
    /// it is set.
    /// </summary>
    private static bool _startGetInfo = false;
    /// <summary>
    /// Raised while a message is being sent; a status pass is skipped while it is set.
    /// </summary>
    private static bool _onSendingMessage = false;
    private static readonly object _modemLock = new object();
    /// <summary>
    /// Countdown used by RestartDevice: the modem is power-cycled on every tenth call, then the
    /// count is reset to 10.
    /// </summary>
    private static int _tryCount = 10;

    #endregion

    #region public

    /// <summary>
    /// The await completes only when the sender loop calls TrySetResult on message.SendResult, so
    /// this waits for a real send attempt. Both outcomes are saved through SaveSendSMSResultAsync.
    /// </summary>
    public static async Task SendMessageAsync(PayamakService.Message message)
    {
        try
        {
            System.Threading.Tasks.Dataflow.DataflowBlock.Post(_messsageList, message);

            var result = await message.SendResult.Task.ConfigureAwait(false);

            if(result)
            {
                message.DeliveryStatus = true;
            }
            else
            {
                message.DeliveryStatus = false;
                Log.Warning($"ارسال پیام با شماره خط {message.SenderNumber} به شماره {message.Mobile} با شکست مواجه شد");
            }

            await GSMCommands.SaveSendSMSResultAsync(message).ConfigureAwait(false);
        }
        catch(Exception ex)
        {
            Console.WriteLine(ex);
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    /// <summary>
    /// Calling Start again cancels both running loops and launches fresh ones, so the latest call
    /// wins.
    /// </summary>
    public static void Start(GSM gsm)
    {
        try
        {
            SMS_Select_Device(_deviceNumber);

            _sendToken?.Cancel();
            _sendToken = new CancellationTokenSource();
            // The token is copied into a local so the send loop keeps this source's token even
            // after the field is replaced.
            var sendToken = _sendToken.Token;

            _GetInformationToken?.Cancel();
            _GetInformationToken = new CancellationTokenSource();

            // Both loops are fire-and-forget; each catches its own exceptions so they keep
            // running.
            _ = Task.Run(() => GetGSMInformation(_GetInformationToken.Token, gsm)).ConfigureAwait(false);
            _ = Task.Run(() => Start(sendToken)).ConfigureAwait(false);
        }
        catch(Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            Console.WriteLine(ex.Message);
        }
    }

    private static async Task Start(CancellationToken token)
    {
        while(!token.IsCancellationRequested)
        {
            try
            {
                // While a status pass holds the modem, nothing is received and the loop checks the
                // flag again on its next iteration.
                if(!_startGetInfo)
                {
                    // Receive blocks this thread until an item arrives; cancelling the token
                    // throws OperationCanceledException, which is caught below, and the while
                    // condition then ends the loop.
                    var message = System.Threading.Tasks.Dataflow.DataflowBlock.Receive(_messsageList, token);

                    // Covers a null posted to the queue: the loop waits five seconds before
                    // receiving again.
                    if(message == null)
                    {
                        await Task.Delay(5000).ConfigureAwait(false);
                        continue;
                    }

                    Console.WriteLine($"sender{_deviceNumber} has message for send. invoking ui...");

                    try
                    {
                        Console.WriteLine($"sender{_deviceNumber} start sending message");
                        var result = await SendMessage(_deviceNumber, message).ConfigureAwait(false);

                        Console.WriteLine($"sender{_deviceNumber} message has been sent. result=>{result}");
                        // TrySetResult is used so a task that is already completed does not throw
                        // here.
                        message.SendResult.TrySetResult(result);
                    }
                    catch(Exception ex)
                    {
                        // A thrown send still completes the caller's await, with false.
                        message.SendResult.TrySetResult(false);
                        WebErrorLog.Instance.StartLog(ex);
                        Console.WriteLine(ex);
                    }
                }
            }
            catch(OperationCanceledException ex)
            {
                Console.WriteLine("cancelation token 1 is cancel");
            }
            catch(Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                Console.WriteLine(ex);
            }
        }
    }

    #endregion

    #region private

    /// <summary>
    /// Checks the status flag and raises the send flag in one locked step, so a status pass cannot
    /// start between the check and the set.
    /// </summary>
    private static bool TryBeginSend()
    {
        lock(_modemLock)
        {
            if(_startGetInfo)
                return false;
            _onSendingMessage = true;
            return true;
        }
    }

    /// <summary>
    /// Mirror of TryBeginSend, raising _startGetInfo only when no send is in progress.
    /// </summary>
    private static bool TryBeginGetInfo()
    {
        lock(_modemLock)
        {
            if(_onSendingMessage)
                return false;
            _startGetInfo = true;
            return true;
        }
    }

    /// <summary>
    /// If a status pass holds the modem, this waits five seconds and calls itself again, repeating
    /// until the modem is free.
    /// </summary>
    private static async Task<bool> SendMessage(Int16 deviceNumber, PayamakService.Message message)
    {
        if(TryBeginSend())
        {
            try
            {
                if(String.IsNullOrEmpty(message.Text))
                {
                    // An empty text is replaced with a placeholder naming the device, e.g.
                    // "message from deviceNumber 1".
                    message.Text = $"message from deviceNumber {deviceNumber}";
                }

                Object oleVar = new object();

                // A leading zero is added to the stored mobile, e.g. "9121234567" becomes
                // "09121234567".
                S_SMS3("0" + message.Mobile, message.Text, true, 20000, 5, 7, 0, "", ref oleVar);

                var result = false;

                // Success means only that the DLL left oleVar non-null; its content is not
                // examined.
                if(oleVar != null)
                {
                    result = true;
                }
                else
                {
                    result = false;
                }

                // The send flag is cleared on both the success and the exception paths, letting
                // the status loop run again.
                _onSendingMessage = false;
                return result;
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex);
                WebErrorLog.Instance.StartLog(ex, String.Format("خطا در دستگاه با شماره {0} رخ داده است\r\n ex = {1}",
                    _deviceNumber, ex.Message));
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
    /// Each pass waits 30 s before starting and 30 s after finishing, so passes are at least a
    /// minute apart plus the time spent talking to the modem.
    /// </summary>
    public static async Task GetGSMInformation(CancellationToken token, GSM gsm)
    {
        while(!token.IsCancellationRequested)
        {
            try
            {
                await Task.Delay(30000).ConfigureAwait(false);

                // Skipped entirely while a send is in progress; the loop simply waits for the next
                // round.
                if(TryBeginGetInfo())
                {
                    // Only exactly one attached device goes on; zero or several drop to the else
                    // branch, which reports the modem offline and counts toward a restart.
                    var cnt = SMS_Device_Count();

                    if(cnt == 1)
                    {
                        var isConnect = GSM_Test_Connect();

                        await Task.Delay(3000).ConfigureAwait(false);
                        // The DLL's AT response delay is set to 5000 ms after a 3 s pause and
                        // before the readiness check.
                        Res_AT_Delay(5000);

                        var isReady = GSM_Ready();

                        // When both checks fail, the modem is reported with zero balance, not
                        // ready and signal "0", and a restart is counted. The continue also skips
                        // the trailing 30 s delay, so the next pass begins after its own opening
                        // delay.
                        if(!isConnect && !isReady)
                        {
                            await Task.Delay(30000).ConfigureAwait(false);
                            await gsm.UpdateGsmAsync(gsm.SenderNumber, 0, true,
                                _messsageList.Count > 0, isConnect, "0").ConfigureAwait(false);
                            await GSMCommands.SendMessageToClients(gsm).ConfigureAwait(false);
                            _startGetInfo = false;
                            await RestartDevice().ConfigureAwait(false);
                            continue;
                        }
                        else
                        {
                            // Inbox reading runs before the rest of the pass and is
                            // awaited.
                            await GetSMSFromGSM(gsm.Id, gsm.SenderNumber).ConfigureAwait(false);
                        }

                        // This 60 s timeout bounds the USSD polling loops in GetSimNumber and
                        // GetSimCharge, which otherwise repeat until a usable reply arrives.
                        CancellationTokenSource cancelationToken = new CancellationTokenSource(60000);

                        var signal = GSM_Signal(cancelationToken.Token);

                        // The SIM details are queried when the modem is ready or when the signal
                        // text parses to a positive number.
                        if(isReady || (signal.ParseToLong() > 0))
                        {
                            SMS_Char_Mode(Convert.ToByte(1));

                            var simPhoneNumber = GetSimNumber(cancelationToken.Token);

                            // With no SIM number within the timeout, clients are notified but no
                            // update is stored, and the pass ends early without the trailing
                            // delay.
                            if(String.IsNullOrEmpty(simPhoneNumber))
                            {
                                await GSMCommands.SendMessageToClients(gsm).ConfigureAwait(false);
                                cancelationToken.Cancel();
                                cancelationToken.Dispose();
                                _startGetInfo = false;
                                continue;
                            }

                            List<String> ListOperator =
                                ("0910_0911_0912_0913_0914_0915_0916_0917_0918_0919_0990_0991_0992_0993_0994").Split("_")
                                .ToList();

                            bool IsWrite = true;
                            // GetSimNumber returns exactly 11 characters or an empty string, and
                            // empty was handled above, so the four-character prefix always exists.
                            // A prefix found in the list sets IsWrite to false, which makes
                            // GetSimCharge choose its other USSD command.
                            if(ListOperator.Contains(simPhoneNumber.Substring(0, 4)))
                                IsWrite = false;

                            var simCharge = GetSimCharge(cancelationToken.Token, IsWrite);

                            var imeiNumber = GetIMEI();

                            // A null or empty IMEI leaves the previously stored value in place.
                            if(!String.IsNullOrEmpty(imeiNumber))
                            {
                                gsm.IMEI = imeiNumber;
                            }

                            // The balance text passes through RemoveNoNumbers and then
                            // ParseToDecimal with decimal.Zero before being stored with the SIM
                            // number and signal.
                            await gsm.UpdateGsmAsync(simPhoneNumber,
                                    PacketParser.Text.RemoveNoNumbers(simCharge, "").ParseToDecimal(decimal.Zero), true,
                                    _messsageList.Count > 0, isReady, signal)
                                .ConfigureAwait(false);
                        }
                        else
                        {
                            await gsm.UpdateGsmAsync(gsm.SenderNumber, 0, true,
                                _messsageList.Count > 0, isReady, signal).ConfigureAwait(false);
                        }


                        await GSMCommands.SendMessageToClients(gsm).ConfigureAwait(false);

                        // The timeout source is cancelled and disposed after each pass so its
                        // timer does not outlive it.
                        cancelationToken.Cancel();
                        cancelationToken.Dispose();
                    }
                    else
                    {
                        await gsm.UpdateGsmAsync(gsm.SenderNumber, 0, true, _messsageList.Count > 0, false, "0")
                            .ConfigureAwait(false);
                        await GSMCommands.SendMessageToClients(gsm).ConfigureAwait(false);
                        await RestartDevice().ConfigureAwait(false);
                    }

                    // Cleared here for every completed branch. The two early continue paths clear
                    // it themselves before skipping this line.
                    _startGetInfo = false;
                }
            }
            catch(Exception ex)
            {
                // Clearing on failure keeps a thrown pass from blocking the sender loop.
                _startGetInfo = false;
                Console.WriteLine(ex);
                WebErrorLog.Instance.StartLog(ex);
            }

            await Task.Delay(30000).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Repeats the USSD query until the reply contains "09" or the token is cancelled. It returns
    /// the 11 characters starting there, e.g. a reply holding "...09121234567..." yields
    /// "09121234567". A reply with fewer than 11 characters after "09" throws inside Substring and
    /// ends up as "".
    /// </summary>
    private static string GetSimNumber(CancellationToken token)
    {
        Object oleVar = new object();
        try
        {
            string cmd = "AT+CUSD=1,\"*733*2#\",15";
            Int16 resLen = 0;

            while(!token.IsCancellationRequested)
            {
                GSM_Send_AT(cmd, ref resLen, ref oleVar);

                if(oleVar.ToString().Length > 0 && oleVar.ToString().Contains("09"))
                {
                    string simPhoneNumber = oleVar.ToString().Substring(oleVar.ToString().IndexOf("09"), 11);

                    return simPhoneNumber;
                }

                // A fresh object each round keeps the previous reply from being read again.
                oleVar = new object();
            }


            return "";
        }
        catch(Exception ex)
        {
            Console.WriteLine(ex);
            WebErrorLog.Instance.StartLog(ex);
            return "";
        }
    }

    /// <summary>
    /// Polls the chosen USSD command until a balance is cut from the reply, which breaks the loop,
    /// or until the token is cancelled. If the token is already cancelled on entry, the result is
    /// "".
    /// </summary>
    private static string GetSimCharge(CancellationToken token, bool isIrancell)
    {
        Object oleVar = new object();
        string subString = "";
        try
        {
            string cmd = "AT+CUSD=1,\"*141*1#\",15";
            if(!isIrancell)
            {
                // A false flag selects the alternative command; it comes from the prefix check in
                // GetGSMInformation.
                cmd = "AT+CUSD=1,\"*10*121#\",15";
            }

            Int16 resLen = 0;

            while(!token.IsCancellationRequested)
            {
                GSM_Send_AT(cmd, ref resLen, ref oleVar);

                if(oleVar != null && oleVar.ToString().Length > 0)
                {
                    if(oleVar.ToString().Contains("CUSD:"))
                    {
                        string asaString = oleVar.ToString();

                        if(isIrancell)
                        {
                            int indexOfEtebarTitle = asaString.IndexOf("Etebar");
                            if(indexOfEtebarTitle >= 0)
                            {
                                // Takes the text between the 6-character word and "Rial", e.g.
                                // "...Etebar 12,500 Rial" gives "12,500" after trimming.
                                var start = asaString.IndexOf("Etebar") + 6;
                                var end = asaString.IndexOf("Rial");
                                subString = asaString.Substring(start, end - start).Trim('\n').Trim();
                                break;
                            }
                            else if(token.IsCancellationRequested)
                            {
                                // Once cancelled, the result becomes "0", and the while condition
                                // ends the loop with that value.
                                subString = "0";
                            }
                        }
                        else
                        {
                            // The other reply format is matched on a fixed marker; 20 characters
                            // from the marker are taken and every '?' is stripped.
                            int startCharge = asaString.IndexOf("?????? ???");
                            if(startCharge >= 0)
                            {
                                subString = asaString.Substring(asaString.IndexOf("?????? ???"), 20).Trim('\n')
                                    .Trim('?');
                                subString = subString.Replace("?", "");
                                break;
                            }
                            else if(token.IsCancellationRequested)
                            {
                                subString = "0";
                            }
                        }
                    }
                    else if(token.IsCancellationRequested)
                    {
                        subString = "0";
                    }
                }
                else
                {
                    if(token.IsCancellationRequested)
                    {
                        subString = "0";
                    }
                }
            }
        }
        catch(Exception ex)
        {
            Console.WriteLine(ex);
            WebErrorLog.Instance.StartLog(ex);
            return "";
        }


        return subString;
    }

    /// <summary>
    /// String wrapper around the native GSM_Signal. It returns "" when already cancelled, "0" when
    /// the DLL yields null, the DLL's text otherwise, and an error message text when the call
    /// throws.
    /// </summary>
    private static string GSM_Signal(CancellationToken token)
    {
        try
        {
            if(token.IsCancellationRequested)
            {
                return "";
            }

            Object oleVar = new Object();
            GSM_Signal(ref oleVar);
            if(oleVar == null)
                return "0";

            return oleVar.ToString();
        }
        catch(Exception ex)
        {
            Console.WriteLine(ex);
            WebErrorLog.Instance.StartLog(ex);
            return String.Format("خطا در دستگاه با شماره {0} رخ داده است\r\n ex = {1}", 1, ex.Message);
        }
    }

    /// <summary>
    /// The inbox is read only when the modem reports messages, the record has a positive id and a
    /// sender number is known.
    /// </summary>
    private static async Task GetSMSFromGSM(int id, string sender)
    {
        try
        {
            int smsCount = Get_SMS_NO();

            if(smsCount > 0 && id > 0 && !String.IsNullOrEmpty(sender))
            {
                await GetSMS(sender, smsCount).ConfigureAwait(false);
            }
        }
        catch(Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex.Message);
        }
    }

    /// <summary>
    /// Scans storage slots 1 to 50 and stops once smsCount valid messages have been handled. For
    /// example, with smsCount 3 and messages in slots 2, 5 and 9, the loop breaks at i = 10.
    /// </summary>
    private static async Task GetSMS(string simNumber, int smsCount)
    {
        try
        {
            Boolean PDU = true;
            Int16 counter = 0;

            object response = new object();
            object smsText = new object();

            for(Int16 i = 1; i <= 50; i++)
            {
                if(counter == smsCount)
                {
                    break;
                }

                R_SMS4(PDU, i, "", "", "", "", "", ref smsText, "", "", "", "", "", "", "", ref response);

                // A slot counts only when both outputs are non-empty and neither is "ERROR"; other
                // slots are passed over.
                if(response != null && smsText != null && !String.IsNullOrEmpty(smsText.ToString()) &&
                   !String.IsNullOrEmpty(response.ToString()))
                {
                    if((smsText.ToString() != "ERROR" && response.ToString() != "ERROR"))
                    {
                        counter++;
                        // The text saved is the response output, not smsText. Each saved message
                        // is deleted right away so its slot is not read again on a later pass.
                        await GSMCommands.SaveInbox(response.ToString() ?? "", 0, simNumber).ConfigureAwait(false);
                        await DeleteSMS(i, 10).ConfigureAwait(false);
                    }
                }
            }
        }
        catch(Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    private static string GetIMEI()
    {
        try
        {
            Object oleVar = new object();
            R_IMEI(ref oleVar);
            // A non-string result throws InvalidCastException, which is caught and turns into "";
            // a null result is returned as null, which the caller treats like empty.
            return (string)oleVar;
        }
        catch(Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            return "";
        }
    }

    /// <summary>
    /// Called after each failed status check; only the tenth call turns the modem off and on and
    /// waits 30 s for it to come back.
    /// </summary>
    private static async Task RestartDevice()
    {
        try
        {
            _tryCount--;
            if(_tryCount == 0)
            {
                _tryCount = 10;
                Log.Warning($"Restart Device Number_{_deviceNumber}");
                GSM_OFF();
                GSM_ON();

                await Task.Delay(30000).ConfigureAwait(false);
            }
        }
        catch(Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex, "ریستارت شکست خورد");
        }
    }

    /// <summary>
    /// Retries synchronously with a one-second blocking pause between attempts and always returns a
    /// completed task. Starting from tryCount 10, the calls run with 10 down to 0, so a slot is
    /// tried at most 11 times.
    /// </summary>
    private static Task DeleteSMS(int number, short tryCount)
    {
        try
        {
            if(tryCount < 0)
            {
                return Task.CompletedTask;
            }

            var delete = SMS_Delete(number, 0);
            if(!delete)
            {
                tryCount--;
                Task.Delay(1000).Wait();
                DeleteSMS(number, tryCount);
            }
        }
        catch(Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            tryCount--;
            Task.Delay(1000).Wait();
            DeleteSMS(number, tryCount);
        }

        return Task.CompletedTask;
    }

    #endregion
}
