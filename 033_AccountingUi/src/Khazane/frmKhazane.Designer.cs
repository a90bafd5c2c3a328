using System.Drawing;
using System.Windows.Forms;
using AccountingUi.Hesab.Forms.UC;
using FormCustom.UC;

namespace AccountingUi.Khazane
{
    // Field piece and layout of the receipt/payment window (no designer file of it is in the tree):
    // a header with the party, date, number and description, the grid of the document's lines and
    // a row of buttons. Handlers are hooked where a piece holds them.
    partial class frmKhazane
    {
        private System.ComponentModel.IContainer components;
        private Panel pnlHeader;
        private UCMoeinTafsilSelector ucMoeinTafsil;
        private Label lblNumberTitle;
        private Label LBLNumber;
        private Label lblDateTitle;
        private DateTimePicker dtpDate;
        private Label lblTime;
        private Label lblSanadNoTitle;
        private TextBox TXTSanadNO;
        private Label lblDescriptionTitle;
        private TextBox TXTDescription;
        private Label lblCustomer;
        private Label lblUserName;
        private DataGridView DGrid;
        private DataGridViewTextBoxColumn colRow;
        private DataGridViewTextBoxColumn colType;
        private DataGridViewTextBoxColumn colDescription;
        private DataGridViewTextBoxColumn colPrice;
        private ContextMenuStrip cmGrid;
        private ToolStripMenuItem CMACheckPint;
        private Panel pnlSum;
        private Label lblSum;
        private Label lblAccount;
        private Label lblPardakhtDetail;
        private FlowLayoutPanel pnlButtons;
        private UcButtons BTNAdd;
        private UcButtons BTNDelete;
        private UcButtons btnExit;
        private PictureBox picOk;
        private Label lblSave;
        private PictureBox picDelete;
        private Label lblDelete;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pnlHeader = new Panel();
            this.ucMoeinTafsil = new UCMoeinTafsilSelector();
            this.lblNumberTitle = new Label();
            this.LBLNumber = new Label();
            this.lblDateTitle = new Label();
            this.dtpDate = new DateTimePicker();
            this.lblTime = new Label();
            this.lblSanadNoTitle = new Label();
            this.TXTSanadNO = new TextBox();
            this.lblDescriptionTitle = new Label();
            this.TXTDescription = new TextBox();
            this.lblCustomer = new Label();
            this.lblUserName = new Label();
            this.DGrid = new DataGridView();
            this.colRow = new DataGridViewTextBoxColumn();
            this.colType = new DataGridViewTextBoxColumn();
            this.colDescription = new DataGridViewTextBoxColumn();
            this.colPrice = new DataGridViewTextBoxColumn();
            this.cmGrid = new ContextMenuStrip(this.components);
            this.CMACheckPint = new ToolStripMenuItem();
            this.pnlSum = new Panel();
            this.lblSum = new Label();
            this.lblAccount = new Label();
            this.lblPardakhtDetail = new Label();
            this.pnlButtons = new FlowLayoutPanel();
            this.BTNAdd = new UcButtons();
            this.BTNDelete = new UcButtons();
            this.btnExit = new UcButtons();
            this.picOk = new PictureBox();
            this.lblSave = new Label();
            this.picDelete = new PictureBox();
            this.lblDelete = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picOk)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDelete)).BeginInit();
            this.pnlHeader.SuspendLayout();
            this.pnlSum.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.cmGrid.SuspendLayout();
            this.SuspendLayout();
            // 
            // header: party, number, date, voucher number, description
            // 
            this.ucMoeinTafsil.Location = new Point(330, 6);
            this.ucMoeinTafsil.Name = "ucMoeinTafsil";
            this.ucMoeinTafsil.Size = new Size(460, 60);
            this.ucMoeinTafsil.TabIndex = 0;
            this.lblNumberTitle.AutoSize = true;
            this.lblNumberTitle.Location = new Point(250, 10);
            this.lblNumberTitle.Name = "lblNumberTitle";
            this.lblNumberTitle.Text = "شماره :";
            this.LBLNumber.AutoSize = true;
            this.LBLNumber.Location = new Point(200, 10);
            this.LBLNumber.Name = "LBLNumber";
            this.LBLNumber.Text = "0";
            this.lblDateTitle.AutoSize = true;
            this.lblDateTitle.Location = new Point(250, 40);
            this.lblDateTitle.Name = "lblDateTitle";
            this.lblDateTitle.Text = "تاریخ :";
            this.dtpDate.Format = DateTimePickerFormat.Custom;
            this.dtpDate.CustomFormat = "yyyy/MM/dd HH:mm";
            this.dtpDate.Location = new Point(80, 36);
            this.dtpDate.Name = "dtpDate";
            this.dtpDate.Size = new Size(160, 24);
            this.dtpDate.TabIndex = 1;
            this.lblTime.AutoSize = true;
            this.lblTime.Location = new Point(20, 40);
            this.lblTime.Name = "lblTime";
            this.lblSanadNoTitle.AutoSize = true;
            this.lblSanadNoTitle.Location = new Point(250, 70);
            this.lblSanadNoTitle.Name = "lblSanadNoTitle";
            this.lblSanadNoTitle.Text = "شماره سند :";
            this.TXTSanadNO.Location = new Point(140, 66);
            this.TXTSanadNO.Name = "TXTSanadNO";
            this.TXTSanadNO.ReadOnly = true;
            this.TXTSanadNO.Size = new Size(100, 24);
            this.TXTSanadNO.TabIndex = 2;
            this.lblDescriptionTitle.AutoSize = true;
            this.lblDescriptionTitle.Location = new Point(730, 74);
            this.lblDescriptionTitle.Name = "lblDescriptionTitle";
            this.lblDescriptionTitle.Text = "شرح :";
            this.TXTDescription.Location = new Point(330, 70);
            this.TXTDescription.Name = "TXTDescription";
            this.TXTDescription.Size = new Size(390, 24);
            this.TXTDescription.TabIndex = 3;
            this.lblCustomer.AutoSize = true;
            this.lblCustomer.Location = new Point(330, 100);
            this.lblCustomer.Name = "lblCustomer";
            this.lblUserName.AutoSize = true;
            this.lblUserName.Location = new Point(20, 100);
            this.lblUserName.Name = "lblUserName";
            this.pnlHeader.Controls.Add(this.ucMoeinTafsil);
            this.pnlHeader.Controls.Add(this.lblNumberTitle);
            this.pnlHeader.Controls.Add(this.LBLNumber);
            this.pnlHeader.Controls.Add(this.lblDateTitle);
            this.pnlHeader.Controls.Add(this.dtpDate);
            this.pnlHeader.Controls.Add(this.lblTime);
            this.pnlHeader.Controls.Add(this.lblSanadNoTitle);
            this.pnlHeader.Controls.Add(this.TXTSanadNO);
            this.pnlHeader.Controls.Add(this.lblDescriptionTitle);
            this.pnlHeader.Controls.Add(this.TXTDescription);
            this.pnlHeader.Controls.Add(this.lblCustomer);
            this.pnlHeader.Controls.Add(this.lblUserName);
            this.pnlHeader.Dock = DockStyle.Top;
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new Size(800, 125);
            // 
            // DGrid: one row a line of the document
            // 
            this.colRow.HeaderText = "ردیف";
            this.colRow.Name = "colRow";
            this.colRow.Width = 50;
            this.colType.HeaderText = "نوع";
            this.colType.Name = "colType";
            this.colType.Width = 120;
            this.colDescription.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.colDescription.HeaderText = "شرح";
            this.colDescription.Name = "colDescription";
            this.colPrice.HeaderText = "مبلغ";
            this.colPrice.Name = "colPrice";
            this.colPrice.Width = 140;
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.ReadOnly = true;
            this.DGrid.MultiSelect = false;
            this.DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Columns.AddRange(new DataGridViewColumn[] { this.colRow, this.colType, this.colDescription, this.colPrice });
            this.DGrid.ContextMenuStrip = this.cmGrid;
            this.DGrid.Dock = DockStyle.Fill;
            this.DGrid.Name = "DGrid";
            this.DGrid.RightToLeft = RightToLeft.Yes;
            this.DGrid.TabIndex = 4;
            this.CMACheckPint.Name = "CMACheckPint";
            this.CMACheckPint.Text = "چاپ چک";
            this.CMACheckPint.Click += new System.EventHandler(this.CMACheckPint_Click);
            this.cmGrid.Items.AddRange(new ToolStripItem[] { this.CMACheckPint });
            this.cmGrid.Name = "cmGrid";
            // 
            // sums
            // 
            this.lblSum.AutoSize = true;
            this.lblSum.Location = new Point(560, 8);
            this.lblSum.Name = "lblSum";
            this.lblAccount.AutoSize = true;
            this.lblAccount.Location = new Point(250, 8);
            this.lblAccount.Name = "lblAccount";
            this.lblPardakhtDetail.AutoSize = true;
            this.lblPardakhtDetail.Location = new Point(250, 30);
            this.lblPardakhtDetail.Name = "lblPardakhtDetail";
            this.pnlSum.Controls.Add(this.lblSum);
            this.pnlSum.Controls.Add(this.lblAccount);
            this.pnlSum.Controls.Add(this.lblPardakhtDetail);
            this.pnlSum.Dock = DockStyle.Bottom;
            this.pnlSum.Name = "pnlSum";
            this.pnlSum.Size = new Size(800, 52);
            // 
            // buttons
            // 
            this.BTNAdd.DisplayText = "افزودن ردیف (Insert)";
            this.BTNAdd.Name = "BTNAdd";
            this.BTNAdd.Size = new Size(150, 37);
            this.BTNAdd.OnClick += new UcButtons.OnClickEventHandler(this.BTNAdd_OnClick);
            this.BTNDelete.DisplayText = "حذف ردیف (Del)";
            this.BTNDelete.Name = "BTNDelete";
            this.BTNDelete.Size = new Size(150, 37);
            this.BTNDelete.OnClick += new UcButtons.OnClickEventHandler(this.BTNDelete_OnClick);
            this.picOk.Name = "picOk";
            this.picOk.Size = new Size(37, 37);
            this.picOk.Cursor = Cursors.Hand;
            this.picOk.Click += new System.EventHandler(this.picOk_Click);
            this.lblSave.AutoSize = true;
            this.lblSave.Name = "lblSave";
            this.lblSave.Text = "ثبت (F5)";
            this.lblSave.Cursor = Cursors.Hand;
            this.lblSave.Click += new System.EventHandler(this.picOk_Click);
            this.picDelete.Name = "picDelete";
            this.picDelete.Size = new Size(37, 37);
            this.picDelete.Cursor = Cursors.Hand;
            this.picDelete.Click += new System.EventHandler(this.picDelete_Click);
            this.lblDelete.AutoSize = true;
            this.lblDelete.Name = "lblDelete";
            this.lblDelete.Text = "حذف سند";
            this.lblDelete.Cursor = Cursors.Hand;
            this.lblDelete.Click += new System.EventHandler(this.picDelete_Click);
            this.btnExit.DisplayText = "خروج (Esc)";
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new Size(120, 37);
            this.btnExit.OnClick += new UcButtons.OnClickEventHandler(this.BtnCancel_Click);
            this.pnlButtons.Controls.Add(this.BTNAdd);
            this.pnlButtons.Controls.Add(this.BTNDelete);
            this.pnlButtons.Controls.Add(this.picOk);
            this.pnlButtons.Controls.Add(this.lblSave);
            this.pnlButtons.Controls.Add(this.picDelete);
            this.pnlButtons.Controls.Add(this.lblDelete);
            this.pnlButtons.Controls.Add(this.btnExit);
            this.pnlButtons.Dock = DockStyle.Bottom;
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new Size(800, 48);
            // 
            // frmKhazane
            // 
            this.ClientSize = new Size(800, 520);
            this.Controls.Add(this.DGrid);
            this.Controls.Add(this.pnlSum);
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.pnlHeader);
            this.KeyPreview = true;
            this.Name = "frmKhazane";
            this.RightToLeft = RightToLeft.Yes;
            this.RightToLeftLayout = true;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Load += new System.EventHandler(this.frmKhazane_Load);
            this.Shown += new System.EventHandler(this.frmKhazane_Shown);
            this.KeyDown += new KeyEventHandler(this.frmKhazane_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picOk)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picDelete)).EndInit();
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            this.pnlSum.ResumeLayout(false);
            this.pnlSum.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.pnlButtons.PerformLayout();
            this.cmGrid.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
