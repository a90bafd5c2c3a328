/*
 * Builds the form in code using five small factories. Column makes read-only bound text columns,
 * Grid makes non-editable full-row DataGridViewX grids over a BindingSource, Button and Caption
 * make fixed-size buttons and auto-sized labels, and Page mounts a tab with its button bar.
 * InitializeComponent wires every handler, names each control after its field through reflection,
 * then adds the tab control, the totals bar and the header.
 */
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace AccountingUi.Report.TozieeList
{
    /// <summary>
    /// The distribution list window's controls, written from the fields FRMTozieeList_Detail.Designer.cs declares
    /// and the handlers its pieces hold (no InitializeComponent was in the tree): the list's header (number, date,
    /// time, driver, car, mobiles, description, save/cancel), one tab each for its sales, receipts and returns
    /// (tab index 0, 1, 2, as the select menu reads them) with their buttons, the settlement tab, the select menu
    /// and the totals; laid out plainly.
    /// </summary>
    partial class FRMTozieeList_Detail
    {
        /// <summary>
        /// When amount is true the column gets N0 formatting. Name equals the bound property, so a
        /// column can be looked up by its property name.
        /// </summary>
        private static DataGridViewTextBoxColumn Column(string property, string header, bool amount = false) =>
            new DataGridViewTextBoxColumn
            {
                DataPropertyName = property, HeaderText = header, Name = property, ReadOnly = true,
                DefaultCellStyle = { Format = amount ? "N0" : "" }
            };

        private static DataGridViewX Grid(BindingSource source, params DataGridViewColumn[] columns)
        {
            var grid = new DataGridViewX
            {
                Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                RowHeadersVisible = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, DataSource = source
            };
            grid.Columns.AddRange(columns);
            return grid;
        }

        private static ButtonX Button(string text) => new ButtonX { Text = text, Size = new Size(110, 30) };

        private static Label Caption(string text) => new Label { Text = text, AutoSize = true, Margin = new Padding(6, 8, 2, 0) };

        /// <summary>
        /// The grid is added before the top-docked bar. WinForms docks the last-added control
        /// first, so the bar takes the top and the grid fills the rest.
        /// </summary>
        private TabControlPanel Page(TabItem tab, string text, FlowLayoutPanel buttons, Control grid)
        {
            var page = new TabControlPanel { Dock = DockStyle.Fill };
            buttons.Dock = DockStyle.Top;
            buttons.AutoSize = true;
            page.Controls.Add(grid);
            page.Controls.Add(buttons);
            tab.Text = text;
            page.TabItem = tab;
            TC1.Controls.Add(page);
            TC1.Tabs.Add(tab);
            return page;
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            SpOrderSellReportBindingSource = new BindingSource(components) { DataSource = typeof(EntityCache.Business.OrderReportBusiness) };
            VSellBackBindingSource = new BindingSource(components) { DataSource = typeof(EntityCache.Business.OrderReportBusiness) };
            SpReceptionReportBindingSource = new BindingSource(components) { DataSource = typeof(EntityCache.Business.ReceptionReportBusiness) };
            SpTozieeListTasviyeBindingSource = new BindingSource(components) { DataSource = typeof(EntityCache.Business.Accounting.TozieList.TozieListTasvieReportBusiness) };

            // The header of the list.
            NUNumber = new NumericUpDown { Maximum = 999999999, Width = 90 };
            NUNumber.GotFocus += NUNumber_GotFocus;
            NUNumber.LostFocus += NUNumber_LostFocus;
            TXTDate = new FormCustom.CurrencyTextBox.DateBoxFa { Width = 110 };
            N_H = new NumericUpDown { Maximum = 23, Width = 45 };
            N_M = new NumericUpDown { Maximum = 59, Width = 45 };
            TXTDriverName = new TextBox { Width = 150 };
            TXTCarNO = new TextBox { Width = 110 };
            TXTDriverMob1 = new TextBox { Width = 110 };
            TXTDriverMob2 = new TextBox { Width = 110 };
            TXTDesc = new TextBox { Width = 300 };
            BTNSabt = Button("ثبت (F2)");
            BTNSabt.Click += BTNSabt_Click;
            BTNCancel = Button("انصراف (Esc)");
            BTNCancel.Click += BTNCancel_Click;
            LabelX9 = Caption("شماره :");
            LabelX8 = Caption("تاریخ :");
            LabelX10 = Caption("ساعت :");
            Label14 = Caption(":");
            LabelX2 = Caption("نام راننده :");
            LabelX1 = Caption("شماره ماشین :");
            LabelX3 = Caption("موبایل 1 :");
            LabelX4 = Caption("موبایل 2 :");
            var header = new FlowLayoutPanel { Dock = DockStyle.Fill };
            header.Controls.AddRange(new Control[] { LabelX9, NUNumber, LabelX8, TXTDate, LabelX10, N_H, Label14, N_M, LabelX2, TXTDriverName,
                LabelX1, TXTCarNO, LabelX3, TXTDriverMob1, LabelX4, TXTDriverMob2, Caption("شرح :"), TXTDesc, BTNSabt, BTNCancel });
            GroupPanel1 = new GroupPanel { Dock = DockStyle.Fill, Text = "مشخصات لیست توزیع" };
            GroupPanel1.Controls.Add(header);
            PanelEx1 = new PanelEx { Dock = DockStyle.Top, Height = 120 };
            PanelEx1.Controls.Add(GroupPanel1);

            // The select menu of the three document grids.
            CMSelectAll = new ToolStripMenuItem("انتخاب همه");
            CMSelectAll.Click += CMSelectAll_Click;
            CMSelect_None = new ToolStripMenuItem("هیچکدام");
            CMSelect_None.Click += CMSelect_None_Click;
            CMSelect_Inverse = new ToolStripMenuItem("معکوس");
            CMSelect_Inverse.Click += CMSelect_Inverse_Click;
            CMSelect = new ToolStripMenuItem("انتخاب");
            CMSelect.DropDownItems.AddRange(new ToolStripItem[] { CMSelectAll, CMSelect_None, CMSelect_Inverse });
            ContextMenuStrip1 = new ContextMenuStrip(components);
            ContextMenuStrip1.Items.Add(CMSelect);

            // Sales (tab 0).
            DGSellChecked = new DataGridViewCheckBoxColumn { DataPropertyName = "IsChecked", HeaderText = "", Name = "DGSellChecked", FillWeight = 20 };
            DGSellID2 = Column("Id2", "شماره");
            dateShDataGridViewTextBoxColumn = Column("DateSh", "تاریخ");
            customerFullNameDataGridViewTextBoxColumn = Column("CustomerFullName", "مشتری");
            descriptionDataGridViewTextBoxColumn = Column("Description", "شرح");
            discountDataGridViewTextBoxColumn = Column("Discount", "تخفیف", true);
            totalSumDataGridViewTextBoxColumn = Column("TotalSum", "مبلغ کل", true);
            DGsell_Guid = Column("Guid", "Guid");
            DGsell_Guid.Visible = false;
            DGSell = Grid(SpOrderSellReportBindingSource, DGSellChecked, DGSellID2, dateShDataGridViewTextBoxColumn, customerFullNameDataGridViewTextBoxColumn,
                descriptionDataGridViewTextBoxColumn, discountDataGridViewTextBoxColumn, totalSumDataGridViewTextBoxColumn, DGsell_Guid);
            DGSell.CellClick += DGSell_CellClick;
            DGSell.KeyDown += DGSell_KeyDown;
            BTNSell_Insert = Button("فاکتور جدید");
            BTNSell_Insert.Click += BTNSell_Insert_Click;
            BTNSell_Edit = Button("ویرایش");
            BTNSell_Edit.Click += BYNSell_Edit_Click;
            BTNSell_Delete = Button("حذف از لیست");
            BTNSell_Delete.Click += BTNSell_Delete_Click;
            BTNSell_List = Button("افزودن از فاکتورها");
            BTNSell_List.Click += BTNSell_List_Click;
            flowLayoutPanel3 = new FlowLayoutPanel();
            flowLayoutPanel3.Controls.AddRange(new Control[] { BTNSell_Insert, BTNSell_Edit, BTNSell_Delete, BTNSell_List });

            // Receipts (tab 1).
            DGReceptionChecked = new DataGridViewCheckBoxColumn { DataPropertyName = "IsChecked", HeaderText = "", Name = "DGReceptionChecked", FillWeight = 20 };
            id2DataGridViewTextBoxColumn = Column("Id2", "شماره");
            dateShDataGridViewTextBoxColumn1 = Column("DateSh", "تاریخ");
            FullName = Column("FullName", "طرف حساب");
            descriptionDataGridViewTextBoxColumn1 = Column("Description", "شرح");
            sumNaghdDataGridViewTextBoxColumn = Column("SumNaghd", "نقد", true);
            SumChequeSh = Column("SumChequeSh", "چک", true);
            SumHavale = Column("SumHavale", "حواله", true);
            sumEnteghalDataGridViewTextBoxColumn = Column("SumEnteghal", "انتقال", true);
            sumDataGridViewTextBoxColumn = Column("Sum", "جمع", true);
            DGrec_Guid = Column("Guid", "Guid");
            DGrec_Guid.Visible = false;
            DGReception = Grid(SpReceptionReportBindingSource, DGReceptionChecked, id2DataGridViewTextBoxColumn, dateShDataGridViewTextBoxColumn1, FullName,
                descriptionDataGridViewTextBoxColumn1, sumNaghdDataGridViewTextBoxColumn, SumChequeSh, SumHavale, sumEnteghalDataGridViewTextBoxColumn,
                sumDataGridViewTextBoxColumn, DGrec_Guid);
            DGReception.CellClick += DGReception_CellClick;
            DGReception.KeyDown += DGReception_KeyDown;
            BTNReception_Insert = Button("دریافت جدید");
            BTNReception_Insert.Click += BTNReception_Insert_Click;
            BTNReception_Edit = Button("ویرایش");
            BTNReception_Edit.Click += BTNReception_Edit_Click;
            BTNReception_Delete = Button("حذف از لیست");
            BTNReception_Delete.Click += BTNReception_Delete_Click;
            BTNReception_List = Button("افزودن از دریافت ها");
            BTNReception_List.Click += BTNReception_List_Click;
            BTNRecBySell = Button("دریافت از فاکتورها");
            BTNRecBySell.Click += BTNRecBySell_Click;
            flowLayoutPanel4 = new FlowLayoutPanel();
            flowLayoutPanel4.Controls.AddRange(new Control[] { BTNReception_Insert, BTNReception_Edit, BTNReception_Delete, BTNReception_List, BTNRecBySell });

            // Returns (tab 2).
            DGBackSellChecked = new DataGridViewCheckBoxColumn { DataPropertyName = "IsChecked", HeaderText = "", Name = "DGBackSellChecked", FillWeight = 20 };
            id2DataGridViewTextBoxColumn1 = Column("Id2", "شماره");
            dateShDataGridViewTextBoxColumn2 = Column("DateSh", "تاریخ");
            customerFullNameDataGridViewTextBoxColumn1 = Column("CustomerFullName", "مشتری");
            descriptionDataGridViewTextBoxColumn2 = Column("Description", "شرح");
            discountDataGridViewTextBoxColumn1 = Column("Discount", "تخفیف", true);
            totalSumDataGridViewTextBoxColumn1 = Column("TotalSum", "مبلغ کل", true);
            DgBackSell_GUID = Column("Guid", "Guid");
            DgBackSell_GUID.Visible = false;
            DGBackSell = Grid(VSellBackBindingSource, DGBackSellChecked, id2DataGridViewTextBoxColumn1, dateShDataGridViewTextBoxColumn2,
                customerFullNameDataGridViewTextBoxColumn1, descriptionDataGridViewTextBoxColumn2, discountDataGridViewTextBoxColumn1,
                totalSumDataGridViewTextBoxColumn1, DgBackSell_GUID);
            DGBackSell.CellClick += DGBackSell_CellClick;
            DGBackSell.KeyDown += DGBackSell_KeyDown;
            BTNBackSell_Add = Button("برگشتی جدید");
            BTNBackSell_Add.Click += BTNBackSell_Add_Click;
            BTNBackSell_Edit = Button("ویرایش");
            BTNBackSell_Edit.Click += BTNBackSell_Edit_Click;
            BTNBackSell_Delete = Button("حذف از لیست");
            BTNBackSell_Delete.Click += BTNBackSell_Delete_Click;
            BTNBackSell_List = Button("افزودن از برگشتی ها");
            BTNBackSell_List.Click += BTNBackSell_List_Click;
            BTNBackSellBySell = Button("برگشت از فاکتورها");
            BTNBackSellBySell.Click += BTNBackSellBySell_Click;
            FlowLayoutPanel1 = new FlowLayoutPanel();
            FlowLayoutPanel1.Controls.AddRange(new Control[] { BTNBackSell_Add, BTNBackSell_Edit, BTNBackSell_Delete, BTNBackSell_List, BTNBackSellBySell });

            // Settlement per party (tab 3).
            tafsilNameDataGridViewTextBoxColumn = Column("TafsilName", "طرف حساب");
            SellId2Str = Column("SellId2Str", "فاکتورها");
            sellSumDataGridViewTextBoxColumn = Column("SellSum", "فروش", true);
            sellDiscountDataGridViewTextBoxColumn = Column("SellDiscount", "تخفیف", true);
            ReceptionId2Str = Column("ReceptionId2Str", "دریافت ها");
            receptionSumNaghdDataGridViewTextBoxColumn = Column("ReceptionSumNaghd", "نقد", true);
            receptionSumHavaleDataGridViewTextBoxColumn = Column("ReceptionSumHavale", "حواله", true);
            receptionSumCheckDataGridViewTextBoxColumn = Column("ReceptionSumCheck", "چک", true);
            receptionSumEnteghalDataGridViewTextBoxColumn = Column("ReceptionSumEnteghal", "انتقال", true);
            receptionSumDataGridViewTextBoxColumn = Column("ReceptionSum", "جمع دریافت", true);
            BackSellId2Str = Column("BackSellId2Str", "برگشتی ها");
            backSellSumDataGridViewTextBoxColumn = Column("BackSellSum", "برگشت", true);
            motalebatDataGridViewTextBoxColumn = Column("Motalebat", "مطالبات", true);
            tafsilGuidDataGridViewTextBoxColumn = Column("TafsilGuid", "TafsilGuid");
            tafsilGuidDataGridViewTextBoxColumn.Visible = false;
            DGTasviye = Grid(SpTozieeListTasviyeBindingSource, tafsilNameDataGridViewTextBoxColumn, SellId2Str, sellSumDataGridViewTextBoxColumn,
                sellDiscountDataGridViewTextBoxColumn, ReceptionId2Str, receptionSumNaghdDataGridViewTextBoxColumn, receptionSumHavaleDataGridViewTextBoxColumn,
                receptionSumCheckDataGridViewTextBoxColumn, receptionSumEnteghalDataGridViewTextBoxColumn, receptionSumDataGridViewTextBoxColumn,
                BackSellId2Str, backSellSumDataGridViewTextBoxColumn, motalebatDataGridViewTextBoxColumn, tafsilGuidDataGridViewTextBoxColumn);
            DGTasviye.ReadOnly = true;
            BTNPrintTasviye_A4 = Button("چاپ تسویه (A4)");
            BTNPrintTasviye_A4.Click += BTNPrintTasviye_A4_Click;
            FlowLayoutPanel2 = new FlowLayoutPanel();
            FlowLayoutPanel2.Controls.Add(BTNPrintTasviye_A4);

            TC1 = new DevComponents.DotNetBar.TabControl { Dock = DockStyle.Fill };
            TBSell = new TabItem(components);
            TBReception = new TabItem(components);
            TBBackSell = new TabItem(components);
            TBTasviye = new TabItem(components);
            tabControlPanel2 = Page(TBSell, "فاکتورهای فروش", flowLayoutPanel3, DGSell);
            tabControlPanel3 = Page(TBReception, "اسناد دریافت", flowLayoutPanel4, DGReception);
            TabControlPanel1 = Page(TBBackSell, "برگشت از فروش", FlowLayoutPanel1, DGBackSell);
            TabControlPanel4 = Page(TBTasviye, "تسویه", FlowLayoutPanel2, DGTasviye);
            DGSell.ContextMenuStrip = DGReception.ContextMenuStrip = DGBackSell.ContextMenuStrip = ContextMenuStrip1;

            // The totals RefreshLables writes.
            LBLSellCount = Caption("فاکتور فروش :");
            LBLSellSum = Caption("0");
            LBLReceptionCount = Caption("سند دریافت :");
            LBLReceptionSum = Caption("0");
            LBLBackSellCount = Caption("برگشت از فروش :");
            LBLBackSellSum = Caption("0");
            LBLMandeh = Caption("مانده :");
            LBLMandehSum = Caption("0");
            var totals = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 34 };
            totals.Controls.AddRange(new Control[] { LBLSellCount, LBLSellSum, LBLReceptionCount, LBLReceptionSum, LBLBackSellCount, LBLBackSellSum,
                LBLMandeh, LBLMandehSum });

            // Each control is named after its field, as a designer would name it.
            foreach (var field in typeof(FRMTozieeList_Detail).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
                if (field.GetValue(this) is Control control)
                    control.Name = field.Name;
            Controls.Add(TC1);
            Controls.Add(totals);
            Controls.Add(PanelEx1);
            ClientSize = new Size(1100, 650);
            Font = new Font("Tahoma", 9F);
            KeyPreview = true;
            Name = "FRMTozieeList_Detail";
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "لیست توزیع";
            KeyDown += FRMTozieeList_Detail_KeyDown;
            Load += FRMTozieeList_Detail_Load;
        }
    }
}
