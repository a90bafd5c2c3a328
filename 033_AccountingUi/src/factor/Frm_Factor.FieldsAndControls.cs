/*
 * Holds the control fields and per-order state of an invoice form that edits one OrderBusiness,
 * plus the async helpers that load, recolor, tax-check and finalize it. LoadDataAsync fills the
 * payment panel, customer, price-level and status parts from _order, and may close the form when
 * the user cancels a prompt. FinalizeAsync records a save result, takes a fresh _originalObject
 * clone on success and completes the caller's TaskCompletionSource before raising close or
 * continue. For some insert saves it then prints a sanad report. Dispose cancels the four
 * cancellation sources and unhooks grid, barcode, selector and static order events; unless
 * DialogResult is OK, it also passes _order and _originalObject to OrderMapper.
 */
using PayamakUi;
using AccountingDal.Access.Interfaces;
using AccountingDal.Settings.ApllicationSettings.Asnaf;
using AccountingUi.BarCode;
using AccountingUi.Desc;
using AccountingUi.Factor.Assistance;
using AccountingUi.Factor.PosFactor.Payment;
using AccountingUi.factor.Sell;
using AccountingUi.factor.UC;
using AccountingUi.Hesab.Forms.Sanad.Chek;
using AccountingUi.Hesab.Forms.UC.MoeinTafsilSelect;
using AccountingUi.Hesab_Specify.UI.UC;
using AccountingUi.MoeinSelect;
using AccountingUi.PayamakGateway;
using AccountingUi.ReportFrms.Factor;
using AccountingUi.SanadStatusReport;
using AccountingUi.SanadUi;
using AccountingUi.UpdateAndNews.Download;
using BackUp;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.ChangeDate;
using EntityCache.Business.Core;
using EntityCache.ClsCache;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using FormCustom;
using FormCustom.CurrencyTextBox;
using FormCustom.FormExtention;
using MessageMySqlDatabase;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Icomparable;
using PacketParser.Enums;
using PacketParser.Extends;
using PacketParser.ManageRequests.Flows.V1;
using PacketParser.Settings.Accounting;
using ScaleUi_CSharp.Services;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Etebar.Dialog;
using static AccountingDal.Settings.ApllicationSettings.AccountingGlobalSetting;
using static FormCustom.Crm;
using static PacketParser.Entities.Document;
using static PacketParser.Utility;
using static PacketParser.Utilities;
using WinFormUtilities = FormCustom.Utilities;

namespace AccountingUi.factor
{
    public partial class Frm_Factor : MessageSenderCacheBaseForm
    {
        /// <summary>
        /// Makes Dispose run its unhooking and mapping once; a second call returns at the check.
        /// </summary>
        private bool _isDisposed = false;

        #region LoadServices

        private MonthDaysCache _monthDaysCache;
        /// <summary>
        /// Each of these four sources is cancelled, disposed and set to null in Dispose, so work
        /// still holding one of their tokens sees cancellation when the form goes away.
        /// </summary>
        private CancellationTokenSource _refreshSumToken;
        private CancellationTokenSource _changeUiColorToken;
        /// <summary>
        /// FinalizeAsync cancels and replaces this source after every successful save, so work tied
        /// to the old token stops.
        /// </summary>
        private CancellationTokenSource _accessToken;
        private CancellationTokenSource _saveTempToken;
        private TaskCompletionSource<bool> loadInvokeFinished;

        #endregion LoadServices

        /// <summary>
        /// Reads straight through to _order, so it only has a value once _order has been assigned.
        /// </summary>
        public Guid Guid => _order.Guid;


        /// <summary>
        /// Write-only: one flag sets both Enabled and Visible on the four step buttons, so a hidden
        /// button is also disabled.
        /// </summary>
        public bool Dec_IncreaseVisible
        {
            set
            {
                BTNDec1.Enabled = value;
                BTNDec10.Enabled = value;
                BTNInc1.Enabled = value;
                BTNInc10.Enabled = value;
                BTNDec1.Visible = value;
                BTNDec10.Visible = value;
                BTNInc1.Visible = value;
                BTNInc10.Visible = value;
            }
        }

        private bool _userChangedSanadNo;
        /// <summary>
        /// Set to true in FinalizeAsync after a successful save.
        /// </summary>
        private bool _orderHasBeenSaved;
        private bool _orderHasBeenDeleted;

        /// <summary>
        /// LoadDataAsync reads Access.FactorMix when deciding whether BTNNewFactor stays enabled,
        /// so this must be set before that call.
        /// </summary>
        public IMenuAccess Access { get; private set; }

        /// <summary>
        /// The order being edited; almost every helper here reads or writes it and assumes it is
        /// not null.
        /// </summary>
        private OrderBusiness _order;
        /// <summary>
        /// Clone of _order taken after each successful save in FinalizeAsync; Dispose hands it to
        /// OrderMapper together with _order when the dialog did not end with OK.
        /// </summary>
        private OrderBusiness _originalObject;
        private bool? _Print;

        #region Access

        /// <summary>
        /// Dispose unhooks BarCodeDetectEvent from this input when it is set.
        /// </summary>
        private BarCode.Input _BarCode;

        #endregion Access


        private ReportsService reportsService;

        /// <summary>
        /// Dispose removes its SubButton_Click handler and drops the reference.
        /// </summary>
        private DevComponents.DotNetBar.ButtonItem _subButton;

        #region Controls

        /// <summary>
        /// Disposed in Dispose just before base.Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        internal GroupBox Gb_Info;
        internal DevComponents.DotNetBar.ButtonX BTNSave;
        internal Label LBLFactorNumber;
        internal Label Label17;
        internal LinkLabel LBLDate;
        internal Label Label12;
        internal GroupBox GBRec_Pard;
        internal TextBox TXTDiscountPercent;
        internal Label Label14;
        internal DescriptionTextBox TXTDescription;
        internal TextBoxFa TXTMandeSum;
        internal TextBoxFa TXTPard_RecSum;
        internal GroupBox GroupBox_Khazane;
        internal Label LBLKhazaneSum;
        internal Label LB_SumKhazaneTitle;
        internal Button BTN_AddKhazane;
        internal Label LBLHavale;
        internal Label LBLNaghd;
        internal Label LBLCheckSH;
        internal Label LB_havaleTitle;
        internal Label LB_NaghdTitle;
        internal Label LB_CheckSHTitle;
        internal TextBoxFa TXTTotalSum;
        internal TextBoxFa TXTDiscount;
        internal Label Label1;
        internal TextBoxFa TXTSum;
        internal Label Label16;
        internal Label LBL_Pard_Recc_sum;
        internal Label Label5;
        internal Label Label3;
        internal Label Label2;
        internal Panel Panel1;
        internal StatusStrip StatusStrip1;
        internal ToolStripSplitButton TSBDelete;
        internal ToolStripSeparator ToolStripSeparator1;
        internal ToolStripSplitButton TSBPrint;
        internal ToolStripSplitButton TSBCancel;
        /// <summary>
        /// Dispose detaches the current-changed, visitor-changed and changed handlers from this
        /// grid.
        /// </summary>
        private ClsFactorGrid DGrid;
        internal ToolStripStatusLabel ToolStripStatusLabel1;
        internal ToolStripStatusLabel LBLUserName;
        internal LinkLabel LblTel2_value;
        internal Label LblTel2_title;
        internal Label Label21;
        internal LinkLabel LblTel1_value;
        internal Label LblTel1_title;
        internal LinkLabel LBLAdd;
        internal ToolStripSplitButton toolStripSplitButton1;
        internal TabControl TabControl1;
        internal TabPage tpOrder;
        internal TabPage tpSanad;
        internal UCSanad UcSanad1;
        internal UCSelectBazaryab TXTVisitor;
        internal Label lblVisitorTitle;
        internal LinkLabel LBLVisitor;
        internal TextBox TXTTaxPercent;
        internal TextBoxFa TXTTaxPrice;
        internal Label Label18;
        private TextBox TXTSanadNO;
        internal Label label13;
        internal Button BTNDec1;
        internal Button BTNInc1;
        internal Button BTNDec10;
        internal Button BTNInc10;
        internal Button BTNCheckDarRah;
        internal Button BTNGhest;
        internal Button BTNNewFactor;
        internal DescriptionTextBox TXTSearch;
        internal Label Label27;
        internal TextBox TXTTasviye;
        internal Label LB_Tasviye;
        private ToolStripStatusLabel StatusStripMandeh;
        internal ToolStripStatusLabel LBLBeforeAccount;
        internal ToolStripStatusLabel ToolStripStatusLabel6;
        internal ToolStripStatusLabel LBLAfterAccount;
        internal ToolStripStatusLabel ToolStripStatusLabel5;
        internal ToolStripStatusLabel LBLCurrentAccount;
        internal TextBox TXTHamlAndHazine_Percent;
        internal TextBoxFa TXTHamlAndHazine;
        internal Label LBLHazine;
        /// <summary>
        /// LoadDataAsync calls Set on it with the order, adding the customer's search settings when
        /// a customer is found.
        /// </summary>
        internal UC_SellSandogh UC_SellSandogh2;
        internal Label Lbl_UcSellSandoogh2;
        internal PictureBox PIC;
        internal Button BTNAddNewRow;
        internal Button BTNEditCurrentRow;
        internal Button BTNDeleteRow;
        private FlowLayoutPanel flowLayoutPanel1;
        private Panel panel3;
        private Panel PnlDiscount;
        private Panel PnlTax;
        internal Label label4;
        private Panel PnlKeraye;
        internal Label label8;
        private Panel PnlKerayeBestankar;
        private Panel PnlTotalSum;
        private Panel PnlRec_PardakhtSum;
        private Panel PnlFactorRem;
        private Button BTNListAsnad;
        private Button BTNAddNewServiceRow;
        private TextBox Txt_SellerFactorNO;
        private Label LBL_SellerFacorNO;
        private Label LblChekM;
        private Label LbCheckMtitle;
        internal GroupBox groupBox1;
        private Label label6;
        private Label label7;
        internal PictureBox pictureBox1;
        internal GroupBox groupBox2;
        private Label label26;
        private Label label28;
        internal PictureBox pictureBox2;
        private Button button4;
        internal Label label29;
        internal Label label30;
        internal Button button5;
        internal Button button6;
        internal Label label31;
        internal Label label32;
        internal Label label33;
        internal Label label34;
        internal Label label35;
        internal Label label36;
        private Button button1;
        internal Label label9;
        internal Label label10;
        internal Button button2;
        internal Button button3;
        internal Label label11;
        internal Label label19;
        internal Label label20;
        internal Label label22;
        internal Label label23;
        internal Label label24;
        internal StatusStrip statusStrip2;
        internal ToolStripSplitButton BtnAbtal;
        internal ToolStripSeparator toolStripSeparator2;
        internal ToolStripDropDownButton btnprint;
        internal ToolStripDropDownButton TSSabeghe;
        internal ToolStripSplitButton BtnCancel;
        internal ToolStripSplitButton toolStripSplitButton6;
        internal ToolStripStatusLabel ToolStripStatusLabel2;
        internal ToolStripStatusLabel LBLBefore;
        internal ToolStripStatusLabel toolStripStatusLabel4;
        internal ToolStripStatusLabel LBLAfter;
        internal ToolStripStatusLabel toolStripStatusLabel8;
        internal ToolStripStatusLabel LBLCurrent;
        internal ToolStripStatusLabel toolStripStatusLabel10;
        internal ToolStripStatusLabel LBLUserFactor;
        internal GroupBox grpOperation;
        internal Label LBLFactorCounter;
        internal ToolStripSplitButton BtnSood;
        private ToolStripMenuItem BtnKala;
        private ToolStripMenuItem BtnCustomer;
        private ToolStripMenuItem BtnKalaCustomer;
        private CheckBox chbIsTemp;
        internal DevComponents.DotNetBar.ButtonX btnSaveCash;
        private ToolStripMenuItem mnuMrt;
        private ToolStripMenuItem mnuPdf;
        private ToolStripMenuItem mnuImage;
        private ToolStripMenuItem mnuExcell;
        private ToolStripSeparator toolStripSeparator3;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem mnuDesign;
        /// <summary>
        /// LoadDataAsync points this selector at the Tafsil list and preselects the order's
        /// TafsilGuid; Dispose unhooks its Moein and Tafsil selection events.
        /// </summary>
        private UcTafsilMoeinSelector_TextBox ucTafsilSelecteor;
        internal ToolStripSplitButton toolStripSplitButton2;
        private ToolStripMenuItem mnuDataCollector;
        private CheckBox chbSanadAffective;
        private CheckBox chbKardexAffective;
        private PictureBox picInformation;
        internal Button btnCoupon;
        internal Label label15;
        private PictureBox picTax;
        private UcSanadStatusReportSelect ucSanadStatusReportSelect1;
        private PictureBox picCompare;
        private PictureBox picNote;
        private Label lblValidityDate;
        private DateBoxFa txtValidityDate;
        internal NumericUpDown txtValidityMinute;
        internal NumericUpDown txtValidityHour;
        internal Label lblValidityDot;

        #endregion Controls

        /// <summary>
        /// آیا حالت نمایش فعال باشد
        /// </summary>
        public bool IsViewMode { get; private set; }

        /// <summary>
        /// Set from the argument passed to LoadDataAsync.
        /// </summary>
        public bool ChangePishFactorToOrder { get; private set; }

        /// <summary>
        /// cl is a breadcrumb: each stage stores a step number, and the single catch logs it as
        /// "#Line_n", so a throw while unhooking the grid logs "#Line_3". The numbers are not in
        /// execution order (10 comes before 7). Because all steps share one try, an exception stops
        /// every later step, including base.Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            var cl = 0;

            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;

                cl = 1;
                OK_Click -= BTNSave_Click;

                if (_subButton is not null)
                {
                    _subButton.Click -= SubButton_Click;
                    _subButton = null;
                }
                // Cancel comes before Dispose so pending work gets the signal; nulling the field
                // keeps any later Cancel from hitting a disposed source, which throws
                // ObjectDisposedException.
                _changeUiColorToken?.Cancel();
                _changeUiColorToken?.Dispose();
                _changeUiColorToken = null;

                cl = 2;
                _refreshSumToken?.Cancel();
                _refreshSumToken?.Dispose();
                _refreshSumToken = null;
                _accessToken?.Cancel();
                _accessToken?.Dispose();
                _accessToken = null;

                _saveTempToken?.Cancel();
                _saveTempToken?.Dispose();
                _saveTempToken = null;

                cl = 3;
                if (DGrid is not null)
                {
                    DGrid.OnCurrentChanged -= DGrid_OnCurrentChanged;
                    DGrid.OnVisitorChanged -= DGrid_OnVisitorChanged;
                    DGrid.OnChanged -= DGrid_OnChanged;
                }
                cl = 4;
                if (_BarCode is not null)
                    _BarCode.BarCodeDetectEvent -= _BarCode_BarCodeDetectEvent;

                cl = 5;
                if (UC_SellSandogh2 is not null)
                {
                    UC_SellSandogh2.OnFareChanged -= UC_SellSandogh2_OnFareChanged;
                }
                cl = 6;
                if (BTNSave is not null)
                    OK_Click -= BTNSave_Click;

                cl = 10;

                // A result other than OK means no accepted save ended the dialog; the order and
                // its saved clone are then passed to OrderMapper, and any synchronous failure is
                // logged with "#Line_8".
                if (DialogResult != DialogResult.OK)
                {
                    cl = 7;
                    try
                    {
                        cl = 8;
                        OrderMapper.Instance.MapAsync(ContextGuid, _order, _originalObject);
                    }
                    catch (Exception ex)
                    {
                        WebErrorLog.Instance.StartLog(ex, "#Line_" + cl);
                    }
                }

                cl = 11;
                if (_order is not null)
                {
                    cl = 12;
                    // These are static events on the shared aggregator's OrderBusiness; a static
                    // event keeps every subscriber reachable, so without this the closed form
                    // stays in memory and keeps receiving sum and Tolid changes.
                    GetCache(ContextGuid).BusinessAggregator.OrderBusiness.OnSumChanged_static -= _order_OnSumChanged;

                    cl = 13;
                    GetCache(ContextGuid).BusinessAggregator.OrderBusiness.OnTolidChanged_static -= _order_OnTolidChanged;
                    cl = 14;

                }
                cl = 15;
                if (ucTafsilSelecteor is not null)
                {
                    ucTafsilSelecteor.MoeinSelected -= UcTafsilSelecteor_MoeinSelected;
                    ucTafsilSelecteor.TafsilSelected -= UcTafsilSelecteor_TafsilSelected;
                }

                if (ucSanadStatusReportSelect1 is not null)
                {
                    ucSanadStatusReportSelect1.OnId2Changed -= UcSanadStatusReportSelect1_OnId2Changed;
                }


                components?.Dispose();
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "#Line_" + cl);
            }
        }


        #region static  &  overload methods



        /// <summary>
        /// Passes 0 and the caller's token to the order's AddToRecent; cancelling _saveTempToken
        /// ends a pending call.
        /// </summary>
        private async Task SaveTempAsync(CancellationToken token)
        {
            await _order.AddToRecent(0, token);
        }



        /// <summary>
        /// Loads the Tafsil first because SetFormConfirmLevelColorAsync reads _order.TafsilGuid. It
        /// then refreshes the date label through Calendar.MiladiToCalture and the user label, and
        /// writes differencePriceTafsilAndKardex with "n0": grouped digits, no decimals, so
        /// 1234567.8 shows as "1,234,568" under a culture with comma grouping.
        /// </summary>
        private async Task SetColorFrmFactorAsync(Color color, CancellationToken token)
        {
            await _order.GetTafsilAsync(system, "", token);
            await ItemForm.SetFormConfirmLevelColorAsync(this, _order.TafsilGuid, 10, color, "", token);
            LBLDate.Text = Calendar.MiladiToCalture(_order.GetDate());
            LBLUserName.Text = await _order.GetWhichUserAsync(system, "", token);

            LBLCurrent.ForeColor = color;
            LBLBefore.Text = _order.differencePriceTafsilAndKardex.ToString("n0");
        }

        /// <summary>
        /// Chooses a color from _order.FactorType. The Sell-with-Return-argument test must stay
        /// above the plain Sell test; swapped, a Sell order given Return would get LightBlue. Only
        /// the plain Sell branch hides mnuDataCollector, any unmatched type gets White, and every
        /// call passes a default token, so it cannot be cancelled.
        /// </summary>
        private async Task SetColorFrmFactorAsync(Document strFactorType)
        {
            if (_order.FactorType == Document.Sell && strFactorType == Document.Return)
            {
                await SetColorFrmFactorAsync(Color.FromArgb(154, 205, 50), default);
            }
            else if (_order.FactorType == Document.Sell)
            {
                await SetColorFrmFactorAsync(Color.LightBlue, default);
                mnuDataCollector.Visible = false;
            }
            else if (_order.FactorType == Document.Buy)
            {
                await SetColorFrmFactorAsync(Color.FromArgb(30, 197, 132), default);
            }
            else if (_order.FactorType == Document.Return)
            {
                await SetColorFrmFactorAsync(Color.LightBlue, default);
            }
            else if (_order.FactorType == Document.VoroudAndKonsinType)
            {
                await SetColorFrmFactorAsync(Color.FromArgb(0, 124, 0), default);
            }
            else if (_order.FactorType == Document.SandoghDari)
            {
                await SetColorFrmFactorAsync(Color.Goldenrod, default);
            }
            else if (_order.FactorType == Document.Return_Kharid)
            {
                await SetColorFrmFactorAsync(Color.CadetBlue, default);
            }
            else
            {
                await SetColorFrmFactorAsync(Color.White, default);
            }
        }

        /// <summary>
        /// Order of steps matters: reception setup, customer and search settings, Tafsil selector,
        /// price level, button states, store settings, description, payment setup, barcode mode,
        /// visitor, then status. The VIP prompt returns early on Cancel and skips everything after
        /// it.
        /// </summary>
        private async Task LoadDataAsync(bool changePishFactorToOrder, CancellationToken token = default)
        {
            this.ChangePishFactorToOrder = changePishFactorToOrder;

            // EnablePardakhtAsync runs later and sets the same panel and label texts, so its texts
            // are the ones left showing once loading finishes.
            await EnableReceptionAsync();

            EntityCache.Business.LocalSetting.From.Buy buyLocalSettings =
                 await EntityCache.Business.LocalSetting.From.Buy.GetCurrentAsync(this.ContextGuid);

            EntityCache.Business.CusCompactBusiness cus = await _order.GetCusInfoAsync(system, token);

            if (cus is not null)
            {
                // With IncludeAllCustomer on in the buy settings, both creditor and debtor flags
                // in the customer's sell search settings are switched on before those settings
                // reach UC_SellSandogh2.
                if (buyLocalSettings.IncludeAllCustomer)
                {
                    cus.CusBaseSearchSetting.SearchForSell.ShowCreditor = true;
                    cus.CusBaseSearchSetting.SearchForSell.ShowDebtor = true;
                }

                UC_SellSandogh2.Set(_order, cus.CusBaseSearchSetting);
                /// کل
                this.SetHsTafsilInfo(cus.Kol);
                this.SetHsTafsilInfo(cus.Moein);
                this.SetHsTafsilInfo(cus);
            }
            else
            {
                // Without a customer the control gets only the order and no search settings.
                UC_SellSandogh2.Set(_order);
            }

            // The selector is bound to the Tafsil list type under a fixed menu-tree Guid.
            var fInfo = new FInfo(system, TypeList.Tafsil);
            fInfo.menuDarakhtGuid = new Guid("66666666-cab0-466b-979e-3531527ebdc1");
            this.ucTafsilSelecteor.SetFInfo(fInfo, _order.TafsilGuid);


            #region IsVip

            EntityCache.Business.LocalSetting.From.Sell sellLocalSettings =
                await EntityCache.Business.LocalSetting.From.Sell.GetCurrentAsync(this.ContextGuid);

            // In VIP mode the prompt appears only when the order has a price level with a
            // non-empty Guid, and SetListPriceTypeAsync is not called on this path.
            if (sellLocalSettings.IsVIP)
            {
                PRList priceLevel = await _order.GetPriceLevelAsync(system, "", false, token);

                if (priceLevel is not null &&
                    priceLevel.Guid != Guid.Empty)
                {
                    var want_newPrice = FormCustom.Message.Show(
                        MsgForms.MessageType.Information,
                        MsgForms.MessageStartupLocation.CenterScreen,
                        MsgForms.MessageButtons.YesNoNCancel,
                        PacketParser.Utilities.GetTranslate(
                        "ویژه هستید؟"),
                        "");

                    // Cancel marks the dialog cancelled, closes the form and returns, so none of
                    // the later setup runs.
                    if (want_newPrice == DialogResult.Cancel)
                    { //user has been colsed from this message
                        this.DialogResult = DialogResult.Cancel;
                        this.Close();
                        return;
                    }
                    else if (want_newPrice == DialogResult.Yes && cus is not null)
                    {
                        // The flag is toggled only when the customer load above returned a value.
                        cus.IsVip = !cus.IsVip;
                        // The save result is discarded; the toggled flag is written back to the
                        // customer record.
                        _ = await cus.SaveAsync(system, token, "");
                    }
                }
            }
            else if (currentMenuItem is not null &&
                currentMenuItem.PackageFeatureDetailGuid == new Guid("LRRLRLRLRLRLRL1111111111RLRLRLRLRLRLRL"))
            {
                // A menu item matching this feature Guid gets a fixed price level; every other
                // non-VIP case falls through to the default PriceLevel.Guid.
                await SetListPriceTypeAsync(new Guid("9dac2a88-2387-434f-9703-cwwwww1f96f3"));
            }
            else
            {
                await SetListPriceTypeAsync(PriceLevel.Guid);
            }
            #endregion


            // Stays enabled only when it already was, the order is enabled and the FactorMix
            // access check passes for this factor type; once false, this line cannot turn it back
            // on.
            BTNNewFactor.Enabled = _order.Enabled && BTNNewFactor.Enabled && ForceCheckAccess(
                this.Access.FactorMix, _order.FactorType);

            this.Hide_FormControls();

            // Coupons apply only to enabled Sell orders.
            btnCoupon.Enabled = _order.Enabled && (_order.FactorType == Document.Sell);

            var store = GetCache(this.ContextGuid).BusinessAggregator.StoreStcSettingBusiness;
            // The four store settings are fetched only when all four are null; if any one is
            // already set, none are replaced. Each is a separate GetAsync call.
            if (_order.StoreStcPointSetting is null && _order.StorePoint2FSetting is null && _order.StorePoint3FSetting is null && _order.StorePoint4FSetting is null)
            {
                _order.StoreStcPointSetting = await store.GetAsync(system);
                _order.StorePoint2FSetting = await store.GetAsync(system);
                _order.StorePoint3FSetting = await store.GetAsync(system);
                _order.StorePoint4FSetting = await store.GetAsync(system);
            }

            //Description
            TXTDescription.Text = _order.Description;
            TXTDescription.BringToFront();

            TXTTasviye.Text = _order.DisPercent;

            await EnablePardakhtAsync();
            // The remainder panel shows only for Buy and Return_Part orders.
            PnlFactorRem.Visible = _order.FactorType.In(Document.Buy, Document.Return_Part);

            // IsBarCode follows the current menu item's feature Guid; in that mode the grid cannot
            // activate cells, and FinalizeAsync later requires IsBarCode before printing a
            // Remittance.
            IsBarCode = (currentMenuItem is not null && currentMenuItem.PackageFeatureDetailGuid == new Guid("LRRLRLRLRLRLRL1111111100RLRLRLRLRLRLRL"));
            if (IsBarCode)
            {
                DGrid.CanActiveCell = false;
            }

            // For company type 1, custom fields are loaded and the visitor box and label are
            // filled from the Tafsil fetched with the extra true argument, when that Tafsil and
            // its customer info exist.
            if (_order.CompanyTypeID == 1)
            {
                await _order.GetCustomFieldsAsync(this.ContextGuid, default);
                var bazaryab2 = await _order.GetTafsilAsync(system, "", token, true);
                if (bazaryab2 is not null)
                {
                    var cus2 = await bazaryab2.GetCusInfoAsync(system);
                    if (cus2 is not null)
                    {
                        TXTVisitor.SetSelectedObject(cus2);
                        Lbl_UcSellSandoogh2.Text = cus2.Name + ":";
                    }
                }
            }

            // An Unaffected order must be given a status: Yes sets Affected and unchecks and
            // disables the sanad print item, No sets Registered and checks and enables it, and any
            // other answer cancels and closes the form.
            if (_order.Status == EnStatusType.Unaffected)
            {
                var res = Crm.AskQuestion_YesNoCancel("انتخاب وضعیت فاکتور", "ایا فاکتور موردنظر در حال حاضر دارای حداقل 1 جنبه سند می باشد؟");
                if (res == DialogResult.Yes)
                {
                    _order.Status = EnStatusType.Affected;
                    btnprint_printSanadEngToolStripMenuItem.Checked = false;
                    btnprint_printSanadEngToolStripMenuItem.Enabled = false;
                }
                else if (res == DialogResult.No)
                {
                    _order.Status = EnStatusType.Registered;
                    btnprint_printSanadEngToolStripMenuItem.Checked = true;
                    btnprint_printSanadEngToolStripMenuItem.Enabled = true;
                }
                else
                {
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                }
            }


            // Runs after the status prompt whatever its answer.
            Txt_SellerFactorNO.Text = _order.SellerDocId.ToString();
        }

        /// <summary>
        /// Fetches the price lists, using an empty PRList when none come back. Each list's first
        /// item is assumed to exist: the list is checked only when that item's Guid equals
        /// priceLevelGuid, and its rate table is cleared and refilled with the order's current
        /// rate. With lists A and B and B's Guid passed in, only B ends up checked.
        /// </summary>
        private async Task SetListPriceTypeAsync(Guid priceLevelGuid)
        {
            var priceList = await PriceLevel.GetPRListAsync(system, "", false);
            if (priceList is null)
            {
                priceList = new PRList(this.ContextGuid);
            }
            foreach (PRList Plist in priceList)
            {
                Plist.IsChecked = Plist.PRItemList[0].GetGuid() == priceLevelGuid;

                Plist.PRItemList[0].LocalDicRates.Clear();
                await Plist.PRItemList[0].LocalDicRates.TryAddOrUpdate(system, _order.RateInfo.Rate);
            }

            // The order, the shared PriceLevel list and the grid all receive the same price level,
            // so grid pricing matches the checked list.
            _order.PriceTypeGuid = priceLevelGuid;

            PriceLevel.SetList(system, priceList);
            DGrid.SetPriceLevel(_order.PriceTypeGuid.Value);
        }

        /// <summary>
        /// The monitor is disposed when the method returns. The labels switch to the payment
        /// wording and show the person-check fields before the payment record is loaded from the
        /// cloud. Errors are logged with an empty tag and not rethrown.
        /// </summary>
        private async Task EnablePardakhtAsync()
        {
            using var monitor = new JaegerMonitor();
            try
            {
                PnlRec_PardakhtSum.Visible = true;
                LBL_Pard_Recc_sum.Text = PacketParser.Utilities.GetTranslate("جمع پرداختنی") + ":";
                LbCheckMtitle.Visible = true;
                LblChekM.Visible = true;
                LB_CheckSHTitle.Text = PacketParser.Utilities.GetTranslate("چک شخصی") + ":";
                LbCheckMtitle.Text = PacketParser.Utilities.GetTranslate("چک اشخاص") + ":";
                LB_havaleTitle.Text = PacketParser.Utilities.GetTranslate("بانک ") + ":";

                PardakhtBusiness pardakht = await _order.GetPardakhtAsync(EnSystem.cloud, default);
                if (pardakht is not null)
                {
                    // A payment with a positive sum needs update rights for BTN_AddKhazane; zero
                    // or less needs insert rights. A null payment leaves the button as it was.
                    if (pardakht.Sum > 0)
                    {
                        BTN_AddKhazane.Enabled = await pardakht.CanUpdateAsync(system, default);
                    }
                    else
                    {
                        BTN_AddKhazane.Enabled = await pardakht.GetCanInsertAsync(default);
                    }
                }

                // The refresh is started without being awaited, so this method can return before
                // the totals are filled.
                RefreshPardakhtAsync();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// Sets the reception wording, hides the person-check fields, then loads the reception from
        /// the cloud. The first GetReceptionAsync call on the local system has its result
        /// discarded.
        /// </summary>
        private async Task EnableReceptionAsync()
        {
            using var monitor = new JaegerMonitor();
            try
            {
                await _order.GetReceptionAsync(system, "", false, default);
                PnlRec_PardakhtSum.Visible = true;
                LBL_Pard_Recc_sum.Text = PacketParser.Utilities.GetTranslate("جمع دریافتنی:");
                LbCheckMtitle.Visible = false;
                LblChekM.Visible = false;
                LB_CheckSHTitle.Text = PacketParser.Utilities.GetTranslate("چک:");
                LB_havaleTitle.Text = PacketParser.Utilities.GetTranslate("حواله: ");

                ReceptionBusiness reception = null;
                if (_order is not null)
                {
                    reception = await _order.GetReceptionAsync(EnSystem.cloud, "", false, default);
                }

                if (reception is not null)
                {
                    // A sum of 0 or less checks insert rights; a positive sum checks update
                    // rights, matching the payment rule.
                    if (reception.Sum <= 0)
                    {
                        BTN_AddKhazane.Enabled = await reception.CanInsertAsync(default);
                    }
                    else
                    {
                        BTN_AddKhazane.Enabled = await reception.CanUpdateAsync(EnSystem.cloud, default);
                    }
                }

                // This source cancels itself after 60000 ms, so the reception refresh gets at most
                // 60 seconds; the refresh is not awaited.
                var refreshToken = new CancellationTokenSource(60000).Token;
                RefreshReceptionAsync(refreshToken);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        /// <summary>
        /// Runs only for Sell orders when the restaurant feature is enabled for this context.
        /// </summary>
        private async Task QuestionPeykSalonAsync()
        {
            using var monitor = new JaegerMonitor();
            try
            {
                if (_order.FactorType != Document.Sell)
                    return;

                if (!await AccountingDal.Settings.ApllicationSettings.Asnaf.Asnaf.Restaurat.GetEnableAsync(this.ContextGuid))
                    return;

                var frm = new FRMQuestionPeykSalon(this.ContextGuid);
                WinFormUtilities.CheckVisibility(this);
                // Skips when the dialog is not OK or the description already holds the answer; an
                // empty answer is never added, since every string contains the empty string.
                if (frm.ShowDialog(this) != DialogResult.OK || TXTDescription.Text.Contains(frm.Description))
                    return;

                // The answer is put in front with one space: answer "A" and text "B" give "A B",
                // stored on the order and shown in the box.
                _order.Description = frm.Description + " " + TXTDescription.Text;
                TXTDescription.Text = _order.Description;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
            }
        }

        #endregion static  &  overload methods

        #region Access & Disable

        /// <summary>
        /// Every normal path returns true; only an exception gives false. The Abtal types skip tax
        /// entirely. Tax is computed without asking when HideTaxButton is 1, after a Yes answer
        /// otherwise, and never when the setting is null.
        /// </summary>
        private async Task<bool> TaxOKAsync()
        {
            try
            {
                object ErrorObj = await _order.GetErrorObjAsync();

                // CheckError returning false means the order passed validation.
                if (!_order.CheckError((CTextBox)null))//No Error
                {
                    if (_order.FactorType == Document.AbtalForoush ||
                        _order.FactorType == Document.AbtalKharid ||
                        _order.FactorType == Document.AbtalResid ||
                        _order.FactorType == Document.AbtalResidKharid)
                    {
                        return true;
                    }

                    PacketParser.Settings.Accounting.AccountingSetting accountingSetting = await LocalSettingBusiness.GetCurrentAccountingSettingAsync(this.ContextGuid, system);

                    #region Tax & TX17
                    if (accountingSetting is not null &&
                   (accountingSetting.Tax.HideTaxButton == 1 ||
                   (accountingSetting.Tax.HideTaxButton != 1
                   && DialogResult.Yes == Crm.AskQuestion_YesNoCancel("محاسبه مالیات", "آیا برای حسابداری خود فاکتور موردنظر مالیات بر ارزش افزوده محاسبه شود؟","", "ثبت مالیات"))))
                    {
                        var additionData = await AdditionBusiness.GetAllAsync(this.ContextGuid);

                        AdditionBindingList? additionBindings = await additionData.GetListAsync();

                        // With no additions the tax step is skipped and the method still returns
                        // true.
                        if (additionBindings.Count > 0)
                        {//فقط مالیاتی ورود پیدا می کند

                            await _order.CalculateTax(false, additionBindings);

                            // CalculateTaxValueAsync runs only when CalculateTax left FlagTax
                            // above zero and the order is not a salary payment.
                            if (_order.FlagTax > 0 && _order.FactorType != Document.SalaryPayment)
                            {

                                TaxResult taxResult = await _order.CalculateTaxValueAsync(this.ContextGuid, "");

                                return true;
                            }
                        }
                    }
                    #endregion Tax

                    return true;
                }
                else
                {
                    // On a validation error, flag 16 is set to 0 and the method still returns
                    // true.
                    _order.Flags.TryAddOrUpdate(16, 0);
                    return true;
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "");
            }

            return false;
        }
        #endregion Access & Disable


        /// <summary>
        /// Orders other than Buy, type 206 and Return_Kharid pass straight through with true. For
        /// those three, true also comes when the Tafsil is in the cashier's CusMotafaregheList or
        /// the buy summary setting is off; otherwise the price dialog decides. False means the user
        /// dismissed the dialog or an exception was logged.
        /// </summary>
        private async Task<bool> ShowOrderBuyPriceTypeAsync(CancellationToken token)
        {
            try
            {
                await _order.GetTafsilAsync(system, "", token, true);

                if (_order.FactorType != Document.Buy &&
                    (int)_order.FactorType != 206 &&
                    _order.FactorType != Document.Return_Kharid)
                {
                    return true;
                }

                CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid, token);

                AccGlobalSettings globalSetting = await LocalSettingBusiness.GetSettingAsync(this.ContextGuid, token);

                if (cashier.Settings.CusMotafaregheList.Contains(_order.TafsilGuid) ||
                    !globalSetting.Buy.ShowKholaseGardeshCustomer)
                {
                    return true;
                }
                var frm = new frmBuyPrice(this.ContextGuid, await _order.GetCusInfoAsync(system, token));

                WinFormUtilities.CheckVisibility(this);
                // OK stores the chosen price level on the order and refreshes the date label.
                if (frm.ShowDialog(this) == DialogResult.OK)
                {//The user specified the type of sale.

                    _order.PriceTypeGuid = frm.SelectedPriceLevelGuid;

                    LBLDate.Text = Calendar.MiladiToCalture(_order.GetDate());


                    return true;
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, "");
            }
            return false;
        }

        /// <summary>
        /// Records one save result. On success it sets DialogResult to OK, so Dispose skips
        /// OrderMapper, then marks the order saved and takes a new _originalObject clone. On
        /// failure it sets a status message and notification icon. It then releases the caller,
        /// raises close or continue, may print, raises save-and-click and re-enables the temp-save
        /// timer.
        /// </summary>
        private async Task FinalizeAsync(TaskCompletionSource<bool> saveTaskComplation, ReturnedSaveFuncInfo res, bool saveAndClose, EntityChangeSt status)
        {
            try
            {

                this.StatusItem.MessageDetails = res.ExMessage + Environment.NewLine + res.Message + Environment.NewLine;

                if (res.Success)
                {
                    // The handler is looked up by the result's event code; a code missing from
                    // SetStatusEvents throws and lands in the catch.
                    SetStatusEvents[res.Event].Invoke(res.Event);

                    this.DialogResult = DialogResult.OK;

                    // An empty DisPercent after saving clears TXTTasviye and makes it editable
                    // again.
                    if (string.IsNullOrEmpty(_order.DisPercent))
                    {
                        TXTTasviye.Text = "";
                        TXTTasviye.ReadOnly = false;
                    }


                    _accessToken?.Cancel();
                    _accessToken = new CancellationTokenSource();

                    _orderHasBeenSaved = true;

                    CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid);

                    _originalObject = _order.Clone() as OrderBusiness;
                }
                else
                {
                    // Validation failures show the message returned by the save; every other
                    // failure shows one translated generic message.
                    string message;
                    if (res.Event == (int)EnInsertStatus.FailValidation ||
                      res.Event == (int)EnUpdateStatus.FailValidation ||
                        res.Event == (int)EnDeleteStatus.FailValidation)
                    {
                        message = res.Message;
                    }
                    else
                    {
                        message = GetTranslate("خطا در درج سند");
                    }
                    // Only the insert, update and delete failure codes pick a notification icon;
                    // other codes just set the status text.
                    switch (res.Event)
                    {
                        case (int)EnInsertStatus.Fail:
                            this.StatusItem.Status = message;

                            systemNotification.SetSelected((int)IconType.Insert);
                            break;

                        case (int)EnUpdateStatus.Fail:
                            this.StatusItem.Status = message;
                            systemNotification.SetSelected((int)IconType.Update);
                            break;

                        case (int)EnDeleteStatus.Fail:
                            this.StatusItem.Status = message;
                            systemNotification.SetSelected((int)IconType.Delete);
                            break;
                        default:
                            this.StatusItem.Status = message;
                            break;
                    }
                }

                // Completed before close or continue is raised, so the awaiting save code resumes
                // first. SetResult throws if the task is already complete, which the catch absorbs
                // with TrySetResult.
                saveTaskComplation.SetResult(true);

                // Missing OtherData or no QuickSaleResult entry leaves type as Printer.None, which
                // is never ChargeDrive, so no message is sent.
                var type = res.OtherData is not null && res.OtherData.TryGetValue("QuickSaleResult", out object value) ? value : Printer.None;

                // Only a successful save closes the form or moves to the next entry; a failure
                // leaves the form open with its status text.
                if (res.Success)
                {
                    if (saveAndClose)
                    {
                        await RaiseCloseAsync();
                    }
                    else
                    {
                        await RaiseSaveAndContinueAsync();
                    }
                }

                #region Print
                // Printing needs a successful insert with Print true, plus IsBarCode for
                // Remittance and FlagPrint for Pardakht and Receipt; Tanker has no extra test.
                // Each branch loads the order's Sanad when SanadGuid is set, loads its rows, wraps
                // both in one RptSanadInfo and prints directly.
                if (res.Success && this.Print == true && IsBarCode && _order.FactorType == Document.Remittance &&
                    status == EntityChangeSt.insert)
                {
                    // 10 * 60 * 1000 ms is a ten-minute limit on fetching the designer and
                    // printing.
                    cancellation = new CancellationTokenSource(10 * 60 * 1000);
                    currentSave = _order;
                    Sanad s = new Sanad(contextGuid);
                    if (_order.SanadGuid is not null)
                        s.Guid = (Guid)_order.SanadGuid;
                    await s.GetAsync();
                    SanadSList s1 = new SanadSList(contextGuid);
                    s1.Origin = s;
                    await s1.GetListAsync(EnSystem.cloud);
                    List<RptSanadInfo> list = new List<RptSanadInfo>();
                    list.Add(new RptSanadInfo { Sanad = s, SanadSList = s1 });

                    PrintingParameter Parameter = new PrintingParameter();

                    // A false designer result returns at once, skipping RaiseSaveAndClickAsync,
                    // the ChargeDrive message and the timer reset below.
                    if (!await GetRptDesignerAsync(DefaultReportName("Remit.mrt"), EnTemplateName.Remittance, cancellation.Token, "Remit.mrt", s, Parameter))
                        return;
                    Parameter.SetValue(PrintingParameter.OperationType.OnlyDirectPrint);
                    RptSanadOnline report = new RptSanadOnline();
                    report.List = list;
                    await Print2PCManager.PrintAsync(system, report, Parameter, this, cancellation);
                }
                else if (res.Success && Print == true && _order.FactorType == Document.Pardakht && _order.FlagPrint && status == EntityChangeSt.insert)
                {
                    cancellation = new CancellationTokenSource(10 * 60 * 1000);
                    currentSave = _order;
                    Sanad s = new Sanad(contextGuid);
                    if (_order.SanadGuid is not null)
                        s.Guid = (Guid)_order.SanadGuid;
                    await s.GetAsync();
                    SanadSList s1 = new SanadSList(contextGuid);
                    s1.Origin = s;
                    await s1.GetListAsync(EnSystem.cloud);
                    List<RptSanadInfo> list = new List<RptSanadInfo>();
                    list.Add(new RptSanadInfo { Sanad = s, SanadSList = s1 });

                    PrintingParameter Parameter = new PrintingParameter();

                    if (!await GetRptDesignerAsync(DefaultReportName("Pardakht.mrt"), EnTemplateName.Pardakht, cancellation.Token, "Pardakht.mrt", s, Parameter))
                        return;
                    Parameter.SetValue(PrintingParameter.OperationType.OnlyDirectPrint);
                    RptSanadOnline report = new RptSanadOnline();
                    report.List = list;
                    await Print2PCManager.PrintAsync(system, report, Parameter, this, cancellation);
                }
                else if (res.Success && Print == true && _order.FactorType == Document.Receipt && _order.FlagPrint && status == EntityChangeSt.insert)
                {
                    cancellation = new CancellationTokenSource(10 * 60 * 1000);
                    currentSave = _order;
                    Sanad s = new Sanad(contextGuid);
                    if (_order.SanadGuid is not null)
                        s.Guid = (Guid)_order.SanadGuid;
                    await s.GetAsync();
                    SanadSList s1 = new SanadSList(contextGuid);
                    s1.Origin = s;
                    await s1.GetListAsync(EnSystem.cloud);
                    List<RptSanadInfo> list = new List<RptSanadInfo>();
                    list.Add(new RptSanadInfo { Sanad = s, SanadSList = s1 });

                    PrintingParameter Parameter = new PrintingParameter();

                    if (!await GetRptDesignerAsync(DefaultReportName("Reception.mrt"), EnTemplateName.Reception, cancellation.Token, "Reception.mrt", s, Parameter))
                        return;
                    Parameter.SetValue(PrintingParameter.OperationType.OnlyDirectPrint);
                    RptSanadOnline report = new RptSanadOnline();
                    report.List = list;
                    await Print2PCManager.PrintAsync(system, report, Parameter, this, cancellation);
                }
                else if (res.Success && this.Print == true && _order.FactorType == Document.Tanker && status == EntityChangeSt.insert)
                {
                    cancellation = new CancellationTokenSource(10 * 60 * 1000);
                    currentSave = _order;
                    Sanad s = new Sanad(contextGuid);
                    if (_order.SanadGuid is not null)
                        s.Guid = (Guid)_order.SanadGuid;
                    await s.GetAsync();
                    SanadSList s1 = new SanadSList(contextGuid);
                    s1.Origin = s;
                    await s1.GetListAsync(EnSystem.cloud);
                    List<RptSanadInfo> list = new List<RptSanadInfo>();
                    list.Add(new RptSanadInfo { Sanad = s, SanadSList = s1 });
                    PrintingParameter Parameter = new PrintingParameter();

                    if (!await GetRptDesignerAsync(DefaultReportName("Tanker.mrt"), EnTemplateName.Tanker, cancellation.Token, "Tanker.mrt", s, Parameter))
                        return;
                    Parameter.SetValue(PrintingParameter.OperationType.OnlyDirectPrint);
                    RptSanadOnline report = new RptSanadOnline();
                    report.List = list;
                    await Print2PCManager.PrintAsync(system, report, Parameter, this, cancellation);
                }
                #endregion Print
                // Runs after any printing on both success and failure paths.
                await RaiseSaveAndClickAsync();

                if (res.Success && Equals(type, Printer.ChargeDrive))
                {
                    // The message send is started without being awaited; only ChargeDrive
                    // quick-sale results trigger it.
                    _ = this.SendOrderMessageCacheAsync(saveAndClose);
                }

                // Turns temp saving back on once finalizing has run to this point.
                this.DisableTempSaveTimer = false;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
                // TrySetResult releases the awaiting caller when the failure came before
                // SetResult, and does nothing when the task is already complete.
                saveTaskComplation.TrySetResult(true);
            }
        }
    }
}
