/*
 * Runs a card sale on a POS terminal and turns the outcome into a PosResult. Modems and
 * in-progress flags live in static dictionaries keyed by the current Name, which ComPortName, Ip
 * and Init set, so instances using the same port or address share one modem and one flag.
 * SyncSaleTransaction parses the amount and calls SaleTransaction, which refuses with status 6
 * while the flag is set. Magic devices go through the magic SendTransSynch call and
 * ConvertMagicResponse; other devices run a Transaction over the resolved modem. The Modem getter
 * rebuilds a modem whose connection has gone null by re-running the matching setter.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO.Ports;
using System.Reflection;
using PacketParser.Entities;
using PacketParser.PosToPc.Belrotor.Classes;
using PacketParser.PosToPc.Belrotor.Classes.EventArguments;
using PacketParser.PosToPc.Belrotor.Interface;

namespace PacketParser.PosToPc.Belrotor.Classes
{
    public class PcPosBelrotor
    {
        internal static readonly string URL;

        /// <summary>
        /// Keyed by port name or IP and shared by every instance. The setters remove an existing
        /// key before adding, so a key is replaced rather than duplicated.
        /// </summary>
        private static Dictionary<string, IModem> modems;
        /// <summary>
        /// Per-Name sale-in-progress flags; a missing key reads as false in IsInProgress.
        /// </summary>
        private static Dictionary<string, bool> progresses;
        private static MagicBusiness magic;
        /// <summary>
        /// Holds the Transaction of the sale being run. SaleTransaction pushes it before Start and
        /// pops it afterwards.
        /// </summary>
        private readonly Stack<object> activity = new Stack<object>();
        private string amount;
        private string comportName;
        private IModem modem;
        private EnBelrotorPcPosConnectionType connectionType;
        /// <summary>
        /// The 180 s floor applied to responseTimeOut before a network modem is built. The serial
        /// floor below does the same for serial modems.
        /// </summary>
        private readonly TimeSpan minimumLanTimeout = TimeSpan.FromSeconds(180);
        private readonly TimeSpan minimumSerialTimeout = TimeSpan.FromSeconds(180);
        private string ip;
        private string Opt2;
        private string Opt4;
        private string Opt5;
        private string Opt8;
        private int port;
        /// <summary>
        /// Only element 0 is read. It holds the modem timeout in milliseconds, which is at least
        /// 180000 once either setter has run.
        /// </summary>
        private int[] responseTimeOut;
        private string serialNo;
        public event EventHandler<PosResult> OnSaleResult;

        public PcPosBelrotor(EnBelrotorDeviceType deviceType)
        {
            try
            {
                DeviceType = deviceType;
                // The assembly version string becomes Field8, which SaleTransaction passes to the
                // Transaction constructor.
                Opt8 = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                // The static dictionaries are created by the first constructor call and then shared
                // by all instances.
                if (modems == null) modems = new Dictionary<string, IModem>();
                if (progresses == null) progresses = new Dictionary<string, bool>();
            }

            catch (Exception ex)
            {
                // Constructor failures are logged and not rethrown.
                Entities.WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        public virtual string Amount
        {
            // Trailing NUL characters are stripped, so 1000 followed by two NULs reads as 1000. A
            // null backing value throws here.
            get { return amount.TrimEnd(new[] { '\0' }); }
            set { amount = value; }
        }

        public virtual string ComPortName
        {
            get { return comportName; }
            set
            {
                try
                {
                    // Name switches to this port first, so every dictionary lookup below and in
                    // Modem uses this key.
                    Name = value;

                    // If this port is already bound to the current serial modem, only the stored
                    // name changes and no modem is rebuilt.
                    if (modem != null && modem is SerialModem &&
                        ((SerialModem) modem).Connection.PortName == value)
                    {
                        comportName = value;
                        return;
                    }

                    comportName = value;
                    // Raises a missing or smaller timeout to the 180 s floor: 60000 becomes
                    // 180000, while 240000 is kept.
                    if (responseTimeOut == null || responseTimeOut[0] < minimumSerialTimeout.TotalMilliseconds)
                    {
                        responseTimeOut = new[] {(int) minimumSerialTimeout.TotalMilliseconds};
                    }

                    var value1 = 0;
                    responseTimeOut[0] = Math.Max(responseTimeOut[0], 0);
                    // The device type passed to the serial modem is cast from 0, not taken from
                    // DeviceType.
                    var newModem = new SerialModem((EnBelrotorDeviceType) value1, value, responseTimeOut[0]);

                    // Init may register its own modem under this key when none resolves. The
                    // remove-and-add below replaces it with newModem.
                    Init(value, 0);

                    if (modems.ContainsKey(value))
                    {
                        modems.Remove(value);
                    }

                    modems.Add(value, newModem);
                    // A freshly registered modem starts with no sale in progress.
                    ChangeProgressState(false);
                }

                catch (Exception ex)
                {
                    Entities.WebErrorLog.Instance.StartLog(ex, "");
                }
            }
        }

        public virtual EnBelrotorPcPosConnectionType ConnectionType
        {
            get { return connectionType; }
            set
            {
                connectionType = value;
            }
        }

        public virtual EnBelrotorDeviceType DeviceType { get; set; }

        private string Field2
        {
            get { return Opt2; }
            // Null is stored as an empty string.
            set { Opt2 = !String.IsNullOrEmpty(value) ? value : String.Empty; }
        }

        private string Field4
        {
            get { return Opt4; }
            set { Opt4 = value; }
        }

        private string Field5
        {
            get { return Opt5; }
            set { Opt5 = value; }
        }

        private string Field8
        {
            get { return Opt8; }
            set { Opt8 = value; }
        }

        public virtual string Ip
        {
            get { return ip; }
            set
            {
                try
                {
                    Name = value;

                    // Modem resolves through the dictionary and refreshes the modem field that the
                    // type test reads. An existing network modem for this key keeps its entry.
                    if (Modem != null && modem is NetworkModem)
                    {
                        ip = value;
                        return;
                    }

                    ip = value;
                    if (responseTimeOut == null || responseTimeOut[0] < minimumLanTimeout.TotalMilliseconds)
                    {
                        responseTimeOut = new[] {(int) minimumLanTimeout.TotalMilliseconds};
                    }

                    var value1 = 0;
                    responseTimeOut[0] = Math.Max(responseTimeOut[0], 0);
                    // The network modem always targets port 8888, using the timeout set above.
                    var newModem = new NetworkModem((EnBelrotorDeviceType) value1, value, 8888, responseTimeOut[0]);

                    if (modems.ContainsKey(value))
                    {
                        modems.Remove(value);
                    }

                    modems.Add(value, newModem);
                    ChangeProgressState(false);
                }

                catch (Exception ex)
                {
                    Entities.WebErrorLog.Instance.StartLog(ex, "");
                }
            }
        }

        private bool IsInProgress
        {
            get
            {
                bool progress;
                progresses.TryGetValue(Name, out progress);

                return progress;
            }
        }

        public virtual MagicData MagicData { get; set; }

        private IModem Modem
        {
            get
            {
                try
                {
                    // Resolves the modem for Name and writes it into the modem field as a side
                    // effect; ComPortName and HandleSerialPort read that field.
                    if (string.IsNullOrEmpty(Name)) return null;

                    if (!modems.TryGetValue(Name, out modem)) return null;

                    // The casts below rely on MediaType matching the concrete modem class.
                    if (modem.MediaType == EnBelrotorPcPosConnectionType.Serial)
                    {
                        if (((SerialModem) modem).Connection != null)
                            return modem;
                        // A serial modem whose Connection is null is dropped. It is rebuilt by
                        // re-assigning ComPortName with the remembered port, then looked up again.
                        modems.Remove(Name);
                        modem = null;
                        if (!string.IsNullOrEmpty(comportName))
                        {
                            ComPortName = comportName;
                            modems.TryGetValue(Name, out modem);
                            if (modem != null)
                                return modem;
                        }

                        return null;
                    }
                    else
                    {
                        // Mirrors the serial path, rebuilding through the Ip setter instead.
                        if (((NetworkModem) modem).Connection != null) return modem;
                        modems.Remove(Name);
                        modem = null;
                        if (!string.IsNullOrEmpty(ip))
                        {
                            Ip = ip;
                            modems.TryGetValue(Name, out modem);
                            if (modem != null) return modem;
                        }
                    }
                }

                catch (Exception ex)
                {
                    // Errors are logged and the caller gets null.
                    Entities.WebErrorLog.Instance.StartLog(ex, "");
                }

                return null;
            }
        }

        private string Name { get; set; }

        public virtual int Port
        {
            get { return port; }
            set { port = value; }
        }

        private void ChangeProgressState(bool value)
        {
            try
            {
                bool progress;
                // Adds the flag on first use of a Name and overwrites it afterwards. A null Name
                // makes the dictionary throw, which is logged.
                if (!progresses.TryGetValue(Name, out progress))
                {
                    progresses.Add(Name, value);
                }
                else
                {
                    progresses[Name] = value;
                }
            }

            catch (Exception ex)
            {
                Entities.WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// Maps the magic call's integer result and returned fields into a PosResult.
        /// PcPosStatusCode is 4 for a terminal reply, 3 for PosRes 06 on a positive result, 5 for
        /// the listed negative errors, and 7 for a rejected or unlisted outcome. ResponseCode is a
        /// three-digit code from the tables below, or empty when no entry matches. On any exception
        /// it logs and returns an empty PosResult, never null.
        /// </summary>
        private PosResult ConvertMagicResponse(int magicResponse, PCPOSEventArg magicResult)
        {
            var result = new PosResult();

            try
            {
                var convertedResult = new PosResult();

                if (magicResponse == 0)
                {

                    // Result 0 with PosRes 00 (or 0) means the terminal accepted. SwitchRes then
                    // chooses between 00 and a mapped code: SwitchRes 51 gives 490, and an
                    // unlisted value gives an empty code.
                    if (magicResult.PosRes == "00" || magicResult.PosRes == "0")
                    {
                        convertedResult.PcPosStatusCode = 4;
                        if (magicResult.SwitchRes == "00" || magicResult.SwitchRes == "0")
                        {
                            convertedResult.ResponseCode = "00";
                        }
                        else
                        {
                            convertedResult.ResponseCode = magicResult.SwitchRes switch
                            {
                                "02" => "475",
                                "03" => "476",
                                "06" => "477",
                                "12" => "478",
                                "13" => "479",
                                "14" => "480",
                                "15" => "481",
                                "16" => "482",
                                "19" => "483",
                                "25" => "484",
                                "30" => "485",
                                "33" => "486",
                                "34" => "487",
                                "41" => "488",
                                "43" => "489",
                                "51" => "490",
                                "55" => "491",
                                "56" => "492",
                                "57" => "493",
                                "61" => "494",
                                "62" => "495",
                                "65" => "496",
                                "66" => "497",
                                "75" => "498",
                                "77" => "499",
                                "78" => "500",
                                "79" => "501",
                                "80" => "502",
                                "81" => "503",
                                "83" => "504",
                                "84" => "505",
                                "85" => "506",
                                "86" => "507",
                                "87" => "508",
                                "88" => "509",
                                "89" => "510",
                                "90" => "511",
                                "91" => "512",
                                "92" => "513",
                                "93" => "514",
                                "94" => "515",
                                "96" => "516",
                                _ => ""
                            };
                        }
                    }
                    else
                    {
                        // Result 0 but PosRes other than 00 gives status 7 with the PosRes table;
                        // for example, 03 gives 463.
                        convertedResult.PcPosStatusCode = 7;
                        convertedResult.ResponseCode = magicResult.PosRes switch
                        {
                            "01" => "461",
                            "02" => "462",
                            "03" => "463",
                            "04" => "464",
                            "05" => "465",
                            "06" => "466",
                            "07" => "467",
                            "08" => "468",
                            "09" => "469",
                            "10" => "470",
                            "11" => "471",
                            "98" => "472",
                            "99" => "473",
                            _ => ""
                        };
                    }
                }
                else if (magicResponse >= 0)
                {
                    // Only positive results reach here, since 0 is handled above. Status is 4 with
                    // the same PosRes table, except that 06 changes the status to 3.
                    convertedResult.PcPosStatusCode = 4;
                    switch (magicResult.PosRes)
                    {
                        case "01":
                        {
                            convertedResult.ResponseCode = "461";
                            break;
                        }
                        case "02":
                        {
                            convertedResult.ResponseCode = "462";
                            break;
                        }
                        case "03":
                        {
                            convertedResult.ResponseCode = "463";
                            break;
                        }
                        case "04":
                        {
                            convertedResult.ResponseCode = "464";
                            break;
                        }
                        case "05":
                        {
                            convertedResult.ResponseCode = "465";
                            break;
                        }
                        case "06":
                        {
                            convertedResult.ResponseCode = "466";
                            convertedResult.PcPosStatusCode = 3;
                            break;
                        }
                        case "07":
                        {
                            convertedResult.ResponseCode = "467";
                            break;
                        }
                        case "08":
                        {
                            convertedResult.ResponseCode = "468";
                            break;
                        }
                        case "09":
                        {
                            convertedResult.ResponseCode = "469";
                            break;
                        }
                        case "10":
                        {
                            convertedResult.ResponseCode = "470";
                            break;
                        }
                        case "11":
                        {
                            convertedResult.ResponseCode = "471";
                            break;
                        }
                        case "98":
                        {
                            convertedResult.ResponseCode = "472";
                            break;
                        }
                        case "99":
                        {
                            convertedResult.ResponseCode = "473";
                            break;
                        }
                        default:
                        {
                            convertedResult.ResponseCode = "";
                            break;
                        }
                    }
                }
                else if (magicResponse <= -80 && magicResponse >= -86)
                {
                    // The code is 444 minus the result: -80 gives 524, -83 gives 527 and -86 gives
                    // 530.
                    convertedResult.PcPosStatusCode = 5;
                    switch (magicResponse)
                    {
                        case -86:
                        {
                            convertedResult.ResponseCode = "530";
                            break;
                        }
                        case -85:
                        {
                            convertedResult.ResponseCode = "529";
                            break;
                        }
                        case -84:
                        {
                            convertedResult.ResponseCode = "528";
                            break;
                        }
                        case -83:
                        {
                            convertedResult.ResponseCode = "527";
                            break;
                        }
                        case -82:
                        {
                            convertedResult.ResponseCode = "526";
                            break;
                        }
                        case -81:
                        {
                            convertedResult.ResponseCode = "525";
                            break;
                        }
                        case -80:
                        {
                            convertedResult.ResponseCode = "524";
                            break;
                        }
                    }
                }
                else if (magicResponse == -10 || magicResponse == -80)
                {
                    // Result -10 maps to 523 with status 5.
                    convertedResult.PcPosStatusCode = 5;
                    if (magicResponse == -80)
                    {
                        convertedResult.ResponseCode = "524";
                    }
                    else if (magicResponse == -10)
                    {
                        convertedResult.ResponseCode = "523";
                    }
                }
                else if (magicResponse == -3 || magicResponse == -4 || magicResponse == -5 ||
                         magicResponse == -6 || magicResponse == -7 || magicResponse == -8)
                {
                    // The code is 514 minus the result: -3 gives 517 and -8 gives 522.
                    convertedResult.PcPosStatusCode = 5;
                    switch (magicResponse)
                    {
                        case -8:
                        {
                            convertedResult.ResponseCode = "522";
                            break;
                        }
                        case -7:
                        {
                            convertedResult.ResponseCode = "521";
                            break;
                        }
                        case -6:
                        {
                            convertedResult.ResponseCode = "520";
                            break;
                        }
                        case -5:
                        {
                            convertedResult.ResponseCode = "519";
                            break;
                        }
                        case -4:
                        {
                            convertedResult.ResponseCode = "518";
                            break;
                        }
                        case -3:
                        {
                            convertedResult.ResponseCode = "517";
                            break;
                        }
                    }
                }
                else
                {
                    // Any other negative result, such as -1, -9 or -90, gets status 7 and the
                    // PosRes table.
                    convertedResult.PcPosStatusCode = 7;
                    convertedResult.ResponseCode = magicResult.PosRes switch
                    {
                        "01" => "461",
                        "02" => "462",
                        "03" => "463",
                        "04" => "464",
                        "05" => "465",
                        "06" => "466",
                        "07" => "467",
                        "08" => "468",
                        "09" => "469",
                        "10" => "470",
                        "11" => "471",
                        "98" => "472",
                        "99" => "473",
                        _ => ""
                    };
                }

                // These fields are copied whichever branch ran, so status and ResponseCode are the
                // only derived values.
                convertedResult.Amount = magicResult.Amount;
                convertedResult.CardNo = magicResult.CardNo;
                convertedResult.MerchantId = magicResult.MerchantNo;
                convertedResult.Rrn = magicResult.RefNo;
                convertedResult.TerminalId = magicResult.TerminalNo;
                convertedResult.OrderId = magicResult.RequestId;
                // A SwitchDate starting with 0000 means no switch date, so the PC's Persian date
                // and time are used instead. A SwitchDate shorter than four characters throws,
                // which yields the empty result.
                if (magicResult.SwitchDate.Substring(0, 4) != "0000")
                {
                    if (!magicResult.SwitchDate.Contains("/"))
                    {
                        // Eight compact digits are split 4/2/2 with slashes; a value that already
                        // contains a slash is kept as is.
                        convertedResult.TransactionDate = $"{magicResult.SwitchDate.Substring(0, 4)}/{magicResult.SwitchDate.Substring(4, 2)}/{magicResult.SwitchDate.Substring(6, 2)}";
                    }
                    else
                    {
                        convertedResult.TransactionDate = magicResult.SwitchDate;
                    }
                    if (!magicResult.SwitchTime.Contains(":"))
                    {
                        // Six compact digits are split 2/2/2 with colons, so 123456 becomes
                        // 12:34:56.
                        convertedResult.TransactionTime = $"{magicResult.SwitchTime.Substring(0, 2)}:{magicResult.SwitchTime.Substring(2, 2)}:{magicResult.SwitchTime.Substring(4, 2)}";
                    }
                    else
                    {
                        convertedResult.TransactionTime = magicResult.SwitchTime;
                    }
                }
                else
                {
                    convertedResult.TransactionDate = Utility.GetPersianPcDate();
                    convertedResult.TransactionTime = Utility.GetPersianPcTime();
                }
                convertedResult.TransactionNo = magicResult.TraceNo;

                result = convertedResult;
            }

            catch (Exception ex)
            {
                Entities.WebErrorLog.Instance.StartLog(ex, "");
            }

            return result;
        }

        /// <summary>
        /// When the resolved modem is a SerialPort, disposes its connection, drops its entry and
        /// clears the stored port. It then assigns an empty ComPortName, which runs the setter with
        /// an empty Name.
        /// </summary>
        private void HandleSerialPort()
        {
            try
            {
                if (Modem is System.IO.Ports.SerialPort)
                {
                    modems.TryGetValue(Name, out modem);
                    ((SerialModem) modem).Connection?.Dispose();
                    modems.Remove(Name);
                    modem = null;
                    string comPort;
                    comportName = comPort = string.Empty;
                    ComPortName = comPort;
                }
            }

            catch (Exception ex)
            {
                Entities.WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// Sets Name and registers a BlueBird serial modem with the given timeout, but only when
        /// none resolves for that port; an existing modem is left untouched.
        /// </summary>
        public void Init(string portName, int timeout)
        {
            try
            {
                Name = portName;

                if (Modem != null) return;

                var iModem = new SerialModem(EnBelrotorDeviceType.BlueBird, portName, timeout);

                modems.Add(portName, iModem);
                ChangeProgressState(false);
            }

            catch (Exception ex)
            {
                Entities.WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// Sends the sale through the synchronous magic call with a 150000 timeout, converts the
        /// result and clears the progress flag. OnSaleResult is queued through BeginInvoke, so
        /// handlers do not delay the return.
        /// </summary>
        private PosResult MagicSaleTransaction()
        {
            try
            {
                var magicEvenResult = new PCPOSEventArg();
                var persianCalendar = new PersianCalendar();
                // PadLeft keeps fixed widths: month 3 becomes 03, giving a yyyyMMdd Persian date
                // and an HHmmss local time.
                var year = persianCalendar.GetYear(DateTime.Now).ToString().PadLeft(4, '0');
                var month = persianCalendar.GetMonth(DateTime.Now).ToString().PadLeft(2, '0');
                var purchaseDate = year + month + persianCalendar.GetDayOfMonth(DateTime.Now).ToString().PadLeft(2, '0');
                var hours = DateTime.Now.Hour.ToString().PadLeft(2, '0');
                var minute = DateTime.Now.Minute.ToString().PadLeft(2, '0');
                var purchaseTime = hours + minute + DateTime.Now.Second.ToString().PadLeft(2, '0');


                var timeout = 150000;
                
                // Field5 and ComPortName go first, then the terminal, merchant, bill and amount
                // from MagicData, which must be set or the call throws and is rethrown.
                // magicEvenResult is filled by reference.
                var res = magic.SendTransSynch(Field5, ComPortName, MagicData.TerminalId, MagicData.MerchantId, MagicData.BillNo,
                    MagicData.Amount, purchaseDate, purchaseTime, timeout, ref magicEvenResult);

                var result = ConvertMagicResponse(res, magicEvenResult);
                ChangeProgressState(false);
                if (null != result)
                {
                    OnSaleResult?.BeginInvoke(this, result, null, null);
                }

                return result;
            }

            catch (Exception ex)
            {
                Entities.WebErrorLog.Instance.StartLog(ex, "");
                throw;
            }
        }

        private PosResult SaleTransaction(decimal amount)
        {
            try
            {
                // A sale already flagged for this Name is refused with status 6, the requested
                // amount and the current Persian date and time; no device call is made.
                if (IsInProgress)
                {
                    return new PosResult
                    {
                        PcPosStatusCode = 6,
                        Amount = amount.ToString(),
                        TransactionDate = Utility.GetPersianPcDate(),
                        TransactionTime = Utility.GetPersianPcTime(),
                        ApprovalCode = "",
                        CardNo = "",
                        MerchantId = "",
                        SaleId = "",
                        OrderId = ""
                    };
                }
                
                if (DeviceType == EnBelrotorDeviceType.Magic)
                {
                    return MagicSaleTransaction();
                }
                else
                {
                    // Transaction receives the resolved modem, which may be null, and the version
                    // string from Field8.
                    var trn = new Transaction(Modem, Field8);
                    trn.SetAmount(amount);
                    activity.Push(trn);

                    // The progress flag is set before Start and cleared afterwards. If Start
                    // throws, the flag is cleared before the exception propagates.
                    ChangeProgressState(true);
                    PosResult pr;
                    try
                    {
                        pr = trn.Start(serialNo, "");
                    }
                    catch
                    {
                        ChangeProgressState(false);
                        throw;
                    }

                    // HandleSerialPort runs while the flag is still set, so another sale on this
                    // Name stays refused until it finishes.
                    HandleSerialPort();

                    if (activity.Count > 0)
                    {
                        activity.Pop();
                    }

                    ChangeProgressState(false);
                    return pr;
                }


            }

            catch (Exception e)
            {
                Entities.WebErrorLog.Instance.StartLog(e, "");
                throw;
            }
        }

        /// <summary>
        /// Takes the amount from Amount for non-Magic devices and from MagicData.Amount for Magic
        /// ones, then runs SaleTransaction. Failures are logged and rethrown.
        /// </summary>
        public virtual PosResult SyncSaleTransaction()
        {
            try
            {
                var billId = Field2;
                var amount = Field5;
                var tracingMessage = Field4;

                decimal amountDecimal = default(decimal);
                if (DeviceType != EnBelrotorDeviceType.Magic)
                {
                    amountDecimal = Utilities.ParseToDecimal(Amount);
                }
                else
                {
                    amountDecimal = Utilities.ParseToDecimal(MagicData.Amount);
                }

                return SaleTransaction(amountDecimal);
            }

            catch (Exception ex)
            {
                Entities.WebErrorLog.Instance.StartLog(ex, "");
                throw;
            }
        }
    }
}
