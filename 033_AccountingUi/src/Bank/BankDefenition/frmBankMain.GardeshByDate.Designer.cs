namespace AccountingUi.Bank.BankDefenition
{
    partial class frmBankMain
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBankMain));
            this.DGrid = new System.Windows.Forms.DataGridView();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuAdd = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.ToolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuShareSms = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuGardeshToday = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuGardeshLast30 = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuGardeshDate = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuGardeshAll = new System.Windows.Forms.ToolStripMenuItem();
            this.BankBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.BTNUpdate = new FormCustom.UC.UcButtons();
            this.BTNInsert = new FormCustom.UC.UcButtons();
            this.BTNDelete = new FormCustom.UC.UcButtons();
            this.btnSelect = new FormCustom.UC.UcButtons();
            this.ucSearchBox1 = new FormCustom.UC.UcSearchBox();
            this.Status_bank = new System.Windows.Forms.StatusStrip();
            this.status_bank_insert = new System.Windows.Forms.ToolStripStatusLabel();
            this.statuse_bank_edit = new System.Windows.Forms.ToolStripStatusLabel();
            this.statuse_bank_delete = new System.Windows.Forms.ToolStripStatusLabel();
            this.LBLST = new System.Windows.Forms.Label();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LabelX2 = new System.Windows.Forms.Label();
            this.lblCount = new System.Windows.Forms.Label();
            this.lblTotalSum = new System.Windows.Forms.Label();
            this.lblSumTitle = new System.Windows.Forms.Label();
            this.BTNPrint = new FormCustom.UC.UcButtons();
            this.codeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.hesabNoDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_Account = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_AccountDg = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.bankDataDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.statusDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.serverStatusDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgGuid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.modifiedDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.descriptionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dateMDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.isPosDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.shobeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.shobeCodeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.hesabTypeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tel1DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tel2DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.faxDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.manfiDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.darandeNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.darandeTelDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.darandeADDDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.vNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.vFNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.vShenasDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.vMeliDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.vPostiDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.vTelDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.vAddDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.parentFullCodeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.portNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.connectionTypeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.portSpeedDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.tafsilGroupGuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.posMultiplierDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.fullNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextGuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.changeStatusDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.isDisposedDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.tafsilDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            this.contextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.BankBindingSource)).BeginInit();
            this.Status_bank.SuspendLayout();
            this.SuspendLayout();
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.AllowUserToResizeRows = false;
            this.DGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DGrid.AutoGenerateColumns = false;
            this.DGrid.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(192, 255, 255);
            dataGridViewCellStyle1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.DodgerBlue;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.codeDataGridViewTextBoxColumn,
            this.nameDataGridViewTextBoxColumn,
            this.hesabNoDataGridViewTextBoxColumn,
            this.DG_Account,
            this.DG_AccountDg,
            this.bankDataDataGridViewTextBoxColumn,
            this.statusDataGridViewCheckBoxColumn,
            this.serverStatusDataGridViewTextBoxColumn,
            this.dgGuid,
            this.modifiedDataGridViewTextBoxColumn,
            this.descriptionDataGridViewTextBoxColumn,
            this.dateMDataGridViewTextBoxColumn,
            this.isPosDataGridViewCheckBoxColumn,
            this.shobeDataGridViewTextBoxColumn,
            this.shobeCodeDataGridViewTextBoxColumn,
            this.hesabTypeDataGridViewTextBoxColumn,
            this.tel1DataGridViewTextBoxColumn,
            this.tel2DataGridViewTextBoxColumn,
            this.faxDataGridViewTextBoxColumn,
            this.manfiDataGridViewCheckBoxColumn,
            this.darandeNameDataGridViewTextBoxColumn,
            this.darandeTelDataGridViewTextBoxColumn,
            this.darandeADDDataGridViewTextBoxColumn,
            this.vNameDataGridViewTextBoxColumn,
            this.vFNameDataGridViewTextBoxColumn,
            this.vShenasDataGridViewTextBoxColumn,
            this.vMeliDataGridViewTextBoxColumn,
            this.vPostiDataGridViewTextBoxColumn,
            this.vTelDataGridViewTextBoxColumn,
            this.vAddDataGridViewTextBoxColumn,
            this.parentFullCodeDataGridViewTextBoxColumn,
            this.portNameDataGridViewTextBoxColumn,
            this.connectionTypeDataGridViewTextBoxColumn,
            this.portSpeedDataGridViewTextBoxColumn,
            this.tafsilGroupGuidDataGridViewTextBoxColumn,
            this.posMultiplierDataGridViewTextBoxColumn,
            this.fullNameDataGridViewTextBoxColumn,
            this.contextGuidDataGridViewTextBoxColumn,
            this.changeStatusDataGridViewTextBoxColumn,
            this.isDisposedDataGridViewCheckBoxColumn,
            this.tafsilDataGridViewTextBoxColumn});
            this.DGrid.ContextMenuStrip = this.contextMenu;
            this.DGrid.DataSource = this.BankBindingSource;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(192, 255, 255);
            dataGridViewCellStyle2.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.DodgerBlue;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGrid.DefaultCellStyle = dataGridViewCellStyle2;
            this.DGrid.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
            this.DGrid.Location = new System.Drawing.Point(165, 58);
            this.DGrid.Name = "DGrid";
            this.DGrid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(192, 255, 255);
            dataGridViewCellStyle3.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.DodgerBlue;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.DGrid.RowHeadersVisible = false;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(192, 255, 255);
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.DodgerBlue;
            this.DGrid.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new System.Drawing.Size(615, 478);
            this.DGrid.TabIndex = 36;
            this.DGrid.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.DGrid_CellFormatting);
            this.DGrid.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DGrid_KeyPress);
            this.DGrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.DGrid_MouseDoubleClick);
            // 
            // contextMenu
            // 
            this.contextMenu.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuAdd,
            this.mnuDelete,
            this.mnuEdit,
            this.ToolStripSeparator1,
            this.mnuShareSms,
            this.toolStripMenuItem1,
            this.mnuGardeshToday,
            this.mnuGardeshLast30,
            this.mnuGardeshDate,
            this.mnuGardeshAll});
            this.contextMenu.Name = "CMA";
            this.contextMenu.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.contextMenu.Size = new System.Drawing.Size(322, 208);
            // 
            // mnuAdd
            // 
            this.mnuAdd.Name = "mnuAdd";
            this.mnuAdd.Size = new System.Drawing.Size(321, 24);
            this.mnuAdd.Text = "[تعریف بانک] (Insert)";
            this.mnuAdd.Click += new System.EventHandler(this.status_bank_insert_Click);
            // 
            // mnuDelete
            // 
            this.mnuDelete.Name = "mnuDelete";
            this.mnuDelete.Size = new System.Drawing.Size(321, 24);
            this.mnuDelete.Text = "[حذف بانک] (Delete)";
            this.mnuDelete.Click += new System.EventHandler(this.statuse_bank_delete_Click);
            // 
            // mnuEdit
            // 
            this.mnuEdit.Name = "mnuEdit";
            this.mnuEdit.Size = new System.Drawing.Size(321, 24);
            this.mnuEdit.Text = "[ویرایش بانک] (F7)";
            this.mnuEdit.Click += new System.EventHandler(this.statuse_bank_edit_Click);
            // 
            // ToolStripSeparator1
            // 
            this.ToolStripSeparator1.Name = "ToolStripSeparator1";
            this.ToolStripSeparator1.Size = new System.Drawing.Size(318, 6);
            // 
            // mnuShareSms
            // 
            this.mnuShareSms.Name = "mnuShareSms";
            this.mnuShareSms.Size = new System.Drawing.Size(321, 24);
            this.mnuShareSms.Text = "[اشتراک گذاری اطلاعات حساب بانکی از طریق پیامک]";
            this.mnuShareSms.Click += new System.EventHandler(this.mnuShareSms_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(318, 6);
            // 
            // mnuGardeshToday
            // 
            this.mnuGardeshToday.Name = "mnuGardeshToday";
            this.mnuGardeshToday.Size = new System.Drawing.Size(321, 24);
            this.mnuGardeshToday.Text = "[گزارش گردش عملکرد امروز]";
            this.mnuGardeshToday.Click += new System.EventHandler(this.mnuGardeshToday_Click);
            // 
            // mnuGardeshLast30
            // 
            this.mnuGardeshLast30.Name = "mnuGardeshLast30";
            this.mnuGardeshLast30.Size = new System.Drawing.Size(321, 24);
            this.mnuGardeshLast30.Text = "[گزارش 30 گردش آخر]";
            this.mnuGardeshLast30.Click += new System.EventHandler(this.mnuGardeshLast30_Click);
            // 
            // mnuGardeshDate
            // 
            this.mnuGardeshDate.Name = "mnuGardeshDate";
            this.mnuGardeshDate.Size = new System.Drawing.Size(321, 24);
            this.mnuGardeshDate.Text = "[گزارش گردش در بازه تاریخی]";
            this.mnuGardeshDate.Click += new System.EventHandler(this.mnuGardeshDate_Click);
            // 
            // mnuGardeshAll
            // 
            this.mnuGardeshAll.Name = "mnuGardeshAll";
            this.mnuGardeshAll.Size = new System.Drawing.Size(321, 24);
            this.mnuGardeshAll.Text = "[گزارش کلیه گردشها]";
            this.mnuGardeshAll.Click += new System.EventHandler(this.mnuGardeshAll_Click);
            // 
            // BankBindingSource
            // 
            this.BankBindingSource.DataSource = typeof(EntityCache.Business.Accounting.BankBusiness);
            this.BankBindingSource.CurrentChanged += new System.EventHandler(this.SanadStatusReportBindingSource_CurrentChanged);
            // 
            // BTNUpdate
            // 
            this.BTNUpdate.BackColor = System.Drawing.Color.Transparent;
            this.BTNUpdate.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            this.BTNUpdate.DisplayText = "[ویرایش]";
            this.BTNUpdate.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNUpdate.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.BTNUpdate.IsShowMoreDetails = false;
            this.BTNUpdate.Location = new System.Drawing.Point(3, 89);
            this.BTNUpdate.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.BTNUpdate.Name = "BTNUpdate";
            this.BTNUpdate.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BTNUpdate.Size = new System.Drawing.Size(153, 31);
            this.BTNUpdate.TabIndex = 143;
            this.BTNUpdate.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNUpdate.Type = FormCustom.UC.EnButtonType.Normal;
            this.BTNUpdate.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.BTNUpdate_OnClick);
            // 
            // BTNInsert
            // 
            this.BTNInsert.BackColor = System.Drawing.Color.Transparent;
            this.BTNInsert.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            this.BTNInsert.DisplayText = "[افزودن]";
            this.BTNInsert.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNInsert.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.BTNInsert.IsShowMoreDetails = false;
            this.BTNInsert.Location = new System.Drawing.Point(3, 58);
            this.BTNInsert.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.BTNInsert.Name = "BTNInsert";
            this.BTNInsert.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BTNInsert.Size = new System.Drawing.Size(153, 31);
            this.BTNInsert.TabIndex = 144;
            this.BTNInsert.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNInsert.Type = FormCustom.UC.EnButtonType.Primary;
            this.BTNInsert.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.BTNInsert_OnClick);
            // 
            // BTNDelete
            // 
            this.BTNDelete.BackColor = System.Drawing.Color.Transparent;
            this.BTNDelete.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            this.BTNDelete.DisplayText = "[حذف]";
            this.BTNDelete.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNDelete.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.BTNDelete.IsShowMoreDetails = false;
            this.BTNDelete.Location = new System.Drawing.Point(3, 120);
            this.BTNDelete.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.BTNDelete.Name = "BTNDelete";
            this.BTNDelete.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BTNDelete.Size = new System.Drawing.Size(153, 31);
            this.BTNDelete.TabIndex = 145;
            this.BTNDelete.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNDelete.Type = FormCustom.UC.EnButtonType.Normal;
            this.BTNDelete.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.BTNDelete_OnClick);
            // 
            // btnSelect
            // 
            this.btnSelect.BackColor = System.Drawing.Color.Transparent;
            this.btnSelect.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            this.btnSelect.DisplayText = "[انتخاب]";
            this.btnSelect.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSelect.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnSelect.IsShowMoreDetails = false;
            this.btnSelect.Location = new System.Drawing.Point(3, 58);
            this.btnSelect.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnSelect.Size = new System.Drawing.Size(153, 31);
            this.btnSelect.TabIndex = 147;
            this.btnSelect.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSelect.Type = FormCustom.UC.EnButtonType.Primary;
            this.btnSelect.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnSelect_OnClick);
            // 
            // ucSearchBox1
            // 
            this.ucSearchBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucSearchBox1.BackColor = System.Drawing.Color.Transparent;
            this.ucSearchBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucSearchBox1.IsSaerchBox = true;
            this.ucSearchBox1.Location = new System.Drawing.Point(77, 7);
            this.ucSearchBox1.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.ucSearchBox1.Name = "ucSearchBox1";
            this.ucSearchBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSearchBox1.SelectionLength = 0;
            this.ucSearchBox1.SelectionStart = 0;
            this.ucSearchBox1.Size = new System.Drawing.Size(647, 49);
            this.ucSearchBox1.TabIndex = 148;
            this.ucSearchBox1.OnTextChanged += new FormCustom.UC.UcSearchBox.EventHandler(this.ucSearchBox1_OnTextChanged);
            this.ucSearchBox1.OnKeyDown += new FormCustom.UC.UcSearchBox.KeyEventHandler(this.ucSearchBox1_OnKeyDown);
            // 
            // Status_bank
            // 
            this.Status_bank.BackColor = System.Drawing.Color.Transparent;
            this.Status_bank.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Status_bank.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.status_bank_insert,
            this.statuse_bank_edit,
            this.statuse_bank_delete});
            this.Status_bank.Location = new System.Drawing.Point(0, 536);
            this.Status_bank.Name = "Status_bank";
            this.Status_bank.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Status_bank.Size = new System.Drawing.Size(784, 25);
            this.Status_bank.TabIndex = 149;
            this.Status_bank.Text = "StatusStrip1";
            // 
            // status_bank_insert
            // 
            this.status_bank_insert.Name = "status_bank_insert";
            this.status_bank_insert.RightToLeftAutoMirrorImage = true;
            this.status_bank_insert.Size = new System.Drawing.Size(85, 20);
            this.status_bank_insert.Text = "[اضافه]:Insert";
            this.status_bank_insert.Click += new System.EventHandler(this.status_bank_insert_Click);
            // 
            // statuse_bank_edit
            // 
            this.statuse_bank_edit.Name = "statuse_bank_edit";
            this.statuse_bank_edit.Size = new System.Drawing.Size(78, 20);
            this.statuse_bank_edit.Text = "[ویرایش]:F7";
            this.statuse_bank_edit.Click += new System.EventHandler(this.statuse_bank_edit_Click);
            // 
            // statuse_bank_delete
            // 
            this.statuse_bank_delete.Name = "statuse_bank_delete";
            this.statuse_bank_delete.Size = new System.Drawing.Size(87, 20);
            this.statuse_bank_delete.Text = "[حذف]:Delete";
            this.statuse_bank_delete.Click += new System.EventHandler(this.statuse_bank_delete_Click);
            // 
            // LBLST
            // 
            this.LBLST.Cursor = System.Windows.Forms.Cursors.Hand;
            this.LBLST.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.LBLST.ForeColor = System.Drawing.Color.Red;
            this.LBLST.Location = new System.Drawing.Point(3, 208);
            this.LBLST.Name = "LBLST";
            this.LBLST.Size = new System.Drawing.Size(156, 22);
            this.LBLST.TabIndex = 150;
            this.LBLST.Text = "[فعال](Ctrl+S)";
            this.LBLST.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.LBLST.Click += new System.EventHandler(this.LBLST_Click);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "Tafsil";
            this.dataGridViewTextBoxColumn1.HeaderText = "Tafsil";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Visible = false;
            // 
            // LabelX2
            // 
            this.LabelX2.AutoSize = true;
            this.LabelX2.BackColor = System.Drawing.Color.Transparent;
            this.LabelX2.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.LabelX2.Location = new System.Drawing.Point(106, 246);
            this.LabelX2.Name = "LabelX2";
            this.LabelX2.Size = new System.Drawing.Size(49, 20);
            this.LabelX2.TabIndex = 151;
            this.LabelX2.Text = "[تعداد]:";
            this.LabelX2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblCount
            // 
            this.lblCount.BackColor = System.Drawing.Color.Transparent;
            this.lblCount.Font = new System.Drawing.Font("B Titr", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblCount.ForeColor = System.Drawing.Color.Blue;
            this.lblCount.Location = new System.Drawing.Point(12, 243);
            this.lblCount.Name = "lblCount";
            this.lblCount.Size = new System.Drawing.Size(86, 25);
            this.lblCount.TabIndex = 152;
            this.lblCount.Text = "----";
            this.lblCount.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblTotalSum
            // 
            this.lblTotalSum.BackColor = System.Drawing.Color.Transparent;
            this.lblTotalSum.Font = new System.Drawing.Font("B Titr", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblTotalSum.ForeColor = System.Drawing.Color.Blue;
            this.lblTotalSum.Location = new System.Drawing.Point(3, 295);
            this.lblTotalSum.Name = "lblTotalSum";
            this.lblTotalSum.Size = new System.Drawing.Size(146, 25);
            this.lblTotalSum.TabIndex = 154;
            this.lblTotalSum.Text = "----";
            this.lblTotalSum.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblSumTitle
            // 
            this.lblSumTitle.AutoSize = true;
            this.lblSumTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblSumTitle.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblSumTitle.Location = new System.Drawing.Point(92, 271);
            this.lblSumTitle.Name = "lblSumTitle";
            this.lblSumTitle.Size = new System.Drawing.Size(60, 20);
            this.lblSumTitle.TabIndex = 153;
            this.lblSumTitle.Text = "[جمع کل]:";
            this.lblSumTitle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // BTNPrint
            // 
            this.BTNPrint.BackColor = System.Drawing.Color.Transparent;
            this.BTNPrint.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            this.BTNPrint.DisplayText = "[چاپ]";
            this.BTNPrint.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNPrint.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.BTNPrint.IsShowMoreDetails = false;
            this.BTNPrint.Location = new System.Drawing.Point(3, 150);
            this.BTNPrint.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.BTNPrint.Name = "BTNPrint";
            this.BTNPrint.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BTNPrint.Size = new System.Drawing.Size(153, 31);
            this.BTNPrint.TabIndex = 155;
            this.BTNPrint.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNPrint.Type = FormCustom.UC.EnButtonType.Normal;
            this.BTNPrint.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.BTNPrint_OnClick);
            // 
            // codeDataGridViewTextBoxColumn
            // 
            this.codeDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.codeDataGridViewTextBoxColumn.DataPropertyName = "Code";
            this.codeDataGridViewTextBoxColumn.HeaderText = "[کد]";
            this.codeDataGridViewTextBoxColumn.Name = "codeDataGridViewTextBoxColumn";
            this.codeDataGridViewTextBoxColumn.Width = 56;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            this.nameDataGridViewTextBoxColumn.HeaderText = "[عنوان]";
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            // 
            // hesabNoDataGridViewTextBoxColumn
            // 
            this.hesabNoDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.hesabNoDataGridViewTextBoxColumn.DataPropertyName = "HesabNo";
            this.hesabNoDataGridViewTextBoxColumn.HeaderText = "[شماره حساب]";
            this.hesabNoDataGridViewTextBoxColumn.Name = "hesabNoDataGridViewTextBoxColumn";
            // 
            // DG_Account
            // 
            this.DG_Account.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_Account.DataPropertyName = "Account";
            dataGridViewCellStyle5.NullValue = null;
            this.DG_Account.DefaultCellStyle = dataGridViewCellStyle5;
            this.DG_Account.HeaderText = "[مانده حساب]";
            this.DG_Account.Name = "DG_Account";
            this.DG_Account.ReadOnly = true;
            this.DG_Account.Width = 101;
            // 
            // DG_AccountDg
            // 
            this.DG_AccountDg.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DG_AccountDg.DataPropertyName = "Account";
            dataGridViewCellStyle6.Format = PacketParser.Utilities.GetTranslate("[بس];[بد]; ");
            this.DG_AccountDg.DefaultCellStyle = dataGridViewCellStyle6;
            this.DG_AccountDg.HeaderText = "";
            this.DG_AccountDg.Name = "DG_AccountDg";
            this.DG_AccountDg.ReadOnly = true;
            this.DG_AccountDg.Width = 19;
            // 
            // bankDataDataGridViewTextBoxColumn
            // 
            this.bankDataDataGridViewTextBoxColumn.DataPropertyName = "BankData";
            this.bankDataDataGridViewTextBoxColumn.HeaderText = "BankData";
            this.bankDataDataGridViewTextBoxColumn.Name = "bankDataDataGridViewTextBoxColumn";
            this.bankDataDataGridViewTextBoxColumn.ReadOnly = true;
            this.bankDataDataGridViewTextBoxColumn.Visible = false;
            // 
            // statusDataGridViewCheckBoxColumn
            // 
            this.statusDataGridViewCheckBoxColumn.DataPropertyName = "Status";
            this.statusDataGridViewCheckBoxColumn.HeaderText = "Status";
            this.statusDataGridViewCheckBoxColumn.Name = "statusDataGridViewCheckBoxColumn";
            this.statusDataGridViewCheckBoxColumn.Visible = false;
            // 
            // serverStatusDataGridViewTextBoxColumn
            // 
            this.serverStatusDataGridViewTextBoxColumn.DataPropertyName = "ServerStatus";
            this.serverStatusDataGridViewTextBoxColumn.HeaderText = "ServerStatus";
            this.serverStatusDataGridViewTextBoxColumn.Name = "serverStatusDataGridViewTextBoxColumn";
            this.serverStatusDataGridViewTextBoxColumn.Visible = false;
            // 
            // dgGuid
            // 
            this.dgGuid.DataPropertyName = "Guid";
            this.dgGuid.HeaderText = "Guid";
            this.dgGuid.Name = "dgGuid";
            this.dgGuid.Visible = false;
            // 
            // modifiedDataGridViewTextBoxColumn
            // 
            this.modifiedDataGridViewTextBoxColumn.DataPropertyName = "Modified";
            this.modifiedDataGridViewTextBoxColumn.HeaderText = "Modified";
            this.modifiedDataGridViewTextBoxColumn.Name = "modifiedDataGridViewTextBoxColumn";
            this.modifiedDataGridViewTextBoxColumn.Visible = false;
            // 
            // descriptionDataGridViewTextBoxColumn
            // 
            this.descriptionDataGridViewTextBoxColumn.DataPropertyName = "Description";
            this.descriptionDataGridViewTextBoxColumn.HeaderText = "Description";
            this.descriptionDataGridViewTextBoxColumn.Name = "descriptionDataGridViewTextBoxColumn";
            this.descriptionDataGridViewTextBoxColumn.Visible = false;
            // 
            // dateMDataGridViewTextBoxColumn
            // 
            this.dateMDataGridViewTextBoxColumn.DataPropertyName = "DateM";
            this.dateMDataGridViewTextBoxColumn.HeaderText = "DateM";
            this.dateMDataGridViewTextBoxColumn.Name = "dateMDataGridViewTextBoxColumn";
            this.dateMDataGridViewTextBoxColumn.Visible = false;
            // 
            // isPosDataGridViewCheckBoxColumn
            // 
            this.isPosDataGridViewCheckBoxColumn.DataPropertyName = "IsPos";
            this.isPosDataGridViewCheckBoxColumn.HeaderText = "IsPos";
            this.isPosDataGridViewCheckBoxColumn.Name = "isPosDataGridViewCheckBoxColumn";
            this.isPosDataGridViewCheckBoxColumn.Visible = false;
            // 
            // shobeDataGridViewTextBoxColumn
            // 
            this.shobeDataGridViewTextBoxColumn.DataPropertyName = "Shobe";
            this.shobeDataGridViewTextBoxColumn.HeaderText = "Shobe";
            this.shobeDataGridViewTextBoxColumn.Name = "shobeDataGridViewTextBoxColumn";
            this.shobeDataGridViewTextBoxColumn.Visible = false;
            // 
            // shobeCodeDataGridViewTextBoxColumn
            // 
            this.shobeCodeDataGridViewTextBoxColumn.DataPropertyName = "ShobeCode";
            this.shobeCodeDataGridViewTextBoxColumn.HeaderText = "ShobeCode";
            this.shobeCodeDataGridViewTextBoxColumn.Name = "shobeCodeDataGridViewTextBoxColumn";
            this.shobeCodeDataGridViewTextBoxColumn.Visible = false;
            // 
            // hesabTypeDataGridViewTextBoxColumn
            // 
            this.hesabTypeDataGridViewTextBoxColumn.DataPropertyName = "HesabType";
            this.hesabTypeDataGridViewTextBoxColumn.HeaderText = "HesabType";
            this.hesabTypeDataGridViewTextBoxColumn.Name = "hesabTypeDataGridViewTextBoxColumn";
            this.hesabTypeDataGridViewTextBoxColumn.Visible = false;
            // 
            // tel1DataGridViewTextBoxColumn
            // 
            this.tel1DataGridViewTextBoxColumn.DataPropertyName = "Tel1";
            this.tel1DataGridViewTextBoxColumn.HeaderText = "Tel1";
            this.tel1DataGridViewTextBoxColumn.Name = "tel1DataGridViewTextBoxColumn";
            this.tel1DataGridViewTextBoxColumn.Visible = false;
            // 
            // tel2DataGridViewTextBoxColumn
            // 
            this.tel2DataGridViewTextBoxColumn.DataPropertyName = "Tel2";
            this.tel2DataGridViewTextBoxColumn.HeaderText = "Tel2";
            this.tel2DataGridViewTextBoxColumn.Name = "tel2DataGridViewTextBoxColumn";
            this.tel2DataGridViewTextBoxColumn.Visible = false;
            // 
            // faxDataGridViewTextBoxColumn
            // 
            this.faxDataGridViewTextBoxColumn.DataPropertyName = "Fax";
            this.faxDataGridViewTextBoxColumn.HeaderText = "Fax";
            this.faxDataGridViewTextBoxColumn.Name = "faxDataGridViewTextBoxColumn";
            this.faxDataGridViewTextBoxColumn.Visible = false;
            // 
            // manfiDataGridViewCheckBoxColumn
            // 
            this.manfiDataGridViewCheckBoxColumn.DataPropertyName = "Manfi";
            this.manfiDataGridViewCheckBoxColumn.HeaderText = "Manfi";
            this.manfiDataGridViewCheckBoxColumn.Name = "manfiDataGridViewCheckBoxColumn";
            this.manfiDataGridViewCheckBoxColumn.Visible = false;
            // 
            // darandeNameDataGridViewTextBoxColumn
            // 
            this.darandeNameDataGridViewTextBoxColumn.DataPropertyName = "DarandeName";
            this.darandeNameDataGridViewTextBoxColumn.HeaderText = "DarandeName";
            this.darandeNameDataGridViewTextBoxColumn.Name = "darandeNameDataGridViewTextBoxColumn";
            this.darandeNameDataGridViewTextBoxColumn.Visible = false;
            // 
            // darandeTelDataGridViewTextBoxColumn
            // 
            this.darandeTelDataGridViewTextBoxColumn.DataPropertyName = "DarandeTel";
            this.darandeTelDataGridViewTextBoxColumn.HeaderText = "DarandeTel";
            this.darandeTelDataGridViewTextBoxColumn.Name = "darandeTelDataGridViewTextBoxColumn";
            this.darandeTelDataGridViewTextBoxColumn.Visible = false;
            // 
            // darandeADDDataGridViewTextBoxColumn
            // 
            this.darandeADDDataGridViewTextBoxColumn.DataPropertyName = "DarandeADD";
            this.darandeADDDataGridViewTextBoxColumn.HeaderText = "DarandeADD";
            this.darandeADDDataGridViewTextBoxColumn.Name = "darandeADDDataGridViewTextBoxColumn";
            this.darandeADDDataGridViewTextBoxColumn.Visible = false;
            // 
            // vNameDataGridViewTextBoxColumn
            // 
            this.vNameDataGridViewTextBoxColumn.DataPropertyName = "VName";
            this.vNameDataGridViewTextBoxColumn.HeaderText = "VName";
            this.vNameDataGridViewTextBoxColumn.Name = "vNameDataGridViewTextBoxColumn";
            this.vNameDataGridViewTextBoxColumn.Visible = false;
            // 
            // vFNameDataGridViewTextBoxColumn
            // 
            this.vFNameDataGridViewTextBoxColumn.DataPropertyName = "VFName";
            this.vFNameDataGridViewTextBoxColumn.HeaderText = "VFName";
            this.vFNameDataGridViewTextBoxColumn.Name = "vFNameDataGridViewTextBoxColumn";
            this.vFNameDataGridViewTextBoxColumn.Visible = false;
            // 
            // vShenasDataGridViewTextBoxColumn
            // 
            this.vShenasDataGridViewTextBoxColumn.DataPropertyName = "VShenas";
            this.vShenasDataGridViewTextBoxColumn.HeaderText = "VShenas";
            this.vShenasDataGridViewTextBoxColumn.Name = "vShenasDataGridViewTextBoxColumn";
            this.vShenasDataGridViewTextBoxColumn.Visible = false;
            // 
            // vMeliDataGridViewTextBoxColumn
            // 
            this.vMeliDataGridViewTextBoxColumn.DataPropertyName = "VMeli";
            this.vMeliDataGridViewTextBoxColumn.HeaderText = "VMeli";
            this.vMeliDataGridViewTextBoxColumn.Name = "vMeliDataGridViewTextBoxColumn";
            this.vMeliDataGridViewTextBoxColumn.Visible = false;
            // 
            // vPostiDataGridViewTextBoxColumn
            // 
            this.vPostiDataGridViewTextBoxColumn.DataPropertyName = "VPosti";
            this.vPostiDataGridViewTextBoxColumn.HeaderText = "VPosti";
            this.vPostiDataGridViewTextBoxColumn.Name = "vPostiDataGridViewTextBoxColumn";
            this.vPostiDataGridViewTextBoxColumn.Visible = false;
            // 
            // vTelDataGridViewTextBoxColumn
            // 
            this.vTelDataGridViewTextBoxColumn.DataPropertyName = "VTel";
            this.vTelDataGridViewTextBoxColumn.HeaderText = "VTel";
            this.vTelDataGridViewTextBoxColumn.Name = "vTelDataGridViewTextBoxColumn";
            this.vTelDataGridViewTextBoxColumn.Visible = false;
            // 
            // vAddDataGridViewTextBoxColumn
            // 
            this.vAddDataGridViewTextBoxColumn.DataPropertyName = "VAdd";
            this.vAddDataGridViewTextBoxColumn.HeaderText = "VAdd";
            this.vAddDataGridViewTextBoxColumn.Name = "vAddDataGridViewTextBoxColumn";
            this.vAddDataGridViewTextBoxColumn.Visible = false;
            // 
            // parentFullCodeDataGridViewTextBoxColumn
            // 
            this.parentFullCodeDataGridViewTextBoxColumn.DataPropertyName = "ParentFullCode";
            this.parentFullCodeDataGridViewTextBoxColumn.HeaderText = "ParentFullCode";
            this.parentFullCodeDataGridViewTextBoxColumn.Name = "parentFullCodeDataGridViewTextBoxColumn";
            this.parentFullCodeDataGridViewTextBoxColumn.Visible = false;
            // 
            // portNameDataGridViewTextBoxColumn
            // 
            this.portNameDataGridViewTextBoxColumn.DataPropertyName = "PortName";
            this.portNameDataGridViewTextBoxColumn.HeaderText = "PortName";
            this.portNameDataGridViewTextBoxColumn.Name = "portNameDataGridViewTextBoxColumn";
            this.portNameDataGridViewTextBoxColumn.Visible = false;
            // 
            // connectionTypeDataGridViewTextBoxColumn
            // 
            this.connectionTypeDataGridViewTextBoxColumn.DataPropertyName = "ConnectionType";
            this.connectionTypeDataGridViewTextBoxColumn.HeaderText = "ConnectionType";
            this.connectionTypeDataGridViewTextBoxColumn.Name = "connectionTypeDataGridViewTextBoxColumn";
            this.connectionTypeDataGridViewTextBoxColumn.Visible = false;
            // 
            // portSpeedDataGridViewTextBoxColumn
            // 
            this.portSpeedDataGridViewTextBoxColumn.DataPropertyName = "PortSpeed";
            this.portSpeedDataGridViewTextBoxColumn.HeaderText = "PortSpeed";
            this.portSpeedDataGridViewTextBoxColumn.Name = "portSpeedDataGridViewTextBoxColumn";
            this.portSpeedDataGridViewTextBoxColumn.Visible = false;
            // 
            // tafsilGroupGuidDataGridViewTextBoxColumn
            // 
            this.tafsilGroupGuidDataGridViewTextBoxColumn.DataPropertyName = "TafsilGroupGuid";
            this.tafsilGroupGuidDataGridViewTextBoxColumn.HeaderText = "TafsilGroupGuid";
            this.tafsilGroupGuidDataGridViewTextBoxColumn.Name = "tafsilGroupGuidDataGridViewTextBoxColumn";
            this.tafsilGroupGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // posMultiplierDataGridViewTextBoxColumn
            // 
            this.posMultiplierDataGridViewTextBoxColumn.DataPropertyName = "PosMultiplier";
            this.posMultiplierDataGridViewTextBoxColumn.HeaderText = "PosMultiplier";
            this.posMultiplierDataGridViewTextBoxColumn.Name = "posMultiplierDataGridViewTextBoxColumn";
            this.posMultiplierDataGridViewTextBoxColumn.Visible = false;
            // 
            // fullNameDataGridViewTextBoxColumn
            // 
            this.fullNameDataGridViewTextBoxColumn.DataPropertyName = "FullName";
            this.fullNameDataGridViewTextBoxColumn.HeaderText = "FullName";
            this.fullNameDataGridViewTextBoxColumn.Name = "fullNameDataGridViewTextBoxColumn";
            this.fullNameDataGridViewTextBoxColumn.ReadOnly = true;
            this.fullNameDataGridViewTextBoxColumn.Visible = false;
            // 
            // contextGuidDataGridViewTextBoxColumn
            // 
            this.contextGuidDataGridViewTextBoxColumn.DataPropertyName = "ContextGuid";
            this.contextGuidDataGridViewTextBoxColumn.HeaderText = "ContextGuid";
            this.contextGuidDataGridViewTextBoxColumn.Name = "contextGuidDataGridViewTextBoxColumn";
            this.contextGuidDataGridViewTextBoxColumn.Visible = false;
            // 
            // changeStatusDataGridViewTextBoxColumn
            // 
            this.changeStatusDataGridViewTextBoxColumn.DataPropertyName = "ChangeStatus";
            this.changeStatusDataGridViewTextBoxColumn.HeaderText = "ChangeStatus";
            this.changeStatusDataGridViewTextBoxColumn.Name = "changeStatusDataGridViewTextBoxColumn";
            this.changeStatusDataGridViewTextBoxColumn.ReadOnly = true;
            this.changeStatusDataGridViewTextBoxColumn.Visible = false;
            // 
            // isDisposedDataGridViewCheckBoxColumn
            // 
            this.isDisposedDataGridViewCheckBoxColumn.DataPropertyName = "IsDisposed";
            this.isDisposedDataGridViewCheckBoxColumn.HeaderText = "IsDisposed";
            this.isDisposedDataGridViewCheckBoxColumn.Name = "isDisposedDataGridViewCheckBoxColumn";
            this.isDisposedDataGridViewCheckBoxColumn.ReadOnly = true;
            this.isDisposedDataGridViewCheckBoxColumn.Visible = false;
            // 
            // tafsilDataGridViewTextBoxColumn
            // 
            this.tafsilDataGridViewTextBoxColumn.DataPropertyName = "Tafsil";
            this.tafsilDataGridViewTextBoxColumn.HeaderText = "Tafsil";
            this.tafsilDataGridViewTextBoxColumn.Name = "tafsilDataGridViewTextBoxColumn";
            this.tafsilDataGridViewTextBoxColumn.ReadOnly = true;
            this.tafsilDataGridViewTextBoxColumn.Visible = false;
            // 
            // frmBankMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.BTNPrint);
            this.Controls.Add(this.lblTotalSum);
            this.Controls.Add(this.lblSumTitle);
            this.Controls.Add(this.LabelX2);
            this.Controls.Add(this.lblCount);
            this.Controls.Add(this.LBLST);
            this.Controls.Add(this.Status_bank);
            this.Controls.Add(this.ucSearchBox1);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.BTNUpdate);
            this.Controls.Add(this.BTNInsert);
            this.Controls.Add(this.BTNDelete);
            this.Controls.Add(this.DGrid);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "frmBankMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[لیست حساب های بانکی]";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmSanadStatusReportMain_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmSanadStatusReportMain_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            this.contextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.BankBindingSource)).EndInit();
            this.Status_bank.ResumeLayout(false);
            this.Status_bank.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.BindingSource BankBindingSource;
        private System.Windows.Forms.DataGridView DGrid;
        private FormCustom.UC.UcButtons BTNUpdate;
        private FormCustom.UC.UcButtons BTNInsert;
        private FormCustom.UC.UcButtons BTNDelete;
        private FormCustom.UC.UcButtons btnSelect;
        private FormCustom.UC.UcSearchBox ucSearchBox1;
        internal System.Windows.Forms.StatusStrip Status_bank;
        internal System.Windows.Forms.ToolStripStatusLabel status_bank_insert;
        internal System.Windows.Forms.ToolStripStatusLabel statuse_bank_edit;
        internal System.Windows.Forms.ToolStripStatusLabel statuse_bank_delete;
        internal System.Windows.Forms.Label LBLST;
        internal System.Windows.Forms.ContextMenuStrip contextMenu;
        internal System.Windows.Forms.ToolStripMenuItem mnuAdd;
        internal System.Windows.Forms.ToolStripMenuItem mnuDelete;
        internal System.Windows.Forms.ToolStripMenuItem mnuEdit;
        internal System.Windows.Forms.ToolStripSeparator ToolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem mnuShareSms;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        internal System.Windows.Forms.ToolStripMenuItem mnuGardeshToday;
        internal System.Windows.Forms.ToolStripMenuItem mnuGardeshLast30;
        internal System.Windows.Forms.ToolStripMenuItem mnuGardeshAll;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        internal System.Windows.Forms.Label LabelX2;
        internal System.Windows.Forms.Label lblCount;
        internal System.Windows.Forms.Label lblTotalSum;
        internal System.Windows.Forms.Label lblSumTitle;
        private FormCustom.UC.UcButtons BTNPrint;
        private System.Windows.Forms.ToolStripMenuItem mnuGardeshDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn codeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn hesabNoDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_Account;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_AccountDg;
        private System.Windows.Forms.DataGridViewTextBoxColumn bankDataDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn statusDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn serverStatusDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgGuid;
        private System.Windows.Forms.DataGridViewTextBoxColumn modifiedDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn descriptionDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dateMDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn isPosDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn shobeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn shobeCodeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn hesabTypeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn tel1DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn tel2DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn faxDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn manfiDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn darandeNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn darandeTelDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn darandeADDDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn vNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn vFNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn vShenasDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn vMeliDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn vPostiDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn vTelDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn vAddDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn parentFullCodeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn portNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn connectionTypeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn portSpeedDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn tafsilGroupGuidDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn posMultiplierDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn fullNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn contextGuidDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn changeStatusDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn isDisposedDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn tafsilDataGridViewTextBoxColumn;
    }
}
