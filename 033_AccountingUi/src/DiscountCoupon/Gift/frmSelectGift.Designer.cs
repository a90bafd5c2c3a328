using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using EntityCache.Business.Accounting.Gift;
using FormCustom.UC;

namespace AccountingUi.DiscountCoupon.Gift;

partial class frmSelectGift
{
    private IContainer components;
    private BindingSource BindingSource;
    private DataGridView DGrid;
    private UcSearchBox txtSearch;
    private UcButtons btnCancel;
    private UcButtons btnOk;
    private DataGridViewCheckBoxColumn dgIsChecked;
    private DataGridViewTextBoxColumn dgCode;
    private DataGridViewTextBoxColumn dgName;
    private DataGridViewTextBoxColumn dgCount;
    private DataGridViewTextBoxColumn dgUserEnteredCount;
    private DataGridViewImageColumn dgEdite;
    private DataGridViewImageColumn dgDelete;
    private DataGridViewTextBoxColumn productGuidDataGridViewTextBoxColumn;

    private void InitializeComponent()
    {
        this.components = new Container();
        DataGridViewCellStyle countCellStyle = new DataGridViewCellStyle();
        ComponentResourceManager resources = new ComponentResourceManager(typeof(frmSelectGift));
        this.BindingSource = new BindingSource(this.components);
        this.DGrid = new DataGridView();
        this.txtSearch = new UcSearchBox();
        this.btnCancel = new UcButtons();
        this.btnOk = new UcButtons();
        this.dgIsChecked = new DataGridViewCheckBoxColumn();
        this.dgCode = new DataGridViewTextBoxColumn();
        this.dgName = new DataGridViewTextBoxColumn();
        this.dgCount = new DataGridViewTextBoxColumn();
        this.dgUserEnteredCount = new DataGridViewTextBoxColumn();
        this.dgEdite = new DataGridViewImageColumn();
        this.dgDelete = new DataGridViewImageColumn();
        this.productGuidDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        ((ISupportInitialize)(this.BindingSource)).BeginInit();
        ((ISupportInitialize)(this.DGrid)).BeginInit();
        this.SuspendLayout();
        // 
        // BindingSource
        // 
        this.BindingSource.DataSource = typeof(GiftDetailBusiness);
        this.BindingSource.CurrentChanged += new System.EventHandler(this.BindingSource_CurrentChanged);
        // 
        // DGrid
        // 
        this.DGrid.AutoGenerateColumns = false;
        this.DGrid.BackgroundColor = Color.FromArgb(249, 250, 255);
        this.DGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.DGrid.Columns.AddRange(new DataGridViewColumn[] {
            this.dgIsChecked,
            this.dgCode,
            this.dgName,
            this.dgCount,
            this.dgUserEnteredCount,
            this.dgEdite,
            this.dgDelete,
            this.productGuidDataGridViewTextBoxColumn});
        this.DGrid.Cursor = Cursors.Hand;
        this.DGrid.DataSource = this.BindingSource;
        this.DGrid.Location = new Point(3, 61);
        this.DGrid.Margin = new Padding(3, 5, 3, 5);
        this.DGrid.Name = "DGrid";
        this.DGrid.RowHeadersWidth = 62;
        this.DGrid.Size = new Size(779, 456);
        this.DGrid.TabIndex = 5;
        this.DGrid.CellEndEdit += new DataGridViewCellEventHandler(this.DGrid_CellEndEdit);
        this.DGrid.KeyDown += new KeyEventHandler(this.dgTypeGift_KeyDown);
        this.DGrid.MouseClick += new MouseEventHandler(this.DGrid_MouseClick);
        // 
        // txtSearch
        // 
        this.txtSearch.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.txtSearch.BackColor = Color.Transparent;
        this.txtSearch.Font = new Font("Microsoft Sans Serif", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.txtSearch.IsSaerchBox = true;
        this.txtSearch.Location = new Point(89, 10);
        this.txtSearch.Margin = new Padding(5);
        this.txtSearch.Name = "txtSearch";
        this.txtSearch.RightToLeft = RightToLeft.Yes;
        this.txtSearch.SelectionLength = 0;
        this.txtSearch.SelectionStart = 0;
        this.txtSearch.Size = new Size(606, 44);
        this.txtSearch.TabIndex = 6;
        this.txtSearch.OnTextChanged += this.txtSearch_OnTextChanged;
        this.txtSearch.OnKeyDown += this.txtSearch_OnKeyDown;
        // 
        // btnCancel
        // 
        this.btnCancel.BackColor = Color.Transparent;
        this.btnCancel.CornerType = default(EnButtonCornerType);
        this.btnCancel.Cursor = Cursors.Hand;
        this.btnCancel.DisplayText = "[انصراف](Esc)";
        this.btnCancel.Font = new Font("PeydaWeb", 9.749999F);
        this.btnCancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
        this.btnCancel.IsShowMoreDetails = false;
        this.btnCancel.Location = new Point(9, 523);
        this.btnCancel.Margin = new Padding(0);
        this.btnCancel.Name = "btnCancel";
        this.btnCancel.RightToLeft = RightToLeft.Yes;
        this.btnCancel.Size = new Size(135, 30);
        this.btnCancel.TabIndex = 8;
        this.btnCancel.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.btnCancel.Type = default(EnButtonType);
        this.btnCancel.OnClick += this.btnCancel_OnClick;
        // 
        // btnOk
        // 
        this.btnOk.BackColor = Color.Transparent;
        this.btnOk.CornerType = default(EnButtonCornerType);
        this.btnOk.Cursor = Cursors.Hand;
        this.btnOk.DisplayText = "[تایید](F5)";
        this.btnOk.Font = new Font("PeydaWeb", 9.749999F);
        this.btnOk.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
        this.btnOk.IsShowMoreDetails = false;
        this.btnOk.Location = new Point(144, 523);
        this.btnOk.Margin = new Padding(0);
        this.btnOk.Name = "btnOk";
        this.btnOk.RightToLeft = RightToLeft.Yes;
        this.btnOk.Size = new Size(313, 30);
        this.btnOk.TabIndex = 7;
        this.btnOk.TitleFont = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.btnOk.Type = EnButtonType.Primary;
        this.btnOk.OnClick += this.btnOk_OnClick;
        // 
        // dgIsChecked
        // 
        this.dgIsChecked.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        this.dgIsChecked.DataPropertyName = "IsChecked";
        this.dgIsChecked.HeaderText = "";
        this.dgIsChecked.Name = "dgIsChecked";
        this.dgIsChecked.Width = 5;
        // 
        // dgCode
        // 
        this.dgCode.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        this.dgCode.DataPropertyName = "Code";
        this.dgCode.HeaderText = "[کد]";
        this.dgCode.MinimumWidth = 8;
        this.dgCode.Name = "dgCode";
        this.dgCode.ReadOnly = true;
        this.dgCode.Width = 56;
        // 
        // dgName
        // 
        this.dgName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        this.dgName.DataPropertyName = "Name";
        this.dgName.HeaderText = "[نام کالا ]";
        this.dgName.MinimumWidth = 8;
        this.dgName.Name = "dgName";
        this.dgName.ReadOnly = true;
        // 
        // dgCount
        // 
        this.dgCount.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        this.dgCount.DataPropertyName = "Count";
        countCellStyle.Format = "N0";
        countCellStyle.NullValue = null;
        this.dgCount.DefaultCellStyle = countCellStyle;
        this.dgCount.HeaderText = "[تعداد قابل هدیه]";
        this.dgCount.MinimumWidth = 100;
        this.dgCount.Name = "dgCount";
        this.dgCount.Width = 123;
        // 
        // dgUserEnteredCount
        // 
        this.dgUserEnteredCount.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        this.dgUserEnteredCount.DataPropertyName = "UserEnteredCount";
        this.dgUserEnteredCount.HeaderText = "[تعداد]";
        this.dgUserEnteredCount.Name = "dgUserEnteredCount";
        this.dgUserEnteredCount.Width = 70;
        // 
        // dgEdite
        // 
        this.dgEdite.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        this.dgEdite.DataPropertyName = "EditImage";
        this.dgEdite.HeaderText = "";
        this.dgEdite.ImageLayout = DataGridViewImageCellLayout.Zoom;
        this.dgEdite.MinimumWidth = 8;
        this.dgEdite.Name = "dgEdite";
        this.dgEdite.ReadOnly = true;
        this.dgEdite.Visible = false;
        this.dgEdite.Width = 8;
        // 
        // dgDelete
        // 
        this.dgDelete.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        this.dgDelete.DataPropertyName = "DeleteImage";
        this.dgDelete.HeaderText = "";
        this.dgDelete.ImageLayout = DataGridViewImageCellLayout.Zoom;
        this.dgDelete.MinimumWidth = 8;
        this.dgDelete.Name = "dgDelete";
        this.dgDelete.ReadOnly = true;
        this.dgDelete.Visible = false;
        this.dgDelete.Width = 8;
        // 
        // productGuidDataGridViewTextBoxColumn
        // 
        this.productGuidDataGridViewTextBoxColumn.DataPropertyName = "ProductGuid";
        this.productGuidDataGridViewTextBoxColumn.HeaderText = "ProductGuid";
        this.productGuidDataGridViewTextBoxColumn.MinimumWidth = 8;
        this.productGuidDataGridViewTextBoxColumn.Name = "productGuidDataGridViewTextBoxColumn";
        this.productGuidDataGridViewTextBoxColumn.Visible = false;
        this.productGuidDataGridViewTextBoxColumn.Width = 150;
        // 
        // frmSelectGift
        // 
        this.AutoScaleDimensions = new SizeF(8F, 20F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(784, 561);
        this.Controls.Add(this.btnCancel);
        this.Controls.Add(this.btnOk);
        this.Controls.Add(this.txtSearch);
        this.Controls.Add(this.DGrid);
        this.Font = new Font("B Yekan", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(178)));
        this.FormBorderStyle = FormBorderStyle.FixedSingle;
        this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
        this.Margin = new Padding(4, 5, 4, 5);
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.MinimumSize = new Size(800, 600);
        this.Name = "frmSelectGift";
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Text = "[انتخاب هدیه]";
        this.FormClosed += new FormClosedEventHandler(this.frmSelectGift_FormClosed);
        this.KeyDown += new KeyEventHandler(this.frmSelectGift_KeyDown);
        ((ISupportInitialize)(this.BindingSource)).EndInit();
        ((ISupportInitialize)(this.DGrid)).EndInit();
        this.ResumeLayout(false);
    }
}
