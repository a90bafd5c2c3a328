/*
 * Edits one cash line of a receipt or payment document and, on confirmation, writes the entered
 * values into that line and adds it to its master. The constructor stores the line, the master and
 * a positive price, then runs LoadDataAsync on a pool thread behind a Waiter. LoadDataAsync loads
 * the active cash-box accounts and posts the control setup to the UI thread. The five date and
 * time spinners share handlers that rebuild NaghdiDate and its label. BTNInsert_OnClick validates
 * the input, fills the line's concrete type by Master.Type, remembers the cash box, and only then
 * adds the line and closes.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Interfaces;
using FormCustom;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Khazane
{
    /// <summary>
    /// Dialog that fills one cash line (Naghd) of the receipt or payment document in Master. It
    /// adds the line to Master only when the user confirms and every check passes.
    /// </summary>
    public class frmNaghd : AccountingBaseForm
    {
        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.NumericUpDown N_H;
        internal System.Windows.Forms.Label Label22;
        internal System.Windows.Forms.NumericUpDown N_M;
        internal System.Windows.Forms.Label Label23;
        internal System.Windows.Forms.TextBox TXTNaghdiDesc;
        internal System.Windows.Forms.Label LBLNaghdiDate;
        internal System.Windows.Forms.NumericUpDown TXTNaghdiYear;
        internal System.Windows.Forms.NumericUpDown TXTNaghdiMonth;
        internal System.Windows.Forms.NumericUpDown TXTNaghdiDay;
        internal System.Windows.Forms.Label lblDateTitle;
        internal System.Windows.Forms.Label LBLMojodi;
        internal FormCustom.CurrencyTextBox.TextBoxFa TXTNaghd_Price;
        internal System.Windows.Forms.Label Label9;
        internal FormCustom.ExtendedControls.CustomeComboBox CMBSandogh;
        internal System.Windows.Forms.Label LBLNaghd_Price;
        internal System.Windows.Forms.Label Label1;
        private DevComponents.DotNetBar.PanelEx panelEx3;
        internal System.Windows.Forms.BindingSource SandoghBindingSource;
        private FormCustom.UC.UcButtons BTNClose;
        private FormCustom.UC.UcButtons BTNInsert;

        /// <summary>
        /// The line being edited, passed in by the caller and changed in place by
        /// BTNInsert_OnClick. Its runtime type must be ReceptionNaghdBusiness for receipts and
        /// PardakhtNaghdBusiness for payments.
        /// </summary>
        public BaseKhazaneDetail Naghd { get; private set; }
        /// <summary>
        /// Master.Type chooses the branch in loading, saving and NaghdKey. The finished line
        /// reaches the master through AddToDetList.
        /// </summary>
        public IBaseKhazane Master { get; private set; }
        /// <summary>
        /// Persian-calendar text in year/month/day hour:minute form. LoadDataAsync and the spinner
        /// handler write it, and SetDateUi and BTNInsert_OnClick read it.
        /// </summary>
        public string NaghdiDate { get; private set; }
        /// <summary>
        /// Copied from the line in the constructor. Guid.Empty marks a line that has never been
        /// saved and gets a new Guid on confirm.
        /// </summary>
        public Guid Guid { get; private set; }

        public string NaghdKey
        {
            get
            {
                // Separate keys let receipts and payments each remember their own last-chosen cash
                // box.
                return Master.Type == EnKhazaneMaster.Reception ? "ReceptionNaghd" : "PardakhtNaghd";
            }
        }

        /// <summary>
        /// Holds the absolute value of the constructor's price. LoadDataAsync writes it into the
        /// amount box after the line's own price has been written there.
        /// </summary>
        public decimal? Price { get; private set; }
        /// <summary>
        /// The cash-box query (HesabType.Sandogh, Status true) runs before the wait for the window
        /// handle. No control is touched until the BeginInvoke below.
        /// </summary>
        private async Task LoadDataAsync()
        {
            try
            {
                // Caps the wait for the window handle at 60000 ms. After one minute the load is
                // dropped silently.
                var cts = new System.Threading.CancellationTokenSource(60000);
                var token = cts.Token;
                var sandoghList = await TafsilBusiness.GetAllAsync(ContextGuid, system, new TafsilFilter()
                {
                    HesabType = HesabType.Sandogh,
                    Status = true
                });

                // BeginInvoke needs a window handle, so poll every 100 ms until one exists. Stop
                // if the form is disposed first.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                }
                // Repeats the check for the case where the handle already existed and the loop
                // body never ran.
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // Marshals all control updates back to the UI thread.
                BeginInvoke(new Func<Task>(async () =>
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;
                    try
                    {
                        // The title is the master type's display name followed by the word for
                        // cash, passed through translation.
                        Text = Utilities.GetTranslate(Master.Type.GetDisplay() + " نقدی");
                        // A null list leaves the binding source with no data, so Count stays 0 and
                        // the first-item fallback below selects nothing.
                        SandoghBindingSource.DataSource = sandoghList?.ToSortableBindingList();

                        // Receipt and payment lines are different types. Naghd must match
                        // Master.Type or the cast throws, which is only logged.
                        if (Master.Type == EnKhazaneMaster.Reception)
                        {
                            var naghdi = (ReceptionNaghdBusiness)Naghd;
                            // The stored Gregorian DateM is converted to a Persian-calendar date
                            // whose parts fill the spinners. Each assignment fires
                            // TXTNaghdiDay_ValueChanged. A year outside the spinner range 1370 to
                            // 1500 throws, and the inner catch logs it, leaving the later fields
                            // unset.
                            var shamsi = Calendar.MiladiToShamsi(naghdi.DateM);
                            // An empty TafsilGuid means the line has no cash box yet, so the combo
                            // keeps whatever it shows.
                            if (naghdi.TafsilGuid != Guid.Empty)
                                CMBSandogh.SelectedValue = naghdi.TafsilGuid;
                            TXTNaghd_Price.Text = naghdi.Price.ToString("N0");
                            TXTNaghdiDay.Value = shamsi.GetDayOfDateSh();
                            TXTNaghdiMonth.Value = shamsi.GetMonthOfDate();
                            TXTNaghdiYear.Value = shamsi.GetYearOfDateSh();
                            // A time of exactly 00:00 is taken as "no time entered", so the
                            // current clock time is offered instead.
                            if (naghdi.DateM.Hour == 0 & naghdi.DateM.Minute == 0)
                            {
                                N_H.Value = DateTime.Now.Hour;
                                N_M.Value = DateTime.Now.Minute;
                            }
                            else
                            {
                                N_H.Value = naghdi.DateM.Hour;
                                N_M.Value = naghdi.DateM.Minute;
                            }

                            TXTNaghdiDesc.Text = naghdi.Description;
                            // Selects the day text so that typing into it replaces the value.
                            TXTNaghdiDay.Select(0, TXTNaghdiDay.Text.Length);
                            NaghdiDate = $"{(int)TXTNaghdiYear.Value}/{(int)TXTNaghdiMonth.Value}/{(int)TXTNaghdiDay.Value} {(int)N_H.Value}:{(int)N_M.Value}";
                            TXTNaghd_Price.Text = Price.ToString() ?? "0";
                        }
                        else
                        {
                            // Payment lines keep their text in RowDesc, while receipt lines use
                            // Description.
                            var naghdi = (PardakhtNaghdBusiness)Naghd;
                            if (naghdi.TafsilGuid != Guid.Empty)
                                CMBSandogh.SelectedValue = naghdi.TafsilGuid;
                            TXTNaghd_Price.Text = naghdi.Price.ToString("N0");
                            TXTNaghdiDesc.Text = naghdi.RowDesc;
                            var shamsi = Calendar.MiladiToShamsi(naghdi.DateM);
                            TXTNaghdiDay.Value = shamsi.GetDayOfDateSh();
                            TXTNaghdiMonth.Value = shamsi.GetMonthOfDate();
                            TXTNaghdiYear.Value = shamsi.GetYearOfDateSh();

                            // Unlike the receipt branch, this tests the master's time, not the
                            // line's, to decide whether to use the clock.
                            if (Master.DateM.Hour == 0 & Master.DateM.Minute == 0)
                            {
                                N_H.Value = DateTime.Now.Hour;
                                N_M.Value = DateTime.Now.Minute;
                            }
                            else
                            {
                                N_H.Value = naghdi.DateM.Hour;
                                N_M.Value = naghdi.DateM.Minute;
                            }

                            TXTNaghdiDay.Select(0, TXTNaghdiDay.Text.Length);
                            NaghdiDate = $"{(int)TXTNaghdiYear.Value}/{(int)TXTNaghdiMonth.Value}/{(int)TXTNaghdiDay.Value} {(int)N_H.Value}:{(int)N_M.Value}";
                        }

                        // NaghdiDate was just rebuilt as a Persian-calendar string from the
                        // spinners, so the label shows the stored date. Setting the spinners may
                        // already have rebuilt it from their values.
                        SetDateUi();
                        TXTNaghd_Price.Text = Price.ToString() ?? "0";

                        // For a new document, reselects the cash box saved under NaghdKey.
                        // This overrides the line's own cash box.
                        if (Master.ChangeStatus == EntityChangeSt.New)
                            await CMBSandogh.SetSelectedValueAsync(ContextGuid, NaghdKey);

                        // Falls back to the first cash box only when nothing else selected one.
                        if (SandoghBindingSource.Count > 0 && CMBSandogh.SelectedValue == null)
                            CMBSandogh.SelectedIndex = 0;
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
        /// Turns NaghdiDate into the label text by passing it through ShamsiToMiladi and then
        /// MiladitoShamsiFarsi. The colour is set first, so if the conversion throws, the label is
        /// blue but keeps its previous text and the error is logged.
        /// </summary>
        private void SetDateUi()
        {
            try
            {
                // Nothing to show until a date string exists.
                if (string.IsNullOrEmpty(NaghdiDate)) return;

                LBLNaghdiDate.ForeColor = Color.Blue;
                LBLNaghdiDate.Text = Calendar.ShamsiToMiladi(NaghdiDate).MiladitoShamsiFarsi();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task ShowSandoughAccountAsync()
        {
            try
            {
                // The unboxing throws if the selected value is not a Guid; the catch below logs it
                // and the balance label keeps its old text.
                Guid guid = (Guid)CMBSandogh.SelectedValue;
                _ = await SandoghBusiness.GetAsync(ContextGuid, guid);
                // Sums the account of this cash box under the CLSMoein7 code. The result is then
                // negated for display.
                var accVal = await AccountBusiness.GetAccountSumAsync(
                    ContextGuid,
                    ParentDefaults.MoeinCoding.CLSMoein7,
                    guid,
                    true);
                // The account sum is negated to give the cash box balance. A sum of -5,000,000
                // shows 5,000,000 in blue, and a positive sum shows in red.
                var mojodi = -accVal;
                LBLMojodi.Text = mojodi.ToString("N0") + " ریال";
                LBLMojodi.ForeColor = mojodi < 0 ? Color.Red : Color.Blue;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// If _obj is null, reading its Guid throws. That is logged, and the form is still created,
        /// with only the fields set before the failure.
        /// </summary>
        public frmNaghd(string contextGuid, BaseKhazaneDetail _obj, IBaseKhazane _master, decimal? price) : base(contextGuid)
        {
            try
            {
                InitializeComponent();
                Naghd = _obj;
                Master = _master;
                Guid = _obj.Guid;
                // A null price throws here and is only logged. Negative amounts are made positive,
                // so -250000 is shown as 250000.
                Price = Math.Abs(price.Value);

                // LoadDataAsync runs on a pool thread through Task.Run, so it must not touch
                // controls directly.
                _ = new Waiter(Utilities.GetTranslate("درحال بارگذاری اطلاعات ..."), this, Task.Run(LoadDataAsync), false);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Attached to all five date and time spinners, so the label is redrawn whenever focus
        /// leaves any of them.
        /// </summary>
        private void TXTNaghdiDay_Leave(object sender, EventArgs e)
        {
            SetDateUi();
        }

        private void TXTNaghd_Price_TextChanged(object sender, EventArgs e)
        {
            // Recomputed on every text change, using the box's numeric Value and not its text,
            // with ریال appended.
            LBLNaghd_Price.Text = Utilities.AdadToHoroof(TXTNaghd_Price.Value) + " ریال ";
        }

        /// <summary>
        /// Fires when the binding source's current item changes, which is how a new combo selection
        /// reaches the balance lookup.
        /// </summary>
        private async void SandoghBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                // Skips the lookup when no cash box is selected or the balance label is disabled.
                if (CMBSandogh.SelectedValue == null || LBLMojodi.Enabled == false)
                {
                    return;
                }

                await ShowSandoughAccountAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Decides the balance label's visibility once per load from the current cashier's user
        /// rights. If any step throws, the label keeps its designer default of visible.
        /// </summary>
        private async void frmNaghd_Load(object sender, EventArgs e)
        {
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                var user = await cashier.GetUserAsync();
                // The balance label is shown only to users with the see-balance permission for
                // cash boxes.
                LBLMojodi.Visible = user.UserAccess.Sandogh.Sandogh_SeeMojodi;

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void TXTNaghdiDay_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Builds an unpadded Persian-calendar string from the spinners, e.g. year 1402,
                // month 5, day 3 at 9:07 gives "1402/5/3 9:7". Every date and time spinner shares
                // this handler.
                NaghdiDate = $"{(int)TXTNaghdiYear.Value}/{(int)TXTNaghdiMonth.Value}/{(int)TXTNaghdiDay.Value} {(int)N_H.Value}:{(int)N_M.Value}";
                SetDateUi();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void frmNaghd_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // A new key manager is made for every key press, and its PressAsync runs before
                // the Enter, F5 and Escape checks below.
                var km = new Setting.Key.Key.KeyManagment(ContextGuid, this, 0);
                await km.PressAsync(e);
                // Enter in the description confirms the dialog unless Ctrl is held. Elsewhere
                // Enter moves to the next field.
                if (e.KeyCode == Keys.Enter)
                {
                    if (TXTNaghdiDesc.Focused)
                    {
                        if (e.Control == false)
                            BTNInsert.PerformClick();
                    }
                    else
                    {
                        SendKeys.Send("{Tab}");
                    }
                }

                // F5 confirms from any field, just like pressing the confirm button.
                if (e.KeyCode == Keys.F5)
                    BTNInsert.PerformClick();

                if (e.KeyCode == Keys.Escape)
                {
                    DialogResult = DialogResult.Cancel;
                    Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void BTNInsert_OnClick(object sender, EventArgs e)
        {
            // Collects every validation error, so the finally block can choose between showing
            // them and adding the line.
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // A new line gets a fresh Guid here. An existing line keeps the one from the
                // constructor.
                if (Guid == Guid.Empty)
                    Guid = Guid.NewGuid();

                // The amount must be greater than zero.
                if (TXTNaghd_Price.Value <= 0)
                {
                    TXTNaghd_Price.Focus();
                    res.AddError(EnSystem.Accounting, Utilities.GetTranslate("مبلغ وارد نشده"));
                }

                // Both checks run before returning, so a zero amount and no cash box together give
                // two messages at once.
                if (CMBSandogh.SelectedValue == null || (Guid)CMBSandogh.SelectedValue == Guid.Empty)
                {
                    res.AddError(EnSystem.Accounting, Utilities.GetTranslate("صندوق انتخاب نشده است"));
                }

                // A return here still runs the finally block, which shows the collected errors and
                // keeps the dialog open.
                if (res.HasError)
                    return;

                // The cash box is looked up again so a stale list entry is reported instead of
                // saved.
                var sandogh = TafsilBusiness.Get(ContextGuid, (Guid)CMBSandogh.SelectedValue);

                if (sandogh == null)
                {
                    res.AddError(EnSystem.Accounting, Utilities.GetTranslate("صندوق انتخاب شده معتبر نمی باشد"));
                }

                if (res.HasError)
                    return;

                // The group supplies the MoeinPardakhtGuid used below. The amount saved is parsed
                // again from the box's text with ParseToDecimal and stored through SetPrice.
                var g = await sandogh.GetTafsilGroupAsync();
                // Converts the Persian-calendar string to Gregorian. Only its date part is used;
                // hour and minute come from the spinners and seconds are always 0.
                var dt = NaghdiDate.ShamsiToMiladi();

                // Receipt and payment lines name their description field differently (RowDesc or
                // Description). Both take MoeinGuid from the group's MoeinPardakhtGuid.
                if (Master.Type == EnKhazaneMaster.Payment)
                {
                    ((PardakhtNaghdBusiness)Naghd).Guid = Guid;
                    ((PardakhtNaghdBusiness)Naghd).Modified = DateTime.Now;
                    ((PardakhtNaghdBusiness)Naghd).Status = true;
                    ((PardakhtNaghdBusiness)Naghd).RowDesc = TXTNaghdiDesc.Text?.FixString()?.Trim() ?? "";
                    ((PardakhtNaghdBusiness)Naghd).SetPrice(system, Utilities.ParseToDecimal(TXTNaghd_Price.Text, 0, 0));
                    ((PardakhtNaghdBusiness)Naghd).TafsilGuid = (Guid)CMBSandogh.SelectedValue;
                    ((PardakhtNaghdBusiness)Naghd).MoeinGuid = g.MoeinPardakhtGuid;
                    ((PardakhtNaghdBusiness)Naghd).MasterGuid = Master.Guid;
                    ((PardakhtNaghdBusiness)Naghd).DateM = new DateTime(dt.Year, dt.Month, dt.Day, (int)N_H.Value, (int)N_M.Value, 0);
                }
                else
                {
                    ((ReceptionNaghdBusiness)Naghd).Guid = Guid;
                    ((ReceptionNaghdBusiness)Naghd).Modified = DateTime.Now;
                    ((ReceptionNaghdBusiness)Naghd).Status = true;
                    ((ReceptionNaghdBusiness)Naghd).Description = TXTNaghdiDesc.Text?.FixString()?.Trim() ?? "";
                    ((ReceptionNaghdBusiness)Naghd).SetPrice(system, Utilities.ParseToDecimal(TXTNaghd_Price.Text, 0, 0));
                    ((ReceptionNaghdBusiness)Naghd).TafsilGuid = (Guid)CMBSandogh.SelectedValue;
                    ((ReceptionNaghdBusiness)Naghd).MoeinGuid = g.MoeinPardakhtGuid;
                    ((ReceptionNaghdBusiness)Naghd).MasterGuid = Master.Guid;
                    ((ReceptionNaghdBusiness)Naghd).DateM = new DateTime(dt.Year, dt.Month, dt.Day, (int)N_H.Value, (int)N_M.Value, 0);
                }

                // Remembers this cash box under NaghdKey so the next dialog of the same kind can
                // reselect it.
                res.AddReturnedValue(await CMBSandogh.SaveSelecetdValueAsync(
                        ContextGuid,
                        NaghdKey, new FormCustom.ExtendedControls.CustomeComoBoxModel(EnDataType.TafsliGuid)));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // Any exception becomes an error in res, so the finally block shows it instead of
                // adding the line.
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (res.HasError)
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                else
                {
                    // The line reaches the parent document only on success, and only after all
                    // fields above are set.
                    Master.AddToDetList(Naghd, system);

                    // OK tells a modal caller that the line was added, whereas Escape and the
                    // close button set Cancel.
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }
        }

        private void BTNClose_OnClick(object sender, EventArgs e)
        {
            try
            {
                // Cancel leaves Naghd and Master untouched, since only a successful confirm writes
                // to them.
                DialogResult = DialogResult.Cancel;
                Close();
                // Dispose follows Close so the dialog is released even when it was shown modally.
                Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private void TXTNaghdiDay_Enter(object sender, EventArgs e)
        {
            // Selecting all text lets a typed number replace the value instead of appending to it.
            try
            {
                (sender as NumericUpDown)?.Select(0, (sender as NumericUpDown).Text.Length);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Components created on the designer's container, such as the binding source, are
            // released with the form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout and sets the spinner bounds: hour 0 to 23, minute 0 to 59, year 1370
        /// to 1500, month 1 to 12, and day 1 to 31 whatever the month. All five spinners share the
        /// same ValueChanged, Enter and Leave handlers. KeyPreview lets frmNaghd_KeyDown see keys
        /// before the focused control does.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.N_H = new System.Windows.Forms.NumericUpDown();
            this.Label22 = new System.Windows.Forms.Label();
            this.N_M = new System.Windows.Forms.NumericUpDown();
            this.Label23 = new System.Windows.Forms.Label();
            this.TXTNaghdiDesc = new System.Windows.Forms.TextBox();
            this.LBLNaghdiDate = new System.Windows.Forms.Label();
            this.TXTNaghdiYear = new System.Windows.Forms.NumericUpDown();
            this.TXTNaghdiMonth = new System.Windows.Forms.NumericUpDown();
            this.TXTNaghdiDay = new System.Windows.Forms.NumericUpDown();
            this.lblDateTitle = new System.Windows.Forms.Label();
            this.LBLMojodi = new System.Windows.Forms.Label();
            this.TXTNaghd_Price = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.Label9 = new System.Windows.Forms.Label();
            this.CMBSandogh = new FormCustom.ExtendedControls.CustomeComboBox();
            this.SandoghBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.LBLNaghd_Price = new System.Windows.Forms.Label();
            this.Label1 = new System.Windows.Forms.Label();
            this.panelEx3 = new DevComponents.DotNetBar.PanelEx();
            this.BTNClose = new FormCustom.UC.UcButtons();
            this.BTNInsert = new FormCustom.UC.UcButtons();
            ((System.ComponentModel.ISupportInitialize)(this.N_H)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.N_M)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXTNaghdiYear)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXTNaghdiMonth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXTNaghdiDay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SandoghBindingSource)).BeginInit();
            this.panelEx3.SuspendLayout();
            this.SuspendLayout();
            // 
            // N_H
            // 
            this.N_H.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.N_H.Location = new System.Drawing.Point(235, 10);
            this.N_H.Maximum = new decimal(new int[] { 23, 0, 0, 0 });
            this.N_H.Name = "N_H";
            this.N_H.Size = new System.Drawing.Size(45, 26);
            this.N_H.TabIndex = 7;
            this.N_H.Value = new decimal(new int[] { 23, 0, 0, 0 });
            this.N_H.ValueChanged += new System.EventHandler(this.TXTNaghdiDay_ValueChanged);
            this.N_H.Enter += new System.EventHandler(this.TXTNaghdiDay_Enter);
            this.N_H.Leave += new System.EventHandler(this.TXTNaghdiDay_Leave);
            // 
            // Label22
            // 
            this.Label22.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label22.BackColor = System.Drawing.Color.Transparent;
            this.Label22.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.Label22.Location = new System.Drawing.Point(286, 10);
            this.Label22.Name = "Label22";
            this.Label22.Size = new System.Drawing.Size(10, 29);
            this.Label22.TabIndex = 47;
            this.Label22.Text = ":";
            this.Label22.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // N_M
            // 
            this.N_M.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.N_M.Location = new System.Drawing.Point(304, 10);
            this.N_M.Maximum = new decimal(new int[] { 59, 0, 0, 0 });
            this.N_M.Name = "N_M";
            this.N_M.Size = new System.Drawing.Size(45, 26);
            this.N_M.TabIndex = 6;
            this.N_M.Value = new decimal(new int[] { 59, 0, 0, 0 });
            this.N_M.ValueChanged += new System.EventHandler(this.TXTNaghdiDay_ValueChanged);
            this.N_M.Enter += new System.EventHandler(this.TXTNaghdiDay_Enter);
            this.N_M.Leave += new System.EventHandler(this.TXTNaghdiDay_Leave);
            // 
            // Label23
            // 
            this.Label23.AutoSize = true;
            this.Label23.BackColor = System.Drawing.Color.Transparent;
            this.Label23.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.Label23.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Label23.Location = new System.Drawing.Point(383, 140);
            this.Label23.Name = "Label23";
            this.Label23.Size = new System.Drawing.Size(37, 18);
            this.Label23.TabIndex = 53;
            this.Label23.Text = "[شرح] :";
            this.Label23.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // TXTNaghdiDesc
            // 
            this.TXTNaghdiDesc.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.TXTNaghdiDesc.ForeColor = System.Drawing.Color.Black;
            this.TXTNaghdiDesc.Location = new System.Drawing.Point(12, 137);
            this.TXTNaghdiDesc.MaxLength = 200;
            this.TXTNaghdiDesc.Multiline = true;
            this.TXTNaghdiDesc.Name = "TXTNaghdiDesc";
            this.TXTNaghdiDesc.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.TXTNaghdiDesc.Size = new System.Drawing.Size(337, 143);
            this.TXTNaghdiDesc.TabIndex = 2;
            // 
            // LBLNaghdiDate
            // 
            this.LBLNaghdiDate.BackColor = System.Drawing.Color.Transparent;
            this.LBLNaghdiDate.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.LBLNaghdiDate.ForeColor = System.Drawing.Color.Blue;
            this.LBLNaghdiDate.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.LBLNaghdiDate.Location = new System.Drawing.Point(3, 40);
            this.LBLNaghdiDate.Name = "LBLNaghdiDate";
            this.LBLNaghdiDate.Size = new System.Drawing.Size(346, 29);
            this.LBLNaghdiDate.TabIndex = 52;
            this.LBLNaghdiDate.Text = "[تاریخ را وارد کنید]";
            this.LBLNaghdiDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TXTNaghdiYear
            // 
            this.TXTNaghdiYear.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.TXTNaghdiYear.Location = new System.Drawing.Point(39, 10);
            this.TXTNaghdiYear.Maximum = new decimal(new int[] { 1500, 0, 0, 0 });
            this.TXTNaghdiYear.Minimum = new decimal(new int[] { 1370, 0, 0, 0 });
            this.TXTNaghdiYear.Name = "TXTNaghdiYear";
            this.TXTNaghdiYear.Size = new System.Drawing.Size(58, 26);
            this.TXTNaghdiYear.TabIndex = 5;
            this.TXTNaghdiYear.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.TXTNaghdiYear.Value = new decimal(new int[] { 1387, 0, 0, 0 });
            this.TXTNaghdiYear.ValueChanged += new System.EventHandler(this.TXTNaghdiDay_ValueChanged);
            this.TXTNaghdiYear.Enter += new System.EventHandler(this.TXTNaghdiDay_Enter);
            this.TXTNaghdiYear.Leave += new System.EventHandler(this.TXTNaghdiDay_Leave);
            // 
            // TXTNaghdiMonth
            // 
            this.TXTNaghdiMonth.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.TXTNaghdiMonth.Location = new System.Drawing.Point(103, 10);
            this.TXTNaghdiMonth.Maximum = new decimal(new int[] { 12, 0, 0, 0 });
            this.TXTNaghdiMonth.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.TXTNaghdiMonth.Name = "TXTNaghdiMonth";
            this.TXTNaghdiMonth.Size = new System.Drawing.Size(43, 26);
            this.TXTNaghdiMonth.TabIndex = 4;
            this.TXTNaghdiMonth.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.TXTNaghdiMonth.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.TXTNaghdiMonth.ValueChanged += new System.EventHandler(this.TXTNaghdiDay_ValueChanged);
            this.TXTNaghdiMonth.Enter += new System.EventHandler(this.TXTNaghdiDay_Enter);
            this.TXTNaghdiMonth.Leave += new System.EventHandler(this.TXTNaghdiDay_Leave);
            // 
            // TXTNaghdiDay
            // 
            this.TXTNaghdiDay.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.TXTNaghdiDay.Location = new System.Drawing.Point(152, 10);
            this.TXTNaghdiDay.Maximum = new decimal(new int[] { 31, 0, 0, 0 });
            this.TXTNaghdiDay.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.TXTNaghdiDay.Name = "TXTNaghdiDay";
            this.TXTNaghdiDay.Size = new System.Drawing.Size(47, 26);
            this.TXTNaghdiDay.TabIndex = 3;
            this.TXTNaghdiDay.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.TXTNaghdiDay.Value = new decimal(new int[] { 1, 0, 0, 0 });
            this.TXTNaghdiDay.ValueChanged += new System.EventHandler(this.TXTNaghdiDay_ValueChanged);
            this.TXTNaghdiDay.Enter += new System.EventHandler(this.TXTNaghdiDay_Enter);
            this.TXTNaghdiDay.Leave += new System.EventHandler(this.TXTNaghdiDay_Leave);
            // 
            // lblDateTitle
            // 
            this.lblDateTitle.AutoSize = true;
            this.lblDateTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblDateTitle.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.lblDateTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblDateTitle.Location = new System.Drawing.Point(355, 12);
            this.lblDateTitle.Name = "lblDateTitle";
            this.lblDateTitle.Size = new System.Drawing.Size(65, 18);
            this.lblDateTitle.TabIndex = 51;
            this.lblDateTitle.Text = "[تاریخ واریز] :";
            this.lblDateTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // LBLMojodi
            // 
            this.LBLMojodi.BackColor = System.Drawing.Color.Transparent;
            this.LBLMojodi.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.LBLMojodi.ForeColor = System.Drawing.Color.Blue;
            this.LBLMojodi.Location = new System.Drawing.Point(13, 104);
            this.LBLMojodi.Name = "LBLMojodi";
            this.LBLMojodi.Size = new System.Drawing.Size(171, 26);
            this.LBLMojodi.TabIndex = 50;
            this.LBLMojodi.Text = "------";
            this.LBLMojodi.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TXTNaghd_Price
            // 
            this.TXTNaghd_Price.AllowEmpty = false;
            this.TXTNaghd_Price.BackColor = System.Drawing.Color.White;
            this.TXTNaghd_Price.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TXTNaghd_Price.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TXTNaghd_Price.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTNaghd_Price.CurrencyFormat = "N0";
            this.TXTNaghd_Price.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.TXTNaghd_Price.ForeColor = System.Drawing.Color.Black;
            this.TXTNaghd_Price.ForeColorTooltip = System.Drawing.Color.Black;
            this.TXTNaghd_Price.GetColoresFromSettingDLL = true;
            this.TXTNaghd_Price.HandleKeydown = false;
            this.TXTNaghd_Price.Location = new System.Drawing.Point(189, 72);
            this.TXTNaghd_Price.MaxLength = 19;
            this.TXTNaghd_Price.Name = "TXTNaghd_Price";
            this.TXTNaghd_Price.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.TXTNaghd_Price.SendShiftTabAfterDown = true;
            this.TXTNaghd_Price.SendShiftTabAfterEnter = false;
            this.TXTNaghd_Price.SendTabAfterEnter = false;
            this.TXTNaghd_Price.SendTabAfterUP = true;
            this.TXTNaghd_Price.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.ToolTip;
            this.TXTNaghd_Price.ShowToolTipText = true;
            this.TXTNaghd_Price.Size = new System.Drawing.Size(160, 26);
            this.TXTNaghd_Price.TabIndex = 0;
            this.TXTNaghd_Price.Text = "0";
            this.TXTNaghd_Price.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTNaghd_Price.ToolTipPostFix = "";
            this.TXTNaghd_Price.TootTipDelay = 10000;
            this.TXTNaghd_Price.Value = new decimal(new int[] { 0, 0, 0, 0 });
            this.TXTNaghd_Price.TextChanged += new System.EventHandler(this.TXTNaghd_Price_TextChanged);
            // 
            // Label9
            // 
            this.Label9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label9.AutoSize = true;
            this.Label9.BackColor = System.Drawing.Color.Transparent;
            this.Label9.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.Label9.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Label9.Location = new System.Drawing.Point(369, 107);
            this.Label9.Name = "Label9";
            this.Label9.Size = new System.Drawing.Size(51, 18);
            this.Label9.TabIndex = 48;
            this.Label9.Text = "[صندوق] :";
            this.Label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // CMBSandogh
            // 
            this.CMBSandogh.Cursor = System.Windows.Forms.Cursors.Hand;
            this.CMBSandogh.DataSource = this.SandoghBindingSource;
            this.CMBSandogh.DisplayMember = "Name";
            this.CMBSandogh.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CMBSandogh.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.CMBSandogh.FormattingEnabled = true;
            this.CMBSandogh.Location = new System.Drawing.Point(189, 104);
            this.CMBSandogh.Name = "CMBSandogh";
            this.CMBSandogh.Size = new System.Drawing.Size(160, 26);
            this.CMBSandogh.TabIndex = 1;
            this.CMBSandogh.ValueMember = "Guid";
            // 
            // SandoghBindingSource
            // 
            this.SandoghBindingSource.DataSource = typeof(EntityCache.Business.Accounting.SandoghBusiness);
            this.SandoghBindingSource.CurrentChanged += new System.EventHandler(this.SandoghBindingSource_CurrentChanged);
            // 
            // LBLNaghd_Price
            // 
            this.LBLNaghd_Price.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.LBLNaghd_Price.BackColor = System.Drawing.Color.Transparent;
            this.LBLNaghd_Price.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.LBLNaghd_Price.ForeColor = System.Drawing.Color.Blue;
            this.LBLNaghd_Price.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.LBLNaghd_Price.Location = new System.Drawing.Point(4, 69);
            this.LBLNaghd_Price.Name = "LBLNaghd_Price";
            this.LBLNaghd_Price.Size = new System.Drawing.Size(180, 29);
            this.LBLNaghd_Price.TabIndex = 46;
            this.LBLNaghd_Price.Text = "[مبلغ را وارد کنید]";
            this.LBLNaghd_Price.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Label1
            // 
            this.Label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label1.AutoSize = true;
            this.Label1.BackColor = System.Drawing.Color.Transparent;
            this.Label1.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.Label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Label1.Location = new System.Drawing.Point(384, 75);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(36, 18);
            this.Label1.TabIndex = 45;
            this.Label1.Text = "[مبلغ] :";
            this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panelEx3
            // 
            this.panelEx3.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx3.Controls.Add(this.TXTNaghdiYear);
            this.panelEx3.Controls.Add(this.Label23);
            this.panelEx3.Controls.Add(this.N_H);
            this.panelEx3.Controls.Add(this.TXTNaghdiDesc);
            this.panelEx3.Controls.Add(this.LBLMojodi);
            this.panelEx3.Controls.Add(this.lblDateTitle);
            this.panelEx3.Controls.Add(this.Label22);
            this.panelEx3.Controls.Add(this.TXTNaghd_Price);
            this.panelEx3.Controls.Add(this.TXTNaghdiDay);
            this.panelEx3.Controls.Add(this.Label9);
            this.panelEx3.Controls.Add(this.N_M);
            this.panelEx3.Controls.Add(this.CMBSandogh);
            this.panelEx3.Controls.Add(this.TXTNaghdiMonth);
            this.panelEx3.Controls.Add(this.LBLNaghd_Price);
            this.panelEx3.Controls.Add(this.Label1);
            this.panelEx3.Controls.Add(this.LBLNaghdiDate);
            this.panelEx3.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx3.Location = new System.Drawing.Point(0, 0);
            this.panelEx3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx3.Name = "panelEx3";
            this.panelEx3.Size = new System.Drawing.Size(446, 295);
            this.panelEx3.Style.BackColor1.Color = System.Drawing.Color.White;
            this.panelEx3.Style.BackColor2.Color = System.Drawing.Color.White;
            this.panelEx3.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx3.Style.BorderColor.Color = System.Drawing.Color.FromArgb(65, 81, 220);
            this.panelEx3.Style.BorderWidth = 2;
            this.panelEx3.Style.CornerDiameter = 10;
            this.panelEx3.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx3.TabIndex = 0;
            // 
            // BTNClose
            // 
            this.BTNClose.BackColor = System.Drawing.Color.Transparent;
            this.BTNClose.CornerType = FormCustom.UC.EnButtonCornerType.Default;
            this.BTNClose.DisplayText = "[انصراف (Esc)]";
            this.BTNClose.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNClose.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.BTNClose.IsShowMoreDetails = false;
            this.BTNClose.Location = new System.Drawing.Point(13, 305);
            this.BTNClose.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.BTNClose.Name = "BTNClose";
            this.BTNClose.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BTNClose.Size = new System.Drawing.Size(134, 28);
            this.BTNClose.TabIndex = 2;
            this.BTNClose.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.BTNClose.Type = FormCustom.UC.EnButtonType.Cancel;
            this.BTNClose.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.BTNClose_OnClick);
            // 
            // BTNInsert
            // 
            this.BTNInsert.BackColor = System.Drawing.Color.Transparent;
            this.BTNInsert.CornerType = FormCustom.UC.EnButtonCornerType.Default;
            this.BTNInsert.DisplayText = "[تایید (F5)]";
            this.BTNInsert.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNInsert.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.BTNInsert.IsShowMoreDetails = false;
            this.BTNInsert.Location = new System.Drawing.Point(253, 305);
            this.BTNInsert.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.BTNInsert.Name = "BTNInsert";
            this.BTNInsert.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BTNInsert.Size = new System.Drawing.Size(164, 28);
            this.BTNInsert.TabIndex = 1;
            this.BTNInsert.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNInsert.Type = FormCustom.UC.EnButtonType.Ok;
            this.BTNInsert.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.BTNInsert_OnClick);
            // 
            // frmNaghd
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(446, 341);
            this.Controls.Add(this.BTNClose);
            this.Controls.Add(this.BTNInsert);
            this.Controls.Add(this.panelEx3);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmNaghd";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.frmNaghd_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmNaghd_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.N_H)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.N_M)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXTNaghdiYear)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXTNaghdiMonth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.TXTNaghdiDay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SandoghBindingSource)).EndInit();
            this.panelEx3.ResumeLayout(false);
            this.panelEx3.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
