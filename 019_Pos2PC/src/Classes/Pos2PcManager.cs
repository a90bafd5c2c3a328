/*
 * Runs one card-terminal purchase for the amount in Config.Price, using the connection type in
 * Config, and copies the terminal's reply into the public result properties.
 * ReceivedDataFromPosAsync waits briefly, checks the token and calls the private worker. The
 * worker picks a branch by Config.ConnectionType and uses Config.SerialPortNameIp and
 * Config.BaudRateTcpPortNo as host and port. In most branches the reply reaches an event handler,
 * which fills the properties and raises OnPossResult; the Belrotor and Pasargad branches get the
 * reply inside the worker itself. Callers then read Error, Message, RefrencedNumber and the other
 * properties, or FullDescription.
 */
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.PosToPc;
using PacketParser.PosToPc.PardakhtTelvebex;
using PacketParser.PosToPc.Belrotor.Classes;
using PacketParser.PosToPc.TejaratElectronicParsian;
using PosInterface;
using Serilog;
using SSP1126.PcPos.BaseClasses;
using SSP1126.PcPos.Infrastructure;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Pos2PC.Classes
{
    /// <summary>
    /// Keeps the fields of the last reply as shared state; every handler and ParseJson overwrite
    /// them, so they describe whichever reply was handled last.
    /// </summary>
    public class Pos2PcManager : IHasContext
    {
        /// <summary>
        /// Holds the MelbezaPos created by the latest MelbezaTCP call; each such call replaces it
        /// with a new instance and subscribes Melbeza_DataRecived to it.
        /// </summary>
        private MelbezaPos POS_Melbeza;
        /// <summary>
        /// Raised after a terminal reply has been copied into the properties; on failure the info
        /// holds the Persian message. ResponseReady, the Belrotor branch and the Melbeza, Pishkhan and
        /// AsanPardakht handlers raise it; the TCP branch does not. The returned Task is never
        /// awaited here.
        /// </summary>
        public event Func<ReturnedSaveFuncInfo, Task> OnPossResult;
        /// <summary>
        /// Factory from the latest SSP_v1126 call, kept so that the next SSP_v1126 call can dispose
        /// it before creating a new one.
        /// </summary>
        private PcPosFactory _pcfac;

        /// <summary>
        /// Only stores its arguments; no connection is opened until ReceivedDataFromPosAsync runs.
        /// </summary>
        public Pos2PcManager(string contextGuid, PossConfig _config, IWin32Window owner)
        {
            ContextGuid = contextGuid;
            Config = _config;
            Owner = owner;
        }

        /// <summary>
        /// Public entry point: waits 500 ms, then runs the sale through ReceivedDataFromPosAsync_.
        /// The delay itself does not take the token, so a cancel during it is noticed only at the
        /// check that follows. Cancellation and thread-abort exceptions are swallowed and the
        /// result built so far is returned; any other exception is logged and put in the result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ReceivedDataFromPosAsync(CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                await System.Threading.Tasks.Task.Delay(500);
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();

                // The worker's own result, including any error it caught, is handed to ret through
                // AddReturnedValue.
                ret.AddReturnedValue(await ReceivedDataFromPosAsync_(token));
                if (token.IsCancellationRequested)
                    return ret.AddErrorTokenIsCancelled();
            }
            catch (ThreadAbortException ex)
            {
            }
            catch (OperationCanceledException ex)
            {
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }

        /// <summary>
        /// A connection type with no branch falls through and returns an empty result. Errors found
        /// here are reported through the returned result, while replies from the event-driven
        /// terminals arrive through OnPossResult.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> ReceivedDataFromPosAsync_(CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            // The semaphore is created inside this call and released in finally, which also runs
            // on the early returns below.
            var sem = new SemaphoreSlim(1, 1);
            try
            {
                await sem.WaitAsync();
                if (Config.ConnectionType == EnumConnectionType.ParsianBitellSerial)
                {
                    // The amount is sent as the text of Config.Price, and the terminal is reached
                    // over TCP at Config.SerialPortNameIp on the port number held in
                    // Config.BaudRateTcpPortNo.
                    PcPosBase ppos = new PcPosParsian
                    {
                        Amount = Config.Price.ToString(),
                        ConnectionType = PcPosBase.cnType.Tcp,
                        Ip = Config.SerialPortNameIp,
                        Port = (int)Config.BaudRateTcpPortNo
                    };
                    // ResponseReady is attached before Send_transaction, so a reply raised during
                    // or after the send reaches it.
                    ppos.GetResponse += ResponseReady;
                    ppos.Send_transaction();
                }
                else if (Config.ConnectionType == EnumConnectionType.PardakhtTelvebex)
                {
                    PcPosBase ppos = new PCPOSPardakhtTelvebex
                    {
                        Amount = Config.Price.ToString(),
                        ConnectionType = PcPosBase.cnType.Tcp,
                        Ip = Config.SerialPortNameIp,
                        Port = (int)Config.BaudRateTcpPortNo
                    };
                    // Pardakht Telvebex replies go through the same ResponseReady handler and are
                    // parsed as a Parsian response.
                    ppos.GetResponse += ResponseReady;
                    ppos.Send_transaction();
                }
                else if (Config.ConnectionType == EnumConnectionType.MelbezaTCP)
                {
                    // This constructor takes the port first and the host second.
                    POS_Melbeza = new MelbezaPos((int)Config.BaudRateTcpPortNo, Config.SerialPortNameIp);
                    POS_Melbeza.pos_DataRecived += Melbeza_DataRecived;
                    // A failure to start the sale is logged and reported in the returned result.
                    try
                    {
                        // Price is cast to long for Sale; the reply reaches Melbeza_DataRecived.
                        POS_Melbeza.Sale((long)Config.Price);
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                        ret.AddReturnedValue(ex);
                    }
                }
                else if (Config.ConnectionType == EnumConnectionType.SSP_v1126)
                {
                    // A factory left by an earlier call is disposed first; a failure there is only
                    // logged, so the new sale still starts.
                    if (_pcfac != null)
                    {
                        try
                        {
                            _pcfac.Dispose();
                        }
                        catch (Exception ex)
                        {
                            Log.Error(ex, "On disposed _pcFac...");
                        }
                    }

                    _pcfac = null;
                    _pcfac = new PcPosFactory();
                    // Removing the handler before adding it keeps Pcfac_PosResultReceived attached
                    // once on this instance.
                    _pcfac.PosResultReceived -= Pcfac_PosResultReceived;
                    _pcfac.PosResultReceived += Pcfac_PosResultReceived;
                    // SetLan receives only the host. When it returns false, the worker stops with
                    // a Persian network error before Initialization is called.
                    if (!_pcfac.SetLan(Config.SerialPortNameIp))
                        return ret.AddError("ارتباط با شبکه برقرار نشد");

                    // Initialization runs after SetLan and before PcStarterPurchase; the purchase
                    // reply is delivered to Pcfac_PosResultReceived.
                    _pcfac.Initialization();
                    _pcfac.PcStarterPurchase(Config.Price.ToString(), null, null, "", null);
                }
                else if (Config.ConnectionType == EnumConnectionType.AsanPardakht)
                {
                    // The reply is delivered to AsanPardakht_DataRecived.
                    var pos = new AsanPardakhtPOS(Config.SerialPortNameIp, Config.BaudRateTcpPortNo, 300000);
                    pos.pos_DataRecived += AsanPardakht_DataRecived;
                    pos.StartTransaction(Config.Price, 99000);
                }
                else if (Config.ConnectionType == EnumConnectionType.Pasargad)
                {
                    TcpClient client = null;
                    try
                    {
                        System.Net.ServicePointManager.Expect100Continue = false;
                        // A single read into this 10025-byte buffer is taken as the whole reply.
                        byte[] resvCommand = new byte[10025];
                        // The port is parsed as ushort, so a value outside 0 to 65535 throws here
                        // and lands in the general catch below.
                        client = new TcpClient(Config.SerialPortNameIp, ushort.Parse(Config.BaudRateTcpPortNo.ToString()));
                        // When the client is not connected, the worker returns a Persian
                        // connection error without sending anything.
                        if (!client.Connected)
                            return ret.AddError("خطا در ارتباط دستگاه کارتخوان");

                        var stream = client.GetStream();
                        // Builds the request text by hand and sends it as ASCII; for a price of
                        // 15000 it is {"ServiceCode" :"1","Amount":"15000"}.
                        var Amount = "{\"ServiceCode\" :\"1";
                        Amount += "\",\"Amount\":\"" + Config.Price.ToString();
                        Amount += "\"}";
                        byte[] toSendBytes = Encoding.ASCII.GetBytes(Amount);
                        stream.Write(toSendBytes, 0, toSendBytes.Length);
                        // 180000 ms is three minutes; the same value is used as the length of the
                        // wait below.
                        stream.ReadTimeout = 180000;
                        var readedTask = stream.ReadAsync(resvCommand, 0, resvCommand.Length, token);
                        // Whichever of the read and the delay finishes first wins. If the delay
                        // task ends first, by timing out or because token cancels it, the socket
                        // is closed and a TimeoutException goes to the general catch, which logs
                        // it and puts it in the result.
                        if (await Task.WhenAny(readedTask, Task.Delay(stream.ReadTimeout, token)) != readedTask)
                        {
                            client.Close();
                            throw new TimeoutException();
                        }
                        await readedTask;
                        // The reply is read as a flat JSON object of string values, and ParseJson
                        // then fills the properties and sets Error.
                        var val = JsonConvert.DeserializeObject<Dictionary<string, string>>(System.Text.Encoding.UTF8.GetString(resvCommand));
                        client.Close();
                        ParseJson(val, token);
                    }
                    catch (SocketException socketEx)
                    {
                        // Socket errors go into the result without being logged, unlike the other
                        // errors caught below.
                        ret.AddReturnedValue(socketEx);
                    }
                    catch (Exception ex)
                    {
                        ret.AddReturnedValue(ex);
                        Log.Error(ex, "");
                    }
                }
                else if (Config.ConnectionType == EnumConnectionType.Belrotor_BlueBird)
                {
                    // SyncSaleTransaction returns the reply directly, so this branch fills the
                    // properties itself before the worker returns.
                    var belrotorPos = new PcPosBelrotor(EnBelrotorDeviceType.BlueBird);
                    belrotorPos.Amount = Config.Price.ToString();
                    belrotorPos.Ip = Config.SerialPortNameIp;
                    belrotorPos.Port = (int)Config.BaudRateTcpPortNo;
                    belrotorPos.ConnectionType = EnBelrotorPcPosConnectionType.Lan;
                    // A null result leaves the properties unchanged and raises no event.
                    var result = belrotorPos.SyncSaleTransaction();
                    if (result != null)
                    {
                        // SetResultMessage is called before the fields are copied,
                        // ProcessingMessage included.
                        result.SetResultMessage();
                        // Rrn goes to SequenceNumber and TransactionNo goes to RefrencedNumber.
                        CardNumber = result.CardNo;
                        TerminalCode = result.MerchantId;
                        RefrencedNumber = result.TransactionNo;
                        Message = result.ProcessingMessage;
                        SequenceNumber = result.Rrn;
                        // Only response code "00" counts as success for Belrotor.
                        if (result.ResponseCode == "00")
                        {
                            Error = false;
                            if (OnPossResult != null)
                                OnPossResult.Invoke(new ReturnedSaveFuncInfo());
                        }
                        else
                        {
                            Error = true;
                            if (OnPossResult != null)
                                OnPossResult.Invoke(new ReturnedSaveFuncInfo().AddError(Message));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception from a branch without its own catch is logged and returned in the
                // result.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            finally
            {
                sem.Release();
            }
            return ret;
        }

        /// <summary>
        /// Handles Parsian and Pardakht Telvebex replies. A new PcPosParsian is created only to hold
        /// the raw reply so PosToPcManager can read its fields.
        /// </summary>
        private void ResponseReady(string raw_response)
        {
            try
            {
                PcPosBase ppos = new PcPosParsian();
                ppos.Response.RawResponse = raw_response;
                var resManager = new PosToPcManager(ppos.Response);
                DateM = resManager.DateM;
                Message = resManager.Message;
                TerminalCode = resManager.TerminalCode;
                CardNumber = resManager.CardNumber;
                RefrencedNumber = resManager.RefrencedNumber;
                SequenceNumber = resManager.SequenceNumber;
                // MerchantCode comes from the PcPosParsian that holds the raw reply, not from
                // PosToPcManager.
                MerchantCode = (ppos as PcPosParsian).T2Merchant;
                // Error and the event's error depend only on Result: any non-zero code is a
                // failure, and the message comes from ProcessResult, which is empty for codes it
                // does not list.
                Error = resManager.Result != 0;
                var ret = new ReturnedSaveFuncInfo();
                if (resManager.Result != 0)
                    ret.AddError(Message);

                // The handler's Task is not awaited; an exception thrown synchronously by a
                // subscriber is caught and logged below.
                if (OnPossResult != null)
                    OnPossResult(ret);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// True when the last handled reply was a failure; set by each handler, by the Belrotor
        /// branch and by ParseJson.
        /// </summary>
        public bool Error { get; private set; }

        public string Message { get; private set; }

        /// <summary>
        /// ParseJson writes BankName into this shared config object.
        /// </summary>
        public PossConfig Config { get; private set; }

        public string ContextGuid { get; private set; }
        /// <summary>
        /// Most handlers set this to the local time of receipt; ResponseReady takes the date from
        /// the reply.
        /// </summary>
        public DateTime DateM { get; private set; }

        public string CardNumber { get; private set; }

        public string SanadNO { get; private set; }

        public string MerchantCode { get; private set; }

        public string SequenceNumber { get; private set; }

        public string RefrencedNumber { get; private set; }

        public string TerminalCode { get; private set; }

        public string SerialPortName_IP { get; private set; }

        public long BaudRate_TCPPortNO { get; private set; }

        public IWin32Window Owner { get; private set; }

        /// <summary>
        /// On failure returns Message alone. On success it returns a fixed Persian label, '=' and
        /// RefrencedNumber, so reference 123456 ends in =123456.
        /// </summary>
        public string FullDescription
        {
            get
            {
                if (Error)
                    return Message;

                return "مرجع=" + RefrencedNumber;
            }
        }

        /// <summary>
        /// Copies the known keys of a Pasargad reply into the properties. Keys are matched
        /// case-sensitively, and any other key is logged as a warning.
        /// </summary>
        private ReturnedSaveFuncInfo ParseJson(Dictionary<string, string> values, CancellationToken token)
        {
            var retVal = new ReturnedSaveFuncInfo();
            try
            {
                string ResonCode = "";
                foreach (KeyValuePair<string, string> KVP in values)
                {
                    // An empty PAN is ignored, keeping the previous CardNumber.
                    if (KVP.Key == "PAN" && KVP.Value.Length > 0)
                    {
                        CardNumber = KVP.Value;
                    }
                    else if (KVP.Key == "TerminalNo")
                    {
                        TerminalCode = KVP.Value;
                    }
                    else if (KVP.Key == "SerialTransaction")
                    {
                        SequenceNumber = KVP.Value;
                    }
                    else if (KVP.Key == "TraceNumber")
                    {
                        RefrencedNumber = KVP.Value;
                    }
                    else if (KVP.Key == "BIN")
                    {
                        // BIN is stored as the bank name on the shared Config.
                        Config.BankName = KVP.Value;
                    }
                    else if (KVP.Key == "ReturnCode")
                    {
                        ResonCode = KVP.Value;
                    }
                    else if (KVP.Key == "ReasonCode")
                    {
                        ResonCode = KVP.Value;
                    }
                    else
                    {
                        Log.Warning("Key(" + KVP.Key + ")=>" + KVP.Value);
                    }
                }

                // DateM is the local time of parsing, not a time taken from the reply.
                DateM = DateTime.Now;
                // Only "100" counts as success. For example, "51" yields the GetReason text for 51
                // and sets Error, and a reply with neither code key leaves ResonCode empty, which
                // falls to GetReason's default.
                if (ResonCode == "100")
                {
                    Message = "عملیات با موفقیت انجام شد";
                    Error = false;
                }
                else
                {
                    Message = GetReason(ResonCode);
                    retVal.AddError(Message);
                    Error = true;
                }
            }
            catch (Exception ex)
            {
                // An exception here, such as from a null dictionary, is logged and returned,
                // leaving the properties set so far in place.
                Log.Error(ex, "");
                retVal.AddReturnedValue(ex);
            }

            return retVal;
        }

        /// <summary>
        /// Maps a response code string to a fixed Persian message by exact text. "05" therefore
        /// does not match "5" and, like any code not listed, gets the generic message with the code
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
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "ResoneCode:" + resoneCode);
            }
            return "خطا در عملیات .کد خطا:" + resoneCode;
        }

        /// <summary>
        /// Fills the properties from a Parsian reply string parsed by ParsianSeprator, then raises
        /// OnPossResult; if parsing threw, the event still runs with the exception in the info.
        /// </summary>
        private void Parsdian_Response(string data, bool Error_)
        {
            ReturnedSaveFuncInfo retVal = new ReturnedSaveFuncInfo();
            try
            {
                ParsianSeprator pd = new ParsianSeprator(data);
                // The caller's flag and the parsed flag are ORed, so either one marks the reply as
                // failed.
                Error = Error_ || pd.Error;
                DateM = DateTime.Now;
                CardNumber = pd.PN;
                // pd.SR feeds both MerchantCode and SequenceNumber.
                MerchantCode = pd.SR;
                SequenceNumber = pd.SR;
                RefrencedNumber = pd.RN;
                TerminalCode = pd.TM;
                Message = pd.RS_Message;
                if (Error)
                    retVal.AddError(Message);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                retVal.AddReturnedValue(ex);
            }

            if (OnPossResult != null)
                OnPossResult(retVal);
        }

        /// <summary>
        /// Copies the Melbeza reply fields into the properties. The event is raised after the try,
        /// so subscribers hear about the reply even when copying failed.
        /// </summary>
        private void Melbeza_DataRecived(object sender, PcPosClassLibrary.DataRecievedArgs e)
        {
            ReturnedSaveFuncInfo retVal = new ReturnedSaveFuncInfo();
            try
            {
                Error = e.recievedData.HasError;
                DateM = DateTime.Now;
                CardNumber = e.recievedData.CardNumber;
                MerchantCode = e.recievedData.MerchantCode;
                SequenceNumber = e.recievedData.SequenceNumber;
                RefrencedNumber = e.recievedData.ReferenceNumber;
                TerminalCode = e.recievedData.TerminalCode;
                Message = e.recievedData.ErrorMessage;
                if (Error)
                    retVal.AddError(Message);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                retVal.AddReturnedValue(ex);
            }

            if (OnPossResult != null)
                OnPossResult(retVal);
        }

        /// <summary>
        /// Copies the SSP_v1126 result into the properties; response code "0" or "00" counts as
        /// success.
        /// </summary>
        private void Pcfac_PosResultReceived(SSP1126.PcPos.Infrastructure.PosResult posResult)
        {
            ReturnedSaveFuncInfo retVal = new ReturnedSaveFuncInfo();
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
                    Error = false;
                }
                else
                {
                    Error = true;
                    // A failure code that ParseToLong turns into a positive number, such as "51",
                    // is shown through GetReason; otherwise the raw code itself becomes the error
                    // text.
                    if (Utilities.ParseToLong(posResult.ResponseCode, 0) > 0)
                        retVal.AddError(GetReason(posResult.ResponseCode));
                    else
                        retVal.AddError(posResult.ResponseCode);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                retVal.AddReturnedValue(ex);
            }

            if (OnPossResult != null)
                OnPossResult(retVal);
        }

        /// <summary>
        /// Reads the result from the sender's properties rather than from e, then raises
        /// OnPossResult as the other handlers do.
        /// </summary>
        private void AsanPardakht_DataRecived(AsanPardakhtPOS sender, TransactionResult e)
        {
            ReturnedSaveFuncInfo retVal = new ReturnedSaveFuncInfo();
            try
            {
                Error = sender.HasError;
                DateM = DateTime.Now;
                CardNumber = sender.CardNumber;
                MerchantCode = sender.MerchantCode;
                SequenceNumber = sender.SequenceNumber;
                RefrencedNumber = sender.ReferenceNumber;
                TerminalCode = sender.TerminalCode;
                Message = sender.ErrorMessage;
                if (Error)
                    retVal.AddError(Message);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                retVal.AddReturnedValue(ex);
            }

            if (OnPossResult != null)
                OnPossResult(retVal);
        }
    }
}
