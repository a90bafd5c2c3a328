using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace AccountingUi.Khazane.Reception.BankCheck
{
    public partial class FRMBankCheck
    {
        internal BindingSource BankListBindingSource;
        internal DevComponents.DotNetBar.ButtonX BTNDelete;
        internal Label LBLSearch;
        internal TextBox TXTSearch;
        internal DevComponents.DotNetBar.ButtonX BTNSelect;
        internal DataGridViewTextBoxColumn DGID;
        internal DataGridViewTextBoxColumn ShobeCodeDataGridViewTextBoxColumn;
        internal DataGridViewTextBoxColumn DGHesabNO;
        internal DataGridViewTextBoxColumn DGBankName;
        internal DevComponents.DotNetBar.PanelEx PanelEx1;
        internal DevComponents.DotNetBar.Controls.DataGridViewX DGrid;
        private System.ComponentModel.IContainer components;
        private DataGridViewCheckBoxColumn DGChecked;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn accountNoDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn bankNameDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn guidDataGridViewTextBoxColumn;
        private DataGridViewTextBoxColumn modifiedDataGridViewTextBoxColumn;
        private DataGridViewCheckBoxColumn statusDataGridViewCheckBoxColumn;
        private DataGridViewTextBoxColumn contextGuidDataGridViewTextBoxColumn;
        private DataGridViewCheckBoxColumn isDisposedDataGridViewCheckBoxColumn;

        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            DataGridViewCellStyle alternatingStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle defaultStyle = new DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FRMBankCheck));
            DGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
            BankListBindingSource = new BindingSource(components);
            BTNDelete = new DevComponents.DotNetBar.ButtonX();
            LBLSearch = new Label();
            TXTSearch = new TextBox();
            BTNSelect = new DevComponents.DotNetBar.ButtonX();
            PanelEx1 = new DevComponents.DotNetBar.PanelEx();
            DGChecked = new DataGridViewCheckBoxColumn();
            dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            accountNoDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            bankNameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            guidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            modifiedDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            statusDataGridViewCheckBoxColumn = new DataGridViewCheckBoxColumn();
            contextGuidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
            isDisposedDataGridViewCheckBoxColumn = new DataGridViewCheckBoxColumn();
            ((System.ComponentModel.ISupportInitialize)DGrid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)BankListBindingSource).BeginInit();
            PanelEx1.SuspendLayout();
            SuspendLayout();
            // 
            // DGrid
            // 
            DGrid.AllowUserToAddRows = false;
            DGrid.AllowUserToDeleteRows = false;
            DGrid.AllowUserToResizeRows = false;
            alternatingStyle.BackColor = Color.LemonChiffon;
            DGrid.AlternatingRowsDefaultCellStyle = alternatingStyle;
            DGrid.AutoGenerateColumns = false;
            DGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DGrid.Columns.AddRange(new DataGridViewColumn[] { DGChecked, dataGridViewTextBoxColumn1, accountNoDataGridViewTextBoxColumn, bankNameDataGridViewTextBoxColumn, guidDataGridViewTextBoxColumn, modifiedDataGridViewTextBoxColumn, statusDataGridViewCheckBoxColumn, contextGuidDataGridViewTextBoxColumn, isDisposedDataGridViewCheckBoxColumn });
            DGrid.DataSource = BankListBindingSource;
            defaultStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            defaultStyle.BackColor = SystemColors.Window;
            defaultStyle.Font = new Font("Tahoma", 9f, FontStyle.Regular, GraphicsUnit.Point, 178);
            defaultStyle.ForeColor = SystemColors.ControlText;
            defaultStyle.SelectionBackColor = SystemColors.Highlight;
            defaultStyle.SelectionForeColor = SystemColors.ControlText;
            defaultStyle.WrapMode = DataGridViewTriState.False;
            DGrid.DefaultCellStyle = defaultStyle;
            DGrid.GridColor = Color.FromArgb(208, 215, 229);
            DGrid.Location = new Point(110, 40);
            DGrid.MultiSelect = false;
            DGrid.Name = "DGrid";
            DGrid.ReadOnly = true;
            DGrid.RightToLeft = RightToLeft.Yes;
            DGrid.RowHeadersVisible = false;
            DGrid.RowTemplate.Height = 29;
            DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            DGrid.Size = new Size(551, 275);
            DGrid.TabIndex = 3;
            DGrid.CellClick += DGrid_CellClick;
            DGrid.KeyPress += DGrid_KeyPress;
            // 
            // BankListBindingSource
            // 
            BankListBindingSource.DataSource = typeof(EntityCache.Business.SuggestedBankBusiness);
            BankListBindingSource.CurrentChanged += BankListBindingSource_CurrentChanged;
            // 
            // BTNDelete
            // 
            BTNDelete.AccessibleRole = AccessibleRole.PushButton;
            BTNDelete.Image = (Image)resources.GetObject("BTNDelete.Image");
            BTNDelete.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            BTNDelete.Location = new Point(12, 40);
            BTNDelete.Name = "BTNDelete";
            BTNDelete.Size = new Size(92, 38);
            BTNDelete.TabIndex = 16;
            BTNDelete.TabStop = false;
            BTNDelete.Text = "[حذف        ]";
            BTNDelete.Click += BTNDelete_Click;
            // 
            // LBLSearch
            // 
            LBLSearch.AutoSize = true;
            LBLSearch.Location = new Point(610, 15);
            LBLSearch.Name = "LBLSearch";
            LBLSearch.Size = new Size(63, 14);
            LBLSearch.TabIndex = 27;
            LBLSearch.Text = "[جستجو :]";
            // 
            // TXTSearch
            // 
            TXTSearch.Location = new Point(110, 12);
            TXTSearch.Name = "TXTSearch";
            TXTSearch.Size = new Size(494, 22);
            TXTSearch.TabIndex = 26;
            TXTSearch.TextChanged += TXTSearch_TextChanged;
            TXTSearch.GotFocus += TXTSearch_GotFocus;
            TXTSearch.KeyDown += TXTSearch_KeyDown;
            TXTSearch.LostFocus += TXTSearch_LostFocus;
            // 
            // BTNSelect
            // 
            BTNSelect.AccessibleRole = AccessibleRole.PushButton;
            BTNSelect.Font = new Font("Tahoma", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            BTNSelect.Location = new Point(12, 84);
            BTNSelect.Name = "BTNSelect";
            BTNSelect.Size = new Size(92, 106);
            BTNSelect.TabIndex = 28;
            BTNSelect.Text = "[انتخاب]";
            BTNSelect.Click += BTNSelect_Click;
            // 
            // PanelEx1
            // 
            PanelEx1.CanvasColor = SystemColors.Control;
            PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            PanelEx1.Controls.Add(BTNSelect);
            PanelEx1.Controls.Add(BTNDelete);
            PanelEx1.Controls.Add(LBLSearch);
            PanelEx1.Controls.Add(DGrid);
            PanelEx1.Controls.Add(TXTSearch);
            PanelEx1.DisabledBackColor = Color.Empty;
            PanelEx1.Dock = DockStyle.Fill;
            PanelEx1.Location = new Point(0, 0);
            PanelEx1.Name = "PanelEx1";
            PanelEx1.Size = new Size(675, 326);
            PanelEx1.Style.Alignment = StringAlignment.Center;
            PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            PanelEx1.Style.GradientAngle = 90;
            PanelEx1.TabIndex = 29;
            // 
            // DGChecked
            // 
            DGChecked.DataPropertyName = "Ischecked";
            DGChecked.HeaderText = "";
            DGChecked.Name = "DGChecked";
            DGChecked.ReadOnly = true;
            DGChecked.Width = 20;
            // 
            // dataGridViewTextBoxColumn1
            // 
            dataGridViewTextBoxColumn1.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewTextBoxColumn1.DataPropertyName = "ShobeCode";
            dataGridViewTextBoxColumn1.HeaderText = "[کد شعبه]";
            dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            dataGridViewTextBoxColumn1.ReadOnly = true;
            // 
            // accountNoDataGridViewTextBoxColumn
            // 
            accountNoDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            accountNoDataGridViewTextBoxColumn.DataPropertyName = "AccountNo";
            accountNoDataGridViewTextBoxColumn.HeaderText = "[شماره حساب]";
            accountNoDataGridViewTextBoxColumn.Name = "accountNoDataGridViewTextBoxColumn";
            accountNoDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // bankNameDataGridViewTextBoxColumn
            // 
            bankNameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            bankNameDataGridViewTextBoxColumn.DataPropertyName = "BankName";
            bankNameDataGridViewTextBoxColumn.HeaderText = "[نام بانک]";
            bankNameDataGridViewTextBoxColumn.Name = "bankNameDataGridViewTextBoxColumn";
            bankNameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // guidDataGridViewTextBoxColumn
            // 
            guidDataGridViewTextBoxColumn.DataPropertyName = "Guid";
            guidDataGridViewTextBoxColumn.HeaderText = "Guid";
            guidDataGridViewTextBoxColumn.Name = "guidDataGridViewTextBoxColumn";
            guidDataGridViewTextBoxColumn.ReadOnly = true;
            guidDataGridViewTextBoxColumn.Visible = false;
            // 
            // modifiedDataGridViewTextBoxColumn
            // 
            modifiedDataGridViewTextBoxColumn.DataPropertyName = "Modified";
            modifiedDataGridViewTextBoxColumn.HeaderText = "Modified";
            modifiedDataGridViewTextBoxColumn.Name = "modifiedDataGridViewTextBoxColumn";
            modifiedDataGridViewTextBoxColumn.ReadOnly = true;
            modifiedDataGridViewTextBoxColumn.Visible = false;
            // 
            // statusDataGridViewCheckBoxColumn
            // 
            statusDataGridViewCheckBoxColumn.DataPropertyName = "Status";
            statusDataGridViewCheckBoxColumn.HeaderText = "Status";
            statusDataGridViewCheckBoxColumn.Name = "statusDataGridViewCheckBoxColumn";
            statusDataGridViewCheckBoxColumn.ReadOnly = true;
            statusDataGridViewCheckBoxColumn.Visible = false;
            // 
            // contextGuidDataGridViewTextBoxColumn
            // 
            contextGuidDataGridViewTextBoxColumn.DataPropertyName = "ContextGuid";
            contextGuidDataGridViewTextBoxColumn.HeaderText = "ContextGuid";
            contextGuidDataGridViewTextBoxColumn.Name = "contextGuidDataGridViewTextBoxColumn";
            contextGuidDataGridViewTextBoxColumn.ReadOnly = true;
            contextGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // isDisposedDataGridViewCheckBoxColumn
            // 
            isDisposedDataGridViewCheckBoxColumn.DataPropertyName = "IsDisposed";
            isDisposedDataGridViewCheckBoxColumn.HeaderText = "IsDisposed";
            isDisposedDataGridViewCheckBoxColumn.Name = "isDisposedDataGridViewCheckBoxColumn";
            isDisposedDataGridViewCheckBoxColumn.ReadOnly = true;
            isDisposedDataGridViewCheckBoxColumn.Visible = false;
            // 
            // FRMBankCheck
            // 
            AutoScaleDimensions = new SizeF(7f, 14f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(675, 326);
            Controls.Add(PanelEx1);
            Font = new Font("Tahoma", 9f, FontStyle.Regular, GraphicsUnit.Point, 178);
            KeyPreview = true;
            MinimizeBox = false;
            Name = "FRMBankCheck";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "[لیست بانک های صادر کننده چک]";
            Load += FRMBankCheck_Load;
            KeyDown += FRMBankCheck_KeyDown;
            ((System.ComponentModel.ISupportInitialize)DGrid).EndInit();
            ((System.ComponentModel.ISupportInitialize)BankListBindingSource).EndInit();
            PanelEx1.ResumeLayout(false);
            PanelEx1.PerformLayout();
            ResumeLayout(false);
        }
    }
}
