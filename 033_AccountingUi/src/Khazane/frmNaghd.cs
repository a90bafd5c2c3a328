/*
 * Edits one cash line of a treasury document, as a receipt or a payment depending on Master.Type.
 * The constructor stores the detail, the master and the absolute price, then runs LoadDataAsync on
 * a pool task behind a Waiter, with a token that cancels after 60 seconds. LoadDataAsync fetches
 * active cash-box accounts off the UI thread, waits for the window handle, and queues an inner
 * function with BeginInvoke that binds the combo and fills the date, time, price and description
 * fields. The date and time spinners rebuild the NaghdiDate text and its label through SetDateUi.
 * BTNInsert_OnClick validates the input, writes it back onto the detail, stores the chosen cash
 * box under NaghdKey and adds the detail to the master.
 */
using System;
using System.Threading;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Interfaces;
using FormCustom;
using FormCustom.UC;
using PacketParser;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Filters;
using FormCustom.Waiting;
using PacketParser.BusinessLayer;

namespace AccountingUi.Khazane
{
    public partial class frmNaghd : AccountingBaseForm
    {
        /// <summary>
        /// The detail edited in place; it is cast to ReceptionNaghdBusiness or
        /// PardakhtNaghdBusiness according to Master.Type, so the object passed in must match that
        /// type or the casts throw.
        /// </summary>
        public BaseKhazaneDetail Naghd { get; private set; }
        public IBaseKhazane Master { get; private set; }

        /// <summary>
        /// Shamsi date and time as "year/month/day hour:minute" with no zero padding, for example
        /// 1402/7/15 9:5; SetDateUi and the save both parse it with Calendar.ShamsiToMiladi.
        /// </summary>
        public string NaghdiDate { get; private set; }
        /// <summary>
        /// Starts as the detail's Guid; the save replaces it with a new one when it is empty.
        /// </summary>
        public Guid Guid { get; private set; }

        /// <summary>
        /// Key under which the combo's chosen cash box is saved and later restored; every type
        /// other than Reception maps to "PardakhtNaghd".
        /// </summary>
        public string NaghdKey
        {
            get
            {
                if (Master.Type == EnKhazaneMaster.Reception)
                {
                    return "ReceptionNaghd";
                }
                return "PardakhtNaghd";
            }
        }

        /// <summary>
        /// Never negative, because the constructor stores the absolute value.
        /// </summary>
        public decimal? Price { get; private set; }

        private bool _isDisposed;
        /// <summary>
        /// Also reports true once Dispose has started, so background code that checks it stops
        /// before base.IsDisposed turns true.
        /// </summary>
        public new bool IsDisposed
        {
            get { return _isDisposed || base.IsDisposed; }
        }

        /// <summary>
        /// Owned by the form: created in the constructor with a 60 second timeout, then cancelled
        /// and disposed in Dispose so that a pending load ends.
        /// </summary>
        private CancellationTokenSource _loadDataToken = null;

        /// <summary>
        /// Only the account query runs on the pool thread; every access to a control happens inside
        /// invoke, which BeginInvoke runs on the UI thread.
        /// </summary>
        private async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                #region Sandogh

                // Filters to active accounts of the cash-box type; the token lets the timeout or a
                // disposal abort the query.
                var sandoghs = await TafsilBusiness.GetAllAsync(ContextGuid, system,
                        new TafsilFilter
                        {
                            HesabType = HesabType.Sandogh,
                            Status = true
                        },
                        token);

                var sandoghList = sandoghs;

                // BeginInvoke needs a created handle, so this polls every 100 ms and checks
                // disposal and cancellation on each round, which ends the loop if the form closes
                // before it is shown.
                while (!IsHandleCreated)
                {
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

                // Runs on the UI thread; the check is repeated because the form can close between
                // queuing and running.
                async Task invoke()
                {
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return;
                    }

                    try
                    {
                        Text = (Master.Type.GetDisplay() + " نقدی").GetTranslate();
                        // Rebinding the source can raise CurrentChanged, which may show the
                        // balance of the first cash box.
                        SandoghBindingSource.DataSource = sandoghList?.ToSortableBindingList(default);

                        if (Master.Type == EnKhazaneMaster.Reception)
                        {
                            var khaz = (ReceptionNaghdBusiness)Naghd;
                            // miladiDate holds the result of MiladiToShamsi on DateM; its day,
                            // month and year parts fill the three spinners.
                            var miladiDate = Naghd.DateM.MiladiToShamsi();
                            // An empty TafsilGuid means no cash box is stored yet, so the combo
                            // keeps the selection the binding gave.
                            if (khaz.TafsilGuid != Guid.Empty)
                            {
                                CMBSandogh.SelectedValue = khaz.TafsilGuid;
                            }
                            TXTNaghd_Price.Text = Naghd.Price.ToString("N0");
                            TXTNaghdiDay.Value = miladiDate.GetDayOfDateSh();
                            TXTNaghdiMonth.Value = miladiDate.GetMonthOfDate();
                            TXTNaghdiYear.Value = miladiDate.GetYearOfDateSh();
                            // A time of exactly 00:00 is treated as unset and the current clock is
                            // used; for example a DateM at midnight shows the present hour and
                            // minute.
                            if (Naghd.DateM.Hour == 0 & Naghd.DateM.Minute == 0)
                            {
                                N_H.Value = DateTime.Now.Hour;
                                N_M.Value = DateTime.Now.Minute;
                            }
                            else
                            {
                                N_H.Value = Naghd.DateM.Hour;
                                N_M.Value = Naghd.DateM.Minute;
                            }

                            TXTNaghdiDesc.Text = khaz.Description;

                            // Selecting the day's text lets typing replace it.
                            TXTNaghdiDay.Select(0, TXTNaghdiDay.Text.Length);
                            // Built explicitly because setting a spinner to the value it already
                            // holds raises no ValueChanged; for example day 1 loaded into a day
                            // spinner that already shows 1.
                            NaghdiDate = $"{(int)TXTNaghdiYear.Value}/{(int)TXTNaghdiMonth.Value}/{(int)TXTNaghdiDay.Value} {(int)N_H.Value}:{(int)N_M.Value}";
                            TXTNaghd_Price.Text = Price.ToString() ?? "0";
                        }
                        else
                        {
                            var khaz = (PardakhtNaghdBusiness)Naghd;
                            if (khaz.TafsilGuid != Guid.Empty)
                            {
                                CMBSandogh.SelectedValue = khaz.TafsilGuid;
                            }
                            TXTNaghd_Price.Text = Naghd.Price.ToString("N0");
                            TXTNaghdiDesc.Text = khaz.RowDesc;
                            var miladiDate = Naghd.DateM.MiladiToShamsi();
                            TXTNaghdiDay.Value = miladiDate.GetDayOfDateSh();
                            TXTNaghdiMonth.Value = miladiDate.GetMonthOfDate();
                            TXTNaghdiYear.Value = miladiDate.GetYearOfDateSh();
                            if (Master.DateM.Hour == 0 & Master.DateM.Minute == 0)
                            {
                                N_H.Value = DateTime.Now.Hour;
                                N_M.Value = DateTime.Now.Minute;
                            }
                            else
                            {
                                N_H.Value = Naghd.DateM.Hour;
                                N_M.Value = Naghd.DateM.Minute;
                            }

                            TXTNaghdiDay.Select(0, TXTNaghdiDay.Text.Length);
                            NaghdiDate = $"{(int)TXTNaghdiYear.Value}/{(int)TXTNaghdiMonth.Value}/{(int)TXTNaghdiDay.Value} {(int)N_H.Value}:{(int)N_M.Value}";
                        }

                        // Refreshes the label once, after all five spinners are set.
                        SetDateUi();
                        // The price text ends as the constructor's Price, replacing the value
                        // written from the detail above.
                        TXTNaghd_Price.Text = Price.ToString() ?? "0";

                        // For a new master, restores the cash box last saved under NaghdKey.
                        if (Master.ChangeStatus == EntityChangeSt.New)
                        {
                            await CMBSandogh.SetSelectedValueAsync(ContextGuid, NaghdKey);
                        }

                        // Falls back to the first cash box when nothing is selected.
                        if (SandoghBindingSource.Count > 0 && CMBSandogh.SelectedValue == null)
                        {
                            CMBSandogh.SelectedIndex = 0;
                        }
                    }
                    catch (Exception exception)
                    {
                        Serilog.Log.Error(exception, "");
                    }
                }

                // Queues invoke and returns without awaiting it; invoke catches its own
                // exceptions.
                BeginInvoke(new Func<Task>(invoke));

                #endregion
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Converts the Shamsi text to Miladi and back to a Farsi long form for display; an empty
        /// NaghdiDate is skipped, and a parse failure is logged with the label left unchanged.
        /// </summary>
        private void SetDateUi()
        {
            try
            {
                if (string.IsNullOrEmpty(NaghdiDate))
                {
                    return;
                }
                LBLNaghdiDate.ForeColor = Color.Blue;
                LBLNaghdiDate.Text = Calendar.MiladitoShamsiFarsi(Calendar.ShamsiToMiladi(NaghdiDate));
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Reads the sum of the selected cash box under CLSMoein7 and shows it negated: a sum of
        /// -5,000,000 shows "5,000,000 ریال" in blue, while a positive sum shows a negative figure
        /// in red.
        /// </summary>
        private async Task ShowSandoughAccountAsync()
        {
            try
            {
                // The unboxing throws if SelectedValue is null or not a Guid; the caller checks
                // for null first.
                var sandoghGuid = (Guid)CMBSandogh.SelectedValue;

                await SandoghBusiness.GetAsync(ContextGuid, sandoghGuid);

                var acc = await AccountBusiness.GetAccountSumAsync(ContextGuid, ParentDefaults.MoeinCoding.CLSMoein7,
                    sandoghGuid, true);
                LBLMojodi.Text = (-acc).ToString("N0") + " ریال";
                LBLMojodi.ForeColor = -acc < 0 ? Color.Red : Color.Blue;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// The _isDisposed flag turns repeated calls into no-ops, which matters because the close
        /// button and FormClosed can both call it. The token is cancelled before it is disposed, so
        /// a running load sees the cancellation.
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

                _loadDataToken?.Cancel();
                _loadDataToken?.Dispose();
                _loadDataToken = null;
                components?.Dispose();

                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// The price must be non-null: price.Value throws otherwise, the catch logs it and the load
        /// never starts.
        /// </summary>
        public frmNaghd(string contextGuid, BaseKhazaneDetail _obj, IBaseKhazane _master, decimal? price) : base(contextGuid)
        {
            try
            {
                InitializeComponent();

                Naghd = _obj;
                Master = _master;
                Guid = _obj.Guid;
                Price = Math.Abs(price.Value);

                _loadDataToken = new CancellationTokenSource(60000);

                var token = _loadDataToken.Token;
                // The Waiter shows the loading message while the load task runs.
                new Waiter("درحال بارگذاری اطلاعات ...".GetTranslate(),
                               this,
                               Task.Run(() => LoadDataAsync(token))
                              );
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// In the designer wiring this handles the year spinner's Leave.
        /// </summary>
        private void TXTNaghdiDay_Leave(object sender, EventArgs e)
        {
            SetDateUi();
        }

        /// <summary>
        /// Spells the entered amount out in words, followed by the currency name.
        /// </summary>
        private void TXTNaghd_Price_TextChanged(object sender, EventArgs e)
        {
            LBLNaghd_Price.Text = TXTNaghd_Price.Value.AdadToHoroof() + " ریال ";
        }

        /// <summary>
        /// Skips the lookup when no cash box is selected or when LBLMojodi is disabled.
        /// </summary>
        private async void SandoghBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            try
            {
                if (CMBSandogh.SelectedValue == null || LBLMojodi.Enabled == false)
                {
                    return;
                }

                await ShowSandoughAccountAsync();
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Shows the balance label only if the current cashier's user access allows viewing the
        /// cash-box balance.
        /// </summary>
        private async void frmNaghd_Load(object sender, EventArgs e)
        {
            try
            {
                var cashier = await (await CashierBusiness.GetCurrentCashierAsync(ContextGuid)).GetUserAsync();
                LBLMojodi.Visible = cashier.UserAccess.Sandogh.Sandogh_SeeMojodi;
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Shared by all five spinners; any change rebuilds the text, for example year 1402, month
        /// 7, day 15, hour 9, minute 5 gives "1402/7/15 9:5".
        /// </summary>
        private void TXTNaghdiDay_ValueChanged(object sender, EventArgs e)
        {
            try
            {
                NaghdiDate = $"{(int)TXTNaghdiYear.Value}/{(int)TXTNaghdiMonth.Value}/{(int)TXTNaghdiDay.Value} {(int)N_H.Value}:{(int)N_M.Value}";
                SetDateUi();
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        private async void frmNaghd_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // The shared key manager handles the key first.
                var key = new AccountingUi.Setting.Key.Key.KeyManagment(ContextGuid, this);
                await key.PressAsync(e);

                // Enter acts like Tab, except in the description box, where Enter saves and
                // Ctrl+Enter is left to the box.
                if (e.KeyCode == Keys.Return)
                {
                    if (TXTNaghdiDesc.Focused)
                    {
                        if (!e.Control)
                        {
                            BTNInsert.PerformClick();
                        }
                    }
                    else
                        SendKeys.Send("{Tab}");
                }

                if (e.KeyCode == Keys.F5)
                {
                    BTNInsert.PerformClick();
                }

                if (e.KeyCode == Keys.Escape)
                {
                    DialogResult = DialogResult.Cancel;
                    Close();
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Errors are collected in res, and both the price and the cash box are checked before
        /// returning so the user sees every problem at once. The finally block always decides the
        /// outcome, even after an early return: errors are shown, otherwise the detail is added to
        /// the master and the dialog closes with OK.
        /// </summary>
        private async void BTNInsert_OnClick(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // A new line gets a fresh Guid on its first save.
                if (Guid == Guid.Empty)
                {
                    Guid = Guid.NewGuid();
                }

                if (TXTNaghd_Price.Value <= 0)
                {
                    TXTNaghd_Price.Focus();
                    res.AddError(PacketParser.Entities.EnSystem.Khazane, ("مبلغ وارد نشده").GetTranslate());
                }

                if (CMBSandogh.SelectedValue == null || (Guid)CMBSandogh.SelectedValue == Guid.Empty)
                {
                    res.AddError(PacketParser.Entities.EnSystem.Khazane, ("صندوق انتخاب نشده است").GetTranslate());
                }

                if (res.HasError) return;

                // Reloads the selected account to confirm it still exists before using its group.
                var sandogh = TafsilBusiness.Get(ContextGuid, (Guid)CMBSandogh.SelectedValue);
                if (sandogh == null)
                {
                    res.AddError(("صندوق انتخاب شده معتبر نمی باشد").GetTranslate());
                }

                if (res.HasError) return;

                // The account group supplies the Moein account written onto the detail.
                var group = await sandogh.GetTafsilGroupAsync(this.system);
                // Seconds are set to zero; only the date part and the two time spinners are used.
                var dt = Calendar.ShamsiToMiladi(NaghdiDate);

                if (Master.Type == EnKhazaneMaster.Pardakht)
                {
                    ((PardakhtNaghdBusiness)Naghd).Guid = Guid;
                    ((PardakhtNaghdBusiness)Naghd).Modified = DateTime.Now;
                    ((PardakhtNaghdBusiness)Naghd).Status = true;
                    ((PardakhtNaghdBusiness)Naghd).RowDesc = TXTNaghdiDesc.Text?.FixString()?.Trim() ?? "";
                    ((PardakhtNaghdBusiness)Naghd).SetPrice(this.system, TXTNaghd_Price.Text.ParseToDecimal());
                    ((PardakhtNaghdBusiness)Naghd).TafsilGuid = (Guid) CMBSandogh.SelectedValue;
                    ((PardakhtNaghdBusiness)Naghd).MoeinGuid = group.MoeinPardakhtGuid;
                    ((PardakhtNaghdBusiness)Naghd).MasterGuid = Master.Guid;
                    ((PardakhtNaghdBusiness)Naghd).DateM = new DateTime(dt.Year, dt.Month, dt.Day, (int)N_H.Value, (int)N_M.Value, 0);
                }
                else
                {
                    ((ReceptionNaghdBusiness)Naghd).Guid = Guid;
                    ((ReceptionNaghdBusiness)Naghd).Modified = DateTime.Now;
                    ((ReceptionNaghdBusiness)Naghd).Status = true;
                    ((ReceptionNaghdBusiness)Naghd).Description = TXTNaghdiDesc.Text?.FixString()?.Trim() ?? "";
                    ((ReceptionNaghdBusiness)Naghd).SetPrice(this.system, TXTNaghd_Price.Text.ParseToDecimal());
                    ((ReceptionNaghdBusiness)Naghd).TafsilGuid = (Guid)CMBSandogh.SelectedValue;
                    ((ReceptionNaghdBusiness)Naghd).MoeinGuid = group.MoeinPardakhtGuid;
                    ((ReceptionNaghdBusiness)Naghd).MasterGuid = Master.Guid;
                    ((ReceptionNaghdBusiness)Naghd).DateM = new DateTime(dt.Year, dt.Month, dt.Day, (int)N_H.Value, (int)N_M.Value, 0);
                }
                // Stores the chosen cash box so the next new entry of the same kind preselects it.
                var model = new FormCustom.ExtendedControls.CustomeComoBoxModel(EnDataType.UniqueId);
                res.AddReturnedValue(await CMBSandogh.SaveSelecetdValueAsync(ContextGuid, NaghdKey, model));

            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
                // Recording the exception makes finally show it instead of closing the form.
                res.AddReturnedValue(exception);
            }
            finally
            {
                if (res.HasError)
                {
                    await this.ShowReturnedSavedFuncInfoAsync(res);
                }
                else
                {
                    Master.AddToDetList(Naghd, this.system);
                    DialogResult = DialogResult.OK;
                    Close();
                }
            }

        }

        /// <summary>
        /// Close raises FormClosed, which already disposes, so this second Dispose call is a no-op.
        /// </summary>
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
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// In the designer wiring this is attached only to the year spinner; it selects the text
        /// and leaves the colour unchanged.
        /// </summary>
        private void TXTNaghdiDay_Enter(object sender, EventArgs e)
        {
            try
            {
                if (sender is NumericUpDown control)
                {
                    control.Select(0, control.Text.Length);
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        private void frmNaghd_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// In the designer wiring this handler is attached to the day, month, hour and minute
        /// spinners, so the NumericUpDown branch is the one taken.
        /// </summary>
        private void TXTDescription_Enter(object sender, EventArgs e)
        {
            try
            {
                if (sender is TextBox textBox)
                {
                    textBox.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
                }
                else if (sender is NumericUpDown upDown)
                {
                    upDown.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
                    upDown.Select(0, upDown.Text.Length);
                }
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }

        /// <summary>
        /// Restores the unfocused colour and refreshes the date label after any spinner edit.
        /// </summary>
        private void TXTDescription_Leave(object sender, EventArgs e)
        {
            try
            {
                if (sender is TextBox textBox)
                {
                    textBox.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTColorLosetFocuse;
                }
                else if (sender is NumericUpDown upDown)
                {
                    upDown.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTColorLosetFocuse;
                }
                SetDateUi();
            }
            catch (Exception exception)
            {
                Serilog.Log.Error(exception, "");
            }
        }
    }
}
