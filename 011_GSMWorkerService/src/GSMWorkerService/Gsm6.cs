/*
 * Drives GSM modem number 6 through a native DLL. It sends queued SMS messages and polls the
 * device for its status, inbox and SIM details. SendMessageAsync posts a Message to a shared
 * BufferBlock and waits on the message's SendResult. The send loop launched by Start takes the
 * message off the queue, transmits it with S_SMS3 and completes that result. A second loop,
 * GetGSMInformation, pauses at least 30 seconds between cycles, then checks the connection, reads
 * the inbox, queries signal, SIM number, charge and IMEI, and pushes the readings to the GSM
 * record and to clients. The two loops share the modem through two flags claimed with
 * TryTakeModem.
 */
using GSMWorkerService.DTO;
using PacketParser;
using PacketParser.Entities;
using PayamakService;
using Serilog;
using System.Runtime.InteropServices;
using System.Threading.Tasks.Dataflow;
using Utilities = PacketParser.Utilities;


namespace GSMWorkerService;

/// <summary>
/// All state is static, so the class controls a single device, and every call goes through the
/// DLL's currently selected device.
/// </summary>
public class Gsm6
{
    private static CancellationTokenSource _sendToken;
    private static CancellationTokenSource _GetInformationToken;
    /// <summary>
    /// Passed to SMS_Select_Device in Start and used in log text; no other device is selected
    /// anywhere below.
    /// </summary>
    static short _deviceNumber = 6;
    #region(DLL_Methods)

    /// <summary>
    /// Relative path, so the DLL is resolved against the process's working or base directory when
    /// the first extern is called.
    /// </summary>
    public const string path = $"GSMDLLs/DllManshoorGSM6.dll";

    [DllImport(path, EntryPoint = "SMS_Select_Device", CallingConvention = CallingConvention.StdCall,
        CharSet = CharSet.Ansi)]
    public static extern void SMS_Select_Device(short t3);

    /// <summary>
    /// The native call reports its outcome through oleVar; SendMessage counts any non-null value
    /// left there as a successful send.
    /// </summary>
    [DllImport(path, EntryPoint = "S_SMS3", CallingConvention = CallingConvention.StdCall,
        CharSet = CharSet.Ansi)]
    public static extern void S_SMS3([MarshalAs(UnmanagedType.BStr)] string phoneNumber,
        [MarshalAs(UnmanagedType.BStr)] string txt, bool Request,
        short t1, short t2, short t3, short t4,
        [MarshalAs(UnmanagedType.BStr)] string SmsCenter, ref object oleVar);

    [DllImport(path, EntryPoint = "GSM_Get_Device_NO", CallingConvention = CallingConvention.StdCall,
        CharSet = CharSet.Ansi)]
    private static extern short GSM_Get_Device_NO();

    [DllImport(path, EntryPoint = "GSM_Set_Device_NO", CallingConvention = CallingConvention.StdCall,
        CharSet = CharSet.Ansi)]
    private static extern bool GSM_Set_Device_NO(short tag);

    [DllImport(path, EntryPoint = "SMS_Device_Count", CallingConvention = CallingConvention.StdCall,
        CharSet = CharSet.Ansi)]
    private static extern short SMS_Device_Count();

    /// <summary>
    /// Sends a raw AT command; the modem's reply comes back through result, which GetSimNumber and
    /// GetSimCharge read as text.
    /// </summary>
    [DllImport(path, EntryPoint = "GSM_Send_AT", CallingConvention = CallingConvention.StdCall,
        CharSet = CharSet.Ansi)]
    private static extern void GSM_Send_AT(
        [MarshalAs(UnmanagedType.BStr)] string cmd,
        ref short Response_Len,
        ref object result);

    [DllImport(path, EntryPoint = "SMS_Char_Mode", CallingConvention = CallingConvention.StdCall,
        CharSet = CharSet.Ansi)]
    private static extern void SMS_Char_Mode(byte CharMode);

    [DllImport(path, EntryPoint = "Send_SMS_Error_Code", CallingConvention = CallingConvention.StdCall,
        CharSet = CharSet.Ansi)]
    private static extern void Send_SMS_Error_Code(ref object result);

    [DllImport(path, EntryPoint = "Res_AT_Delay", CallingConvention = CallingConvention.StdCall,
        CharSet = CharSet.Ansi)]
    private static extern void Res_AT_Delay(int milisecond);

    [DllImport(path, EntryPoint = "GSM_Test_Connect", CallingConvention = CallingConvention.StdCall,
        CharSet = CharSet.Ansi)]
    private static extern bool GSM_Test_Connect();

    [DllImport(path, EntryPoint = "GSM_Ready", CallingConvention = CallingConvention.StdCall,
        CharSet = CharSet.Ansi)]
    private static extern bool GSM_Ready();

    [DllImport(path, EntryPoint = "GSM_Signal", CallingConvention = CallingConvention.StdCall,
        CharSet = CharSet.Ansi)]
    private static extern void GSM_Signal(ref object signal);

    [DllImport(path, EntryPoint = "Get_SMS_NO", CallingConvention = CallingConvention.StdCall,
        CharSet = CharSet.Ansi)]
    private static extern int Get_SMS_NO();

    /// <summary>
    /// Reads the message in slot Indx. GetSMS uses only SmsText and oleVar as outputs and passes
    /// empty strings for every other text argument.
    /// </summary>
    [DllImport(path, EntryPoint = "R_SMS4", CallingConvention = CallingConvention.StdCall,
        CharSet = CharSet.Ansi)]
    public static extern void R_SMS4(bool PDU, short Indx,
        [MarshalAs(UnmanagedType.BStr)] string SMS_Center,
        [MarshalAs(UnmanagedType.BStr)] string SMS_Type,
        [MarshalAs(UnmanagedType.BStr)] string Tel_Number,
        [MarshalAs(UnmanagedType.BStr)] string Time_stamp,
        [MarshalAs(UnmanagedType.BStr)] string S_Discharge,
        ref object SmsText,
        [MarshalAs(UnmanagedType.BStr)] string TP_PID,
        [MarshalAs(UnmanagedType.BStr)] string TP_DCS,
        [MarshalAs(UnmanagedType.BStr)] string TP_VP,
        [MarshalAs(UnmanagedType.BStr)] string TP_ST,
        [MarshalAs(UnmanagedType.BStr)] string S_Reference,
        [MarshalAs(UnmanagedType.BStr)] string All_Part,
        [MarshalAs(UnmanagedType.BStr)] string Part_NO, ref object oleVar);

    [DllImport(path, EntryPoint = "SMS_Delete", CallingConvention = CallingConvention.StdCall,
        CharSet = CharSet.Ansi)]
    public static extern bool SMS_Delete(int payamakNumber, int type);

    [DllImport(path, EntryPoint = "R_IMEI", CallingConvention = CallingConvention.StdCall,
        CharSet = CharSet.Ansi)]
    public static extern void R_IMEI(ref object t);

    [DllImport(path, EntryPoint = "GSM_ON", CallingConvention = CallingConvention.StdCall,
        CharSet = CharSet.Ansi)]
    private static extern void GSM_ON();

    [DllImport(path, EntryPoint = "GSM_OFF", CallingConvention = CallingConvention.StdCall,
        CharSet = CharSet.Ansi)]
    private static extern void GSM_OFF();

    #endregion

    /// <summary>
    /// Queue shared between SendMessageAsync, which posts to it, and the send loop, which receives
    /// from it. The status loop reads its Count only to report whether messages are waiting.
    /// </summary>
    private static BufferBlock<Message> _messsageList = new BufferBlock<Message>();
    #region("Send SMS Methods")

    /// <summary>
    /// The returned task finishes only after the send loop completes message.SendResult. If Start
    /// was never called, nothing consumes the queue and this await does not return.
    /// </summary>
    public static async Task SendMessageAsync(Message message)
    {
        try
        {
            _messsageList.Post(message);
            // SendResult is completed only by the send loop, with true or false; sending
            // exceptions are turned into false there, not thrown here.
            bool sendResult = await message.SendResult.Task.ConfigureAwait(false);
            if (sendResult)
                message.DeliveryStatus = true;
            else
            {
                message.DeliveryStatus = false;
                Log.Warning($"ارسال پیام با شماره خط {message.SenderNumber} به شماره {message.Mobile} با شکست مواجه شد");
            }
            // The result is saved whether the send succeeded or failed, after DeliveryStatus has
            // been set.
            await GSMWorkerService.Gsms.Commands.GSMCommands.SaveSendSMSResultAsync(message).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
            // Exceptions are logged and swallowed, so callers never see a fault from this task.
            WebErrorLog.Instance.StartLog(ex, "");
        }
    }

    #endregion

    #region(Service)


    #region(SMS Service)

    /// <summary>
    /// Selects device 6 before starting the loops, because the native calls act on whichever device
    /// is selected. Calling Start again cancels the previous token sources, so older loops stop at
    /// their next cancellation check.
    /// </summary>
    public static void Start(GSM gsm)
    {
        try
        {
            SMS_Select_Device(_deviceNumber);
            _sendToken?.Cancel();
            _sendToken = new CancellationTokenSource();
            _GetInformationToken?.Cancel();
            _GetInformationToken = new CancellationTokenSource();
            // The lambdas read the static token fields when the tasks run, after the new sources
            // have been assigned on the lines above.
            _ = Task.Run(() => GetGSMInformation(_GetInformationToken.Token, gsm)).ConfigureAwait(false);
            _ = Task.Run(() => Start(_sendToken.Token)).ConfigureAwait(false);
        }
        catch (Exception exception)
        {
            WebErrorLog.Instance.StartLog(exception, "");
            Console.WriteLine(exception.Message);
        }
    }
    /// <summary>
    /// True while a status cycle owns the modem. While it is set the send loop takes no new
    /// messages from the queue.
    /// </summary>
    private static bool _startGetInfo = false;
    /// <summary>
    /// True while SendMessage owns the modem; the status loop skips a cycle while it is set.
    /// </summary>
    private static bool _onSendingMessage = false;
    /// <summary>
    /// Guards only the check-and-set in TryTakeModem. The flags are cleared elsewhere with plain
    /// assignments outside the lock.
    /// </summary>
    private static readonly object _modemLock = new object();
    /// <summary>
    /// Send loop: one message is taken and sent at a time, so messages go out in the order they
    /// were posted.
    /// </summary>
    private static async Task Start(CancellationToken token)
    {
        while (!token.IsCancellationRequested)
        {
            try
            {
                if (!_startGetInfo)
                {
                    // Blocks until a message arrives or the token is cancelled; cancellation
                    // throws OperationCanceledException, which ends the loop through the catch
                    // below.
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
                        bool sendResult = await SendMessage(_deviceNumber, message).ConfigureAwait(false);
                        Console.WriteLine($"sender{_deviceNumber} message has been sent. result=>{sendResult}");
                        // TrySetResult is used so that a result already set elsewhere does not
                        // throw here.
                        message.SendResult.TrySetResult(sendResult);
                    }
                    catch (Exception exception)
                    {
                        message.SendResult.TrySetResult(false);
                        WebErrorLog.Instance.StartLog(exception, "");
                        Console.WriteLine(exception);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                Console.WriteLine("cancelation token 1 is cancel");
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e, "");
                Console.WriteLine(e);
            }
        }
    }

    #endregion


    #endregion

    #region(SMS Methods)

    /// <summary>
    /// Claims the modem for either the status loop (forStatus true) or a send. Returns false when
    /// either side already holds it. The check and the set happen under one lock, so both loops
    /// cannot claim the modem at once.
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

    private static async Task<bool> SendMessage(short deviceNumber, Message message)
    {
        // When the status loop holds the modem, this waits 5 seconds and calls itself again. That
        // repeats until the claim succeeds.
        if (!TryTakeModem(false))
        {
            await Task.Delay(5000).ConfigureAwait(false);
            return await SendMessage(deviceNumber, message).ConfigureAwait(false);
        }
        try
        {
            if (string.IsNullOrEmpty(message.Text))
                message.Text = $"message from deviceNumber {deviceNumber}";
            object res = new object();
            // The number is prefixed with "0", so message.Mobile is expected without its leading
            // zero, e.g. 9121234567 is dialled as 09121234567.
            S_SMS3($"0{message.Mobile}", message.Text, true, 20000, 5, 7, 0, "", ref res);
            var retVal = false;
            if (res != null)
            {
                retVal = true;
            }
            else
            {
                retVal = false;
            }
            // Releases the modem on both the success and the exception path so the status loop can
            // claim it again.
            _onSendingMessage = false;
            return retVal;
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            WebErrorLog.Instance.StartLog(e, $"خطا در دستگاه با شماره {_deviceNumber} رخ داده است\r\n ex = {e.Message}");
            _onSendingMessage = false;
            return false;
        }
    }
    /// <summary>
    /// Status loop. A cycle that cannot claim the modem waits a further 30 seconds and skips the
    /// trailing delay. A completed cycle waits 30 seconds before and 30 seconds after its work.
    /// </summary>
    public static async Task GetGSMInformation(CancellationToken token, GSM gsm)
    {
        while (!token.IsCancellationRequested)
        {
            try
            {
                await Task.Delay(30000).ConfigureAwait(false);
                if (!TryTakeModem(true))
                {
                    await Task.Delay(30000).ConfigureAwait(false);
                    continue;
                }
                var result = SMS_Device_Count();
                // Any count other than exactly 1 goes to the else branch, which reports the device
                // offline and counts toward a restart.
                if (result == 1)
                {
                    // _startGetInfo, set by TryTakeModem, stops the send loop from taking new
                    // messages until this cycle ends. Every exit path below resets the flag.
                    var isConnect = GSM_Test_Connect();
                    var remiandSMSCount = Get_SMS_NO();
                    // The inbox read is run here and again after the readiness check. Each call is
                    // awaited, so the two reads never overlap.
                    await GetSMSFromGSM(gsm.Id, gsm.SenderNumber).ConfigureAwait(false);
                    await Task.Delay(3000).ConfigureAwait(false);
                    Res_AT_Delay(5000);
                    var isReady = GSM_Ready();
                    // The device is treated as down only when both the connect test and the ready
                    // check fail; either one passing continues to the full status read.
                    if (!isConnect && !isReady)
                    {
                        await Task.Delay(30000).ConfigureAwait(false);
                        await gsm.UpdateGsmAsync(gsm.SenderNumber, 0, true, _messsageList.Count > 0, isConnect, "0").ConfigureAwait(false);
                        await GSMWorkerService.Gsms.Commands.GSMCommands.SendMessageToClients(gsm).ConfigureAwait(false);
                        // The flag is cleared before RestartDevice, so sends can resume while a
                        // power cycle may still be in progress.
                        _startGetInfo = false;
                        await RestartDevice().ConfigureAwait(false);
                        continue;
                    }

                    await GetSMSFromGSM(gsm.Id, gsm.SenderNumber).ConfigureAwait(false);

                    // One 60-second budget is shared by the signal read, GetSimNumber and
                    // GetSimCharge, so time spent finding the SIM number shortens the time left
                    // for the charge query.
                    var cancelationToken = new CancellationTokenSource(60000);
                    // Resolves to the private string-returning wrapper, not the extern that takes
                    // a ref object.
                    var signal = GSM_Signal(cancelationToken.Token);
                    // Either readiness or a positive signal value is enough to query SIM number,
                    // charge and IMEI. Otherwise only the sender number and signal are stored.
                    if (isReady || signal.ParseToLong(0) > 0)
                    {
                        SMS_Char_Mode(Convert.ToByte(1));
                        var ip = GetSimNumber(cancelationToken.Token);
                        // Without a SIM number the charge and IMEI steps are skipped for this
                        // cycle; clients are still notified and the modem is released.
                        if (string.IsNullOrEmpty(ip))
                        {
                            await GSMWorkerService.Gsms.Commands.GSMCommands.SendMessageToClients(gsm).ConfigureAwait(false);
                            cancelationToken.Cancel();
                            cancelationToken.Dispose();
                            _startGetInfo = false;
                            continue;
                        }
                        // isIrancell stays true unless the first four characters of the SIM number
                        // match one of these prefixes. For example, "0912..." gives false. The
                        // flag picks the USSD command and the parser in GetSimCharge.
                        var lst = "0910_0911_0912_0913_0914_0915_0916_0917_0918_0919_0990_0991_0992_0993_0994".Split("_").ToList();
                        bool isIrancell = true;
                        if (lst.Contains(ip.Substring(0, 4)))
                        {
                            isIrancell = false;
                        }
                        var charge = GetSimCharge(cancelationToken.Token, isIrancell);
                        var imei = GetIMEI();

                        if (!string.IsNullOrEmpty(imei))
                            gsm.IMEI = imei;
                        // Non-digit characters are stripped from the charge text before it is
                        // converted to decimal, then the value is stored with the SIM number and
                        // signal.
                        await gsm.UpdateGsmAsync(ip, Utilities.ParseToDecimal(Text.RemoveNoNumbers(charge, ""), 0, 0), true, _messsageList.Count > 0, isReady, signal).ConfigureAwait(false);

                    }
                    else
                    {
                        await gsm.UpdateGsmAsync(gsm.SenderNumber, 0, true, _messsageList.Count > 0, isReady, signal).ConfigureAwait(false);
                    }
                    await GSMWorkerService.Gsms.Commands.GSMCommands.SendMessageToClients(gsm).ConfigureAwait(false);
                    cancelationToken.Cancel();
                    cancelationToken.Dispose();

                }
                else
                {
                    await gsm.UpdateGsmAsync(gsm.SenderNumber, 0, true, _messsageList.Count > 0, false, "0").ConfigureAwait(false);
                    await GSMWorkerService.Gsms.Commands.GSMCommands.SendMessageToClients(gsm).ConfigureAwait(false);
                    await RestartDevice().ConfigureAwait(false);
                }
                // Releases the modem after the normal paths; the catch below releases it too, so
                // an exception cannot leave the send loop blocked.
                _startGetInfo = false;

            }
            catch (Exception e)
            {
                _startGetInfo = false;
                Console.WriteLine(e);
                WebErrorLog.Instance.StartLog(e, "");
            }
            await Task.Delay(30000).ConfigureAwait(false);
        }

    }
    /// <summary>
    /// Countdown shared by every RestartDevice call. It is not reset when the device recovers, so
    /// failures anywhere in the process's life add up toward the next power cycle.
    /// </summary>
    static int _tryCount = 10;
    /// <summary>
    /// Repeats the USSD request until a reply contains "09" or the token expires. It takes the 11
    /// characters starting at that "09", e.g. "...09121234567..." gives "09121234567". Fewer than
    /// 11 characters after "09" throws, which is caught and returns "".
    /// </summary>
    private static string GetSimNumber(CancellationToken token)
    {
        object response = new object();
        string sim;
        try
        {
            var cmd = "AT+CUSD=1,\"*733*2#\",15";
            short responseLength = 0;
            while (!token.IsCancellationRequested)
            {
                GSM_Send_AT(cmd, ref responseLength, ref response);
                if (response != null)
                {
                    if (response.ToString().Length > 0 && response.ToString().Contains("09"))
                    {
                        sim = response.ToString().Substring(response.ToString().IndexOf("09"), 11);
                        return sim;
                    }
                    else
                    {
                        // A reply without "09" is replaced so that the next attempt starts from a
                        // fresh response object.
                        response = new object();
                    }
                }
            }
            sim = "";
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            WebErrorLog.Instance.StartLog(e);
            sim = "";
        }
        return sim;
    }

    /// <summary>
    /// Polls the balance USSD command until a reply can be parsed or the token expires. It returns
    /// the extracted text, or "0" on timeout or exception.
    /// </summary>
    private static string GetSimCharge(CancellationToken token, bool isIrancell)
    {
        object response = new object();
        string sim = "";
        try
        {
            var cmd = "AT+CUSD=1,\"*141*1#\",15";
            if (!isIrancell)
            {
                cmd = "AT+CUSD=1,\"*10*121#\",15";
            }
            short responseLength = 0;
            while (!token.IsCancellationRequested)
            {
                GSM_Send_AT(cmd, ref responseLength, ref response);
                // An empty reply is retried until cancellation; only after the token expires does
                // it give up with "0".
                if (response == null || response.ToString().Length <= 0)
                {
                    if (!token.IsCancellationRequested)
                        continue;
                    sim = "0";
                    return sim;
                }
                if (response.ToString().Contains("CUSD:"))
                {
                    var res = response.ToString();
                    if (isIrancell)
                    {
                        int ind = res.ToString().IndexOf("Etebar");
                        if (ind >= 0)
                        {
                            int index = res.ToString().IndexOf("Etebar") + 6;
                            int indexOfRial = res.ToString().IndexOf("Rial");
                            // Takes the text between the end of "Etebar" (its index plus its 6
                            // characters) and "Rial". For example, "Etebar 12,500 Rial" gives
                            // "12,500" after trimming.
                            var ch = res.ToString().Substring(index, indexOfRial - index).Trim('\n').Trim();
                            sim = ch;
                            break;
                        }
                        if (token.IsCancellationRequested)
                        {
                            sim = "0";
                        }
                    }
                    else
                    {
                        int ind = res.IndexOf("?????? ???");
                        if (ind >= 0)
                        {
                            // Takes 20 characters starting at the marker and removes every '?'
                            // from them, leaving the remaining characters for the caller's digit
                            // stripping.
                            var ch = res.Substring(res.IndexOf("?????? ???"), 20).Trim('\n').Trim('?');
                            ch = ch.Replace("?", "");
                            sim = ch;
                            break;
                        }
                        if (token.IsCancellationRequested)
                        {
                            sim = "0";
                        }
                    }
                }
                else if (token.IsCancellationRequested)
                {
                    sim = "0";
                }
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            WebErrorLog.Instance.StartLog(e);
            return "0";
        }
        return sim;
    }

    /// <summary>
    /// Returns "" without touching the device once the token is cancelled, and "0" when the DLL
    /// leaves no value. On an exception it returns a message text, which the caller receives in
    /// place of a reading.
    /// </summary>
    private static string GSM_Signal(CancellationToken token)
    {
        var signal = new object();
        string sign;
        try
        {
            if (token.IsCancellationRequested)
                return "";
            GSM_Signal(ref signal);
            if (signal == null)
                sign = "0";
            else
                sign = signal.ToString();
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            WebErrorLog.Instance.StartLog(e);
            return $"خطا در دستگاه با شماره {1} رخ داده است\r\n ex = {e.Message}";
        }
        return sign;
    }

    /// <summary>
    /// Scans storage slots 1 to 50 and stops early once smsCount valid messages have been handled.
    /// Each valid message is saved to the inbox and then deleted from its slot, so it is not read
    /// again on the next cycle.
    /// </summary>
    private static async Task GetSMS(string simNumber, int smsCount)
    {
        try
        {
            bool PDU = true;
            short counter = 0;
            var response = new object();
            var smsText = new object();
            for (short i = 1; i <= 50; i++)
            {
                if (counter == smsCount)
                    break;

                R_SMS4(PDU, i, "", "", "", "", "", ref smsText, "", "", "", "", "", "", "", ref response);
                if (response != null && smsText != null && !string.IsNullOrEmpty(smsText.ToString()) &&
                    !string.IsNullOrEmpty(response.ToString()))
                {
                    // Slots where the DLL reports "ERROR" are skipped and do not count toward
                    // smsCount.
                    if (smsText.ToString() != "ERROR" && response.ToString() != "ERROR")
                    {
                        counter++;
                        await GSMWorkerService.Gsms.Commands.GSMCommands.SaveInbox(response.ToString() ?? "", 0, simNumber).ConfigureAwait(false);
                        await DeleteSMS(i, 10).ConfigureAwait(false);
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
    /// Only every tenth call power-cycles the modem. Starting from 10, calls one to nine just count
    /// down, and the tenth reaches 0, resets the counter to 10, switches the modem off and on, and
    /// waits 30 seconds for it to come back.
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
        catch (Exception exception)
        {
            WebErrorLog.Instance.StartLog(exception, "ریستارت شکست خورد");
        }
    }

    private static string GetIMEI()
    {
        try
        {
            
            var t = new object();
            R_IMEI(ref t);
            // The cast requires the DLL to return a string. Any other type, or a failed call, is
            // caught and gives "".
            return (string)t;
        }
        catch (Exception exception)
        {
            WebErrorLog.Instance.StartLog(exception);
            return "";
        }
    }

    /// <summary>
    /// Retries the native delete with a smaller count each time until it succeeds or the count
    /// drops below zero. A start of 10 allows at most 11 attempts (10 down to 0). The returned task
    /// is already complete.
    /// </summary>
    private static Task DeleteSMS(int number, short tryCount)
    {
        try
        {
            if (tryCount < 0)
                return Task.CompletedTask;
            var res = SMS_Delete(number, 0);
            if (!res)
            {
                tryCount -= 1;
                Task.Delay(1000);
                DeleteSMS(number, tryCount);
            }
        }
        catch (Exception e)
        {
            WebErrorLog.Instance.StartLog(e);
            tryCount -= 1;
            Task.Delay(1000);
            DeleteSMS(number, tryCount);
        }
        return Task.CompletedTask;
    }

    /// <summary>
    /// Reads the inbox only when the device reports stored messages and the GSM record has a
    /// positive id and a sender number. Messages are saved under that sender number.
    /// </summary>
    private static async Task GetSMSFromGSM(int id, string sender)
    {
        try
        {
            var smsNumber = Get_SMS_NO();
            if (smsNumber > 0 && id > 0 && !string.IsNullOrEmpty(sender))
            {
                await GetSMS(sender, smsNumber).ConfigureAwait(false);
            }

        }
        catch (Exception e)
        {
            WebErrorLog.Instance.StartLog(e.Message);
        }
    }
    #endregion
}
