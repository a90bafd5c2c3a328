/*
 * Drives one GSM modem, selected by device number 3, through a native library loaded by P/Invoke,
 * for both sending SMS and reporting modem status. Callers queue a message with SendMessageAsync,
 * and the send loop started by Start takes messages from the shared BufferBlock, sends each
 * through S_SMS3 and completes the message's SendResult, which SendMessageAsync awaits before
 * saving the outcome. A second loop, the status loop, runs about once a minute: it reads and
 * deletes inbox messages, checks connection, readiness and signal, queries SIM number and charge
 * with USSD AT commands, then updates the GSM record and notifies clients. The two loops share the
 * modem through TryTakeModem, which sets _onSendingMessage or _startGetInfo under _modemLock and
 * refuses while either is set; each holder clears its own flag when done. Start must run first so
 * the device is selected and both loops exist.
 */
using GSMWorkerService.DTO;
using GSMWorkerService;
using GSMWorkerService.Gsms.Commands;
using PacketParser;
using PacketParser.Entities;
using PayamakService;
using Serilog;
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;

namespace GSMWorkerService;

/// <summary>
/// Every member is static, so all state, including the queue, flags and counters, is shared by the
/// whole process.
/// </summary>
public class Gsm3
{
    /// <summary>
    /// Cancelled and replaced by each Start call, which ends the previous send loop at its next
    /// token check.
    /// </summary>
    private static CancellationTokenSource _sendToken;
    /// <summary>
    /// Same role for the status loop: Start cancels the old source before creating a new one.
    /// </summary>
    private static CancellationTokenSource _GetInformationToken;

    private static short _deviceNumber = 3;

    /// <summary>
    /// Every DllImport below binds to this library path.
    /// </summary>
    public const string path = "GSMDLLs/DllManshoorGSM3.dll";

    /// <summary>
    /// Unbounded queue between SendMessageAsync and the send loop; its Count is also reported to
    /// UpdateGsmAsync as a flag for pending messages.
    /// </summary>
    private static BufferBlock<Message> _messsageList = new BufferBlock<Message>();


    /// <summary>
    /// True while a status pass holds the modem; the send loop does nothing while it is set.
    /// </summary>
    private static bool _startGetInfo = false;
    /// <summary>
    /// True while a send holds the modem; set only through TryTakeModem.
    /// </summary>
    private static bool _onSendingMessage = false;
    private static readonly object _modemLock = new object();
    /// <summary>
    /// Counts calls to RestartDevice down; the device is power cycled only when it reaches zero,
    /// then reset to 10.
    /// </summary>
    private static int _tryCount = 10;

    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    public static extern void SMS_Select_Device(short t3);


    /// <summary>
    /// The send result comes back through oleVar; SendMessage counts any non-null value as success.
    /// </summary>
    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    public static extern void S_SMS3
    (
        [MarshalAs(UnmanagedType.BStr)] string phoneNumber,
        [MarshalAs(UnmanagedType.BStr)] string txt,
        bool Request,
        short t1,
        short t2,
        short t3,
        short t4,
        [MarshalAs(UnmanagedType.BStr)] string SmsCenter,
        ref object oleVar
    );

    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern short GSM_Get_Device_NO();

    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern bool GSM_Set_Device_NO(short tag);

    /// <summary>
    /// The status loop does its full check only when this returns exactly 1.
    /// </summary>
    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern short SMS_Device_Count();

    /// <summary>
    /// Sends an AT command and returns the reply text through result; used for the USSD queries.
    /// </summary>
    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern void GSM_Send_AT
    (
        [MarshalAs(UnmanagedType.BStr)] string cmd,
        ref short Response_Len,
        ref object result
    );

    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern void SMS_Char_Mode(
        byte CharMode
    );


    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern void Send_SMS_Error_Code(ref object result
    );

    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern void Res_AT_Delay(int milisecond);

    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern bool GSM_Test_Connect();

    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern bool GSM_Ready();

    /// <summary>
    /// Shares its name with the private string GSM_Signal(CancellationToken) wrapper; the argument
    /// type picks the overload.
    /// </summary>
    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern void GSM_Signal(ref object signal);

    /// <summary>
    /// Its count is the stop count for the slot scan in GetSMS.
    /// </summary>
    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern int Get_SMS_NO();

    /// <summary>
    /// Reads the message in slot Indx; the message text arrives in SmsText and the response text in
    /// oleVar.
    /// </summary>
    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    public static extern void R_SMS4(
        bool PDU,
        short Indx,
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
        [MarshalAs(UnmanagedType.BStr)] string Part_NO,
        ref object oleVar
    );

    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    public static extern bool SMS_Delete(int payamakNumber, int type);

    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    public static extern void R_IMEI(ref object t);

    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern void GSM_ON();

    [DllImport(path, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.StdCall)]
    private static extern void GSM_OFF();


    /// <summary>
    /// Completes only after the send loop has completed message.SendResult, so it waits for as long
    /// as no loop is running.
    /// </summary>
    public static async Task SendMessageAsync(Message message)
    {
        try
        {
            _messsageList.Post(message);
            bool result = await message.SendResult.Task.ConfigureAwait(false);

            if (result)
            {
                message.DeliveryStatus = true;
            }
            else
            {
                message.DeliveryStatus = false;
                Log.Warning(
                    $"ارسال پیام با شماره خط {message.SenderNumber} به شماره {message.Mobile} با شکست مواجه شد");
            }

            // Runs for both results; an exception before this line skips the save and is only
            // logged.
            await GSMCommands.SaveSendSMSResultAsync(message).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex);
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    /// <summary>
    /// Calling this again restarts both loops, because each old token is cancelled before its
    /// replacement is created and the new loops are launched without being awaited.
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
            Task.Run(() => GetGSMInformation(_GetInformationToken.Token, gsm)).ConfigureAwait(false);
            Task.Run(() => Start(_sendToken.Token)).ConfigureAwait(false);
        }
        catch (Exception e)
        {
            WebErrorLog.Instance.StartLog(e);
            Console.WriteLine(e.Message);
        }
    }

    private static async Task Start(CancellationToken token)
    {
        // The loop checks the token parameter, so a replaced loop ends at its next check.
        while (!token.IsCancellationRequested)
        {
            try
            {
                // While a status pass holds the modem this iteration does nothing and the loop
                // checks again.
                if (!_startGetInfo)
                {
                    // Receive blocks this thread until a message is posted or the token is
                    // cancelled.
                    var message = _messsageList.Receive(token);

                    // A null posted into the queue is skipped after a five second pause.
                    if (message == null)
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
                        // TrySetResult makes a second completion of the same message a no-op.
                        message.SendResult.TrySetResult(result);
                    }
                    catch (Exception e)
                    {
                        message.SendResult.TrySetResult(false);
                        WebErrorLog.Instance.StartLog(e);
                        Console.WriteLine(e);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                Console.WriteLine("cancelation token 1 is cancel");
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                Console.WriteLine(e);
            }
        }
    }

    /// <summary>
    /// When the modem is busy it waits five seconds and calls itself again, with no limit on
    /// retries.
    /// </summary>
    private static async Task<bool> SendMessage(short deviceNumber, Message message)
    {
        if (TryTakeModem(false))
        {
            // TryTakeModem has set _onSendingMessage, which tells GetGSMInformation to skip its
            // pass while this send is in progress. It is cleared on both the success and the
            // exception path.
            try
            {
                if (string.IsNullOrEmpty(message.Text))
                    message.Text = $"message from deviceNumber {deviceNumber}";

                
                var result = new object();
                // The number gets a leading zero, e.g. Mobile "9121234567" becomes "09121234567".
                S_SMS3($"0{message.Mobile}", message.Text, true, 20000, 5, 7, 0, "", ref result);
              
                bool resutSms = false;
                // Success is judged only by whether result is non-null after the native call.
                if (result != null)
                {
                    resutSms = true;
                }
                else
                {
                    resutSms = false;
                }

                
                _onSendingMessage = false;
                return resutSms;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                WebErrorLog.Instance.StartLog(e,
                    $"خطا در دستگاه با شماره {_deviceNumber} رخ داده است\r\n ex = {e.Message}", "SendMessage");
                _onSendingMessage = false;
                return false;
            }
        }
        else
        {
            await Task.Delay(5000).ConfigureAwait(false);
            var result = await SendMessage(deviceNumber, message).ConfigureAwait(false);
            return result;
        }
    }

    /// <summary>
    /// The check and the flag set happen under one lock, so a send and a status pass cannot both
    /// get true; release is by assigning false directly elsewhere.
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
    /// With the 30 second delay before each pass and another after it, passes start at least a
    /// minute apart.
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
                    // Any count other than 1 takes the else branch, which reports the device as
                    // not connected and counts toward a restart.
                    short deviceCount = SMS_Device_Count();
                    if (deviceCount == 1)
                    {
                        // _startGetInfo, set by TryTakeModem, makes the send loop wait until every
                        // path below clears it again.
                        var isConnect = GSM_Test_Connect();
                        var smsCount = Get_SMS_NO();


                        // The inbox is read here and again after the readiness check, deleting
                        // what it saves.
                        await GetSMSFromGSM(gsm.Id, gsm.SenderNumber).ConfigureAwait(false);

                        await Task.Delay(3000).ConfigureAwait(false);

                        Res_AT_Delay(5000);
                        var gsmResady = GSM_Ready();

                        // When both checks fail it waits 30 seconds, reports zero charge and no
                        // connection, releases the modem, then calls RestartDevice; continue also
                        // skips the trailing 30 second delay.
                        if (!isConnect && !gsmResady)
                        {
                            await Task.Delay(30000).ConfigureAwait(false);
                            await gsm.UpdateGsmAsync(gsm.SenderNumber, 0, true, _messsageList.Count > 0, isConnect, "0")
                                .ConfigureAwait(false);
                            await GSMCommands.SendMessageToClients(gsm).ConfigureAwait(false);
                            _startGetInfo = false;
                            await RestartDevice().ConfigureAwait(false);
                            continue;
                        }
                        
                        await GetSMSFromGSM(gsm.Id, gsm.SenderNumber).ConfigureAwait(false);

                        // This one-minute deadline bounds the signal, SIM number and charge
                        // queries, which retry until they succeed or it expires.
                        var cancelationToken = new CancellationTokenSource(1000 * 60);
                        var signal = GSM_Signal(cancelationToken.Token);

                        // Continues when the modem is ready or when the signal text, parsed by
                        // ParseToLong, is above zero.
                        if (gsmResady || signal.ParseToLong() > 0)
                        {
                            SMS_Char_Mode(Convert.ToByte(1));
                            var simNumber = GetSimNumber(cancelationToken.Token);
                            // Without a SIM number it notifies clients, releases the modem and
                            // skips both the record update and the trailing delay.
                            if (string.IsNullOrEmpty(simNumber))
                            {
                                await GSMCommands.SendMessageToClients(gsm).ConfigureAwait(false);
                                cancelationToken.Cancel();
                                cancelationToken.Dispose();
                                _startGetInfo = false;
                                continue;
                            }

                            // The first four digits of the SIM number are matched against these
                            // prefixes: "09121234567" gives "0912", which is listed, so isIrancell
                            // becomes false; "09351234567" gives "0935", which is not, so it stays
                            // true.
                            var list = "0910_0911_0912_0913_0914_0915_0916_0917_0918_0919_0990_0991_0992_0993_0994"
                                .Split("_").ToList();

                            bool isIrancell = true;
                            if (list.Contains(simNumber.Substring(0, 4)))
                            {
                                isIrancell = false;
                            }

                            // The isIrancell flag picks which USSD command GetSimCharge sends and
                            // how it parses the reply.
                            var simCharge = GetSimCharge(cancelationToken.Token, isIrancell);

                            var imei = GetIMEI();

                            if (!string.IsNullOrEmpty(imei)) gsm.IMEI = imei;

                            await gsm.UpdateGsmAsync(simNumber, simCharge.RemoveNoNumbers("").ParseToDecimal(),
                                    true, _messsageList.Count > 0,
                                    gsmResady, signal)
                                .ConfigureAwait(false);
                        }
                        else
                        {
                            await gsm
                                .UpdateGsmAsync(gsm.SenderNumber, 0, true,
                                    _messsageList.Count > 0, gsmResady, signal)
                                .ConfigureAwait(false);
                        }

                        await GSMCommands.SendMessageToClients(gsm).ConfigureAwait(false);
                        cancelationToken.Cancel();
                        cancelationToken.Dispose();
                    }
                    else
                    {
                        await gsm
                            .UpdateGsmAsync(gsm.SenderNumber, 0, true, _messsageList.Count > 0, false, "0")
                            .ConfigureAwait(false);
                        await GSMCommands.SendMessageToClients(gsm).ConfigureAwait(false);
                        await RestartDevice().ConfigureAwait(false);
                    }

                    // Releases the modem after the paths that do not continue; the catch below
                    // also clears it, so an exception does not stall the send loop.
                    _startGetInfo = false;
                }
            }
            catch (Exception e)
            {
                _startGetInfo = false;
                Console.WriteLine(e);
                WebErrorLog.Instance.StartLog(e);
            }

            await Task.Delay(30000).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Resends the USSD command until a reply contains "09", then returns the 11 characters
    /// starting there, e.g. "...09121234567..." gives "09121234567". If fewer than 11 characters
    /// follow, Substring throws and the catch returns an empty string; deadline expiry also returns
    /// empty.
    /// </summary>
    private static string GetSimNumber(CancellationToken token)
    {
        var result = new object();
        var simNumber = "";
        try
        {
            var at = @"AT+CUSD=1,""*733*2#"",15";
            short s = 0;
            while (!token.IsCancellationRequested)
            {
                GSM_Send_AT(at, ref s, ref result);


                if (result.ToString().Length > 0 && result.ToString().Contains("09"))
                {
                    simNumber = result.ToString().Substring(result.ToString().IndexOf("09"), 11);
                    return simNumber;
                }

                // A fresh object is passed for each attempt.
                result = new object();
            }

            simNumber = "";
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            WebErrorLog.Instance.StartLog(e);
            simNumber = "";
        }

        return simNumber;
    }

    /// <summary>
    /// Resends the chosen USSD command until a reply holding "CUSD:" also holds the expected
    /// balance marker, or until the deadline passes; exceptions return "0".
    /// </summary>
    private static string GetSimCharge(CancellationToken token, bool isIrancell)
    {
        var result = new object();
        var simCharge = "";
        try
        {
            var at = @"AT+CUSD=1,""*141*1#"",15";
            if (!isIrancell)
            {
                at = @"AT+CUSD=1,""*10*121#"",15";
            }

            short s = 0;
            while (!token.IsCancellationRequested)
            {
                GSM_Send_AT(at, ref s, ref result);


                // An empty reply retries at once while time remains and yields "0" once the token
                // is cancelled.
                if (result == null || result.ToString().Length <= 0)
                {
                    if (!token.IsCancellationRequested)
                    {
                        continue;
                    }

                    simCharge = "0";
                    return simCharge;
                }

                if (result.ToString().Contains("CUSD:"))
                {
                    var res = result.ToString();
                    if (isIrancell)
                    {
                        // Takes the text between the end of "Etebar" and "Rial", e.g. "Etebar
                        // 12345 Rial" gives " 12345 ", trimmed to "12345".
                        var indexStart = res.ToString().IndexOf("Etebar");
                        if (indexStart >= 0)
                        {
                            var startIndex = res.ToString().IndexOf("Etebar") + 6;
                            var endIndex = res.ToString().IndexOf("Rial");
                            var t1 = res.ToString().Substring(startIndex, endIndex - startIndex).Trim('\n').Trim();
                            simCharge = t1;
                            break;
                        }

                        if (token.IsCancellationRequested)
                        {
                            simCharge = "0";
                        }
                    }
                    else
                    {
                        var charge = res.IndexOf("موجودی");

                        if (charge >= 0)
                        {
                            // Takes 20 characters starting at the marker word itself, so the
                            // result still holds that word and the caller strips non-digits; fewer
                            // than 20 remaining characters make Substring throw and the method
                            // return "0".
                            var amount = res.Substring(res.IndexOf("موجودی"), 20).Trim('\n').Trim('؋');

                            simCharge = amount.Replace("؋", "");

                            break;
                        }

                        if (token.IsCancellationRequested)
                        {
                            simCharge = "0";
                        }
                    }
                }
                else if (token.IsCancellationRequested)
                {
                    simCharge = "0";
                }
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            WebErrorLog.Instance.StartLog(e);
            return "0";
        }

        return simCharge;
    }

    /// <summary>
    /// Returns an empty string if the deadline has already passed, "0" for a null reply, otherwise
    /// the reply text; an exception returns a formatted error message instead.
    /// </summary>
    private static string GSM_Signal(CancellationToken token)
    {
        var result = new object();
        var resultSignal = "";
        try
        {
            if (token.IsCancellationRequested)
            {
                return "";
            }

            GSM_Signal(ref result);
            if (result == null)
            {
                resultSignal = "0";
            }
            else
            {
                resultSignal = result.ToString();
            }
        }
        catch (Exception e)
        {
            Console.WriteLine(e);
            WebErrorLog.Instance.StartLog(e);
            return string.Format("خطا در دستگاه با شماره {0} رخ داده است\r\n ex = {1}", 1, e.Message);
        }

        return resultSignal;
    }

    /// <summary>
    /// Scans slots 1 to 50 and stops once smsCount readable messages are handled; e.g. with
    /// smsCount 2 and messages in slots 3 and 7, the check at slot 8 breaks. Each handled message's
    /// response text is saved with simNumber, then its slot is deleted.
    /// </summary>
    private static async Task GetSMS(string simNumber, int smsCount)
    {
        try
        {
            var PDU = true;
            short counter = 0;
            var response = new object();
            var smsText = new object();
            for (short i = 1; i <= 50; i++)
            {
                if (counter == smsCount)
                {
                    break;
                }

                R_SMS4(PDU, i, "", "", "", "", "", ref smsText, "", "", "", "", "", "", "", ref response);
                if (response != null && smsText != null && !string.IsNullOrEmpty(smsText.ToString()) &&
                    !string.IsNullOrEmpty(response.ToString()))
                {
                    // A slot is skipped when either the text or the response reads "ERROR".
                    if (smsText.ToString() != "ERROR" && response.ToString() != "ERROR")
                    {
                        counter++;

                        await GSMCommands.SaveInbox(response.ToString() ?? "", 0, simNumber)
                            .ConfigureAwait(false);
                        await DeleteSMS(i, 10).ConfigureAwait(false);
                    }
                }
            }
        }
        catch (Exception e)
        {
            WebErrorLog.Instance.StartLog(e);
        }
    }

    /// <summary>
    /// The power cycle happens only on every tenth call, counted across both failure paths of the
    /// status loop. From the device-count path the modem is still reserved during the 30 second
    /// wait, because _startGetInfo is cleared only after this returns.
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
        catch (Exception e)
        {
            WebErrorLog.Instance.StartLog(e, "ریستارت شکست خورد");
        }
    }


    /// <summary>
    /// A null result gives null, which the caller ignores; a non-string result makes the cast throw
    /// and the method return an empty string.
    /// </summary>
    private static string GetIMEI()
    {
        try
        {
            var result = new object();
            R_IMEI(ref result);
            return (string)result;
        }
        catch (Exception e)
        {
            WebErrorLog.Instance.StartLog(e);
            return "";
        }
    }

    /// <summary>
    /// On failure it calls itself with tryCount one lower, so a first call with 10 makes at most 11
    /// delete attempts before tryCount drops below zero.
    /// </summary>
    private static Task DeleteSMS(int number, short tryCount)
    {
        try
        {
            if (tryCount < 0)
                return Task.CompletedTask;

            var result = SMS_Delete(number, 0);
            if (!result)
            {
                tryCount--;
                Task.Delay(1000);
                DeleteSMS(number, tryCount);
            }
        }
        catch (Exception e)
        {
            WebErrorLog.Instance.StartLog(e);
            tryCount--;
            Task.Delay(1000);
            DeleteSMS(number, tryCount);
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// Reads the inbox only when the modem reports messages, the GSM id is positive and a sender
    /// number is set; that sender number is passed to GetSMS as the SIM number to save with each
    /// message.
    /// </summary>
    private static async Task GetSMSFromGSM(int id, string sender)
    {
        try
        {
            var smsCount = Get_SMS_NO();
            if (smsCount > 0 && id > 0 && !string.IsNullOrEmpty(sender))
            {
                await GetSMS(sender, smsCount).ConfigureAwait(false);
            }
        }
        catch (Exception e)
        {
            WebErrorLog.Instance.StartLog(e.Message);
        }
    }
}
