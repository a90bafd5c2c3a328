/*
 * Shows a modal filter dialog for accounting and inventory reports. It stacks filter controls
 * (date range, party account, customer group, moein and tafsil pickers, a status list) vertically,
 * and each constructor sets which of them show and in what order. On Load, SetContextAsync pushes
 * the context into every control and ReDesign lays out the visible ones. SetTitle or FillGuidAsync
 * then sets the caption and, for some report types, asks the user for a person, bank or cash box,
 * stored in SelectedGuid. BTNOK_Click either hands the chosen values back to the caller or opens
 * the report form for Type. For ReportResid, a context-menu item saves the filter choices into the
 * current cashier's settings, which are read back on the next open.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Bank.BankDefenition;
using AccountingUi.Customers.Customers;
using AccountingUi.Products.AnbarGardani;
using AccountingUi.Products.Enteghal;
using AccountingUi.Products.Report.Kardex;
using AccountingUi.Report.Customers;
using AccountingUi.Report.Sorthaye_Mali.Rozname;
using AccountingUi.Report.UC;
using AccountingUi.Tolid;
using AccountingUi.Tolid.Summary;
using DevComponents.DotNetBar;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Report;
using FormCustom;
using FormCustom.Cache;
using Microsoft.VisualBasic.CompilerServices;
using PacketParser;
using PacketParser.Entities;
using PacketParser.BusinessLayer;
using PacketParser.Filters;
using Serilog;
using Label = DevComponents.DotNetBar.LabelX;

namespace AccountingUi.Report.Filter_Forms
{
    [DesignerGenerated()]
    public class FRMFilterForms : AccountingBaseForm
    {
        /// <summary>
        /// One entry per filter control, holding its sort key and visibility. The constructors fill
        /// it, and ReDesign replaces it with a copy sorted by Order.
        /// </summary>
        private List<UCOrder> ListOrder = new List<UCOrder>();
        /// <summary>
        /// Get-only, so only the constructors set it. The first two constructors always use Custom,
        /// and the third takes the caller's value.
        /// </summary>
        ENFilterType Type { get; }
        /// <summary>
        /// Only matters when Type is Custom. When true, OK opens the tafsil/moein report directly;
        /// when false (first constructor), OK copies the control values into the public properties
        /// and closes with DialogResult.OK.
        /// </summary>
        private bool _Sanad;
        internal PanelEx PanelEx1;
        internal UCDate UcDate1;
        internal ButtonX BTNOK;
        internal UCHesab UcHesab1;
        internal UCCustGroup UcCustGroup1;
        internal UCTafsilSingle UcTafsilSingle1;
        internal UCMoeinSingle UcMoeinSingle1;
        internal UCTafsil UcTafsil1;
        internal UCMoein UcMoein1;
        internal ContextMenuStrip ContextMenuStrip1;
        internal ToolStripMenuItem CMSSave;
        private IContainer components;
        private UcSanadStatusReports ucSanadStatusReports1;
        /// <summary>
        /// DateM1 through TafsilCode2 and SelectionType are the dialog's output in the first
        /// constructor's mode. BTNOK_Click fills them just before setting DialogResult.OK, so the
        /// caller should read them only after an OK result.
        /// </summary>
        public DateTime DateM1 { get; set; }
        public GardeshHesab SelectionType { get; set; }
        public DateTime DateM2 { get; set; }
        public Guid GuidHesab { get; set; }
        public Guid CustGroupGuid { get; set; }
        public Guid MoeinGuid { get; set; }
        public Guid TafsilGuid { get; set; }
        public IMenuAccess Access { get; private set; }
        public string MoeinCode1 { get; set; }
        public string MoeinCode2 { get; set; }
        public string TafsilCode1 { get; set; }
        public string TafsilCode2 { get; set; }
        /// <summary>
        /// If the caller sets this before the form loads, Load only sets the caption through
        /// SetTitle. If it is still Guid.Empty, Load runs FillGuidAsync, which may open a picker to
        /// fill it.
        /// </summary>
        public Guid SelectedGuid { get; set; } = Guid.Empty;

        /// <summary>
        /// Places the visible filter controls top to bottom with a 10-pixel gap, puts BTNOK under
        /// them and sizes the form to fit. It runs on Load and again whenever any filter control
        /// resizes, for example when it collapses.
        /// </summary>
        private void ReDesign()
        {
            try
            {
                // Height is the vertical gap between controls, not a control size. BTNOK gets five
                // times this gap as bottom margin.
                int Height = 10;
                int Location_Y = 10;
                if (ListOrder.Count > 0)
                {
                    // OrderBy is a stable sort, so entries with equal Order keep the order they
                    // were added in. In the ReportResid constructor the status list (Order 1)
                    // therefore follows UcHesab1 (Order 1, hidden) and sits directly under the
                    // date control.
                    ListOrder = ListOrder.OrderBy(e => e.Order).ToList();
                    foreach (var Order in ListOrder)
                    {
                        if (Order.Visible)
                        {
                            Order.UC.Visible = true;
                            Order.UC.Top = Location_Y;
                            // Worked example with the designer sizes: date (181 high) and moein
                            // (150 high) visible. Date top is 10, then Y = 10+181+10 = 201. Moein
                            // top is 201, then Y = 201+150+10 = 361. BTNOK top is 361, and the
                            // form height becomes 361+55+50 = 466.
                            Location_Y += Order.UC.Height + Height;
                        }
                        else
                        {
                            // Hidden controls are only made invisible. Their Top is left as it was
                            // and they take no space in the stack.
                            Order.UC.Visible = false;
                        }
                    }
                }
                BTNOK.Top = Location_Y;
                Location_Y += BTNOK.Height + (5 * Height );
                this.Height = Location_Y;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Gives every filter control the form's context, and gives the account pickers the menu
        /// access. Load awaits this before FillGuidAsync so the controls can query data. Any
        /// failure is logged and the remaining steps of Load still run.
        /// </summary>
        private async Task SetContextAsync(string contextGuid)
        {
            try
            {
                UcDate1.ContextGuid = contextGuid;
                UcHesab1.ContextGuid = contextGuid;
                UcHesab1.Access = Access;
                UcCustGroup1.ContextGuid = contextGuid;
                UcMoein1.ContextGuid = contextGuid;
                UcTafsil1.ContextGuid = contextGuid;
                UcMoeinSingle1.ContextGuid = contextGuid;
                UcTafsilSingle1.ContextGuid = contextGuid;
                UcTafsilSingle1.Access = Access;
                // Only the ReportResid mode shows the status list, so only then are the saved
                // statuses loaded.
                if (Type == ENFilterType.ReportResid)
                {
                    var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                    // The saved status selection is pushed on the UI thread and awaited, so this
                    // method returns after the status control is filled.
                    await ucSanadStatusReports1.SetContextGuidAsync(ContextGuid, Document.Resid, cashier?.Settings?.Resids?.SelectedStatus);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Sets the caption for the given report type when no SelectedGuid was supplied. For
        /// person, bank and cash-box reports it first opens a picker dialog and keeps the picked id
        /// in SelectedGuid, which BTNOK_Click later uses. Cancelling a picker leaves SelectedGuid
        /// unchanged. An unlisted type throws ArgumentOutOfRangeException, which the catch logs,
        /// leaving the caption as it was.
        /// </summary>
        private async Task FillGuidAsync(ENFilterType type)
        {
            try
            {
                switch (type)
                {
                    case ENFilterType.Gardesh_Shakhs:
                        var customer = await CusCompactBusiness.GetAsync(ContextGuid, system, SelectedGuid);
                        var frm = new FrmCustomerMainNew(ContextGuid, Access, true);
                        FormCustom.Utilities.CheckVisibility(this);
                        // The customer picker is opened modally with this form as owner. Only an
                        // OK result replaces SelectedGuid.
                        if (frm.ShowDialog(this) == DialogResult.OK)
                        {
                            SelectedGuid = frm.SelectedGuid;
                        }

                        Text = PacketParser.Utilities.GetTranslate("گزارش گردش عملکرد ") + customer?.FullName;
                        break;
                    case ENFilterType.Gardesh_Hazine:
                        Text = PacketParser.Utilities.GetTranslate("گزارش گردش عملکرد هزینه ");
                        break;
                    // The cash box and the bank account are picked as the other version's piece (FRMFilterForms.OtherVersion.cs, SandoghCompare and
                    // BankCompare) picks them.
                    case ENFilterType.Bank:
                        var frmBank = new FrmBankHesabMain(ContextGuid, Access, true, false);
                        if (frmBank.ShowDialog(this) == DialogResult.OK)
                            SelectedGuid = frmBank.SelectedGuid;
                        // The name is looked up with whatever SelectedGuid holds after the dialog.
                        // If nothing matches, the null-conditional leaves only the fixed text in
                        // the caption.
                        var bank = await BankBusiness.GetAsync(ContextGuid, SelectedGuid, System.Threading.CancellationToken.None);
                        Text = PacketParser.Utilities.GetTranslate("گزارش گردش عملکرد بانک ") + bank?.Name;
                        break;
                    case ENFilterType.Sandogh:
                        var frmSandogh = new AccountingUi.Sandogh.FRMSandoghMain(ContextGuid, true, Access);
                        if (frmSandogh.ShowDialog(this) == DialogResult.OK)
                            SelectedGuid = frmSandogh.Guid;
                        var sandogh = await SandoghBusiness.GetAsync(ContextGuid, SelectedGuid, default);
                        Text = PacketParser.Utilities.GetTranslate("گزارش گردش عملکرد صندوق ") + sandogh?.Name;
                        break;
                    case ENFilterType.Gardesh_Bardasht:
                        break;
                    case ENFilterType.Gardesh_Hesab:
                        Text = PacketParser.Utilities.GetTranslate("گزارش گردش عملکرد حساب ");
                        break;
                    case ENFilterType.Rozname:
                        Text = PacketParser.Utilities.GetTranslate("گزارش دفتر روزنامه ");
                        break;
                    case ENFilterType.ManageTolid :
                        Text = PacketParser.Utilities.GetTranslate("گزارش کارکرد روزانه ");
                        break;
                    case ENFilterType.Gardesh_Takhfif:
                        var customer2 = await CusCompactBusiness.GetAsync(ContextGuid, system, SelectedGuid);
                        var frm2 = new FrmCustomerMainNew(ContextGuid, Access, true);
                        if (frm2.ShowDialog(this) == DialogResult.OK)
                        {
                            SelectedGuid = frm2.SelectedGuid;
                        }

                        Text = PacketParser.Utilities.GetTranslate("گزارش تفصیلی حساب ") + customer2?.FullName;
                        break;
                    // The three cardex types, Gardesh_Bardasht and Custom keep the designer
                    // caption and open no picker.
                    case ENFilterType.ProductsCardexBazaryaft:
                    case ENFilterType.ProductsCardexMasraf:
                    case ENFilterType.ProductsCardexTrans:
                        break;
                    case ENFilterType.RoznameKol :
                        Text = PacketParser.Utilities.GetTranslate("گزارش دفتر روزنامه در سطح حسابهای کل ");
                        break;
                    case ENFilterType.Gardesh_Arze:
                        var customer3 = await CusCompactBusiness.GetAsync(ContextGuid, system, SelectedGuid);
                        var frm3 = new FrmCustomerMainNew(ContextGuid, Access, true);
                        if (frm3.ShowDialog(this) == DialogResult.OK)
                        {
                            SelectedGuid = frm3.SelectedGuid;
                        }

                        Text = PacketParser.Utilities.GetTranslate("گزارش گردش ارزی ") + customer3?.FullName;
                        break;
                    case ENFilterType.ProductTransfer :
                        Text = PacketParser.Utilities.GetTranslate("گزارش انتقال کالا بین انبارها");
                        break;
                    case ENFilterType.AnbarGardani:
                        Text = PacketParser.Utilities.GetTranslate("گزارش انبارگردانی");
                        break;
                    case ENFilterType.Custom:
                        break;
                    case ENFilterType.TolidMain :
                    case ENFilterType.TolidSummary :
                        Text = PacketParser.Utilities.GetTranslate("گزارش تولید");
                        break;
                    case ENFilterType.Sanad :
                        Text = PacketParser.Utilities.GetTranslate("گزارش گردش عملکرد اشخاص");
                        break;
                    // ReportResid is the only type that enables the save-settings menu item, which
                    // Load has just disabled. The date and status controls are enabled as the
                    // current cashier's saved settings say, and default to enabled when no cashier
                    // or settings exist.
                    case ENFilterType.ReportResid:
                        Text = PacketParser.Utilities.GetTranslate("گزارش رسیدهای تحویل کالا");
                        CMSSave.Enabled = true;
                        var currentCashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                        UcDate1.Enable = currentCashier?.Settings?.Resids?.DisplayFilterDate ?? true;
                        ucSanadStatusReports1.Enable = currentCashier?.Settings?.Resids?.DisplayFilterStatus ?? true;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(type), type, null);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Caption-only counterpart of FillGuidAsync, used when SelectedGuid is already set. Types
        /// with no case here, such as Bank, Sandogh or ReportResid, throw
        /// ArgumentOutOfRangeException, which is caught and logged so the caption stays as it was.
        /// </summary>
        private void SetTitle(ENFilterType type)
        {
            try
            {
                switch (type)
                {
                    case ENFilterType.Gardesh_Shakhs:
                    case ENFilterType.Sanad:
                        Text = PacketParser.Utilities.GetTranslate("گزارش گردش عملکرد مشتریان ");
                        break;
                    case ENFilterType.Gardesh_Hazine:
                        Text = PacketParser.Utilities.GetTranslate("گزارش گردش عملکرد هزینه ");
                        break;
                    case ENFilterType.Gardesh_Bardasht:
                        Text = PacketParser.Utilities.GetTranslate("گزارش گردش عملکرد برداشت ");
                        break;
                    case ENFilterType.Gardesh_Hesab:
                        Text = PacketParser.Utilities.GetTranslate("گزارش گردش عملکرد حساب ");
                        break;
                    case ENFilterType.ManageTolid:
                        Text = PacketParser.Utilities.GetTranslate("گزارش کارکرد روزانه ");
                        break;
                    case ENFilterType.Gardesh_Takhfif:
                        Text = PacketParser.Utilities.GetTranslate("گزارش تفصیلی حساب اشخاص ");
                        break;
                    case ENFilterType.Rozname:
                        Text = PacketParser.Utilities.GetTranslate("گزارش دفتر روزنامه ");
                        break;
                    case ENFilterType.RoznameKol:
                        Text = PacketParser.Utilities.GetTranslate("گزارش دفتر روزنامه در سطح حسابهای کل ");
                        break;
                    case ENFilterType.Gardesh_Arze:
                        Text = PacketParser.Utilities.GetTranslate("گزارش گردش ارزی اشخاص");
                        break;
                    case ENFilterType.ProductTransfer:
                        Text = PacketParser.Utilities.GetTranslate("گزارش انتقال کالا بین انبارها");
                        break;
                    case ENFilterType.AnbarGardani:
                        Text = PacketParser.Utilities.GetTranslate("گزارش انبارگردانی");
                        break;
                    case ENFilterType.Custom:
                        // Custom clears the caption entirely.
                        Text = "";
                        break;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(type), type, null);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Custom-filter constructor: each pair of arguments gives a control's visibility flag and
        /// its sort key for ReDesign. The status list is always hidden here. _Sanad stays false, so
        /// OK returns the values through the public properties instead of opening a report.
        /// </summary>
        public FRMFilterForms(string contextGuid, bool UCDate, short orderDate, bool UCCus, short OrderCus, bool UCCustGroup, short OrderCustGroup, bool UCMoeinSingle, short OrderMoeinSingle, bool UCMoein, short OrderMoein, bool UCTafsilSingle, short OrderTafsilSingle, bool UCTafsil, short OrderTafsil, IMenuAccess menu) : base(contextGuid)
        {
            try
            {
                DateM1 = DateTime.Now;
                DateM2 = DateTime.Now;
                // InitializeComponent must run before the UCOrder entries are built, because they
                // hold references to the controls it creates.
                InitializeComponent();
                Access = menu;
                ListOrder.Add(new UCOrder(nameof(UcDate1), UcDate1, orderDate, UCDate));
                ListOrder.Add(new UCOrder(nameof(UcHesab1), UcHesab1, OrderCus, UCCus));
                ListOrder.Add(new UCOrder("UcCusrGroup1", UcCustGroup1, OrderCustGroup, UCCustGroup));
                ListOrder.Add(new UCOrder(nameof(UcMoein1), UcMoein1, OrderMoein, UCMoein));
                ListOrder.Add(new UCOrder(nameof(UcMoeinSingle1), UcMoeinSingle1, OrderMoeinSingle, UCMoeinSingle));
                ListOrder.Add(new UCOrder(nameof(UcTafsil1), UcTafsil1, OrderTafsil, UCTafsil));
                ListOrder.Add(new UCOrder(nameof(UcTafsilSingle1), UcTafsilSingle1, OrderTafsilSingle, UCTafsilSingle));
                ListOrder.Add(new UCOrder(nameof(ucSanadStatusReports1), ucSanadStatusReports1, 7, false));
                Type = ENFilterType.Custom;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Opens the tafsil/moein report directly, showing only the date, moein-range and
        /// tafsil-range controls. A non-empty moein id preselects that moein's code under its kol
        /// (parent code 0 if either is missing). A non-empty tafsil id preselects the tafsil code
        /// and is kept in TafsilGuid for the report.
        /// </summary>
        public FRMFilterForms(string contextGuid, Guid moeinGId, Guid tafsilGId) : base(contextGuid)
        {
            DateM1 = DateTime.Now;
            DateM2 = DateTime.Now;
            try
            {
                InitializeComponent();
                _Sanad = true;
                ListOrder.Add(new UCOrder(nameof(UcDate1), UcDate1, 0, true));
                ListOrder.Add(new UCOrder(nameof(UcHesab1), UcHesab1, 1, false));
                ListOrder.Add(new UCOrder("UcCusrGroup1", UcCustGroup1, 2, false));
                ListOrder.Add(new UCOrder(nameof(UcMoein1), UcMoein1, 3, true));
                ListOrder.Add(new UCOrder(nameof(UcMoeinSingle1), UcMoeinSingle1, 4, false));
                ListOrder.Add(new UCOrder(nameof(UcTafsil1), UcTafsil1, 5, true));
                ListOrder.Add(new UCOrder(nameof(UcTafsilSingle1), UcTafsilSingle1, 6, false));
                ListOrder.Add(new UCOrder(nameof(ucSanadStatusReports1), ucSanadStatusReports1, 7, false));
                Type = ENFilterType.Custom;
                if (moeinGId != Guid.Empty)
                {
                    var moein = MoeinBusiness.Get(ContextGuid, moeinGId);
                    UcMoein1.ChKol.Checked = true;
                    // The kol code is narrowed to int for ParentCode.
                    UcMoein1.ParentCode = (int) (moein?.GetKol()?.Code ?? 0);
                    UcMoein1.RBSpecialCode.Checked = true;
                    UcMoein1.Code_Special = moein?.Code.ToString();
                }

                if (tafsilGId != Guid.Empty)
                {
                    TafsilGuid = tafsilGId;
                    var tafsil = TafsilBusiness.Get(ContextGuid, tafsilGId);
                    UcTafsil1.RBSpecialCode.Checked = true;
                    UcTafsil1.Code_Special = tafsil.Code.ToString();

                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// General constructor for a fixed report type: only the date control is visible, plus the
        /// status list when type is ReportResid. Person, bank and cash-box reports get their
        /// subject from SelectedGuid, not from a visible control.
        /// </summary>
        public FRMFilterForms(string contextGuid, ENFilterType type) : base(contextGuid)
        {
            DateM1 = DateTime.Now;
            DateM2 = DateTime.Now;
            try
            {
                InitializeComponent();
                Type = type;
                _Sanad = true;
                ListOrder.Add(new UCOrder(nameof(UcDate1), UcDate1, 0, true));
                ListOrder.Add(new UCOrder(nameof(UcHesab1), UcHesab1, 1, false));
                ListOrder.Add(new UCOrder("UcCusrGroup1", UcCustGroup1, 2, false));
                ListOrder.Add(new UCOrder(nameof(UcMoein1), UcMoein1, 3, false));
                ListOrder.Add(new UCOrder(nameof(UcMoeinSingle1), UcMoeinSingle1, 4, false));
                ListOrder.Add(new UCOrder(nameof(UcTafsil1), UcTafsil1, 5, false));
                ListOrder.Add(new UCOrder(nameof(UcTafsilSingle1), UcTafsilSingle1, 6, false));
                // Giving the status list Order 1 places it right after the date control once
                // ReDesign sorts the list.
                if (type == ENFilterType.ReportResid)
                    ListOrder.Add(new UCOrder(nameof(ucSanadStatusReports1), ucSanadStatusReports1, 1, true));
                else
                    ListOrder.Add(new UCOrder(nameof(ucSanadStatusReports1), ucSanadStatusReports1, 7, false));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Builds the report form that matches Type from the chosen dates and, where needed,
        /// SelectedGuid, then shows it owned by this form. The filter dialog stays open, so several
        /// reports can be opened from it. Types with no case, and ManageTolid, leave frm null, so
        /// nothing is shown.
        /// </summary>
        public async void BTNOK_Click(object sender, EventArgs e)
        {
            try
            {
                CacheBaseForm frm = null;
                switch (Type)
                {
                    case ENFilterType.Custom :
                        if (_Sanad)
                        {
                            frm = new Report.Sorthaye_Mali.FRMRPT_TafsilMoeins(ContextGuid, UcDate1.Date1, UcDate1.Date2, TafsilGuid, UcMoein1.Code_Special, UcMoein1.Code_Special, Access);
                            FormCustom.Utilities.CheckVisibility(this);
                            frm.ShowDialog(this);
                            // Returns right after the modal report closes, skipping the ShowAsync
                            // call at the end.
                            return;
                        }
                        else
                        {
                            DateM1 = UcDate1.Date1;
                            DateM2 = UcDate1.Date2;
                            GuidHesab = UcHesab1.HGuid;
                            CustGroupGuid = UcCustGroup1.GroupGuid;
                            MoeinGuid = UcMoeinSingle1.MoeinGuid;
                            TafsilGuid = UcTafsilSingle1.GetHesabGuid();
                            MoeinCode1 = UcMoein1.Code_1;
                            MoeinCode2 = UcMoein1.Code_2;
                            TafsilCode1 = UcTafsil1.Code_1;
                            TafsilCode2 = UcTafsil1.Code_2;
                            SelectionType = UcDate1.SelectionType;
                            // Setting DialogResult on a modal form closes it, which hands control
                            // back to the caller that reads the public properties.
                            DialogResult = DialogResult.OK;
                        }
                        break;
                    case ENFilterType.Gardesh_Shakhs:
                    case ENFilterType.Sanad:
                    case ENFilterType.Sandogh:
                    case ENFilterType.Bank:
                        // Person, document, cash-box and bank reports all resolve SelectedGuid to
                        // a tafsil account in the Accounting system. An empty or unknown id shows
                        // an error and opens nothing.
                        var tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, SelectedGuid);
                        if (tafsil == null)
                        {
                            this.ShowError(PacketParser.Utilities.GetTranslate("حساب تفصیلی موردنظر شناسایی نشد"));
                            return;
                        }
                        frm = new FRMRPTGardeshPerson(ContextGuid, Access,tafsil, UcDate1.Date1, UcDate1.Date2, true);
                        break;
                    case ENFilterType.Gardesh_Takhfif:
                        var tafsil2 = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, SelectedGuid);
                        if (tafsil2 == null)
                        {
                            this.ShowError(PacketParser.Utilities.GetTranslate("حساب تفصیلی موردنظر شناسایی نشد"));
                            return;
                        }
                        // Same lookup as above, but passes false as the last argument where the
                        // other person reports pass true.
                        frm = new FRMRPTGardeshPerson(ContextGuid, Access, tafsil2, UcDate1.Date1, UcDate1.Date2, false);
                        break;
                    case ENFilterType.Rozname:
                        frm = new FRMRozname(ContextGuid, UcDate1.Date1, UcDate1.Date2, Access);
                        break;
                    case ENFilterType.ManageTolid :
                        break;
                    case ENFilterType.RoznameKol:
                        frm = new FRMRoznameKol(ContextGuid, UcDate1.Date1, UcDate1.Date2, Access);
                        break;
                    case ENFilterType.ProductsCardexBazaryaft:
                        // The three cardex types open the same date-range product report and
                        // differ only in the KardexType passed.
                        frm = new AccountingUi.Products.Report.Kardex.FRMProductsReport_Date(ContextGuid, FRMProductsReport_Date.KardexType.QT, UcDate1.Date1, UcDate1.Date2, Access);
                        break;
                    case ENFilterType.ProductsCardexMasraf:
                        frm = new AccountingUi.Products.Report.Kardex.FRMProductsReport_Date(ContextGuid, FRMProductsReport_Date.KardexType.Dec, UcDate1.Date1, UcDate1.Date2, Access);
                        break;
                    case ENFilterType.ProductsCardexTrans:
                        frm = new AccountingUi.Products.Report.Kardex.FRMProductsReport_Date(ContextGuid, FRMProductsReport_Date.KardexType.Both, UcDate1.Date1, UcDate1.Date2, Access);
                        break;
                    case ENFilterType.Gardesh_Arze:
                        frm = new FRMGardeshArzi(ContextGuid, SelectedGuid, UcDate1.Date1, UcDate1.Date2, Access);
                        break;
                    case ENFilterType.ProductTransfer:
                        frm = new FRMEnteghalMain(ContextGuid, Access, UcDate1.Date1, UcDate1.Date2);
                        break;
                    case ENFilterType.AnbarGardani:
                        frm = new FRMAnbarGardani(ContextGuid, false, Access, UcDate1.Date1, UcDate1.Date2);
                        break;
                    case ENFilterType.TolidSummary :
                        var filter = new TolidSummaryFilter()
                        {
                            DateFrom = UcDate1.Date1,
                            DateTo = UcDate1.Date2,
                        };
                        frm = new frmTolidSummaryMain(ContextGuid, filter);
                        break;
                    case ENFilterType.TolidMain:
                        frm = new FRMTolidMain(ContextGuid, UcDate1.Date1, UcDate1.Date2, Access);
                        break;
                    case ENFilterType.ReportResid :
                        var filter2 = new ResidFilter()
                        {
                            DateFrom = UcDate1.Date1,
                            DateTo = UcDate1.Date2,
                            SelectedStatus = ucSanadStatusReports1.SelectedItems?.Select(q => q.Id)?.ToList(),
                        };
                        frm = new AccountingUi.Resid.frmResidMainNew(ContextGuid, Access, filter2);
                        break;
                }
                if (frm != null)
                {
                    await frm.ShowAsync(this);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Handler for the Resize event of every filter control, not only UcHesab1, so any size
        /// change re-runs the layout.
        /// </summary>
        public void UcHesab1_Resize(object sender, EventArgs e)
        {
            ReDesign();
        }

        /// <summary>
        /// KeyPreview is on, so these keys reach the form even while a child control has focus.
        /// Escape closes with Cancel and Ctrl+F5 closes with OK. The function keys F1 to F12 are
        /// forwarded to the date control's GotoMonth with the original event args.
        /// </summary>
        public void FRMFilterForms_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Escape)
                {
                    DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    Close();
                }
                else if (e.KeyCode == Keys.F5 & e.Control)
                {
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                    Close();
                }
                else if (e.KeyCode == Keys.F1)
                {
                    UcDate1.GotoMonth(e);
                }
                else if (e.KeyCode == Keys.F2)
                {
                    UcDate1.GotoMonth(e);
                }
                else if (e.KeyCode == Keys.F3)
                {
                    UcDate1.GotoMonth(e);
                }
                else if (e.KeyCode == Keys.F4)
                {
                    UcDate1.GotoMonth(e);
                }
                else if (e.KeyCode == Keys.F5)
                {
                    UcDate1.GotoMonth(e);
                }
                else if (e.KeyCode == Keys.F6)
                {
                    UcDate1.GotoMonth(e);
                }
                else if (e.KeyCode == Keys.F7)
                {
                    UcDate1.GotoMonth(e);
                }
                else if (e.KeyCode == Keys.F8)
                {
                    UcDate1.GotoMonth(e);
                }
                else if (e.KeyCode == Keys.F9)
                {
                    UcDate1.GotoMonth(e);
                }
                else if (e.KeyCode == Keys.F10)
                {
                    UcDate1.GotoMonth(e);
                }
                else if (e.KeyCode == Keys.F11)
                {
                    UcDate1.GotoMonth(e);
                }
                else if (e.KeyCode == Keys.F12)
                {
                    UcDate1.GotoMonth(e);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void Frm__FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                var frm = (frmBankMain) sender;
                frm.FormClosed -= Frm__FormClosed;
                SelectedGuid = frm.Current?.Guid ?? Guid.Empty;
                var bank = await BankBusiness.GetAsync(ContextGuid, SelectedGuid);
                Text = PacketParser.Utilities.GetTranslate("گزارش گردش عملکرد بانک ") + bank?.Name;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Load order: set context, lay out, disable the save item, then set the caption.
        /// FillGuidAsync re-enables the save item only for ReportResid, so it stays disabled for
        /// every other type.
        /// </summary>
        private async void FRMFilterForms_Load(object sender, EventArgs e)
        {
            try
            {
                await SetContextAsync(ContextGuid);
                ReDesign();
                CMSSave.Enabled = false;
                if (SelectedGuid != Guid.Empty)
                {
                    SetTitle(Type);
                }
                else
                {
                    await FillGuidAsync(Type);
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        /// <summary>
        /// Copies the current date-filter and status-filter enable flags and the ticked status ids
        /// into the current cashier's ReportResid settings, then saves them. Any exception is
        /// logged and added to res. The finally block then shows either the collected errors or a
        /// success message, so the user always gets feedback.
        /// </summary>
        private async void CMSSave_Click(object sender, EventArgs e)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var cashier = await CashierBusiness.GetCurrentCashierAsync(ContextGuid);
                cashier.Settings.Resids.DisplayFilterDate = UcDate1.Enable;
                cashier.Settings.Resids.DisplayFilterStatus = ucSanadStatusReports1.Enable;
                // Stores null rather than an empty list when the status control has no selection
                // list.
                cashier.Settings.Resids.SelectedStatus = ucSanadStatusReports1.SelectedItems?.Select(q => q.Id)?.ToList();
                res.AddReturnedValue( await cashier.SaveAsync(true,cashier.Settings, 0, system));
            }
            catch (Exception exception)
            {
                WebErrorLog.ErrorLogInstance.StartLog(exception);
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
                    this.ShowMessage(PacketParser.Utilities.GetTranslate("تنظیمات با موفقیت ثبت شد"));
                }

            } 
        }

        /// <summary>
        /// components holds the context menu. It is disposed first, and base.Dispose runs in
        /// finally even if that throws.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            try
            {
                components?.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        /// <summary>
        /// Creates the controls, places them all in a docked panel that carries the save context
        /// menu, and wires each filter control's Resize to the layout handler. The designer
        /// positions and form size are overwritten by ReDesign on Load. KeyPreview is set here, and
        /// that is what lets the KeyDown handler see keys typed in child controls.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            components = new Container();
            PanelEx1 = new PanelEx();
            ContextMenuStrip1 = new ContextMenuStrip(components);
            CMSSave = new ToolStripMenuItem();
            ucSanadStatusReports1 = new UcSanadStatusReports();
            UcTafsil1 = new UCTafsil();
            UcMoein1 = new UCMoein();
            UcTafsilSingle1 = new UCTafsilSingle();
            UcMoeinSingle1 = new UCMoeinSingle();
            UcCustGroup1 = new UCCustGroup();
            BTNOK = new ButtonX();
            UcHesab1 = new UCHesab();
            UcDate1 = new UCDate();
            PanelEx1.SuspendLayout();
            ContextMenuStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // PanelEx1
            // 
            PanelEx1.CanvasColor = SystemColors.Control;
            PanelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            PanelEx1.ContextMenuStrip = ContextMenuStrip1;
            PanelEx1.Controls.Add(ucSanadStatusReports1);
            PanelEx1.Controls.Add(UcTafsil1);
            PanelEx1.Controls.Add(UcMoein1);
            PanelEx1.Controls.Add(UcTafsilSingle1);
            PanelEx1.Controls.Add(UcMoeinSingle1);
            PanelEx1.Controls.Add(UcCustGroup1);
            PanelEx1.Controls.Add(BTNOK);
            PanelEx1.Controls.Add(UcHesab1);
            PanelEx1.Controls.Add(UcDate1);
            PanelEx1.DisabledBackColor = Color.Empty;
            PanelEx1.Dock = DockStyle.Fill;
            PanelEx1.Location = new Point(0, 0);
            PanelEx1.Name = "PanelEx1";
            PanelEx1.Size = new Size(622, 393);
            PanelEx1.Style.Alignment = StringAlignment.Center;
            PanelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
            PanelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
            PanelEx1.Style.Border = eBorderType.SingleLine;
            PanelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            PanelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            PanelEx1.Style.GradientAngle = 90;
            PanelEx1.TabIndex = 0;
            // 
            // ContextMenuStrip1
            // 
            ContextMenuStrip1.ImageScalingSize = new Size(24, 24);
            ContextMenuStrip1.Items.AddRange(new ToolStripItem[] { CMSSave });
            ContextMenuStrip1.Name = "ContextMenuStrip1";
            ContextMenuStrip1.RightToLeft = RightToLeft.Yes;
            ContextMenuStrip1.Size = new Size(168, 26);
            // 
            // CMSSave
            // 
            CMSSave.Name = "CMSSave";
            CMSSave.Size = new Size(167, 22);
            CMSSave.Text = "ذخیره تنظیمات فرم";
            CMSSave.Click += CMSSave_Click;
            // 
            // ucSanadStatusReports1
            // 
            ucSanadStatusReports1.Enable = true;
            ucSanadStatusReports1.Location = new Point(12, 231);
            ucSanadStatusReports1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            ucSanadStatusReports1.Name = "ucSanadStatusReports1";
            ucSanadStatusReports1.RightToLeft = RightToLeft.Yes;
            ucSanadStatusReports1.Size = new Size(598, 181);
            ucSanadStatusReports1.TabIndex = 12;
            ucSanadStatusReports1.Resize += UcHesab1_Resize;
            // 
            // UcTafsil1
            // 
            UcTafsil1.Code_1 = "1";
            UcTafsil1.Code_2 = "1";
            UcTafsil1.Code_Special = "";
            UcTafsil1.ContextGuid = null;
            UcTafsil1.Enable = true;
            UcTafsil1.Location = new Point(12, 199);
            UcTafsil1.Name = "UcTafsil1";
            UcTafsil1.RightToLeft = RightToLeft.Yes;
            UcTafsil1.Size = new Size(598, 116);
            UcTafsil1.TabIndex = 11;
            UcTafsil1.Type = UCTafsil.SearchType.FromCode2Code;
            UcTafsil1.Resize += UcHesab1_Resize;
            // 
            // UcMoein1
            // 
            UcMoein1.Code_1 = "1";
            UcMoein1.Code_2 = "1";
            UcMoein1.Code_Special = "";
            UcMoein1.CodeKol = "";
            UcMoein1.ContextGuid = null;
            UcMoein1.Enable = true;
            UcMoein1.ISKol = false;
            UcMoein1.Location = new Point(12, 168);
            UcMoein1.Name = "UcMoein1";
            UcMoein1.ParentCode = 0L;
            UcMoein1.RightToLeft = RightToLeft.Yes;
            UcMoein1.Size = new Size(598, 150);
            UcMoein1.TabIndex = 10;
            UcMoein1.Type = UCMoein.SearchType.FromCode2Code;
            UcMoein1.Resize += UcHesab1_Resize;
            // 
            // UcTafsilSingle1
            // 
            UcTafsilSingle1.Access = null;
            UcTafsilSingle1.ContextGuid = null;
            UcTafsilSingle1.Enable = true;
            UcTafsilSingle1.Location = new Point(12, 141);
            UcTafsilSingle1.Name = "UcTafsilSingle1";
            UcTafsilSingle1.RightToLeft = RightToLeft.Yes;
            UcTafsilSingle1.Size = new Size(598, 64);
            UcTafsilSingle1.TabIndex = 9;
            UcTafsilSingle1.Resize += UcHesab1_Resize;
            // 
            // UcMoeinSingle1
            // 
            UcMoeinSingle1.ContextGuid = null;
            UcMoeinSingle1.Enable = true;
            UcMoeinSingle1.Location = new Point(12, 109);
            UcMoeinSingle1.MoeinGuid = new Guid("00000000-0000-0000-0000-000000000000");
            UcMoeinSingle1.Name = "UcMoeinSingle1";
            UcMoeinSingle1.RightToLeft = RightToLeft.Yes;
            UcMoeinSingle1.Size = new Size(598, 66);
            UcMoeinSingle1.TabIndex = 8;
            UcMoeinSingle1.Resize += UcHesab1_Resize;
            // 
            // UcCustGroup1
            // 
            UcCustGroup1.ContextGuid = null;
            UcCustGroup1.Enable = true;
            UcCustGroup1.Location = new Point(12, 76);
            UcCustGroup1.Name = "UcCustGroup1";
            UcCustGroup1.RightToLeft = RightToLeft.Yes;
            UcCustGroup1.Size = new Size(598, 62);
            UcCustGroup1.TabIndex = 7;
            UcCustGroup1.Resize += UcHesab1_Resize;
            // 
            // BTNOK
            // 
            BTNOK.AccessibleRole = AccessibleRole.PushButton;
            BTNOK.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            BTNOK.ColorTable = eButtonColor.OrangeWithBackground;
            BTNOK.ImagePosition = eImagePosition.Right;
            BTNOK.Location = new Point(12, 326);
            BTNOK.Name = "BTNOK";
            BTNOK.Size = new Size(598, 55);
            BTNOK.Style = eDotNetBarStyle.StyleManagerControlled;
            BTNOK.TabIndex = 6;
            BTNOK.Text = "تهیه گزارش";
            BTNOK.Click += BTNOK_Click;
            // 
            // UcHesab1
            // 
            UcHesab1.Access = null;
            UcHesab1.ContextGuid = null;
            UcHesab1.EnalbleControl = true;
            UcHesab1.HeaderText = "طرف حساب";
            UcHesab1.HGuid = new Guid("00000000-0000-0000-0000-000000000000");
            UcHesab1.HType = 1;
            UcHesab1.Location = new Point(12, 43);
            UcHesab1.Name = "UcHesab1";
            UcHesab1.RightToLeft = RightToLeft.Yes;
            UcHesab1.Size = new Size(598, 115);
            UcHesab1.TabIndex = 1;
            UcHesab1.Resize += UcHesab1_Resize;
            // 
            // UcDate1
            // 
            UcDate1.AllowCollapse = true;
            UcDate1.ContextGuid = null;
            UcDate1.Date1 = new DateTime(2024, 2, 18, 0, 0, 0, 0);
            UcDate1.Date2 = new DateTime(2024, 2, 18, 23, 59, 59, 0);
            UcDate1.Enable = true;
            UcDate1.EnableDate = true;
            UcDate1.EnableLast30 = true;
            UcDate1.Location = new Point(12, 12);
            UcDate1.Name = "UcDate1";
            UcDate1.RightToLeft = RightToLeft.Yes;
            UcDate1.SanadType = 0;
            UcDate1.SelectionType = GardeshHesab.Today;
            UcDate1.Size = new Size(598, 181);
            UcDate1.TabIndex = 0;
            UcDate1.Resize += UcHesab1_Resize;
            // 
            // FRMFilterForms
            // 
            AutoScaleDimensions = new SizeF(7F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(622, 393);
            Controls.Add(PanelEx1);
            Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            KeyPreview = true;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FRMFilterForms";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Load += FRMFilterForms_Load;
            KeyDown += FRMFilterForms_KeyDown;
            PanelEx1.ResumeLayout(false);
            ContextMenuStrip1.ResumeLayout(false);
            ResumeLayout(false);
        }

    }

    /// <summary>
    /// Pairs a filter control with its sort key and visibility flag. ReDesign sorts these by Order
    /// and shows or hides UC according to Visible.
    /// </summary>
    public class UCOrder
    {
        public UCOrder(string Name, UserControl uc, short order, bool Visible)
        {
            this.Name = Name;
            this.Visible = Visible;
            Order = order;
            UC = uc;
        }

        public string Name { get; set; }
        public bool Visible { get; set; }
        public short Order { get; set; }
        public UserControl UC { get; set; }
    }
}
