namespace AccountingUi.Report
{
    /// <summary>
    /// The account-turnover window's controls, written from the fields its pieces use (no designer file was in
    /// the tree): the gathered grid DGTajmi and the detail grid DGTafsil over their binding sources, the
    /// instalment and bank menu, the search box, the print button and the total labels; laid out plainly.
    /// </summary>
    partial class FRMRPTGardeshPerson
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.BindingSource WebGardeshHesabBindingSource;
        private System.Windows.Forms.BindingSource WebGardeshTafsiliBindingSource;
        private System.Windows.Forms.DataGridView DGTajmi;
        private System.Windows.Forms.DataGridViewTextBoxColumn SanadNO;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgTajmiDateSh;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgTajmiDesc;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgTajmiDebit;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgTajmiCredit;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgTajmiRem;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgTajmiTashkhis;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgTajmiRemWithQest;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgTajmiRemWithQestTashkhis;
        private System.Windows.Forms.DataGridView DGTafsil;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_SanadNO;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_DateSh;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_Desc;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_Debit;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_Credit;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_Rem;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_Sood;
        private System.Windows.Forms.ContextMenuStrip CMGardesh;
        private System.Windows.Forms.ToolStripMenuItem mnuReception;
        private System.Windows.Forms.ToolStripMenuItem mnuPayment;
        private System.Windows.Forms.ToolStripMenuItem cmVarizSood;
        private System.Windows.Forms.ToolStripMenuItem cm_fixHesab;
        private System.Windows.Forms.ToolStripMenuItem cm_bankSandoghActivity;
        private System.Windows.Forms.Panel PanelTop;
        private System.Windows.Forms.TextBox TXTSearch;
        private DevComponents.DotNetBar.ButtonX BtnPrint;
        private System.Windows.Forms.Panel PanelBottom;
        private System.Windows.Forms.Label LBLDebit;
        private System.Windows.Forms.Label LBLCredit;
        private System.Windows.Forms.Label LBLRem;
        private System.Windows.Forms.Label lblSoodPrice;

        private static System.Windows.Forms.DataGridViewTextBoxColumn Column(string property, string header, bool amount = false) =>
            new System.Windows.Forms.DataGridViewTextBoxColumn
            {
                DataPropertyName = property, HeaderText = header, Name = property,
                DefaultCellStyle = { Format = amount ? "N0" : "" }
            };

        private static System.Windows.Forms.DataGridView Grid(System.Windows.Forms.BindingSource source) =>
            new System.Windows.Forms.DataGridView
            {
                Dock = System.Windows.Forms.DockStyle.Fill, AutoGenerateColumns = false, ReadOnly = true,
                AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false,
                SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect,
                AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill,
                DataSource = source
            };

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            WebGardeshHesabBindingSource = new System.Windows.Forms.BindingSource(components) { DataSource = typeof(EntityCache.Business.GardeshHesabBusiness) };
            WebGardeshTafsiliBindingSource = new System.Windows.Forms.BindingSource(components) { DataSource = typeof(EntityCache.Business.GardeshTafsilBusiness) };

            SanadNO = Column("SanadNO", "شماره سند");
            dgTajmiDateSh = Column("DateSh", "تاریخ");
            dgTajmiDesc = Column("AutoDescriptionShort", "شرح");
            dgTajmiDebit = Column("Debit", "بدهکار", true);
            dgTajmiCredit = Column("Credit", "بستانکار", true);
            dgTajmiRem = Column("Rem", "مانده", true);
            dgTajmiTashkhis = Column("Tashkhis", "تشخیص");
            dgTajmiRemWithQest = Column("RemWithQest", "مانده با اقساط", true);
            dgTajmiRemWithQestTashkhis = Column("RemTashkhisForDisplay", "تشخیص با اقساط");
            DGTajmi = Grid(WebGardeshHesabBindingSource);
            DGTajmi.Name = "DGTajmi";
            DGTajmi.Columns.AddRange(SanadNO, dgTajmiDateSh, dgTajmiDesc, dgTajmiDebit, dgTajmiCredit, dgTajmiRem, dgTajmiTashkhis,
                dgTajmiRemWithQest, dgTajmiRemWithQestTashkhis);

            DG_SanadNO = Column("SanadNO", "شماره سند");
            DG_DateSh = Column("DateSh", "تاریخ");
            DG_Desc = Column("DescForDisplay", "شرح");
            DG_Debit = Column("Debit", "بدهکار", true);
            DG_Credit = Column("Credit", "بستانکار", true);
            DG_Rem = Column("Rem", "مانده", true);
            DG_Sood = Column("Sood", "سود", true);
            DGTafsil = Grid(WebGardeshTafsiliBindingSource);
            DGTafsil.Name = "DGTafsil";
            DGTafsil.Columns.AddRange(DG_SanadNO, DG_DateSh, DG_Desc, DG_Debit, DG_Credit, DG_Rem, DG_Sood);

            mnuReception = new System.Windows.Forms.ToolStripMenuItem("دریافت قسط") { Name = "mnuReception" };
            mnuPayment = new System.Windows.Forms.ToolStripMenuItem("اعلام پرداخت قسط شخصی") { Name = "mnuPayment" };
            cmVarizSood = new System.Windows.Forms.ToolStripMenuItem("واریز سود") { Name = "cmVarizSood" };
            // Its window (FrmFixBankHesabAccount) is in no part: the item stays hidden (see FRMRPTGardeshPerson.Menus.cs).
            cm_fixHesab = new System.Windows.Forms.ToolStripMenuItem("اصلاح مانده حساب") { Name = "cm_fixHesab", Visible = false };
            cm_bankSandoghActivity = new System.Windows.Forms.ToolStripMenuItem("عملیات بانک و صندوق") { Name = "cm_bankSandoghActivity" };
            CMGardesh = new System.Windows.Forms.ContextMenuStrip(components) { RightToLeft = System.Windows.Forms.RightToLeft.Yes };
            CMGardesh.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { mnuReception, mnuPayment, cmVarizSood, cm_fixHesab, cm_bankSandoghActivity });
            DGTajmi.ContextMenuStrip = DGTafsil.ContextMenuStrip = CMGardesh;

            TXTSearch = new System.Windows.Forms.TextBox { Name = "TXTSearch", Dock = System.Windows.Forms.DockStyle.Fill };
            BtnPrint = new DevComponents.DotNetBar.ButtonX { Name = "BtnPrint", Text = "چاپ (F8)", Dock = System.Windows.Forms.DockStyle.Left, Width = 110 };
            PanelTop = new System.Windows.Forms.Panel { Dock = System.Windows.Forms.DockStyle.Top, Height = 32, Padding = new System.Windows.Forms.Padding(4) };
            PanelTop.Controls.Add(TXTSearch);
            PanelTop.Controls.Add(BtnPrint);

            LBLDebit = new System.Windows.Forms.Label { Name = "LBLDebit", AutoSize = true };
            LBLCredit = new System.Windows.Forms.Label { Name = "LBLCredit", AutoSize = true };
            LBLRem = new System.Windows.Forms.Label { Name = "LBLRem", AutoSize = true };
            lblSoodPrice = new System.Windows.Forms.Label { Name = "lblSoodPrice", AutoSize = true };
            var sums = new System.Windows.Forms.FlowLayoutPanel { Dock = System.Windows.Forms.DockStyle.Fill, FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft };
            sums.Controls.AddRange(new System.Windows.Forms.Control[] { LBLDebit, LBLCredit, LBLRem, lblSoodPrice });
            PanelBottom = new System.Windows.Forms.Panel { Dock = System.Windows.Forms.DockStyle.Bottom, Height = 30 };
            PanelBottom.Controls.Add(sums);

            SuspendLayout();
            Controls.Add(DGTajmi);
            Controls.Add(DGTafsil);
            Controls.Add(PanelTop);
            Controls.Add(PanelBottom);
            ClientSize = new System.Drawing.Size(1000, 560);
            KeyPreview = true;
            Name = "FRMRPTGardeshPerson";
            RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            RightToLeftLayout = true;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "گردش حساب";

            WebGardeshHesabBindingSource.CurrentChanged += WebGardeshHesabBindingSource_CurrentChanged;
            DGTajmi.KeyDown += DG_KeyDown;
            DGTafsil.KeyDown += DG_KeyDown;
            mnuReception.Click += mnuReception_Click;
            mnuPayment.Click += mnuPayment_Click;
            cmVarizSood.Click += cmVarizSood_Click;
            cm_bankSandoghActivity.Click += cm_bankSandoghActivity_Click;
            BtnPrint.Click += BtnPrint_Click;
            FormClosed += FRMRPTGardeshPerson_FormClosed;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
