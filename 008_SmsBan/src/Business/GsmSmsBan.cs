/*
 * Wraps a GSM SMS modem control so the rest of the program can check the modem, read its SIM and
 * operator, query credit over USSD, send messages, and read or drain messages from SIM memory.
 * Every call goes through the single control held in _SMS_BAN, and an optional status panel
 * receives progress text. Most failures are caught, logged and returned as a sentinel such as
 * false, -1, an empty string or an empty SmsDetails. To send, SendByDeviceAsync or a SendByDevice
 * overload first checks the SIM credit, then calls SendSms3, reduces the returned text to a
 * numeric reference, and records the result in database entities or on the passed message. Credit
 * flows from GetCreditAsync through UpdateCreditAsync into SimInfo.Credit and the account table,
 * and that stored value gates the next send; cancelled delays are swallowed so a cancelled call
 * returns its sentinel instead of throwing.
 */
using AxMS_SMS;
using FormCustom.UC;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PayamakDAL.Business;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using SmsSentBox = PayamakDAL.Business.SmsSent;
using SmsOutBank = PayamakDAL.Business.SmsOutBox;

namespace Sms_Ban.Business
{
    /// <summary>
    /// Holds no per-message state: each method talks to the control directly, and SimInfo is the
    /// only settable data on the instance.
    /// </summary>
    public class GsmSmsBan
    {
        /// <summary>
        /// Public, so callers can reach control calls this class does not wrap; it is the same
        /// object every method here drives.
        /// </summary>
        public readonly AxMS_SMS_BAN _SMS_BAN;
        /// <summary>
        /// May be null. Every status write uses a null-conditional call, so the class also works
        /// without a panel. Some writes are awaited and others are discarded with _, and the
        /// discarded ones run without the caller waiting for them.
        /// </summary>
        private readonly UcGsmStatus _ucStatus;
        public GsmSmsBan(AxMS_SMS_BAN mS_SMS_BAN, UcGsmStatus ucStatus = null)
        {
            _SMS_BAN = mS_SMS_BAN;
            _ucStatus = ucStatus;
            // Sets the control's AT response delay to 5000 at construction; GetCreditAsync and
            // AtCmdRunAsync set the same value again before their own AT commands.
            _SMS_BAN.Res_AT_Delay(5000);
        }
        /// <summary>
        /// Raised by HaveNewMessage with a null sender and null args, so handlers must not read
        /// either; they only learn that new slots exist.
        /// </summary>
        public event EventHandler<EventSmsArgs> OnReceiveSms;
        public event EventHandler<EventSmsArgs> OnDeliverySms;

        public SimInfo SimInfo { get; set; }
        /// <summary>
        /// Two-stage probe: the link test runs first, then CheckGsmIsOnAsync with reset allowed.
        /// The returned state shows how far it got: a later flag stays false when an earlier stage
        /// fails or the token is cancelled, and an exception is logged, leaving whatever flags were
        /// already set.
        /// </summary>
        private async Task<GsmStateInfo> GetGsmStateInfoAsync(CancellationToken token)
        {
            GsmStateInfo state = new GsmStateInfo();
            try
            {
                if (token.IsCancellationRequested)
                    return state;
                state.GsmIsConnect = _SMS_BAN.GSM_Test_Connect();
                if (!state.GsmIsConnect)
                {
                    // Not awaited, so this status write can finish after the method has returned.
                    _ucStatus?.WriteMessageAsync("gsm was not connect", false, "", 1);
                    return state;
                }
                if (token.IsCancellationRequested)
                    return state;
                // With the default three reset attempts, this stage can take about a minute of
                // delays when the radio is off.
                state.GsmIsOn = await CheckGsmIsOnAsync(token, true);
                if (!state.GsmIsOn)
                {
                    _ucStatus?.WriteMessageAsync("gsm was connect but is not On", false, "", 1);
                    return state;
                }
            }
            catch (TaskCanceledException)
            {
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
            return state;
        }
        /// <summary>
        /// Treats a non-empty SMS centre number as proof the radio is on. With reset allowed, it
        /// retries GSM_ON up to tryCountReset times; after each successful GSM_ON it polls the
        /// centre number once a second for 20 seconds, and it waits 2 seconds before the next
        /// attempt. With the defaults the worst case is 3 × (20 + 2) = 66 seconds of delays. A
        /// cancel during a delay throws, is caught, and gives false.
        /// </summary>
        private async Task<bool> CheckGsmIsOnAsync(CancellationToken token, bool resetGsmIfItWasOff = true, int tryCountReset = 3)
        {
            try
            {
                if (token.IsCancellationRequested)
                    return false;
                var smscenterNumber = _SMS_BAN.R_SMS_Center();
                if (!string.IsNullOrEmpty(smscenterNumber))
                {
                    if (_ucStatus != null)
                        await _ucStatus.WriteMessageAsync("SMS_Center number is ( " + smscenterNumber + " )", false, "", 1);
                    return true;
                }
                // When reset is not allowed, a missing centre number falls straight through to
                // return false.
                if (resetGsmIfItWasOff)
                {
                    for (int i = 0; i < tryCountReset; i++)
                    {
                        //---Reset GSM
                        if (_SMS_BAN.GSM_ON())
                        {
                            for (int j = 0; j < 20; j++)
                            {
                                await Task.Delay(1000, token);
                                smscenterNumber = _SMS_BAN.R_SMS_Center();
                                if (!string.IsNullOrEmpty(smscenterNumber))
                                {
                                    if (_ucStatus != null)
                                        await _ucStatus.WriteMessageAsync("SMS_Center number is ( " + smscenterNumber + " )", false, "", 1);
                                    return true;
                                }
                            }
                        }
                        // This pause runs whether GSM_ON failed or the 20 polls after it found no
                        // centre number.
                        await Task.Delay(2000, token);
                    }
                }
            }
            catch (TaskCanceledException)
            {
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
            return false;
        }
        /// <summary>
        /// Drains pending AT responses. It reads up to five times, 500 ms apart, and stops early
        /// when a read equals the previous one. Because lastResult starts empty, an empty first
        /// read stops it at once. Non-empty reads are joined one per line, and a cancel returns
        /// what was collected so far.
        /// </summary>
        private async Task<string> ReadAtResultsAsync(Action<string> showMessage, CancellationToken token)
        {
            StringBuilder sb = new StringBuilder();
            try
            {
                string lastResult = "";
                for (int i = 0; i < 5; i++)
                {
                    string AtRes = "";
                    _SMS_BAN.Get_AT_Res(ref AtRes);
                    if (lastResult == AtRes)
                        break;
                    lastResult = AtRes;
                    if (!string.IsNullOrEmpty(AtRes))
                        sb.AppendLine(AtRes);
                    await Task.Delay(500, token);
                }
            }
            catch (TaskCanceledException)
            {
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
            return sb.ToString();
        }
        /// <summary>
        /// Switches to PDU mode first, and a failed switch returns an error without sending. The
        /// returned value becomes true only when S_SMS3 gives back non-empty text, and result
        /// receives that raw text through ref.
        /// </summary>
        public ReturnedSaveFuncInfoWithValue<bool> SendSms(string number, string msg, ref string result)
        {
            // Starts as a failure; only the non-empty-reply path below flips value to true.
            var rslt = new ReturnedSaveFuncInfoWithValue<bool>() { value = false };
            try
            {
                bool pduMode = _SMS_BAN.SMS_PDU_Mode(true);
                if (!pduMode)
                {
                    rslt.AddError("set pdu Mode is false");
                    return rslt;
                }
                {
                    bool RequestStatus = true;
                    short TransferBetweenMessage = 2;
                    short RetryCount = 7;
                    short ValidationP = 0;
                    short MessageType = 11000;
                    // Built by dropping leading zeros and prefixing 98, so a number 0123 becomes
                    // 98123.
                    string SMSCenterAdress = "98" + number.TrimStart('0');
                    string Sender = "+9891100500";
                    int Repeter = 1;
                    // Long texts are cut into 55-character pieces joined by newlines. For example,
                    // 120 characters gives pieces of 55, 55 and 10, while exactly 110 gives two
                    // pieces of 55, because the loop appends the remainder and stops once it is 55
                    // or fewer.
                    int Max_SMS_Len = 55;
                    string NewMsg = msg;
                    if (msg.Length > Max_SMS_Len)
                    {
                        NewMsg = "";
                        while (msg.Length > Max_SMS_Len)
                        {
                            NewMsg += "\n" + msg.Substring(0, Max_SMS_Len);
                            msg = msg.Remove(0, Max_SMS_Len);
                            if (msg.Length <= Max_SMS_Len)
                            {
                                NewMsg += "\n" + msg;
                                break;
                            }
                        }
                        // Removes the newline placed before the first piece, and any newline at
                        // the very end of the text.
                        NewMsg = NewMsg.Trim('\n');
                    }
                    // Repeter is 1 and both branches return, so S_SMS3 is called once per SendSms.
                    for (int i = 0; i < Repeter; i++)
                    {
                        result = _SMS_BAN.S_SMS3(SMSCenterAdress, NewMsg, RequestStatus, MessageType, TransferBetweenMessage, RetryCount, ValidationP, Sender);
                        if (result?.Length > 0)
                        {
                            rslt.value = true;
                            return rslt;
                        }
                        rslt.AddError("result of send sms:" + result);
                        return rslt;
                    }
                }
            }
            catch (Exception E1)
            {
                // Any exception, including one from a null number or message, returns with the
                // exception text added as an error and value still false.
                return rslt.AddError(E1.Message);
            }
            return rslt;
        }
        /// <summary>
        /// Maps the network name reported by the control to OperatorEnum. Only the two exact names
        /// below are recognised; any other name, a cancel or an exception gives UnKnown.
        /// </summary>
        public OperatorEnum GetOperatorName(CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested)
                    return OperatorEnum.UnKnown;
                switch (_SMS_BAN.Selected_Network())
                {
                    case "IR-TCI":
                        return OperatorEnum.IR_TCI;
                    case "Irancell":
                        return OperatorEnum.Mtn_inrancel;
                    default:
                        return OperatorEnum.UnKnown;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
            return OperatorEnum.UnKnown;
        }

        /// <summary>
        /// Asks the operator for the balance with a USSD command and parses the amount from the
        /// reply. Returns -1 for an unknown operator, a cancel, no usable reply within 10 attempts,
        /// or any parse or control exception. Each attempt waits 2 seconds first, so a reply that
        /// never arrives costs about 20 seconds.
        /// </summary>
        public async Task<decimal> GetCreditAsync(OperatorEnum operatorSim, CancellationToken token)
        {
            try
            {
                string AtRes = "";
                string cmd = "";
                if (token.IsCancellationRequested)
                    return -1;
                switch (operatorSim)
                {
                    case OperatorEnum.UnKnown:
                        return -1;
                    case OperatorEnum.IR_TCI:
                        cmd = "AT" + " + CUSD = 1,\"*140*11#\",15";
                        break;
                    case OperatorEnum.Mtn_inrancel:
                        cmd = "AT" + " + CUSD = 1,\"*141*1#\",15";
                        break;
                    case OperatorEnum.talia:
                        cmd = "";
                        break;
                    default:
                        return -1;
                }
                // Resets the AT response delay and gives the control a short pause before the
                // first command.
                _SMS_BAN.Res_AT_Delay(5000);
                await Task.Delay(100, token);
                int Response_Len = 0;
                int repeter = 10;
                // The two supported reply formats get separate loops. Both loops share one rule:
                // an empty or unrecognised reply is retried, and the tenth failure returns -1.
                if (operatorSim == OperatorEnum.Mtn_inrancel)
                {
                    for (int i = 0; i < repeter; i++)
                    {
                        await Task.Delay(2000, token);
                        AtRes = _SMS_BAN.GSM_Send_AT(cmd, ref Response_Len);
                        if (token.IsCancellationRequested)
                            return -1;
                        if (AtRes == null || AtRes.Length <= 0)
                        {
                            if (i >= (repeter - 1))
                                return -1;
                            continue;
                        }
                        else
                        {
                            if (AtRes.Contains("CUSD:"))
                            {
                                // The amount sits between the marker word and the currency word,
                                // and the start index skips the marker's six characters. For
                                // example, a reply containing "Etebar 12500 Rial" yields " 12500
                                // ", which is trimmed to 12500. If the currency word is missing or
                                // comes before the marker, Substring throws and the catch returns
                                // -1.
                                if (AtRes.IndexOf("Etebar") >= 0)
                                {
                                    var j = AtRes.IndexOf("Etebar") + 6;
                                    var j1 = AtRes.IndexOf("Rial");
                                    return Convert.ToDecimal(AtRes.Substring(j, j1 - j).Trim('\n').Trim());
                                }
                                else
                                {
                                    if (i >= (repeter - 1))
                                        return -1;
                                    continue;
                                }
                            }
                            else
                            {
                                if (i >= (repeter - 1))
                                    return -1;
                                continue;
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < repeter; i++)
                    {
                        await Task.Delay(2000, token);
                        AtRes = _SMS_BAN.GSM_Send_AT(cmd, ref Response_Len);
                        if (token.IsCancellationRequested)
                            return -1;
                        if (AtRes == null || AtRes.Length <= 0)
                        {
                            if (i >= (repeter - 1))
                                return -1;
                            continue;
                        }
                        else
                        {
                            // Only replies carrying the CUSD prefix with a leading 0 field are
                            // parsed here; anything else counts as a failed attempt.
                            if (AtRes.Contains("CUSD: 0,"))
                            {
                                if (AtRes.IndexOf("ریال") >= 0)
                                {
                                    // Takes 20 characters starting at the currency word and strips
                                    // newlines and question marks before converting. Fewer than 20
                                    // characters from that point, or text that does not convert,
                                    // throws, and the catch returns -1.
                                    return Convert.ToDecimal(AtRes.Substring(AtRes.IndexOf("ریال"), 20).Trim('\n').Trim('?'));
                                }
                                else
                                {
                                    if (i >= (repeter - 1))
                                        return -1;
                                    continue;
                                }
                            }
                            else
                            {
                                if (i >= (repeter - 1))
                                    return -1;
                                continue;
                            }
                        }
                    }
                }
            }
            catch (TaskCanceledException)
            {
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
            return -1;
        }
        /// <summary>
        /// Sends one raw AT command and returns its reply. It returns an empty string when the
        /// reply is empty, the token is cancelled or the call throws. Unlike GetCreditAsync it
        /// makes only one attempt.
        /// </summary>
        public async Task<string> AtCmdRunAsync(string cmd, CancellationToken token)
        {
            try
            {
                int Response_Len = 0;
                string AtRes = "";
                _SMS_BAN.Res_AT_Delay(5000);
                await Task.Delay(100, token);
                AtRes = _SMS_BAN.GSM_Send_AT(cmd, ref Response_Len);
                if (token.IsCancellationRequested)
                    return "";
                if (AtRes == null || AtRes.Length <= 0)
                    return "";
                else
                    return AtRes;
            }
            catch (TaskCanceledException)
            {
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
            return "";
        }
        /// <summary>
        /// Maps the control's PIN state codes "1" to "5" onto SimPinEnum; an empty value, any other
        /// code or an exception gives UnKnown.
        /// </summary>
        public SimPinEnum GetSimPinStatus()
        {
            try
            {
                var simPin = _SMS_BAN.R_SIM_PIN();
                if (string.IsNullOrEmpty(simPin))
                    return SimPinEnum.UnKnown;
                switch (simPin)
                {
                    case "1":
                        return SimPinEnum.Ready;
                    case "2":
                        return SimPinEnum.SimPin;
                    case "3":
                        return SimPinEnum.SimPin2;
                    case "4":
                        return SimPinEnum.SimPuk;
                    case "5":
                        return SimPinEnum.SimPuk2;
                    default:
                        return SimPinEnum.UnKnown;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
            return SimPinEnum.UnKnown;
        }
        /// <summary>
        /// Returns -1 only when the control throws; otherwise it passes on whatever count the
        /// control reports.
        /// </summary>
        public short GetDeviceCount()
        {
            try
            {
                return _SMS_BAN.SMS_Device_Count();
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
            return -1;
        }
        /// <summary>
        /// Same control call as ReadSmsCountInMemory, but this one logs the exception before
        /// returning -1.
        /// </summary>
        public int GetSmsCount()
        {
            try
            {
                return _SMS_BAN.Get_SMS_NO();
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
            return -1;
        }
        /// <summary>
        /// Turns the control's new-message notification on or off and returns the control's answer;
        /// an exception also gives false.
        /// </summary>
        public bool SetAlarmNewMessage(bool active)
        {
            try
            {
                return _SMS_BAN.Active_New_SMS_Event(active);
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
            return false;
        }
        /// <summary>
        /// Asks the control whether new messages arrived. On true, the slot range comes back
        /// through FromIndex and toIndex, and OnReceiveSms fires before the method returns.
        /// </summary>
        public bool HaveNewMessage(ref int FromIndex, ref int toIndex)
        {
            try
            {
                if (_SMS_BAN.Recieved_New_SMS(ref FromIndex, ref toIndex))
                {
                    OnReceiveSms?.Invoke(null, null);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
            return false;
        }
        /// <summary>
        /// Reads one slot with automatic UCS2 handling and copies the control's out fields into a
        /// new SmsDetails. A cancel, a null reply, a reply equal to "error" in any case, or an
        /// exception all return an empty SmsDetails. Callers detect this by the empty SMS_Text, as
        /// ReadAllSms does.
        /// </summary>
        public SmsDetails ReadSms(int messageNumber, string GsmNumber, CancellationToken token)
        {
            var ret = new SmsDetails();
            if (token.IsCancellationRequested)
                return ret;
            try
            {
                string SmsCenter = "", SMSType = "", Tel_Number = "", TimeStamp = "", SmsDes = "", SmsText = "";
                string TP_PID = "", TP_DCS = "", TP_VP = "", TP_ST = "", S_Reference = "", All_Part = "", Part_NO = "";
                int TP_Indx = -1;
                {
                    bool autoUcs2 = true;
                    string res = _SMS_BAN.R_SMS4(autoUcs2, messageNumber, ref SmsCenter, ref SMSType, ref Tel_Number, ref TimeStamp, ref SmsDes, ref SmsText,
                        ref TP_PID, ref TP_DCS, ref TP_VP, ref TP_ST, ref S_Reference, ref All_Part, ref Part_NO);
                    if (res == null || res.Length < 0 || res.ToLower() == "error")
                        return ret;
                    // TP_ST is the status text from the control, and an empty or non-numeric value
                    // parses as 0. Codes 0–2 keep their value, 20–25 map to 3–8 and 40–49 map to
                    // 9–18. Codes 26–39 and every other code leave TP_Indx at -1. For example, 43
                    // gives 12.
                    int.TryParse(TP_ST, out int deliveryStatus);
                    switch (deliveryStatus)
                    {
                        case 0:
                            TP_Indx = 0;
                            break;
                        case 1:
                            TP_Indx = 1;
                            break;
                        case 2:
                            TP_Indx = 2;
                            break;
                        case 20:
                            TP_Indx = 3;
                            break;
                        case 21:
                            TP_Indx = 4;
                            break;
                        case 22:
                            TP_Indx = 5;
                            break;
                        case 23:
                            TP_Indx = 6;

                            break;
                        case 24:
                            TP_Indx = 7;
                            break;
                        case 25:
                            TP_Indx = 8;
                            break;
                        case 40:
                            TP_Indx = 9;
                            break;
                        case 41:
                            TP_Indx = 10;
                            break;
                        case 42:
                            TP_Indx = 11;
                            break;
                        case 43:
                            TP_Indx = 12;
                            break;
                        case 44:
                            TP_Indx = 13;
                            break;
                        case 45:
                            TP_Indx = 14;
                            break;
                        case 46:
                            TP_Indx = 15;
                            break;
                        case 47:
                            TP_Indx = 16;
                            break;
                        case 48:
                            TP_Indx = 17;
                            break;
                        case 49:
                            TP_Indx = 18;
                            break;
                        case 26:
                            break;
                        case 27:
                            break;
                        case 28:
                            break;
                        case 29:
                            break;
                        case 30:
                            break;
                        case 31:
                            break;
                        case 32:
                            break;
                        case 33:
                            break;
                        case 34:
                            break;
                        case 35:
                            break;
                        case 36:
                            break;
                        case 37:
                            break;
                        case 38:
                            break;
                        case 39:
                            break;
                    }

                    ret.TP_Indx = TP_Indx;
                    ret.TP_PID = TP_PID;
                    ret.TP_DCS = TP_DCS;
                    ret.TP_VP = TP_VP;
                    // S_Reference keeps its empty default when the control hands back null.
                    if (S_Reference != null)
                        ret.S_Reference = S_Reference;

                    ret.SMS_Type = SMSType;
                    ret.Tel_Number = Tel_Number;
                    ret.SMS_Center = SmsCenter;
                    // Hyphens in the timestamp become spaces; ReadAllSms later sorts on this text.
                    ret.Time_stamp = TimeStamp.Replace("-", " ").Trim();
                    ret.S_Discharge = SmsDes;
                    ret.Part_NO = Part_NO;
                    ret.All_Part = All_Part;
                    ret.SMS_Text = SmsText;
                    ret.Res = res;
                    ret.messageNumber = messageNumber;
                    ret.TP_ST = TP_ST;
                    // Copied through from the argument unchanged.
                    ret.GsmNumber = GsmNumber;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
            return ret;
        }

        /// <summary>
        /// Reads one message from the control's offline store rather than SIM memory. It checks the
        /// offline total first, and a total of zero or a cancel returns an empty SmsDetails before
        /// Show_Oflline_SMS is called.
        /// </summary>
        public SmsDetails ReadSmsOffLine(int messageNumber, CancellationToken token)
        {
            var ret = new SmsDetails();
            if (token.IsCancellationRequested)
                return ret;
            try
            {
                string SmsCenter = "", SMSType = "", Tel_Number = "", TimeStamp = "", SmsDes = "", SmsText = "";
                string TP_PID = "", TP_DCS = "", TP_VP = "", TP_ST = "", S_Reference = "";
                int TP_Indx = -1;
                // The offline call returns part numbers as integers; they are turned into strings
                // below to fill the same SmsDetails fields ReadSms uses.
                int ALLPart = 0, PartNO = 0;
                int TotalOflinSms = _SMS_BAN.Total_Oflline_SMS_NO();
                if (token.IsCancellationRequested || TotalOflinSms == 0)
                    return ret;
                bool res = _SMS_BAN.Show_Oflline_SMS(messageNumber, ref SmsCenter, ref SMSType,
                                   ref Tel_Number, ref TimeStamp, ref SmsDes, ref TP_PID,
                                   ref TP_DCS, ref TP_VP, ref TP_ST, ref S_Reference, ref ALLPart, ref PartNO, ref SmsText);
                if (!res)
                    return ret;
                // Same status mapping as ReadSms: 0–2 unchanged, 20–25 to 3–8, 40–49 to 9–18,
                // everything else -1.
                int.TryParse(TP_ST, out int deliveryStatus);
                switch (deliveryStatus)
                {
                    case 0:
                        TP_Indx = 0;
                        break;
                    case 1:
                        TP_Indx = 1;
                        break;
                    case 2:
                        TP_Indx = 2;
                        break;
                    case 20:
                        TP_Indx = 3;
                        break;
                    case 21:
                        TP_Indx = 4;
                        break;
                    case 22:
                        TP_Indx = 5;
                        break;
                    case 23:
                        TP_Indx = 6;

                        break;
                    case 24:
                        TP_Indx = 7;
                        break;
                    case 25:
                        TP_Indx = 8;
                        break;
                    case 40:
                        TP_Indx = 9;
                        break;
                    case 41:
                        TP_Indx = 10;
                        break;
                    case 42:
                        TP_Indx = 11;
                        break;
                    case 43:
                        TP_Indx = 12;
                        break;
                    case 44:
                        TP_Indx = 13;
                        break;
                    case 45:
                        TP_Indx = 14;
                        break;
                    case 46:
                        TP_Indx = 15;
                        break;
                    case 47:
                        TP_Indx = 16;
                        break;
                    case 48:
                        TP_Indx = 17;
                        break;
                    case 49:
                        TP_Indx = 18;
                        break;
                    case 26:
                        break;
                    case 27:
                        break;
                    case 28:
                        break;
                    case 29:
                        break;
                    case 30:
                        break;
                    case 31:
                        break;
                    case 32:
                        break;
                    case 33:
                        break;
                    case 34:
                        break;
                    case 35:
                        break;
                    case 36:
                        break;
                    case 37:
                        break;
                    case 38:
                        break;
                    case 39:
                        break;
                }

                ret.TP_Indx = TP_Indx;
                ret.TP_PID = TP_PID;
                ret.TP_DCS = TP_DCS;
                ret.TP_VP = TP_VP;
                ret.S_Reference = S_Reference;

                ret.SMS_Type = SMSType;
                ret.Tel_Number = Tel_Number;
                ret.SMS_Center = SmsCenter;
                // Unlike ReadSms, the timestamp is stored exactly as returned, with hyphens kept.
                ret.Time_stamp = TimeStamp;
                ret.S_Discharge = SmsDes;
                ret.Part_NO = PartNO.ToString();
                ret.All_Part = ALLPart.ToString();
                ret.SMS_Text = SmsText;
                // Res holds the boolean result as text, so a successful read stores "True".
                ret.Res = res.ToString();
                ret.messageNumber = messageNumber;
                ret.TP_ST = TP_ST;
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
            return ret;
        }
        /// <summary>
        /// Fetches the pending event from the control and builds a readable line for it. gsmMessage
        /// receives that line and messageText the raw extra text; both keep their incoming values
        /// if the control throws.
        /// </summary>
        public void GsmEvent(ref string messageText, ref string gsmMessage)
        {
            try
            {
                string GSM_Message_Type = "";
                int ID = _SMS_BAN.Get_GSM_Message(ref GSM_Message_Type);
                string MessageShow = "";
                // IDs 0–13 start their text with a newline, while 14–18 and unknown IDs do not. ID
                // 11 fetches the calling number separately and adds the local time, 15 and 16
                // produce the same text, and an unknown ID shows its code and the raw text.
                if (ID == 0)
                    MessageShow += "\nModem Ready Now";
                else if (ID == 1)
                    MessageShow += "\nModem Power Off Now";
                else if (ID == 2)
                    MessageShow += "\nModem Startup Now";
                else if (ID == 3)
                    MessageShow += "\nOK Dial Number";
                else if (ID == 4)
                    MessageShow += "\nNO DIAL TONE";
                else if (ID == 5)
                    MessageShow += "\nNumber is Busy Now";
                else if (ID == 6)
                    MessageShow += "\nNumber NO CARRIER";
                else if (ID == 7)
                    MessageShow += "\nNumber NO ANSWER";
                else if (ID == 8)
                    MessageShow += "\nNew SMS Recieve:" + GSM_Message_Type;
                else if (ID == 9)
                    MessageShow += "\nRing:" + GSM_Message_Type;
                else if (ID == 10)
                    MessageShow += "\nSMS_BAN is Connect:" + GSM_Message_Type;
                else if (ID == 11)
                    MessageShow += "\nTelNumber:" + _SMS_BAN.CallIn_Number() + " Date:" + DateTime.Now;
                else if (ID == 12)
                    MessageShow += "\nModem Power ON Now";
                else if (ID == 13)
                    MessageShow += "\nNew SMS Saved. Total Saved SMS is " + GSM_Message_Type;
                else if (ID == 14)
                    MessageShow = MessageShow + "Sent 1 Part SMS Reference:" + GSM_Message_Type;
                else if (ID == 15)
                    MessageShow = MessageShow + "Failed to send sms" + GSM_Message_Type;
                else if (ID == 16)
                    MessageShow = MessageShow + "Failed to send sms" + GSM_Message_Type;
                else if (ID == 17)
                    MessageShow = MessageShow + "Send 1 Part SMS Successful" + GSM_Message_Type;
                else if (ID == 18)
                    MessageShow = MessageShow + "Send All Part SMS Successful" + GSM_Message_Type;
                else
                    MessageShow = MessageShow + "Message Code:" + ID + " Message:" + GSM_Message_Type;


                gsmMessage = MessageShow;
                messageText = GSM_Message_Type;
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
        }
        /// <summary>
        /// Switches the control to character mode 1 first; if that fails, nothing is sent and
        /// result stays empty. Otherwise the code goes out once in the same CUSD command form
        /// GetCreditAsync uses. True means the command was sent, not that a useful reply came back;
        /// result carries whatever was returned, possibly null.
        /// </summary>
        public bool SendUssdCode(string ussdCode, ref string result)
        {
            result = "";
            try
            {
                bool Mode = _SMS_BAN.SMS_Char_Mode(1);
                if (!Mode)
                    return false;
                var cmd = $"AT + CUSD = 1,\"{ussdCode}\",15";
                int Response_Len = 0;
                result = _SMS_BAN.GSM_Send_AT(cmd, ref Response_Len);
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
            return false;
        }
        /// <summary>
        /// Requests the SIM's own number by USSD up to ten times in a row with no pause, and
        /// returns the 11 characters starting at the first "09" in a reply. It returns an empty
        /// string in three cases: a failed mode switch, ten replies without "09", or fewer than 11
        /// characters from that point, which throws and is caught.
        /// </summary>
        public string GetSimNumber()
        {
            try
            {
                bool Mode = _SMS_BAN.SMS_Char_Mode(1);
                if (!Mode)
                    return "";
                var cmd = "AT" + " + CUSD = 1,\"*733*2#\",15";
                int Response_Len = 0;
                int repeter = 10;
                for (int i = 0; i < repeter; i++)
                {
                    string AtRes = _SMS_BAN.GSM_Send_AT(cmd, ref Response_Len);
                    if (AtRes != null && AtRes.Length > 0 && AtRes.Contains("09"))
                    {
                        return AtRes.Substring(AtRes.IndexOf("09"), 11);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
            return "";
        }
        /// <summary>
        /// Sends one message and returns true when S_SMS3 gives back non-empty text; null or empty
        /// text, or an exception, gives false. On success, smsRefrences is set from ValidationP,
        /// which is 0 here, so it receives "0".
        /// </summary>
        public bool SendSms3(string MobNumber, string message, bool request_Delivery_Report, short
            delayBetweenParts, short retrySend, ref string smsRefrences)
        {
            try
            {
                bool RequestStatus = request_Delivery_Report;
                short TransferBetweenMessage = delayBetweenParts;
                short RetryCount = retrySend;
                short ValidationP = 0;
                short MessageType = 7;
                // Leading zeros are dropped and +98 is added, so 0123 becomes +98123.
                string SMSCenterAdress = "+98" + MobNumber.TrimStart('0');
                string Sender = "+9891100500";
                string result = _SMS_BAN.S_SMS3(SMSCenterAdress, message, RequestStatus, TransferBetweenMessage, RetryCount, MessageType, ValidationP, Sender);
                if (result == null || result.Length <= 0)
                    return false;
                smsRefrences = ValidationP.ToString();
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
            return false;
        }
        /// <summary>
        /// Passes the flag to the control and returns true unless the call throws; the control's
        /// own result is not read.
        /// </summary>
        public bool Offline_SMS_Active(bool state)
        {
            try
            {
                _SMS_BAN.Offline_SMS_Active(state);
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
            return false;
        }
        /// <summary>
        /// True only when the control reports the offline store was cleared; an exception is logged
        /// and gives false.
        /// </summary>
        public bool DeleteSmsOffline()
        {
            try
            {
                if (_SMS_BAN.Clear_Oflline_SMS_NO())
                    return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
            return false;
        }

        /// <summary>
        /// Sends queued messages for one SIM until the daily quota, an empty queue or a failed send
        /// stops it. Credit of 2000 or less stops the run before anything is sent. Each pass takes
        /// the next queued message for this SIM and sends it. It then stores a sent record,
        /// refreshes credit, and writes the reference and sent-record id back to the queue row.
        /// </summary>
        public async Task SendByDeviceAsync(SimInfo sim, CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested)
                    return;
                if (sim.Credit <= 2000)
                {
                    _ = _ucStatus?.WriteMessageAsync("Credit of " + sim.SimNumber + " is not enough", false, "", 1);
                    return;
                }
                // Counts what this SIM already sent today, so the quota below covers the whole day
                // and not only this run.
                int todaySentCount = await SmsSent.CountSentTodayMessagesAsync(sim.SimNumber, token);
                if (token.IsCancellationRequested) return;
                _ = _ucStatus?.WriteMessageAsync($"Sent sms count: {todaySentCount}", false, "", 1);

                int countSentSms = 0;
                // The loop bound is the quota left for today. With a daily maximum of 100 and 40
                // already sent, it runs at most 60 times; once today's count reaches the maximum,
                // it does not run at all.
                for (int sentMessageCount = 0; sentMessageCount < (sim.MaxCountDailySendSms - todaySentCount); sentMessageCount++)
                {
                    if (token.IsCancellationRequested)
                        return;
                    SmsOutBank smsOutBox = await SmsOutBank.NextMessageGsmAsync(sim.SimNumber);
                    if (token.IsCancellationRequested)
                        return;
                    if (smsOutBox == null)
                    {
                        _ = _ucStatus?.WriteMessageAsync("There is not any sms for send by " + sim.SimNumber, true, "", 1);
                        // An empty queue ends the whole run, not just this pass.
                        return;
                    }
                    string smsRefrence = null;
                    _ = _ucStatus?.WriteMessageAsync("Sending sms to:  " + smsOutBox.Number, false, "", 1);
                    if (token.IsCancellationRequested) return;
                    bool SmsResult = SendSms3(smsOutBox.Number, smsOutBox.Message, true, 3000, 1, ref smsRefrence);
                    if (token.IsCancellationRequested) return;
                    _ = _ucStatus?.WriteMessageAsync($"Sent sms count: {++countSentSms}  - sms result: {SmsResult}", false, "", 1);
                    if (!SmsResult)
                    {
                        _ = _ucStatus?.WriteMessageAsync("Can not send sms to " + smsOutBox.Number, true, "", 1);
                        // A failed send ends the run before anything is written for that message.
                        return;
                    }
                    // Splits the reference text on spaces and punctuation and takes the digits of
                    // the first piece whose digits parse above zero; for example, "ref: 4521 ok"
                    // gives 4521. With no such piece the text is left unchanged, so the "0" from
                    // SendSms3 stays "0" and is reduced to digits below.
                    foreach (var item in Text.SplitString(smsRefrence, " /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:"))
                    {
                        if (Utilities.ParseToDecimal(Text.RemoveNoNumbers(item, "")) > 0)
                        {
                            smsRefrence = Text.RemoveNoNumbers(item, "");
                            break;
                        }
                    }
                    if (token.IsCancellationRequested) return;
                    smsRefrence = Utilities.KeepCharacters(smsRefrence, "0123456789");
                    // Both time fields receive the same local time.
                    SmsSentBox smssentbox = new SmsSentBox(smsOutBox.Message, smsOutBox.Number, smsRefrence, DateTime.Now, DateTime.Now, sim.SimNumber);
                    int smsSentId = smssentbox.SaveNew();
                    // A failed save of the sent record is reported but does not stop the run; the
                    // queue row then receives that non-positive id below.
                    if (smsSentId <= 0)
                        _ = _ucStatus?.WriteMessageAsync("Can not save sms in smsSent table", true, "", 1);
                    else
                        _ = _ucStatus?.WriteMessageAsync("Sms is saved in smsSent Table", true, "", 1);
                    if (token.IsCancellationRequested)
                        return;
                    // Refreshes credit after every send, which also updates the account row; the
                    // new credit is not checked against the 2000 limit again within this run.
                    await UpdateCreditAsync(sim, token);
                    smsOutBox.RefrencedId = int.Parse(smsRefrence);
                    smsOutBox.SentBoxId = smsSentId;
                    if (await smsOutBox.SaveAsync())
                        _ = _ucStatus?.WriteMessageAsync("sms is saved in smsoutBux table", false, "", 1);
                    else
                        _ = _ucStatus?.WriteMessageAsync("Can not save sms in smsoutBux table", true, "", 1);
                    // Cleared so the next message starts with no reference.
                    smsRefrence = null;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
        }
        /// <summary>
        /// Sends one message. On success it writes the SIM number, the local send time and a
        /// digits-only reference onto the message, with an empty reference becoming "0". Nothing is
        /// saved here, so the caller persists the message. False covers a cancel, a null message,
        /// credit of 2000 or less, a failed send or an exception.
        /// </summary>
        public bool SendByDevice(SimInfo sim, ClsMessages message, CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested)
                    return false;
                if (message == null)
                    return false;
                if (sim.Credit <= 2000)
                {
                    _ = _ucStatus?.WriteMessageAsync("Credit of " + sim.SimNumber + " is not enough", false, "", 1);
                    return false;
                }
                string smsRefrence = null;
                _ = _ucStatus?.WriteMessageAsync("Sending sms to:  " + message.Number, false, "", 1);
                bool SmsResult = SendSms3(message.Number, message.Message, true, 3000, 1, ref smsRefrence);
                if (SmsResult)
                {
                    message.SenderNumber = sim.SimNumber;
                    message.SentTime = DateTime.Now;
                    _ = _ucStatus?.WriteMessageAsync($"sms Sent by {sim.SimNumber} to {message.Number}  - sms result: {SmsResult}", false, "", 1);
                    smsRefrence = Utilities.KeepCharacters(smsRefrence, "0123456789");
                    if (smsRefrence == "")
                        smsRefrence = "0";
                    message.RefrenceNumber = smsRefrence;
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
            return false;
        }
        /// <summary>
        /// Same as the ClsMessages overload, but for a queue row. On success it sets SenderNumber
        /// and the numeric RefrencedId, treating an empty reference as 0, and leaves saving to the
        /// caller.
        /// </summary>
        public bool SendByDevice(SimInfo sim, SmsOutBank smsOutBox, CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested)
                    return false;
                if (smsOutBox == null)
                    return false;
                if (sim.Credit <= 2000)
                {
                    _ = _ucStatus?.WriteMessageAsync("Credit of " + sim.SimNumber + " is not enough", false, "", 1);
                    return false;
                }
                string smsRefrence = null;
                _ = _ucStatus?.WriteMessageAsync("Sending sms to:  " + smsOutBox.Number, false, "", 1);
                if (token.IsCancellationRequested) return false;
                bool SmsResult = SendSms3(smsOutBox.Number, smsOutBox.Message, true, 3000, 1, ref smsRefrence);
                if (SmsResult)
                {
                    smsOutBox.SenderNumber = sim.SimNumber;
                    _ = _ucStatus?.WriteMessageAsync($"sms Sent by {sim.SimNumber} to {smsOutBox.Number}  - sms result: {SmsResult}", false, "", 1);
                    smsRefrence = Utilities.KeepCharacters(smsRefrence, "0123456789");
                    if (smsRefrence == "")
                        smsRefrence = "0";
                    smsOutBox.RefrencedId = int.Parse(smsRefrence);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
            return false;
        }
        /// <summary>
        /// Reads credit for the SIM's operator. A result of 0 or more is stored in sim.Credit,
        /// pushed to the account table and returned. A negative result or an exception sets the
        /// label to Unknown and returns -1. A cancel after the query returns -1 with the label
        /// still showing the pending text. In both failure cases sim.Credit keeps its old value.
        /// </summary>
        public async Task<decimal> UpdateCreditAsync(SimInfo sim, CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested)
                    return -1;
                _ = _ucStatus?.SetLableCreaditAsync("Credit is...");
                decimal credit = await GetCreditAsync(sim.SimOperator, token);
                if (token.IsCancellationRequested)
                    return -1;
                if (credit >= 0)
                {
                    // Zero counts as a valid credit and is stored; the send methods then refuse to
                    // send because it is not above 2000.
                    sim.Credit = credit;
                    await UpdateCreditSmsNetAccountAsync(sim, token);
                    _ = _ucStatus?.SetLableCreaditAsync($"Credit is: {sim.Credit} rials");
                    return credit;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
            _ = _ucStatus?.SetLableCreaditAsync("Credit is: Unknown");
            return -1;
        }
        /// <summary>
        /// Loads the account row keyed by the SIM number, overwrites its credit, update time,
        /// sender, type, status, title and description, then saves it. A cancel or an empty SIM
        /// number returns false before any lookup, and an exception from the lookup or the save is
        /// logged and gives false.
        /// </summary>
        public async Task<bool> UpdateCreditSmsNetAccountAsync(SimInfo sim, CancellationToken token)
        {
            if (token.IsCancellationRequested)
                return false;
            if (string.IsNullOrEmpty(sim.SimNumber))
                return false;
            try
            {
                SMSNet_Account smsNetAccount = await SMSNet_Account.GetAsync(sim.SimNumber);
                smsNetAccount.GsmCrecit = sim.Credit;
                smsNetAccount.GsmUpdate = DateTime.Now;
                smsNetAccount.SenderNumber = sim.SimNumber;
                smsNetAccount.Type = EnSmsSenderType.SmsBan;
                smsNetAccount.St = 1;
                // Combines the operator enum name and the SIM number, in the form
                // Gsm_<operator>_<number>.
                smsNetAccount.Title = $"Gsm_{sim.SimOperator}_{sim.SimNumber}";
                smsNetAccount.Description = "added by gsmProgram";
                await smsNetAccount.SaveAsync();
                _ = _ucStatus?.WriteMessageAsync("Simcard " + sim.SimNumber + " aded to SmsNetAccount Table", false, "", 1);
                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, string.Empty);
            }
            return false;
        }
        /// <summary>
        /// Reads every slot from 1 to the total memory size and deletes each slot after reading it,
        /// so the modem memory ends up empty even for messages that fail to read. Empty texts are
        /// dropped. A cancellation stops the loop before the slot just read is deleted, and the
        /// slots after it are left as they are.
        /// </summary>
        public List<SmsDetails> ReadAllSms(string gsmNumber, CancellationToken token)
        {
            var ret = new List<SmsDetails>();
            try
            {
                int nFree = 0, nTotal = 0;
                ReadSmsCountInMemory();
                if (ReadMemorySpace(ref nFree, ref nTotal))
                {
                    // Slots run from 1 up to and including the total capacity, so every slot is
                    // visited whether or not it holds a message.
                    for (int i = 1; i <= nTotal; i++)
                    {
                        try
                        {
                            var smsDetail = ReadSms(i, gsmNumber, token);
                            if (token.IsCancellationRequested)
                                break;
                            if (smsDetail != null && !string.IsNullOrEmpty(smsDetail.SMS_Text))
                                ret.Add(smsDetail);
                            // Deletion runs even when the read produced nothing, and an exception
                            // from either call is swallowed so the next slot is still tried.
                            DeleteSms(i, SmsStateEnum.SelectedSms);
                        }
                        catch (Exception)
                        {
                        }
                    }
                    // Groups the parts of each message by sender, then reference, then part
                    // number, then timestamp. These are strings and compare as text, so part "10"
                    // sorts before "2".
                    return ret.OrderBy(p => p.Tel_Number).ThenBy(p => p.S_Reference).ThenBy(p => p.Part_NO).ThenBy(p => p.Time_stamp).ToList();
                }
            }
            catch (Exception)
            {
            }
            return ret;
        }
        /// <summary>
        /// Returns the control's free and total slot counts through ref; false, from the control or
        /// from an exception, makes ReadAllSms read nothing.
        /// </summary>
        public bool ReadMemorySpace(ref int freeSpace, ref int totalSpace)
        {
            try
            {
                return _SMS_BAN.Get_SMS_Space(ref freeSpace, ref totalSpace);
            }
            catch (Exception)
            {
                return false;
            }
        }
        public int ReadSmsCountInMemory()
        {
            try
            {
                return _SMS_BAN.Get_SMS_NO();
            }
            catch (Exception)
            {
                return -1;
            }
        }
        /// <summary>
        /// smsType is passed as its integer value; ReadAllSms uses SelectedSms to delete a single
        /// slot by index.
        /// </summary>
        public bool DeleteSms(int smsIndex, SmsStateEnum smsType)
        {
            try
            {
                return _SMS_BAN.SMS_Delete(smsIndex, (int)smsType);
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Checks the link and then the radio. If either fails, it runs a reset and still returns
        /// false, so the caller must call again to learn whether the reset worked. Only a non-empty
        /// SMS centre number returns true. Exceptions are shown in a message box rather than
        /// logged.
        /// </summary>
        public async Task<bool> CheckGsmAsync(CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested)
                    return false;
                if (!_SMS_BAN.GSM_Test_Connect())
                {
                    _ucStatus?.WriteMessageAsync("gsm was not connect", false, "", 1);
                    await ResetGsmAsync(token);
                    return false;
                }
                if (token.IsCancellationRequested)
                    return false;
                // A non-empty centre number is the same "radio on" test CheckGsmIsOnAsync uses.
                string smsCenterNumber = _SMS_BAN.R_SMS_Center();
                if (string.IsNullOrEmpty(smsCenterNumber))
                {
                    _ucStatus?.WriteMessageAsync("device is connect but gsm is off", false, "", 1);
                    if (token.IsCancellationRequested)
                        return false;
                    await ResetGsmAsync(token);
                    return false;
                }
                _ucStatus?.WriteMessageAsync("R_SMS_Center is " + smsCenterNumber + " in MsSmsBan_OnGSMEvent", false, "", 1);
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return false;
        }
        /// <summary>
        /// Tries GSM_ON up to three times and returns on the first success. It waits 10 seconds
        /// after each failure, including the third, so the worst case is about 30 seconds. Success
        /// is not reported back; CheckGsmAsync or CheckGsmIsOnAsync must confirm the radio is up.
        /// </summary>
        public async Task ResetGsmAsync(CancellationToken token)
        {
            try
            {
                for (int i = 0; i < 3; i++)
                {
                    if (token.IsCancellationRequested)
                        return;
                    if (_SMS_BAN.GSM_ON())
                        return;
                    await Task.Delay(10000, token);
                }
            }
            catch (TaskCanceledException)
            {
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
    }

}
