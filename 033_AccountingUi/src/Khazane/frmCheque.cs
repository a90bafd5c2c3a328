/*
 * Edits one cheque row for a khazane master, in the reception or payment direction chosen by
 * Master.Type, and hands the filled row back to that master. The constructor starts LoadDataAsync
 * on a worker through a Waiter. That method fetches banks, suggested banks, sandouq entries and
 * the current cashier, then moves onto the UI thread to show one of the two panels and fill the
 * controls from Cheque, falling back to Data. BTNInsert_OnClick validates the inputs, copies them
 * into Cheque, asks about past due dates and repeated serials, and stores the chosen bank and
 * cheque type as defaults. Only then does it call Master.AddToDetList and close with OK. The three
 * date spinners keep Date in sync, and the shared _loadDataToken lets Dispose stop a pending load.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DevComponents.DotNetBar;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Interfaces;
using FormCustom;
using FormCustom.ExtendedControls;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Cheque;
using PacketParser.Entities;
using PacketParser.Entities.MetaData;
using PacketParser.Records.Cheque;
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal;
using AccountingDal.Access.Interfaces;
using AccountingDal.Settings;
using AccountingUi.Khazane.Reception.BankCheck;
using PacketParser.Assistance.MultiLingual;
using PacketParser.DefaultsCoding;
using KeyManagment = AccountingUi.Setting.Key.Key.KeyManagment;
using Utilities = PacketParser.Utilities;
using Calendar = PacketParser.Calendar;
using FormCustom.Cache;
using FormCustom.Waiting;

namespace AccountingUi.Khazane
{
    public partial class frmCheque : AccountingBaseForm
    {
        /// <summary>
        /// Created in the constructor with a one-minute timeout. Dispose cancels it so a load still
        /// running stops before touching the form; LoadBankAsync calls use their own sources
        /// instead.
        /// </summary>
        private CancellationTokenSource _loadDataToken;
        /// <summary>
        /// Suggested banks fetched by LoadDataAsync; only the reception panel binds to them.
        /// </summary>
        private IEnumerable<SuggestedBankBusiness> seggestionList;
        /// <summary>
        /// Set at the very start of Dispose, before the base class finishes, so the IsDisposed
        /// checks in the load methods already see true while disposal is still running.
        /// </summary>
        private bool _isDisposed;

        #region __________ Properties:

        /// <summary>
        /// Row being edited. Its runtime type must match Master.Type: ReceptionCheckBusiness for
        /// reception, PardakhtCheckShBusiness otherwise, because both load and save cast it
        /// directly.
        /// </summary>
        public BaseKhazaneDetail Cheque { get; private set; }

        public IBaseKhazane Master { get; private set; }

        /// <summary>
        /// Due date as year/month/day text built from the three spinners in
        /// TXTNaghdiDay_ValueChanged, without zero padding. It stays null until one of them fires,
        /// and SetDateUi does nothing while it is empty.
        /// </summary>
        public string Date { get; private set; }

        /// <summary>
        /// Copied from Cheque in the constructor. BTNInsert_OnClick replaces an empty value with a
        /// new Guid, and that value is kept even if validation then fails.
        /// </summary>
        public Guid Guid { get; private set; }

        public IMenuAccess Access { get; private set; }

        /// <summary>
        /// Reception and payment keep separate remembered bank defaults. The same key is written on
        /// save and read back in New mode.
        /// </summary>
        public string BankKey => Master.Type == EnKhazaneMaster.Reception ? "ReceptionCheque_Bank" : "PardakhtChequeSh_Bank";

        /// <summary>
        /// Same direction split as BankKey, used for the remembered cheque type.
        /// </summary>
        public string ChequeTypeKey => Master.Type == EnKhazaneMaster.Reception ? "ReceptionChequeType" : "PardakhtChequeShType";

        /// <summary>
        /// Bank last seen by bankBusinessBindingSource_CurrentChanged; only set in payment New
        /// mode.
        /// </summary>
        public BankBusiness CurrentBank { get; private set; }

        /// <summary>
        /// Optional values used where the matching field on Cheque is empty; may be null. Its
        /// UsedNumberList is trimmed during a reception save.
        /// </summary>
        public ChequeShUiRecord Data { get; private set; }

        /// <summary>
        /// Combines the own flag with the base one so that checks made during Dispose already
        /// return true.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        #endregion

        #region __________ Method : 

        /// <summary>
        /// Runs on a worker thread, started from the constructor. Every fetch finishes before any
        /// control is touched, and the result is then posted to the UI thread. A cancelled token or
        /// a failed fetch ends in the outer catch and is only logged, leaving the controls at their
        /// designer values.
        /// </summary>
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                // Fetches run one after another; a failure in any of them skips the whole UI
                // update.
                seggestionList = await SuggestedBankBusiness.GetAllAsync(ContextGuid, true, token);
                var banks = await BankBusiness.GetAllAsync(ContextGuid, system, "", token, true);
                var list = new List<ChequeTypeModel>();
                var sandouqList = await SandoghBusiness.GetAllAsync(ContextGuid, system, "", true, token: token);
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                // One model per EnChequeType value, so the type combo lists every enum member in
                // declaration order.
                foreach (EnChequeType item in Enum.GetValues(typeof(EnChequeType)))
                {
                    list.Add(new ChequeTypeModel(item));
                }
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // BeginInvoke needs a window handle, so this polls every 100 ms when the fetches
                // finish before the form is shown. Each wake rechecks disposal and cancellation,
                // so a closed form ends the loop.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }
                if (IsDisposed || token.IsCancellationRequested)
                    return;
                // The async lambda runs on the UI thread. BeginInvoke does not await the task it
                // returns, so failures after its first await are seen only by the inner catch.
                BeginInvoke((Func<Task>)(async () =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                    try
                    {
                        ChequeTypeBindingSource.DataSource = list;
                        SandoghBindingSource.DataSource = sandouqList;
                        // Sayadi inputs start disabled; the branch below re-enables them according
                        // to the stored cheque type.
                        chbSayadi.Enabled = false;
                        txtChequeMNationalCode.Enabled = txtChequeMName.Enabled = txtChequeMSayadiIdentity.Enabled = false;
                        // Reception shows and fills pnlReception, and the else branch does the
                        // same for payment with pnlPardakht. Each branch casts Cheque to its own
                        // type.
                        if (Master.Type == EnKhazaneMaster.Reception)
                        {
                            Text = PacketParser.Utilities.GetTranslate("دریافت چک");
                            pnlReception.Visible = true;
                            pnlPardakht.Visible = false;
                            BankSegestBindingSource.DataSource =
                                seggestionList?.ToSortableBindingList(default(CancellationToken));
                            ReceptionCheckBusiness cheque = (ReceptionCheckBusiness)Cheque;
                            // The price stays editable only while the status is Mojod.
                            if (cheque.Status != ENUMCheck.Mojod)
                                TXTNaghd_Price.Enabled = false;

                            // Each text field prefers the value already on the cheque, then Data,
                            // then an empty string. For example, an empty BankName with
                            // Data.BankName set shows the name from Data.
                            CMBCheckBankSegest.Text = string.IsNullOrEmpty(cheque.BankName)
                                ? (Data?.BankName ?? "")
                                : cheque.BankName;
                            TXTCheckHesab.Text = string.IsNullOrEmpty(cheque.HesabNum)
                                ? (Data?.AccountNumber ?? "")
                                : cheque.HesabNum;
                            TXTCheck_Number.Text = !string.IsNullOrEmpty(cheque.Number) ? cheque.Number : Data?.Serial;
                            // A null Personal selects RBAshkhas, since only true picks RBPersonal.
                            if (cheque.Personal == true)
                            {
                                RBPersonal.Checked = true;
                            }
                            else
                            {
                                RBAshkhas.Checked = true;
                            }

                            TXTNaghd_Price.Text = cheque.Price.ToString("N0");
                            // An empty conversion result falls back to today. Setting the three
                            // spinners fires TXTNaghdiDay_ValueChanged, which rebuilds Date and
                            // the date label.
                            var date = cheque.Date.MiladiToShamsi();
                            if (string.IsNullOrEmpty(date))
                                date = DateTime.Now.MiladiToShamsi();
                            TXTNaghdiDay.Value = date.GetDayOfDateSh();
                            TXTNaghdiMonth.Value = date.GetMonthOfDate();
                            TXTNaghdiYear.Value = date.GetYearOfDateSh();
                            // Zero counts as no value, and the text then comes from Data, which
                            // may itself be null.
                            if (cheque.PoshtNomreh != 0)
                                TXTPoshtnomreh.Text = cheque.PoshtNomreh.ToString();
                            else
                            {
                                TXTPoshtnomreh.Text = Data?.PoshtNomre;
                            }

                            TXTNaghdiDesc.Text = cheque.Description;

                            // Selects the sandouq stored on the cheque. If nothing ends up
                            // selected, the current cashier's sandouq is used when it has one.
                            if ((cheque.DebitTafsilGuid ?? Guid.Empty) != Guid.Empty)
                                cmbSandouq.SelectedValue = cheque.DebitTafsilGuid;

                            if (cmbSandouq.SelectedValue == null)
                            {
                                if ((cashier?.SandoghGuid ?? Guid.Empty) != Guid.Empty)
                                    cmbSandouq.SelectedValue = cashier.SandoghGuid.Value;
                            }
                            txtChequeMSayadiIdentity.Text = string.IsNullOrEmpty(cheque.SayadiIdentity)
                                ? (Data?.SayadiIdentity ?? "")
                                : cheque.SayadiIdentity;
                            txtChequeMNationalCode.Text = string.IsNullOrEmpty(cheque.SayadiNationalCode)
                                ? (Data?.SayadiNationalCode ?? "")
                                : cheque.SayadiNationalCode;
                            txtChequeMName.Text = string.IsNullOrEmpty(cheque.SayadiName)
                                ? (Data?.SayadiName ?? "")
                                : cheque.SayadiName;
                            chbSayadi.Checked = cheque.SayadiRegistered;

                            // Rows without metadata get a default object on the cheque itself, so
                            // the type read below and the later save have one to use.
                            cheque.MetaData ??= new ReceptionChequeMetaData();
                            cmbChequeType.SelectedValue = (short)cheque.MetaData.ChequeType;
                            var any = cheque.MetaData.ChequeType == EnChequeType.Sayadi ||
                                      !string.IsNullOrEmpty(cheque.SayadiIdentity);
                            // Set after the SelectedValue assignment above, so it overrides the
                            // narrower rule the change handler has just applied. The checkbox is
                            // enabled for the Sayadi type or when a Sayadi identity is already
                            // stored.
                            chbSayadi.Enabled = any;
                            // Sayadi enables all three Sayadi fields, Traditional only the
                            // identity field, and any other type none.
                            // cmbChequeType_SelectedValueChanged applies the same field rule when
                            // the user changes the type.
                            if (cheque.MetaData.ChequeType == EnChequeType.Sayadi)
                            {
                                txtChequeMNationalCode.Enabled = txtChequeMName.Enabled = txtChequeMSayadiIdentity.Enabled = true;
                            }
                            else if (cheque.MetaData.ChequeType == EnChequeType.Traditional)
                            {
                                txtChequeMNationalCode.Enabled = txtChequeMName.Enabled = false;
                                txtChequeMSayadiIdentity.Enabled = true;
                            }
                            else
                            {
                                txtChequeMNationalCode.Enabled = txtChequeMName.Enabled = txtChequeMSayadiIdentity.Enabled = false;
                            }
                        }
                        else
                        {
                            // Payment branch: it applies the same fallbacks, metadata default and
                            // Sayadi enabling rule as reception, using the payment types.
                            Text = PacketParser.Utilities.GetTranslate("پرداخت چک شخصی");
                            pnlReception.Visible = false;
                            pnlPardakht.Visible = true;
                            // Binding the bank list raises its CurrentChanged handler, which in
                            // New mode proposes a serial.
                            bankBusinessBindingSource.DataSource = banks?.ToSortableBindingList(default(CancellationToken));
                            PardakhtCheckShBusiness cheque = (PardakhtCheckShBusiness)Cheque;
                            // The due date is rebuilt from year, month and day only, which drops
                            // any time part, before conversion. The spinners then fire the date
                            // handler as in reception.
                            TXTNaghdiDay.Value =
                                new System.DateTime(cheque.DateSaresid.Year, cheque.DateSaresid.Month,
                                    cheque.DateSaresid.Day).MiladiToShamsi().GetDayOfDateSh();
                            TXTNaghdiMonth.Value =
                                new System.DateTime(cheque.DateSaresid.Year, cheque.DateSaresid.Month,
                                    cheque.DateSaresid.Day).MiladiToShamsi().GetMonthOfDate();
                            TXTNaghdiYear.Value =
                                new System.DateTime(cheque.DateSaresid.Year, cheque.DateSaresid.Month,
                                    cheque.DateSaresid.Day).MiladiToShamsi().GetYearOfDateSh();
                            // A cheque with no bank takes the first list entry when the list is
                            // not empty; otherwise the stored bank Guid is selected.
                            if (cheque.BankTafsilGuid == Guid.Empty && banks?.Any() == true)
                                CMBCheckSHBank.SelectedIndex = 0;
                            else
                                CMBCheckSHBank.SelectedValue = cheque.BankTafsilGuid;
                            // A serial that does not parse becomes 0.
                            TXTCheckSHNumber.Value = cheque.Number.ParseToDecimal(0);
                            // Unlike reception, the price text here is set without N0 grouping.
                            TXTNaghd_Price.Text = cheque.Price.ToString();
                            txtChequeMSayadiIdentity.Text = string.IsNullOrEmpty(cheque.SayadiIdentity)
                                ? (Data?.SayadiIdentity ?? "")
                                : cheque.SayadiIdentity;
                            txtChequeMNationalCode.Text = string.IsNullOrEmpty(cheque.SayadiNationalCode)
                                ? (Data?.SayadiNationalCode ?? "")
                                : cheque.SayadiNationalCode;
                            txtChequeMName.Text = string.IsNullOrEmpty(cheque.SayadiName)
                                ? (Data?.SayadiName ?? "")
                                : cheque.SayadiName;
                            TXTNaghdiDesc.Text = cheque.RowDesc ?? "";
                            chbSayadi.Checked = cheque.SayadiRegistered;

                            cheque.MetaData ??= new PardakhtChequeShMetaData();
                            cmbChequeType.SelectedValue = (short)cheque.MetaData.ChequeType;
                            var any = cheque.MetaData.ChequeType == EnChequeType.Sayadi ||
                                      !string.IsNullOrEmpty(cheque.SayadiIdentity);
                            chbSayadi.Enabled = any;
                            if (cheque.MetaData.ChequeType == EnChequeType.Sayadi)
                            {
                                txtChequeMNationalCode.Enabled = txtChequeMName.Enabled = txtChequeMSayadiIdentity.Enabled = true;
                            }
                            else if (cheque.MetaData.ChequeType == EnChequeType.Traditional)
                            {
                                txtChequeMNationalCode.Enabled = txtChequeMName.Enabled = false;
                                txtChequeMSayadiIdentity.Enabled = true;
                            }
                            else
                            {
                                txtChequeMNationalCode.Enabled = txtChequeMName.Enabled = txtChequeMSayadiIdentity.Enabled = false;
                            }
                        }
                        
                        // This runs after both branches have filled the controls, so in New
                        // mode the remembered bank and cheque type override the values set above.
                        if (Master.ChangeStatus == EntityChangeSt.New)
                        {
                            // In reception mode CMBCheckSHBank is hidden, but it is still set from
                            // its remembered key.
                            await CMBCheckSHBank.SetSelectedValueAsync(ContextGuid, BankKey);
                            await cmbChequeType.SetSelectedValueAsync(ContextGuid, ChequeTypeKey);
                        }

                        // Applied last, so a price in Data replaces the cheque price set above.
                        // The text is not N0 formatted.
                        if (Data is { Price: not null })
                            TXTNaghd_Price.Text = Data.Price.ToString() ?? "0";
                    }
                    catch (Exception ex)
                    {
                        Serilog.Log.Error(ex, "");
                    }

                    // Outside the inner try, so the date label is refreshed even when filling the
                    // controls failed.
                    SetDateUi();

                }));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Selects the day spinner's text, then shows Date as a Farsi calendar string by converting
        /// it to Miladi and back. An invalid date throws in the conversion and is logged, leaving
        /// the previous label text.
        /// </summary>
        private void SetDateUi()
        {
            try
            {
                TXTNaghdiDay.Select(0, TXTNaghdiDay.Text.Length);
                if (string.IsNullOrEmpty(Date))
                    return;
                LBLNaghdiDate.ForeColor = Color.Blue;
                LBLNaghdiDate.Text = Calendar.MiladitoShamsiFarsi(Calendar.ShamsiToMiladi(Date)).ToString();


            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Reloads only the payment bank list, after the bank definition dialog may have changed
        /// the banks. Unlike LoadDataAsync it marshals with Invoke, so the caller waits until the
        /// list and selection are set.
        /// </summary>
        private async Task LoadBankAsync(CancellationToken token)
        {
            try
            {
                var banks = await BankBusiness.GetAllAsync(ContextGuid, system, "", token, true);
                var currentCashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);

                if (IsDisposed || token.IsCancellationRequested)
                    return;
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;
                Invoke((Action)(() =>
                {
                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;
                        // A null result clears the binding, and the count check below then skips
                        // selection.
                        bankBusinessBindingSource.DataSource = banks?.ToSortableBindingList(token);
                        // After rebinding, selects the current cashier's BankGuid1 when it has
                        // one, otherwise the first bank. An empty list leaves nothing selected.
                        if (CMBCheckSHBank.Items.Count >= 1)
                        {
                            if (currentCashier.BankGuid1.HasValue &&
                                currentCashier.BankGuid1 != Guid.Empty)
                                CMBCheckSHBank.SelectedValue = currentCashier.BankGuid1;
                            else
                                CMBCheckSHBank.SelectedIndex = 0;
                        }
                    }
                    catch (Exception e)
                    {
                        Serilog.Log.Error(e, "");
                    }
                }));
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        #endregion

        /// <summary>
        /// Guarded by _isDisposed so only the first call does any work; FormClosed and BTNClose
        /// both reach it. The load token is cancelled first so that load code still pending returns
        /// at its next check.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;

                // Cancel and dispose the cancellation token
                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        #region __________ Contractor : 

        /// <summary>
        /// InitializeComponent must run first, because the assignments and tooltips below use its
        /// controls. isShowMode disables the insert button and panelEx3. The load runs under a
        /// one-minute token, so a slower load is cancelled and only logged.
        /// </summary>
        public frmCheque(string contextGuid, BaseKhazaneDetail _obj, IBaseKhazane _master, IMenuAccess _menu, ChequeShUiRecord data, bool isShowMode = false) : base(contextGuid)
        {
            try
            {

                InitializeComponent();


                Cheque = _obj;
                Master = _master;
                Guid = Cheque.Guid;
                Access = _menu;
                Data = data;

                BTNInsert.Enabled = panelEx3.Enabled = !isShowMode;

                var tip = new ToolTip();
                tip.SetToolTip(picAppendFile, Utilities.GetTranslate("الصاق تصویر چک"));
                tip.SetToolTip(picQrCode, Utilities.GetTranslate("خواندن اطلاعات از طریق اسکن QR"));
                _loadDataToken = new CancellationTokenSource(TimeSpan.FromMinutes(1));
                var token = _loadDataToken.Token;

                // Start the task
                _ = new Waiter(Utilities.GetTranslate("درحال بارگذاری اطلاعات ..."), this, Task.Run(() => LoadDataAsync(token)), false, EnWaiterType.Loading, TXTNaghdiDay);

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
        #endregion

        #region __________ Events : 

        /// <summary>
        /// Opens the bank search dialog. On OK with a current row, it copies the bank name and
        /// account number into the reception fields; F2 in frmChequeSh_KeyDown also triggers it.
        /// </summary>
        private void BTNSearchBankSuggest_OnClick(object sender, EventArgs e)
        {
            try
            {
                FRMBankCheck bank = new FRMBankCheck(ContextGuid);
                this.CheckVisibility();
                if (bank.ShowDialog(this) != DialogResult.OK) return;

                if (bank.Current == null)
                    return;

                CMBCheckBankSegest.Text = bank.Current.BankName;
                TXTCheckHesab.Text = bank.Current.AccountNo;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Opens the bank definition dialog, then reloads the payment bank list. The earlier
        /// selection is captured first because LoadBankAsync resets it to the cashier's bank or the
        /// first bank. It is restored afterwards, and a bank picked with OK wins over both.
        /// </summary>
        private async void btnChequeShSearchBank_OnClick(object sender, EventArgs e)
        {
            try
            {
                var guid = CMBCheckSHBank.SelectedValue;
                CMBCheckSHBank.Focus();
                var frm = new AccountingUi.Bank.BankDefenition.frmBankMain(ContextGuid, Access, true);
                this.CheckVisibility();
                frm.ShowDialog(this);
                await LoadBankAsync(new CancellationTokenSource(TimeSpan.FromMinutes(1)).Token);

                if (guid != null)
                    CMBCheckSHBank.SelectedValue = guid;
                if (frm.DialogResult == DialogResult.OK)
                    CMBCheckSHBank.SelectedValue = frm.Current.Guid;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Requires a selected bank, because the cheque book dialog opens for that bank. On OK the
        /// picked serial fills the number and a Tab moves focus on; otherwise focus returns to the
        /// number.
        /// </summary>
        private void btnChequeShSearchNumber_OnClick(object sender, EventArgs e)
        {
            try
            {
                if (CMBCheckSHBank.SelectedValue == null)
                    return;
                var frm = new global::AccountingUi.Check.DasteCheck.FRMDasteCheckMain(ContextGuid, (Guid?)CMBCheckSHBank.SelectedValue, Access);
                this.CheckVisibility();
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    TXTCheckSHNumber.Value = frm.Current.Serial;
                    SendKeys.Send("{Tab}");
                }
                else
                    TXTCheckSHNumber.Focus();
                frm.Dispose();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Opens a report dialog modally and disposes it when it closes; nothing is read back.
        /// </summary>
        private void LBLShowAsnadePardakhtani_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                global::AccountingUi.Check.Report.frmBedehiTalabNew talabk = new Check.Report.frmBedehiTalabNew(ContextGuid, null, Access);
                this.CheckVisibility();
                talabk.ShowDialog(this);
                talabk.Dispose();

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Shared ValueChanged handler of the day, month and year spinners. The values are cast to
        /// int and joined with slashes without padding, so month 7 and day 5 end the text with
        /// "/7/5".
        /// </summary>
        private void TXTNaghdiDay_ValueChanged(object sender, EventArgs e)
        {
            try
            {

                Date = $"{(int)TXTNaghdiYear.Value}/{(int)TXTNaghdiMonth.Value}/{(int)TXTNaghdiDay.Value}";
                SetDateUi();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Shows the amount in words followed by a currency suffix; it reads Value, not Text.
        /// </summary>
        private void TXTNaghd_Price_TextChanged(object sender, EventArgs e)
        {
            LBLNaghd_Price.Text = Utilities.AdadToHoroof(TXTNaghd_Price.Value) + " ریال ";
        }

        /// <summary>
        /// KeyManagment handles the key first. Enter moves focus with Tab, except in the
        /// description box, where plain Enter saves and Ctrl+Enter does neither. F5 saves, Escape
        /// cancels and closes, and F2 opens the bank search.
        /// </summary>
        private async void frmChequeSh_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                var k = new KeyManagment(ContextGuid, this, 0);
                await k.PressAsync(e);
                if (e.KeyCode == Keys.Return)
                {
                    if (TXTNaghdiDesc.Focused)
                    {
                        if (!e.Control)
                        {
                            BTNInsert.PerformClick();
                        }

                        return;
                    }

                    SendKeys.Send("{Tab}");


                }

                if (e.KeyCode == Keys.F5)
                {
                    BTNInsert.PerformClick();
                    return;
                }


                if (e.KeyCode == Keys.Escape)
                {
                    DialogResult = DialogResult.Cancel;
                    Close();
                }

                if (e.KeyCode == Keys.F2)
                {
                    BTNSearchBankSuggest.PerformClick();
                }
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }



        }

        /// <summary>
        /// Close raises FormClosed, which already calls Dispose(true); the Dispose after it then
        /// returns at once because of _isDisposed.
        /// </summary>
        private void BTNClose_OnClick(object sender, EventArgs e)
        {
            try
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
                this.Dispose();
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Validation errors and warnings collect in info, and the finally block decides the
        /// outcome. Errors are shown and the form stays open, and a warning sets DialogResult to
        /// Cancel. hadWarning, set when the user declines a past due date, leaves the form open
        /// without a message. Otherwise the row goes to the master and the form closes with OK;
        /// every return inside the try still passes through that block.
        /// </summary>
        private async void BTNInsert_OnClick(object sender, EventArgs e)
        {
            var info = new ReturnedSaveFuncInfo();
            var hadWarning = false;
            try
            {
                try
                {
                    string message = null;
                    if (Guid == Guid.Empty)
                        Guid = Guid.NewGuid();

                    // Price text that does not parse counts as 0 and is rejected, as is any
                    // negative amount.
                    if (((Control)TXTNaghd_Price).Text.ParseToDecimal(0) <= 0)
                        info.AddError(system, Utilities.GetTranslate("مبلغ را وارد کنید"));

                    // Rejects day 31 in months 7 to 12; day 31 in month 6 and day 30 in month 12
                    // both pass.
                    if (TXTNaghdiMonth.Value > 6 && TXTNaghdiDay.Value >= 31)
                        info.AddError(system, Utilities.GetTranslate("لطفا تاریخ را صحیح وارد نمایید"));

                    // Stops before the direction-specific checks, so only these two errors can
                    // show together.
                    if (info.HasError)
                        return;

                    // Same year/month/day text as Date, rebuilt from the spinners at save time.
                    var date = string.Concat(TXTNaghdiYear.Value, "/", TXTNaghdiMonth.Value, "/", TXTNaghdiDay.Value);
                    if (Master.Type == EnKhazaneMaster.Reception)
                    {
                        // A bank counts as given when either an item is selected or any text is
                        // typed, so a freely typed name is accepted.
                        if (CMBCheckBankSegest.SelectedValue == null &&
                            string.IsNullOrEmpty(CMBCheckBankSegest.Text))
                            info.AddError(Utilities.GetTranslate("نام بانک را انتخاب کنید"));

                        if (TXTCheck_Number.Text.Trim() == "")
                            info.AddError(system, Utilities.GetTranslate("لطفا سریال چک را وارد کنید ."));


                        // This cheque's own earlier serial is removed from the used list first, so
                        // editing a row does not flag its own number. Every entry equal to it is
                        // removed, and Data keeps the trimmed list.
                        var oldNumber = ((ReceptionCheckBusiness)Cheque).Number;
                        if (Data != null)
                            Data.UsedNumberList =
                                Data.UsedNumberList?.Where(q => q != oldNumber)?.ToList();
                        // Grouping reduces the list to distinct serials, so the question comes at
                        // most once. The comparison uses the raw text, without trimming.
                        var list = Data?.UsedNumberList?.GroupBy(q => q)?.ToList();
                        if (list != null && list.Any())
                        {
                            foreach (var key in list)
                            {
                                if (TXTCheck_Number.Text == key.Key)
                                    if (MessageBox.Show(
                                            Utilities.GetTranslate("این شماره چک یکبار اضافه شده است مایل به افزودن مجدد هستید؟"),
                                            Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.YesNo,
                                            MessageBoxIcon.Question,
                                            MessageBoxDefaultButton.Button1, MessageBoxOptions.RightAlign) == DialogResult.No)
                                    {
                                        // Answering No records a warning, which the finally block
                                        // turns into a Cancel result.
                                        info.AddWarning("DialogResult is Cancel");
                                        return;
                                    }

                            }
                        }

                        ((ReceptionCheckBusiness)Cheque).Guid = Guid;
                        ((ReceptionCheckBusiness)Cheque).SayadiName = txtChequeMName.Text;
                        ((ReceptionCheckBusiness)Cheque).SayadiNationalCode = txtChequeMNationalCode.Text;
                        ((ReceptionCheckBusiness)Cheque).SayadiIdentity = txtChequeMSayadiIdentity.Text;

                        ((ReceptionCheckBusiness)Cheque).Description = TXTNaghdiDesc.Text;
                        ((ReceptionCheckBusiness)Cheque).PoshtNomreh = TXTPoshtnomreh.Text.ParseToLong(0);
                        ((ReceptionCheckBusiness)Cheque).Personal = RBPersonal.Checked;
                        ((ReceptionCheckBusiness)Cheque).HesabNum = TXTCheckHesab.Text;
                        ((ReceptionCheckBusiness)Cheque).SetPrice(system, ((Control)TXTNaghd_Price).Text.ParseToDecimal(0));

                        ((ReceptionCheckBusiness)Cheque).BankName = CMBCheckBankSegest.Text.FixString();
                        ((ReceptionCheckBusiness)Cheque).Number = TXTCheck_Number.Text;
                        ((ReceptionCheckBusiness)Cheque).Date = (date.ShamsiToMiladi());
                        ((ReceptionCheckBusiness)Cheque).SayadiRegistered = chbSayadi.Checked;

                        ((ReceptionCheckBusiness)Cheque).MetaData ??= new ReceptionChequeMetaData();
                        ((ReceptionCheckBusiness)Cheque).MetaData.ChequeType = (EnChequeType)(short)cmbChequeType.SelectedValue;
                        ((ReceptionCheckBusiness)Cheque).DebitTafsilGuid = (Guid)cmbSandouq.SelectedValue;

                        // Cheque has already been overwritten with the form values above, even
                        // when a bank or serial error stops the save here. The sandouq cast above
                        // throws when nothing is selected, and the outer catch then records the
                        // exception.
                        if (info.HasError)
                            return;

                        // A due date before today asks for confirmation. Declining sets
                        // hadWarning, so the form stays open for correction.
                        if (((ReceptionCheckBusiness)Cheque).Date.Date < DateTime.Now.Date)
                        {
                            message = Utilities.GetTranslate(
                                $"کاربر گرامی، سررسید چک وارد شده به تاریخ {((ReceptionCheckBusiness)Cheque).Date.MiladiToShamsi()} می باشد. آیا ادامه می دهید؟");
                            FrmShowErrorMessage sm = new FrmShowErrorMessage(ContextGuid, message,
                                Utilities.GetTranslate("پیغام سیستم"),
                                MessageBoxButtons.YesNo);
                            if (sm.ShowDialog(this) != DialogResult.Yes)
                            {
                                hadWarning = true;
                                return;
                            }
                        }

                        // The repeat dialog is built from the serial and this row's Guid. A
                        // positive Count means other rows share the serial, and the user must
                        // confirm.
                        var frm = new AccountingUi.Khazane.Reception.FRMCheckTekrari(ContextGuid, ((ReceptionCheckBusiness)Cheque).Number, Cheque.Guid, Access);
                        if (frm.Count > 0)
                        {
                            TXTCheck_Number.Focus();
                            this.CheckVisibility();
                            if (frm.ShowDialog(this) == DialogResult.Cancel)
                            {
                                info.AddWarning("DialogResult is Cancel");
                                return;
                            }
                        }

                        frm.Dispose();

                        // Looks up the typed bank name among suggested banks. A missing one is
                        // created from the form's name, account number and serial; the record is
                        // saved either way, and the result is merged into info.
                        var suggestedBank =
                            await SuggestedBankBusiness.GetAsync(ContextGuid, CMBCheckBankSegest.Text.FixString());
                        if (suggestedBank == null)
                        {
                            suggestedBank = new SuggestedBankBusiness(ContextGuid);
                            suggestedBank.Guid = Guid.NewGuid();
                            suggestedBank.Modified = System.DateTime.Now;
                            suggestedBank.BankName = CMBCheckBankSegest.Text.FixString();
                            suggestedBank.AccountNo = TXTCheckHesab.Text;
                            suggestedBank.ShobeCode = TXTCheck_Number.Text;
                        }
                        info.AddReturnedValue(await suggestedBank.SaveAsync(), ReturnedState.Msg, "BTNInsert_OnClick");
                    }
                    else
                    {
                        // Payment needs a positive serial and a bank. A missing bank returns at
                        // once, before the cheque book lookup that needs it.
                        if (TXTCheckSHNumber.Value <= 0)
                            info.AddError(system, Utilities.GetTranslate("لطفا سریال چک را وارد کنید ."));

                        if (CMBCheckSHBank.SelectedValue == null || (Guid)CMBCheckSHBank.SelectedValue == Guid.Empty)
                        {
                            info.AddError(EnSystem.Khazane, Utilities.GetTranslate("بانک مشخص نشده است"));
                            return;
                        }


                        // Looks up the cheque book entry for this serial and bank.
                        var cheque = await ChequeBookBusiness.GetAsync(ContextGuid, TXTCheckSHNumber.Value.ToString(), (Guid)CMBCheckSHBank.SelectedValue);
                        // With the context menu option checked, a serial with no entry for the
                        // selected bank is an error. A null lookup compares unequal and fails too.
                        if (CMSCanPardakhtOutOfDasteCheck.Checked)
                        {
                            if ((cheque?.BankGuid) != (Guid)CMBCheckSHBank.SelectedValue)
                            {
                                var ss = Utilities.GetTranslate("سریال وارد شده در دسته چک وجود ندارد \r\n") +
                                         Utilities.GetTranslate("جهت رفع این خطا، روی صفحه پرداخت چک شخصی راست کلیک نموده و گزینه چک پرداختنی خارج از سریال دسته چک پذیرفته نشود را غیرفعال نمایید");
                                info.AddError(system, ss);
                            }
                        }
                        if (info.HasError)
                            return;

                        ((PardakhtCheckShBusiness)Cheque).RowDesc = TXTNaghdiDesc.Text.FixString() ?? "";
                        ((PardakhtCheckShBusiness)Cheque).SayadiIdentity = txtChequeMSayadiIdentity.Text.FixString() ?? "";
                        ((PardakhtCheckShBusiness)Cheque).SayadiName = txtChequeMName.Text.FixString()?.Trim() ?? "";
                        ((PardakhtCheckShBusiness)Cheque).SayadiNationalCode = txtChequeMNationalCode.Text ?? "";
                        ((BaseKhazaneDetail)(PardakhtCheckShBusiness)Cheque).MasterGuid = Master.Guid;
                        ((PardakhtCheckShBusiness)Cheque).DateSaresid = date.ShamsiToMiladi();
                        ((PardakhtCheckShBusiness)Cheque).SetPrice(system, ((Control)TXTNaghd_Price).Text.ParseToDecimal(0));
                        ((PardakhtCheckShBusiness)Cheque).Number = TXTCheckSHNumber.Value.ToString();
                        ((PardakhtCheckShBusiness)Cheque).BankTafsilGuid = (Guid)CMBCheckSHBank.SelectedValue;
                        ((PardakhtCheckShBusiness)Cheque).SayadiRegistered = chbSayadi.Checked;
                        ((PardakhtCheckShBusiness)Cheque).CreditMoeinGuid = PacketParser.DefaultsCoding.ParentDefaults.MoeinCoding.CLSMoein10;
                        ((PardakhtCheckShBusiness)Cheque).CreditTafsilGuid = (Guid)CMBCheckSHBank.SelectedValue;

                        ((PardakhtCheckShBusiness)Cheque).MetaData ??= new PardakhtChequeShMetaData();
                        ((PardakhtCheckShBusiness)Cheque).MetaData.ChequeType = (EnChequeType)(short)cmbChequeType.SelectedValue;


                        // Same past-date confirmation as in reception, using DateSaresid.
                        if (((PardakhtCheckShBusiness)Cheque).DateSaresid.Date < DateTime.Now.Date)
                        {
                            message = Utilities.GetTranslate(
                                $"کاربر گرامی، سررسید چک وارد شده به تاریخ {((PardakhtCheckShBusiness)Cheque).DateSaresid.MiladiToShamsi()} می باشد. آیا ادامه می دهید؟");
                            FrmShowErrorMessage sm = new FrmShowErrorMessage(ContextGuid, message, Utilities.GetTranslate("پیغام سیستم"), MessageBoxButtons.YesNo);
                            if (sm.ShowDialog(this) != DialogResult.Yes)
                            {
                                hadWarning = true;
                                return;
                            }
                        }


                        // Same repeat check as in reception, using the payment repeat dialog.
                        var frm = new AccountingUi.Khazane.Pardakht.FrmCheckTekrari(ContextGuid, ((PardakhtCheckShBusiness)Cheque).Number, Cheque.Guid, Access);
                        if (frm.Count > 0)
                        {
                            this.CheckVisibility();
                            if (frm.ShowDialog(this) == DialogResult.Cancel)
                            {
                                info.AddWarning("DialogResult is Cancel");
                                frm.Dispose();
                                return;
                            }
                        }

                        frm.Dispose();
                    }

                    // These lines run for both directions. They store the current bank and cheque
                    // type as defaults, which are read back in New mode on the next open.
                    CustomeComoBoxModel chequeMode = new CustomeComoBoxModel(EnDataType.TinyInt);
                    // Type tags for the stored defaults: the bank as a unique id and the cheque
                    // type as a tiny int, matching the Guid and short values of the two combos.
                    CustomeComoBoxModel bankModel = new CustomeComoBoxModel(EnDataType.UniqueId);
                    // In reception mode the hidden payment bank combo is still saved under the
                    // reception BankKey.
                    info.AddReturnedValue(await CMBCheckSHBank.SaveSelecetdValueAsync(ContextGuid, BankKey, bankModel),
                        ReturnedState.Msg, "BTNInsert_OnClick");
                    info.AddReturnedValue(await cmbChequeType.SaveSelecetdValueAsync(ContextGuid, ChequeTypeKey, chequeMode),
                        ReturnedState.Msg, "BTNInsert_OnClick");
                }
                catch (Exception ex)
                {
                    // Any exception, including a failed cast above, is logged and recorded in info
                    // before the finally block runs.
                    Serilog.Log.Error(ex, "");
                    info.AddReturnedValue(ex, "");
                }
            }
            finally
            {
                if (info.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(info);
                }
                else
                {
                    if (info.HasWarning)
                    {
                        this.DialogResult = DialogResult.Cancel;
                    }
                    else if (!hadWarning)
                    {
                        // Only here is the edited row handed to the master.
                        Master.AddToDetList(Cheque, system);
                        this.DialogResult = DialogResult.OK;
                        this.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the Sayadi inputs in line with the chosen type. A null value occurs while the
        /// combo is being bound and is ignored. Here the checkbox follows the type alone, without
        /// the stored-identity case that LoadDataAsync also allows.
        /// </summary>
        private void cmbChequeType_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (cmbChequeType.SelectedValue == null)
                    return;
                var type = (EnChequeType)(short)cmbChequeType.SelectedValue;
                chbSayadi.Enabled = type == EnChequeType.Sayadi;
                if (type == EnChequeType.Sayadi)
                {
                    txtChequeMNationalCode.Enabled = txtChequeMName.Enabled = txtChequeMSayadiIdentity.Enabled = true;
                }
                else if (type == EnChequeType.Traditional)
                {
                    txtChequeMNationalCode.Enabled = txtChequeMName.Enabled = false;
                    txtChequeMSayadiIdentity.Enabled = true;
                }
                else
                {
                    txtChequeMNationalCode.Enabled = txtChequeMName.Enabled = txtChequeMSayadiIdentity.Enabled = false;
                }

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// In payment mode, leaving the price moves focus to the bank combo.
        /// </summary>
        private void TXTNaghd_Price_Leave(object sender, EventArgs e)
        {
            try
            {
                if (Master.Type == EnKhazaneMaster.Pardakht)
                    CMBCheckSHBank.Focus();


            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Restores the unfocused color itself, since this control is not wired to
        /// TXTDescription_Leave. In payment mode it then moves focus to the cheque type.
        /// </summary>
        private void TXTCheckSHNumber_Leave(object sender, EventArgs e)
        {
            try
            {
                TXTCheckSHNumber.BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
                if (Master.Type == EnKhazaneMaster.Pardakht)
                    cmbChequeType.Focus();


            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// In payment mode, and only under New, changing the bank proposes the lowest serial not
        /// yet issued from that bank's cheque books. It shows 0 when every serial is issued.
        /// </summary>
        private async void bankBusinessBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                if (Master.Type == EnKhazaneMaster.Reception)
                    return;
                if (Master.ChangeStatus != EntityChangeSt.New)
                    return;

                // Binding the data source in LoadDataAsync or LoadBankAsync also raises this
                // event, so a new payment gets a serial proposal as soon as banks load. A bank
                // with no cheque books leaves the number unchanged.
                CurrentBank = (BankBusiness)bankBusinessBindingSource.Current;
                if (CurrentBank == null)
                    return;

                var banks = await ChequeBookBusiness.GetAllAsync(ContextGuid, CurrentBank.Guid);
                if (banks == null || !banks.Any())
                    return;
                // For example, unissued serials 105 and 102 give 102.
                var serial = banks.Where(q => !q.IsSaderShode).OrderBy(q => q.Serial).FirstOrDefault()?.Serial;
                TXTCheckSHNumber.Value = serial ?? 0;

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// The picture stays disabled while the attachment form is built and shown, so a second
        /// click cannot open another. finally re-enables it even after a failure.
        /// </summary>
        private async void picAppendFile_Click(object sender, EventArgs e)
        {
            try
            {
                if (!picAppendFile.Enabled)
                    return;
                picAppendFile.Enabled = false;
                var frm = await FileInfoo.frmFileInfo.GetKhazaneFactoryAsync(ContextGuid, Cheque);
                frm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
            finally
            {
                picAppendFile.Enabled = true;
            }
        }

        /// <summary>
        /// Disposes as soon as the form closes; the _isDisposed guard makes later Dispose calls
        /// return at once.
        /// </summary>
        private void frmChequeSh_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// Shared Enter handler for the text boxes and spinners. Spinners also get their whole text
        /// selected, so typing replaces the value.
        /// </summary>
        private void TXTDescription_Enter(object sender, EventArgs e)
        {
            try
            {
                if (sender is TextBox txt)
                {
                    txt.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocusedV6;

                }
                else if (sender is NumericUpDown num)
                {
                    num.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
                    num.Select(0, num.Text.Length);
                }

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Shared Leave handler that restores the unfocused color.
        /// </summary>
        private void TXTDescription_Leave(object sender, EventArgs e)
        {
            try
            {

                if (sender is TextBox txt)
                {
                    txt.BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
                }
                else if (sender is NumericUpDown num)
                {
                    num.BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
                }

            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Fills fields from a scanned QR model, copying only non-empty values. For payment only
        /// the serial and Sayadi identity are used; bank, branch and national code apply to
        /// reception alone. A serial that does not parse becomes 0.
        /// </summary>
        private async void picQrCode_Click(object sender, EventArgs e)
        {
            try
            {
                var frm = new Assistance.frmQrScan(ContextGuid);
                if (await frm.ShowAsync(this) != DialogResult.OK || frm.Model == null)
                    return;
                if (!string.IsNullOrEmpty(frm.Model.ChequeNumber))
                {
                    if (Master.Type == EnKhazaneMaster.Reception)
                        TXTCheck_Number.Text = frm.Model.ChequeNumber;
                    else TXTCheckSHNumber.Value = frm.Model.ChequeNumber.ParseToLong(0);
                }
                
                if (!string.IsNullOrEmpty(frm.Model.SayadiNumber))
                    txtChequeMSayadiIdentity.Text = frm.Model.SayadiNumber;
                if (!string.IsNullOrEmpty(frm.Model.BranchCode) && Master.Type == EnKhazaneMaster.Reception)
                    TXTCheckHesab.Text = frm.Model.BranchCode;
                if (!string.IsNullOrEmpty(frm.Model.NationalCode) && Master.Type == EnKhazaneMaster.Reception)
                    txtChequeMNationalCode.Text = frm.Model.NationalCode;
                if (!string.IsNullOrEmpty(frm.Model.BankTypeForDisplay) && Master.Type == EnKhazaneMaster.Reception)
                    CMBCheckBankSegest.Text = frm.Model.BankTypeForDisplay;

                // Any successful scan switches the type to Sayadi. The fields are also enabled
                // directly, because the change handler does not run when the type was already
                // Sayadi.
                cmbChequeType.SelectedValue = (short)EnChequeType.Sayadi;
                txtChequeMNationalCode.Enabled = txtChequeMName.Enabled = txtChequeMSayadiIdentity.Enabled = true;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }


        #endregion


    }
}
