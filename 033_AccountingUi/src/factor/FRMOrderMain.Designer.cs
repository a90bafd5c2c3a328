using System.Windows.Forms;

namespace AccountingUi.factor
{
    // Layout of the invoice list window (no designer file came with the pieces): grid of invoices,
    // command buttons, search box, payment/print labels and the row context menu the pieces use.
    partial class FRMOrderMain
    {
        /// <summary>عنوان و مقدار در یک برچسب (جمع نقد، حواله، کارتخوان، چک، تعداد چاپ ...)</summary>
        private class CaptionValueLabel : Label
        {
            private string _value = "";
            public string Caption { get; set; } = "";
            public string Value { get => _value; set { _value = value ?? ""; Text = Caption + " : " + _value; } }
        }

        private DataGridView DGrid;
        private BindingSource OrderbindingSource1;
        private DataGridViewCheckBoxColumn DGChecked;
        private DataGridViewTextBoxColumn Dg_Guid, DgId2, DgDate, DgCustomer, DgTotalSum, DG_Description, dgAttachmentSum, DgReminder, DG_Sood, DG_SendToServerStatus;
        private DataGridViewCheckBoxColumn dgSanadAffective, dgKardexAffective;
        private DataGridViewImageColumn dgTaxStatusImage;
        private FlowLayoutPanel pnlButtons, pnlStatus, pnlInfo;
        private ComboBox cmbStatus;
        private Button RB_BTNInsert, RB_BTNUpdate, RB_BTNEbtal, RB_BTNPrint, RB_BTNCalcSood, RB_BTNRaasGiri, RB_BTNElamTasvie, RB_BTNFactorAgg, RB_BTNPeyvastFactor, BTNSelect;
        private TextBox TXTSearch;
        private Label LBLDesc;
        private CaptionValueLabel UcNaghd, UcHavale, UcPoss, UcCheck, UcPrintCount, UcLastPrint;
        private Panel PNLSood;
        private ProgressBar ProgreeSood;
        private ContextMenuStrip cmGrid;
        private ToolStripMenuItem CMSelect_ALL, CMSelect_None, CMSelect_Inverse, BTN_PrintFactor, mnuChangeSanadStatus, mnuKardexAffective, mnuSanadAffective,
            mnuAddToTemplate, mnuRemoveFromTemplate, mnuSendOrderToTaxService, mnuTrackingTaxOrder, mnuTaxReport, cmSend2Server;

        private void InitializeComponent()
        {
            OrderbindingSource1 = new BindingSource();
            DGrid = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect, RightToLeft = RightToLeft.Yes, DataSource = OrderbindingSource1 };
            DGChecked = new DataGridViewCheckBoxColumn { Name = nameof(DGChecked), HeaderText = "", DataPropertyName = "IsChecked", Width = 30 };
            Dg_Guid = Col(nameof(Dg_Guid), "Guid", "Guid"); Dg_Guid.Visible = false;
            DgId2 = Col(nameof(DgId2), "شماره", "Id2");
            DgDate = Col(nameof(DgDate), "تاریخ", "DateSh");
            DgCustomer = Col(nameof(DgCustomer), "طرف حساب", "CustomerFullName");
            DgTotalSum = Col(nameof(DgTotalSum), "مبلغ کل", "TotalSum"); DgTotalSum.DefaultCellStyle.Format = "N0";
            dgAttachmentSum = Col(nameof(dgAttachmentSum), "پرداخت شده", "AttachmentSum"); dgAttachmentSum.DefaultCellStyle.Format = "N0";
            DgReminder = Col(nameof(DgReminder), "روز تا تسویه", "");
            DG_Sood = Col(nameof(DG_Sood), "سود", ""); DG_Sood.Visible = false; DG_Sood.DefaultCellStyle.Format = "N0";
            DG_Description = Col(nameof(DG_Description), "شرح", "Description"); DG_Description.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            DG_SendToServerStatus = Col(nameof(DG_SendToServerStatus), "وضعیت ارسال", "ServerStatus");
            dgSanadAffective = new DataGridViewCheckBoxColumn { Name = nameof(dgSanadAffective), HeaderText = "اثر در سند", DataPropertyName = "SanadAffective", ReadOnly = true };
            dgKardexAffective = new DataGridViewCheckBoxColumn { Name = nameof(dgKardexAffective), HeaderText = "اثر در کاردکس", DataPropertyName = "KardexAffective", ReadOnly = true };
            dgTaxStatusImage = new DataGridViewImageColumn { Name = nameof(dgTaxStatusImage), HeaderText = "سامانه مودیان", Width = 60 };
            DGrid.Columns.AddRange(new DataGridViewColumn[] { DGChecked, Dg_Guid, DgId2, DgDate, DgCustomer, DgTotalSum, dgAttachmentSum, DgReminder, DG_Sood,
                DG_Description, DG_SendToServerStatus, dgSanadAffective, dgKardexAffective, dgTaxStatusImage });

            cmGrid = new ContextMenuStrip { RightToLeft = RightToLeft.Yes };
            CMSelect_ALL = Item("انتخاب همه", CMSelect_ALL_Click);
            CMSelect_None = Item("هیچکدام", CMSelect_None_Click);
            CMSelect_Inverse = Item("معکوس انتخاب", CMSelect_Inverse_Click);
            BTN_PrintFactor = Item("چاپ فاکتورها", BTN_PrintFactor_Click);
            mnuChangeSanadStatus = Item("تغییر وضعیت سند", mnuChangeSanadStatus_Click);
            mnuKardexAffective = Item("اثر در کاردکس", mnuKardexAffective_Click);
            mnuSanadAffective = Item("اثر در سند", mnuSanadAffective_Click);
            mnuAddToTemplate = Item("افزودن به الگوها", mnuAddToTemplate_Click);
            mnuRemoveFromTemplate = Item("حذف از الگوها", mnuRemoveFromTemplate_Click);
            mnuSendOrderToTaxService = Item("ارسال به سامانه مودیان", mnuSendOrderToTaxService_Click);
            mnuTrackingTaxOrder = Item("پیگیری سامانه مودیان", null);
            mnuTaxReport = Item("گزارش سامانه مودیان", null);
            cmSend2Server = Item("ارسال به سرور", null);
            cmGrid.Items.AddRange(new ToolStripItem[] { CMSelect_ALL, CMSelect_None, CMSelect_Inverse, new ToolStripSeparator(), BTN_PrintFactor, mnuChangeSanadStatus,
                mnuKardexAffective, mnuSanadAffective, mnuAddToTemplate, mnuRemoveFromTemplate, new ToolStripSeparator(), mnuSendOrderToTaxService,
                mnuTrackingTaxOrder, mnuTaxReport, cmSend2Server });
            DGrid.ContextMenuStrip = cmGrid;

            pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 40, FlowDirection = FlowDirection.RightToLeft };
            RB_BTNInsert = Btn("جدید (Ins)", RB_BTNInsert_Click);
            RB_BTNUpdate = Btn("ویرایش (F7)", RB_BTNUpdate_Click);
            RB_BTNEbtal = Btn("ابطال (Del)", RB_BTNEbtal_Click);
            RB_BTNPrint = Btn("چاپ", RB_BTNPrint_Click);
            RB_BTNCalcSood = Btn("محاسبه سود", RB_BTNCalcSood_Click);
            RB_BTNRaasGiri = Btn("راس گیری", RB_BTNRaasGiri_Click);
            RB_BTNElamTasvie = Btn("اعلام تسویه", null);
            RB_BTNFactorAgg = Btn("تجمیع فاکتور", null);
            RB_BTNPeyvastFactor = Btn("پیوست فاکتور", RB_BTNPeyvastFactor_Click);
            BTNSelect = Btn("انتخاب", BTNSelect_Click);
            TXTSearch = new TextBox { Width = 200, RightToLeft = RightToLeft.Yes };
            TXTSearch.TextChanged += TXTSearch_TextChanged;
            pnlButtons.Controls.AddRange(new Control[] { RB_BTNInsert, RB_BTNUpdate, RB_BTNEbtal, RB_BTNPrint, RB_BTNCalcSood, RB_BTNRaasGiri, RB_BTNElamTasvie,
                RB_BTNFactorAgg, RB_BTNPeyvastFactor, BTNSelect, TXTSearch });

            pnlStatus = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 32, FlowDirection = FlowDirection.RightToLeft, Visible = false };
            cmbStatus = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200, DisplayMember = "Name", ValueMember = "Id" };
            cmbStatus.SelectedIndexChanged += cmbStatus_SelectedIndexChanged;
            pnlStatus.Controls.AddRange(new Control[] { new Label { Text = "وضعیت سند", AutoSize = true, Margin = new Padding(3, 8, 3, 3) }, cmbStatus });

            pnlInfo = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 30, FlowDirection = FlowDirection.RightToLeft };
            UcNaghd = Cap("نقد"); UcHavale = Cap("حواله"); UcPoss = Cap("کارتخوان"); UcCheck = Cap("چک");
            UcPrintCount = Cap("تعداد چاپ"); UcLastPrint = Cap("آخرین چاپ");
            pnlInfo.Controls.AddRange(new Control[] { UcNaghd, UcHavale, UcPoss, UcCheck, UcPrintCount, UcLastPrint });

            PNLSood = new Panel { Dock = DockStyle.Bottom, Height = 24, Visible = false };
            ProgreeSood = new ProgressBar { Dock = DockStyle.Fill, Visible = false };
            PNLSood.Controls.Add(ProgreeSood);

            LBLDesc = new Label { AutoSize = true, Visible = false, BackColor = System.Drawing.Color.LightYellow, BorderStyle = BorderStyle.FixedSingle, MaximumSize = new System.Drawing.Size(400, 0) };

            OrderbindingSource1.CurrentChanged += OrderbindingSource1_CurrentChanged;
            DGrid.CellClick += DGrid_CellClick;
            DGrid.DoubleClick += DGrid_DoubleClick;
            DGrid.KeyDown += dataGridView1_KeyDown;

            Controls.Add(LBLDesc);
            Controls.Add(DGrid);
            Controls.Add(PNLSood);
            Controls.Add(pnlInfo);
            Controls.Add(pnlStatus);
            Controls.Add(pnlButtons);
            ClientSize = new System.Drawing.Size(1000, 600);
            KeyPreview = true;
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            StartPosition = FormStartPosition.CenterParent;
            Name = nameof(FRMOrderMain);
            KeyDown += FRMOrderMain_KeyDown;
            Load += FRMOrderMain_Load;
        }

        private static DataGridViewTextBoxColumn Col(string name, string header, string property)
            => new DataGridViewTextBoxColumn { Name = name, HeaderText = header, DataPropertyName = property, ReadOnly = true };

        private static ToolStripMenuItem Item(string text, System.EventHandler click)
        {
            var item = new ToolStripMenuItem(text);
            if (click != null)
                item.Click += click;
            return item;
        }

        private static Button Btn(string text, System.EventHandler click)
        {
            var button = new Button { Text = text, AutoSize = true };
            if (click != null)
                button.Click += click;
            return button;
        }

        private static CaptionValueLabel Cap(string caption)
            => new CaptionValueLabel { Caption = caption, Value = "0", AutoSize = true, Visible = false };
    }
}
