/*
 * Lets the user choose which kind of line to add under Master: Naghd, Havale/Bank, personal
 * cheque, ChequeM or Enteghal. It then builds the matching business object and opens that kind's
 * entry form modally. The constructor stores the caller's defaults and starts SetUiAsync on a pool
 * thread, which waits for the window handle and then relabels the buttons on the UI thread
 * according to Master.Type. Every entry button except ChequeM first asks SetPrice for a suggested
 * amount, leaves its object in KhazaneDetail and closes this dialog with OK. The _isBusy and
 * _isDisposed flags guard against double clicks and repeated disposal.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using AccountingDal.Access;
using AccountingDal.Access.Interfaces;
using FormCustom;
using PacketParser.Entities;
using EntityCache.Interfaces;
using PacketParser.Entities.Interfaces;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser;
using PacketParser.Records.Cheque;

using FormCustom.UC;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Khazane
{
    public partial class frmKhazaneDialog : AccountingBaseForm
    {
        /// <summary>
        /// Menu permissions from the caller, passed on unchanged to the Havale, cheque, ChequeM and
        /// Enteghal forms (frmNaghd does not take them).
        /// </summary>
        public IMenuAccess Access { get; private set; }
        /// <summary>
        /// Its Type picks the Reception or payment business classes, the button labels and the
        /// arrow-key order, and its Sum is subtracted in SetPrice.
        /// </summary>
        public IBaseKhazane Master { get; private set; }
        private decimal _price;
        /// <summary>
        /// Set by whichever entry button ran to the object handed to its form; stays null if the
        /// dialog is left through Exit or Escape.
        /// </summary>
        public BaseKhazaneDetail KhazaneDetail { get; private set; }
        /// <summary>
        /// Passed to the personal cheque form as UsedNumberList.
        /// </summary>
        public List<string> ChequeList { get; private set; }
        /// <summary>
        /// Passed as-is to frmChequeM.
        /// </summary>
        public List<Guid> ChequeMGuidList { get; private set; }
        public List<Guid> ChecklistSelected2InsertInPardakht;
        /// <summary>
        /// Working amount: starts equal to UserPrice, is overwritten by SetPrice, and is put back
        /// to UserPrice whenever a sub-form does not return OK.
        /// </summary>
        public decimal? Price { get; private set; }
        /// <summary>
        /// Amount supplied by the caller; when not null, SetPrice skips the balance lookup and
        /// works from Price instead.
        /// </summary>
        public decimal? UserPrice { get; private set; }
        /// <summary>
        /// Seed the PoshtNomre and Serial of the next personal cheque.
        /// </summary>
        public string MaxPoshtNomre { get; private set; }
        public string MaxSerial { get; private set; }
        /// <summary>
        /// Bank and Sayadi details used to prefill the personal cheque form, overwritten from
        /// KhazaneDetail after that form closes.
        /// </summary>
        public string LastBankName { get; private set; }
        public string LastAccountNumber { get; private set; }
        public string LastSayadiName { get; private set; }
        public string LastSayadiIdentity { get; private set; }
        public string LastSayadiNationalCode { get; private set; }

        /// <summary>
        /// Runs off the UI thread, so it polls every 100 ms until the handle exists and then
        /// marshals the label changes through BeginInvoke, which needs a handle. The token from the
        /// constructor expires after 60 seconds; the loop then returns and the buttons keep their
        /// designer text. A receipt hides btnChequeM, any other type shows it with four payment
        /// labels.
        /// </summary>
        private async Task SetUiAsync(CancellationToken token)
        {
            try
            {
                while (!IsDisposed && !token.IsCancellationRequested)
                {
                    if (IsHandleCreated)
                    {
                        break;
                    }

                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }
                }

                if (IsDisposed || token.IsCancellationRequested)
                {
                    return;
                }

                BeginInvoke(new Action(() =>
                {
                    try
                    {
                        // Re-checked inside the callback because the form can be disposed between
                        // queuing and running.
                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return;
                        }

                        if (Master.Type == EnKhazaneMaster.Reception)
                        {
                            btnChequeM.Visible = false;
                            btnNaghd.DisplayText = Utilities.GetTranslate("دریافت نقدی (F1)");
                            btnHavale.DisplayText = Utilities.GetTranslate("دریافت بانکی (F2)");
                            btnChequeSh.DisplayText = Utilities.GetTranslate("دریافت چک (F3)");
                        }
                        else
                        {
                            btnChequeM.Visible = true;
                            btnNaghd.DisplayText = Utilities.GetTranslate("پرداخت نقدی (F1)");
                            btnHavale.DisplayText = Utilities.GetTranslate("پرداخت حواله (F2)");
                            btnChequeSh.DisplayText = Utilities.GetTranslate("پرداخت چک شخصی (F3)");
                            btnChequeM.DisplayText = Utilities.GetTranslate("پرداخت چک اشخاص (F4)");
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
        /// Set once Dispose starts; later Dispose calls return at once, and through the IsDisposed
        /// property below it also ends the polling loops in SetUiAsync and SetPrice.
        /// </summary>
        private bool _isDisposed;
        // Set by the entry buttons: a second click while the first one's amount loads opens nothing.
        private bool _isBusy;
        public new bool IsDisposed => base.IsDisposed || _isDisposed;
        /// <summary>
        /// Owned by this form: cancelled and disposed in Dispose so a pending SetUiAsync stops
        /// waiting.
        /// </summary>
        private CancellationTokenSource _setUiToken;
        /// <summary>
        /// Runs its body only once: the buttons call Close and then Dispose, and FormClosed also
        /// calls Dispose(true), so later calls hit the _isDisposed check. Exceptions are logged,
        /// not rethrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }

                _isDisposed = true;
                _setUiToken?.Cancel();
                _setUiToken?.Dispose();
                _setUiToken = null;
                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Up and Down move focus in the order Naghd, Havale, ChequeSh, ChequeM, Enteghal, Exit,
        /// skipping ChequeM unless Master.Type is Pardakht. Up on Naghd and Down on Exit go to the
        /// base handler; from any other control Up jumps to Exit and Down to Naghd. Returning true
        /// marks the key handled, also after a logged exception.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            try
            {
                switch (keyData)
                {
                    case Keys.Up:
                        if (btnNaghd.Focused) return base.ProcessCmdKey(ref msg, keyData);

                        if (btnHavale.Focused) btnNaghd.Focus();
                        else if (btnChequeSh.Focused) btnHavale.Focus();
                        else if (btnChequeM.Focused) btnChequeSh.Focus();
                        else if (btnEnteghal.Focused)
                        {
                            if (Master.Type == EnKhazaneMaster.Pardakht) btnChequeM.Focus();
                            else btnChequeSh.Focus();
                        }
                        else if (btnExit.Focused) btnEnteghal.Focus();
                        else btnExit.Focus();
                        break;
                    case Keys.Down:
                        if (btnExit.Focused) return base.ProcessCmdKey(ref msg, keyData);

                        if (btnNaghd.Focused) btnHavale.Focus();
                        else if (btnHavale.Focused) btnChequeSh.Focus();
                        else if (btnChequeSh.Focused)
                        {
                            if (Master.Type == EnKhazaneMaster.Pardakht) btnChequeM.Focus();
                            else btnEnteghal.Focus();
                        }
                        else if (btnChequeM.Focused) btnEnteghal.Focus();
                        else if (btnEnteghal.Focused) btnExit.Focus();
                        else btnNaghd.Focus();
                        break;
                    default:
                        return base.ProcessCmdKey(ref msg, keyData);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return true;
        }
        /// <summary>
        /// Suggests the amount for the next line and also stores it in Price. With no UserPrice on
        /// a Pardakht master, a balance of 1000 with Sum 300 gives 700, a negative balance gives 0,
        /// and a Sum above the balance clamps to 0. For other types the sign test flips: a balance
        /// of -1000 with Sum 300 gives 700, a positive one gives 0.
        /// </summary>
        private async Task<decimal?> SetPrice(CancellationToken token)
        {
            try
            {
                while (!IsDisposed && !token.IsCancellationRequested)
                {
                    if (IsHandleCreated)
                    {
                        break;
                    }

                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return null;
                    }
                }
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return null;
                }

                // A caller-supplied amount replaces the lookup: Price 500 with Sum 200 gives 300,
                // and results below zero become 0.
                if (UserPrice != null)
                {
                    Price = Math.Abs(Price.Value) - Master.Sum;
                    return Price < 0 ? 0 : Price;
                }

                // Uses CancellationToken.None, so the lookup is not tied to the token passed in.
                Price = await Master.GetBeforeAccountAsync(system, CancellationToken.None);
                if (Master.Type == EnKhazaneMaster.Pardakht)
                {
                    if (Price == -UserPrice)
                    {
                        return Math.Abs(Price.Value) - Master.Sum;
                    }
                    if (Price < 0)
                    {
                        Price = 0;
                        return Price;
                    }
                    Price = Math.Abs(Price.Value) - Master.Sum;
                    return Price < 0 ? 0 : Price;
                }

                if (Price == -UserPrice)
                {
                    return Math.Abs(Price.Value) - Master.Sum;
                }
                if (Price > 0)
                {
                    Price = 0;
                    return Price;
                }
                Price = Math.Abs(Price.Value) - Master.Sum;
                return Price < 0 ? 0 : Price;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            // Reached only after a logged exception; returns the absolute Price without
            // subtracting Master.Sum.
            return Math.Abs(Price.Value);
        }
        /// <summary>
        /// UserPrice and Price both start from price. The 60000 ms token bounds how long SetUiAsync
        /// waits for a handle; its task is discarded, and it logs its own failures.
        /// </summary>
        public frmKhazaneDialog(string contextGuid, IBaseKhazane _master, IMenuAccess menu, List<string> _listCheque, List<Guid> _guidChequeMList, decimal? price, string poshtNomre, string maxSerial, string bankName, string accountNo, string sayadiName, string sayadiId, string sayadiNatCode) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Access = menu;
                Master = _master;

                ChequeList = _listCheque;
                ChequeMGuidList = _guidChequeMList;
                UserPrice = price;
                Price = price;
                MaxPoshtNomre = poshtNomre;
                MaxSerial = maxSerial;
                LastBankName = bankName;
                LastAccountNumber = accountNo;
                LastSayadiName = sayadiName;
                LastSayadiIdentity = sayadiId;
                LastSayadiNationalCode = sayadiNatCode;

                _setUiToken = new CancellationTokenSource(60000);
                var token = _setUiToken.Token;
                _ = Task.Run(() => SetUiAsync(token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Ignored while an entry button is busy. Does not set DialogResult to OK and leaves
        /// KhazaneDetail as it was.
        /// </summary>
        private void btnExit_OnClick(object sender, EventArgs e)
        {
            try
            {
                if (_isBusy)
                    return;
                Close();
                Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Disposes as soon as the form closes by any route; the _isDisposed check turns any
        /// further Dispose call into a no-op.
        /// </summary>
        private void frmBankActivityDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// Maps Escape and F1 to F5 onto the buttons through PerformClick, so keys pass the same
        /// _isBusy check as mouse clicks. Enter clicks whichever UcButtons has focus; other keys
        /// are ignored.
        /// </summary>
        private void frmBankActivityDialog_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Escape:
                        btnExit.PerformClick();
                        break;
                    case Keys.F1:
                        btnNaghd.PerformClick();
                        break;
                    case Keys.F2:
                        btnHavale.PerformClick();
                        break;
                    case Keys.F3:
                        btnChequeSh.PerformClick();
                        break;
                    case Keys.F4:
                        // The third-party cheque button is hidden for a receipt, and so is its key.
                        if (Master.Type != EnKhazaneMaster.Reception)
                            btnChequeM.PerformClick();
                        break;
                    case Keys.F5:
                        btnEnteghal.PerformClick();
                        break;
                    case Keys.Enter:
                        if (ActiveControl is UcButtons ucButtons)
                        {
                            ucButtons.PerformClick();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Shared flow of the entry buttons: take _isBusy, get the amount, build the Reception or
        /// payment object for this kind, show its form modally, then close with OK whether or not
        /// that form was confirmed; a cancelled form only restores Price to UserPrice. _isBusy is
        /// cleared only in the catch, since on success the dialog is gone.
        /// </summary>
        private async void btnNaghd_OnClick(object sender, EventArgs e)
        {
            try
            {
                if (_isBusy)
                    return;
                _isBusy = true;
                var price = await SetPrice(CancellationToken.None);
                if (Master.Type == EnKhazaneMaster.Reception)
                {
                    KhazaneDetail = new ReceptionNaghdBusiness(ContextGuid);
                }
                else
                {
                    KhazaneDetail = new PardakhtNaghdBusiness(ContextGuid);
                }

                var frmNaghd = new frmNaghd(ContextGuid, KhazaneDetail, Master, price);
                if (frmNaghd.ShowDialog(this) != DialogResult.OK)
                {
                    Price = UserPrice;
                }

                DialogResult = DialogResult.OK;
                Close();
                Dispose();
            }
            catch (Exception ex)
            {
                _isBusy = false;
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Same flow as btnNaghd_OnClick; the new object also takes Master.DateM before its form
        /// opens.
        /// </summary>
        private async void btnHavale_OnClick(object sender, EventArgs e)
        {
            try
            {
                if (_isBusy)
                    return;
                _isBusy = true;
                var price = await SetPrice(CancellationToken.None);
                if (Master.Type == EnKhazaneMaster.Reception)
                {
                    KhazaneDetail = new ReceptionHavaleBusiness(ContextGuid);
                }
                else
                {
                    KhazaneDetail = new PardakhtBankBusiness(ContextGuid);
                }

                KhazaneDetail.DateM = Master.DateM;
                var frmHavale = new frmHavale(ContextGuid, KhazaneDetail, Master, Access, price);

                if (frmHavale.ShowDialog(this) != DialogResult.OK)
                {
                    Price = UserPrice;
                }

                DialogResult = DialogResult.OK;
                Close();
                Dispose();
            }
            catch (Exception ex)
            {
                _isBusy = false;
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The status is set before the form opens: Mojod for a receipt, Skip for a payment.
        /// SetPrice runs inside the record initializer, after KhazaneDetail is chosen, and the
        /// record carries the stored serial, PoshtNomre, used numbers and last bank and Sayadi
        /// details as defaults.
        /// </summary>
        private async void btnChequeSh_OnClick(object sender, EventArgs e)
        {
            try
            {
                if (_isBusy)
                    return;
                _isBusy = true;
                if (Master.Type == EnKhazaneMaster.Reception)
                {
                    var x = new ReceptionCheckBusiness(ContextGuid) { Status = ENUMCheck.Mojod };
                    KhazaneDetail = x;
                }
                else
                {
                    var x = new PardakhtCheckShBusiness(ContextGuid) { Status = ENCheckSHStatus.Skip };
                    KhazaneDetail = x;
                }

                var chequeShDataContext = new ChequeShUiRecord
                {
                    PoshtNomre = MaxPoshtNomre,
                    Price = await SetPrice(CancellationToken.None),
                    Serial = MaxSerial,
                    UsedNumberList = ChequeList,
                    AccountNumber = LastAccountNumber,
                    BankName = LastBankName,
                    SayadiIdentity = LastSayadiIdentity,
                    SayadiName = LastSayadiName,
                    SayadiNationalCode = LastSayadiNationalCode
                };

                var frmCheque = new frmCheque(ContextGuid, KhazaneDetail, Master, Access, chequeShDataContext, false);
                if (frmCheque.ShowDialog(this) != DialogResult.OK)
                {
                    Price = UserPrice;
                }

                // Copies the bank and Sayadi fields back into the Last properties even when the
                // cheque form was cancelled. For a payment only the Sayadi fields are copied, so
                // LastBankName and LastAccountNumber keep their old values. The casts match the
                // types chosen at the top of this method.
                if (Master.Type == EnKhazaneMaster.Reception)
                {
                    var rec = (ReceptionCheckBusiness)KhazaneDetail;
                    LastBankName = rec.BankName;
                    LastAccountNumber = rec.HesabNum;
                    LastSayadiIdentity = rec.SayadiIdentity;
                    LastSayadiName = rec.SayadiName;
                    LastSayadiNationalCode = rec.SayadiNationalCode;
                }
                else
                {
                    var pay = (PardakhtCheckShBusiness)KhazaneDetail;
                    LastSayadiIdentity = pay.SayadiIdentity;
                    LastSayadiName = pay.SayadiName;
                    LastSayadiNationalCode = pay.SayadiNationalCode;
                }

                DialogResult = DialogResult.OK;
                Close();
                Dispose();
            }
            catch (Exception ex)
            {
                _isBusy = false;
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Synchronous and without SetPrice: the ChequeM form gets ChequeMGuidList instead of an
        /// amount.
        /// </summary>
        private void btnChequeM_OnClick(object sender, EventArgs e)
        {
            try
            {
                if (_isBusy)
                    return;
                _isBusy = true;
                KhazaneDetail = new PardakhtCheckMBusiness(ContextGuid);
                var frm = new frmChequeM(ContextGuid, KhazaneDetail, Master, Access, ChequeMGuidList);
                if (frm.ShowDialog(this) != DialogResult.OK)
                {
                    Price = UserPrice;
                }

                DialogResult = DialogResult.OK;
                Close();
                Dispose();
            }
            catch (Exception ex)
            {
                _isBusy = false;
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Uses Document.ReceptionNaghd for a receipt and PardakhtNaghd otherwise. Master must
        /// implement IHasJustGuid; if it does not, the cast throws, the catch clears _isBusy and
        /// the dialog stays open.
        /// </summary>
        private async void btnEnteghal_OnClick(object sender, EventArgs e)
        {
            try
            {
                if (_isBusy)
                    return;
                _isBusy = true;
                var price = await SetPrice(CancellationToken.None);
                var document = Document.PardakhtNaghd;
                if (Master.Type == EnKhazaneMaster.Reception)
                {
                    document = Document.ReceptionNaghd;
                }

                KhazaneDetail = new Sanad_DetBusiness(ContextGuid,system,((IHasJustGuid) Master).Guid,document, 0);

                var frmEnteghal = new frmEnteghal(ContextGuid, (Sanad_DetBusiness)KhazaneDetail, Master, price, Access);
                if (frmEnteghal.ShowDialog(this) != DialogResult.OK)
                {
                    Price = UserPrice;
                }

                DialogResult = DialogResult.OK;
                Close();
                Dispose();
            }
            catch (Exception ex)
            {
                _isBusy = false;
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Starts with focus on the first button, so Up/Down navigation and Enter begin from the
        /// top.
        /// </summary>
        private void frmKhazaneDialog_Load(object sender, EventArgs e)
        {
            btnNaghd.Focus();
        }
    }
}
