/*
 * Runs one card payment on an external terminal while a small waiting dialog stays open. The
 * constructor stores the connection settings and converts the amount to Rial. FRMPos_Load starts
 * ReceivedDataFromPosAsync on a pool thread, which calls ReceivedDataFromPosAsync_ to choose a
 * branch by EnumConnectionType. Each branch either starts the sale and waits for a device event
 * (ResponseReady, Melbeza_DataRecived, Pcfac_PosResultReceived, AsanPardakht_DataRecived) or waits
 * for the answer inline and then calls ShowReasonAsync. Every result path fills the shared result
 * fields, shows FrmPcPosMessage modally and closes this form with DialogResult OK or Cancel, and
 * callers then read the public properties. Closing disposes the form and cancels the shared token,
 * which several display paths check before they show anything.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Text;
using DevComponents.DotNetBar;
using PacketParser.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Assistance.MultiLingual;
using FormCustom.Cache;
using FormCustom;
using System.Threading.Tasks;
using Serilog;
using Newtonsoft.Json;
using SSP1126.PcPos.Infrastructure;
using System.Drawing.Text;
namespace Pos2PC
{
    public partial class FRMPos : CacheBaseForm
    {
        /// <summary>
        /// Read only through the IsDisposed property at the end of the class, where it is OR'd with
        /// the base flag.
        /// </summary>
        private bool _isDisposed = false;
        /// <summary>
        /// Passed to every branch as the device's port or numeric connection setting. The Pasargad
        /// branch parses its text as a ushort TCP port, so a value above 65535 fails there.
        /// </summary>
        private long _BaudRate_TCPPortNO = 0;
        /// <summary>
        /// Always in Rial once the constructor finishes, because a Toman input is multiplied by 10.
        /// Stays 0 if the constructor throws before assigning it.
        /// </summary>
        private decimal _Price = 0;
        private int _numPort = 0;

        /// <summary>
        /// Kept in a field so FRMPos_FormClosing can close this device's ports after the exchange
        /// has started.
        /// </summary>
        MelbezaPos POS_Melbeza = null;
        MellatPOS POS_Mellat = null;
        SamanKishPOS POS_SamanKish = null;
        AsanPardakhtPOS POS_AsanPardakht = null;
        /// <summary>
        /// Outcome flag shared by all result paths; true means the terminal reported a failure. It
        /// picks the DialogResult (Cancel or OK) and the text of FullDescription.
        /// </summary>
        bool _Error = false;
        /// <summary>
        /// Selects the branch that ReceivedDataFromPosAsync_ takes.
        /// </summary>
        private EnumConnectionType _ConnectionType;
        /// <summary>
        /// Held across calls so that a new SSP run can dispose the previous factory and
        /// FRMPos_FormClosing can dispose the current one.
        /// </summary>
        private SSP1126.PcPos.BaseClasses.PcPosFactory _pcfac = null;

        /// <summary>
        /// Starts as a source that never cancels by itself. FRMPos_Load replaces it with a 60 s
        /// source and Dispose cancels it. ShowReasonAsync and the error display in
        /// ReceivedDataFromPosAsync test its token before they show anything.
        /// </summary>
        CancellationTokenSource _receiveDataFromPosToken = new CancellationTokenSource();
        /// <summary>
        /// Set by the constructor; the Pasargad reply can overwrite it with its BIN value.
        /// </summary>
        string _BankName = "";
        string _SerialPortName_IP = "";
        string _TextOnCustomerFish = "";
        string _TextOnStoreFish = "";


        /// <summary>
        /// Result fields. Each result path overwrites the fields its device reports and leaves the
        /// others alone, so after a finished sale a field can still hold its initial value. For
        /// example, the Belrotor path never sets _DateM or _MerchantCode.
        /// </summary>
        DateTime _DateM = DateTime.Now;
        string _CardNumber = "";
        string _MerchantCode = "";
        string _SequenceNumber = "";
        string _RefrencedNumber = "";
        string _TerminalCode = "";
        string _SanadNO = "";
        string _Message = "";
        /// <summary>
        /// Any exception in the body is logged and swallowed, so the form is still built. An
        /// unknown currencyMode throws before _Price and the labels are set, which leaves _Price at
        /// 0 and labelX2 empty.
        /// </summary>
        public FRMPos(string contextGuid, string bankName, EnumConnectionType connectionType, string serialPortNameIp, long baudRateTcpPortNo, decimal price, string textOnCustomerFish, string textOnStoreFish, EnCurreny currencyMode) : base(contextGuid)
        {
            try
            {
                // Must run first, because the label assignments below use the designer controls.
                InitializeComponent();

                this._BankName = bankName;
                this._SerialPortName_IP = serialPortNameIp;
                this._BaudRate_TCPPortNO = baudRateTcpPortNo;
                this._ConnectionType = connectionType;
                switch (currencyMode)
                {
                    case EnCurreny.Rial:
                        this._Price = price;
                        break;
                    case EnCurreny.Toman:
                        // Converts Toman to Rial: a price of 1500 becomes 15000. Decimal keeps the
                        // input's scale, so 12.50 becomes 125.00, and the devices receive that
                        // text with its decimal places.
                        this._Price = price * 10;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(currencyMode));
                }

                this._TextOnCustomerFish = textOnCustomerFish;
                this._TextOnStoreFish = textOnStoreFish;

                // N0 shows whole units with the culture's group separator, so 15000 appears as
                // 15,000 under an English culture.
                labelX2.Text = _Price.ToString("N0");
                labelX4.Text = bankName;
                labelX6.Text = serialPortNameIp;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Only releases device resources. DialogResult and disposal of the form are handled by
        /// whichever path closes it and by FRMPos_FormClosed.
        /// </summary>
        private void FRMPos_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                // Disposal runs on a pool task, so closing the form does not wait for ports or the
                // factory to shut down. POS_Melbeza is cleared so later code sees no live Melbeza
                // connection.
                Task.Run(() =>
                {
                    try
                    {
                        _pcfac?.Dispose();
                        if (POS_Melbeza != null)
                            POS_Melbeza.closePorts();
                        POS_Melbeza = null;
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Handles a result reported by a MellatPOS device. It copies the device's fields, supplies
        /// a message from the return code when the device gave none, shows the outcome modally and
        /// closes this form.
        /// </summary>
        void Mellat_DataRecived(MellatPOS sender, POS_PC.Transaction.return_codes e)
        {
            try
            {
                // HasError alone decides success; the return code e only chooses the text.
                _Error = sender.HasError;

                _DateM = DateTime.Now;
                _CardNumber = sender.CardNumber;
                _MerchantCode = sender.MerchantCode;
                _SequenceNumber = sender.SequenceNumber;
                _RefrencedNumber = sender.ReferenceNumber;
                _TerminalCode = sender.TerminalCode;
                _Message = sender.ErrorMessage;

                // The device's own ErrorMessage takes priority, and this switch runs only when
                // that message is blank or whitespace. RXR_OK also gets a text here, but on
                // success the dialog below shows its fixed success text instead of _Message.
                if (_Message.Trim() == "")
                {
                    switch (e)
                    {
                        case POS_PC.Transaction.return_codes.RXR_AMOUNT_ERROR:
                            _Message = "ERR_PC_CALCULATE_CRC_ERROR";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_INVALID_AMOUNT:
                            _Message = "ERR_PC_INVALID_AMOUNT";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_INVALID_ID_ACCOUNT:
                            _Message = "ERR_PC_INVALID_INPUT_ACCOUNTID";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_INVALID_ID_BILL:
                            _Message = "ERR_PC_INVALID_INPUT_BILLID";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_INVALID_MERCHANT_MESSAGE:
                            _Message = "ERR_PC_INVALID_INPUT_MERCHANT_MESSAGE";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_INVALID_MULTI_AMOUNT:
                            _Message = "ERR_PC_INVALID_INPUT_MULTI_PAYMENT_AMOUNT";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_INVALID_MULTI_LIST:
                            _Message = "ERR_PC_INVALID_INPUT_MULTI_PAYMENT_REQUEST_LIST";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_INVALID_ID_PAYER:
                            _Message = "ERR_PC_INVALID_INPUT_PAYERID";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_INVALID_ID_PAY:
                            _Message = "ERR_PC_INVALID_INPUT_PAYID";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_INVALID_PORT_NAME:
                            _Message = "ERR_PC_INVALID_INPUT_PORTNAME";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_INVALID_REF_NUM:
                            _Message = "ERR_PC_INVALID_INPUT_REFERENCE_NUMBER";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_INVALID_TCP_P_n:
                            _Message = "ERR_PC_INVALID_INPUT_TCP_SOCKET_PORT";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_INVALID_TCP_R_T:
                            _Message = "ERR_PC_INVALID_INPUT_TCP_SOCKET_RECEIVED_TIMEOUT";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_INVALID_REPLY_TIMEOUT:
                            _Message = "ERR_PC_INVALID_INPUT_TIMEOUT";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_INVALID_OPEN_PORT_NAME:
                            _Message = "ERR_PC_INVALID_PORT_NAME";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_INVALID_OPEN_PORT_PARAM:
                            _Message = "ERR_PC_INVALID_PORT_PARAMETERS";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_INVALID_OPEN_PORT_STATE:
                            _Message = "ERR_PC_INVALID_PORT_STATE";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_INVALID_COMMUNICATION_MODE:
                            _Message = "ERR_PC_INVALID_POSPC_COMMUNICATION_TYPE";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_WRONG_POS_TYPE:
                            _Message = "ERR_PC_INVALID_REC_PROCESS_CODE";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_INVALID_RECIEVE_SIZE:
                            _Message = "ERR_PC_INVALID_REC_SIZE";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_EMPTY_RESULT_IN_READ_PORT:
                            _Message = "ERR_PC_NULL_STR_IN_READ_PORT";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_EMPTY_RESULT_TO_WRITE_PORT:
                            _Message = "ERR_PC_NULL_STR_TO_WRITE_IN_PORT";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_PORT_ERROR_ACCESS:
                            _Message = "خطا در دسترسی به پورت";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_EXPTION_FOR_RECIVE:
                            _Message = "ERR_PC_PORT_EXCEPTION_FOR_REC";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_OPEN_PORT:
                            _Message = "خطا در باز کردن پورت";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_READ_PORT_TIMEOUT:
                            _Message = "خطای پایان زمان انتظار جهت دریافت";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_WRITE_PORT_TIMEOUT:
                            _Message = "خطای پایان زمان انتظار جهت ارسال";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_ERROT_IN_MAKING_MESSEGE:
                            _Message = "خطا در آماده کردن پیغام ارسالی به دستگاه";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_OPEN_TCP:
                            _Message = "خطا در باز کردن سوکت شبکه";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_ERROR_RECIVE_TCP:
                            _Message = "خطا در دریافت از طریق سوکت شبکه";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_ERROR_SEND_TCP:
                            _Message = "امکان ارسال داده از طریق سوکت وجود ندارد";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_SWIPE_CARD:
                            _Message = "خطا در کشیدن کارت";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_ERROR_INTERFACE:
                            _Message = "خطا در تبادل اطلاعات کارتخوان";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_CREDIT_TRX_FAILED:
                            _Message = "تراکنش با خطا مواجه شد";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_INVALID_DATE:
                            _Message = "تاریخ وارد شده معتبر نیست";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_INVALID_ID_ACCOUNT_SIZE:
                            _Message = "خطا در ورودی شماره حساب";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_INVALID_DATE_SIZE:
                            _Message = "خطا در تاریخ";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_INVALID_AMOUNT_SIZE:
                            _Message = "مبلغ وارد شده غیر مجاز است";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_INVALID_ID_BILL_SIZE:
                            _Message = "صورتحساب وارد شده اشتباه است";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_INVALID_ID_PAYER_SIZE:
                            _Message = "شناسه پردازنده وارد شده معتبر نمیباشد";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_INVALID_ID_PAY_SIZE:
                            _Message = "شناسه پرداخت وارد شده معتبر نمیباشد";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_INVALID_ID_PAY_A_SIZE:
                            _Message = "شناسه واریز وارد شده معتبر نمیباشد";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_INVALID_MULTI_AMOUNT_SIZE:
                            _Message = "مبلغ وارد شده جهت چند پرداختی معتبر نمیباشد";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_REQ_TIME_ERR:
                            _Message = "خطا در تاریخ";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_ERROR_GENERAL:
                            _Message = "خطای متفرقه";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_ERROR_PRINTER:
                            _Message = "خطا در چاپگر";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_ERROR_REPLY_TIMOUT:
                            _Message = "خطا؛ پاسخ دیر دریافت شد";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_ERROR_SEND_TRANSACTION:
                            _Message = "خطا در ارسال تراکنش";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_ERROR_TAR_HRS_VALIDATON:
                            _Message = "تاریخ تراکنش مورد تایید نمیباشد";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_USER_CANCEL:
                            _Message = "لغو توسط کاربر";
                            break;
                        case POS_PC.Transaction.return_codes.RXR_OK:
                            _Message = "تراکنش با موفقیت انجام شد";
                            break;
                        default:
                            // Any return code not listed above falls back to a generic text.
                            _Message = "خطای نامشخص";
                            break;
                    }
                }

                // On failure the dialog shows the Message property, which reads _Message. On
                // success it shows a fixed text, whatever _Message holds.
                FrmPcPosMessage f;
                if (_Error)
                    f = new FrmPcPosMessage(base.ContextGuid, Message, Error);
                else
                    f = new FrmPcPosMessage(base.ContextGuid, "تراکنش با موفقیت انجام شد", Error);

                Utilities.CheckVisibility(this);
                // ShowDialog blocks this handler until the message dialog closes, so this form
                // closes only after the user dismisses the result.
                f.ShowDialog(this);
                
                if (Error)
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    this.Close();
                }
                else
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
                System.Windows.Forms.MessageBox.Show("خطا در ارتباط دستگاه کارتخوان\r\n" + ex.Message, "پیغام سیستم", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand, System.Windows.Forms.MessageBoxDefaultButton.Button1, System.Windows.Forms.MessageBoxOptions.RightAlign);
            }
        }

        /// <summary>
        /// Handles the event that MelbezaPos raises after Sale. Unlike Mellat_DataRecived, it takes
        /// the device's ErrorMessage as it is, with no fallback text.
        /// </summary>
        void Melbeza_DataRecived(object sender, PcPosClassLibrary.DataRecievedArgs e)
        {
            try
            {
                this._Error = e.recievedData.HasError;
                this._DateM = DateTime.Now;
                this._CardNumber = e.recievedData.CardNumber;
                this._MerchantCode = e.recievedData.MerchantCode;
                this._SequenceNumber = e.recievedData.SequenceNumber;
                this._RefrencedNumber = e.recievedData.ReferenceNumber;
                this._TerminalCode = e.recievedData.TerminalCode;
                this._Message = e.recievedData.ErrorMessage;
                FrmPcPosMessage f;
                if (_Error)
                    f = new FrmPcPosMessage(base.ContextGuid, Message, Error);
                else
                    f = new FrmPcPosMessage(base.ContextGuid, "تراکنش با موفقیت انجام شد", Error);

                // This form stops being topmost before the result dialog opens over it.
                this.TopMost = false;
                Utilities.CheckVisibility(this);
                f.ShowDialog(this);


                if (Error)
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    this.Close();
                }
                else
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                // An exception here is only logged, and the form stays open until the user cancels
                // it.
                Serilog.Log.Error(ex, "");
            }
        }


        /// <summary>
        /// For most paths this is the local time at which the result was stored. ResponseReady
        /// takes the value from PosToPcManager, and the Belrotor branch leaves it at the form's
        /// creation time.
        /// </summary>
        public DateTime DateM
        {
            get { return _DateM; }
        }

        /// <summary>
        /// The SSP path stores the masked number (CardNumberMask); the other paths store whatever
        /// the device sends.
        /// </summary>
        public string CardNumber
        {
            get { return _CardNumber; }
        }

        public string SanadNO
        {
            get { return _SanadNO; }
        }

        public string MerchantCode
        {
            get { return _MerchantCode; }
        }

        public string SequenceNumber
        {
            get { return _SequenceNumber; }
        }

        /// <summary>
        /// The mappings differ by device. The SSP path stores RRN here and TraceNumber in
        /// SequenceNumber, while the Belrotor path stores TransactionNo here and Rrn in
        /// SequenceNumber.
        /// </summary>
        public string RefrencedNumber
        {
            get { return _RefrencedNumber; }
        }

        /// <summary>
        /// The Belrotor path fills this from MerchantId.
        /// </summary>
        public string TerminalCode
        {
            get { return _TerminalCode; }
        }

        /// <summary>
        /// True only after a path has reported a failure. It is false before any result and after a
        /// user cancel, so callers should check DialogResult as well.
        /// </summary>
        public bool Error
        {
            get { return this._Error; }
        }

        public string Message
        {
            get { return this._Message; }
        }

        public string SerialPortName_IP
        {
            get { return _SerialPortName_IP; }
        }

        public long BaudRate_TCPPortNO
        {
            get { return _BaudRate_TCPPortNO; }
        }

        /// <summary>
        /// Cancels without a result. _Error keeps its value (false unless a result has arrived), so
        /// DialogResult is what tells the caller that no payment completed. Closing leads to
        /// FRMPos_FormClosed, which disposes the form and cancels the token that late displays
        /// check.
        /// </summary>
        private void BTNCancelTran_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        private void FRMPos_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on in the designer, so Escape reaches this handler even when a child
            // control has focus. PerformClick reuses the button's cancel path.
            if (e.KeyCode == Keys.Escape)
                BTNCancelTran.PerformClick();
        }

        /// <summary>
        /// Gives the caller a one-line summary: the error message on failure, otherwise the fixed
        /// prefix followed by RefrencedNumber.
        /// </summary>
        public string FullDescription
        {
            get
            {
                if (this.Error)
                    return this.Message;
                else
                    return "مرجع=" + this.RefrencedNumber;
            }
        }

        /// <summary>
        /// Cancels any earlier source and creates one that cancels itself after 60000 ms (60 s).
        /// Every later result display checks this token, so a result that arrives after 60 s, or
        /// after the form is disposed, is never shown; a Pasargad run lifts the 60 s limit. The
        /// exchange runs on a pool thread so the dialog keeps pumping messages while it waits.
        /// </summary>
        private void FRMPos_Load(object sender, EventArgs e)
        {
            CancellationToken token;
            try
            {
                // Cancels the old source first, so any display still waiting on its token gives up
                // before the new run starts.
                _receiveDataFromPosToken?.Cancel();
                _receiveDataFromPosToken = new CancellationTokenSource(60000);
                // Captured in a local so the task keeps this run's token even if Dispose later
                // replaces the field or sets it to null.
                token = _receiveDataFromPosToken.Token;
                // Not awaited: Load returns at once, and the task's own handlers log failures and
                // show them.
                Task.Run(() => ReceivedDataFromPosAsync(token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// May run more than once, since FRMPos_FormClosed calls it before any later disposal.
        /// Setting the field to null makes later calls skip the token steps.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Cancel must come before Dispose, because calling Cancel on a disposed
                // CancellationTokenSource throws ObjectDisposedException.
                _receiveDataFromPosToken?.Cancel();
                _receiveDataFromPosToken?.Dispose();
                _receiveDataFromPosToken = null;
                components?.Dispose();
                // Any exception during disposal is logged and not rethrown.
                base.Dispose(disposing);
            }
            catch(Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Runs the device exchange. If the exchange returns an error while the form is alive and
        /// the token is not cancelled, this method shows the error on the UI thread.
        /// </summary>
        async Task ReceivedDataFromPosAsync(CancellationToken token)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // Gives the dialog half a second before the exchange starts. Closing within that
                // time cancels the token, so the exchange never begins.
                await Task.Delay(500);
                if (token.IsCancellationRequested)
                    return;

                // AddReturnedValue merges the inner result, so errors collected by a branch show
                // up in ret.HasError.
                ret.AddReturnedValue(await ReceivedDataFromPosAsync_(token));
                if (token.IsCancellationRequested)
                    return;

                return;
            }
            catch (ThreadAbortException) { return; }
            catch (OperationCanceledException) { return; }
            catch (Exception ex)
            {
                // Cancellation and thread aborts return above with ret left empty, so no error is
                // shown for them. Any other exception is logged and added to ret, so the finally
                // block shows it.
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
                return;
            }
            finally
            {
                // Placed in finally so the check covers both a normal return and a caught
                // exception.
                if (ret.HasError && !this.IsDisposed && !token.IsCancellationRequested)
                {
                    // BeginInvoke needs a window handle. Without one, the else branch runs
                    // FrmShowErrorMessage in a new message loop on this pool thread, which blocks
                    // the thread until that form closes.
                    if (this.IsHandleCreated)
                    {
                        // BeginInvoke only queues the async lambda and does not observe the Task
                        // it returns, so the try/catch inside is what logs a failure of
                        // ShowReturnedSavedFuncInfoAsync.
                        this.BeginInvoke(new Func<Task>(async () =>
                        {
                            try
                            {
                                await this.ShowReturnedSavedFuncInfoAsync(ret, "خطا در ارتباط با پایانه");
                            }
                            catch(Exception ex)
                            {
                                Log.Error(ex, "");
                            }
                        }));
                    }
                    else
                        System.Windows.Forms.Application.Run(new FrmShowErrorMessage(base.ContextGuid, ret, "خطا در ارتباط با پایانه", MessageBoxButtons.OK, false, LanguageTypes.Farsi));
                }
            }


        }
        /// <summary>
        /// Line records the last step reached and is written to the log when an exception is
        /// caught. The values are progress markers, not source positions, so keep them distinct
        /// within a branch. Most branches only start the transaction and return; the result arrives
        /// later through an event. Pasargad and Belrotor wait for the answer inline.
        /// </summary>
        async Task<ReturnedSaveFuncInfo> ReceivedDataFromPosAsync_(CancellationToken token)
        {
            int Line = 0;
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // Released in the finally block on every exit, including the early returns inside the
            // branches.
            SemaphoreSlim sem = new SemaphoreSlim(1, 1);
            try
            {
                await sem.WaitAsync();
                Line = 1;

                #region پارسیان
                // Parsian serial branch. The transaction is sent from the UI thread through
                // Invoke, and the reply arrives later through GetResponse into ResponseReady.
                if (_ConnectionType == EnumConnectionType.ParsianBitellSerial)
                {
                    PacketParser.PosToPc.TejaratElectronicParsian.PcPosParsian pcpospars = new PacketParser.PosToPc.TejaratElectronicParsian.PcPosParsian();
                    // The amount is sent as the decimal's Rial text, for example 15000.
                    pcpospars.Amount = _Price.ToString();
                    pcpospars.ConnectionType = PacketParser.PosToPc.TejaratElectronicParsian.PcPosParsian.cnType.Com;
                    pcpospars.Ip = SerialPortName_IP;
                    pcpospars.Port = (int)BaudRate_TCPPortNO;
                    // Invoke blocks this pool thread until the UI thread has subscribed and sent.
                    // Subscribing before Send_transaction means that even a fast reply reaches
                    // ResponseReady.
                    this.Invoke(new Action(() =>
                    {
                        pcpospars.GetResponse += new PacketParser.PosToPc.PcPosBase.ResponseEventHandler(ResponseReady);
                        pcpospars.Send_transaction();
                    }));
                }
                #endregion

                #region پرداخت نوین
                else if (_ConnectionType == EnumConnectionType.PardakhtTelvebex)
                {
                    // Uses the same pattern as the Parsian branch. Its reply is also handled by
                    // ResponseReady, which parses it with the Parsian response parser.
                    PacketParser.PosToPc.PardakhtTelvebex.PCPOSPardakhtTelvebex pardakhtTelvebex = new PacketParser.PosToPc.PardakhtTelvebex.PCPOSPardakhtTelvebex();
                    pardakhtTelvebex.Amount = _Price.ToString();
                    pardakhtTelvebex.ConnectionType = PacketParser.PosToPc.PcPosBase.cnType.Com;
                    pardakhtTelvebex.Ip = SerialPortName_IP;
                    pardakhtTelvebex.Port = (int)BaudRate_TCPPortNO;
                    this.Invoke(new Action(() =>
                    {
                        pardakhtTelvebex.GetResponse += new PacketParser.PosToPc.PcPosBase.ResponseEventHandler(ResponseReady);
                        pardakhtTelvebex.Send_transaction();
                    }));
                }
                #endregion

                #region Melbeza
                else if (_ConnectionType == EnumConnectionType.MelbezaTCP)
                {
                    Line = 6;
                    // The field keeps this instance so FRMPos_FormClosing can close its ports.
                    POS_Melbeza = new MelbezaPos((int)BaudRate_TCPPortNO, SerialPortName_IP);
                    Line = 7;
                    // The handler is attached before Sale, so the result event has a listener when
                    // it fires.
                    POS_Melbeza.pos_DataRecived += new MelbezaPos.pos_DataRecivedEventHandler(Melbeza_DataRecived);
                    Line = 8;

                    try
                    {
                        // The cast truncates any fraction toward zero: 1234.9 becomes 1234. An
                        // exception from Sale is logged and returned, so the error is shown.
                        POS_Melbeza.Sale((long)_Price);
                        Line = 9;
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                        ret.AddReturnedValue(ex);
                    }
                }
                #endregion

                #region سداد
                else if (_ConnectionType == EnumConnectionType.SSP_v1126)
                {
                    // SSP branch. Each run gets a new factory, and the answer comes back through
                    // Pcfac_PosResultReceived.
                    Line = 10;
                    if (_pcfac != null)
                    {
                        try
                        {
                            // A failure while disposing the old factory is logged and does not
                            // stop the new run.
                            _pcfac.Dispose();
                        }
                        catch(Exception ex){
                            Serilog.Log.Error(ex, "On disposed _pcFac...");
                        }
                    }
                    Line = 11;
                    _pcfac = null;
                    Line = 12;
                    _pcfac = new SSP1126.PcPos.BaseClasses.PcPosFactory();

                    Line = 13;
                    // Removing the handler before adding it keeps at most one subscription on this
                    // instance.
                    this._pcfac.PosResultReceived -= Pcfac_PosResultReceived;
                    Line = 14;
                    this._pcfac.PosResultReceived += Pcfac_PosResultReceived;

                    Line = 15;
                    // SetLan receives the address text. A false result ends the run with an error,
                    // which ReceivedDataFromPosAsync then shows.
                    if (this._pcfac.SetLan(SerialPortName_IP) == false)
                    {
                        Line = 16;
                        return ret.AddError("ارتباط با شبکه برقرار نشد");
                    }
                    Line = 18;
                    this._pcfac.Initialization(ResponseLanguage.Farsi, 0, AsyncType.Enable);
                    Line = 19;
                    // Starts the purchase with the Rial amount as text. Nothing is awaited here;
                    // the result arrives later through the event.
                    this._pcfac.PcStarterPurchase(_Price.ToString());
                    Line = 20;
                }
                #endregion

                #region اسان پرداخت
                else if (_ConnectionType == EnumConnectionType.AsanPardakht)
                {
                    Line = 21;
                    // The numeric arguments here and in StartTransaction are passed as written.
                    // The result comes back through AsanPardakht_DataRecived.
                    AsanPardakhtPOS posAsanPardakht = new AsanPardakhtPOS(SerialPortName_IP, BaudRate_TCPPortNO, 300000);
                    Line = 22;
                    posAsanPardakht.pos_DataRecived += new AsanPardakhtPOS.pos_DataRecivedEventHandler(AsanPardakht_DataRecived);
                    Line = 23;
                    posAsanPardakht.StartTransaction(_Price, 99000);
                    Line = 24;
                }
                #endregion

                #region سامان KiShن
                else if (_ConnectionType == EnumConnectionType.SamanKishTCP)
                {
                    Line = 25;
                }
                #endregion

                #region پاسارگاد
                else if (_ConnectionType == EnumConnectionType.Pasargad)
                {
                    // Pasargad branch: a raw TCP exchange of one JSON request and one JSON reply,
                    // handled inline.
                    Line = 27;
                    // The terminal reply may take longer than the load limit, so this run keeps its
                    // token until the form itself is disposed.
                    _receiveDataFromPosToken?.CancelAfter(Timeout.Infinite);
                    System.Net.Sockets.TcpClient client = null;
                    Line = 29;
                    try
                    {
                        Line = 30;
                        System.Net.ServicePointManager.Expect100Continue = false;
                        Line = 31;
                        // Receive buffer; a single read fills at most 10025 bytes of it.
                        byte[] resvCommand = new byte[10025];
                        Line = 320;
                        // The port text must parse as a ushort. A value such as 70000 throws
                        // OverflowException, which the inner catch below records as an error.
                        client = new TcpClient(this._SerialPortName_IP, ushort.Parse(this._BaudRate_TCPPortNO.ToString()));
                        Line = 33;
                        if (client.Connected == false)
                        {
                            return ret.AddError("خطا در ارتباط دستگاه کارتخوان");
                        }

                        Line = 35;
                        NetworkStream stream = client.GetStream();
                        Line = 36;
                        // The request is built by string concatenation. For a 15000 Rial sale it
                        // reads {"ServiceCode" :"1","Amount":"15000"}.
                        string sendComand = "{\"ServiceCode\" :\"1";
                        Line = 37;
                        sendComand = sendComand + "\",\"Amount\":\"" + _Price.ToString();
                        Line = 38;
                        sendComand = sendComand + "\"}";
                        Line = 39;
                        // ASCII encoding is enough because the request holds only the fixed keys
                        // and the amount text.
                        byte[] bytes = System.Text.Encoding.ASCII.GetBytes(sendComand);

                        Line = 40;
                        stream.Write(bytes, 0, bytes.Length);
                        Line = 41;
                        // 3 * 60000 = 180000 ms, which is three minutes. The value is used below
                        // as the wait limit for the reply.
                        stream.ReadTimeout = 3 * 60000;//3 دقیقه
                        Line = 420;
                        var readedTask = stream.ReadAsync(resvCommand, 0, resvCommand.Length, token);
                        // Races the read against a 180 s delay that also ends when the token is
                        // cancelled. If the delay finishes first or is cancelled, the socket is
                        // closed and a TimeoutException is thrown, which the catch below records.
                        if (await Task.WhenAny(readedTask, Task.Delay(stream.ReadTimeout, token)) != readedTask)
                        {
                            client.Close();
                            throw new TimeoutException();
                        }
                        // Awaiting the read again raises any exception it ended with. The count of
                        // bytes read is not kept.
                        await readedTask;
                        Line = 43;
                        // The buffer is decoded as UTF-8 and deserialized as a flat object of
                        // string values. A reply that contains nested objects fails here, and the
                        // catch below records the failure.
                        var resv = Encoding.UTF8.GetString(resvCommand);
                        Line = 44;
                        Dictionary<string, string> jsonData = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, string>>(resv);
                        Line = 45;
                        client.Close();
                        Line = 46;
                        // ParseJsonAsync fills the result fields and starts the message display.
                        await this.ParseJsonAsync(jsonData, token);
                        Line = 47;
                    }
                    catch (System.Net.Sockets.SocketException se)
                    {
                        // Socket failures are added to ret without a log entry. Other exceptions
                        // are also logged together with the step marker.
                        ret.AddReturnedValue(se);
                    }
                    catch (Exception ex)
                    {
                        ret.AddReturnedValue(ex);
                        Serilog.Log.Error(ex, string.Format("#Line_{0}", Line));
                    }
                }
                #endregion

                #region سداد
                else if (_ConnectionType == EnumConnectionType.Belrotor_BlueBird)
                {
                    // Belrotor branch: SyncSaleTransaction blocks this pool thread until the
                    // device answers.
                    var cPcPosBelrotor = new PacketParser.PosToPc.Belrotor.Classes.PcPosBelrotor(PacketParser.Entities.EnBelrotorDeviceType.BlueBird);
                    cPcPosBelrotor.Amount = _Price.ToString();
                    cPcPosBelrotor.Ip = _SerialPortName_IP;
                    cPcPosBelrotor.Port = (int)BaudRate_TCPPortNO;
                    cPcPosBelrotor.ConnectionType = PacketParser.Entities.EnBelrotorPcPosConnectionType.Lan;
                    PacketParser.PosToPc.Belrotor.Classes.PosResult posResult = cPcPosBelrotor.SyncSaleTransaction();
                    // A null result shows nothing and adds no error, so the form stays open until
                    // the user cancels it.
                    if (posResult != null)
                    {
                        posResult.SetResultMessage();
                        _CardNumber = posResult.CardNo;
                        _TerminalCode = posResult.MerchantId;
                        _RefrencedNumber = posResult.TransactionNo;
                        _Message = posResult.ProcessingMessage;
                        _SequenceNumber = posResult.Rrn;
                        // Only response code "00" counts as success.
                        _Error = posResult.ResponseCode == "00" ? false : true;
                        // Started without awaiting. ShowReasonAsync waits for the window handle
                        // and checks the token before it displays anything.
                        Task.Run(() => this.ShowReasonAsync(token));
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // An exception that reaches this catch is logged with the step marker and the
                // address, but it is not added to ret, so no error dialog follows from it.
                Serilog.Log.Error(ex, string.Format("#Line_{0}\r\nSerialPortName_IP:{1}", Line, SerialPortName_IP));
            }
            finally
            {
                sem.Release();
            }
            return ret;
        }

        /// <summary>
        /// Handles the raw replies that the Parsian and PardakhtTelvebex branches deliver through
        /// their GetResponse event.
        /// </summary>
        private void ResponseReady(string raw_response)
        {
            try
            {

                // A new PcPosParsian serves only as the holder of the response object that
                // PosToPcManager reads.
                PacketParser.PosToPc.TejaratElectronicParsian.PcPosParsian pos = new PacketParser.PosToPc.TejaratElectronicParsian.PcPosParsian();
            pos.Response.RawResponse = raw_response;
            Pos2PC.Classes.PosToPcManager posToPcManager = new Pos2PC.Classes.PosToPcManager(pos.Response);

            PacketParser.PosToPc.PCPOSResponceBase pOSResponceBase = new PacketParser.PosToPc.PCPOSResponceBase();
            pOSResponceBase.RawResponse = raw_response;

            _DateM = posToPcManager.DateM;
            _Message = posToPcManager.Message;
            _TerminalCode = posToPcManager.TerminalCode;
            _CardNumber = posToPcManager.CardNumber;
            _RefrencedNumber = posToPcManager.RefrencedNumber;
            _SequenceNumber = posToPcManager.SequenceNumber;
            // _Error is set here only on failure and never cleared, so on success it keeps its
            // earlier value (false at start). ProcessResult supplies the failure text.
            if (posToPcManager.Result != (int)PacketParser.PosToPc.TejaratElectronicParsian.PcPosParsian.Result.success)
            {
                _Error = true;
                _Message = posToPcManager.ProcessResult();
            }

            FrmPcPosMessage f = null;
                if (_Error)
                    f = new FrmPcPosMessage(this.ContextGuid, Message, Error);
                else
                    f = new FrmPcPosMessage(this.ContextGuid, "تراکنش با موفقیت انجام شد", Error);

                // Invoke runs the dialog on the UI thread and blocks the calling thread until the
                // dialog closes and this form has been closed.
                this.Invoke(new EventHandler(delegate
                    {
                        f.ShowDialog(this);

                        if (Error)
                        {
                            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                            this.Close();
                        }
                        else
                        {
                            this.DialogResult = System.Windows.Forms.DialogResult.OK;
                            this.Close();
                        }
                    }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

            }

        /// <summary>
        /// Copies the known keys of the terminal's JSON reply into the result fields, decides
        /// success from the reason code and starts the display. Unknown keys are logged as
        /// warnings.
        /// </summary>
        async Task ParseJsonAsync(Dictionary<string, string> values, CancellationToken token)
        {
            int Line = 0;
            try
            {
                string _ReasonCode = "";
                Line = 5;
                foreach (KeyValuePair<string, string> kvp in values)
                {
                    Line = 6;
                    // An empty PAN is skipped, which leaves any earlier card number in place.
                    if (kvp.Key == "PAN" && kvp.Value.Length > 0)
                    {
                        Line = 7;
                        _CardNumber = kvp.Value;
                    }
                    else if (kvp.Key == "TerminalNo")
                    {
                        Line = 10;
                        _TerminalCode = kvp.Value;
                    }
                    else if (kvp.Key == "SerialTransaction")
                    {
                        Line = 15;
                        _SequenceNumber = kvp.Value;
                    }
                    else if (kvp.Key == "TraceNumber")
                    {
                        Line = 25;
                        _RefrencedNumber = kvp.Value;
                    }
                    else if (kvp.Key == "BIN")//نوع بانک
                    {
                        Line = 30;
                        // Replaces the bank name that the constructor stored.
                        _BankName = kvp.Value;
                    }
                    else if (kvp.Key == "ReturnCode")
                    {
                        // ReturnCode and ReasonCode write the same variable, so when both appear,
                        // whichever is enumerated last wins.
                        Line = 35;
                        _ReasonCode = kvp.Value;
                    }
                    else if (kvp.Key == "ReasonCode")
                    {
                        Line = 40;
                        _ReasonCode = kvp.Value;
                    }
                    else
                    {
                        Log.Warning("Key(" + kvp.Key + ")=>" + kvp.Value);
                    }

                }
                Line = 45;
                _DateM = System.DateTime.Now;

                Line = 50;
                // Only "100" means success. Any other value, including an empty one when neither
                // code was present, becomes an error with its text from GetReason. For example,
                // "51" maps to its listed text, and an unlisted "77" gets the generic text
                // followed by 77.
                if (_ReasonCode == "100")
                {
                    Line = 51;
                    _Message = "عملیات با موفقیت انجام شد";
                    _Error = false;
                }
                else
                {
                    Line = 55;
                    _Message = GetReason(_ReasonCode);
                    _Error = true;
                }

                Line = 60;
                // Not awaited: the display runs separately and this method returns at once.
                Task.Run(() => this.ShowReasonAsync(token));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, string.Format("#Line_{0}", Line));
            }
        }

        /// <summary>
        /// Shows the stored outcome once the form has a window handle, unless the token is
        /// cancelled or the form is disposed first. It then closes the form with the matching
        /// DialogResult.
        /// </summary>
        async Task ShowReasonAsync(CancellationToken token)
        {
            FrmPcPosMessage f;
            try
            {
                // Uses _Message as it stands, so on success the dialog shows the text the caller
                // set, such as ParseJsonAsync's success text or the Belrotor ProcessingMessage.
                f = new FrmPcPosMessage(this.ContextGuid, _Message, Error);
                f.TopMost = true;

                if (token.IsCancellationRequested || IsDisposed)
                    return;

                // Polls every 100 ms until the window handle exists, because BeginInvoke needs
                // one. Disposal or cancellation during the wait ends the method without a display.
                while (this.IsHandleCreated == false)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }


                if (token.IsCancellationRequested || IsDisposed)
                    return;

                // BeginInvoke queues the display on the UI thread. The checks are repeated there
                // because the token can expire, or the form can close, between queueing and
                // running.
                this.BeginInvoke(new Action(() =>
                {
                    try
                    {
                        if (token.IsCancellationRequested || IsDisposed)
                            return;
                        this.TopMost = false;
                        Utilities.CheckVisibility(this);
                        // ShowDialog blocks this UI-thread delegate until the user dismisses the
                        // message. Only then is this form closed.
                        f.ShowDialog(this);

                        if (Error)
                        {
                            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                            this.Close();
                        }
                        else
                        {
                            this.DialogResult = System.Windows.Forms.DialogResult.OK;
                            this.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Maps a terminal reason code to display text. Any code not listed, including an empty
        /// one, returns the generic text with the code appended.
        /// </summary>
        string GetReason(string resoneCode)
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
            catch(Exception ex)
            {
                // If the catch runs, the error goes to WebErrorLog and the generic text below is
                // returned, the same text as the switch default.
                WebErrorLog.Instance.StartLog(ex, "ResoneCode:" + resoneCode);
            }
            return "خطا در عملیات .کد خطا:" + resoneCode;
        }


        /// <summary>
        /// Handles the SSP factory's result event. The handler is async void, so an exception
        /// outside the outer try would reach no caller. Every step is therefore inside the try and
        /// is logged with its step marker and the serialized result.
        /// </summary>
        async private void Pcfac_PosResultReceived(SSP1126.PcPos.Infrastructure.PosResult posResult)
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

                FrmPcPosMessage f = null;
                line = 7;
                // Response code "0" or "00" means success; any other code means failure.
                if (posResult.ResponseCode.Equals("0") || posResult.ResponseCode.Equals("00"))
                    _Error = false;
                else
                    _Error = true;
                // The result's JSON text is kept only for the error log below.
                desc = PacketParser.Json.ToStringJson($"posResult:{posResult}");
                line = 80;
                // The dialog shows the device's ResponseDescription on both success and failure.
                f = new FrmPcPosMessage(this.ContextGuid, posResult.ResponseDescription, Error);
                f.TopMost = true;
                line = 90;
                // This is a separate 60 s source, not the form's token, so Dispose does not cancel
                // it. The IsDisposed checks are what stop a display after the form closes, and the
                // display is dropped if the handle is not ready within 60 s.
                var token = new CancellationTokenSource(60000).Token;
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                line = 91;
                // Waits in 100 ms steps for the window handle that BeginInvoke needs.
                while (this.IsHandleCreated == false)
                {
                    line = 92;
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }
                line = 93;
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                line = 94;
                // The checks are repeated on the UI thread because the form can be disposed
                // between queueing and running.
                this.BeginInvoke(new EventHandler(delegate
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                        this.TopMost = false;
                        line = 10;
                        Utilities.CheckVisibility(this);
                        f.ShowDialog(this);
                        line = 11;
                        if (Error)
                        {
                            line = 12;
                            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                            this.Close();
                        }
                        else
                        {
                            line = 13;
                            this.DialogResult = System.Windows.Forms.DialogResult.OK;
                            this.Close();
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.Error(ex, "");
                    }
                }));

            }
            catch (Exception ex)
            {
                Log.Error(ex, $"#Line_{line}\r\n" + "#desc:" + desc);
            }
        }

        /// <summary>
        /// Handles the result of the AsanPardakhtPOS branch. While no window handle exists, it
        /// blocks the thread that raised the event with 200 ms sleeps for up to 60 s.
        /// </summary>
        private void AsanPardakht_DataRecived(AsanPardakhtPOS sender, PosInterface.TransactionResult e)
        {
            int line = 1;
            var token = new CancellationTokenSource(60000).Token;

            while (this.IsHandleCreated == false)
            {
                Thread.Sleep(200);
                if (IsDisposed || token.IsCancellationRequested)
                    return;
            }

            try
            {
                // All field updates happen inside the UI-thread delegate, after the token and
                // disposal checks, so a dropped result leaves the fields unchanged.
                this.BeginInvoke(new EventHandler(delegate
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                        _Error = sender.HasError;
                        line = 2;
                        _DateM = System.DateTime.Now;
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

                        FrmPcPosMessage f;
                        line = 10;
                        if (_Error)
                            f = new FrmPcPosMessage(this.ContextGuid, Message, Error);
                        else
                            f = new FrmPcPosMessage(this.ContextGuid, "تراکنش با موفقیت انجام شد", Error);

                        line = 11;
                        this.TopMost = false;
                        line = 12;
                        line = 13;
                        Utilities.CheckVisibility(this);
                        f.ShowDialog(this);
                        line = 14;
                        if (Error)
                        {
                            line = 15;
                            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                            this.Close();
                        }
                        else
                        {
                            line = 16;
                            this.DialogResult = System.Windows.Forms.DialogResult.OK;
                            this.Close();
                        }
                    }
                    catch (Exception ex)
                    { Serilog.Log.Error(ex, ""); }
                }));
            }
            catch (Exception ex)
            {
                // Catches only a failure to queue the work with BeginInvoke. Exceptions inside the
                // delegate are logged by its own catch.
                Serilog.Log.Error(ex, $"Error in Line {line}");
            }
        }

        /// <summary>
        /// A form shown with ShowDialog is not disposed when it closes, so this handler disposes it
        /// at once. That cancels the token, and pending displays that check it drop their result.
        /// </summary>
        private void FRMPos_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.Dispose(true);
        }
        /// <summary>
        /// Hides Form.IsDisposed so every check in this class also honours _isDisposed.
        /// </summary>
        public new bool IsDisposed => base.IsDisposed || this._isDisposed;
    }
}
