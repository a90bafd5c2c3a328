#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingDal.Settings;
using AccountingUi.Bank.BankDefenition;
using AccountingUi.FileInfoo;
using AccountingUi.Properties;
using AccountingUi.Setting.Key.Key;
using AccountingUi.Wage;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Business.Global;
using EntityCache.Business.LkService;
using EntityCache.Interfaces;
using FormCustom;
using FormCustom.LockService.Class;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.Wage;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Filters;
using PacketParser.Entities.Interfaces.Accounting.Khazane;
using PacketParser.Filters;
using PacketParser.Settings.Accounting;
using Pos2PC;
using Serilog;
using Calendar = PacketParser.Calendar;
using ContentAlignment = System.Drawing.ContentAlignment;
using WageTypeForDisplay = PacketParser.BusinessLayer.Models.Wage.WageTypeForDisplay;

#endregion

namespace AccountingUi.Khazane
{
    /// <summary>
    /// This dialog edits a single bank transfer line of a receipt or payment master. It writes its
    /// results into the detail object it is given.
    /// </summary>
    public class frmHavale : AccountingBaseForm
    {
        public BaseKhazaneDetail Havale { get; private set; }
        public IBaseKhazane Master { get; private set; }
        public string HavaleDate { get; private set; }
        public Guid Guid { get; private set; }
        public IMenuAccess Access { get; private set; }
        public decimal RealAccount { get; private set; }
        /// <summary>
        /// Receipts and payments use different keys, so each keeps its own remembered bank.
        /// </summary>
        public string HavaleKey => Master.Type == EnKhazaneMaster.Reception ? "ReceptionHavale" : "PardakhtHavale";
        public WageTypeForDisplay CurrentWageType { get; private set; }
        public decimal? Price { get; private set; }

        private bool _isDisposed;

        /// <summary>
        /// This hides the base property. Background loaders poll it, so they stop as soon as this
        /// form's Dispose has started, even before base disposal ends.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;

        protected override void Dispose(bool disposing)
        {
            try
            {
                // Dispose runs more than once. FormClosed calls Dispose(true), and the insert and
                // close buttons call Dispose() again after Close(). This flag makes every later
                // call return early.
                if (_isDisposed)
                    return;
                _isDisposed = true;
                if (disposing)
                {
                    components?.Dispose();
                }

                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// This stays false until the bank list has been bound and the initial selection applied.
        /// </summary>
        private bool _loadDataCompleted;

        public frmHavale(string contextGuid, BaseKhazaneDetail _obj, IBaseKhazane _master, IMenuAccess _menu,
            decimal? price) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Havale = _obj;
                Master = _master;
                Guid = Havale.Guid;
                Access = _menu;
                // price must not be null. The sign is dropped, so -5,000,000 is held and shown as
                // 5,000,000.
                Price = Math.Abs(price.Value);

                var tooltip = new ToolTip();
                tooltip.SetToolTip(picKarmozd, "ثبت کارمزد خدمات بانکی".GetTranslate());
                tooltip.SetToolTip(picBankHavale, "ثبت موجودی واقعی حساب بانکی".GetTranslate());
                tooltip.SetToolTip(picHelp, "راهنما".GetTranslate());
                tooltip.SetToolTip(picAppendFile, "الصاق تصویر حواله".GetTranslate());

                // The token cancels itself after 60 seconds. Every loader started by this form
                // shares it, so any UI update arriving later than that is dropped.
                var token = new CancellationTokenSource(60000).Token;

                new Waiter("درحال بارگذاری اطلاعات ...".GetTranslate(), this, Task.Run(() => LoadDataAsync(token)));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        #region Methods

        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                //وارد کردن کارمزد
                var typeList = new List<WageTypeForDisplay>();
                typeList.AddRange(Enum.GetValues(typeof(EnWageType)).Cast<EnWageType>()
                    .Select(s => new WageTypeForDisplay(s)));

                // BeginInvoke needs a window handle. The constructor starts this task before the
                // form is shown, so it polls every 100 ms until the handle exists. It gives up on
                // disposal or cancellation.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                BeginInvoke((Action)(() =>
                {
                    // The form can close between queueing this delegate and running it, so the
                    // checks are repeated on the UI thread.
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        Text = (Master.Type.GetDisplay() + " حواله بانکی").GetTranslate();

                        WageTypeBindingSource.DataSource = typeList?.ToSortableBindingList();

                        if (Master.Type == EnKhazaneMaster.Reception)
                        {
                            lblPeygiriTitle.Visible = TXTHavale_Peygiri.Visible = true;
                            lblMarjaTitle.Visible = TXTHavale_Marja.Visible = true;
                            lblPayaneTitle.Visible = TXTHavale_Payane.Visible = true;
                            lblCardTitle.Visible = TXTHavale_Pardazandeh.Visible = true;
                            CHPOS.Visible = true;

                            var havale = (ReceptionHavaleBusiness)Havale;
                            // These run in the background without being awaited. Each one logs its
                            // own errors and marshals its results back to the UI thread.
                            Task.Run(() => CheckActivationAsync((ReceptionHavaleBusiness)Havale, token));
                            Task.Run(() => SetWageAsync((ReceptionHavaleBusiness)Havale, token));
                            Task.Run(() => LoadBankAccessAsync(havale.TafsilGuid, token));
                            TXTHavale_Number.Text = havale.Number;
                            TXTNaghd_Price.Text = Havale.Price.ToString("N0");

                            var shamsiHavaleDate = Calendar.MiladiToShamsi(havale.Date);
                            TXTNaghdiYear.Value = Calendar.GetYearOfDateSh(shamsiHavaleDate);
                            TXTNaghdiMonth.Value = Calendar.GetMonthOfDate(shamsiHavaleDate);
                            TXTNaghdiDay.Value = Calendar.GetDayOfDateSh(shamsiHavaleDate);
                            N_H.Value = havale.Date.Hour;
                            N_M.Value = havale.Date.Minute;

                            CHPOS.Checked = havale.HavaleType == ENHavaleType.InputPos;
                            TXTHavale_Peygiri.Text = havale.STAN;
                            TXTHavale_Marja.Text = havale.RRN;
                            TXTHavale_Payane.Text = havale.TerminalId;
                            TXTNaghdiDesc.Text = havale.Description;
                            TXTHavale_Pardazandeh.Text = havale.PAN;
                            RealAccount = havale?.BankRealAccount ?? 0;
                            // This runs after the assignment from Type above, so HavaleType
                            // decides the final state of CHPOS.
                            CHPOS.Checked = havale.HavaleType == ENHavaleType.InputPos;
                        }
                        else
                        {
                            lblPeygiriTitle.Visible = TXTHavale_Peygiri.Visible = false;
                            lblMarjaTitle.Visible = TXTHavale_Marja.Visible = false;
                            lblPayaneTitle.Visible = TXTHavale_Payane.Visible = false;
                            lblCardTitle.Visible = TXTHavale_Pardazandeh.Visible = false;
                            CHPOS.Visible = false;

                            var pardakht = (PardakhtBankBusiness)Havale;

                            Task.Run(() => CheckActivationAsync((PardakhtBankBusiness)Havale, token));
                            Task.Run(() => SetWageAsync((PardakhtBankBusiness)Havale, token));

                            // Only the calendar day is converted. Hour and minute are put into
                            // their own fields below.
                            var shamsiHavaleDate = Calendar.MiladiToShamsi(new DateTime(pardakht.DateM.Year, pardakht.DateM.Month,
                                pardakht.DateM.Day));

                            TXTNaghdiDay.Value = Calendar.GetDayOfDateSh(shamsiHavaleDate);
                            TXTNaghdiMonth.Value = Calendar.GetMonthOfDate(shamsiHavaleDate);
                            TXTNaghdiYear.Value = Calendar.GetYearOfDateSh(shamsiHavaleDate);
                            N_H.Value = pardakht.DateM.Hour;
                            N_M.Value = pardakht.DateM.Minute;

                            Task.Run(() => LoadBankAccessAsync(pardakht.TafsilGuid, token));

                            TXTHavale_Number.Text = pardakht.Number;
                            TXTNaghdiDesc.Text = pardakht.RowDesc;
                            TXTNaghd_Price.Value = pardakht.Price;
                            RealAccount = pardakht?.BankRealAccount ?? 0;
                        }

                        // The amount passed to the constructor replaces the entity price shown
                        // above, for both receipts and payments.
                        TXTNaghd_Price.Text = Price.ToString() ?? "0";
                        TXTNaghdiDay.Select(0, TXTNaghdiDay.Text.Length);
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }

                    // This sits outside the try, so the date label is refreshed even when loading
                    // fails. HavaleDate gets its value from the ValueChanged events fired by the
                    // assignments above.
                    SetDateUi();
                }));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        /// <summary>
        /// This opens the card-reader dialog with the bank's port settings. A missing bank gives no
        /// connection and speed 0. References are copied back only on OK without Error, and a price
        /// of zero or less does nothing.
        /// </summary>
        public async Task PosAsync(Guid tafsilGuid, decimal price)
        {
            try
            {
                if (price > 0)
                {
                    var bank = await BankBusiness.GetAsync(ContextGuid, tafsilGuid);

                    var acc = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                    var frmPos = new FRMPos(ContextGuid, TXTNaghdiDesc.Text, bank?.ConnectionType ?? EnumConnectionType.None,
                        bank?.PortName, bank?.PortSpeed ?? 0, price,
                        "", "", acc.PcPoss.CurrencyMode);
                    this.CheckVisibility("PosAsync");
                    if (frmPos.ShowDialog(this) == DialogResult.OK &&
                        !frmPos.Error)
                    {
                        TXTNaghdiDesc.Text = frmPos?.FullDescription;
                        TXTHavale_Number.Text = frmPos?.SanadNO;
                        TXTHavale_Peygiri.Text = frmPos?.SequenceNumber;
                        TXTHavale_Marja.Text = frmPos?.RefrencedNumber;
                        TXTHavale_Payane.Text = frmPos?.TerminalCode;
                        TXTHavale_Pardazandeh.Text = frmPos?.CardNumber;
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async Task CheckActivationAsync(IHasWage havale, CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested || IsDisposed)
                    return;

                // The activation check runs only in the client application. Other sources leave
                // the wage icon untouched.
                if (ClsCache.GetCache(ContextGuid).Source != ENSource.ClientApp)
                    return;

                var accResult = await AccountingLkActivatorBusiness.CheckActivationAsync(ContextGuid,
                    ENSource.ClientApp, new LkClientManager(ContextGuid, this), this);

                // The loop also waits while the activation level is still Checking, polling once a
                // second.
                while (!IsHandleCreated || accResult.value.Level == Level_Accounting.Checking)
                {
                    await Task.Delay(1000);
                    if (token.IsCancellationRequested || IsDisposed)
                        return;
                }

                if (token.IsCancellationRequested || IsDisposed)
                    return;

                BeginInvoke((Action)(() =>
                {
                    if (token.IsCancellationRequested || IsDisposed)
                        return;

                    try
                    {
                        var level = accResult.value.Level;
                        // Levels not listed here leave the wage icon as the designer set it.
                        switch (level)
                        {
                            case Level_Accounting.NoPermissionToThisRequest:
                            case Level_Accounting.Expired:
                                picKarmozd.Enabled = false;
                                picKarmozd.Image = Resources.S4_2;
                                break;
                            case Level_Accounting.SoftwareIsNotActive:
                            case Level_Accounting.NeedToPayToTellNumber:
                                picKarmozd.Enabled = true;
                                // A wage counts as set only when it has both a guid and a non-zero
                                // price. picKarmozd_Click uses the same rule after the wage
                                // dialog.
                                if ((havale?.WageGuid ?? Guid.Empty) == Guid.Empty ||
                                    (havale?.WagePrice ?? 0) == 0)
                                    picKarmozd.Image = Resources.S4;
                                else
                                    picKarmozd.Image = Resources.S4_1;
                                break;
                        }
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                }));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async Task SetWageAsync(IHasWage hasWage, CancellationToken token)
        {
            try
            {
                // With no wage guid, the operation combo stays on its first entry.
                if ((hasWage?.WageGuid ?? Guid.Empty) == Guid.Empty)
                    return;

                var wage = await WageBusiness.GetAsync(ContextGuid, hasWage.WageGuid.Value);

                if (wage == null)
                    return;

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

                BeginInvoke((Action)(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                            return;

                        cmbType.SelectedValue = wage.Type;
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                }));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void SetDateUi()
        {
            try
            {
                // HavaleDate stays null until one of the date or time fields raises ValueChanged.
                // Converting to Miladi and back gives the long Shamsi text shown in the label.
                if (string.IsNullOrEmpty(HavaleDate)) return;
                LBLNaghdiDate.ForeColor = Color.Blue;
                LBLNaghdiDate.Text = Calendar.MiladitoShamsiFarsi(Calendar.ShamsiToMiladi(HavaleDate));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async Task ShowBankAccountAsync()
        {
            try
            {
                var bankGuid = (Guid)CMBBank.SelectedValue;
                var bank = await BankBusiness.GetAsync(ContextGuid, bankGuid);
                // The ledger sum is negated for display. A sum of -2,500,000 shows as 2,500,000 in
                // blue, and a positive sum shows in red.
                var sum = await AccountBusiness.GetAccountSumAsync(ContextGuid, ParentDefaults.MoeinCoding.CLSMoein4, bankGuid,
                    true);
                LBLMojodi.Text = (-sum).ToString("N0") + " ریال".GetTranslate();
                LBLMojodi.ForeColor = -sum < 0 ? Color.Red : Color.Blue;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        #endregion

        private async Task LoadBankAccessAsync(Guid bankGuid, CancellationToken token)
        {
            try
            {
                var bankList = await TafsilBusiness.GetAllAsync(ContextGuid, system,
                    new TafsilFilter { HesabType = HesabType.Bank, Status = true }, token);
                var seletedBank = await TafsilBusiness.GetAsync(ContextGuid, system, bankGuid, token: token);
                await (await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token)).GetUserAsync(token);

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

                // The async lambda starts on the UI thread through BeginInvoke. Its awaits resume
                // on the form's synchronization context, so the control access after each await
                // stays on the UI thread.
                BeginInvoke(new Func<Task>(async () =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        HavaleBindingSource.DataSource = bankList?.ToSortableBindingList(token);
                        if (seletedBank != null)
                        {
                            CMBBank.SelectedValue = bankGuid;
                        }

                        // The selected bank is inactive. It is put back as a placeholder row that
                        // carries its own guid, so the saved choice still shows. The combo stays
                        // enabled only if that guid is also in the active list.
                        if (seletedBank != null &&
                            !seletedBank.Status)
                        {
                            HavaleBindingSource.DataSource = null;

                            var bankList1 = new List<TafsilBusiness>
                            {
                                new TafsilBusiness(ContextGuid)
                                {
                                    Name = "<حذف شده>".GetTranslate(),
                                    Guid = bankGuid,
                                    Status = true
                                }
                            };
                            bankList1.AddRange(bankList);

                            // The placeholder has Status true, so this filter keeps it and drops
                            // only inactive banks.
                            HavaleBindingSource.DataSource = bankList1?.Where(p => p.Status);

                            if (seletedBank != null)
                            {
                                CMBBank.SelectedValue = bankGuid;
                            }

                            CMBBank.Enabled = CMBBank.Enabled && bankList?.Any(p => p.Guid == bankGuid) == true;
                            return;
                        }
                        else if (bankGuid != Guid.Empty)
                        {
                            if (bankList?.Any(p => p.Guid == bankGuid) == true)
                            {
                                CMBBank.SelectedValue = bankGuid;
                            }
                            else
                            {
                                HavaleBindingSource.DataSource = null;

                                var bankList1 = new List<TafsilBusiness>
                                {
                                    new TafsilBusiness(ContextGuid)
                                    {
                                        Name = "<عدم دسترسی>".GetTranslate(),
                                        Guid = Guid.Empty,
                                        Status = true
                                    }
                                };
                                bankList1.AddRange(bankList);
                                HavaleBindingSource.DataSource = bankList1?.Where(p => p.Status);
                                CMBBank.SelectedValue = Guid.Empty;
                                CMBBank.Enabled = false;
                                return;
                            }
                        }

                        // The remembered bank, stored under HavaleKey, is applied only when the
                        // master's ChangeStatus is New.
                        if (Master.ChangeStatus == EntityChangeSt.New)
                        {
                            await CMBBank.SetSelectedValueAsync(ContextGuid, HavaleKey);
                        }

                        if (CMBBank.SelectedValue != null)
                        {
                            var filter = new GardeshTafsiliFilter
                            {
                                Date2 = Master.DateM,
                                TafsilGuid = (Guid)CMBBank.SelectedValue
                            };
                            var gardeshtafsilist = await GardeshTafsilBusiness.GetAllAsync(ContextGuid, filter,
                                system);
                            // The latest turnover row on or before the master date gives the book
                            // balance, or 0 when there are no rows. The three branches cover every
                            // case, so one icon is always set. Example with a book balance of
                            // 5,000,000: a real balance of 5,000,000 gives done_in_pay, 4,800,000
                            // gives warning1, and 0 gives legal_Shekayat. Two zeros also count as
                            // a match. CMBBank_SelectedValueChanged repeats this block, so a
                            // change here must be made there too.
                            var sno = gardeshtafsilist
                                ?.value
                                ?.OrderByDescending(q => q.Date).FirstOrDefault()?.Rem ?? 0;
                            if (sno == RealAccount)
                            {
                                picBankHavale.Image = Resources.done_in_pay;
                            }
                            else if (RealAccount != 0 && RealAccount != sno)
                            {
                                picBankHavale.Image = Resources
                                    .warning1;
                            }
                            else if (RealAccount == 0 && sno != 0)
                            {
                                picBankHavale.Image = Resources
                                    .legal_Shekayat;
                            }
                        }
                    }
                    catch (Exception exception)
                    {
                        Log.Error(exception, "");
                    }
                    finally
                    {
                        // This is set in finally, so it is set even when binding fails. Until then
                        // CMBBank_SelectedValueChanged returns at once, so the selection changes
                        // caused by rebinding the list do not start balance lookups.
                        _loadDataCompleted = true;
                    }
                }));
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }


        private void TXTNaghdiDay_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // The string is built without zero padding, for example "1402/3/7 9:5". The
                // control ranges keep year at 1370-1500, month at 1-12, day at 1-31, hour at 0-23
                // and minute at 0-59.
                HavaleDate = (int)TXTNaghdiYear.Value + "/" + (int)TXTNaghdiMonth.Value + "/" +
                             (int)TXTNaghdiDay.Value + " " + (int)N_H.Value + ":" + (int)N_M.Value;
                SetDateUi();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void TXTNaghd_Price_TextChanged(object sender, EventArgs e)
        {
            LBLNaghd_Price.Text = TXTNaghd_Price.Value.AdadToHoroof() + " ریال ";
        }

        private async void HavaleBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // Each change of the current bank in the binding source reloads the balance shown.
                if (CMBBank.SelectedValue != null && LBLMojodi.Enabled)
                    await ShowBankAccountAsync();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async void frmHavale_Load(object sender, EventArgs e)
        {
            try
            {
                var user = await (await CashierBusiness.GetCurrentCashierAsync(ContextGuid)).GetUserAsync();
                // Without Bank_SeeMojodi the balance label is hidden, and the balance checks in
                // BTNInsert_OnClick are skipped as well.
                LBLMojodi.Visible = user.UserAccess.Bank.Bank_SeeMojodi;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async void frmHavale_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Enter:

                        // Enter in the description saves. Ctrl+Enter does not save.
                        if (TXTNaghdiDesc.Focused)
                        {
                            if (!e.Control)
                                BTNInsert.PerformClick();
                            break;
                        }

                        // Pressing Enter in the price field of a receipt opens the card reader
                        // first when the selected bank has a connection type. Focus then moves on.
                        if (TXTNaghd_Price.Focused && Master.Type == EnKhazaneMaster.Reception)
                        {
                            if (CMBBank.SelectedValue != null)
                            {
                                var bank = await BankBusiness.GetAsync(ContextGuid, (Guid)CMBBank.SelectedValue);

                                if (bank == null)
                                {
                                    // An unknown bank skips the card reader and only moves focus.
                                    SendKeys.Send("{Tab}");
                                    return;
                                }

                                if (bank.ConnectionType != EnumConnectionType.None)
                                {
                                    await PosAsync((Guid)CMBBank.SelectedValue, TXTNaghd_Price.Value);
                                }
                            }
                        }

                        SendKeys.Send("{Tab}");
                        break;

                    case Keys.F5:
                        BTNInsert.PerformClick();
                        break;

                    case Keys.Escape:
                        DialogResult = DialogResult.Cancel;
                        Close();
                        break;

                    case Keys.F2:
                        CHPOS.Checked = true;
                        break;

                    default:
                        await new KeyManagment(ContextGuid, this).PressAsync(e);
                        break;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void BTNClose_OnClick(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
                Dispose();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async void BTNInsert_OnClick(object sender, EventArgs e)
        {
            try
            {
                var user = await (await CashierBusiness.GetCurrentCashierAsync(ContextGuid)).GetUserAsync();

                // The right needed depends on CHPOS. A plain transfer needs BankHavale_Save, and a
                // card-reader entry needs BankHesabPos_Save.
                if (!CHPOS.Checked &&
                    !user.UserAccess.Bank.BankHavale_Save)
                {
                    MessageBox.Show(this, "شما به ثبت حواله بانکی دسترسی ندارید".GetTranslate(),
                        "پیغام سیستم".GetTranslate(),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }
                else if (CHPOS.Checked &&
                         !user.UserAccess.Bank.BankHesabPos_Save)
                {
                    MessageBox.Show(this, "شما به ثبت حواله بانکی دستگاه پوز دسترسی ندارید".GetTranslate(),
                        "پیغام سیستم".GetTranslate(),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                if (CMBBank.SelectedValue == null)
                {
                    MessageBox.Show(this, "حساب بانکی را انتخاب نمایید".GetTranslate(),
                        "پيغام سيستم".GetTranslate(),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

                Price = TXTNaghd_Price.Value;
                if (Price == 0)
                {
                    MessageBox.Show(this, "مبلغ را وارد نمایید".GetTranslate(),
                        "پيغام سيستم".GetTranslate(),
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    this.GoTo(TXTNaghd_Price);
                    return;
                }

                if (LBLMojodi.Visible)
                {
                    // The displayed balance is parsed back from the label text. This is why the
                    // check runs only while the label is visible.
                    var mojodi = decimal.Parse(LBLMojodi.Text.SeparateNumber());
                    if (CHPOS.Checked == false
                        && Price <= 0)
                    {
                        MessageBox.Show(this, "مبلغ را صحیح وارد نمایید".GetTranslate(),
                            "اخطار".GetTranslate(), MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                        TXTNaghd_Price.Focus();
                        return;
                    }

                    var settings = (await LocalSettingBusiness.GetSettingAsync(ContextGuid)).PcPoss;
                    // This check applies only to card-reader entries and only when
                    // ChBalanceBeforePay is on. With a displayed balance of 10,000,000 and a price
                    // of 1,000,000, the left side is -11,000,000, which is compared with
                    // MinimAmountBankBalance.
                    if (CHPOS.Checked && settings.ChBalanceBeforePay &&
                        (-mojodi) - Price < IxriVanManager.MinimAmountBankBalance)
                    {
                        MessageBox.Show(this,
                            "موجودی حساب :".GetTranslate() + " " + mojodi.ToString("N0") +
                            "ریال می باشد و واریزی شما از حد مجاز کمتر خواهد شد"
                                .GetTranslate(),
                            "هشدار".GetTranslate(), MessageBoxButtons.OK,
                            MessageBoxIcon.Information);
                        TXTNaghd_Price.Focus();
                        return;
                    }
                }

                if (string.IsNullOrEmpty(TXTNaghdiDesc.Text))
                {
                    MessageBox.Show(this, "شرح حواله بانکی را وارد نمایید".GetTranslate(),
                        "پيغام سيستم".GetTranslate(),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    TXTNaghdiDesc.Focus();
                    return;
                }

                if (Master.Type == EnKhazaneMaster.Reception)
                {
                    var havale = (ReceptionHavaleBusiness)Havale;

                    // The fields are written into the same object passed to the constructor. After
                    // an OK result, the caller reads them from there.
                    havale.Price = Price.GetValueOrDefault();
                    havale.Date = Calendar.ShamsiToMiladi(HavaleDate);
                    havale.TafsilGuid = (Guid)CMBBank.SelectedValue;
                    havale.Description = TXTNaghdiDesc.Text;

                    havale.STAN = TXTHavale_Peygiri.Text;
                    havale.RRN = TXTHavale_Marja.Text;
                    havale.TerminalId = TXTHavale_Payane.Text;
                    havale.PAN = TXTHavale_Pardazandeh.Text;
                    havale.Number = TXTHavale_Number.Text;
                    // HavaleType follows CHPOS; the line's Type is derived from it.
                    havale.HavaleType = CHPOS.Checked ? ENHavaleType.InputPos : ENHavaleType.Normal;
                    havale.BankRealAccount = RealAccount;
                }
                else
                {
                    var havale = (PardakhtBankBusiness)Havale;

                    havale.Price = Price.GetValueOrDefault();
                    havale.DateM = Calendar.ShamsiToMiladi(HavaleDate);
                    havale.TafsilGuid = (Guid)CMBBank.SelectedValue;
                    havale.RowDesc = TXTNaghdiDesc.Text;

                    havale.Number = TXTHavale_Number.Text;
                    havale.BankRealAccount = RealAccount;
                }

                DialogResult = DialogResult.OK;
                Close();
                Dispose();
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void BTNSearchBank_OnClick(object sender, EventArgs e)
        {
            try
            {
                CMBBank.Focus();
                var oldSelect = CMBBank.SelectedValue;
                var frm = new frmBankMain(ContextGuid, Access, true);
                this.CheckVisibility("BTNSearchBank_OnClick");
                frm.ShowDialog(this);
                // The previous choice is put back first, and it is replaced only when the search
                // form returns OK.
                if (oldSelect != null)
                {
                    CMBBank.SelectedValue = oldSelect;
                }
                if (frm.DialogResult == DialogResult.OK)
                {
                    CMBBank.SelectedValue = frm.Current.Guid;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void lblBankTitle_MouseEnter(object sender, EventArgs e)
        {
            lblBankTitle.ForeColor = Color.Red;
        }

        private void lblBankTitle_MouseLeave(object sender, EventArgs e)
        {
            lblBankTitle.ForeColor = Color.Black;
        }

        private void lblBankTitle_Click(object sender, EventArgs e)
        {
            try
            {
                if (CMBBank.SelectedValue == null)
                {
                    this.ShowMessage("لطفا ابتدا حساب بانکی را انتخاب نمایید".GetTranslate(),
                        "پیغام سیستم", "lblBankTitle_Click");
                    return;
                }

                // After the real balance is confirmed, the comparison icon is recomputed by
                // calling the selection handler directly.
                var frm = new frmHavaleRealAmount(ContextGuid, (Guid)CMBBank.SelectedValue, RealAccount,
                    Master.DateM);

                if (frm.ShowDialog(this) != DialogResult.OK)
                    return;

                RealAccount = frm.RealAccount;
                CMBBank_SelectedValueChanged(sender, e);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private async void CMBBank_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (CMBBank.SelectedValue == null ||
                    !_loadDataCompleted)
                    return;

                var filter = new GardeshTafsiliFilter
                {
                    Date2 = Master.DateM,
                    TafsilGuid = (Guid)CMBBank.SelectedValue
                };
                var gardeshtafsilist = await GardeshTafsilBusiness.GetAllAsync(ContextGuid, filter, system);
                var sno = gardeshtafsilist
                    ?.value
                    ?.OrderByDescending(q => q.Date).FirstOrDefault()?.Rem ?? 0;
                if (sno == RealAccount)
                {
                    picBankHavale.Image = Resources.done_in_pay;
                }
                else if (RealAccount != 0 && RealAccount != sno)
                {
                    picBankHavale.Image = Resources
                        .warning1;
                }
                else if (RealAccount == 0 && sno != 0)
                {
                    picBankHavale.Image = Resources
                        .legal_Shekayat;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void picKarmozd_Click(object sender, EventArgs e)
        {
            try
            {
                if (CurrentWageType == null)
                    return;

                // The typed amount is pushed into the entity first, so the wage dialog works on
                // the current price.
                Havale.SetPrice(system, TXTNaghd_Price.Text.ParseToDecimal());
                var frm = new frmSelectWage(ContextGuid, (IHasWage)Havale, CurrentWageType.Type, Access);
                frm.ShowDialog(this);
                if ((((IHasWage)Havale)?.WageGuid ?? Guid.Empty) == Guid.Empty ||
                    (((IHasWage)Havale)?.WagePrice ?? 0) == 0)
                    picKarmozd.Image = Resources.S4;
                else
                    picKarmozd.Image = Resources.S4_1;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void WageTypeBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                CurrentWageType = (WageTypeForDisplay)WageTypeBindingSource.Current;

                // The wage types with help text (TabindedShavi, Daryafti, Pardakhti) and their help window frmWageHelper
                // are another version's: this version's EnWageType holds none of them, so the help icon stays hidden.
#if WAGE_HELP_OTHER_VERSION
                // The help icon is shown only for the three wage types that have help text.
                if (CurrentWageType.Type == EnWageType.TabindedShavi ||
                    CurrentWageType.Type == EnWageType.Daryafti ||
                    CurrentWageType.Type == EnWageType.Pardakhti)
                {
                    picHelp.Visible = true;
                }
                else
#endif
                {
                    picHelp.Visible = false;
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void frmHavale_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private async void picAppendFile_Click(object sender, EventArgs e)
        {
            try
            {
                // The icon is disabled while the attachment dialog is open, which blocks a second
                // click from opening it again. finally re-enables it even if the dialog fails.
                if (!picAppendFile.Enabled)
                    return;

                picAppendFile.Enabled = false;
                var frm = await frmFileInfo.GetKhazaneFactoryAsync(ContextGuid, Havale);
                frm.ShowDialog(this);
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
            finally
            {
                picAppendFile.Enabled = true;
            }
        }

        private void picHelp_Click(object sender, EventArgs e)
        {
            try
            {
                if (CurrentWageType == null)
                    return;

#if WAGE_HELP_OTHER_VERSION
                var frm = new frmWageHelper(ContextGuid, CurrentWageType.Type);
                frm.ShowDialog(this);
#endif
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void TXTDescription_Enter(object sender, EventArgs e)
        {
            try
            {
                var textBox = sender as TextBox;

                if (textBox != null)
                {
                    textBox.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
                }
                else
                {
                    var numericUpDown = sender as NumericUpDown;

                    if (numericUpDown != null)
                    {
                        numericUpDown.BackColor = ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
                        // The whole value is selected on entry, so typing replaces it.
                        numericUpDown.Select(0, numericUpDown.Text.Length);
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        private void TXTDescription_Leave(object sender, EventArgs e)
        {
            try
            {
                var textBox = sender as TextBox;

                if (textBox != null)
                {
                    textBox.BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
                }
                else
                {
                    var numericUpDown = sender as NumericUpDown;

                    if (numericUpDown != null)
                    {
                        numericUpDown.BackColor = ApllicationSettings.APPSettings.TXTColorLosetFocuse;
                    }
                }
            }
            catch (Exception exception)
            {
                Log.Error(exception, "");
            }
        }

        #region Designer

        private System.ComponentModel.IContainer components;
        private FormCustom.UC.UcButtons BTNClose;
        private FormCustom.UC.UcButtons BTNInsert;
        private FormCustom.UC.UcGroupBox panelEx3;
        internal System.Windows.Forms.NumericUpDown TXTNaghdiYear;
        internal System.Windows.Forms.Label Label23;
        internal System.Windows.Forms.NumericUpDown N_H;
        internal System.Windows.Forms.TextBox TXTNaghdiDesc;
        internal System.Windows.Forms.Label LBLMojodi;
        internal System.Windows.Forms.Label lblDateTitle;
        internal System.Windows.Forms.Label Label22;
        internal FormCustom.CurrencyTextBox.TextBoxFa TXTNaghd_Price;
        internal System.Windows.Forms.NumericUpDown TXTNaghdiDay;
        internal System.Windows.Forms.Label lblBankTitle;
        internal System.Windows.Forms.NumericUpDown N_M;
        internal FormCustom.ExtendedControls.CustomeComboBox CMBBank;
        internal System.Windows.Forms.NumericUpDown TXTNaghdiMonth;
        internal System.Windows.Forms.Label LBLNaghd_Price;
        internal System.Windows.Forms.Label Label1;
        internal System.Windows.Forms.Label LBLNaghdiDate;
        internal System.Windows.Forms.TextBox TXTHavale_Pardazandeh;
        internal System.Windows.Forms.TextBox TXTHavale_Payane;
        internal System.Windows.Forms.Label Label12;
        internal System.Windows.Forms.TextBox TXTHavale_Number;
        internal System.Windows.Forms.Label lblPeygiriTitle;
        internal System.Windows.Forms.TextBox TXTHavale_Peygiri;
        internal System.Windows.Forms.Label lblMarjaTitle;
        internal System.Windows.Forms.Label lblCardTitle;
        internal System.Windows.Forms.TextBox TXTHavale_Marja;
        internal System.Windows.Forms.Label lblPayaneTitle;
        private System.Windows.Forms.CheckBox CHPOS;
        internal System.Windows.Forms.BindingSource HavaleBindingSource;
        private FormCustom.UC.UcButtons BTNSearchBank;
        private System.Windows.Forms.PictureBox picBankHavale;
        private System.Windows.Forms.PictureBox picKarmozd;
        internal System.Windows.Forms.BindingSource WageTypeBindingSource;
        internal System.Windows.Forms.Label lblWageType;
        internal System.Windows.Forms.ComboBox cmbType;
        private System.Windows.Forms.PictureBox picHelp;
        private System.Windows.Forms.PictureBox picAppendFile;

        /// <summary>
        /// All five date and time fields share TXTNaghdiDay_ValueChanged. picBankHavale shares
        /// lblBankTitle_Click. The designer defaults for date and time are overwritten by
        /// LoadDataAsync.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmHavale));
            this.BTNClose = new FormCustom.UC.UcButtons();
            this.BTNInsert = new FormCustom.UC.UcButtons();
            this.panelEx3 = new FormCustom.UC.UcGroupBox();
            this.picAppendFile = new System.Windows.Forms.PictureBox();
            this.cmbType = new System.Windows.Forms.ComboBox();
            this.WageTypeBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.picHelp = new System.Windows.Forms.PictureBox();
            this.picBankHavale = new System.Windows.Forms.PictureBox();
            this.BTNSearchBank = new FormCustom.UC.UcButtons();
            this.picKarmozd = new System.Windows.Forms.PictureBox();
            this.CHPOS = new System.Windows.Forms.CheckBox();
            this.TXTHavale_Pardazandeh = new System.Windows.Forms.TextBox();
            this.lblCardTitle = new System.Windows.Forms.Label();
            this.TXTNaghdiYear = new System.Windows.Forms.NumericUpDown();
            this.TXTHavale_Payane = new System.Windows.Forms.TextBox();
            this.Label23 = new System.Windows.Forms.Label();
            this.lblWageType = new System.Windows.Forms.Label();
            this.lblPeygiriTitle = new System.Windows.Forms.Label();
            this.Label12 = new System.Windows.Forms.Label();
            this.lblPayaneTitle = new System.Windows.Forms.Label();
            this.lblMarjaTitle = new System.Windows.Forms.Label();
            this.N_H = new System.Windows.Forms.NumericUpDown();
            this.TXTHavale_Peygiri = new System.Windows.Forms.TextBox();
            this.TXTHavale_Marja = new System.Windows.Forms.TextBox();
            this.TXTNaghdiDesc = new System.Windows.Forms.TextBox();
            this.LBLMojodi = new System.Windows.Forms.Label();
            this.TXTHavale_Number = new System.Windows.Forms.TextBox();
            this.lblDateTitle = new System.Windows.Forms.Label();
            this.Label22 = new System.Windows.Forms.Label();
            this.TXTNaghd_Price = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.TXTNaghdiDay = new System.Windows.Forms.NumericUpDown();
            this.lblBankTitle = new System.Windows.Forms.Label();
            this.N_M = new System.Windows.Forms.NumericUpDown();
            this.CMBBank = new FormCustom.ExtendedControls.CustomeComboBox();
            this.HavaleBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.TXTNaghdiMonth = new System.Windows.Forms.NumericUpDown();
            this.LBLNaghd_Price = new System.Windows.Forms.Label();
            this.Label1 = new System.Windows.Forms.Label();
            this.LBLNaghdiDate = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.picAppendFile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.WageTypeBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBankHavale)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picKarmozd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXTNaghdiYear)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.N_H)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXTNaghdiDay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.N_M)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.HavaleBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXTNaghdiMonth)).BeginInit();
            this.SuspendLayout();

            this.BTNClose.BackColor = Color.Transparent;
            this.BTNClose.CornerType = FormCustom.UC.EnButtonCornerType.Normal;
            this.BTNClose.DisplayText = "[انصراف (Esc)]";
            this.BTNClose.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.BTNClose.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.BTNClose.IsShowMoreDetails = false;
            this.BTNClose.Location = new Point(15, 440);
            this.BTNClose.Margin = new Padding(4, 5, 4, 5);
            this.BTNClose.Name = "BTNClose";
            this.BTNClose.RightToLeft = RightToLeft.Yes;
            this.BTNClose.Size = new Size(134, 28);
            this.BTNClose.TabIndex = 2;
            this.BTNClose.TitleFont = new Font("B Yekan", 9.75F);
            this.BTNClose.Type = FormCustom.UC.EnButtonType.Normal;
            this.BTNClose.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.BTNClose_OnClick);

            this.BTNInsert.BackColor = Color.Transparent;
            this.BTNInsert.CornerType = FormCustom.UC.EnButtonCornerType.Normal;
            this.BTNInsert.DisplayText = "تایید (F5)[]";
            this.BTNInsert.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.BTNInsert.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.BTNInsert.IsShowMoreDetails = false;
            this.BTNInsert.Location = new Point(255, 440);
            this.BTNInsert.Margin = new Padding(4, 5, 4, 5);
            this.BTNInsert.Name = "BTNInsert";
            this.BTNInsert.RightToLeft = RightToLeft.Yes;
            this.BTNInsert.Size = new Size(164, 28);
            this.BTNInsert.TabIndex = 1;
            this.BTNInsert.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.BTNInsert.Type = FormCustom.UC.EnButtonType.Primary;
            this.BTNInsert.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.BTNInsert_OnClick);

            this.panelEx3.BackColor = Color.Transparent;
            this.panelEx3.DisplayFont = new Font("PeydaWeb Black", 14.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.panelEx3.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.panelEx3.HeadHeight = 40;
            this.panelEx3.IsShowHeader = false;
            this.panelEx3.Location = new Point(2, 2);
            this.panelEx3.Margin = new Padding(4, 5, 4, 5);
            this.panelEx3.Name = "panelEx3";
            this.panelEx3.RightToLeft = RightToLeft.Yes;
            this.panelEx3.Size = new Size(446, 430);
            this.panelEx3.TabIndex = 0;
            this.panelEx3.Title = "        عنوان";

            this.picAppendFile.BackColor = Color.FromArgb(249, 250, 255);
            this.picAppendFile.Cursor = Cursors.Hand;
            this.picAppendFile.Image = Resources.AppendFile;
            this.picAppendFile.Location = new Point(13, 264);
            this.picAppendFile.Name = "picAppendFile";
            this.picAppendFile.Size = new Size(33, 26);
            this.picAppendFile.SizeMode = PictureBoxSizeMode.Zoom;
            this.picAppendFile.TabIndex = 197;
            this.picAppendFile.TabStop = false;
            this.picAppendFile.Click += new EventHandler(this.picAppendFile_Click);

            this.cmbType.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.cmbType.Cursor = Cursors.Hand;
            this.cmbType.DataSource = this.WageTypeBindingSource;
            this.cmbType.DisplayMember = "TypeName";
            this.cmbType.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cmbType.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.cmbType.ForeColor = Color.FromArgb(98, 116, 125);
            this.cmbType.FormattingEnabled = true;
            this.cmbType.Location = new Point(89, 292);
            this.cmbType.Name = "cmbType";
            this.cmbType.Size = new Size(261, 28);
            this.cmbType.TabIndex = 196;
            this.cmbType.ValueMember = "Type";

            this.WageTypeBindingSource.DataSource = typeof(WageTypeForDisplay);
            this.WageTypeBindingSource.CurrentChanged += new EventHandler(this.WageTypeBindingSource_CurrentChanged);

            this.picHelp.BackColor = Color.FromArgb(249, 250, 255);
            this.picHelp.Cursor = Cursors.Hand;
            this.picHelp.Image = Resources.About;
            this.picHelp.Location = new Point(13, 292);
            this.picHelp.Name = "picHelp";
            this.picHelp.Size = new Size(33, 26);
            this.picHelp.SizeMode = PictureBoxSizeMode.Zoom;
            this.picHelp.TabIndex = 195;
            this.picHelp.TabStop = false;
            this.picHelp.Click += new EventHandler(this.picHelp_Click);

            this.picBankHavale.BackColor = Color.FromArgb(249, 250, 255);
            this.picBankHavale.Cursor = Cursors.Hand;
            this.picBankHavale.Location = new Point(351, 75);
            this.picBankHavale.Name = "picBankHavale";
            this.picBankHavale.Size = new Size(30, 26);
            this.picBankHavale.SizeMode = PictureBoxSizeMode.Zoom;
            this.picBankHavale.TabIndex = 194;
            this.picBankHavale.TabStop = false;
            this.picBankHavale.Click += new EventHandler(this.lblBankTitle_Click);

            this.BTNSearchBank.BackColor = Color.Transparent;
            this.BTNSearchBank.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            this.BTNSearchBank.Cursor = Cursors.Hand;
            this.BTNSearchBank.DisplayText = "...";
            this.BTNSearchBank.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.BTNSearchBank.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            this.BTNSearchBank.IsShowMoreDetails = true;
            this.BTNSearchBank.Location = new Point(154, 75);
            this.BTNSearchBank.Margin = new Padding(4, 5, 4, 5);
            this.BTNSearchBank.Name = "BTNSearchBank";
            this.BTNSearchBank.RightToLeft = RightToLeft.Yes;
            this.BTNSearchBank.Size = new Size(32, 26);
            this.BTNSearchBank.TabIndex = 193;
            this.BTNSearchBank.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.BTNSearchBank.Type = FormCustom.UC.EnButtonType.Normal;
            this.BTNSearchBank.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.BTNSearchBank_OnClick);

            this.picKarmozd.BackColor = Color.FromArgb(249, 250, 255);
            this.picKarmozd.Cursor = Cursors.Hand;
            this.picKarmozd.Image = Resources.S4;
            this.picKarmozd.Location = new Point(50, 292);
            this.picKarmozd.Name = "picKarmozd";
            this.picKarmozd.Size = new Size(33, 26);
            this.picKarmozd.SizeMode = PictureBoxSizeMode.Zoom;
            this.picKarmozd.TabIndex = 195;
            this.picKarmozd.TabStop = false;
            this.picKarmozd.Click += new EventHandler(this.picKarmozd_Click);

            this.CHPOS.AutoSize = true;
            this.CHPOS.BackColor = Color.FromArgb(249, 250, 255);
            this.CHPOS.Cursor = Cursors.Hand;
            this.CHPOS.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.CHPOS.ForeColor = Color.FromArgb(98, 116, 125);
            this.CHPOS.Location = new Point(247, 267);
            this.CHPOS.Name = "CHPOS";
            this.CHPOS.Size = new Size(113, 24);
            this.CHPOS.TabIndex = 14;
            this.CHPOS.Text = "[کارتخــوان(F2)]";
            this.CHPOS.UseVisualStyleBackColor = false;

            this.TXTHavale_Pardazandeh.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.TXTHavale_Pardazandeh.ForeColor = Color.FromArgb(98, 116, 125);
            this.TXTHavale_Pardazandeh.Location = new Point(14, 390);
            this.TXTHavale_Pardazandeh.MaxLength = 50;
            this.TXTHavale_Pardazandeh.Name = "TXTHavale_Pardazandeh";
            this.TXTHavale_Pardazandeh.Size = new Size(337, 27);
            this.TXTHavale_Pardazandeh.TabIndex = 13;
            this.TXTHavale_Pardazandeh.Enter += new EventHandler(this.TXTDescription_Enter);
            this.TXTHavale_Pardazandeh.Leave += new EventHandler(this.TXTDescription_Leave);

            this.lblCardTitle.AutoSize = true;
            this.lblCardTitle.BackColor = Color.FromArgb(249, 250, 255);
            this.lblCardTitle.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.lblCardTitle.ForeColor = Color.FromArgb(98, 116, 125);
            this.lblCardTitle.ImeMode = ImeMode.NoControl;
            this.lblCardTitle.Location = new Point(365, 393);
            this.lblCardTitle.Name = "lblCardTitle";
            this.lblCardTitle.Size = new Size(64, 20);
            this.lblCardTitle.TabIndex = 190;
            this.lblCardTitle.Text = "[ش کارت:]";
            this.lblCardTitle.TextAlign = ContentAlignment.MiddleRight;

            this.TXTNaghdiYear.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.TXTNaghdiYear.ForeColor = Color.FromArgb(98, 116, 125);
            this.TXTNaghdiYear.Location = new Point(41, 10);
            this.TXTNaghdiYear.Maximum = new decimal(new int[] { 1500, 0, 0, 0 });
            this.TXTNaghdiYear.Minimum = new decimal(new int[] { 1370, 0, 0, 0 });
            this.TXTNaghdiYear.Name = "TXTNaghdiYear";
            this.TXTNaghdiYear.Size = new Size(58, 27);
            this.TXTNaghdiYear.TabIndex = 2;
            this.TXTNaghdiYear.UpDownAlign = LeftRightAlignment.Left;
            this.TXTNaghdiYear.Value = new decimal(new int[] { 1387, 0, 0, 0 });
            this.TXTNaghdiYear.ValueChanged += new EventHandler(this.TXTNaghdiDay_ValueChanged);
            this.TXTNaghdiYear.Enter += new EventHandler(this.TXTDescription_Enter);
            this.TXTNaghdiYear.Leave += new EventHandler(this.TXTDescription_Leave);

            this.TXTHavale_Payane.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.TXTHavale_Payane.ForeColor = Color.FromArgb(98, 116, 125);
            this.TXTHavale_Payane.Location = new Point(14, 358);
            this.TXTHavale_Payane.MaxLength = 25;
            this.TXTHavale_Payane.Name = "TXTHavale_Payane";
            this.TXTHavale_Payane.Size = new Size(133, 27);
            this.TXTHavale_Payane.TabIndex = 12;
            this.TXTHavale_Payane.Enter += new EventHandler(this.TXTDescription_Enter);
            this.TXTHavale_Payane.Leave += new EventHandler(this.TXTDescription_Leave);

            this.Label23.AutoSize = true;
            this.Label23.BackColor = Color.FromArgb(249, 250, 255);
            this.Label23.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.Label23.ForeColor = Color.FromArgb(98, 116, 125);
            this.Label23.ImeMode = ImeMode.NoControl;
            this.Label23.Location = new Point(385, 141);
            this.Label23.Name = "Label23";
            this.Label23.Size = new Size(45, 20);
            this.Label23.TabIndex = 53;
            this.Label23.Text = "[شرح:]";
            this.Label23.TextAlign = ContentAlignment.MiddleRight;

            this.lblWageType.AutoSize = true;
            this.lblWageType.BackColor = Color.FromArgb(249, 250, 255);
            this.lblWageType.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.lblWageType.ForeColor = Color.FromArgb(98, 116, 125);
            this.lblWageType.ImeMode = ImeMode.NoControl;
            this.lblWageType.Location = new Point(371, 295);
            this.lblWageType.Name = "lblWageType";
            this.lblWageType.Size = new Size(57, 20);
            this.lblWageType.TabIndex = 182;
            this.lblWageType.Text = "[عملیات:]";
            this.lblWageType.TextAlign = ContentAlignment.MiddleRight;

            this.lblPeygiriTitle.AutoSize = true;
            this.lblPeygiriTitle.BackColor = Color.FromArgb(249, 250, 255);
            this.lblPeygiriTitle.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.lblPeygiriTitle.ForeColor = Color.FromArgb(98, 116, 125);
            this.lblPeygiriTitle.ImeMode = ImeMode.NoControl;
            this.lblPeygiriTitle.Location = new Point(149, 329);
            this.lblPeygiriTitle.Name = "lblPeygiriTitle";
            this.lblPeygiriTitle.Size = new Size(58, 20);
            this.lblPeygiriTitle.TabIndex = 182;
            this.lblPeygiriTitle.Text = "[پی&گیری:]";
            this.lblPeygiriTitle.TextAlign = ContentAlignment.MiddleRight;

            this.Label12.AutoSize = true;
            this.Label12.BackColor = Color.FromArgb(249, 250, 255);
            this.Label12.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.Label12.ForeColor = Color.FromArgb(98, 116, 125);
            this.Label12.ImeMode = ImeMode.NoControl;
            this.Label12.Location = new Point(378, 329);
            this.Label12.Name = "Label12";
            this.Label12.Size = new Size(52, 20);
            this.Label12.TabIndex = 183;
            this.Label12.Text = "[شماره:]";
            this.Label12.TextAlign = ContentAlignment.MiddleRight;

            this.lblPayaneTitle.AutoSize = true;
            this.lblPayaneTitle.BackColor = Color.FromArgb(249, 250, 255);
            this.lblPayaneTitle.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.lblPayaneTitle.ForeColor = Color.FromArgb(98, 116, 125);
            this.lblPayaneTitle.ImeMode = ImeMode.NoControl;
            this.lblPayaneTitle.Location = new Point(164, 361);
            this.lblPayaneTitle.Name = "lblPayaneTitle";
            this.lblPayaneTitle.Size = new Size(48, 20);
            this.lblPayaneTitle.TabIndex = 188;
            this.lblPayaneTitle.Text = "[&پایانه:]";
            this.lblPayaneTitle.TextAlign = ContentAlignment.MiddleRight;

            this.lblMarjaTitle.AutoSize = true;
            this.lblMarjaTitle.BackColor = Color.FromArgb(249, 250, 255);
            this.lblMarjaTitle.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.lblMarjaTitle.ForeColor = Color.FromArgb(98, 116, 125);
            this.lblMarjaTitle.ImeMode = ImeMode.NoControl;
            this.lblMarjaTitle.Location = new Point(381, 361);
            this.lblMarjaTitle.Name = "lblMarjaTitle";
            this.lblMarjaTitle.Size = new Size(48, 20);
            this.lblMarjaTitle.TabIndex = 181;
            this.lblMarjaTitle.Text = "[&مرجع:]";
            this.lblMarjaTitle.TextAlign = ContentAlignment.MiddleRight;

            this.N_H.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.N_H.ForeColor = Color.FromArgb(98, 116, 125);
            this.N_H.Location = new Point(237, 10);
            this.N_H.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
            this.N_H.Name = "N_H";
            this.N_H.Size = new Size(45, 27);
            this.N_H.TabIndex = 4;
            this.N_H.Value = new decimal(new int[] { 23, 0, 0, 0 });
            this.N_H.ValueChanged += new EventHandler(this.TXTNaghdiDay_ValueChanged);
            this.N_H.Enter += new EventHandler(this.TXTDescription_Enter);
            this.N_H.Leave += new EventHandler(this.TXTDescription_Leave);

            this.TXTHavale_Peygiri.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.TXTHavale_Peygiri.ForeColor = Color.FromArgb(98, 116, 125);
            this.TXTHavale_Peygiri.Location = new Point(14, 326);
            this.TXTHavale_Peygiri.MaxLength = 25;
            this.TXTHavale_Peygiri.Name = "TXTHavale_Peygiri";
            this.TXTHavale_Peygiri.Size = new Size(133, 27);
            this.TXTHavale_Peygiri.TabIndex = 10;
            this.TXTHavale_Peygiri.Enter += new EventHandler(this.TXTDescription_Enter);
            this.TXTHavale_Peygiri.Leave += new EventHandler(this.TXTDescription_Leave);

            this.TXTHavale_Marja.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.TXTHavale_Marja.ForeColor = Color.FromArgb(98, 116, 125);
            this.TXTHavale_Marja.Location = new Point(218, 358);
            this.TXTHavale_Marja.MaxLength = 25;
            this.TXTHavale_Marja.Name = "TXTHavale_Marja";
            this.TXTHavale_Marja.Size = new Size(133, 27);
            this.TXTHavale_Marja.TabIndex = 11;
            this.TXTHavale_Marja.Enter += new EventHandler(this.TXTDescription_Enter);
            this.TXTHavale_Marja.Leave += new EventHandler(this.TXTDescription_Leave);

            this.TXTNaghdiDesc.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.TXTNaghdiDesc.ForeColor = Color.FromArgb(98, 116, 125);
            this.TXTNaghdiDesc.Location = new Point(14, 138);
            this.TXTNaghdiDesc.MaxLength = 200;
            this.TXTNaghdiDesc.Multiline = true;
            this.TXTNaghdiDesc.Name = "TXTNaghdiDesc";
            this.TXTNaghdiDesc.ScrollBars = ScrollBars.Vertical;
            this.TXTNaghdiDesc.Size = new Size(337, 123);
            this.TXTNaghdiDesc.TabIndex = 8;
            this.TXTNaghdiDesc.Enter += new EventHandler(this.TXTDescription_Enter);
            this.TXTNaghdiDesc.Leave += new EventHandler(this.TXTDescription_Leave);

            this.LBLMojodi.BackColor = Color.FromArgb(249, 250, 255);
            this.LBLMojodi.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.LBLMojodi.ForeColor = Color.FromArgb(98, 116, 125);
            this.LBLMojodi.Location = new Point(14, 75);
            this.LBLMojodi.Name = "LBLMojodi";
            this.LBLMojodi.Size = new Size(134, 26);
            this.LBLMojodi.TabIndex = 50;
            this.LBLMojodi.Text = "------";
            this.LBLMojodi.TextAlign = ContentAlignment.MiddleLeft;

            this.TXTHavale_Number.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.TXTHavale_Number.ForeColor = Color.FromArgb(98, 116, 125);
            this.TXTHavale_Number.Location = new Point(218, 326);
            this.TXTHavale_Number.MaxLength = 25;
            this.TXTHavale_Number.Name = "TXTHavale_Number";
            this.TXTHavale_Number.Size = new Size(133, 27);
            this.TXTHavale_Number.TabIndex = 9;
            this.TXTHavale_Number.Enter += new EventHandler(this.TXTDescription_Enter);
            this.TXTHavale_Number.Leave += new EventHandler(this.TXTDescription_Leave);

            this.lblDateTitle.AutoSize = true;
            this.lblDateTitle.BackColor = Color.FromArgb(249, 250, 255);
            this.lblDateTitle.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.lblDateTitle.ForeColor = Color.FromArgb(98, 116, 125);
            this.lblDateTitle.ImeMode = ImeMode.NoControl;
            this.lblDateTitle.Location = new Point(382, 12);
            this.lblDateTitle.Name = "lblDateTitle";
            this.lblDateTitle.Size = new Size(47, 20);
            this.lblDateTitle.TabIndex = 51;
            this.lblDateTitle.Text = "[تاریخ:]";
            this.lblDateTitle.TextAlign = ContentAlignment.MiddleRight;

            this.Label22.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label22.BackColor = Color.FromArgb(249, 250, 255);
            this.Label22.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.Label22.ForeColor = Color.FromArgb(98, 116, 125);
            this.Label22.Location = new Point(288, 10);
            this.Label22.Name = "Label22";
            this.Label22.Size = new Size(10, 29);
            this.Label22.TabIndex = 47;
            this.Label22.Text = ":";
            this.Label22.TextAlign = ContentAlignment.MiddleRight;

            this.TXTNaghd_Price.AllowEmpty = false;
            this.TXTNaghd_Price.BackColor = Color.White;
            this.TXTNaghd_Price.BackColorTextBoxWhenFocus = Color.FromArgb(210, 221, 251);
            this.TXTNaghd_Price.BackColorTextBoxWhenLostFocus = Color.White;
            this.TXTNaghd_Price.BackcolorTooltip = Color.Red;
            this.TXTNaghd_Price.CurrencyFormat = "N0";
            this.TXTNaghd_Price.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.TXTNaghd_Price.ForeColor = Color.FromArgb(98, 116, 125);
            this.TXTNaghd_Price.ForeColorTooltip = Color.Black;
            this.TXTNaghd_Price.GetColoresFromSettingDLL = false;
            this.TXTNaghd_Price.HandleKeydown = false;
            this.TXTNaghd_Price.Location = new Point(190, 106);
            this.TXTNaghd_Price.MaxLength = 19;
            this.TXTNaghd_Price.Name = "TXTNaghd_Price";
            this.TXTNaghd_Price.RightToLeft = RightToLeft.Yes;
            this.TXTNaghd_Price.SendShiftTabAfterDown = true;
            this.TXTNaghd_Price.SendShiftTabAfterEnter = false;
            this.TXTNaghd_Price.SendTabAfterEnter = false;
            this.TXTNaghd_Price.SendTabAfterUP = true;
            this.TXTNaghd_Price.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ToolTip;
            this.TXTNaghd_Price.ShowToolTipText = true;
            this.TXTNaghd_Price.Size = new Size(160, 27);
            this.TXTNaghd_Price.TabIndex = 7;
            this.TXTNaghd_Price.Text = "0";
            this.TXTNaghd_Price.ToolTipFont = new Font("B Traffic", 15F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
            this.TXTNaghd_Price.ToolTipPostFix = "";
            this.TXTNaghd_Price.TootTipDelay = 10000;
            this.TXTNaghd_Price.Value = new decimal(new int[] { 0, 0, 0, 0 });
            this.TXTNaghd_Price.TextChanged += new EventHandler(this.TXTNaghd_Price_TextChanged);

            this.TXTNaghdiDay.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.TXTNaghdiDay.ForeColor = Color.FromArgb(98, 116, 125);
            this.TXTNaghdiDay.Location = new Point(154, 10);
            this.TXTNaghdiDay.Maximum = new decimal(new int[] { 31, 0, 0, 0 });
            this.TXTNaghdiDay.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.TXTNaghdiDay.Name = "TXTNaghdiDay";
            this.TXTNaghdiDay.Size = new Size(47, 27);
            this.TXTNaghdiDay.TabIndex = 0;
            this.TXTNaghdiDay.UpDownAlign = LeftRightAlignment.Left;
            this.TXTNaghdiDay.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.TXTNaghdiDay.ValueChanged += new EventHandler(this.TXTNaghdiDay_ValueChanged);
            this.TXTNaghdiDay.Enter += new EventHandler(this.TXTDescription_Enter);
            this.TXTNaghdiDay.Leave += new EventHandler(this.TXTDescription_Leave);

            this.lblBankTitle.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblBankTitle.AutoSize = true;
            this.lblBankTitle.BackColor = Color.FromArgb(249, 250, 255);
            this.lblBankTitle.Cursor = Cursors.Hand;
            this.lblBankTitle.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.lblBankTitle.ForeColor = Color.FromArgb(98, 116, 125);
            this.lblBankTitle.ImeMode = ImeMode.NoControl;
            this.lblBankTitle.Location = new Point(382, 79);
            this.lblBankTitle.Name = "lblBankTitle";
            this.lblBankTitle.Size = new Size(45, 20);
            this.lblBankTitle.TabIndex = 48;
            this.lblBankTitle.Text = "[بانک:]";
            this.lblBankTitle.TextAlign = ContentAlignment.MiddleRight;
            this.lblBankTitle.Click += new EventHandler(this.lblBankTitle_Click);
            this.lblBankTitle.MouseEnter += new EventHandler(this.lblBankTitle_MouseEnter);
            this.lblBankTitle.MouseLeave += new EventHandler(this.lblBankTitle_MouseLeave);

            this.N_M.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.N_M.ForeColor = Color.FromArgb(98, 116, 125);
            this.N_M.Location = new Point(306, 10);
            this.N_M.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            this.N_M.Name = "N_M";
            this.N_M.Size = new Size(45, 27);
            this.N_M.TabIndex = 3;
            this.N_M.Value = new decimal(new int[] { 59, 0, 0, 0 });
            this.N_M.ValueChanged += new EventHandler(this.TXTNaghdiDay_ValueChanged);
            this.N_M.Enter += new EventHandler(this.TXTDescription_Enter);
            this.N_M.Leave += new EventHandler(this.TXTDescription_Leave);

            this.CMBBank.Cursor = Cursors.Hand;
            this.CMBBank.DataSource = this.HavaleBindingSource;
            this.CMBBank.DisplayMember = "Name";
            this.CMBBank.DropDownStyle = ComboBoxStyle.DropDownList;
            this.CMBBank.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.CMBBank.ForeColor = Color.FromArgb(98, 116, 125);
            this.CMBBank.FormattingEnabled = true;
            this.CMBBank.Location = new Point(190, 75);
            this.CMBBank.Name = "CMBBank";
            this.CMBBank.Size = new Size(160, 28);
            this.CMBBank.TabIndex = 5;
            this.CMBBank.ValueMember = "Guid";
            this.CMBBank.SelectedValueChanged += new EventHandler(this.CMBBank_SelectedValueChanged);

            this.HavaleBindingSource.DataSource = typeof(BankBusiness);
            this.HavaleBindingSource.CurrentChanged += new EventHandler(this.HavaleBindingSource_CurrentChanged);

            this.TXTNaghdiMonth.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.TXTNaghdiMonth.ForeColor = Color.FromArgb(98, 116, 125);
            this.TXTNaghdiMonth.Location = new Point(105, 10);
            this.TXTNaghdiMonth.Maximum = new decimal(new int[] { 12, 0, 0, 0 });
            this.TXTNaghdiMonth.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.TXTNaghdiMonth.Name = "TXTNaghdiMonth";
            this.TXTNaghdiMonth.Size = new Size(43, 27);
            this.TXTNaghdiMonth.TabIndex = 1;
            this.TXTNaghdiMonth.UpDownAlign = LeftRightAlignment.Left;
            this.TXTNaghdiMonth.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.TXTNaghdiMonth.ValueChanged += new EventHandler(this.TXTNaghdiDay_ValueChanged);
            this.TXTNaghdiMonth.Enter += new EventHandler(this.TXTDescription_Enter);
            this.TXTNaghdiMonth.Leave += new EventHandler(this.TXTDescription_Leave);

            this.LBLNaghd_Price.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.LBLNaghd_Price.BackColor = Color.FromArgb(249, 250, 255);
            this.LBLNaghd_Price.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.LBLNaghd_Price.ForeColor = Color.Blue;
            this.LBLNaghd_Price.ImeMode = ImeMode.NoControl;
            this.LBLNaghd_Price.Location = new Point(7, 104);
            this.LBLNaghd_Price.Name = "LBLNaghd_Price";
            this.LBLNaghd_Price.Size = new Size(179, 29);
            this.LBLNaghd_Price.TabIndex = 46;
            this.LBLNaghd_Price.Text = "[مبلغ را وارد کنید]";
            this.LBLNaghd_Price.TextAlign = ContentAlignment.MiddleLeft;

            this.Label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Label1.AutoSize = true;
            this.Label1.BackColor = Color.FromArgb(249, 250, 255);
            this.Label1.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.Label1.ForeColor = Color.FromArgb(98, 116, 125);
            this.Label1.ImeMode = ImeMode.NoControl;
            this.Label1.Location = new Point(385, 109);
            this.Label1.Name = "Label1";
            this.Label1.Size = new Size(46, 20);
            this.Label1.TabIndex = 45;
            this.Label1.Text = "[مبلغ :]";
            this.Label1.TextAlign = ContentAlignment.MiddleRight;

            this.LBLNaghdiDate.BackColor = Color.FromArgb(249, 250, 255);
            this.LBLNaghdiDate.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.LBLNaghdiDate.ForeColor = Color.Blue;
            this.LBLNaghdiDate.ImeMode = ImeMode.NoControl;
            this.LBLNaghdiDate.Location = new Point(15, 39);
            this.LBLNaghdiDate.Name = "LBLNaghdiDate";
            this.LBLNaghdiDate.Size = new Size(335, 29);
            this.LBLNaghdiDate.TabIndex = 52;
            this.LBLNaghdiDate.Text = "[تاریخ را وارد کنید]";
            this.LBLNaghdiDate.TextAlign = ContentAlignment.MiddleLeft;

            this.AutoScaleDimensions = new SizeF(8F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(448, 478);
            this.Controls.Add(this.BTNClose);
            this.Controls.Add(this.BTNInsert);
            this.Controls.Add(this.picAppendFile);
            this.Controls.Add(this.cmbType);
            this.Controls.Add(this.picHelp);
            this.Controls.Add(this.picBankHavale);
            this.Controls.Add(this.BTNSearchBank);
            this.Controls.Add(this.picKarmozd);
            this.Controls.Add(this.CHPOS);
            this.Controls.Add(this.TXTHavale_Pardazandeh);
            this.Controls.Add(this.lblCardTitle);
            this.Controls.Add(this.TXTNaghdiYear);
            this.Controls.Add(this.TXTHavale_Payane);
            this.Controls.Add(this.Label23);
            this.Controls.Add(this.lblWageType);
            this.Controls.Add(this.lblPeygiriTitle);
            this.Controls.Add(this.Label12);
            this.Controls.Add(this.lblPayaneTitle);
            this.Controls.Add(this.lblMarjaTitle);
            this.Controls.Add(this.N_H);
            this.Controls.Add(this.TXTHavale_Peygiri);
            this.Controls.Add(this.TXTHavale_Marja);
            this.Controls.Add(this.TXTNaghdiDesc);
            this.Controls.Add(this.LBLMojodi);
            this.Controls.Add(this.TXTHavale_Number);
            this.Controls.Add(this.lblDateTitle);
            this.Controls.Add(this.Label22);
            this.Controls.Add(this.TXTNaghd_Price);
            this.Controls.Add(this.TXTNaghdiDay);
            this.Controls.Add(this.lblBankTitle);
            this.Controls.Add(this.N_M);
            this.Controls.Add(this.CMBBank);
            this.Controls.Add(this.TXTNaghdiMonth);
            this.Controls.Add(this.LBLNaghd_Price);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.LBLNaghdiDate);
            this.Controls.Add(this.panelEx3);
            this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmHavale";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormClosed += new FormClosedEventHandler(this.frmHavale_FormClosed);
            this.Load += new EventHandler(this.frmHavale_Load);
            this.KeyDown += new KeyEventHandler(this.frmHavale_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.picAppendFile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.WageTypeBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBankHavale)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picKarmozd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXTNaghdiYear)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.N_H)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXTNaghdiDay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.N_M)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.HavaleBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXTNaghdiMonth)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
