/*
 * Runs one card-terminal payment as a modal dialog. The constructor stores the amount (converted
 * to rials) and the connection settings, and Load starts a background task in which
 * ReceivedDataFromPosAsync_ picks a driver by EnumConnectionType and starts a sale. Each driver
 * reports back through its own handler (ResponseReady, Melbeza_DataRecived,
 * Pcfac_PosResultReceived, AsanPardakht_DataRecived, or ParseJsonAsync for the raw TCP JSON
 * exchange), which copies card, terminal, trace and reference data into shared private fields.
 * Unless it returns early or fails, each handler then shows an FrmPcPosMessage modally and closes
 * this form with DialogResult OK on success or Cancel on error, leaving the outcome in the
 * read-only properties. One CancellationTokenSource, first limited to 60 seconds, ties the
 * background work to the form's lifetime and is cancelled in Dispose.
 */
using DevComponents.DotNetBar;
using FormCustom;
using FormCustom.Cache;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.PosToPc;
using PacketParser.PosToPc.TejaratElectronicParsian;
using PcPosClassLibrary;
using POS_PC.Transaction;
using Serilog;
using SSP1126.PcPos.BaseClasses;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using static PacketParser.PosToPc.PcPosBase;

namespace Pos2PC
{
    public partial class FRMPos : FormCustom.Cache.CacheBaseForm
    {
        /// <summary>
        /// Local disposal flag, combined with base.IsDisposed in the IsDisposed property at the end
        /// of the class; the result handlers read that property before touching the window.
        /// </summary>
        private bool _isDisposed = false;

        /// <summary>
        /// Each of the two connection parameters has two roles: serialPortNameIp is a COM port name
        /// or an IP address, and baudRateTcpPortNo is a baud rate or a TCP port, depending on
        /// connectionType. contextGuid goes to the cache base form, and the message forms opened
        /// later receive ContextGuid.
        /// </summary>
        public FRMPos(string contextGuid, string bankName, EnumConnectionType connectionType, string serialPortNameIp, long baudRateTcpPortNo, decimal price, string textOnCustomerFish, string textOnStoreFish, EnCurreny currencyMode) : base(contextGuid)
        {
            // Any exception during setup is logged and swallowed, so the form still opens; fields
            // not yet assigned keep their declared defaults.
            try
            {
                // Must run first, because the labels filled at the end of this constructor are
                // created here.
                InitializeComponent();

                _BankName = bankName;
                _SerialPortName_IP = serialPortNameIp;
                _BaudRate_TCPPortNO = baudRateTcpPortNo;
                _ConnectionType = connectionType;

                // Brings the amount to rials for every driver: IRR is taken as is and IRT is
                // multiplied by 10, so 1,500 IRT becomes _Price = 15,000.
                switch (currencyMode)
                {
                    case EnCurreny.IRR:
                        _Price = price;
                        break;
                    case EnCurreny.IRT:
                        _Price = price * 10;
                        break;
                    default:
                        // An unknown currency jumps to the catch below before the receipt texts
                        // and labels are set, which leaves _Price at 0 and the three value labels
                        // without text.
                        throw new ArgumentOutOfRangeException(nameof(currencyMode));
                }

                _TextOnCustomerFish = textOnCustomerFish;
                _TextOnStoreFish = textOnStoreFish;

                // "N0" adds group separators and drops decimals using the current culture, so
                // 15000 shows as 15,000 under en-US.
                labelX2.Text = _Price.ToString("N0");
                labelX4.Text = bankName;
                labelX6.Text = serialPortNameIp;
            }
            catch (Exception exp)
            {
                // Errors are only logged, and the caller still gets a usable form.
                Log.Error(exp, "");
            }
        }

        /// <summary>
        /// Releases the SSP factory and the Melbeza ports on a pool thread so a slow port close does
        /// not freeze the UI during closing.
        /// </summary>
        private void FRMPos_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // The release runs unawaited on a pool thread, so the form finishes closing before
                // the devices are freed. Both members are null-checked because only the SSP and
                // MelbezaTCP branches create them.
                Task.Run(() =>
                {
                    try
                    {
                        _pcfac?.Dispose();
                        POS_Melbeza?.closePorts();
                        // Clearing the field turns a second release attempt into a no-op through
                        // the ?. check.
                        POS_Melbeza = null;
                    }
                    catch (Exception exp)
                    {
                        // A failure while releasing the devices is only logged, since the form is
                        // already closing.
                        Log.Error(exp, "");
                    }
                });
            }
            catch (Exception exp)
            {
                // Only the scheduling of the task can fail here; errors inside the task are logged
                // by its own catch.
                Log.Error(exp, "");
            }
        }

        /// <summary>
        /// Holds the baud rate for serial drivers and the TCP port for network drivers;
        /// ReceivedDataFromPosAsync_ casts it to int or parses it as a ushort.
        /// </summary>
        private long _BaudRate_TCPPortNO = 0;
        /// <summary>
        /// Amount in rials after the constructor's conversion. Each driver sends it in its own
        /// form: as a string, as a long, or as a decimal.
        /// </summary>
        private decimal _Price;
        private int _numPort;
        private MelbezaPos POS_Melbeza = null;
        private MellatPOS POS_Mellat = null;
        private SamanKishPOS POS_SamanKish = null;
        private AsanPardakhtPOS POS_AsanPardakht = null;
        /// <summary>
        /// Written by whichever result handler runs and read through Error to choose the message
        /// text and the DialogResult.
        /// </summary>
        private bool _Error;
        private EnumConnectionType _ConnectionType;
        /// <summary>
        /// SSP factory. It is replaced on each SSP start and disposed from FormClosing.
        /// </summary>
        private PcPosFactory _pcfac;
        /// <summary>
        /// Set by the constructor and overwritten by the "BIN" value in ParseJsonAsync.
        /// </summary>
        private string _BankName = "";
        private string _SerialPortName_IP = "";
        private string _TextOnCustomerFish = "";
        private string _TextOnStoreFish = "";

        /// <summary>
        /// Copies the terminal result from the sender into the shared fields and then picks the
        /// message text: the sender's ErrorMessage when it has text, otherwise a text chosen from
        /// the return code e. After the user dismisses the message, the form closes with Cancel on
        /// error or OK on success.
        /// </summary>
        private void Mellat_DataRecived(MellatPOS sender, return_codes e)
        {
            try
            {
                _Error = sender.HasError;
                _DateM = DateTime.Now;
                _CardNumber = sender.CardNumber;
                _MerchantCode = sender.MerchantCode;
                _SequenceNumber = sender.SequenceNumber;
                _RefrencedNumber = sender.ReferenceNumber;
                _TerminalCode = sender.TerminalCode;
                _Message = sender.ErrorMessage;

                // Only a message that is blank after trimming triggers the mapping, so text
                // supplied by the terminal always takes precedence over the return-code text.
                if (_Message.Trim() == "")
                {
                    // Some codes map to their own enum name as text and others to a localized
                    // message; any code not listed falls through to the generic default text.
                    switch (e)
                    {
                        case return_codes.ERR_PC_CALCULATE_CRC_ERROR:
                            _Message = "ERR_PC_CALCULATE_CRC_ERROR";
                            break;

                        case return_codes.ERR_PC_INVALID_AMOUNT:
                            _Message = "ERR_PC_INVALID_AMOUNT";
                            break;

                        case return_codes.ERR_PC_INVALID_INPUT_ACCOUNTID:
                            _Message = "ERR_PC_INVALID_INPUT_ACCOUNTID";
                            break;

                        case return_codes.ERR_PC_INVALID_INPUT_BILLID:
                            _Message = "ERR_PC_INVALID_INPUT_BILLID";
                            break;

                        case return_codes.ERR_PC_INVALID_INPUT_MERCHANT_MESSAGE:
                            _Message = "ERR_PC_INVALID_INPUT_MERCHANT_MESSAGE";
                            break;

                        case return_codes.ERR_PC_INVALID_INPUT_MULTI_PAYMENT_AMOUNT:
                            _Message = "ERR_PC_INVALID_INPUT_MULTI_PAYMENT_AMOUNT";
                            break;

                        case return_codes.ERR_PC_INVALID_INPUT_MULTI_PAYMENT_REQUEST_LIST:
                            _Message = "ERR_PC_INVALID_INPUT_MULTI_PAYMENT_REQUEST_LIST";
                            break;

                        case return_codes.ERR_PC_INVALID_INPUT_PAYERID:
                            _Message = "ERR_PC_INVALID_INPUT_PAYERID";
                            break;

                        case return_codes.ERR_PC_INVALID_INPUT_PAYID:
                            _Message = "ERR_PC_INVALID_INPUT_PAYID";
                            break;

                        case return_codes.ERR_PC_INVALID_INPUT_PORTNAME:
                            _Message = "ERR_PC_INVALID_INPUT_PORTNAME";
                            break;

                        case return_codes.ERR_PC_INVALID_INPUT_REFERENCE_NUMBER:
                            _Message = "ERR_PC_INVALID_INPUT_REFERENCE_NUMBER";
                            break;

                        case return_codes.ERR_PC_INVALID_INPUT_TCP_SOCKET_PORT:
                            _Message = "ERR_PC_INVALID_INPUT_TCP_SOCKET_PORT";
                            break;

                        case return_codes.ERR_PC_INVALID_INPUT_TCP_SOCKET_RECEIVED_TIMEOUT:
                            _Message = "ERR_PC_INVALID_INPUT_TCP_SOCKET_RECEIVED_TIMEOUT";
                            break;

                        case return_codes.ERR_PC_INVALID_INPUT_TIMEOUT:
                            _Message = "ERR_PC_INVALID_INPUT_TIMEOUT";
                            break;

                        case return_codes.ERR_PC_INVALID_PORT_NAME:
                            _Message = "ERR_PC_INVALID_PORT_NAME";
                            break;

                        case return_codes.ERR_PC_INVALID_PORT_PARAMETERS:
                            _Message = "ERR_PC_INVALID_PORT_PARAMETERS";
                            break;

                        case return_codes.ERR_PC_INVALID_PORT_STATE:
                            _Message = "ERR_PC_INVALID_PORT_STATE";
                            break;

                        case return_codes.ERR_PC_INVALID_POSPC_COMMUNICATION_TYPE:
                            _Message = "ERR_PC_INVALID_POSPC_COMMUNICATION_TYPE";
                            break;

                        case return_codes.ERR_PC_INVALID_REC_PROCESS_CODE:
                            _Message = "ERR_PC_INVALID_REC_PROCESS_CODE";
                            break;

                        case return_codes.ERR_PC_INVALID_REC_SIZE:
                            _Message = "ERR_PC_INVALID_REC_SIZE";
                            break;

                        case return_codes.ERR_PC_NULL_STR_IN_READ_PORT:
                            _Message = "ERR_PC_NULL_STR_IN_READ_PORT";
                            break;

                        case return_codes.ERR_PC_NULL_STR_TO_WRITE_IN_PORT:
                            _Message = "ERR_PC_NULL_STR_TO_WRITE_IN_PORT";
                            break;

                        case return_codes.ERR_PC_PORT_EXCEPTION_FOR_PORT_ACCESS:
                            _Message = "خطا در دسترسی به پورت";
                            break;

                        case return_codes.ERR_PC_PORT_EXCEPTION_FOR_REC:
                            _Message = "ERR_PC_PORT_EXCEPTION_FOR_REC";
                            break;

                        case return_codes.ERR_PC_PORT_EXCEPTION_FOR_PORT_OPEN:
                            _Message = "خطا در باز کردن پورت";
                            break;

                        case return_codes.ERR_PC_PORT_TIMEOUT_FOR_RECEIVE:
                            _Message = "خطای پایان زمان انتظار جهت دریافت";
                            break;

                        case return_codes.ERR_PC_PORT_TIMEOUT_FOR_SEND:
                            _Message = "خطای پایان زمان انتظار جهت ارسال";
                            break;

                        case return_codes.ERR_PC_PREPARE_COM_EXCEPTION_FOR_SEND:
                            _Message = "خطا در آماده کردن پیغام ارسالی به دستگاه";
                            break;

                        case return_codes.ERR_PC_SOCKET_EXCEPTION_FOR_OPEN:
                            _Message = "خطا در باز کردن سوکت شبکه";
                            break;

                        case return_codes.ERR_PC_SOCKET_EXCEPTION_FOR_REC:
                            _Message = "خطا در دریافت از طریق سوکت شبکه";
                            break;

                        case return_codes.ERR_PC_SOCKET_EXCEPTION_FOR_SEND:
                            _Message = "امکان ارسال داده از طریق سوکت وجود ندارد";
                            break;

                        case return_codes.ERR_PC_SWIPE_ERROR:
                            _Message = "خطا در کشیدن کارت";
                            break;

                        case return_codes.ERR_PC_TRANSACTION_WITH_POSC:
                            _Message = "خطا در تبادل اطلاعات کارتخوان";
                            break;

                        case return_codes.ERR_PC_TRANSACTION_WITH_SERVER:
                            _Message = "تراکنش با خطا مواجه شد";
                            break;

                        case return_codes.ERR_PC_UNDEFINED_DATE_ERROR:
                            _Message = "تاریخ وارد شده معتبر نیست";
                            break;

                        case return_codes.ERR_PC_WLN_INVALID_INPUT_ACCOUNTID:
                            _Message = "خطا در ورودی شماره حساب";
                            break;

                        case return_codes.ERR_PC_WLN_INVALID_INPUT_DATE:
                            _Message = "خطا در تاریخ";
                            break;

                        case return_codes.ERR_PC_WLN_INVALID_INPUT_NULL_AMOUNT:
                            _Message = "مبلغ وارد شده غیر مجاز است";
                            break;

                        case return_codes.ERR_PC_WLN_INVALID_INPUT_NULL_BILLID:
                            _Message = "صورتحساب وارد شده اشتباه است";
                            break;

                        case return_codes.ERR_PC_WLN_INVALID_INPUT_NULL_PAYERID:
                            _Message = "شناسه پردازنده وارد شده معتبر نمیباشد";
                            break;

                        case return_codes.ERR_PC_WLN_INVALID_INPUT_NULL_PAYID:
                            _Message = "شناسه پرداخت وارد شده معتبر نمیباشد";
                            break;

                        case return_codes.ERR_PC_WLN_INVALID_INPUT_NULL_REFNUM:
                            _Message = "شناسه واریز وارد شده معتبر نمیباشد";
                            break;

                        case return_codes.ERR_PC_WLN_INVALID_INPUT_NULL_TARNSACTIONLIST:
                            _Message = "مبلغ وارد شده جهت چند پرداختی معتبر نمیباشد";
                            break;

                        case return_codes.ERR_PC_WLN_INVALID_TIME:
                            _Message = "خطا در تاریخ";
                            break;

                        case return_codes.return_code_misc_fail:
                            _Message = "خطای متفرقه";
                            break;

                        case return_codes.return_code_printer_fail:
                            _Message = "خطا در چاپگر";
                            break;

                        case return_codes.return_code_request_timeout:
                            _Message = "خطا؛ پاسخ دیر دریافت شد";
                            break;

                        case return_codes.return_code_send_unknown_error:
                            _Message = "خطا در ارسال تراکنش";
                            break;

                        case return_codes.return_code_invalid_timing:
                            _Message = "تاریخ تراکنش مورد تایید نمیباشد";
                            break;

                        case return_codes.return_code_operation_cancelled:
                            _Message = "لغو توسط کاربر";
                            break;

                        case return_codes.return_code_success:
                            _Message = "تراکنش با موفقیت انجام شد";
                            break;

                        default:
                            _Message = "خطای نامشخص";
                            break;
                    }
                }

                Form frmMessage;

                // On success the fixed success text is shown even if _Message holds other text; on
                // error the Message property, which returns _Message, is shown.
                if (_Error == true)
                {
                    frmMessage = new FrmPcPosMessage(ContextGuid, Message, Error);
                }
                else
                {
                    frmMessage = new FrmPcPosMessage(ContextGuid, "تراکنش با موفقیت انجام شد", Error);
                }


                frmMessage.TopMost = true;
                this.CheckVisibility(nameof(Mellat_DataRecived));
                // ShowDialog(this) blocks until the message is dismissed, so this form closes only
                // after the user has seen the result.
                frmMessage.ShowDialog(this);

                // Error decides the DialogResult that this form's ShowDialog returns to its
                // opener: Cancel for a failed payment, OK for a successful one.
                if (Error == true)
                {
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                }
                else
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                // Unlike the other handlers, this one also shows a failure to the user, appending
                // the exception text after a fixed first line.
                _ = MessageBox.Show("خطا در ارتباط دستگاه کارتخوان\r\n" + exp.Message, "پیغام سیستم", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign);
            }
        }

        /// <summary>
        /// Handles the Melbeza result. The terminal's ErrorMessage is used as is, with no mapping
        /// from the return code.
        /// </summary>
        private void Melbeza_DataRecived(object sender, DataRecievedArgs e)
        {
            try
            {
                // All values come from e.recievedData, the result object carried in the event
                // arguments.
                _Error = e.recievedData.HasError;
                _DateM = DateTime.Now;
                _CardNumber = e.recievedData.CardNumber;
                _MerchantCode = e.recievedData.MerchantCode;
                _SequenceNumber = e.recievedData.SequenceNumber;
                _RefrencedNumber = e.recievedData.ReferenceNumber;
                _TerminalCode = e.recievedData.TerminalCode;
                _Message = e.recievedData.ErrorMessage;

                Form frmMessage;

                if (_Error == true)
                {
                    frmMessage = new FrmPcPosMessage(ContextGuid, Message, Error);
                }
                else
                {
                    frmMessage = new FrmPcPosMessage(ContextGuid, "تراکنش با موفقیت انجام شد", Error);
                }

                // This form gives up TopMost before the message form takes it, so only the message
                // stays topmost while it is shown.
                TopMost = false;
                frmMessage.TopMost = true;

                this.CheckVisibility(nameof(Melbeza_DataRecived));
                frmMessage.ShowDialog(this);

                if (Error == true)
                {
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                }
                else
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
            catch (Exception exp)
            {
                // Failures are only logged, and the form stays open until the user cancels.
                Log.Error(exp, "");
            }
        }

        /// <summary>
        /// Result fields filled by the handlers. They start empty, and _DateM starts at
        /// construction time, so a cancelled dialog still exposes defined values.
        /// </summary>
        private DateTime _DateM = DateTime.Now;
        private string _CardNumber = "";
        private string _MerchantCode = "";
        private string _SequenceNumber = "";
        private string _RefrencedNumber = "";
        private string _TerminalCode = "";
        private string _SanadNO = "";
        private string _Message = "";

        /// <summary>
        /// Read-only views of the result fields, meaningful once one of the result handlers has
        /// run.
        /// </summary>
        public DateTime DateM { get => _DateM; }
        public string CardNumber { get => _CardNumber; }
        public string SanadNO { get => _SanadNO; }
        public string MerchantCode { get => _MerchantCode; }
        public string SequenceNumber { get => _SequenceNumber; }
        public string RefrencedNumber { get => _RefrencedNumber; }
        public string TerminalCode { get => _TerminalCode; }
        public bool Error { get => _Error; }
        public string Message { get => _Message; }

        public string SerialPortName_IP => _SerialPortName_IP;

        public long BaudRate_TCPPortNO => _BaudRate_TCPPortNO;

        /// <summary>
        /// Closes with Cancel without stopping a transaction that has already been sent. Closing
        /// leads to Dispose, which cancels the token used by the background work.
        /// </summary>
        private void BTNCancelTran_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void FRMPos_KeyDown(object sender, KeyEventArgs e)
        {
            // The designer sets KeyPreview, so Escape reaches this handler even while a child
            // control has focus. PerformClick sends it down the same cancel path as the button.
            if (e.KeyCode == Keys.Escape)
            {
                BTNCancelTran.PerformClick();
            }
        }

        /// <summary>
        /// One-line result text: the error message on failure, or otherwise a fixed prefix followed
        /// by RefrencedNumber, such as the prefix then "123456" for reference 123456.
        /// </summary>
        public string FullDescription
        {
            get
            {
                if (Error)
                {
                    return Message;
                }
                else
                {
                    return "مرجع=" + RefrencedNumber;
                }
            }
        }

        /// <summary>
        /// Token source that ties the background terminal work to this form. The instance created
        /// here is replaced in Load.
        /// </summary>
        private CancellationTokenSource _receiveDataFromPosToken = new CancellationTokenSource();

        private void FRMPos_Load(object sender, EventArgs e)
        {
            try
            {
                // Keeps the waiting dialog above other windows until a result handler lowers it.
                TopMost = true;
                // Any earlier source is cancelled before it is replaced, so no task can hold a
                // token that stays live.
                _receiveDataFromPosToken?.Cancel();
                // The new source cancels itself after 60,000 ms (60 s). The Pasargad branch
                // removes this limit, and every other branch keeps it.
                _receiveDataFromPosToken = new CancellationTokenSource(60000);
                CancellationToken cnToken = _receiveDataFromPosToken.Token;
                // Fire-and-forget: Load returns at once and the form stays responsive while the
                // terminal is contacted. ReceivedDataFromPosAsync reports its own errors.
                _ = Task.Run(() =>
                {
                    return ReceivedDataFromPosAsync(cnToken);
                });
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }


        /// <summary>
        /// Cancels and disposes the token source before the base dispose, so the Pasargad read and
        /// ParseJsonAsync's checks see cancellation and stop. The field is set to null so that
        /// later ?. calls are skipped. This override is also reached from FormClosed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                _receiveDataFromPosToken?.Cancel();
                _receiveDataFromPosToken?.Dispose();
                _receiveDataFromPosToken = null;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        /// <summary>
        /// Pool-thread wrapper that waits 500 ms, runs the driver start, and collects any error
        /// into ret. Cancellation exceptions count as a normal stop and are not reported.
        /// </summary>
        private async Task ReceivedDataFromPosAsync(CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // The pause runs before any driver starts. If the token is cancelled in the
                // meantime, for example because the form closed, nothing is sent.
                await Task.Delay(500).ConfigureAwait(true);
                if (token.IsCancellationRequested)
                {
                    return;
                }

                // Merges the inner result into ret, so a driver error shows up in ret.HasError in
                // the finally block.
                ret.AddReturnedValue(await ReceivedDataFromPosAsync_(token));
                if (token.IsCancellationRequested)
                {
                    return;
                }
            }
            catch (ThreadAbortException)
            {
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                ret.AddReturnedValue(exp);
            }
            finally
            {
               // An error is reported only while the form is alive and the token is not cancelled,
               // so a user cancel or the 60 s timeout ends silently.
               if (ret.HasError && !IsDisposed && !token.IsCancellationRequested)
                {
                    if (IsHandleCreated)
                    {
                        // With a window handle, the error form is shown on the UI thread. The
                        // async lambda is posted, and this pool thread does not wait for it.
                        BeginInvoke(new Func<Task>(async () =>
                        {
                            try
                            {
                                await this.ShowReturnedSavedFuncInfoAsync(ret, "خطا در ارتباط با پایانه");
                            }
                            catch (Exception exp)
                            {
                                Log.Error(exp, "");
                            }
                        })); 
                    }
                    else
                    {
                        // BeginInvoke needs a handle, so without one Application.Run starts a
                        // message loop on this pool thread and blocks it until the error form is
                        // closed.
                        Application.Run(new FormCustom.FrmShowErrorMessage(ContextGuid, ret, "خطا در ارتباط با پایانه", MessageBoxButtons.OK, false, PacketParser.Assistance.MultiLingual.LanguageTypes.None) { TopMost = true });
                    }
                }
            }
        }

        /// <summary>
        /// Starts the sale on the driver chosen by _ConnectionType. Most branches only send the
        /// request and return, and the result arrives later through an event handler; the Pasargad
        /// branch waits for the reply itself and parses it inline. Line records the last step
        /// reached so that the logs show where a failure happened.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> ReceivedDataFromPosAsync_(CancellationToken token)
        {
            int Line = 0;
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            var sem = new SemaphoreSlim(1, 1);

            try
            {
                await sem.WaitAsync();
                Line = 1;
                // The Parsian and Pardakht Telvebex branches both use RS232, with the IP field as the
                // port name and the TCP port field as the baud rate.
                if (_ConnectionType == EnumConnectionType.PcPosParsian)
                {
                    // _Price.ToString() gives the plain rial digits without group separators, such
                    // as "15000".
                    PcPosParsian pcpospars = new PcPosParsian
                    {
                        Amount = _Price.ToString(),
                        ConnectionType = cnType.RS232,
                        Ip = SerialPortName_IP,
                        Port = (int)BaudRate_TCPPortNO
                    };

                    // The subscription and the send run through Invoke on the UI thread, which
                    // blocks this pool thread until both are done. ResponseReady handles the
                    // reply.
                    Invoke(new Action(() =>
                    {
                        pcpospars.GetResponse += ResponseReady;
                        pcpospars.Send_transaction();
                    }));
                }
                else if (_ConnectionType == EnumConnectionType.PardakhtTelvebex)
                {
                    PacketParser.PosToPc.PardakhtTelvebex.PCPOSPardakhtTelvebex pardakhtTelvebex = new PacketParser.PosToPc.PardakhtTelvebex.PCPOSPardakhtTelvebex
                    {
                        Amount = _Price.ToString(),
                        ConnectionType = cnType.RS232,
                        Ip = SerialPortName_IP,
                        Port = (int)BaudRate_TCPPortNO
                    };

                    Invoke(new Action(() =>
                    {
                        // Same pattern as the previous branch, with the same ResponseReady
                        // handler.
                        pardakhtTelvebex.GetResponse += ResponseReady;
                        pardakhtTelvebex.Send_transaction();
                    }));
                }
                else if (_ConnectionType == EnumConnectionType.MelbezaTCP)
                {
                    Line = 6;
                    // This constructor takes the TCP port first and the IP second. The handler is
                    // attached before Sale, so a reply cannot arrive before it is subscribed.
                    POS_Melbeza = new MelbezaPos((int)BaudRate_TCPPortNO, SerialPortName_IP);
                    Line = 7;
                    POS_Melbeza.pos_DataRecived += Melbeza_DataRecived;
                    Line = 8;

                    try
                    {
                        // The (long) cast drops any fractional part, so 15000.9 becomes 15000. A
                        // send failure is recorded in ret instead of being rethrown, so the outer
                        // wrapper reports it.
                        POS_Melbeza.Sale((long)_Price);
                        Line = 9;
                    }
                    catch (Exception exp)
                    {
                        Log.Error(exp, "");
                        _ = ret.AddReturnedValue(exp);
                    }
                }
                else if (_ConnectionType == EnumConnectionType.SSP)
                {
                    Line = 10;

                    // A factory left over from an earlier start is disposed first. A failure there
                    // is only logged, so a fresh factory is still created.
                    if (_pcfac != null)
                    {
                        try
                        {
                            _pcfac.Dispose();
                        }
                        catch (Exception exp)
                        {
                            Log.Error(exp, "On disposed _pcFac...");
                        }
                    }
                    Line = 11;
                    _pcfac = null;
                    Line = 12;
                    _pcfac = new PcPosFactory();
                    Line = 13;
                    // Removing the handler before adding it does nothing on a new factory and
                    // keeps a single subscription to Pcfac_PosResultReceived.
                    _pcfac.PosResultReceived -= Pcfac_PosResultReceived;
                    Line = 14;
                    _pcfac.PosResultReceived += Pcfac_PosResultReceived;
                    Line = 15;

                    // The IP field is passed as the LAN target. If it is rejected, the error is
                    // returned at once and no purchase starts.
                    if (!_pcfac.SetLan(SerialPortName_IP))
                    {
                        Line = 16;
                        return ret.AddError(EnSystem.Main, "ارتباط با شبکه برقرار نشد");
                    }
                    Line = 18;
                    // Set up with Farsi responses and the synchronous mode before the purchase
                    // call.
                    _pcfac.Initialization(
                        SSP1126.PcPos.Infrastructure.ResponseLanguage.Farsi, 0,
                        SSP1126.PcPos.Infrastructure.AsyncType.Sync);

                    Line = 19;
                    // Starts the purchase with the rial amount as a string. The result comes back
                    // through PosResultReceived.
                    _pcfac.PcStarterPurchase(_Price.ToString(), null, null, "", null);
                    Line = 20;
                }
                else if (_ConnectionType == EnumConnectionType.AsanPardakht)
                {
                    Line = 21;
                    // The timeout argument is 1000 * 60 * 5 = 300,000 ms, which is five minutes.
                    // The handler receives this instance as its sender.
                    var POS_AsanPardakht = new AsanPardakhtPOS(SerialPortName_IP, BaudRate_TCPPortNO, 1000 * 60 * 5);
                    Line = 22;
                    POS_AsanPardakht.StartTransaction(_Price, 99000);
                    Line = 23;
                    POS_AsanPardakht.pos_DataRecived += AsanPardakht_DataRecived;
                    Line = 24;
                }
                else if (_ConnectionType == EnumConnectionType.SAF0002)
                {
                    Line = 25;
                }
                else if (_ConnectionType == EnumConnectionType.Pasargad)
                {
                    Line = 27;
                    // The terminal reply may take longer than the load limit, so this run keeps its
                    // token until the form itself is disposed.
                    _receiveDataFromPosToken?.CancelAfter(Timeout.Infinite);
                    TcpClient client = null;

                    Line = 29;
                    try
                    {
                        Line = 30;
                        // Changes a process-wide ServicePointManager setting.
                        ServicePointManager.Expect100Continue = false;
                        Line = 31;
                        // Receive buffer of 10,025 bytes, which the single ReadAsync call below
                        // fills at most.
                        Byte[] resvCommand = new Byte[10025];

                        Line = 320;
                        // The TcpClient constructor connects at once, and an unreachable terminal
                        // throws SocketException. ushort.Parse limits the port to 0 through 65535,
                        // so a value such as 65536 throws OverflowException and goes to the
                        // general catch.
                        client = new TcpClient(_SerialPortName_IP, ushort.Parse(_BaudRate_TCPPortNO.ToString()));
                        Line = 33;
                        if (!client.Connected)
                        {
                            return ret.AddError(EnSystem.Main, "خطا در ارتباط دستگاه کارتخوان");
                        }
                        Line = 35;
                        NetworkStream stream = client.GetStream();

                        Line = 36;
                        // For a 15,000-rial price the three pieces build {"ServiceCode"
                        // :"1","Amount":"15000"}, which is then sent as ASCII bytes.
                        string jsonCommand = $@"{{""ServiceCode"" :""1";
                        Line = 37;
                        jsonCommand += $@""",""Amount"":""{_Price.ToString()}";
                        Line = 38;
                        jsonCommand += $@"""}}";
                        Line = 39;
                        Byte[] sendCommand = Encoding.ASCII.GetBytes(jsonCommand);
                        Line = 40;
                        stream.Write(sendCommand, 0, sendCommand.Length);
                        Line = 41;
                        // 180,000 ms is three minutes. ReadTimeout applies only to synchronous
                        // reads, so the same value is reused as the length of the delay that races
                        // ReadAsync.
                        stream.ReadTimeout = 180000;
                        Line = 420;
                        var readedTask = stream.ReadAsync(resvCommand, 0, resvCommand.Length, token);
                        // If the delay ends first, or a cancelled token ends it first, the client
                        // is closed and a TimeoutException goes to the general catch and into ret.
                        if (await Task.WhenAny(readedTask, Task.Delay(stream.ReadTimeout, token)) != readedTask)
                        {
                            client.Close();
                            throw new TimeoutException();
                        }
                        // Awaiting the finished read surfaces any exception it ended with.
                        await readedTask;

                        Line = 43;
                        string message = System.Text.Encoding.UTF8.GetString(resvCommand);

                        Line = 44;
                        // The reply is read as a flat JSON object of string-keyed values such as
                        // "ReturnCode" or "PAN". A nested object fails deserialization and lands
                        // in the general catch.
                        Dictionary<string, string> tmp = JsonConvert.DeserializeObject<Dictionary<string, string>>(message);
                        Line = 45;
                        client.Close();

                        Line = 46;
                        // Parsing also schedules the result dialog. The token passed here is the
                        // form's token, which no longer has the 60 s limit.
                        await ParseJsonAsync(tmp, token);
                        Line = 47;
                    }
                    catch (SocketException sexp)
                    {
                        // Socket errors are collected without logging, while other errors are also
                        // logged with the Line step.
                        _ = ret.AddReturnedValue(sexp);
                    }
                    catch (Exception exp)
                    {
                        _ = ret.AddReturnedValue(exp);
                        Log.Error(exp, $"#Line_{Line}");
                    }
                }
            }
            catch (Exception exp)
            {
                // Errors outside the per-branch catches are logged with the step and the port or
                // IP, and ret is returned as it stands.
                Log.Error(exp, $"#Line_{Line}\r\nSerialPortName_IP:{SerialPortName_IP}");
            }
            finally
            {
                sem.Release();
            }

            return ret;
        }

        /// <summary>
        /// Handles the Parsian and Pardakht Telvebex reply. It fills the result fields from the raw
        /// response, shows the message, and closes the dialog as OK or Cancel.
        /// </summary>
        private void ResponseReady(string raw_response)
        {
            try
            {
                // A new PcPosParsian is created only to obtain an empty response object. That
                // object is filled with the raw text and decoded by PosToPcManager.
                var response = new PcPosParsian().Response;

                response.RawResponse = raw_response;
                Classes.PosToPcManager pc = new Classes.PosToPcManager(response);
                PCPOSResponceBase pOSResponceBase = new PCPOSResponceBase();
                pOSResponceBase.RawResponse = raw_response;
                _DateM = pc.DateM;
                _Message = pc.Message;
                _TerminalCode = pc.TerminalCode;
                _CardNumber = pc.CardNumber;
                _RefrencedNumber = pc.RefrencedNumber;
                _SequenceNumber = pc.SequenceNumber;

                // A nonzero Result marks an error and replaces the message with the text from
                // ProcessResult(). With Result 0, _Error keeps its current value, which is false
                // for a new form.
                if (pc.Result != 0)
                {
                    _Error = true;
                    _Message = pc.ProcessResult();
                }
                FrmPcPosMessage frmMessage = null;
                if (_Error == true)
                {
                    frmMessage =
                        new FrmPcPosMessage(ContextGuid, Message, Error);
                }
                else
                {
                    frmMessage =
                        new FrmPcPosMessage(ContextGuid, "تراکنش با موفقیت انجام شد", Error);
                }

                frmMessage.TopMost = true;

                // The modal message and the closing are marshalled with Invoke, which also blocks
                // the calling thread until the user dismisses the message.
                Invoke(new Action(() =>
                {
                    frmMessage.ShowDialog(this);

                    if (Error == true)
                    {
                        DialogResult = DialogResult.Cancel;
                        Close();
                    }
                    else
                    {
                        DialogResult = DialogResult.OK;
                        Close();
                    }
                }));
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
            }
        }

        /// <summary>
        /// Maps the terminal's JSON keys onto the result fields, decides success from the return
        /// code, then shows the message on the UI thread and closes the form. It returns without
        /// showing anything if the token is cancelled or the form is disposed before the message is
        /// posted.
        /// </summary>
        private async Task ParseJsonAsync(Dictionary<string, string> values, CancellationToken token)
        {
            FrmPcPosMessage frmMessage;
            int line = 0;
            try
            {
                string returnCode = "";
                line = 5;
                foreach (KeyValuePair<string, string> keyValue in values)
                {
                    line = 6;
                    // PAN is taken only when it is not empty, so an empty value leaves the card
                    // number unchanged.
                    if (keyValue.Key == "PAN" && keyValue.Value.Length > 0)
                    {
                        line = 7;
                        _CardNumber = keyValue.Value;
                    }
                    else if (keyValue.Key == "TerminalNo")
                    {
                        line = 10;
                        _TerminalCode = keyValue.Value;
                    }
                    else if (keyValue.Key == "SerialTransaction")
                    {
                        line = 15;
                        _SequenceNumber = keyValue.Value;
                    }
                    else if (keyValue.Key == "TraceNumber")
                    {
                        line = 25;
                        _RefrencedNumber = keyValue.Value;
                    }
                    else if (keyValue.Key == "BIN")
                    {
                        line = 30;
                        // BIN replaces the bank name that was passed to the constructor.
                        _BankName = keyValue.Value;
                    }
                    else if (keyValue.Key == "ReturnCode")
                    {
                        line = 35;
                        // ReturnCode and ReasonCode write the same variable, so when both are
                        // present the one enumerated later wins.
                        returnCode = keyValue.Value;
                    }
                    else if (keyValue.Key == "ReasonCode")
                    {
                        line = 40;
                        returnCode = keyValue.Value;
                    }
                    else
                    {
                        // Unknown keys are only logged as warnings and do not fail the parse.
                        Log.Warning("Key(" + keyValue.Key + ")=>" + keyValue.Value);
                    }
                }

                line = 45;
                _DateM = DateTime.Now;

                frmMessage = null;
                line = 50;
                // Only "100" counts as success. Any other value is an error, including "" when
                // neither code key came back: "51" gives GetReason("51")'s text, and "" gives the
                // generic text with an empty code.
                if (returnCode == "100")
                {
                    line = 51;
                    _Message = "عملیات با موفقیت انجام شد";
                    _Error = false;
                }
                else
                {
                    line = 55;
                    _Message = GetReason(returnCode);
                    _Error = true;
                }
                line = 60;
                // Unlike the other handlers, this one also shows _Message on success, using the
                // text set just above.
                frmMessage = new FrmPcPosMessage(ContextGuid, _Message, Error) { TopMost = true };

                if (token.IsCancellationRequested || IsDisposed)
                {
                    return;
                }

                line = 65;
                // Polls every 100 ms until the window handle exists, since BeginInvoke needs one.
                // Cancellation or disposal ends the wait without showing anything.
                while (!IsHandleCreated)
                {
                    line = 66;
                    await Task.Delay(100).ConfigureAwait(true);
                    if (token.IsCancellationRequested || IsDisposed)
                    {
                        return;
                    }
                }

                line = 70;
                if (token.IsCancellationRequested || IsDisposed)
                {
                    return;
                }
                // BeginInvoke posts the dialog and returns, so this method finishes before the
                // user sees the message. The checks are repeated inside because the form may close
                // in the meantime.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        line = 75;
                        if (token.IsCancellationRequested || IsDisposed)
                        {
                            return;
                        }
                        TopMost = false;
                        this.CheckVisibility(nameof(ParseJsonAsync));
                        frmMessage.ShowDialog(this);
                        line = 80;
                        if (Error == true)
                        {
                            line = 81;
                            DialogResult = DialogResult.Cancel;
                            Close();
                        }
                        else
                        {
                            line = 85;
                            DialogResult = DialogResult.OK;
                            Close();
                        }
                    }
                    catch (Exception exp)
                    {
                        Log.Error(exp, $"#Line_{line}");
                    }
                }));
            }
            catch (Exception exp)
            {
                Log.Error(exp, $"#Line_{line}");
            }
        }

        /// <summary>
        /// Turns a reason-code string into a user message. Matching is exact on the text, so "05"
        /// does not match "5" and falls to the default, which appends the code: "77" gives the
        /// generic text followed by 77.
        /// </summary>
        private string GetReason(string resoneCode)
        {
            try
            {
                switch (resoneCode)
                {
                    case "1":
                        return "به صادر کننده کارت ارجاع گردد";

                    case "2":
                        return "تراکنش اصلاحیه قبلی با موفقیت انجام شد";

                    case "3":
                        return "پذیرنده کارت نامعتبر است";

                    case "4":
                        return "شماره مرجع تراکنش تکراری است";

                    case "5":
                        return "تراکنش نامعتبر است ";

                    case "6":
                        return "خطای داخلی سوییچ صادر کننده کارت";

                    case "7":
                        return "شناسه قبض نادرست است";

                    case "8":
                        return "شناسه پرداخت نادرست است";

                    case "9":
                        return " درخواست قبلی در حال انجام است";

                    case "10":
                        return "تراکنش اصلی در سیستم موجود نمی باشد ";

                    case "11":
                        return "کد پردازش تراکنش اصلی معتبر نمی باشد ";

                    case "12":
                        return "رمز مورد نیاز است";

                    case "13":
                        return "مبلغ نامعتبر است ";

                    case "14":
                        return "شماره کارت نامعتبر است";

                    case "15":
                        return "سرویس درخواستی موجود نمی باشد";

                    case "16":
                        return "شماره کارت با شماره کارت تراکنش اصلی یکسان نمی  باشد";

                    case "17":
                        return "انجام تراکنش توسط کاربر لغو شد";

                    case "18":
                        return "در حال حاضر ارائه سرویس امکان پذیر نمی باشد";

                    case "19":
                        return "تراکنش را دوباره انجام دهید";

                    case "20":
                        return "سیستم دچار اشکال شده است";

                    case "30":
                        return "زمان درخواست خارج از بازه زمانی اجرای عملیات می باشد";

                    case "31":
                        return "صادر کننده کارت نامعتبر است";

                    case "32":
                        return "تاریخ انقضای کارت گذشته است";

                    case "35":
                        return "پذیرنده با بانک تماس بگیرید";

                    case "36":
                        return "کارت محدود شده است";

                    case "38":
                        return "تعداد دفعات وارد کردن رمز بیش از حد مجاز است";

                    case "41":
                        return "کارت نامعتبر است";

                    case "42":
                        return "مشتری در سامانه متمرکز معتبر نمی باشد";

                    case "43":
                        return "حساب فروشنده معتبر نمی باشد";

                    case "51":
                        return "موجودی حساب کافی نیست";

                    case "55":
                        return "رمز نادرست است";

                    case "57":
                        return "دارنده کارت مجاز به انجام این تراکنش نیست";

                    case "58":
                        return "پایانه مجاز به انجام این تراکنش نیست";

                    case "59":
                        return "رمز شارژ با مبلغ مورد نظر موجود نیست";

                    case "61":
                        return "مبلغ برداشت وجه بیش از حد مجاز است";

                    case "65":
                        return "دفعات برداشت وجه بیش از حد مجاز است";

                    case "68":
                        return "پاسخی از صادر کننده کارت دریافت نشد";

                    case "70":
                        return "کد کاربری یا رمز عبور نامعتبر است";

                    case "79":
                        return "کارت غیر فعال است";

                    case "83":
                        return "صادر کننده کارت غیر فعال است";

                    case "90":
                        return "سیستم در حال انجام عملیات پایان روز کاری است , بعدا سعی کنید";

                    case "99":
                        return "با پشتیبانی تماس بگیرید";

                    case "114":
                        return "عملیات توسط کاربر کنسل شد";

                    default:
                        return "خطا در عملیات .کد خطا:" + resoneCode;
                }
            }
            catch (Exception exp)
            {
                // Failures here go to WebErrorLog instead of Serilog, and the same generic text is
                // returned below.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(exp, "ResoneCode:" + resoneCode);
            }
            return "خطا در عملیات .کد خطا:" + resoneCode;
        }

        /// <summary>
        /// Async void event handler for the SSP factory. It copies the masked card, description,
        /// trace number, RRN and terminal id into the fields, waits for a window handle, then shows
        /// the response description and closes the form. All exceptions are caught inside, because
        /// an async void method has no caller to receive them.
        /// </summary>
        private async void Pcfac_PosResultReceived(
            SSP1126.PcPos.Infrastructure.PosResult posResult)
        {
            int line = 0;
            string desc = "";
            try
            {
                _CardNumber = posResult.CardNumberMask;
                line = 1;
                _Message = posResult.ResponseDescription;
                line = 2;
                _SequenceNumber = posResult.TraceNumber;
                line = 3;
                _DateM = DateTime.Now;
                line = 4;
                _RefrencedNumber = posResult.RRN;
                line = 5;
                _TerminalCode = posResult.TerminalId;
                line = 6;
                FrmPcPosMessage frmMessage = null;
                line = 7;
                // Only "0" or "00" means success; any other code, such as "05", sets _Error.
                if (posResult.ResponseCode.Equals("0") ||
                    posResult.ResponseCode.Equals("00"))
                {
                    _Error = false;
                }
                else
                {
                    _Error = true;
                }

                // desc holds a JSON text form of posResult and is used only by the error log in
                // the outer catch.
                desc = PacketParser.Json.ToStringJson(
                    $"posResult:{posResult}", false);

                line = 80;

                // The terminal's ResponseDescription is shown on success too, not a fixed success
                // text.
                frmMessage = new FrmPcPosMessage
                    (ContextGuid, posResult.ResponseDescription, Error)
                { TopMost = true };

                line = 90;
                // A separate 60 s source, independent of the form's token, bounds the wait for a
                // window handle. Closing the form does not cancel it, so disposal is detected
                // through IsDisposed.
                var tokenSource = new CancellationTokenSource(60000);
                CancellationToken token = tokenSource.Token;

                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                line = 91;
                while (!IsHandleCreated)
                {
                    line = 92;
                    await Task.Delay(100);

                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                }

                line = 93;

                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                line = 94;
                // Same pattern as ParseJsonAsync: re-check on the UI thread, then show the modal
                // message and close with the matching result.
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return;
                        }
                        TopMost = false;
                        line = 10;
                        this.CheckVisibility(nameof(Pcfac_PosResultReceived));
                        frmMessage.ShowDialog(this);
                        line = 11;
                        if (Error == true)
                        {
                            line = 12;
                            DialogResult = DialogResult.Cancel;
                            Close();
                        }
                        else
                        {
                            line = 13;
                            DialogResult = DialogResult.OK;
                            Close();
                        }
                    }
                    catch (Exception exp)
                    {
                        Log.Error(exp, "");
                    }
                }));
            }
            catch (Exception exp)
            {
                Log.Error(exp, $"#Line_{line}\r\n" +
                    $"#desc:{desc}");
            }
        }

        #region AsanPardakht
        /// <summary>
        /// Blocks the calling thread in 200 ms steps until the form has a window handle, for at
        /// most 60 s. Copying the result and showing the message happen later on the UI thread
        /// through BeginInvoke.
        /// </summary>
        private void AsanPardakht_DataRecived(AsanPardakhtPOS sender, PosInterface.TransactionResult e)
        {
            int line = 1;
            CancellationToken token = new CancellationTokenSource(60000).Token;
            while (!IsHandleCreated)
            {
                Task.Delay(200).Wait();

                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }
            }

            try
            {
                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return;
                        }
                        // The fields are copied inside the posted action, so they change on the UI
                        // thread just before the message is shown.
                        _Error = sender.HasError;
                        line = 2;
                        _DateM = DateTime.Now;
                        line = 3;
                        _CardNumber = sender.CardNumber;
                        line = 4;
                        _MerchantCode = sender.MerchantCode;
                        line = 5;
                        _SequenceNumber = sender.SequenceNumber;
                        line = 6;
                        _RefrencedNumber = sender.ReferenceNumber;
                        line = 7;
                        _TerminalCode = sender.TerminalCode;
                        line = 8;
                        _Message = sender.ErrorMessage;

                        line = 9;
                        line = 10;
                        // Same text choice as the other handlers: the sender's ErrorMessage on
                        // error, and the fixed success text otherwise.
                        Form frmMessage = _Error ? (Form)new FrmPcPosMessage(ContextGuid, Message, Error) : (Form)new FrmPcPosMessage(ContextGuid, "تراکنش با موفقیت انجام شد", Error);
                        line = 11;
                        TopMost = false;
                        line = 12;
                        frmMessage.TopMost = true;
                        line = 13;
                        this.CheckVisibility(nameof(AsanPardakht_DataRecived));
                        frmMessage.ShowDialog(this);

                        line = 14;
                        if (Error == true)
                        {
                            line = 15;
                            DialogResult = DialogResult.Cancel;
                            Close();
                        }
                        else
                        {
                            line = 16;
                            DialogResult = DialogResult.OK;
                            Close();
                        }
                    }
                    catch (Exception exp)
                    {
                        Log.Error(exp, "");
                    }
                }));
            }
            catch (Exception exp)
            {
                // Only a failure to post the action lands here, logged with the step; errors
                // inside the action are logged by the inner catch.
                Log.Error(exp, $"Error in Line {line}");
            }
        }
        #endregion

        private void FRMPos_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Disposes the form right after it closes, which cancels the terminal token through
            // the Dispose override.
            Dispose(true);
        }

        /// <summary>
        /// Reports disposed when either the base form or the local flag says so. Calls inside this
        /// class, including the guards in the result handlers, resolve to this property.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;
    }
}
