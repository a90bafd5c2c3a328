/*
 * Runs one card-reader purchase for Config.Price over the device protocol selected by
 * Config.ConnectionType, then reports the outcome by filling the public result properties.
 * ReceivedDataFromPosAsync waits 500 ms, checks cancellation and delegates to the private worker.
 * Most branches only start a transaction and return at once. The result arrives later in a device
 * callback (ResponseReady, Melbeza_DataRecived, Pcfac_PosResultReceived or
 * AsanPardakht_DataRecived), which copies the reply into the properties and raises OnPossResult.
 * The Sarmad branch instead exchanges JSON over a TcpClient, waits for the reply and parses it
 * inline through ParseJson, leaving the outcome in Error and Message without raising the event.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.PosToPc;
using PacketParser.PosToPc.PardakhtTelvebex;
using PacketParser.PosToPc.TejaratElectronicParsian;
using PcPosClassLibrary;
using Serilog;
using SSP1126.PcPos.BaseClasses;
using SSP1126.PcPos.Infrastructure;
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Pos2PC.Classes
{
    /// <summary>
    /// Result properties are set only by the worker and the callbacks and are never cleared when a
    /// new call starts, so values from the previous transaction remain until a new reply overwrites
    /// them.
    /// </summary>
    public class Pos2PcManager : IHasContext
    {
        /// <summary>
        /// Supplies connection type, address, port and price to every branch; ParseJson also writes
        /// the reply's BIN value back into Config.BankName.
        /// </summary>
        public PossConfig Config { get; private set; }
        public string ContextGuid { get; private set; }

        /// <summary>
        /// Raised by each device callback with a ReturnedSaveFuncInfo that carries an error only
        /// when the device reported one; it is invoked through ?. so having no subscriber is fine,
        /// and the returned Task is not awaited.
        /// </summary>
        public event Func<ReturnedSaveFuncInfo, Task> OnPossResult;

        public DateTime DateM { get; private set; }
        public string CardNumber { get; private set; }
        public string SanadNO { get; private set; }
        public string MerchantCode { get; private set; }
        public string SequenceNumber { get; private set; }
        public string RefrencedNumber { get; private set; }
        public string TerminalCode { get; private set; }
        public bool Error { get; private set; }
        public string Message { get; private set; }
        public string SerialPortName_IP { get; private set; }
        public long BaudRate_TCPPortNO { get; private set; }


        public IWin32Window Owner { get; private set; }

        /// <summary>
        /// When Error is set this is just Message; otherwise it is the Persian word for "reference"
        /// followed by "=" and RefrencedNumber, so RefrencedNumber "123456" ends in "=123456".
        /// </summary>
        public string FullDescription
        {
            get
            {
                if (Error)
                    return this.Message;
                else
                {
                    return "مرجع=" + this.RefrencedNumber;
                }
            }
        }

        /// <summary>
        /// Only stores its arguments; no device is contacted until ReceivedDataFromPosAsync runs.
        /// </summary>
        public Pos2PcManager(string contextGuid, PossConfig _config, IWin32Window owner)
        {
            ContextGuid = contextGuid;
            Config = _config;
            Owner = owner;
        }

        public async Task<ReturnedSaveFuncInfo> ReceivedDataFromPosAsync(CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // The delay is not given the token, so a cancellation requested during these 500
                // ms is noticed only by the check that follows.
                await Task.Delay(500);
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                // The worker's own ReturnedSaveFuncInfo, which may carry an error or exception, is
                // attached to this outer result rather than returned directly.
                ret.AddReturnedValue(await ReceivedDataFromPosAsync_(token));
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

            }
            catch (ThreadAbortException) { }
            catch (OperationCanceledException) { }
            catch (Exception exp)
            {
                // Other exceptions are logged and attached here; ThreadAbortException and
                // OperationCanceledException are caught above and return ret with nothing added.
                Log.Error(exp, "");
                ret.AddReturnedValue(exp);
            }
            return ret;
        }
        /// <summary>
        /// Holds the most recent MelbezaPos so it, and its pos_DataRecived subscription, stays
        /// alive after the worker returns.
        /// </summary>
        MelbezaPos POS_Melbeza = null;
        /// <summary>
        /// Kept between calls so the next YaanechElectronik purchase can dispose of the previous
        /// factory before making a new one.
        /// </summary>
        private PcPosFactory _pcfac;
        private async Task<ReturnedSaveFuncInfo> ReceivedDataFromPosAsync_(CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            SemaphoreSlim sem = new SemaphoreSlim(1, 1);
            try
            {
                await sem.WaitAsync();
                if (Config.ConnectionType == EnumConnectionType.ParsianBitellSerial)
                {
                    // Parsian and Pardakht Telvebex share ResponseReady, which parses every reply
                    // through a Parsian response object.
                    PcPosParsian pc = new PcPosParsian();
                    pc.Amount = Config.Price.ToString();
                    pc.ConnectionType = PcPosBase.cnType.LAN;
                    pc.Ip = Config.SerialPortNameIp;
                    pc.Port = (int)Config.BaudRateTcpPortNo;
                    // The handler is attached before Send_transaction, so a reply raised during or
                    // after the send reaches ResponseReady.
                    pc.GetResponse += ResponseReady;
                    pc.Send_transaction();
                }
                else if (Config.ConnectionType == EnumConnectionType.Pardakhat_Telvebex)
                {
                    PCPOSPardakhtTelvebex pc = new PCPOSPardakhtTelvebex();
                    pc.Amount = Config.Price.ToString();
                    pc.ConnectionType = PcPosBase.cnType.LAN;
                    pc.Ip = Config.SerialPortNameIp;
                    pc.Port = (int)Config.BaudRateTcpPortNo;
                    pc.GetResponse += ResponseReady;
                    pc.Send_transaction();
                }
                else if (Config.ConnectionType == EnumConnectionType.Faanap)
                {
                    // A new Melbeza object replaces the field each call without detaching the old
                    // handler. Sale failures are logged and reported in the returned result.
                    POS_Melbeza = new MelbezaPos((int)Config.BaudRateTcpPortNo, Config.SerialPortNameIp);
                    POS_Melbeza.pos_DataRecived += Melbeza_DataRecived;
                    try
                    {
                        // Price is cast to long for Sale; the reply comes back through
                        // Melbeza_DataRecived, not through this method.
                        POS_Melbeza.Sale((long)Config.Price);
                    }
                    catch (Exception exp_)
                    {
                        Log.Error(exp_, "");
                        ret.AddReturnedValue(exp_);
                    }
                }
                else if (Config.ConnectionType == EnumConnectionType.YaanechElectronik)
                {
                    // Disposal errors are only logged, so a failing old factory never stops a new
                    // purchase from starting.
                    if (_pcfac != null)
                        try
                        {
                            _pcfac.Dispose();
                        }
                        catch (Exception exp)
                        {
                            Serilog.Log.Error(exp, "On disposed _pcFac...");
                        }
                    _pcfac = null;

                    _pcfac = new PcPosFactory();
                    // On a freshly created factory the unsubscribe removes nothing; the pair
                    // leaves exactly one Pcfac_PosResultReceived subscription.
                    _pcfac.PosResultReceived -= Pcfac_PosResultReceived;
                    _pcfac.PosResultReceived += Pcfac_PosResultReceived;

                    // If the LAN address cannot be set, the method returns a Persian "network
                    // connection failed" error; the finally block still releases the semaphore.
                    if (!_pcfac.SetLan(Config.SerialPortNameIp))
                    {
                        return ret.AddError("ارتباط با شبکه برقرار نشد");
                    }
                    _pcfac.Initialization(ResponseLanguage.Persian, 0, AsyncType.Async);
                    // Starts the purchase with the price as text; the reply is delivered to
                    // Pcfac_PosResultReceived.
                    _pcfac.PcStarterPurchase(Config.Price.ToString(), null, null, "");
                }
                else if (Config.ConnectionType == EnumConnectionType.AsanPardakht)
                {
                    AsanPardakhtPOS pCPOX = new AsanPardakhtPOS(Config.SerialPortNameIp, Config.BaudRateTcpPortNo, 300000);
                    pCPOX.StartTransaction(Config.Price, 99000);
                    pCPOX.pos_DataRecived += AsanPardakht_DataRecived;
                }
                else if (Config.ConnectionType == EnumConnectionType.Sarmad)
                {
                    TcpClient client = null;
                    try
                    {
                        System.Net.ServicePointManager.Expect100Continue = false;
                        // The whole reply must fit into this 10025-byte buffer, because only one
                        // read is made.
                        Byte[] resvCommand = new Byte[10025];
                        // The port goes through ushort.Parse, so a value above 65535 throws an
                        // OverflowException that the general catch below logs and attaches.
                        client = new TcpClient(Config.SerialPortNameIp, ushort.Parse(Config.BaudRateTcpPortNo.ToString()));
                        if (!client.Connected)
                        {

                            return ret.AddError("خطا در ارتباط دستگاه کارتخوان");
                        }
                        NetworkStream stream = client.GetStream();
                        // For a price of 50000 the three pieces build {"ServiceCode"
                        // :"1","Amount":"50000"}, which is sent as ASCII bytes.
                        string sendCommad = @"{""ServiceCode"" :""1";
                        sendCommad += @""",""Amount"":""" + Config.Price.ToString();
                        sendCommad += "\"}";
                        Byte[] data = System.Text.Encoding.ASCII.GetBytes(sendCommad);
                        stream.Write(data, 0, data.Length);
                        // The 180000 ms (three minute) value is reused as the length of the
                        // Task.Delay race below, and it is that race which bounds the asynchronous
                        // read.
                        stream.ReadTimeout = 180000;
                        var readedTask = stream.ReadAsync(resvCommand, 0, resvCommand.Length, token);
                        // If the delay wins, the socket is closed and a TimeoutException is
                        // thrown, which the general catch below logs and attaches to the result.
                        if (await Task.WhenAny(readedTask, Task.Delay(stream.ReadTimeout, token)) != readedTask)
                        {
                            client.Close();
                            throw new TimeoutException();
                        }
                        await readedTask;
                        // The buffer is decoded as UTF-8 and must hold a flat JSON object whose
                        // values read as strings.
                        Dictionary<string, string> json = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(System.Text.Encoding.UTF8.GetString(resvCommand));
                        client.Close();
                        // ParseJson's returned result is not used here; the caller sees the
                        // outcome only through Error, Message and the other properties.
                        this.ParseJson(json, token);
                    }
                    catch (SocketException exp)
                    {
                        // Socket errors are attached to the result without logging; any other
                        // exception is both attached and logged.
                        ret.AddReturnedValue(exp);
                    }
                    catch (Exception exp)
                    {
                        ret.AddReturnedValue(exp);
                        Log.Error(exp, "");
                    }

                }

            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                ret.AddReturnedValue(exp);
            }
            finally
            {
                sem.Release();
            }
            return ret;
        }

        /// <summary>
        /// Handles replies from both LAN-based branches: it wraps the raw text in a fresh response
        /// object, lets PosToPcManager parse it, and copies the parsed fields into this object's
        /// properties.
        /// </summary>
        private void ResponseReady(string raw_response)
        {
            try
            {
                PcPosParsian pc = new PcPosParsian();
                pc.Response.RawResponse = raw_response;
                PosToPcManager m = new PosToPcManager(pc.Response);
                this.DateM = m.DateM;
                this.Message = m.Message;
                this.TerminalCode = m.TerminalCode;
                this.CardNumber = m.CardNumber;
                this.RefrencedNumber = m.RefrencedNumber;
                this.SequenceNumber = m.SequenceNumber;
                this.MerchantCode = pc.T2Merchant;
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                // Any non-zero Result is a failure; ProcessResult returns "" for unlisted codes,
                // so Result 7 leaves Message empty and the fallback below yields the Persian
                // "error in operation, error code:7".
                this.Error = m.Result != 0;
                if (this.Error)
                {
                    if (string.IsNullOrEmpty(this.Message))
                        this.Message = "خطا در عملیات .کد خطا:" + m.Result;
                    ret.AddError(this.Message);
                }
                // On success the event carries an empty ReturnedSaveFuncInfo.
                OnPossResult?.Invoke(ret);
            }
            catch (Exception exp)
            {
                // An exception here is only logged and OnPossResult is not raised, so subscribers
                // get no notification for this reply.
                Log.Error(exp, "");
            }

        }

        /// <summary>
        /// Matches keys exactly and in the reply's order; ReturnCode and ReasonCode both write the
        /// same local, so whichever appears later wins, and unknown keys are logged as warnings.
        /// </summary>
        private ReturnedSaveFuncInfo ParseJson(Dictionary<string, string> values, CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                string ReturnCode = "";
                foreach (KeyValuePair<string, string> keyvalue in values)
                {
                    // An empty PAN value is skipped, so CardNumber keeps its previous value.
                    if (keyvalue.Key == "PAN" && keyvalue.Value.Length > 0)
                        CardNumber = keyvalue.Value;
                    else if (keyvalue.Key == "TerminalNo")
                        TerminalCode = keyvalue.Value;
                    else if (keyvalue.Key == "SerialTransaction")
                        SequenceNumber = keyvalue.Value;
                    else if (keyvalue.Key == "TraceNumber")
                        RefrencedNumber = keyvalue.Value;
                    else if (keyvalue.Key == "BIN")
                        Config.BankName = keyvalue.Value;
                    else if (keyvalue.Key == "ReturnCode")
                        ReturnCode = keyvalue.Value;
                    else if (keyvalue.Key == "ReasonCode")
                        ReturnCode = keyvalue.Value;
                    else
                        Log.Warning("Key(" + keyvalue.Key + ")=>" + keyvalue.Value);
                }
                // The timestamp is the local clock when the reply is parsed, not a value read from
                // the device.
                DateM = DateTime.Now;
                // Only the exact text "100" counts as success; "51" is mapped by GetReason to the
                // insufficient-balance message, and a reply with no code leaves "" and produces
                // the default message with an empty code.
                if (ReturnCode == "100") //OK
                {
                    Message = "عملیات با موفقیت انجام شد";
                    this.Error = false;
                }
                else
                {
                    Message = GetReason(ReturnCode);
                    ret.AddError(this.Message);
                    this.Error = true;
                }

            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                ret.AddReturnedValue(exp);
            }
            return ret;
        }
        /// <summary>
        /// Maps a code string to a Persian message by exact text match, so "05" does not match "5";
        /// any code not listed, such as "77", returns the generic error message with the code
        /// appended.
        /// </summary>
        private string GetReason(string resoneCode)
        {
            try
            {
                switch (resoneCode)
                {
                    case "1": return "به صادر کننده کارت ارجاع گردد";
                    case "2": return "تراکنش اصلاحیه قبلی با موفقیت انجام شد";
                    case "3": return "پذیرنده کارت نامعتبر است";
                    case "4": return "شماره مرجع تراکنش تکراری است";
                    case "5": return "تراکنش نامعتبر است ";
                    case "6": return "خطای داخلی سوییچ صادر کننده کارت";
                    case "7": return "شناسه قبض نادرست است";
                    case "8": return "شناسه پرداخت نادرست است";
                    case "9": return " درخواست قبلی در حال انجام است";
                    case "10": return "تراکنش اصلی در سیستم موجود نمی باشد ";
                    case "11": return "کد پردازش تراکنش اصلی معتبر نمی باشد ";
                    case "12": return "رمز مورد نیاز است";
                    case "13": return "مبلغ نامعتبر است ";
                    case "14": return "شماره کارت نامعتبر است";
                    case "15": return "سرویس درخواستی موجود نمی باشد";
                    case "16": return "شماره کارت با شماره کارت تراکنش اصلی یکسان نمی  باشد";
                    case "17": return "انجام تراکنش توسط کاربر لغو شد";
                    case "18": return "در حال حاضر ارائه سرویس امکان پذیر نمی باشد";
                    case "19": return "تراکنش را دوباره انجام دهید";
                    case "20": return "سیستم دچار اشکال شده است";
                    case "30": return "زمان درخواست خارج از بازه زمانی اجرای عملیات می باشد";
                    case "31": return "صادر کننده کارت نامعتبر است";
                    case "32": return "تاریخ انقضای کارت گذشته است";
                    case "35": return "پذیرنده با بانک تماس بگیرید";
                    case "36": return "کارت محدود شده است";
                    case "38": return "تعداد دفعات وارد کردن رمز بیش از حد مجاز است";
                    case "41": return "کارت نامعتبر است";
                    case "42": return "مشتری در سامانه متمرکز معتبر نمی باشد";
                    case "43": return "حساب فروشنده معتبر نمی باشد";
                    case "51": return "موجودی حساب کافی نیست";
                    case "55": return "رمز نادرست است";
                    case "57": return "دارنده کارت مجاز به انجام این تراکنش نیست";
                    case "58": return "پایانه مجاز به انجام این تراکنش نیست";
                    case "59": return "رمز شارژ با مبلغ مورد نظر موجود نیست";
                    case "61": return "مبلغ برداشت وجه بیش از حد مجاز است";
                    case "65": return "دفعات برداشت وجه بیش از حد مجاز است";
                    case "68": return "پاسخی از صادر کننده کارت دریافت نشد";
                    case "70": return "کد کاربری یا رمز عبور نامعتبر است";
                    case "79": return "کارت غیر فعال است";
                    case "83": return "صادر کننده کارت غیر فعال است";
                    case "90": return "سیستم در حال انجام عملیات پایان روز کاری است , بعدا سعی کنید";
                    case "99": return "با پشتیبانی تماس بگیرید";
                    case "114": return "عملیات توسط کاربر کنسل شد";
                    default: return "خطا در عملیات .کد خطا:" + resoneCode;
                }

            }
            catch (Exception exp)
            {
                WebErrorLog.Instance.StartLog(exp, "ResoneCode:" + resoneCode);
            }
            return "خطا در عملیات .کد خطا:" + resoneCode;
        }
        /// <summary>
        /// Error is true when the caller's flag or the separator's own flag is set; the event is
        /// raised after the try/catch, so it fires even when parsing throws.
        /// </summary>
        private void Parsdian_Response(string data, bool Error_)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                ParsianSeprator s = new ParsianSeprator(data);
                this.Error = Error_ || s.Error;
                DateM = DateTime.Now;
                this.CardNumber = s.PN;
                MerchantCode = s.SR;
                SequenceNumber = s.SR;
                RefrencedNumber = s.RN;
                TerminalCode = s.TM;
                Message = s.RS_Message;
                if (Error == true)
                    ret.AddError(this.Message);
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                ret.AddReturnedValue(exp);
            }
            OnPossResult?.Invoke(ret);
        }

        /// <summary>
        /// Copies the Melbeza reply fields; because OnPossResult is raised after the try/catch,
        /// subscribers are notified on failure too, with the exception attached.
        /// </summary>
        private void Melbeza_DataRecived(object sender, DataRecievedArgs e)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                this.Error = e.recievedData.HasError;
                DateM = DateTime.Now;
                this.CardNumber = e.recievedData.CardNumber;
                MerchantCode = e.recievedData.MerchantCode;
                SequenceNumber = e.recievedData.SequenceNumber;
                RefrencedNumber = e.recievedData.ReferenceNumber;
                TerminalCode = e.recievedData.TerminalCode;
                Message = e.recievedData.ErrorMessage;
                if (Error == true)
                    ret.AddError(this.Message);
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                ret.AddReturnedValue(exp);
            }
            OnPossResult?.Invoke(ret);
        }

        /// <summary>
        /// The purchase counts as successful only when ResponseCode is exactly "0" or "00"; a null
        /// ResponseCode throws here, is logged, and is still reported through the event.
        /// </summary>
        private void Pcfac_PosResultReceived(PosResult posResult)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                CardNumber = posResult.CardNumberMask;
                Message = posResult.ResponseDescription;
                SequenceNumber = posResult.TraceNumber;
                DateM = DateTime.Now;
                RefrencedNumber = posResult.RRN;
                TerminalCode = posResult.TerminalId;
                if (posResult.ResponseCode.Equals("0") || posResult.ResponseCode.Equals("00"))
                {
                    this.Error = false;
                }
                else
                {
                    this.Error = true;
                    // Codes that parse to a positive number, such as "51", are translated through
                    // GetReason; otherwise the raw code text becomes the error message.
                    if (PacketParser.Utilities.ParseToLong(posResult.ResponseCode, 0) > 0)
                        ret.AddError(GetReason(posResult.ResponseCode));
                    else
                        ret.AddError(posResult.ResponseCode);
                }

            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                ret.AddReturnedValue(exp);
            }
            OnPossResult?.Invoke(ret);
        }

        /// <summary>
        /// Reads all result fields from the sender object rather than from the TransactionResult
        /// argument, then raises OnPossResult even if copying failed.
        /// </summary>
        private void AsanPardakht_DataRecived(AsanPardakhtPOS sender, PosInterface.TransactionResult e)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                this.Error = sender.HasError;
                DateM = DateTime.Now;
                this.CardNumber = sender.CardNumber;
                MerchantCode = sender.MerchantCode;
                SequenceNumber = sender.SequenceNumber;
                RefrencedNumber = sender.ReferenceNumber;
                TerminalCode = sender.TerminalCode;
                Message = sender.ErrorMessage;
                if (Error == true)
                    ret.AddError(this.Message);
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                ret.AddReturnedValue(exp);
            }
            OnPossResult?.Invoke(ret);
        }
    }
}
