/*
 * Holds the controls of the order settings form and moves their states into the shared settings
 * objects. FetchDataAsync copies each checkbox, text box, numeric box, radio group, combo box and
 * color picker into LocalSetting or CashierSetting.Order. LoadDataAsync sets the loaded flag,
 * fetches active sell price levels and waits for the window handle. From then on, OnResize
 * schedules a delayed background task that widens the content panels on the UI thread, and each
 * new resize cancels the token of the one before it. The checkbox handlers turn dependent panels
 * on and off, and the focus handlers recolor the edit box that gains or loses focus.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Settings.ApllicationSettings;
using AccountingUi.Report.UC.NewUserControls;
using EntityCache.Business.Products;
using FormCustom;
using FormCustom.CurrencyTextBox;
using FormCustom.UC;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Settings.Accounting.UserSettings;

namespace AccountingUi.Setting.Setting.Forms
{
    public partial class frm24_OrderSetting : frmSettingBaseForm
    {
        /// <summary>
        /// Token of the latest scheduled panel resize. OnResize replaces it on each resize, and
        /// Dispose cancels and releases it.
        /// </summary>
        private CancellationTokenSource? _resizeToken;
        /// <summary>
        /// Set once at the start of Dispose so that a second Dispose call, such as the one from the
        /// FormClosed handler, returns at once.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Stays false until LoadDataAsync starts. Until then OnResize returns before doing
        /// anything, so resizes during construction schedule no panel work.
        /// </summary>
        private bool _isLoaded = false;

        /// <summary>
        /// Container for designer-created components. Dispose releases it before calling the base
        /// Dispose.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Shown only while ShowKholaseGardeshCustomer is checked: its Enabled state follows that
        /// checkbox through ShowKholaseGardeshCustomer_OnCheckedChanged.
        /// </summary>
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
        /// <summary>
        /// An empty text here is saved as -1 in LocalSetting.Factors.AddHazine, not as zero.
        /// </summary>
        internal TextBoxFa TXTFactorAddHazine;
        internal Label Label75;
        /// <summary>
        /// An empty text here is saved as -1 in LocalSetting.Factors.KasreRial, not as zero.
        /// </summary>
        internal TextBoxFa TXTFactorKasreRial;
        private UcGroupBox ucGroupBox3;
        private UcCheckBox SegestSellPrice;
        private UcCheckBox SegestSellPriceQT;
        internal Panel PSegestSellPrice;
        /// <summary>
        /// The eight SellNMinSegest and SellNMaxSegest boxes, N from 1 to 8, each map one to one
        /// onto the same-named LocalSetting.Sells properties in FetchDataAsync.
        /// </summary>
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
        /// <summary>
        /// Parent of the section panels. ResizePanelsAsync sets every direct Panel child in it to
        /// this panel's width minus 30.
        /// </summary>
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
        /// <summary>
        /// The four reception radio buttons inside this panel map to
        /// LocalSetting.Factors.ReceptionDef values 0 to 3.
        /// </summary>
        internal Panel PNL_ReceptionDefault;
        internal RadioButton RB_Reception_Enteghal;
        internal RadioButton RB_Reception_Havale;
        internal RadioButton RB_Reception_Check;
        internal RadioButton RB_Reception_Naghd;
        internal Label Label164;
        internal Label Label165;
        internal NumericUpDown TXTTasviyeYad;
        /// <summary>
        /// Holds the two Tasviye numeric boxes and is enabled only while CBTasviye is checked.
        /// </summary>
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
        /// <summary>
        /// Enabled only while chbOrderSell_ShowOtherInfo is checked.
        /// </summary>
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
        private UcCheckBox chbTaxImpactOnCost;
        private UcCheckBox chbShowKholaseGardeshCustomerOnBuy;
        internal Label label15;
        /// <summary>
        /// Supplies a Guid SelectedValue for the buy price level. FetchDataAsync casts it to Guid
        /// and turns Guid.Empty into a null setting.
        /// </summary>
        internal ComboBox cmbBuyPriceType;
        private BindingSource BuyPriceTypeBindingSource;

        /// <summary>
        /// Counts the form as disposed when either this class's own flag or the base control's flag
        /// is set. The polling loops check this before touching the UI.
        /// </summary>
        public bool IsDisposed
        {
            get { return _isDisposed || base.IsDisposed; }
        }
        /// <summary>
        /// Runs at most once, because of _isDisposed. It cancels any pending panel resize before
        /// releasing components, so a queued resize sees the cancelled token and exits. Exceptions
        /// are logged instead of thrown.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;

                _resizeToken?.Cancel();
                _resizeToken?.Dispose();
                _resizeToken = null;

                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Sets _isLoaded at once, before any await, so resizes that happen while data is loading
        /// already schedule panel adjustments. It then fetches active default and system sell price
        /// levels through the business layer.
        /// </summary>
        public override async Task LoadDataAsync(CancellationToken token)
        {
            try
            {
                _isLoaded = true;
                var priceLevelFilter = new ProductPriceLevelFilter
                {
                    IsLoadDefault = true,
                    IsLoadSystem = true,
                    Status = true,
                    Type = PacketParser.Entities.EnPriceLevelType.Sell
                };

                var list = await ProductPriceLevelBusiness.GetAllAsync(ContextGuid, system, priceLevelFilter);
                // Polls every 100 ms until the window handle exists, because BeginInvoke needs a
                // handle. The loop leaves early if the form is disposed or the token is cancelled.
                while (true)
                {
                    if (IsDisposed || token.IsCancellationRequested) return;
                    if (IsHandleCreated) break;
                    await Task.Delay(100);
                }

                // Checked once more after the loop, since the form can be disposed or cancelled
                // between the handle check and posting to the UI thread.
                if (IsDisposed || token.IsCancellationRequested) return;

                this.BeginInvoke(new Action(() =>
                {
                }));
            }
            catch (OperationCanceledException)
            {
                // طبیعی است که خطا ندهیم
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Writes all control values into the settings objects synchronously and returns an already
        /// completed task. All writes share one try block. If one step throws, the exception is
        /// logged, the settings before that step have already been written and the rest keep their
        /// old values.
        /// </summary>
        public override Task FetchDataAsync(CancellationToken token)
        {
            try
            {
                LocalSetting.Factors.KasrRialAuto = CHKFactorKasreRial.Checked;
                // An empty box stores -1 instead of a number. For example, clearing
                // TXTFactorKasreRial saves KasreRial = -1, while "500" saves its Value.
                if (TXTFactorKasreRial.Text == "")
                    LocalSetting.Factors.KasreRial = -1;
                else
                    LocalSetting.Factors.KasreRial = TXTFactorKasreRial.Value;

                LocalSetting.Factors.AddHazineAuto = CHKFactorAddHazine.Checked;
                if (TXTFactorAddHazine.Text == "")
                    LocalSetting.Factors.AddHazine = -1;
                else
                    LocalSetting.Factors.AddHazine = TXTFactorAddHazine.Value;
                // When no item is selected, DefaultPriceLevelGuid keeps its previous value. When
                // Guid.Empty is selected, it is cleared to null.
                if (cmbBuyPriceType.SelectedValue != null)
                {

                    var priceLevel = (Guid)cmbBuyPriceType.SelectedValue;
                    LocalSetting.Buy.DefaultPriceLevelGuid = priceLevel != Guid.Empty ? priceLevel : (Guid?)null;
                }
                LocalSetting.Sells.ShowKholaseGardeshCustomerExceptionMotafareghe = ShowKholaseGardeshCustomerExceptionMotafareghe.Checked;
                LocalSetting.Sells.ShowKholaseGardeshCustomer = ShowKholaseGardeshCustomer.Checked;
                LocalSetting.Sells.ShowKholaseGardeshCustomerSumOfSell = ShowKholaseGardeshCustomerSumOfSell.Checked;
                LocalSetting.Sells.ShowKholaseGardeshCustomerAvgSell3Month = ShowKholaseGardeshCustomerAvgSell3Month.Checked;
                LocalSetting.Buy.ShowKholaseGardeshCustomer = chbShowKholaseGardeshCustomerOnBuy.Checked;
                LocalSetting.Sells.ShowKholaseGardeshCustomerDateAndLastSell = ShowKholaseGardeshCustomerDateAndLastSell.Checked;

                LocalSetting.Sells.SegestSellPrice = SegestSellPrice.Checked;
                LocalSetting.Sells.SegestSellPriceQT = SegestSellPriceQT.Checked;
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
                // Three-way radio groups are read in the order Error, Warning, anything else. If
                // neither Error nor Warning is checked, including when no button in the group is
                // checked, the result is None.
                if (rbSellWarning_LowerThanBahayeTamamShodeh_error.Checked)
                    LocalSetting.Factors.Sell_LowerThanBahayeTamamShodeh = PacketParser.Entities.ReturnedState.Error;
                else if (rbSellWarning_LowerThanBahayeTamamShodeh_warning.Checked)
                    LocalSetting.Factors.Sell_LowerThanBahayeTamamShodeh = PacketParser.Entities.ReturnedState.Warning;
                else LocalSetting.Factors.Sell_LowerThanBahayeTamamShodeh = PacketParser.Entities.ReturnedState.None;

                if (rbSellWarning_LowerThanBahayeTamamShodeh_Med_Error.Checked)
                    LocalSetting.Factors.Sell_LowerThanBahayeTamamShodeh_Med = PacketParser.Entities.ReturnedState.Error;
                else if (rbSellWarning_LowerThanBahayeTamamShodeh_Med_Warning.Checked)
                    LocalSetting.Factors.Sell_LowerThanBahayeTamamShodeh_Med = PacketParser.Entities.ReturnedState.Warning;
                else LocalSetting.Factors.Sell_LowerThanBahayeTamamShodeh_Med = PacketParser.Entities.ReturnedState.None;

                // NumericUpDown.Value is a decimal, so it is converted to the double type of the
                // setting.
                LocalSetting.Sells.OrderSellDefaultQT = (double)Sell_OrderSellDefaultQT.Value;
                LocalSetting.Factors.NewFactorAfterSave = CMBNewFactorAfterSave.Checked;
                LocalSetting.Factors.ViewPRDForm = CMBADDPRD.Checked;
                LocalSetting.Factors.PRDJozee = CMBPRDJozee.Checked;
                LocalSetting.Factors.InsertPRDQT = CMBInsertPRDQT.Checked;
                LocalSetting.Factors.ViewBankNumber = CMBBankNumber.Checked;
                LocalSetting.Factors.ShowBuyHazine = CMBBuyHazine.Checked;
                if (rbPrdTekrari_Error.Checked)
                    LocalSetting.Factors.PrdTekrari = PacketParser.Entities.ReturnedState.Error;
                else if (rbPrdTekrari_Warning.Checked)
                    LocalSetting.Factors.PrdTekrari = PacketParser.Entities.ReturnedState.Warning;
                else LocalSetting.Factors.PrdTekrari = PacketParser.Entities.ReturnedState.None;
                LocalSetting.Factors.Tasviye = CBTasviye.Checked;
                // Casting decimal to int drops any fraction, so a value of 2.7 would be saved as
                // 2.
                LocalSetting.Factors.TasviyeDay = (int)TXTTasviyeDay.Value;
                LocalSetting.Factors.TasviyeYadavari = (int)TXTTasviyeYad.Value;
                // Maps the reception radios to numbers: Naghd 0, Check 1, Havale 2, Enteghal 3. If
                // none is checked, the value falls back to 1, the same as Check.
                if (RB_Reception_Naghd.Checked)
                    LocalSetting.Factors.ReceptionDef = 0;
                else if (RB_Reception_Check.Checked)
                    LocalSetting.Factors.ReceptionDef = 1;
                else if (RB_Reception_Havale.Checked)
                    LocalSetting.Factors.ReceptionDef = 2;
                else if (RB_Reception_Enteghal.Checked)
                    LocalSetting.Factors.ReceptionDef = 3;
                else
                    LocalSetting.Factors.ReceptionDef = 1;

                LocalSetting.Sells.FactorByCode = CBSellFactorByCode.Checked;
                LocalSetting.Sells.SelectDefMotefareghe = SelectDefMotefareghe.Checked;
                LocalSetting.Factors.NewSerial = CBNewSerial.Checked;
                LocalSetting.Factors.BackSell2Sell = CBBackSell2Sell.Checked;
                LocalSetting.Factors.ForceCreditLimit = chbForceCreditLimit.Checked;
                LocalSetting.Sells.AddTolidAfterNegativeOrder = chbTolidAfterOrder.Checked;
                // Inverted on purpose: a checked chbOriginalPrice saves AddOriginalPriceToOrder as
                // false, and an unchecked one saves true.
                LocalSetting.Sells.AddOriginalPriceToOrder = !chbOriginalPrice.Checked;

                //رنگ فروش
                CashierSetting.Order.OrderSellColor = ucSellColor.HexColor;
                // The color pickers are saved into CashierSetting.Order as hex color values, not
                // into LocalSetting like the other settings.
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
                LocalSetting.Factors.OrderSellIntroductionMethod = chbOrderSell_IntrodutionMethod.Checked;
                LocalSetting.Factors.OrderSellShowOtherInformations = chbOrderSell_ShowOtherInfo.Checked;
                LocalSetting.Factors.ExcessServiceStaticPrice = rbtnExcessServiceStaticPrice.Checked;
                LocalSetting.Factors.ExcessServiceDynamicPrice = rbtnExcessServiceDynamicPrice.Checked;
                // With no entity chosen, the excess service product is stored as Guid.Empty
                // instead of null.
                LocalSetting.Factors.ExcessServiceProductGuid = ucExcessService.Guid ?? Guid.Empty;
                LocalSetting.Factors.ShowOrderShortCutKey = chb_Order_ShowShortcutKey.Checked;
                LocalSetting.Factors.IsTaxImpactOnCost = chbTaxImpactOnCost.Checked;

                // Unlike the earlier radio groups, these three store default(ReturnedState) when
                // neither Error nor Warning is checked, instead of naming None.
                if (rbtnOutstanding_Order_Error.Checked)
                    LocalSetting.Factors.Outstanding_Order = PacketParser.Entities.ReturnedState.Error;
                else if (rbtnOutstanding_Order_Warning.Checked)
                    LocalSetting.Factors.Outstanding_Order = PacketParser.Entities.ReturnedState.Warning;
                else LocalSetting.Factors.Outstanding_Order = default(PacketParser.Entities.ReturnedState);

                if (rbtnBackSell_WithoutDesc_Error.Checked)
                    LocalSetting.Factors.BackSell_WithoutDesc = PacketParser.Entities.ReturnedState.Error;
                else if (rbtnBackSell_WithoutDesc_Warning.Checked)
                    LocalSetting.Factors.BackSell_WithoutDesc = PacketParser.Entities.ReturnedState.Warning;
                else LocalSetting.Factors.BackSell_WithoutDesc = default(PacketParser.Entities.ReturnedState);

                if (rbtnSell_WithoutDesc_Error.Checked)
                    LocalSetting.Factors.Sell_WithoutDesc = PacketParser.Entities.ReturnedState.Error;
                else if (rbtnSell_WithoutDesc_Warning.Checked)
                    LocalSetting.Factors.Sell_WithoutDesc = PacketParser.Entities.ReturnedState.Warning;
                else LocalSetting.Factors.Sell_WithoutDesc = default(PacketParser.Entities.ReturnedState);

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Runs on a thread-pool thread started by OnResize. It waits, waits for the handle, then
        /// posts the width change to the UI thread. The token is checked after each wait and inside
        /// the posted delegate, so a newer resize or a dispose stops older work.
        /// </summary>
        private async Task ResizePanelsAsync(CancellationToken token)
        {
            try
            {
                // تاخیر تصادفی
                await Task.Delay(new Random().Next(100, 250));
                // The delay is 100 to 249 ms, because Random.Next excludes its upper bound.
                // Several resizes in quick succession therefore cancel each other before any of
                // them reaches the UI.
                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // انتظار برای ساخته شدن هندل
                while (true)
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    if (IsHandleCreated)
                        break;

                    // Polls every 100 ms, as in LoadDataAsync, because BeginInvoke needs a created
                    // handle.
                    await Task.Delay(100);
                }

                if (IsDisposed || token.IsCancellationRequested)
                    return;

                // اجرای UI thread
                this.BeginInvoke(new Action(() =>
                {
                    // Checked again on the UI thread, since the token may have been cancelled
                    // while the delegate was queued.
                    if (IsDisposed || token.IsCancellationRequested)
                        return;

                    try
                    {
                        // Only direct Panel children are resized. Other control types in
                        // fPanelContent keep their width.
                        foreach (var control in fPanelContent.Controls)
                        {
                            if (IsDisposed || token.IsCancellationRequested)
                                return;

                            if (control is Panel panel)
                            {
                                // For example, a content width of 800 gives each panel a width of
                                // 770. The 30-pixel margin keeps the panels narrower than their
                                // flow container.
                                panel.Width = fPanelContent.Width - 30;
                            }
                        }
                    }
                    catch (OperationCanceledException)
                    {
                        // نیازی به لاگ نیست
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                }));
            }
            catch (OperationCanceledException)
            {
                // طبیعی است که خطا ندهیم
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Ignored until LoadDataAsync has set _isLoaded. After that, the base resize runs between
        /// SuspendDrawing and ResumeDrawing, and a panel resize is scheduled in the background.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            try
            {
                if (!_isLoaded)
                    return;

                this.SuspendDrawing();
                base.OnResize(e);

                // Cancelling the previous token stops the adjustment still pending from the last
                // resize, so mainly the newest size is applied.
                _resizeToken?.Cancel();
                // The new source also cancels itself after 60 seconds, which bounds how long the
                // handle-wait loop in ResizePanelsAsync can keep polling.
                _resizeToken = new CancellationTokenSource(TimeSpan.FromSeconds(60));
                var token = _resizeToken.Token;

                // Fire-and-forget: the returned task is discarded, and ResizePanelsAsync catches
                // and logs its own exceptions.
                _ = Task.Run(() => ResizePanelsAsync(token));

                this.ResumeDrawing();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }


        /// <summary>
        /// Passes the context, global settings and cashier settings to the base form, which exposes
        /// them as ContextGuid, LocalSetting and CashierSetting. Then it builds the designer
        /// controls.
        /// </summary>
        public frm24_OrderSetting(string contextGuid, PacketParser.Settings.Accounting.AccGlobalSettings setting, UserSettings cashierSetting)
          : base(contextGuid, setting, cashierSetting)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Disposes the form as soon as it closes. The _isDisposed guard makes any later Dispose
        /// call a no-op.
        /// </summary>
        private void frm09_KioskSetting_FormClosed(object sender, FormClosedEventArgs e)
        {
            Dispose(true);
        }

        private void ShowKholaseGardeshCustomer_OnCheckedChanged(object sender, EventArgs e)
        {
            PShowKholaseGardeshCustomer.Enabled = ShowKholaseGardeshCustomer.Checked;
        }

        private void CBSellFactorByCode_OnCheckedChanged(object sender, EventArgs e)
        {
            SelectDefMotefareghe.Enabled = CBSellFactorByCode.Checked;
        }

        private void CBTasviye_OnCheckedChanged(object sender, EventArgs e)
        {
            PNLTasviye.Enabled = CBTasviye.Checked;
        }

        private void chbOrderSell_ShowOtherInfo_OnCheckedChanged(object sender, EventArgs e)
        {
            pnlExtraProduct.Enabled = chbOrderSell_ShowOtherInfo.Checked;
        }

        private void SegestSellPriceQT_OnCheckedChanged(object sender, EventArgs e)
        {

            // Enables the price suggestion panel according to SegestSellPrice's checked state,
            // although this handler is named after SegestSellPriceQT.
            PSegestSellPrice.Enabled = SegestSellPrice.Checked;
        }
        /// <summary>
        /// Shared focus handler for text and numeric boxes. Controls of other types are left
        /// unchanged.
        /// </summary>
        private void txtTimeBetween_Enter(object sender, EventArgs e)
        {
            try
            {
                if (sender is TextBox txt)
                    txt.BackColor = APPSettings.TXTBackColorFocusedV6;
                else if(sender is NumericUpDown num)
                    num.BackColor = APPSettings.TXTBackColorFocusedV6;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Restores the unfocused background for the same two control types handled on enter.
        /// </summary>
        private void txtTimeBetween_Leave(object sender, EventArgs e)
        {
            try
            {
                if (sender is TextBox txt)
                    txt.BackColor = APPSettings.TXTColorLosetFocuse;
                else if (sender is NumericUpDown num)
                    num.BackColor = APPSettings.TXTColorLosetFocuse;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
    }
}
