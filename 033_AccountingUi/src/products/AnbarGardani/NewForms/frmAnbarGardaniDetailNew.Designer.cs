using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using EntityCache.Business.Accounting;
using EntityCache.Business;
using FormCustom.UC;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Products.AnbarGardani.NewForms
{
    /// <summary>
    /// The stock-taking sheet's layout (its fields are declared in frmAnbarGardaniDetailNew.cs): the
    /// header (number, date, document, status, description), the filters (group, depot, search,
    /// surplus / shortage / matching / not counted), the grid of counted products and the totals
    /// with the save and cancel buttons; plus the constructors of the older callers.
    /// </summary>
    public partial class frmAnbarGardaniDetailNew
    {
        /// <summary>The form of the older callers: (sheet, access, choose the date of a new sheet).</summary>
        public frmAnbarGardaniDetailNew(string contextGuid, PrdAnbarGardaniBusiness anbarGardani, IMenuAccess menu, bool selectDate = true)
            : this(contextGuid, anbarGardani, selectDate, menu)
        {
        }

        /// <summary>A new sheet.</summary>
        public frmAnbarGardaniDetailNew(string contextGuid, IMenuAccess menu)
            : this(contextGuid, new PrdAnbarGardaniBusiness(contextGuid), true, menu)
        {
        }

        /// <summary>
        /// While false (the header is being filled), text changes are not the user's edits and do
        /// not mark the sheet modified.
        /// </summary>
        private bool StartCaptureChanges { get; set; }

        private DataGridView dgvGoodProductList => DGrid;

        /// <summary>A warning box over this window.</summary>
        private void ShowWarning(string message, string title)
            => MessageBox.Show(this, message, Utilities.GetTranslate(title), MessageBoxButtons.OK, MessageBoxIcon.Warning);

        /// <summary>Shows the sheet's type (the type of a new sheet is set by whoever opens it).</summary>
        private async Task loadAnbargardaniTypeItemAsync()
        {
            while (!IsHandleCreated && !IsDisposed) await Task.Delay(100);
            if (IsDisposed) return;
            BeginInvoke(new Action(() => lblType.Text = Utilities.GetDisplay(_cls.Type)));
        }

        /// <summary>Fills the group filter with the loaded groups (an empty first row shows every group).</summary>
        private void LoadGroupSetDataGroupColumn()
        {
            var list = new System.Collections.Generic.List<PrdGroupBusiness> { new PrdGroupBusiness(ContextGuid) { Guid = Guid.Empty, Name = "" } };
            if (_listGroup != null) list.AddRange(_listGroup);
            cmbGroup.DisplayMember = nameof(PrdGroupBusiness.Name);
            cmbGroup.ValueMember = nameof(PrdGroupBusiness.Guid);
            ProductGroupBindingSource.DataSource = list;
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            menuStrip1 = new MenuStrip();
            عملیاتToolStripMenuItem = new ToolStripMenuItem();
            ارسالودریافتدادههاToolStripMenuItem = new ToolStripMenuItem();
            mnuChangeAccount = new ToolStripMenuItem();
            mnuUpdatePrice = new ToolStripMenuItem();
            mnuZeroNegativeAmounts = new ToolStripMenuItem();
            mnuZeroPositiveAmounts = new ToolStripMenuItem();
            mnuFromExcel = new ToolStripMenuItem();
            mnuExportExcel = new ToolStripMenuItem();
            mnuImportFromSanad = new ToolStripMenuItem();
            mnuDataCollector = new ToolStripMenuItem();
            contextMenuStrip1 = new ContextMenuStrip(components);
            mnuRemoveFromList = new ToolStripMenuItem();
            grpPublicInfo = new UcGroupBox();
            Label1 = new Label();
            lblNumber = new Label();
            label3 = new Label();
            lblDate = new Label();
            label5 = new Label();
            txtSanadNo = new TextBox();
            ucSanadStatusReportSelect1 = new SanadStatusReport.UcSanadStatusReportSelect();
            picPrint = new PictureBox();
            picDelete = new PictureBox();
            txtDescription = new TextBox();
            label6 = new Label();
            label7 = new Label();
            lblType = new Label();
            ucGroupBox1 = new UcGroupBox();
            label9 = new Label();
            label10 = new Label();
            label11 = new Label();
            cmbGroup = new ComboBox();
            cmbDepot = new ComboBox();
            txtSearch = new UcSearchBox();
            chbEzafe = new UcCheckBox();
            chbKasr = new UcCheckBox();
            chbTatbiq = new UcCheckBox();
            chbNoAnbar = new UcCheckBox();
            ucGroupBox2 = new UcGroupBox();
            DGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
            ucGroupBox3 = new UcGroupBox();
            btnSabt = new UcButtons();
            btn_cancel = new UcButtons();
            label12 = new Label();
            lblKasr = new Label();
            label14 = new Label();
            lblEzafe = new Label();
            ProductGroupBindingSource = new BindingSource(components);
            DepotBindingSource = new BindingSource(components);
            ProductsAnbarGardaniDetailsBindingSource = new BindingSource(components);

            SuspendLayout();
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            Font = new Font("Tahoma", 9F);
            ClientSize = new Size(1100, 680);
            StartPosition = FormStartPosition.CenterScreen;
            KeyPreview = true;
            Name = "frmAnbarGardaniDetailNew";

            // menu
            عملیاتToolStripMenuItem.Text = "عملیات";
            mnuChangeAccount.Text = "تغییر حساب های سند";
            mnuUpdatePrice.Text = "بروزرسانی فی کالاها";
            mnuZeroNegativeAmounts.Text = "صفر کردن موجودی های منفی";
            mnuZeroPositiveAmounts.Text = "صفر کردن موجودی های مثبت";
            mnuFromExcel.Text = "دریافت از اکسل";
            mnuExportExcel.Text = "ارسال به اکسل";
            mnuImportFromSanad.Text = "دریافت از برگه انبارگردانی دیگر";
            mnuDataCollector.Text = "دریافت از دیتا کالکتور";
            ارسالودریافتدادههاToolStripMenuItem.Text = "ارسال و دریافت داده ها";
            عملیاتToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[]
            {
                mnuChangeAccount, mnuUpdatePrice, mnuZeroNegativeAmounts, mnuZeroPositiveAmounts
            });
            ارسالودریافتدادههاToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[]
            {
                mnuFromExcel, mnuExportExcel, mnuImportFromSanad, mnuDataCollector
            });
            menuStrip1.Items.AddRange(new ToolStripItem[] { عملیاتToolStripMenuItem, ارسالودریافتدادههاToolStripMenuItem });
            menuStrip1.Dock = DockStyle.Top;
            // The sheet-accounts window is another version's (frmAnbarGardaniDetailNew.GridAndListHandlers.cs keeps its handler out).
            mnuChangeAccount.Visible = false;
            mnuUpdatePrice.Click += mnuUpdatePrice_Click;
            mnuZeroNegativeAmounts.Click += mnuZeroNegativeAmounts_Click;
            mnuZeroPositiveAmounts.Click += mnuZeroPositiveAmounts_Click;
            mnuFromExcel.Click += mnuFromExcel_Click;
            mnuExportExcel.Click += mnuExportExcel_Click;
            mnuImportFromSanad.Click += mnuImportFromSanad_Click;
            mnuDataCollector.Click += mnuDataCollector_Click;
            mnuRemoveFromList.Text = "حذف از لیست";
            mnuRemoveFromList.Click += mnuRemoveFromList_Click;
            contextMenuStrip1.Items.Add(mnuRemoveFromList);

            // header
            grpPublicInfo.Dock = DockStyle.Top;
            grpPublicInfo.Height = 90;
            var header = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft, WrapContents = true, Padding = new Padding(4) };
            Label1.Text = "شماره :";
            label3.Text = "تاریخ :";
            label5.Text = "شماره سند :";
            label6.Text = "توضیحات :";
            label7.Text = "نوع :";
            foreach (var l in new[] { Label1, lblNumber, label3, lblDate, label5, label6, label7, lblType })
            {
                l.AutoSize = true;
                l.Margin = new Padding(3, 8, 3, 3);
            }
            lblDate.Cursor = Cursors.Hand;
            lblDate.Click += lblDate_Click;
            lblDate.MouseEnter += lblDate_MouseEnter;
            lblDate.MouseLeave += lblDate_MouseLeave;
            txtSanadNo.Width = 80;
            txtSanadNo.TextChanged += txtSanadNo_TextChanged;
            txtSanadNo.Enter += txtSanadNo_Enter;
            txtSanadNo.Leave += txtSanadNo_Leave;
            ucSanadStatusReportSelect1.Width = 200;
            picPrint.Size = picDelete.Size = new Size(28, 28);
            picPrint.SizeMode = picDelete.SizeMode = PictureBoxSizeMode.Zoom;
            picPrint.Cursor = picDelete.Cursor = Cursors.Hand;
            picPrint.Click += picPrint_Click;
            picDelete.Click += picDelete_Click;
            txtDescription.Width = 400;
            txtDescription.TextChanged += txtDescription_TextChanged;
            header.Controls.AddRange(new Control[]
            {
                Label1, lblNumber, label3, lblDate, label5, txtSanadNo, label7, lblType, ucSanadStatusReportSelect1,
                picPrint, picDelete, label6, txtDescription
            });
            grpPublicInfo.Controls.Add(header);

            // filters
            ucGroupBox1.Dock = DockStyle.Top;
            ucGroupBox1.Height = 60;
            var filters = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft, WrapContents = false, Padding = new Padding(4) };
            label9.Text = "گروه کالا :";
            label10.Text = "انبار :";
            label11.Text = "جستجو :";
            foreach (var l in new[] { label9, label10, label11 })
            {
                l.AutoSize = true;
                l.Margin = new Padding(3, 8, 3, 3);
            }
            cmbGroup.DropDownStyle = cmbDepot.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbGroup.Width = cmbDepot.Width = 170;
            cmbGroup.DataSource = ProductGroupBindingSource;
            cmbDepot.DataSource = DepotBindingSource;
            txtSearch.Width = 200;
            txtSearch.OnTextChanged += txtSearch_OnTextChanged;
            chbEzafe.Text = "اضافات";
            chbKasr.Text = "کسورات";
            chbTatbiq.Text = "مطابقت موجودی";
            chbNoAnbar.Text = "انبارگردانی نشده";
            chbNoAnbar.OnCheckedChanged += chbNoAnbar_OnCheckedChanged;
            filters.Controls.AddRange(new Control[]
            {
                label9, cmbGroup, label10, cmbDepot, label11, txtSearch, chbEzafe, chbKasr, chbTatbiq, chbNoAnbar
            });
            ucGroupBox1.Controls.Add(filters);
            ProductGroupBindingSource.CurrentChanged += ProductGroupBindingSource_CurrentChanged;
            DepotBindingSource.CurrentChanged += DepotBindingSource_CurrentChanged;

            // grid
            DG_PrdCode = Column("PrdCode", "کد کالا", true);
            Dg_PrdName = Column("PrdName", "نام کالا", true);
            DG_PrdVahedName = Column("PrdVahedName", "واحد", true);
            DG_PrdGroupName = Column("PrdGroupName", "گروه", true);
            DG_PrdDepotName = Column("PrdDepotName", "انبار", true);
            dgLastAnbarGardaniDateSh = Column("LastAnbarGardaniDate", "آخرین انبارگردانی", true);
            dgFirstSanadDateSh = Column("FirstSanadDate", "اولین سند", true);
            dgLastSanadDateSh = Column("LastSanadDate", "آخرین سند", true);
            Dg_UnitPrice = Column("UnitPrice", "فی", false);
            Dg_Amount = Column("Amount", "موجودی", true);
            DGRealAmount = Column("QtRealAmount", "موجودی واقعی", false);
            DGKasr = Column("QtKasrForDisplay", "کسری", true);
            DGEzafe = Column("QtEzafeForDisplay", "اضافی", true);
            dgIsAnbarGardani = new DataGridViewCheckBoxColumn { HeaderText = "انبارگردانی شده", ReadOnly = true, Name = "dgIsAnbarGardani" };
            dgPrdGuid = Column("PrdGuid", "PrdGuid", true);
            DgDptGuid = Column("DptGuid", "DptGuid", true);
            dgPrdGuid.Visible = DgDptGuid.Visible = false;
            dgFirstSanadDateSh.Visible = dgLastSanadDateSh.Visible = false;
            ucGroupBox2.Dock = DockStyle.Fill;
            DGrid.Dock = DockStyle.Fill;
            DGrid.AutoGenerateColumns = false;
            DGrid.AllowUserToAddRows = false;
            DGrid.AllowUserToDeleteRows = false;
            DGrid.RowHeadersVisible = false;
            DGrid.SelectionMode = DataGridViewSelectionMode.CellSelect;
            DGrid.ContextMenuStrip = contextMenuStrip1;
            DGrid.Columns.AddRange(new DataGridViewColumn[]
            {
                DG_PrdCode, Dg_PrdName, DG_PrdVahedName, DG_PrdGroupName, DG_PrdDepotName, dgLastAnbarGardaniDateSh,
                dgFirstSanadDateSh, dgLastSanadDateSh, Dg_UnitPrice, Dg_Amount, DGRealAmount, DGKasr, DGEzafe,
                dgIsAnbarGardani, dgPrdGuid, DgDptGuid
            });
            DGrid.DataSource = ProductsAnbarGardaniDetailsBindingSource;
            DGrid.CellBeginEdit += DGrid_CellBeginEdit;
            DGrid.CellEndEdit += DGrid_CellEndEdit;
            DGrid.DataError += DGrid_DataError;
            DGrid.CellFormatting += DGrid_CellFormatting;
            ProductsAnbarGardaniDetailsBindingSource.CurrentChanged += ProductsAnbarGardaniDetailsBindingSource_CurrentChanged;
            ucGroupBox2.Controls.Add(DGrid);

            // totals and buttons
            ucGroupBox3.Dock = DockStyle.Bottom;
            ucGroupBox3.Height = 56;
            var bottom = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(4) };
            label12.Text = "جمع کسری :";
            label14.Text = "جمع اضافی :";
            foreach (var l in new[] { label12, lblKasr, label14, lblEzafe })
            {
                l.AutoSize = true;
                l.Margin = new Padding(3, 12, 3, 3);
            }
            btnSabt.Text = "ثبت (F5)";
            btn_cancel.Text = "انصراف";
            btnSabt.Size = btn_cancel.Size = new Size(110, 40);
            btnSabt.OnClick += btnSabt_OnClick;
            btn_cancel.OnClick += btn_cancel_OnClick;
            bottom.Controls.AddRange(new Control[] { btnSabt, btn_cancel, label12, lblKasr, label14, lblEzafe });
            ucGroupBox3.Controls.Add(bottom);

            Controls.Add(ucGroupBox2);
            Controls.Add(ucGroupBox3);
            Controls.Add(ucGroupBox1);
            Controls.Add(grpPublicInfo);
            Controls.Add(menuStrip1);
            MainMenuStrip = menuStrip1;
            KeyDown += frmAnbarGardaniDetailNew_KeyDown;
            FormClosing += frmAnbarGardaniDetailNew_FormClosing;
            FormClosed += frmAnbarGardaniDetailNew_FormClosed;
            ResumeLayout(false);
            PerformLayout();

            DataGridViewTextBoxColumn Column(string property, string header, bool readOnly) => new DataGridViewTextBoxColumn
            {
                DataPropertyName = property, HeaderText = header, ReadOnly = readOnly, Name = "dg" + property,
                AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells
            };
        }
    }

    internal static class GridReadyExtensions
    {
        /// <summary>Waits (100 ms steps) until the grid has its window handle.</summary>
        public static async Task WaitUntilGridIsReady(this DataGridView grid, System.Threading.CancellationToken token = default)
        {
            while (!grid.IsDisposed && !token.IsCancellationRequested && !grid.IsHandleCreated)
                await Task.Delay(100, token);
        }
    }
}
