/*
 * Drives one GSM modem (device 9) through a native DLL called with P/Invoke, using static state
 * shared by two background loops. Callers queue outgoing SMS with SendMessageAsync, which posts
 * into a BufferBlock and waits until the send loop completes the message's SendResult, then stores
 * the outcome. Start launches the send loop and a status loop. Each status cycle reads and deletes
 * inbox messages, checks connection, readiness and signal, queries the SIM number, credit and
 * IMEI, and reports through gsm.UpdateGsmAsync and GSMCommands. TryTakeModem sets one of two flags
 * under a lock to coordinate the loops, and each loop clears its own flag afterwards.
 */
using GSMWorkerService.Gsms.Commands;
using Microsoft.AspNetCore.Connections;
using PacketParser;
using PacketParser.Entities;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.JavaScript;
using System.Threading.Channels;
using System.Threading.Tasks.Dataflow;

namespace GSMWorkerService
{

    /// <summary>
    /// Every member is static, so one process has one queue, one pair of loops and one set of flags
    /// for device 9.
    /// </summary>
    public class Gsm9
    {
        /// <summary>
        /// Passed to SMS_Select_Device in Start and used in log and error text; the DLL path below
        /// is a separate per-device constant.
        /// </summary>
        private static short _deviceNumber = 9;
        private static CancellationTokenSource? _sendToken;
        /// <summary>
        /// Unbounded queue between SendMessageAsync (producer) and the send loop (consumer), so
        /// Post accepts messages even while the modem is busy. Its Count is also reported in every
        /// status update as "messages waiting".
        /// </summary>
        private static BufferBlock<PayamakService.Message> _messsageList = new BufferBlock<PayamakService.Message>();
        private static CancellationTokenSource? _GetInformationToken;
        /// <summary>
        /// Set by TryTakeModem(true) for a whole status cycle. While it is set the send loop takes
        /// no messages and TryTakeModem(false) refuses the modem.
        /// </summary>
        private static bool _startGetInfo = false;
        public const string path = "GSMDLLs/DllManshoorGSM9.dll";
        /// <summary>
        /// Set by TryTakeModem(false) for one send. While it is set TryTakeModem(true) fails and
        /// the status loop skips that cycle.
        /// </summary>
        private static bool _onSendingMessage = false;
        /// <summary>
        /// Guards only the check-and-set in TryTakeModem. The flags are cleared later without this
        /// lock.
        /// </summary>
        private static readonly object _modemLock = new object();
        /// <summary>
        /// Countdown shared by every RestartDevice call. The modem is power-cycled only when it
        /// reaches zero, and then it starts again at 10.
        /// </summary>
        private static int _tryCount = 10;
        /// <summary>
        /// Every import uses this relative path. Strings marked BStr are passed as COM BSTRs, and
        /// "ref object" parameters are marshalled as VARIANTs, which is how the DLL hands back its
        /// text results.
        /// </summary>
        [DllImport(path)]
        public static extern void SMS_Select_Device(short t3);

        [DllImport(path)]
        public static extern void S_SMS3([MarshalAs(UnmanagedType.BStr)] string phoneNumber, [MarshalAs(UnmanagedType.BStr)] string txt, bool Request, short t1, short t2, short t3, short t4, [MarshalAs(UnmanagedType.BStr)] string SmsCenter, ref object oleVar);

        [DllImport(path)]
        private static extern short GSM_Get_Device_NO();

        [DllImport(path)]
        private static extern bool GSM_Set_Device_NO(short tag);


        [DllImport(path)]
        private static extern short SMS_Device_Count();

        /// <summary>
        /// AT command pass-through. GetSimNumber and GetSimCharge call it in a loop and read the
        /// reply from the ref object result; Response_Len is passed in as 0.
        /// </summary>
        [DllImport(path)]
        private static extern void GSM_Send_AT([MarshalAs(UnmanagedType.BStr)] string cmd, ref short Response_Len, ref object result);

        [DllImport(path)]
        private static extern void SMS_Char_Mode(byte CharMode);

        [DllImport(path)]
        private static extern void Send_SMS_Error_Code(ref object result);

        [DllImport(path)]
        private static extern void Res_AT_Delay(int milisecond);

        [DllImport(path)]
        private static extern bool GSM_Test_Connect();

        [DllImport(path)]
        private static extern bool GSM_Ready();

        [DllImport(path)]
        private static extern void GSM_Signal(ref object signal);

        [DllImport(path)]
        private static extern int Get_SMS_NO();

        /// <summary>
        /// Used in PDU mode by GetSMS. Every BStr argument is passed as an empty string, and the
        /// message comes back only through the two ref object parameters.
        /// </summary>
        [DllImport(path)]
        public static extern void R_SMS4(bool PDU, short Indx, [MarshalAs(UnmanagedType.BStr)] string SMS_Center, [MarshalAs(UnmanagedType.BStr)] string SMS_Type, [MarshalAs(UnmanagedType.BStr)] string Tel_Number, [MarshalAs(UnmanagedType.BStr)] string Time_stamp, [MarshalAs(UnmanagedType.BStr)] string S_Discharge, ref object SmsText, [MarshalAs(UnmanagedType.BStr)] string TP_PID, [MarshalAs(UnmanagedType.BStr)] string TP_DCS, [MarshalAs(UnmanagedType.BStr)] string TP_VP, [MarshalAs(UnmanagedType.BStr)] string TP_ST, [MarshalAs(UnmanagedType.BStr)] string S_Reference, [MarshalAs(UnmanagedType.BStr)] string All_Part, [MarshalAs(UnmanagedType.BStr)] string Part_NO, ref object oleVar);

        /// <summary>
        /// DeleteSMS always passes 0 as the type argument.
        /// </summary>
        [DllImport(path)]
        public static extern bool SMS_Delete(int payamakNumber, int type);


        [DllImport(path)]
        public static extern void R_IMEI(ref object t);

        [DllImport(path)]
        private static extern void GSM_ON();

        [DllImport(path)]
        private static extern void GSM_OFF();

        /// <summary>
        /// Returns only after the send loop has completed message.SendResult, so a caller waits as
        /// long as the queue ahead of it takes. In this class only the send loop completes
        /// SendResult.
        /// </summary>
        public static async Task SendMessageAsync(PayamakService.Message message)
        {
            try
            {
                // The Post result is discarded because an unbounded BufferBlock that has not been
                // completed accepts every item.
                _ = _messsageList.Post(message);
                if (await message.SendResult.Task.ConfigureAwait(false))
                {
                    message.DeliveryStatus = true;
                }
                else
                {
                    message.DeliveryStatus = false;
                    Serilog.Log.Warning($"ارسال پیام با شماره خط {message.SenderNumber} به شماره {message.Mobile} با شکست مواجه شد");
                }
                // Runs for both outcomes, so the stored record always reflects the DeliveryStatus
                // set just above. Exceptions here are logged and swallowed, so callers never see a
                // failure.
                await GSMCommands.SaveSendSMSResultAsync(message).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// SMS_Select_Device runs before either loop starts, so every later native call in the
        /// loops targets device 9.
        /// </summary>
        public static void Start(GSMWorkerService.DTO.GSM gsm)
        {
            try
            {
                SMS_Select_Device(_deviceNumber);

                // Calling Start again cancels the previous loops before replacing their tokens. A
                // send loop blocked in Receive ends as soon as its token is cancelled.
                _sendToken?.Cancel();
                _sendToken = new CancellationTokenSource();


                _GetInformationToken?.Cancel();
                _GetInformationToken = new CancellationTokenSource();
                // The lambdas read the static token fields when the task runs, not when Start is
                // called. Neither task is awaited, and failures inside them are handled by their
                // own try/catch.
                _ = Task.Run(() => GetGSMInformation(_GetInformationToken.Token, gsm)).ConfigureAwait(false);
                _ = Task.Run(() => Start(_sendToken.Token));

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                Console.WriteLine(ex.Message);

            }
        }
        /// <summary>
        /// Send loop. It takes one queued message at a time, sends it and completes its SendResult,
        /// so SendMessageAsync callers are released in queue order.
        /// </summary>
        private static async Task Start(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    // While a status cycle holds the modem, the loop goes straight to the next
                    // iteration and does not call Receive.
                    if (_startGetInfo)
                    {
                        continue;
                    }
                    // Receive blocks this thread until a message arrives or the token is
                    // cancelled.
                    var message = _messsageList.Receive(token);

                    // A null entry is dropped after a 5 second pause, and its sender is never
                    // completed.
                    if (message == null)
                    {
                        await Task.Delay(5000).ConfigureAwait(false);
                        continue;
                    }

                    Console.WriteLine($"sender{_deviceNumber} has message for send. invoking ui...");
                    try
                    {
                        Console.WriteLine($"sender{_deviceNumber} start sending message");
                        var t = await SendMessage(_deviceNumber, message).ConfigureAwait(false);
                        var result = t;
                        Console.WriteLine($"sender{_deviceNumber} message has been sent. result=>{result}");
                        message.SendResult.TrySetResult(result);
                    }
                    catch (Exception e)
                    {
                        // Completing with false on any send exception means the matching
                        // SendMessageAsync call still finishes and records a failure rather than
                        // waiting forever.
                        message.SendResult.TrySetResult(false);
                        WebErrorLog.Instance.StartLog(e);
                        Console.WriteLine(e);
                    }
                }
                catch (OperationCanceledException ex)
                {
                    // Receive throws this when the token is cancelled. The while condition then
                    // ends the loop.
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
        /// Sends one SMS once the modem is free. If the status loop holds it, the method waits 5
        /// seconds and calls itself again, with no limit on attempts, until TryTakeModem succeeds.
        /// </summary>
        private static async Task<bool> SendMessage(short deviceNumber, PayamakService.Message message)
        {
            if (TryTakeModem(false))
            {
                // TryTakeModem has set _onSendingMessage. The information loop skips its whole
                // cycle while it is set, so the modem is not queried in the middle of a send.
                try
                {
                    if (string.IsNullOrEmpty(message.Text))
                    {
                        // An empty body is replaced with a placeholder naming the device, so the
                        // modem is never asked to send an empty message.
                        message.Text = $"message from deviceNumber {deviceNumber}";
                    }

                    object response = new object();
                    // The mobile number is stored without its leading zero, so "0" is prefixed;
                    // for example 9121234567 becomes 09121234567.
                    S_SMS3("0" + message.Mobile, message.Text, true, 20000, 5, 7, 0, "", ref response);
                    var result = false;
                    // response starts as a non-null object, so the result is false only if the
                    // native call sets the VARIANT to null.
                    if (response is not null)
                    {
                        result = true;
                    }
                    else
                    {
                        result = false;
                    }
                    // Cleared on both the success path and the exception path; otherwise every
                    // later TryTakeModem call would fail.
                    _onSendingMessage = false;
                    return result;

                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                    WebErrorLog.Instance.StartLog(ex, $"خطا در دستگاه با شماره {_deviceNumber} رخ داده است\r\n ex = {ex.Message}");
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
        /// The lock makes the check and the set one atomic step. forStatus picks which flag is
        /// claimed. Example: while a send holds _onSendingMessage, TryTakeModem(true) returns false
        /// and the status loop skips that cycle.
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
        /// Status loop. Each pass waits 30 seconds, tries to claim the modem, and, if that
        /// succeeds, runs one status cycle. Normal passes end with another 30 second wait, so
        /// cycles are at least about a minute apart.
        /// </summary>
        public static async Task GetGSMInformation(CancellationToken token, GSMWorkerService.DTO.GSM gsm)
        {
            while (!token.IsCancellationRequested)
            {
                try
                {
                    await Task.Delay(30 * 1000).ConfigureAwait(false);
                    if (TryTakeModem(true))
                    {
                        var deviceCount = SMS_Device_Count();
                        // Any count other than exactly one device takes the else branch, which
                        // reports the modem as not ready with signal "0" and counts one step
                        // toward a restart.
                        if (deviceCount == 1)
                        {
                            // TryTakeModem has set _startGetInfo, so the send loop takes no new
                            // messages. Every exit path below must reset it, and the catch block
                            // does so as well.
                            bool isConnect = GSM_Test_Connect();

                            var smsCount = Get_SMS_NO();

                            // The inbox read is awaited here and again below in the same cycle, so
                            // the two reads never overlap each other or the modem queries.
                            await GetSMSFromGSM(gsm.Id, gsm.SenderNumber).ConfigureAwait(false);

                            await Task.Delay(1000 * 3).ConfigureAwait(false);
                            Res_AT_Delay(5000);
                            var isReady = GSM_Ready();

                            // Only when both the connect test and the ready check fail. After an
                            // extra 30 second wait it reports signal "0", releases the flag, then
                            // counts toward a restart. The continue skips the delay at the end of
                            // the loop.
                            if (!isConnect && !isReady)
                            {
                                await Task.Delay(30 * 1000).ConfigureAwait(false);
                                await gsm.UpdateGsmAsync(gsm.SenderNumber, 0, true, _messsageList.Count > 0, isConnect, "0").ConfigureAwait(false);

                                await GSMCommands.SendMessageToClients(gsm).ConfigureAwait(false);
                                // The flag is released before RestartDevice, so the send loop may
                                // resume while a power cycle is running.
                                _startGetInfo = false;

                                await RestartDevice().ConfigureAwait(false);
                                continue;
                            }

                            await GetSMSFromGSM(gsm.Id, gsm.SenderNumber).ConfigureAwait(false);

                            // A single 60 second budget shared by GSM_Signal, GetSimNumber and
                            // GetSimCharge. The credit query gets whatever time the SIM number
                            // query leaves.
                            CancellationTokenSource cancelationToken = new CancellationTokenSource(60 * 1000);
                            var signal = GSM_Signal(cancelationToken.Token);

                            // Either a ready modem or a signal value above zero is enough to query
                            // the SIM.
                            if (isReady || signal.ParseToLong() > 0)
                            {
                                SMS_Char_Mode(Convert.ToByte(1));

                                var sendSim = GetSimNumber(cancelationToken.Token);
                                // Without a SIM number the credit query is skipped. Clients are
                                // notified, the budget is disposed and the flag is released. The
                                // continue skips the end-of-loop delay.
                                if (string.IsNullOrEmpty(sendSim))
                                {
                                    await GSMCommands.SendMessageToClients(gsm).ConfigureAwait(false);
                                    cancelationToken.Cancel();
                                    cancelationToken.Dispose();
                                    _startGetInfo = false;
                                    continue;
                                }

                                List<string> irancellList = "0910_0911_0912_0913_0914_0915_0916_0917_0918_0919_0990_0991_0992_0993_0994".Split("_").ToList();
                                var isIrancell = true;
                                // sendSim always holds 11 characters starting with "09" (see
                                // GetSimNumber), so Substring(0, 4) cannot throw. A prefix found
                                // in the list sets isIrancell to false, which selects the second
                                // USSD command in GetSimCharge.
                                if (irancellList.Contains(sendSim.Substring(0, 4)))
                                {
                                    isIrancell = false;
                                }

                                var charge = GetSimCharge(cancelationToken.Token, isIrancell);
                                var imei = GetIMEI();

                                // A failed read returns an empty string, so the IMEI stored from
                                // an earlier cycle is kept.
                                if (!string.IsNullOrEmpty(imei))
                                {
                                    gsm.IMEI = imei;
                                }

                                // The credit text goes through Text.RemoveNoNumbers and
                                // ParseToDecimal before storage. The SIM number read from the
                                // network replaces the configured sender number.
                                await gsm.UpdateGsmAsync(sendSim, PacketParser.Utilities.ParseToDecimal(Text.RemoveNoNumbers(charge, "")), true, _messsageList.Count > 0, isReady, signal).ConfigureAwait(false);

                            }
                            else
                            {
                                await gsm.UpdateGsmAsync(gsm.SenderNumber, 0, true, _messsageList.Count > 0, isReady, signal).ConfigureAwait(false);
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

                        // Releases the flag on the normal paths. The early-continue paths above
                        // and the catch block release it themselves.
                        _startGetInfo = false;
                    }

                }
                catch (Exception ex)
                {
                    _startGetInfo = false;
                    Console.WriteLine(ex);
                    WebErrorLog.Instance.StartLog(ex);
                }
                await Task.Delay(30 * 1000).ConfigureAwait(false);

            }
        }





        /// <summary>
        /// Sends the USSD request repeatedly, with no pause between sends, until a reply contains
        /// "09" or the token expires. It returns the 11 characters starting at the first "09", or
        /// an empty string.
        /// </summary>
        private static string GetSimNumber(CancellationToken token)
        {
            var response = new object();
            string response_text = "";
            try
            {
                string cmd = "AT+CUSD=1,\"*733*2#\",15";

                short l = 0;
                while (!token.IsCancellationRequested)
                {
                    GSM_Send_AT(cmd, ref l, ref response);

                    // A VARIANT the DLL leaves untouched stays a plain object whose ToString is
                    // "System.Object". That text has no "09", so the loop simply sends again.
                    if (response.ToString().Length > 0 && response.ToString().Contains("09"))
                    {
                        // Example: a reply holding "...09121234567..." yields "09121234567". If
                        // fewer than 11 characters follow "09", Substring throws and the catch
                        // returns an empty string.
                        response_text = response.ToString().Substring(response.ToString().IndexOf("09"), 11);
                        return response_text;
                    }
                    // The reply holder is reset before each retry so an old reply cannot be
                    // matched again.
                    response = new object();
                }
                response_text = "";

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                WebErrorLog.Instance.StartLog(ex);
                response_text = "";
            }
            return response_text;
        }

        /// <summary>
        /// Sends the USSD credit query until a "CUSD:" reply holds the expected marker or the token
        /// expires. isIrancell chooses both the command and the parsing. Unlike GetSimNumber, the
        /// reply holder is not reset between attempts.
        /// </summary>
        private static string GetSimCharge(CancellationToken token, bool isIrancell)
        {
            var response = new object();
            string response_text = "";
            try
            {
                string command9 = "AT+CUSD=1,\"*141*1#\",15";
                if (!isIrancell)
                {
                    command9 = "AT+CUSD=1,\"*10*121#\",15";
                }

                short l = 0;
                while (!token.IsCancellationRequested)
                {
                    GSM_Send_AT(command9, ref l, ref response);
                    if (response != null && response.ToString().Length > 0)
                    {
                        if (response.ToString().Contains("CUSD:"))
                        {
                            var res = response.ToString();
                            if (isIrancell)
                            {
                                // "Etebar" is 6 characters long, so start points just past it, and
                                // the credit is the text up to "Rial". If "Rial" is missing, end
                                // is -1, Substring throws, and the method returns "0".
                                var index = res.ToString().IndexOf("Etebar");
                                if (index >= 0)
                                {
                                    var start = (res.ToString().IndexOf("Etebar") + 6);

                                    var end = res.ToString().IndexOf("Rial");

                                    var full = res.ToString().Substring(start, end - start).Trim('\n').Trim();
                                    response_text = full;
                                    break;
                                }
                                else
                                {
                                    // "0" is set only if cancellation is seen here. If the token
                                    // expires after this check, the loop ends and the empty string
                                    // is returned.
                                    if (token.IsCancellationRequested)
                                    {
                                        response_text = "0";
                                    }
                                }
                            }
                            else
                            {
                                int index = res.IndexOf("?????? ???");
                                if (index >= 0)
                                {
                                    // Takes exactly 20 characters from the marker and removes
                                    // every "?". If fewer than 20 characters remain, Substring
                                    // throws and the catch returns "0".
                                    string full = res.Substring(res.IndexOf("?????? ???"), 20).Trim('\n').Trim('?');
                                    response_text = full.Replace("?", "");
                                    break;
                                }
                                else
                                {
                                    if (token.IsCancellationRequested)
                                    {
                                        response_text = "0";
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (token.IsCancellationRequested)
                            {
                                response_text = "0";
                            }
                        }
                    }
                    else
                    {
                        if (token.IsCancellationRequested)
                        {
                            response_text = "0";
                        }
                    }
                }

                return response_text;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                WebErrorLog.Instance.StartLog(ex);
                return "0";
            }

        }

        /// <summary>
        /// Overload of the native GSM_Signal with a different parameter type. It returns "" if the
        /// budget has already expired, "0" for a null VARIANT, otherwise the VARIANT's text.
        /// </summary>
        private static string GSM_Signal(CancellationToken token)
        {
            object response = new object();
            string response_text = "";
            try
            {
                if (token.IsCancellationRequested)
                    return "";

                GSM_Signal(ref response);
                if (response == null)
                {
                    response_text = "0";
                }
                else
                {
                    response_text = response.ToString();
                }
                return response_text;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                WebErrorLog.Instance.StartLog(ex);
                // On an exception the logged error text is returned in place of a signal value.
                // The caller passes that text to ParseToLong and stores it as the signal.
                return $"خطا در دستگاه با شماره {_deviceNumber} رخ داده است\r\n ex = {ex.Message}";
            }
        }
        /// <summary>
        /// Scans storage slots 1 to 50 and stops once smsCount valid messages have been handled.
        /// Example: with smsCount 3 and messages in slots 2, 5 and 9, the scan stops before slot
        /// 10.
        /// </summary>
        private static async Task GetSMS(string simNumber, int smsCount)
        {
            try
            {
                bool PDU = true;
                short counter = 0;
                object response = new object();
                object smsText = new object();
                for (short indx = 1; indx <= 50; indx++)
                {
                    if (counter == smsCount)
                    {
                        break;
                    }
                    R_SMS4(PDU, indx, "", "", "", "", "", ref smsText, "", "", "", "", "", "", "", ref response);
                    if (response != null && smsText != null)
                    {
                        // A slot counts only if both outputs are non-empty and neither is "ERROR".
                        // smsText serves only as this check; the text saved is the response
                        // output.
                        if (!string.IsNullOrEmpty(smsText.ToString()) && !string.IsNullOrEmpty(response.ToString()))
                        {
                            if (smsText.ToString() != "ERROR" && response.ToString() != "ERROR")
                            {
                                counter++;
                                await GSMCommands.SaveInbox(response.ToString() ?? "", 0, simNumber).ConfigureAwait(false);
                                // Each message is deleted right after it is saved, so a later
                                // cycle does not save it again.
                                await DeleteSMS(indx, 10).ConfigureAwait(false);
                            }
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
        /// Called on every failed status check. Only every tenth call since the last restart turns
        /// the modem off and on and waits 30 seconds. Successful cycles do not reset the count.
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
                    await Task.Delay(30 * 1000).ConfigureAwait(false);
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
                object res = new object();
                R_IMEI(ref res);
                // A non-string VARIANT makes the cast throw, and the method returns "". A null
                // VARIANT passes through as null. The caller treats both as "no IMEI".
                return (string)res;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                return "";
            }
        }

        /// <summary>
        /// Retries a failed or throwing delete after one-second pauses until tryCount drops below
        /// zero. Starting from 10, that gives up to 11 attempts, with tryCount 10 down to 0.
        /// </summary>
        private static async Task DeleteSMS(int number, short tryCount)
        {
            try
            {
                if (tryCount < 0)
                    return;
                var response = SMS_Delete(number, 0);

                if (!response)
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
        /// Reads the inbox only when the modem reports messages, the GSM has a positive id and a
        /// sender number. The sender number is what SaveInbox records as the SIM. Only the
        /// exception message is logged.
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
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex.Message);
            }
        }
    }
}
