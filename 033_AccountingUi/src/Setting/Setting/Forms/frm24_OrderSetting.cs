/*
 * Lets the user edit order and sales-invoice settings and write them back into the shared
 * `LocalSetting` and `CashierSetting` objects that the base settings form holds. `LoadDataAsync`
 * marks the form as loaded and waits for its window handle. Until that has run, `OnResize` ignores
 * resizes. `FetchDataAsync` copies every control's state into the settings: checkboxes map
 * straight to booleans, and each radio-button group collapses to one enum or integer value.
 * Resizing is debounced: each resize cancels the previous token and starts a delayed background
 * pass that marshals back to the UI thread to widen the content panels. `Dispose` cancels any
 * pending pass.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Serilog;
using System;
using System.Threading.Tasks;
using System.Threading;
using FormCustom;
using FormCustom.UC;
using FormCustom.CurrencyTextBox;
using AccountingUi.Report.UC.NewUserControls;
using PacketParser.Entities;
using PacketParser.Extentions;
using PacketParser.Settings.Accounting;
using PacketParser.Settings.Accounting.UserSettings;

namespace AccountingUi.Setting.Setting.Forms
{
    public partial class frm24_OrderSetting : frmSettingBaseForm
    {
        /// <summary>
        /// Set once by `Dispose`, so repeated dispose calls return early and background work can
        /// tell that teardown has started.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Hides the base `IsDisposed` and also reports true as soon as this form's own `Dispose`
        /// has begun, before the base has finished. The async loops check it to stop touching
        /// controls.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;
        /// <summary>
        /// Gates `OnResize`: until `LoadDataAsync` has set this, resize events skip both the base
        /// handling and the panel-width pass.
        /// </summary>
        private bool _isLoaded;

        /// <summary>
        /// Token for the newest pending panel-width pass. Each resize replaces it after cancelling
        /// the old one, so only the latest pass is left to apply widths.
        /// </summary>
        private CancellationTokenSource _resizeToken;

        /// <summary>
        /// Disposed explicitly in `Dispose` before the base form is disposed.
        /// </summary>
        private IContainer components;
        internal Panel PShowKholaseGardeshCustomer;
        private UcCheckBox ShowKholaseGardeshCustomerDateAndLastSell;
        private UcCheckBox ShowKholaseGardeshCustomerExceptionMotafareghe;
        private UcCheckBox ShowKholaseGardeshCustomerSumOfSell;
        private UcCheckBox ShowKholaseGardeshCustomerAvgSell3Month;
        private UcCheckBox ShowKholaseGardeshCustomer;
        private UcGroupBox ucGroupBox2;
        private UcGroupBox ucGroupBox1;
        private UcCheckBox CHKFactorAddHazine;
        private UcCheckBox CHKFactorKasreRial;
        internal Label Label163;
        internal TextBoxFa TXTFactorAddHazine;
        internal Label Label75;
        internal TextBoxFa TXTFactorKasreRial;
        private UcGroupBox ucGroupBox3;
        private UcCheckBox SegestSellPrice;
        private UcCheckBox SegestSellPriceQT;
        internal Panel PSegestSellPrice;
        internal TextBoxFa Sell1MaxSegest;
        internal TextBoxFa Sell1MinSegest;
        internal Label Label18;
        internal Label Label19;
        internal TextBoxFa Sell3MinSegest;
        internal Label Label21;
        internal Label Label20;
        internal TextBoxFa Sell3MaxSegest;
        internal TextBoxFa Sell5MinSegest;
        internal Label Label23;
        internal TextBoxFa Sell7MaxSegest;
        internal Label Label22;
        internal Label Label32;
        internal TextBoxFa Sell5MaxSegest;
        internal Label Label33;
        internal TextBoxFa Sell2MinSegest;
        internal TextBoxFa Sell7MinSegest;
        internal Label Label25;
        internal TextBoxFa Sell8MaxSegest;
        internal Label Label24;
        internal Label Label28;
        internal TextBoxFa Sell2MaxSegest;
        internal Label Label29;
        internal TextBoxFa Sell4MinSegest;
        internal TextBoxFa Sell8MinSegest;
        internal Label Label27;
        internal TextBoxFa Sell6MaxSegest;
        internal Label Label26;
        internal Label Label30;
        internal TextBoxFa Sell4MaxSegest;
        internal Label Label31;
        internal TextBoxFa Sell6MinSegest;
        private FlowLayoutPanel fPanelContent;
        internal Panel panel1;
        internal Panel pnlPriceRound;
        internal Panel pnlPriceSuggest;
        internal Panel pnlOther;
        private UcCheckBox CHKFactor_ShowBazaryab;
        private UcGroupBox ucGroupBox4;
        internal Label Label81;
        internal NumericUpDown Sell_OrderSellDefaultQT;
        internal UcCheckBox CBSellFactorByCode;
        private UcCheckBox SelectDefMotefareghe;
        private UcCheckBox CHB_BazaryabZarib;
        internal UcCheckBox CMBBuyHazine;
        private UcCheckBox CMBBankNumber;
        internal UcCheckBox CMBPRDJozee;
        private UcCheckBox CMBInsertPRDQT;
        internal UcCheckBox CMBNewFactorAfterSave;
        private UcCheckBox CMBADDPRD;
        private UcCheckBox CBBackSell2Sell;
        internal UcCheckBox CBNewSerial;
        private UcCheckBox chbForceCreditLimit;
        private UcCheckBox chbTolidAfterOrder;
        private UcCheckBox chbOriginalPrice;
        private UcCheckBox chb_Order_ShowShortcutKey;
        private UcCheckBox chbOrderSell_IntrodutionMethod;
        internal Label Label208;
        internal Panel PNL_ReceptionDefault;
        internal RadioButton RB_Reception_Enteghal;
        internal RadioButton RB_Reception_Havale;
        internal RadioButton RB_Reception_Check;
        internal RadioButton RB_Reception_Naghd;
        internal Label Label164;
        internal Label Label165;
        internal NumericUpDown TXTTasviyeYad;
        internal Panel PNLTasviye;
        internal NumericUpDown TXTTasviyeDay;
        internal Label Label168;
        private UcCheckBox CBTasviye;
        internal Panel pnlWarning;
        private UcGroupBox ucGroupBox5;
        internal Label label277;
        internal Label label290;
        internal Panel panel15;
        internal RadioButton rbSellWarning_LowerThanBahayeTamamShodeh_Med_None;
        internal RadioButton rbSellWarning_LowerThanBahayeTamamShodeh_Med_Warning;
        internal RadioButton rbSellWarning_LowerThanBahayeTamamShodeh_Med_Error;
        internal Panel panel14;
        internal RadioButton rbSellWarning_LowerThanBahayeTamamShodeh_none;
        internal RadioButton rbSellWarning_LowerThanBahayeTamamShodeh_warning;
        internal RadioButton rbSellWarning_LowerThanBahayeTamamShodeh_error;
        internal Label label302;
        internal Panel panel16;
        internal RadioButton rbPrdTekrari_None;
        internal RadioButton rbPrdTekrari_Warning;
        internal RadioButton rbPrdTekrari_Error;
        internal Panel panel29;
        internal RadioButton rbtnSell_WithoutDesc_Error;
        internal RadioButton rbtnSell_WithoutDesc_None;
        internal RadioButton rbtnSell_WithoutDesc_Warning;
        internal Panel panel18;
        internal RadioButton rbtnBackSell_WithoutDesc_Error;
        internal RadioButton rbtnBackSell_WithoutDesc_None;
        internal RadioButton rbtnBackSell_WithoutDesc_Warning;
        internal Panel panel17;
        internal RadioButton rbtnOutstanding_Order_Warning;
        internal RadioButton rbtnOutstanding_Order_None;
        internal RadioButton rbtnOutstanding_Order_Error;
        internal Label label381;
        internal Label label207;
        internal Label label101;
        internal Panel pnlProduct;
        private UcGroupBox ucGroupBox6;
        internal RadioButton rbtnExcessServiceDynamicPrice;
        internal RadioButton rbtnExcessServiceStaticPrice;
        internal Label label395;
        private UcCheckBox chbOrderSell_ShowOtherInfo;
        internal Panel pnlExtraProduct;
        private UcEntitySelect ucExcessService;
        internal Panel pnlColor;
        private UcGroupBox ucGroupBox7;
        private UcColorPicker ucBackBuyColor;
        private UcColorPicker ucPishFactorColor;
        private UcColorPicker ucBackSellColor;
        private UcColorPicker ucBuyColor;
        private UcColorPicker ucZayeatColor;
        private UcColorPicker ucSellColor;
        private UcColorPicker ucTasvieNaghdiColor;
        private UcColorPicker ucRelatedTolidColor;
        private UcColorPicker ucAmaniKhorojColor;
        private UcColorPicker ucAmaniVorodColor;
        private UcColorPicker ucOrderPointColor;
        private UcColorPicker ucNegativeColor;
        internal Panel panel9;

        /// <summary>
        /// Sets `_isLoaded` first, so resizes are honoured even if this method then returns early
        /// on cancellation or disposal. It then polls every 100 ms until the window handle exists,
        /// because `BeginInvoke` needs a handle. Any exception is logged and rethrown to the
        /// caller, unlike the other methods here, which only log.
        /// </summary>
        public override async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                _isLoaded = true;

                // Returning here leaves `_isLoaded` true but does no UI work.
                if (IsDisposed || token.IsCancellationRequested) return;

                // Each 100 ms wait is followed by a fresh disposal and cancellation check, so a
                // closed form stops the loop within one interval.
                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;

                BeginInvoke(new Action(() =>
                {
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Writes the form state into the settings objects in one pass on the calling thread and
        /// returns an already completed task. If any control read throws, the error is only logged.
        /// Settings assigned before the failure keep their new values and the rest keep their old
        /// ones.
        /// </summary>
        public override Task FetchDataAsync(CancellationToken token)
        {
            try
            {
                // The checkbox flag and the amount are stored separately, so the amount is kept
                // even when the automatic option is off.
                LocalSetting.Factors.KasrRialAuto= CHKFactorKasreRial.Checked;

                // An empty box is stored as -1 rather than read through `Value`. For example,
                // cleared text gives `KasreRial = -1`, and "500" gives whatever `Value` returns
                // for that text.
                if (TXTFactorKasreRial.Text == "")
                {
                    LocalSetting.Factors.KasreRial = -1;
                }
                else
                {
                    LocalSetting.Factors.KasreRial = TXTFactorKasreRial.Value;
                }


                // Same pattern as the rounding setting above: an automatic flag plus an amount,
                // with -1 for empty text.
                LocalSetting.Factors.AddHazineAuto= CHKFactorAddHazine.Checked;

                if (TXTFactorAddHazine.Text == "")
                {
                    LocalSetting.Factors.AddHazine = -1;
                }
                else
                {
                    LocalSetting.Factors.AddHazine = TXTFactorAddHazine.Value;
                }


                // The summary sub-options are saved even when the parent checkbox is off; the
                // handler further down only disables their panel and leaves their values alone.
                LocalSetting.Sells.ShowKholaseGardeshCustomerExceptionMotafareghe= ShowKholaseGardeshCustomerExceptionMotafareghe.Checked;

                LocalSetting.Sells.ShowKholaseGardeshCustomer = ShowKholaseGardeshCustomer.Checked;
                LocalSetting.Sells.ShowKholaseGardeshCustomerSumOfSell= ShowKholaseGardeshCustomerSumOfSell.Checked;
                LocalSetting.Sells.ShowKholaseGardeshCustomerAvgSell3Month= ShowKholaseGardeshCustomerAvgSell3Month.Checked;
                LocalSetting.Sells.ShowKholaseGardeshCustomerDateAndLastSell= ShowKholaseGardeshCustomerDateAndLastSell.Checked;

                LocalSetting.Sells.SegestSellPrice = (SegestSellPrice.Checked);
                LocalSetting.Sells.SegestSellPriceQT = (SegestSellPriceQT.Checked);

                // Each of the eight price levels has a min/max pair read straight from its box.
                // Nothing here checks that min is not above max.
                LocalSetting.Sells.Sell1MinSegest = Sell1MinSegest.Value;
                LocalSetting.Sells.Sell2MinSegest = Sell2MinSegest.Value;
                LocalSetting.Sells.Sell3MinSegest = Sell3MinSegest.Value;
                LocalSetting.Sells.Sell4MinSegest = Sell4MinSegest.Value;
                LocalSetting.Sells.Sell5MinSegest = Sell5MinSegest.Value;
                LocalSetting.Sells.Sell6MinSegest = Sell6MinSegest.Value;
                LocalSetting.Sells.Sell7MinSegest = Sell7MinSegest.Value;
                LocalSetting.Sells.Sell8MinSegest = Sell8MinSegest.Value;

                LocalSetting.Sells.Sell1MaxSegest = Sell1MaxSegest.Value;
                LocalSetting.Sells.Sell2MaxSegest = Sell2MaxSegest.Value;
                LocalSetting.Sells.Sell3MaxSegest = Sell3MaxSegest.Value;
                LocalSetting.Sells.Sell4MaxSegest = Sell4MaxSegest.Value;
                LocalSetting.Sells.Sell5MaxSegest = Sell5MaxSegest.Value;
                LocalSetting.Sells.Sell6MaxSegest = Sell6MaxSegest.Value;
                LocalSetting.Sells.Sell7MaxSegest = Sell7MaxSegest.Value;
                LocalSetting.Sells.Sell8MaxSegest = Sell8MaxSegest.Value;

                LocalSetting.Factors.Show_BazaryabForm = CHKFactor_ShowBazaryab.Checked;
                
                LocalSetting.Factors.Enable_BazaryabZarib = CHB_BazaryabZarib.Checked;

                #region فاکتور فروش

                // Error takes precedence over warning, and anything else, including no button
                // checked, falls back to `ReturnedState.Ok`.
                if (rbSellWarning_LowerThanBahayeTamamShodeh_error.Checked)
                {
                    LocalSetting.Factors.Sell_LowerThanBahayeTamamShodeh = ReturnedState.Error;
                }
                else if (rbSellWarning_LowerThanBahayeTamamShodeh_warning.Checked)
                {
                    LocalSetting.Factors.Sell_LowerThanBahayeTamamShodeh = ReturnedState.Warning;
                }
                else
                {
                    LocalSetting.Factors.Sell_LowerThanBahayeTamamShodeh = ReturnedState.Ok;
                }

                #endregion

                #region فاکتور اصلی فروش
                // Same precedence as the group above, for the second threshold setting.
                if (rbSellWarning_LowerThanBahayeTamamShodeh_Med_Error.Checked)
                {
                    LocalSetting.Factors.Sell_LowerThanBahayeTamamShodeh_Med = ReturnedState.Error;
                }
                else if (rbSellWarning_LowerThanBahayeTamamShodeh_Med_Warning.Checked)
                {
                    LocalSetting.Factors.Sell_LowerThanBahayeTamamShodeh_Med = ReturnedState.Warning;
                }
                else
                {
                    LocalSetting.Factors.Sell_LowerThanBahayeTamamShodeh_Med = ReturnedState.Ok;
                }
                #endregion
                // `NumericUpDown.Value` is a decimal, assigned here without conversion.
                LocalSetting.Sells.OrderSellDefaultQT= Sell_OrderSellDefaultQT.Value;
                LocalSetting.Factors.NewFactorAfterSave= CMBNewFactorAfterSave.Checked;
                LocalSetting.Factors.ViewPRDForm= CMBADDPRD.Checked;
                LocalSetting.Factors.PRDJozee= CMBPRDJozee.Checked;
                LocalSetting.Factors.InsertPRDQT= CMBInsertPRDQT.Checked;
                LocalSetting.Factors.ViewBankNumber= CMBBankNumber.Checked;
                LocalSetting.Factors.ShowBuyHazine= CMBBuyHazine.Checked;
                
                // Duplicate-product rule: error, then warning, otherwise `Ok`.
                if (rbPrdTekrari_Error.Checked)
                {
                    LocalSetting.Factors.PrdTekrari = ReturnedState.Error;
                }
                else if (rbPrdTekrari_Warning.Checked)
                {
                    LocalSetting.Factors.PrdTekrari = ReturnedState.Warning;
                }
                else
                {
                    LocalSetting.Factors.PrdTekrari = ReturnedState.Ok;
                }


                LocalSetting.Factors.Tasviye= CBTasviye.Checked;
                // The decimal spinner values are cast to `int`, which drops any fractional part,
                // so 7.9 would be stored as 7.
                LocalSetting.Factors.TasviyeDay = (int)TXTTasviyeDay.Value;
                LocalSetting.Factors.TasviyeYadavari = (int)TXTTasviyeYad.Value;

                #region دریافت پیش فرض

                // The four radio buttons map to the codes 0–3 in this order. If none is checked,
                // the value falls back to 1, the same code as the cheque button.
                if (RB_Reception_Naghd.Checked)
                {
                    LocalSetting.Factors.ReceptionDef = 0;
                }
                else if (RB_Reception_Check.Checked)
                {
                    LocalSetting.Factors.ReceptionDef = 1;
                }
                else if (RB_Reception_Havale.Checked)
                {
                    LocalSetting.Factors.ReceptionDef = 2;
                }
                else if (RB_Reception_Enteghal.Checked)
                {
                    LocalSetting.Factors.ReceptionDef = 3;
                }
                else
                {
                    // Fallback when no reception button is checked.
                    LocalSetting.Factors.ReceptionDef = 1;
                }

                #endregion


                LocalSetting.Sells.FactorByCode = CBSellFactorByCode.Checked;
                LocalSetting.Sells.SelectDefMotefareghe= SelectDefMotefareghe.Checked;

                LocalSetting.Factors.NewSerial = CBNewSerial.Checked;

                LocalSetting.Factors.BackSell2Sell= CBBackSell2Sell.Checked;

                LocalSetting.Factors.ForceCreditLimit = chbForceCreditLimit.Checked;

                LocalSetting.Sells.AddTolidAfterNegativeOrder = chbTolidAfterOrder.Checked;

                // Stored inverted: a checked box saves `false` and an unchecked box saves `true`.
                LocalSetting.Sells.AddOriginalPriceToOrder = !chbOriginalPrice.Checked;

                #region رنگ پیش فرض فاکتور

                // The colours go to `CashierSetting` rather than `LocalSetting`. Each picker's
                // `HexColor` string is copied without any parsing here.
                CashierSetting.Order.OrderSellColor = ucSellColor.HexColor;
                CashierSetting.Order.OrderBackSellColor = ucBackSellColor.HexColor;
                CashierSetting.Order.OrderBuyColor = ucBuyColor.HexColor;
                CashierSetting.Order.OrderBackBuyColor = ucBackBuyColor.HexColor;
                CashierSetting.Order.OrderZayeatColor = ucZayeatColor.HexColor;
                CashierSetting.Order.PishFactorColor = ucPishFactorColor.HexColor;
                CashierSetting.Order.OrderAmaniVorodColor = ucAmaniVorodColor.HexColor;
                CashierSetting.Order.OrderAmaniKhorojColor = ucAmaniKhorojColor.HexColor;
                CashierSetting.Order.RelatedTolidColor = ucRelatedTolidColor.HexColor;
                CashierSetting.Order.TasvieNaghdiColor = ucTasvieNaghdiColor.HexColor;
                CashierSetting.Order.NegativeProductColor = ucNegativeColor.HexColor;
                CashierSetting.Order.OrderPointColor = ucOrderPointColor.HexColor;

                #endregion

                LocalSetting.Factors.OrderSellIntroductionMethod= chbOrderSell_IntrodutionMethod.Checked;

                LocalSetting.Factors.OrderSellShowOtherInformations= chbOrderSell_ShowOtherInfo.Checked;
                // Both price-mode flags are written from their own radio buttons, so within one
                // group exactly one of the pair is true.
                LocalSetting.Factors.ExcessServiceStaticPrice= rbtnExcessServiceStaticPrice.Checked;
                LocalSetting.Factors.ExcessServiceDynamicPrice= rbtnExcessServiceDynamicPrice.Checked;
                // When no product is selected, the null `Guid` is stored as `Guid.Empty`.
                LocalSetting.Factors.ExcessServiceProductGuid = ucExcessService.Guid ?? Guid.Empty;

                LocalSetting.Factors.ShowOrderShortCutKey= chb_Order_ShowShortcutKey.Checked;

                #region موجودی سفارشات
                // Unlike the earlier rule groups, this one and the two below fall back to
                // `ReturnedState.None` instead of `ReturnedState.Ok`.
                if (rbtnOutstanding_Order_Error.Checked)
                {
                    LocalSetting.Factors.Outstanding_Order = ReturnedState.Error;
                }
                else if (rbtnOutstanding_Order_Warning.Checked)
                {
                    LocalSetting.Factors.Outstanding_Order = ReturnedState.Warning;
                }
                else
                {
                    LocalSetting.Factors.Outstanding_Order = ReturnedState.None;
                }
                #endregion

                #region فاکتور فروش برگشتی بدون توضیحات

                // Returned-sale without description: error, then warning, otherwise `None`.
                if (rbtnBackSell_WithoutDesc_Error.Checked)
                {
                    LocalSetting.Factors.BackSell_WithoutDesc = ReturnedState.Error;
                }
                else if (rbtnBackSell_WithoutDesc_Warning.Checked)
                {
                    LocalSetting.Factors.BackSell_WithoutDesc = ReturnedState.Warning;
                }
                else
                {
                    LocalSetting.Factors.BackSell_WithoutDesc = ReturnedState.None;
                }

                #endregion

                #region فاکتور فروش بدون توضیحات

                // Sale without description: error, then warning, otherwise `None`.
                if (rbtnSell_WithoutDesc_Error.Checked)
                {
                    LocalSetting.Factors.Sell_WithoutDesc = ReturnedState.Error;
                }
                else if (rbtnSell_WithoutDesc_Warning.Checked)
                {
                    LocalSetting.Factors.Sell_WithoutDesc = ReturnedState.Warning;
                }
                else
                {
                    LocalSetting.Factors.Sell_WithoutDesc = ReturnedState.None;
                }

                #endregion

            }
            catch (Exception ex)
            {
                // The exception is swallowed, so callers always receive a completed task even
                // after a partial write.
                Log.Error(ex, "");
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// The context id and both settings objects are handed to the base form, which exposes them
        /// as `LocalSetting` and `CashierSetting` for `FetchDataAsync`. The controls declared above
        /// are created in `InitializeComponent`.
        /// </summary>
        public frm24_OrderSetting(string contextGuid, AccGlobalSettings setting, UserSettings cashierSetting) : base(contextGuid, setting, cashierSetting)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Disposes the form as soon as it closes. The `_isDisposed` guard turns any later
        /// `Dispose` call into a no-op.
        /// </summary>
        private void frm09_KioskSetting_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        /// <summary>
        /// Before load this returns without calling `base.OnResize`. After load, the base layout
        /// runs between `SuspendDrawing` and `ResumeDrawing`, and panel widths are updated later on
        /// a background task so rapid resizes don't each relayout the panels.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            try
            {
                if (!_isLoaded) return;
                this.SuspendDrawing();
                base.OnResize(e);

                // Cancelling the previous source makes any earlier pass still waiting or looping
                // bail out, so only the newest size is applied.
                _resizeToken?.Cancel();
                // The new source also cancels itself after 60 000 ms, so a pass that never finds a
                // window handle gives up within a minute. The replaced source is cancelled but not
                // disposed here.
                _resizeToken = new CancellationTokenSource(60000);
                var token = _resizeToken.Token;

                // Fire-and-forget: the task isn't awaited, and `ResizePanelsAsync` catches and
                // logs its own errors.
                Task.Run(() => ResizePanelsAsync(token));
                this.ResumeDrawing();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Runs off the UI thread. It waits a short random delay so closely spaced resizes cancel
        /// each other, then waits for a handle and marshals the width change onto the UI thread
        /// with `BeginInvoke`. Disposal and cancellation are checked before every stage and again
        /// inside the UI callback.
        /// </summary>
        private async Task ResizePanelsAsync(CancellationToken token)
        {
            try
            {
                // `Random.Next(100, 250)` excludes the upper bound, so the delay is 100–249 ms. A
                // new resize during this window cancels the token and this pass returns at the
                // next check.
                await Task.Delay(new Random().Next(100, 250));

                if (IsDisposed || token.IsCancellationRequested) return;

                while (!IsHandleCreated)
                {
                    await Task.Delay(100);
                    if (IsDisposed || token.IsCancellationRequested) return;
                }

                if (IsDisposed || token.IsCancellationRequested) return;

                // Control widths may only be changed on the UI thread, hence `BeginInvoke`. The
                // callback runs later, so it checks disposal and cancellation again.
                BeginInvoke(new Action(() =>
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    try
                    {
                        // Only direct `Panel` children are resized, and any other control in the
                        // flow panel is skipped. Each panel gets the container width minus 30; for
                        // example, an 800-pixel container gives 770-pixel panels.
                        foreach (var control in fPanelContent.Controls)
                        {
                            // Checked on every iteration, so a newer resize can stop this loop
                            // partway and the next pass will set all widths again.
                            if (IsDisposed || token.IsCancellationRequested) return;
                            if (control is Panel pan)
                            {
                                pan.Width = fPanelContent.Width - 30;
                            }
                        }
                    }
                    catch (Exception ex) { Log.Error(ex, ""); }
                }));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Idempotent through `_isDisposed`. The flag is set before anything else, so background
        /// passes see the form as disposed at once. The resize token is cancelled before it is
        /// disposed, so pending work observes the cancellation rather than racing a disposed
        /// source. Exceptions are logged, not propagated.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;

                // Cancel before `Dispose`: a pass already inside its UI callback still reads
                // `IsCancellationRequested` on this token.
                _resizeToken?.Cancel();
                _resizeToken?.Dispose();
                _resizeToken = null;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Enables the panel of customer-summary sub-options only while the main summary checkbox
        /// is ticked. Their checked states stay as they are.
        /// </summary>
        private void ShowKholaseGardeshCustomer_OnCheckedChanged(object sender, EventArgs e)
        {
            PShowKholaseGardeshCustomer.Enabled = ShowKholaseGardeshCustomer.Checked;
        }

        /// <summary>
        /// The default-misc option can be changed only while invoice-by-code is enabled.
        /// </summary>
        private void CBSellFactorByCode_OnCheckedChanged(object sender, EventArgs e)
        {
            SelectDefMotefareghe.Enabled = CBSellFactorByCode.Checked;
        }

        /// <summary>
        /// The settlement days and reminder spinners are editable only while settlement is switched
        /// on.
        /// </summary>
        private void CBTasviye_OnCheckedChanged(object sender, EventArgs e)
        {
            PNLTasviye.Enabled = CBTasviye.Checked;
        }

        /// <summary>
        /// The extra-product panel follows the show-other-info checkbox.
        /// </summary>
        private void chbOrderSell_ShowOtherInfo_OnCheckedChanged(object sender, EventArgs e)
        {
            pnlExtraProduct.Enabled = chbOrderSell_ShowOtherInfo.Checked;
        }
        
        
        /// <summary>
        /// Enables the min/max price panel from the state of `SegestSellPrice`, not from the
        /// checkbox that raised the event.
        /// </summary>
        private void SegestSellPriceQT_OnCheckedChanged(object sender, EventArgs e)
        {
            PSegestSellPrice.Enabled = SegestSellPrice.Checked;
        }
        
        /// <summary>
        /// Shared focus handler: sets the focused-field background from the application settings
        /// for a `TextBox` or `NumericUpDown`. Other sender types are left unchanged.
        /// </summary>
        private void txtTimeBetween_Enter(object sender, EventArgs e)
        {
            try
            {
                if (sender is TextBox textbox)
                {
                    textbox.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
                }
                else if (sender is NumericUpDown numeric)
                {
                    numeric.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTBackColorFocusedV6;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Counterpart to the enter handler: restores the unfocused background colour on the same
        /// two control types.
        /// </summary>
        private void txtTimeBetween_Leave(object sender, EventArgs e)
        {
            try
            {
                if (sender is TextBox textbox)
                {
                    textbox.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTColorLosetFocuse;
                }
                else if (sender is NumericUpDown numeric)
                {
                    numeric.BackColor = AccountingDal.Settings.ApllicationSettings.APPSettings.TXTColorLosetFocuse;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
