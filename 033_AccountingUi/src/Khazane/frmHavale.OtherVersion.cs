/*
 * Edits one bank-transfer detail row of a receipt or payment. The constructor builds the controls
 * and starts LoadDataAsync on a pool thread under a 60 second token. That load fills the fields on
 * the UI thread and launches license, fee-type and bank-list loads; each waits for the window
 * handle, then marshals back with BeginInvoke. These paths share the IsDisposed flag, the token
 * and _loadDataCompleted, which holds back balance checks until the bank list is bound. HavaleDate
 * is rebuilt from the date boxes, and RealAccount is compared with the bank's latest ledger
 * remainder to pick a status icon.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Wage;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Business.Global;
using EntityCache.Interfaces;
using FormCustom;
using FormCustom.Waiting;
using JALLEDEX;
using PacketParser;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Entities.Filters;
using PacketParser.Entities.Interfaces.Accounting.Khazane;
using PacketParser.Filters;
using Pos2PC;
using Serilog;
using Utilities = PacketParser.Utilities;
using ContentAlignment = System.Drawing.ContentAlignment;

namespace AccountingUi.Khazane
{
    public partial class frmHavale : AccountingBaseForm
    {
        /// <summary>
        /// Set by the first Dispose call so later calls return at once; the background loads read
        /// it through IsDisposed.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// False until the bank list binding has finished or failed; while false,
        /// CMBBank_SelectedValueChanged does no balance lookup.
        /// </summary>
        private bool _loadDataCompleted;
        /// <summary>
        /// Owns both binding sources; disposed in Dispose only when disposing is true.
        /// </summary>
        private IContainer components;
        private FormCustom.UC.UcButtons BTNClose;
        private FormCustom.UC.UcButtons BTNInsert;
        private DevComponents.DotNetBar.PanelEx panelEx3;
        internal NumericUpDown TXTNaghdiYear;
        internal Label Label23;
        internal NumericUpDown N_H;
        internal TextBox TXTNaghdiDesc;
        internal Label LBLMojodi;
        internal Label lblDateTitle;
        internal Label Label22;
        /// <summary>
        /// Holds the amount; each TextChanged writes the amount in words into LBLNaghd_Price.
        /// </summary>
        internal FormCustom.CurrencyTextBox.TextBoxFa TXTNaghd_Price;
        internal NumericUpDown TXTNaghdiDay;
        internal Label lblBankTitle;
        internal NumericUpDown N_M;
        /// <summary>
        /// Bound to HavaleBindingSource with ValueMember Guid, so SelectedValue is a Guid or null
        /// and the handlers cast it directly.
        /// </summary>
        internal FormCustom.ExtendedControls.CustomeComboBox CMBBank;
        internal NumericUpDown TXTNaghdiMonth;
        internal Label LBLNaghd_Price;
        internal Label Label1;
        internal Label LBLNaghdiDate;
        internal TextBox TXTHavale_Pardazandeh;
        internal TextBox TXTHavale_Payane;
        internal Label Label12;
        internal TextBox TXTHavale_Number;
        internal Label lblPeygiriTitle;
        internal TextBox TXTHavale_Peygiri;
        internal Label lblMarjaTitle;
        internal Label lblCardTitle;
        internal TextBox TXTHavale_Marja;
        internal Label lblPayaneTitle;
        /// <summary>
        /// Shown only for receipts; F2 checks it.
        /// </summary>
        private CheckBox CHPOS;
        internal BindingSource HavaleBindingSource;
        private FormCustom.UC.UcButtons BTNSearchBank;
        /// <summary>
        /// Shows the result of comparing RealAccount with the ledger remainder; clicking it runs
        /// lblBankTitle_Click.
        /// </summary>
        private PictureBox picBankHavale;
        /// <summary>
        /// Fee icon: its image reflects the license level and whether the record carries a wage.
        /// </summary>
        private PictureBox picKarmozd;
        internal BindingSource WageTypeBindingSource;
        internal Label lblWageType;
        /// <summary>
        /// Bound to WageTypeBindingSource with ValueMember Type, so it is selected by an EnWageType
        /// value.
        /// </summary>
        internal ComboBox cmbType;
        private PictureBox picHelp;

        /// <summary>
        /// The detail record being edited. LoadDataAsync casts it to ReceptionHavaleBusiness or
        /// PardakhtBankBusiness by master type, and the fee icon casts it to IHasWage.
        /// </summary>
        public BaseKhazaneDetail Havale { get; private set; }
        /// <summary>
        /// Decides the receipt or payment layout, the end date for the balance query and the
        /// stored-bank key.
        /// </summary>
        public IBaseKhazane Master { get; private set; }

        /// <summary>
        /// Shamsi date and time text built by TXTNaghdiDay_ValueChanged and read by SetDateUi.
        /// </summary>
        public string HavaleDate { get; private set; }

        /// <summary>
        /// Copied from Havale in the constructor.
        /// </summary>
        public Guid Guid { get; private set; }

        /// <summary>
        /// Menu access passed on to the bank search and fee dialogs.
        /// </summary>
        public AccountingDal.Access.Interfaces.IMenuAccess Access { get; private set; }

        /// <summary>
        /// The bank's real balance as entered by the user. It is loaded from the record, replaced
        /// by frmHavaleRealAmount, and compared with the ledger remainder in
        /// CMBBank_SelectedValueChanged.
        /// </summary>
        public decimal RealAccount { get; private set; }
        /// <summary>
        /// Chooses the key for the stored default bank from the master type: receipt or payment.
        /// </summary>
        public string HavaleKey => Master.Type == EnKhazaneMaster.Daryaft ? "ReceptionHavale" : "PardakhtHavale";

        /// <summary>
        /// The current row of WageTypeBindingSource; it stays null until the binding first raises
        /// CurrentChanged.
        /// </summary>
        public WageTypeForDisplay CurrentWageType { get; private set; }

        /// <summary>
        /// Becomes true as soon as this form's Dispose starts, before the base class finishes
        /// disposing.
        /// </summary>
        public bool IsDisposed => base.IsDisposed || _isDisposed;
        /// <summary>
        /// The absolute value of the constructor's price, so -250,000 becomes 250,000;
        /// LoadDataAsync writes it into the amount box last.
        /// </summary>
        public decimal? Price { get; private set; }

        /// <summary>
        /// Runs on a pool thread. It builds the fee type list there and waits for the handle, then
        /// does all control work inside one BeginInvoke delegate.
        /// </summary>
        [STAThread]
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                // One entry for each EnWageType value, in enum order.
                var typeList = new List<WageTypeForDisplay>();
                foreach (EnWageType type in Enum.GetValues(typeof (EnWageType)))
                    typeList.Add(new WageTypeForDisplay(type));

                // BeginInvoke needs a window handle, so the load waits for one in 100 ms steps and
                // stops on disposal or cancellation.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }
                // Covers a form that already had a handle, so the loop body never ran and never
                // checked for disposal or cancellation.
                if (IsDisposed || token.IsCancellationRequested) return;

                // BeginInvoke returns at once, so LoadDataAsync completes when the delegate is
                // queued, before any field is filled.
                BeginInvoke(new Action(() =>
                {
                    // The queued delegate runs later on the UI thread, so disposal and
                    // cancellation are checked again.
                    if (IsDisposed || token.IsCancellationRequested) return;

                    try
                    {
                        // The translation runs on the combined string: the master type's display
                        // text followed by the fixed phrase.
                        Text = Utilities.GetTranslate(Utilities.GetDisplay(Master.Type) + @" حواله بانکی");

                        // Binding raises CurrentChanged, which fills CurrentWageType; the fee and
                        // help icons return early while it is null.
                        WageTypeBindingSource.DataSource = typeList?.ToSortableBindingList();
                        // Receipts show the tracking, reference, terminal and card fields and
                        // CHPOS; the else branch hides them for payments.
                        if (Master.Type == EnKhazaneMaster.Daryaft)
                        {
                            lblPeygiriTitle.Visible = TXTHavale_Peygiri.Visible = true;
                            lblMarjaTitle.Visible = TXTHavale_Marja.Visible = true;
                            lblPayaneTitle.Visible = TXTHavale_Payane.Visible = true;
                            lblCardTitle.Visible = TXTHavale_Pardazandeh.Visible = true;
                            CHPOS.Visible = true;
                            // A direct cast, so a record of another type throws here and the catch
                            // below skips the whole fill.
                            var havale = (ReceptionHavaleBusiness) Havale;
                            // These run in parallel and are not awaited; each one logs its own
                            // errors and marshals back to the UI thread itself.
                            Task.Run(() => CheckActivationAsync(havale, token));
                            // Each background task gets the same token, so all three stop touching
                            // the UI once the 60 seconds pass.
                            Task.Run(() => SetWageAsync(havale, token));
                            Task.Run(() => LoadBankAccessAsync(havale.TafsilGuid, token));
                            TXTHavale_Number.Text = havale.Number;
                            // Formatted with N0, so decimals are dropped in the text.
                            TXTNaghd_Price.Text = havale.Price.ToString(@"N0");
                            // TXTNaghdiYear accepts only 1370 to 1500. A date outside that range
                            // throws, and the catch below skips the remaining fields.
                            var shamsiDate = Calendar.MiladiToShamsi(havale.Date);
                            TXTNaghdiYear.Value = Calendar.GetYearOfDateSh(shamsiDate);
                            TXTNaghdiMonth.Value = Calendar.GetMonthOfDate(shamsiDate);
                            TXTNaghdiDay.Value = Calendar.GetDayOfDateSh(shamsiDate);
                            // Hour and minute come straight from the Gregorian date, which has the
                            // same clock time.
                            N_H.Value = havale.Date.Hour;
                            N_M.Value = havale.Date.Minute;
                            CHPOS.Checked = havale.Type == KhazaneType.Normal;
                            TXTHavale_Peygiri.Text = havale.STAN;
                            TXTHavale_Marja.Text = havale.RRN;
                            TXTHavale_Payane.Text = havale.TerminalId;
                            TXTNaghdiDesc.Text = havale.Description;
                            TXTHavale_Pardazandeh.Text = havale.PAN;
                            // A missing real balance counts as 0, which is what the check icon
                            // compares against.
                            RealAccount = havale?.BankRealAccount ?? 0;
                            // This assignment comes after the one above, so its value is the one
                            // CHPOS keeps.
                            CHPOS.Checked = havale.HavaleType == ENHavaleType.Pardakht;
                        }
                        else
                        {
                            lblPeygiriTitle.Visible = TXTHavale_Peygiri.Visible = false;
                            lblMarjaTitle.Visible = TXTHavale_Marja.Visible = false;
                            lblPayaneTitle.Visible = TXTHavale_Payane.Visible = false;
                            lblCardTitle.Visible = TXTHavale_Pardazandeh.Visible = false;
                            CHPOS.Visible = false;
                            // Payments use the PardakhtBankBusiness cast, read the date from
                            // DateM, and read the description from RowDesc instead of Description.
                            var pardakht = (PardakhtBankBusiness) Havale;
                            Task.Run(() => CheckActivationAsync(pardakht, token));
                            Task.Run(() => SetWageAsync(pardakht, token));
                            // Only the date part of DateM is converted; the hour and minute are
                            // read from DateM separately below.
                            var shamsiDate = Calendar.MiladiToShamsi(new DateTime(pardakht.DateM.Year, pardakht.DateM.Month, pardakht.DateM.Day));
                            // Each of the five date and time assignments that changes a value
                            // raises ValueChanged, so HavaleDate is rebuilt several times. Only
                            // the last rebuild, after the minute box, holds the full new date.
                            TXTNaghdiDay.Value = Calendar.GetDayOfDateSh(shamsiDate);
                            TXTNaghdiMonth.Value = Calendar.GetMonthOfDate(shamsiDate);
                            TXTNaghdiYear.Value = Calendar.GetYearOfDateSh(shamsiDate);
                            N_H.Value = pardakht.DateM.Hour;
                            N_M.Value = pardakht.DateM.Minute;
                            Task.Run(() => LoadBankAccessAsync(pardakht.TafsilGuid, token));
                            TXTHavale_Number.Text = pardakht.Number;
                            TXTNaghdiDesc.Text = pardakht.RowDesc;
                            // Here the amount is set through Value, while the receipt branch sets
                            // formatted Text.
                            TXTNaghd_Price.Value = pardakht.Price;
                            RealAccount = pardakht?.BankRealAccount ?? 0;
                        }
                        // The amount box ends up showing the absolute price passed to the
                        // constructor; this line replaces whatever either branch above wrote into
                        // it.
                        TXTNaghd_Price.Text = Price.ToString();
                        // Selects the day text so that typing replaces it.
                        TXTNaghdiDay.Select(0, TXTNaghdiDay.Text.Length);
                    }
                    catch (Exception e)
                    {
                        // Errors while filling are logged, and the date label update after this
                        // block still runs.
                        Log.Error(e, "");
                    }

                    // Runs after the date fields are set, because their ValueChanged handlers
                    // build HavaleDate.
                    SetDateUi();
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Loads off the UI thread the active bank detail accounts, the record's own bank and the
        /// current cashier's user. It then binds the combo on the UI thread and picks the
        /// selection.
        /// </summary>
        private async Task LoadBankAccessAsync(Guid bankGuid, CancellationToken token)
        {
            try
            {
                // The queries run off the UI thread before waiting for the handle, so a slow
                // window does not delay them.
                var bankList = await TafsilBusiness.GetAllAsync(ContextGuid, system,
                    new TafsilFilter {HesabType = HesabType.Bank, Status = true}, token);
                // The record's bank is fetched on its own because the list above holds only
                // accounts whose Status is true.
                var seletedBank = await TafsilBusiness.GetAsync(ContextGuid, system, bankGuid, "", token);
                var ca = await (await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token)).GetUserAsync(token);

                while (!IsHandleCreated && !IsDisposed && !token.IsCancellationRequested) await Task.Delay(100);
                // Polling also stops on disposal or cancellation, so this check decides whether
                // the UI work runs at all.
                if (IsDisposed || token.IsCancellationRequested) return;

                // The async lambda returns to the message loop at its first await, so the finally
                // block below runs later than the BeginInvoke call itself.
                BeginInvoke(new Func<Task>(async () =>
                {
                    // The queued lambda may run after the form was closed, so disposal and
                    // cancellation are checked again.
                    if (IsDisposed || token.IsCancellationRequested) return;

                    try
                    {
                        // The list is bound first so that setting SelectedValue can find the
                        // record's guid among its rows.
                        HavaleBindingSource.DataSource = bankList?.ToSortableBindingList(token);
                        if (seletedBank != null) CMBBank.SelectedValue = bankGuid;

                        // An inactive bank is shown through a placeholder row that keeps the real
                        // guid, so the record's selection still resolves. The combo stays enabled
                        // only if bankList also holds that guid.
                        if (seletedBank != null && seletedBank.Status == false)
                        {
                            // Clearing the source first makes the combo rebind to the new list.
                            HavaleBindingSource.DataSource = null;
                            // The placeholder goes first and carries Status true, so the Where
                            // below keeps it along with the active banks.
                            var ls = new List<TafsilBusiness>
                                {new TafsilBusiness(ContextGuid) {Name = Utilities.GetTranslate("<حذف شده>"), Guid = bankGuid, Status = true}};
                            ls.AddRange(bankList);
                            HavaleBindingSource.DataSource = ls?.Where(p => p.Status);
                            if (seletedBank != null) CMBBank.SelectedValue = bankGuid;
                            CMBBank.Enabled = CMBBank.Enabled && bankList?.Any(p => p.Guid == bankGuid) == true;
                        }
                        else if (bankGuid != Guid.Empty && bankList?.Any(p => p.Guid == bankGuid) != true)
                        {
                            // When the record's bank is missing from the loaded list, it is
                            // replaced by a placeholder with Guid.Empty. That placeholder is
                            // selected and the combo is disabled.
                            HavaleBindingSource.DataSource = null;
                            HavaleBindingSource.DataSource =
                                new List<TafsilBusiness>
                                {
                                    new TafsilBusiness(ContextGuid) {Name = Utilities.GetTranslate("<عدم دسترسی>"), Guid = Guid.Empty, Status = true}
                                }
                                    .Concat(bankList).Where(p => p.Status);
                            CMBBank.SelectedValue = Guid.Empty;
                            CMBBank.Enabled = false;
                        }
                        else
                        {
                            // An empty record bank leaves whatever row the binding made current.
                            if (bankGuid != Guid.Empty) CMBBank.SelectedValue = bankGuid;
                            // For a new document the stored default is applied after the line
                            // above, so it wins over any bank already on the record.
                            if (Master.ChangeStatus == EntityChangeSt.New)
                            {
                                // A new document takes the bank last chosen under HavaleKey, which
                                // keeps receipts and payments under separate keys.
                                await CMBBank.SetSelectedValueAsync(ContextGuid, HavaleKey);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                    finally
                    {
                        // Bank selections made while the list is being bound are ignored by
                        // CMBBank_SelectedValueChanged until this flag is set, even when the
                        // binding above failed.
                        if (!_loadDataCompleted)
                            _loadDataCompleted = true;
                    }
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Sets the fee icon from the license level. Outside the Shop source it never touches the
        /// icon.
        /// </summary>
        private async Task CheckActivationAsync(IHasWage wage, CancellationToken token)
        {
            try
            {
                if (token.IsCancellationRequested || IsDisposed)
                    return;
                var source = ClsCache.GetCache(ContextGuid).Source;
                // Outside the Shop source the fee icon is never changed here.
                if (source != ENSource.Shop) return;
                // The first check runs right away; the loop below repeats it only while the handle
                // is missing or a license error is reported.
                var activationAccountingResult = await CheckActivation.CheckActivation_Accounting(source, ContextGuid, this);

                // Polls once a second while there is no handle or the license check reports an
                // error. It leaves only on cancellation, which comes at the latest after the
                // constructor's 60 second timeout, or on disposal.
                while (!IsHandleCreated || activationAccountingResult.value == Level_Accounting.LicenseError)
                {
                    // Each round waits one second and then re-queries the license, so the result
                    // used below is the latest one.
                    await Task.Delay(1000);
                    activationAccountingResult = await CheckActivation.CheckActivation_Accounting(source, ContextGuid, this);
                    if (token.IsCancellationRequested || IsDisposed)
                        return;
                }

                // The loop can exit on a good result just as the token is cancelled, so both
                // conditions are checked once more.
                if (token.IsCancellationRequested || IsDisposed)
                    return;

                BeginInvoke(new Action(() =>
                {
                    // Checked again on the UI thread because the delegate runs later than it was
                    // queued.
                    if (token.IsCancellationRequested || IsDisposed)
                        return;
                    try
                    {
                        // Levels not listed here leave picKarmozd as the designer set it.
                        switch (activationAccountingResult.value)
                        {
                            // Customer and general-ledger limits disable the icon and show the
                            // S4_2 image.
                            case Level_Accounting.LIMIT_CUSTOMER:
                            case Level_Accounting.LIMIT_KOL:
                                picKarmozd.Enabled = false;
                                picKarmozd.Image = Properties.Resources.S4_2;
                                break;

                            case Level_Accounting.LIMIT_MOEIN:
                            case Level_Accounting.Debug:
                                picKarmozd.Enabled = true;
                                // An empty wage guid or a zero wage price shows S4, otherwise
                                // S4_1; picKarmozd_Click applies the same rule after its dialog.
                                if ((wage?.WageGuid ?? Guid.Empty) == Guid.Empty || (wage?.WagePrice ?? 0) == 0)
                                {
                                    picKarmozd.Image = Properties.Resources.S4;
                                }
                                else
                                {
                                    picKarmozd.Image = Properties.Resources.S4_1;
                                }
                                break;
                        }
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Selects the record's fee type in cmbType once the wage has been loaded and the window
        /// has a handle.
        /// </summary>
        private async Task SetWageAsync(IHasWage hasWage, CancellationToken token)
        {
            try
            {
                // With no wage on the record, cmbType keeps the first bound type.
                if ((hasWage?.WageGuid ?? Guid.Empty) == Guid.Empty) return;

                // WageGuid cannot be null here, because the check above treats null as Guid.Empty
                // and returns.
                var wage = await WageBusiness.GetAsync(ContextGuid, hasWage.WageGuid.Value);
                // A wage guid with no stored wage leaves cmbType unchanged.
                if (wage == null) return;
                while (!IsHandleCreated && !IsDisposed && !token.IsCancellationRequested) await Task.Delay(100);
                if (IsDisposed || token.IsCancellationRequested) return;

                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested) return;

                    try
                    {
                        if (IsDisposed || token.IsCancellationRequested) return;

                        // Moving the combo also moves WageTypeBindingSource's current row, which
                        // updates CurrentWageType and the help icon.
                        cmbType.SelectedValue = wage.Type;
                    }
                    catch (Exception e)
                    {
                        Log.Error(e, "");
                    }
                }));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Writes the Persian form of HavaleDate into the date label.
        /// </summary>
        private void SetDateUi()
        {
            try
            {
                // HavaleDate stays null until a date or time box raises ValueChanged, and the
                // label then keeps its designer text.
                if (string.IsNullOrEmpty(HavaleDate)) return;
                // Blue marks the label as showing an entered date instead of the designer prompt.
                LBLNaghdiDate.ForeColor = Color.Blue;
                // Converts the Shamsi text to a Gregorian date, then formats that date back as
                // Persian text for display.
                LBLNaghdiDate.Text = Calendar.MiladitoShamsiFarsi(Calendar.ShamsiToMiladi(HavaleDate));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Shows the selected bank's balance under the CLSMoein4 ledger in LBLMojodi.
        /// </summary>
        private async Task ShowBankAccountAsync()
        {
            try
            {
                // The cast throws when the selected value is not a Guid; the catch only logs it.
                var guid = (Guid) CMBBank.SelectedValue;
                var bank = await BankBusiness.GetAsync(ContextGuid, guid);
                // The sum is taken for ledger CLSMoein4 and the selected bank's guid.
                var bankAmount = await AccountBusiness.GetAccountSumAsync(ContextGuid, ParentDefaults.MoeinCoding.CLSMoein4, guid, true);

                // The account sum is negated for display. A sum of -5,000,000 shows as 5,000,000
                // in blue, and any positive sum shows in red as a negative number.
                LBLMojodi.Text = (-bankAmount).ToString(@"N0") + Utilities.GetTranslate(" ریال");
                // The color follows the displayed sign: a negative shown value is red and zero or
                // above is blue.
                LBLMojodi.ForeColor = -bankAmount < 0 ? Color.Red : Color.Blue;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }
        /// <summary>
        /// Opens the card reader dialog with the bank's connection settings. A missing bank passes
        /// 0 for connection type and port speed and null for the port name.
        /// </summary>
        public async Task PosAsync(Guid tafsilGuid, decimal price)
        {
            try
            {
                // A zero or negative amount never opens the reader.
                if (price > 0)
                {
                    var bank = await BankBusiness.GetAsync(ContextGuid, tafsilGuid);
                    var settings = await LocalSettingBusiness.GetSettingAsync(ContextGuid);
                    // The dialog gets the current description, the amount and the local currency
                    // mode; the two empty strings are passed as they are.
                    var pos = new FRMPos(ContextGuid, TXTNaghdiDesc.Text, bank?.ConnectionType ?? 0, bank?.PortName,
                        bank?.PortSpeed ?? 0, price, "", "", settings.PcPoss.CurrencyMode);
                    FormCustom.Utilities.CheckVisibility(this);
                    // References are copied back only when the reader dialog returns OK without an
                    // error.
                    if (pos.ShowDialog(this) == DialogResult.OK && pos?.Error == false)
                    {
                        // All six fields are overwritten together from the reader's result,
                        // description included.
                        TXTNaghdiDesc.Text = pos?.FullDescription;
                        TXTHavale_Number.Text = pos?.SanadNO;
                        TXTHavale_Peygiri.Text = pos?.SequenceNumber;
                        TXTHavale_Marja.Text = pos?.RefrencedNumber;
                        TXTHavale_Payane.Text = pos?.TerminalCode;
                        TXTHavale_Pardazandeh.Text = pos?.CardNumber;
                    }

                    bank = null;
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Guarded so that disposal happens once even though both BTNClose and FormClosed call it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Both BTNClose and FormClosed call Dispose, so the second call returns here.
                if (_isDisposed)
                    return;
                _isDisposed = true;
                if (disposing)
                    components?.Dispose();

                // A failure in the base disposal is only logged, and _isDisposed stays true, so it
                // is never retried.
                base.Dispose(disposing);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Builds the controls, stores the record and context, adds tooltips to the three icons,
        /// then starts the background load.
        /// </summary>
        public frmHavale(string contextGuid, BaseKhazaneDetail _obj, IBaseKhazane _master, AccountingDal.Access.Interfaces.IMenuAccess _menu, decimal? price) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Havale = _obj;
                Master = _master;
                // Guid mirrors the record's guid at construction time.
                Guid = Havale.Guid;
                Access = _menu;
                // A null price makes .Value throw. The catch below logs it, and the loading
                // started further down never runs.
                Price = Math.Abs(price.Value);
                // One tooltip object serves all three icons.
                var tooltip = new ToolTip();
                tooltip.SetToolTip(picKarmozd, Utilities.GetTranslate("ثبت کارمزد خدمات بانکی"));
                tooltip.SetToolTip(picBankHavale, Utilities.GetTranslate("ثبت موجودی واقعی حساب بانکی"));
                tooltip.SetToolTip(picHelp, Utilities.GetTranslate("راهنما"));
                // Every background load shares this token; after 60000 ms none of them touch the
                // UI any more.
                var token = new CancellationTokenSource(60000).Token;

                // LoadDataAsync runs on the thread pool and is handed to Waiter together with a
                // loading message.
                new Waiter(Utilities.GetTranslate("درحال بارگذاری اطلاعات ..."),
                    this, Task.Run(() => LoadDataAsync(token)));
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        /// <summary>
        /// Shared by all five date and time boxes, so changing any of them rebuilds HavaleDate and
        /// the label.
        /// </summary>
        private void TXTNaghdiDay_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // No zero padding is used. For example 15/7/1402 at 9:05 gives "1402/7/15 9:5".
                HavaleDate = $@"{(int) TXTNaghdiYear.Value}/{(int) TXTNaghdiMonth.Value}/{(int) TXTNaghdiDay.Value} {(int) N_H.Value}:{(int) N_M.Value}";
                // The label is refreshed right after each rebuild, so it always follows the latest
                // box values.
                SetDateUi();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Also runs for programmatic changes, such as the amount set by LoadDataAsync.
        /// </summary>
        private void TXTNaghd_Price_TextChanged(object sender, EventArgs e)
        {
            LBLNaghd_Price.Text = Utilities.AdadToHoroof(TXTNaghd_Price.Value) + @" ریال ";
        }

        /// <summary>
        /// Refreshes the balance whenever the bound bank row changes.
        /// </summary>
        private async void HavaleBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // No balance is shown until a bank is selected.
                if (CMBBank.SelectedValue == null || !LBLMojodi.Enabled) return;
                // Returns early when the balance label is disabled or no bank is selected, so no
                // balance query runs.
                await ShowBankAccountAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Shows the balance label only if the current cashier's user has the see-balance bank
        /// permission.
        /// </summary>
        private async void frmHavale_Load(object sender, EventArgs e)
        {
            try
            {
                var ca = await(await CashierBusiness.GetCurrentCashierAsync(ContextGuid)).GetUserAsync();
                LBLMojodi.Visible = ca.UserAccess.Bank.Bank_SeeMojodi;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Enter moves focus or confirms, F5 confirms, Escape cancels and F2 checks CHPOS; every
        /// other key goes to the shared key manager.
        /// </summary>
        private async void frmHavale_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                switch (e.KeyCode)
                {
                    case Keys.Enter:
                    {
                        if (TXTNaghdiDesc.Focused)
                        {
                            // Ctrl+Enter is left to the multiline description; plain Enter
                            // confirms the dialog.
                            if (!e.Control) BTNInsert.PerformClick();
                        }
                        else if (TXTNaghd_Price.Focused && Master.Type == EnKhazaneMaster.Daryaft && CMBBank.SelectedValue != null)
                        {
                            // Reached only for receipts with a bank selected and the amount box
                            // focused; the selected bank's record decides whether a card reader is
                            // used.
                            var bank = await BankBusiness.GetAsync(ContextGuid,(Guid) CMBBank.SelectedValue);
                            if (bank == null)
                            {
                                SendKeys.Send(@"{Tab}");
                                return;
                            }
                            // A ConnectionType of zero means no reader is attached, so focus just
                            // moves on.
                            if (bank.ConnectionType != 0)
                            {
                                await PosAsync((Guid) CMBBank.SelectedValue, TXTNaghd_Price.Value);
                            }
                            // Focus moves on after the reader dialog has closed.
                            SendKeys.Send(@"{Tab}");
                        }
                        else
                            SendKeys.Send(@"{Tab}");
                        break;
                    }
                    case Keys.F5:
                        BTNInsert.PerformClick();
                        break;

                    case Keys.Escape:
                        // Escape closes the form as cancelled; FormClosed then disposes it.
                        DialogResult = DialogResult.Cancel;
                        Close();
                        break;

                    case Keys.F2:
                        CHPOS.Checked = true;
                        break;

                    // Any other key goes to the shared shortcut handler.
                    default:
                        // A new key manager is created for each key press.
                        var keys = new Setting.Key.Key.KeyManagment(ContextGuid, this);
                        await keys.PressAsync(e);
                        break;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BTNClose_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Close raises FormClosed, which disposes the form; the Dispose call after it then
                // returns at the guard.
                DialogResult = DialogResult.Cancel;
                Close();
                Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void BTNSearchBank_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Focus goes to the combo before the search dialog opens.
                CMBBank.Focus();
                var old = CMBBank.SelectedValue;
                // Opens the bank account list; the two flags are passed as shown.
                var frm = new Bank.BankDefenition.FrmBankHesabMain(ContextGuid, Access, true, false);
                FormCustom.Utilities.CheckVisibility(this);
                frm.ShowDialog(this);
                // Restores the selection held before the dialog; a confirmed pick then replaces
                // it.
                if (old != null)
                    CMBBank.SelectedValue = old;
                // A confirmed pick replaces the restored selection with the dialog's SelectedGuid.
                if (frm.DialogResult == DialogResult.OK) CMBBank.SelectedValue = frm.SelectedGuid;
            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void TXTNaghdiDay_Enter(object sender, EventArgs e)
        {
            try
            {
                var upDown = sender as NumericUpDown;
                // Selecting the whole text lets typing replace the value when a date or time box
                // gets focus.
                upDown?.Select(0, upDown.Text.Length);
            }

            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void lblBankTitle_MouseEnter(object sender, EventArgs e)
        {
            // Red on hover shows that the label can be clicked.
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
                // A real balance can only be recorded once a bank is selected.
                if (CMBBank.SelectedValue == null)
                {
                    this.ShowMessage(Utilities.GetTranslate("لطفا ابتدا حساب بانکی را انتخاب نمایید"));
                    return;
                }

                // picBankHavale uses this handler too. After the dialog is confirmed, the
                // comparison icon is recomputed by calling the selection handler directly.
                var frm = new frmHavaleRealAmount(ContextGuid, (Guid) CMBBank.SelectedValue, RealAccount, Master.DateM);
                // The dialog is seeded with the selected bank, the current RealAccount and the
                // master's date.
                if (frm.ShowDialog(this) != DialogResult.OK) return;
                RealAccount = frm.RealAccount;
                // The direct call passes through the same _loadDataCompleted gate, so before the
                // bank list is bound the icon is not redrawn.
                CMBBank_SelectedValueChanged(sender, e);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Picks the picBankHavale icon by comparing RealAccount with the bank's latest ledger
        /// remainder up to the master's date.
        /// </summary>
        private async void CMBBank_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Selections made while the list is still being bound are skipped until
                // LoadBankAccessAsync sets the flag.
                if (CMBBank.SelectedValue != null && _loadDataCompleted)
                {
                    // Movements are filtered up to the master's date for the selected bank only.
                    var filter = new GardeshTafsiliFilter
                    {
                        Date2 = Master.DateM,
                        TafsilGuid = (Guid) CMBBank.SelectedValue
                    };
                    var list = await GardeshTafsilBusiness.GetAllAsync(ContextGuid, filter, system);
                    // Takes the remainder of the latest movement up to the master's date, or 0
                    // when there are no movements.
                    var income = list?.value?.OrderByDescending(q => q.Date).FirstOrDefault()?.Rem ?? 0;
                    // Equal values, including both zero, mean the real balance matches. A nonzero
                    // RealAccount that differs gives a warning, and a zero RealAccount with a
                    // balance gives the third icon.
                    if (income == RealAccount)
                        picBankHavale.Image = Properties.Resources.done_in_pay;
                    else
                    {
                        // With a remainder of 1,200,000 and RealAccount 1,000,000 the warning
                        // shows. With RealAccount 0 and the same remainder, the third icon shows.
                        // Every mismatch falls into one of these two cases.
                        if (RealAccount != 0 && RealAccount != income)
                            picBankHavale.Image = Properties.Resources.warning1;
                        else if (RealAccount == 0 && income != 0)
                            picBankHavale.Image = Properties.Resources.legal_Shekayat;
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Opens the fee selection for the record, then redraws the icon from the record's wage.
        /// </summary>
        private void picKarmozd_Click(object sender, EventArgs e)
        {
            try
            {
                // Does nothing until a fee type has been bound.
                if (CurrentWageType == null) return;
                // The entered amount is pushed into the record first, so the fee dialog works with
                // the current price. Havale must implement IHasWage, or the cast below throws.
                Havale.SetPrice(system, TXTNaghd_Price.Text.ParseToDecimal());
                // The dialog gets the record as IHasWage and the currently selected fee type.
                var frm = new Wage.frmSelectWage(ContextGuid, (IHasWage) Havale, CurrentWageType.Type, Access);
                frm.ShowDialog(this);
                // The icon is refreshed whatever the dialog returned, because the dialog may have
                // changed the wage on the record.
                if ((((IHasWage) Havale)?.WageGuid ?? Guid.Empty) == Guid.Empty || (((IHasWage) Havale)?.WagePrice ?? 0) == 0)
                {
                    picKarmozd.Image = Properties.Resources.S4;
                }
                else
                {
                    picKarmozd.Image = Properties.Resources.S4_1;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Keeps CurrentWageType in step with cmbType and toggles the help icon.
        /// </summary>
        private void WageTypeBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // A null current row leaves CurrentWageType null, and the next line then throws
                // into the catch below.
                CurrentWageType = (WageTypeForDisplay) WageTypeBindingSource.Current;
                // Only these three fee types have a help page, so the help icon is hidden for the
                // rest.
                if (CurrentWageType.Type == EnWageType.Mutual || CurrentWageType.Type == EnWageType.Cash || CurrentWageType.Type == EnWageType.FreeForThreeMonth)
                    picHelp.Visible = true;
                else
                    picHelp.Visible = false;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Disposes the form once it has closed, whether through Escape, the close button or the
        /// window frame.
        /// </summary>
        private void frmHavale_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// Opens the help page for the selected fee type.
        /// </summary>
        private void picHelp_Click(object sender, EventArgs e)
        {
            try
            {
                // No fee type bound yet means no help dialog opens.
                if (CurrentWageType == null) return;
                var frm = new Wage.frmWageHelper(ContextGuid,CurrentWageType.Type);
                frm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Creates the controls and wires every event. It sets the ranges year 1370 to 1500, month
        /// 1 to 12, day 1 to 31, hour 0 to 23 and minute 0 to 59, with defaults 1387/1/1 23:59. The
        /// five date and time boxes share one ValueChanged and one Enter handler, and picBankHavale
        /// shares lblBankTitle_Click. Each default value is set before its ValueChanged handler is
        /// attached, so HavaleDate stays null here.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            BTNClose = new FormCustom.UC.UcButtons();
            BTNInsert = new FormCustom.UC.UcButtons();
            panelEx3 = new DevComponents.DotNetBar.PanelEx();
            cmbType = new ComboBox();
            WageTypeBindingSource = new BindingSource(components);
            picHelp = new PictureBox();
            picBankHavale = new PictureBox();
            BTNSearchBank = new FormCustom.UC.UcButtons();
            picKarmozd = new PictureBox();
            CHPOS = new CheckBox();
            TXTHavale_Pardazandeh = new TextBox();
            lblCardTitle = new Label();
            TXTNaghdiYear = new NumericUpDown();
            TXTHavale_Payane = new TextBox();
            Label23 = new Label();
            lblWageType = new Label();
            lblPeygiriTitle = new Label();
            Label12 = new Label();
            lblPayaneTitle = new Label();
            lblMarjaTitle = new Label();
            N_H = new NumericUpDown();
            TXTHavale_Peygiri = new TextBox();
            TXTHavale_Marja = new TextBox();
            TXTNaghdiDesc = new TextBox();
            LBLMojodi = new Label();
            TXTHavale_Number = new TextBox();
            lblDateTitle = new Label();
            Label22 = new Label();
            TXTNaghd_Price = new FormCustom.CurrencyTextBox.TextBoxFa();
            TXTNaghdiDay = new NumericUpDown();
            lblBankTitle = new Label();
            N_M = new NumericUpDown();
            CMBBank = new FormCustom.ExtendedControls.CustomeComboBox();
            HavaleBindingSource = new BindingSource(components);
            TXTNaghdiMonth = new NumericUpDown();
            LBLNaghd_Price = new Label();
            Label1 = new Label();
            LBLNaghdiDate = new Label();
            panelEx3.SuspendLayout();
            ((ISupportInitialize) WageTypeBindingSource).BeginInit();
            ((ISupportInitialize) picHelp).BeginInit();
            ((ISupportInitialize) picBankHavale).BeginInit();
            ((ISupportInitialize) picKarmozd).BeginInit();
            ((ISupportInitialize) TXTNaghdiYear).BeginInit();
            ((ISupportInitialize) N_H).BeginInit();
            ((ISupportInitialize) TXTNaghdiDay).BeginInit();
            ((ISupportInitialize) N_M).BeginInit();
            ((ISupportInitialize) HavaleBindingSource).BeginInit();
            ((ISupportInitialize) TXTNaghdiMonth).BeginInit();
            SuspendLayout();
            // 
            // BTNClose
            // 
            BTNClose.BackColor = Color.Transparent;
            BTNClose.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            BTNClose.DisplayText = "[انصراف (Esc)]";
            BTNClose.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (178)));
            BTNClose.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            BTNClose.IsShowMoreDetails = false;
            BTNClose.Location = new Point(15, 440);
            BTNClose.Margin = new Padding(4, 5, 4, 5);
            BTNClose.Name = "BTNClose";
            BTNClose.RightToLeft = RightToLeft.Yes;
            BTNClose.Size = new Size(134, 28);
            BTNClose.TabIndex = 2;
            BTNClose.TitleFont = new Font("B Yekan", 9.75F);
            BTNClose.Type = FormCustom.UC.EnButtonType.Normal;
            BTNClose.OnClick += BTNClose_OnClick;
            // 
            // BTNInsert
            // 
            BTNInsert.BackColor = Color.Transparent;
            BTNInsert.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            BTNInsert.DisplayText = "تایید (F5)[]";
            BTNInsert.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (178)));
            BTNInsert.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            BTNInsert.IsShowMoreDetails = false;
            BTNInsert.Location = new Point(255, 440);
            BTNInsert.Margin = new Padding(4, 5, 4, 5);
            BTNInsert.Name = "BTNInsert";
            BTNInsert.RightToLeft = RightToLeft.Yes;
            BTNInsert.Size = new Size(164, 28);
            BTNInsert.TabIndex = 1;
            BTNInsert.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (178)));
            BTNInsert.Type = FormCustom.UC.EnButtonType.Accept;
            BTNInsert.OnClick += BTNInsert_OnClick;
            // 
            // panelEx3
            // 
            panelEx3.CanvasColor = Color.Transparent;
            panelEx3.Controls.Add(cmbType);
            panelEx3.Controls.Add(picHelp);
            panelEx3.Controls.Add(picBankHavale);
            panelEx3.Controls.Add(BTNSearchBank);
            panelEx3.Controls.Add(picKarmozd);
            panelEx3.Controls.Add(CHPOS);
            panelEx3.Controls.Add(TXTHavale_Pardazandeh);
            panelEx3.Controls.Add(lblCardTitle);
            panelEx3.Controls.Add(TXTNaghdiYear);
            panelEx3.Controls.Add(TXTHavale_Payane);
            panelEx3.Controls.Add(Label23);
            panelEx3.Controls.Add(lblWageType);
            panelEx3.Controls.Add(lblPeygiriTitle);
            panelEx3.Controls.Add(Label12);
            panelEx3.Controls.Add(lblPayaneTitle);
            panelEx3.Controls.Add(lblMarjaTitle);
            panelEx3.Controls.Add(N_H);
            panelEx3.Controls.Add(TXTHavale_Peygiri);
            panelEx3.Controls.Add(TXTHavale_Marja);
            panelEx3.Controls.Add(TXTNaghdiDesc);
            panelEx3.Controls.Add(LBLMojodi);
            panelEx3.Controls.Add(TXTHavale_Number);
            panelEx3.Controls.Add(lblDateTitle);
            panelEx3.Controls.Add(Label22);
            panelEx3.Controls.Add(TXTNaghd_Price);
            panelEx3.Controls.Add(TXTNaghdiDay);
            panelEx3.Controls.Add(lblBankTitle);
            panelEx3.Controls.Add(N_M);
            panelEx3.Controls.Add(CMBBank);
            panelEx3.Controls.Add(TXTNaghdiMonth);
            panelEx3.Controls.Add(LBLNaghd_Price);
            panelEx3.Controls.Add(Label1);
            panelEx3.Controls.Add(LBLNaghdiDate);
            panelEx3.DisabledBackColor = Color.Empty;
            panelEx3.Location = new Point(2, 2);
            panelEx3.Margin = new Padding(4, 5, 4, 5);
            panelEx3.Name = "panelEx3";
            panelEx3.Size = new Size(446, 430);
            panelEx3.Style.BackColor1.Color = Color.White;
            panelEx3.Style.BackColor2.Color = Color.White;
            panelEx3.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            panelEx3.Style.BorderColor.Color = Color.FromArgb(65, 81, 220);
            panelEx3.Style.BorderWidth = 2;
            panelEx3.Style.CornerDiameter = 10;
            panelEx3.Style.CornerType = DevComponents.DotNetBar.eCornerType.Diagonal;
            panelEx3.TabIndex = 0;
            // 
            // cmbType
            // 
            cmbType.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cmbType.Cursor = Cursors.Hand;
            cmbType.DataSource = WageTypeBindingSource;
            cmbType.DisplayMember = "TypeName";
            cmbType.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbType.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            cmbType.FormattingEnabled = true;
            cmbType.Location = new Point(89, 292);
            cmbType.Name = "cmbType";
            cmbType.Size = new Size(261, 35);
            cmbType.TabIndex = 196;
            cmbType.ValueMember = "Type";
            // 
            // WageTypeBindingSource
            // 
            WageTypeBindingSource.DataSource = typeof(WageTypeForDisplay);
            WageTypeBindingSource.CurrentChanged += WageTypeBindingSource_CurrentChanged;
            // 
            // picHelp
            // 
            picHelp.Cursor = Cursors.Hand;
            picHelp.Image = Properties.Resources.About;
            picHelp.Location = new Point(13, 292);
            picHelp.Name = "picHelp";
            picHelp.Size = new Size(33, 26);
            picHelp.SizeMode = PictureBoxSizeMode.Zoom;
            picHelp.TabIndex = 195;
            picHelp.TabStop = false;
            picHelp.Click += picHelp_Click;
            // 
            // picBankHavale
            // 
            picBankHavale.Cursor = Cursors.Hand;
            picBankHavale.Location = new Point(351, 75);
            picBankHavale.Name = "picBankHavale";
            picBankHavale.Size = new Size(30, 26);
            picBankHavale.SizeMode = PictureBoxSizeMode.Zoom;
            picBankHavale.TabIndex = 194;
            picBankHavale.TabStop = false;
            picBankHavale.Click += lblBankTitle_Click;
            // 
            // BTNSearchBank
            // 
            BTNSearchBank.BackColor = Color.Transparent;
            BTNSearchBank.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            BTNSearchBank.Cursor = Cursors.Hand;
            BTNSearchBank.DisplayText = "...";
            BTNSearchBank.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (178)));
            BTNSearchBank.Guid = new Guid("00000000-0000-0000-0000-000000000000");
            BTNSearchBank.IsShowMoreDetails = true;
            BTNSearchBank.Location = new Point(154, 75);
            BTNSearchBank.Margin = new Padding(4, 5, 4, 5);
            BTNSearchBank.Name = "BTNSearchBank";
            BTNSearchBank.RightToLeft = RightToLeft.Yes;
            BTNSearchBank.Size = new Size(32, 26);
            BTNSearchBank.TabIndex = 193;
            BTNSearchBank.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (178)));
            BTNSearchBank.Type = FormCustom.UC.EnButtonType.Normal;
            BTNSearchBank.OnClick += BTNSearchBank_OnClick;
            // 
            // picKarmozd
            // 
            picKarmozd.Cursor = Cursors.Hand;
            picKarmozd.Image = Properties.Resources.S4;
            picKarmozd.Location = new Point(50, 292);
            picKarmozd.Name = "picKarmozd";
            picKarmozd.Size = new Size(33, 26);
            picKarmozd.SizeMode = PictureBoxSizeMode.Zoom;
            picKarmozd.TabIndex = 195;
            picKarmozd.TabStop = false;
            picKarmozd.Click += picKarmozd_Click;
            // 
            // CHPOS
            // 
            CHPOS.AutoSize = true;
            CHPOS.BackColor = Color.Transparent;
            CHPOS.Cursor = Cursors.Hand;
            CHPOS.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            CHPOS.Location = new Point(247, 267);
            CHPOS.Name = "CHPOS";
            CHPOS.Size = new Size(167, 32);
            CHPOS.TabIndex = 14;
            CHPOS.Text = "[کارتخــوان(F2)]";
            CHPOS.UseVisualStyleBackColor = false;
            // 
            // TXTHavale_Pardazandeh
            // 
            TXTHavale_Pardazandeh.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            TXTHavale_Pardazandeh.ForeColor = Color.Red;
            TXTHavale_Pardazandeh.Location = new Point(14, 390);
            TXTHavale_Pardazandeh.MaxLength = 50;
            TXTHavale_Pardazandeh.Name = "TXTHavale_Pardazandeh";
            TXTHavale_Pardazandeh.Size = new Size(337, 35);
            TXTHavale_Pardazandeh.TabIndex = 13;
            // 
            // lblCardTitle
            // 
            lblCardTitle.AutoSize = true;
            lblCardTitle.BackColor = Color.Transparent;
            lblCardTitle.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            lblCardTitle.ImeMode = ImeMode.NoControl;
            lblCardTitle.Location = new Point(365, 393);
            lblCardTitle.Name = "lblCardTitle";
            lblCardTitle.Size = new Size(102, 28);
            lblCardTitle.TabIndex = 190;
            lblCardTitle.Text = "[ش کارت:]";
            lblCardTitle.TextAlign = ContentAlignment.MiddleRight;
            // 
            // TXTNaghdiYear
            // 
            TXTNaghdiYear.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            TXTNaghdiYear.Location = new Point(41, 10);
            TXTNaghdiYear.Maximum = new decimal(new int[] {1500, 0, 0, 0});
            TXTNaghdiYear.Minimum = new decimal(new int[] {1370, 0, 0, 0});
            TXTNaghdiYear.Name = "TXTNaghdiYear";
            TXTNaghdiYear.Size = new Size(58, 35);
            TXTNaghdiYear.TabIndex = 2;
            TXTNaghdiYear.UpDownAlign = LeftRightAlignment.Left;
            TXTNaghdiYear.Value = new decimal(new int[] {1387, 0, 0, 0});
            TXTNaghdiYear.ValueChanged += TXTNaghdiDay_ValueChanged;
            TXTNaghdiYear.Enter += TXTNaghdiDay_Enter;
            // 
            // TXTHavale_Payane
            // 
            TXTHavale_Payane.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            TXTHavale_Payane.ForeColor = Color.Red;
            TXTHavale_Payane.Location = new Point(14, 358);
            TXTHavale_Payane.MaxLength = 25;
            TXTHavale_Payane.Name = "TXTHavale_Payane";
            TXTHavale_Payane.Size = new Size(133, 35);
            TXTHavale_Payane.TabIndex = 12;
            // 
            // Label23
            // 
            Label23.AutoSize = true;
            Label23.BackColor = Color.Transparent;
            Label23.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            Label23.ImeMode = ImeMode.NoControl;
            Label23.Location = new Point(385, 141);
            Label23.Name = "Label23";
            Label23.Size = new Size(71, 28);
            Label23.TabIndex = 53;
            Label23.Text = "شرح :[]";
            Label23.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblWageType
            // 
            lblWageType.AutoSize = true;
            lblWageType.BackColor = Color.Transparent;
            lblWageType.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            lblWageType.ImeMode = ImeMode.NoControl;
            lblWageType.Location = new Point(371, 295);
            lblWageType.Name = "lblWageType";
            lblWageType.Size = new Size(89, 28);
            lblWageType.TabIndex = 182;
            lblWageType.Text = "[عملیات:]";
            lblWageType.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblPeygiriTitle
            // 
            lblPeygiriTitle.AutoSize = true;
            lblPeygiriTitle.BackColor = Color.Transparent;
            lblPeygiriTitle.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            lblPeygiriTitle.ImeMode = ImeMode.NoControl;
            lblPeygiriTitle.Location = new Point(153, 329);
            lblPeygiriTitle.Name = "lblPeygiriTitle";
            lblPeygiriTitle.Size = new Size(100, 28);
            lblPeygiriTitle.TabIndex = 182;
            lblPeygiriTitle.Text = "[پی&گیری:]";
            lblPeygiriTitle.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Label12
            // 
            Label12.AutoSize = true;
            Label12.BackColor = Color.Transparent;
            Label12.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            Label12.ImeMode = ImeMode.NoControl;
            Label12.Location = new Point(378, 329);
            Label12.Name = "Label12";
            Label12.Size = new Size(78, 28);
            Label12.TabIndex = 183;
            Label12.Text = "[شماره:]";
            Label12.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblPayaneTitle
            // 
            lblPayaneTitle.AutoSize = true;
            lblPayaneTitle.BackColor = Color.Transparent;
            lblPayaneTitle.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            lblPayaneTitle.ImeMode = ImeMode.NoControl;
            lblPayaneTitle.Location = new Point(168, 361);
            lblPayaneTitle.Name = "lblPayaneTitle";
            lblPayaneTitle.Size = new Size(76, 28);
            lblPayaneTitle.TabIndex = 188;
            lblPayaneTitle.Text = "[&پایانه:]";
            lblPayaneTitle.TextAlign = ContentAlignment.MiddleRight;
            // 
            // lblMarjaTitle
            // 
            lblMarjaTitle.AutoSize = true;
            lblMarjaTitle.BackColor = Color.Transparent;
            lblMarjaTitle.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            lblMarjaTitle.ImeMode = ImeMode.NoControl;
            lblMarjaTitle.Location = new Point(381, 361);
            lblMarjaTitle.Name = "lblMarjaTitle";
            lblMarjaTitle.Size = new Size(75, 28);
            lblMarjaTitle.TabIndex = 181;
            lblMarjaTitle.Text = "[&مرجع:]";
            lblMarjaTitle.TextAlign = ContentAlignment.MiddleRight;
            // 
            // N_H
            // 
            N_H.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            N_H.Location = new Point(237, 10);
            N_H.Maximum = new decimal(new int[] {23, 0, 0, 0});
            N_H.Name = "N_H";
            N_H.Size = new Size(45, 35);
            N_H.TabIndex = 4;
            N_H.Value = new decimal(new int[] {23, 0, 0, 0});
            N_H.ValueChanged += TXTNaghdiDay_ValueChanged;
            N_H.Enter += TXTNaghdiDay_Enter;
            // 
            // TXTHavale_Peygiri
            // 
            TXTHavale_Peygiri.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            TXTHavale_Peygiri.ForeColor = Color.Red;
            TXTHavale_Peygiri.Location = new Point(14, 326);
            TXTHavale_Peygiri.MaxLength = 25;
            TXTHavale_Peygiri.Name = "TXTHavale_Peygiri";
            TXTHavale_Peygiri.Size = new Size(133, 35);
            TXTHavale_Peygiri.TabIndex = 10;
            // 
            // TXTHavale_Marja
            // 
            TXTHavale_Marja.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            TXTHavale_Marja.ForeColor = Color.Red;
            TXTHavale_Marja.Location = new Point(218, 358);
            TXTHavale_Marja.MaxLength = 25;
            TXTHavale_Marja.Name = "TXTHavale_Marja";
            TXTHavale_Marja.Size = new Size(133, 35);
            TXTHavale_Marja.TabIndex = 11;
            // 
            // TXTNaghdiDesc
            // 
            TXTNaghdiDesc.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            TXTNaghdiDesc.ForeColor = Color.Black;
            TXTNaghdiDesc.Location = new Point(14, 138);
            TXTNaghdiDesc.MaxLength = 200;
            TXTNaghdiDesc.Multiline = true;
            TXTNaghdiDesc.Name = "TXTNaghdiDesc";
            TXTNaghdiDesc.ScrollBars = ScrollBars.Vertical;
            TXTNaghdiDesc.Size = new Size(337, 123);
            TXTNaghdiDesc.TabIndex = 8;
            // 
            // LBLMojodi
            // 
            LBLMojodi.BackColor = Color.Transparent;
            LBLMojodi.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            LBLMojodi.ForeColor = Color.Blue;
            LBLMojodi.Location = new Point(14, 75);
            LBLMojodi.Name = "LBLMojodi";
            LBLMojodi.Size = new Size(134, 26);
            LBLMojodi.TabIndex = 50;
            LBLMojodi.Text = "------";
            LBLMojodi.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // TXTHavale_Number
            // 
            TXTHavale_Number.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            TXTHavale_Number.ForeColor = Color.Red;
            TXTHavale_Number.Location = new Point(218, 326);
            TXTHavale_Number.MaxLength = 25;
            TXTHavale_Number.Name = "TXTHavale_Number";
            TXTHavale_Number.Size = new Size(133, 35);
            TXTHavale_Number.TabIndex = 9;
            // 
            // lblDateTitle
            // 
            lblDateTitle.AutoSize = true;
            lblDateTitle.BackColor = Color.Transparent;
            lblDateTitle.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            lblDateTitle.ImeMode = ImeMode.NoControl;
            lblDateTitle.Location = new Point(382, 12);
            lblDateTitle.Name = "lblDateTitle";
            lblDateTitle.Size = new Size(74, 28);
            lblDateTitle.TabIndex = 51;
            lblDateTitle.Text = "[تاریخ:]";
            lblDateTitle.TextAlign = ContentAlignment.MiddleRight;
            // 
            // Label22
            // 
            Label22.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Label22.BackColor = Color.Transparent;
            Label22.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            Label22.Location = new Point(288, 10);
            Label22.Name = "Label22";
            Label22.Size = new Size(10, 29);
            Label22.TabIndex = 47;
            Label22.Text = ":";
            Label22.TextAlign = ContentAlignment.MiddleRight;
            // 
            // TXTNaghd_Price
            // 
            TXTNaghd_Price.AllowEmpty = false;
            TXTNaghd_Price.BackColor = Color.White;
            TXTNaghd_Price.BackColorTextBoxWhenFocus = Color.Yellow;
            TXTNaghd_Price.BackColorTextBoxWhenLostFocus = Color.White;
            TXTNaghd_Price.BackcolorTooltip = Color.Red;
            TXTNaghd_Price.CurrencyFormat = "N0";
            TXTNaghd_Price.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            TXTNaghd_Price.ForeColor = Color.Black;
            TXTNaghd_Price.ForeColorTooltip = Color.Black;
            TXTNaghd_Price.GetColoresFromSettingDLL = true;
            TXTNaghd_Price.HandleKeydown = false;
            TXTNaghd_Price.Location = new Point(190, 106);
            TXTNaghd_Price.MaxLength = 19;
            TXTNaghd_Price.Name = "TXTNaghd_Price";
            TXTNaghd_Price.RightToLeft = RightToLeft.Yes;
            TXTNaghd_Price.SendShiftTabAfterDown = true;
            TXTNaghd_Price.SendShiftTabAfterEnter = false;
            TXTNaghd_Price.SendTabAfterEnter = false;
            TXTNaghd_Price.SendTabAfterUP = true;
            TXTNaghd_Price.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ToolTip;
            TXTNaghd_Price.ShowToolTipText = true;
            TXTNaghd_Price.Size = new Size(160, 35);
            TXTNaghd_Price.TabIndex = 7;
            TXTNaghd_Price.Text = "0";
            TXTNaghd_Price.ToolTipFont = new Font("B Traffic", 15F, FontStyle.Bold, GraphicsUnit.Point, ((byte) (178)));
            TXTNaghd_Price.ToolTipPostFix = "";
            TXTNaghd_Price.TootTipDelay = 10000;
            TXTNaghd_Price.Value = new decimal(new int[] {0, 0, 0, 0});
            TXTNaghd_Price.TextChanged += TXTNaghd_Price_TextChanged;
            // 
            // TXTNaghdiDay
            // 
            TXTNaghdiDay.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            TXTNaghdiDay.Location = new Point(154, 10);
            TXTNaghdiDay.Maximum = new decimal(new int[] {31, 0, 0, 0});
            TXTNaghdiDay.Minimum = new decimal(new int[] {1, 0, 0, 0});
            TXTNaghdiDay.Name = "TXTNaghdiDay";
            TXTNaghdiDay.Size = new Size(47, 35);
            TXTNaghdiDay.TabIndex = 0;
            TXTNaghdiDay.UpDownAlign = LeftRightAlignment.Left;
            TXTNaghdiDay.Value = new decimal(new int[] {1, 0, 0, 0});
            TXTNaghdiDay.ValueChanged += TXTNaghdiDay_ValueChanged;
            TXTNaghdiDay.Enter += TXTNaghdiDay_Enter;
            // 
            // lblBankTitle
            // 
            lblBankTitle.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            lblBankTitle.AutoSize = true;
            lblBankTitle.BackColor = Color.Transparent;
            lblBankTitle.Cursor = Cursors.Hand;
            lblBankTitle.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            lblBankTitle.ImeMode = ImeMode.NoControl;
            lblBankTitle.Location = new Point(382, 79);
            lblBankTitle.Name = "lblBankTitle";
            lblBankTitle.Size = new Size(72, 28);
            lblBankTitle.TabIndex = 48;
            lblBankTitle.Text = "[بانک:]";
            lblBankTitle.TextAlign = ContentAlignment.MiddleRight;
            lblBankTitle.Click += lblBankTitle_Click;
            lblBankTitle.MouseEnter += lblBankTitle_MouseEnter;
            lblBankTitle.MouseLeave += lblBankTitle_MouseLeave;
            // 
            // N_M
            // 
            N_M.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            N_M.Location = new Point(306, 10);
            N_M.Maximum = new decimal(new int[] {59, 0, 0, 0});
            N_M.Name = "N_M";
            N_M.Size = new Size(45, 35);
            N_M.TabIndex = 3;
            N_M.Value = new decimal(new int[] {59, 0, 0, 0});
            N_M.ValueChanged += TXTNaghdiDay_ValueChanged;
            N_M.Enter += TXTNaghdiDay_Enter;
            // 
            // CMBBank
            // 
            CMBBank.Cursor = Cursors.Hand;
            CMBBank.DataSource = HavaleBindingSource;
            CMBBank.DisplayMember = "Name";
            CMBBank.DropDownStyle = ComboBoxStyle.DropDownList;
            CMBBank.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            CMBBank.FormattingEnabled = true;
            CMBBank.Location = new Point(190, 75);
            CMBBank.Name = "CMBBank";
            CMBBank.Size = new Size(160, 35);
            CMBBank.TabIndex = 5;
            CMBBank.ValueMember = "Guid";
            CMBBank.SelectedValueChanged += CMBBank_SelectedValueChanged;
            // 
            // HavaleBindingSource
            // 
            HavaleBindingSource.DataSource = typeof(BankBusiness);
            HavaleBindingSource.CurrentChanged += HavaleBindingSource_CurrentChanged;
            // 
            // TXTNaghdiMonth
            // 
            TXTNaghdiMonth.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            TXTNaghdiMonth.Location = new Point(105, 10);
            TXTNaghdiMonth.Maximum = new decimal(new int[] {12, 0, 0, 0});
            TXTNaghdiMonth.Minimum = new decimal(new int[] {1, 0, 0, 0});
            TXTNaghdiMonth.Name = "TXTNaghdiMonth";
            TXTNaghdiMonth.Size = new Size(43, 35);
            TXTNaghdiMonth.TabIndex = 1;
            TXTNaghdiMonth.UpDownAlign = LeftRightAlignment.Left;
            TXTNaghdiMonth.Value = new decimal(new int[] {1, 0, 0, 0});
            TXTNaghdiMonth.ValueChanged += TXTNaghdiDay_ValueChanged;
            TXTNaghdiMonth.Enter += TXTNaghdiDay_Enter;
            // 
            // LBLNaghd_Price
            // 
            LBLNaghd_Price.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            LBLNaghd_Price.BackColor = Color.Transparent;
            LBLNaghd_Price.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            LBLNaghd_Price.ForeColor = Color.Blue;
            LBLNaghd_Price.ImeMode = ImeMode.NoControl;
            LBLNaghd_Price.Location = new Point(7, 104);
            LBLNaghd_Price.Name = "LBLNaghd_Price";
            LBLNaghd_Price.Size = new Size(179, 29);
            LBLNaghd_Price.TabIndex = 46;
            LBLNaghd_Price.Text = "[مبلغ را وارد کنید]";
            LBLNaghd_Price.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // Label1
            // 
            Label1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            Label1.AutoSize = true;
            Label1.BackColor = Color.Transparent;
            Label1.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            Label1.ImeMode = ImeMode.NoControl;
            Label1.Location = new Point(385, 109);
            Label1.Name = "Label1";
            Label1.Size = new Size(70, 28);
            Label1.TabIndex = 45;
            Label1.Text = "[مبلغ :]";
            Label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // LBLNaghdiDate
            // 
            LBLNaghdiDate.BackColor = Color.Transparent;
            LBLNaghdiDate.Font = new Font("PeydaWeb Black", 9.749999F, FontStyle.Bold);
            LBLNaghdiDate.ForeColor = Color.Blue;
            LBLNaghdiDate.ImeMode = ImeMode.NoControl;
            LBLNaghdiDate.Location = new Point(3, 39);
            LBLNaghdiDate.Name = "LBLNaghdiDate";
            LBLNaghdiDate.Size = new Size(347, 29);
            LBLNaghdiDate.TabIndex = 52;
            LBLNaghdiDate.Text = "[تاریخ را وارد کنید]";
            LBLNaghdiDate.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // frmHavale
            // 
            AutoScaleDimensions = new SizeF(12F, 30F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(448, 478);
            Controls.Add(BTNClose);
            Controls.Add(BTNInsert);
            Controls.Add(panelEx3);
            Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte) (178)));
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Margin = new Padding(4, 5, 4, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmHavale";
            StartPosition = FormStartPosition.CenterScreen;
            FormClosed += frmHavale_FormClosed;
            Load += frmHavale_Load;
            KeyDown += frmHavale_KeyDown;
            panelEx3.ResumeLayout(false);
            panelEx3.PerformLayout();
            ((ISupportInitialize) WageTypeBindingSource).EndInit();
            ((ISupportInitialize) picHelp).EndInit();
            ((ISupportInitialize) picBankHavale).EndInit();
            ((ISupportInitialize) picKarmozd).EndInit();
            ((ISupportInitialize) TXTNaghdiYear).EndInit();
            ((ISupportInitialize) N_H).EndInit();
            ((ISupportInitialize) TXTNaghdiDay).EndInit();
            ((ISupportInitialize) N_M).EndInit();
            ((ISupportInitialize) HavaleBindingSource).EndInit();
            ((ISupportInitialize) TXTNaghdiMonth).EndInit();
            ResumeLayout(false);
        }
    }
}
