namespace AccountingUi.Customers.Customers;

public partial class FrmCustomerMainNew
{
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
		System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
		System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
		System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
		System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
		System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
		System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
		System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
		PanelEx1 = new DevComponents.DotNetBar.PanelEx();
		BTNSelect = new FormCustom.UC.UcButtons();
		BTNUpdate = new FormCustom.UC.UcButtons();
		panel1 = new System.Windows.Forms.Panel();
		ucSearchBox1 = new FormCustom.UC.UcSearchBox();
		pnlContent = new System.Windows.Forms.FlowLayoutPanel();
		CmbField = new System.Windows.Forms.ComboBox();
		btnFilter = new FormCustom.UC.UcButtons();
		Label1 = new System.Windows.Forms.Label();
		CmbStrPosition = new System.Windows.Forms.ComboBox();
		BTNInsert = new FormCustom.UC.UcButtons();
		LBLADD = new System.Windows.Forms.Label();
		BTNDelete = new FormCustom.UC.UcButtons();
		Label13 = new System.Windows.Forms.Label();
		BTNPrint = new FormCustom.UC.UcButtons();
		DGrid = new System.Windows.Forms.DataGridView();
		DG_Guid = new System.Windows.Forms.DataGridViewTextBoxColumn();
		DGChecked = new System.Windows.Forms.DataGridViewCheckBoxColumn();
		DgServerStatusIcon = new System.Windows.Forms.DataGridViewImageColumn();
		dgCallIcon = new System.Windows.Forms.DataGridViewImageColumn();
		Code = new System.Windows.Forms.DataGridViewTextBoxColumn();
		DG_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
		DG_Family = new System.Windows.Forms.DataGridViewTextBoxColumn();
		DgGroupName = new System.Windows.Forms.DataGridViewTextBoxColumn();
		DGAccountR = new System.Windows.Forms.DataGridViewTextBoxColumn();
		DGAccountH = new System.Windows.Forms.DataGridViewTextBoxColumn();
		DgAggregatedAccountR = new System.Windows.Forms.DataGridViewTextBoxColumn();
		DgAggregatedAccountH = new System.Windows.Forms.DataGridViewTextBoxColumn();
		ContextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(components);
		گزارشگردشعملکردToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		AllGardesh = new System.Windows.Forms.ToolStripMenuItem();
		گردشآخرToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		گردشعملکردامروزToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		Tsm_Gardesh2reGhabl = new System.Windows.Forms.ToolStripMenuItem();
		ToolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
		CmView = new System.Windows.Forms.ToolStripMenuItem();
		CmAdd = new System.Windows.Forms.ToolStripMenuItem();
		CmDelete = new System.Windows.Forms.ToolStripMenuItem();
		ToolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
		عملیاتخزانهToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		cm_addPardakht = new System.Windows.Forms.ToolStripMenuItem();
		cm_addReception = new System.Windows.Forms.ToolStripMenuItem();
		صدورفاکتورToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		mnuPishFactor = new System.Windows.Forms.ToolStripMenuItem();
		toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
		cm_addSell = new System.Windows.Forms.ToolStripMenuItem();
		cm_addBackSell = new System.Windows.Forms.ToolStripMenuItem();
		toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
		cm_addBuy = new System.Windows.Forms.ToolStripMenuItem();
		cm_addBackBuy = new System.Windows.Forms.ToolStripMenuItem();
		mnuPreBuy = new System.Windows.Forms.ToolStripMenuItem();
		toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
		mnuAmaniVarede = new System.Windows.Forms.ToolStripMenuItem();
		mnuAmaniSadere = new System.Windows.Forms.ToolStripMenuItem();
		ToolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
		ToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
		mnuAccountToAghsat = new System.Windows.Forms.ToolStripMenuItem();
		mnuSanad = new System.Windows.Forms.ToolStripMenuItem();
		ToolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
		CMSCreateCard = new System.Windows.Forms.ToolStripMenuItem();
		CMSViewCards = new System.Windows.Forms.ToolStripMenuItem();
		mnuCustomerLog = new System.Windows.Forms.ToolStripMenuItem();
		ToolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
		انتخابToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		ToolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
		ToolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
		ToolStripMenuItem7 = new System.Windows.Forms.ToolStripMenuItem();
		CMVisitTuor = new System.Windows.Forms.ToolStripMenuItem();
		CMVisitTuorCreate = new System.Windows.Forms.ToolStripMenuItem();
		CMAddToVisitTuor = new System.Windows.Forms.ToolStripMenuItem();
		ToolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
		CMSSendMessage = new System.Windows.Forms.ToolStripMenuItem();
		ایجادلیستانتخابیجدیدToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		CMSMasir = new System.Windows.Forms.ToolStripMenuItem();
		CMSGroup = new System.Windows.Forms.ToolStripMenuItem();
		CMSBazaryab = new System.Windows.Forms.ToolStripMenuItem();
		toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
		اصلاحاتدستهایToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		mnuOrderTimeValidation = new System.Windows.Forms.ToolStripMenuItem();
		mnuChequeBargashtiValidation = new System.Windows.Forms.ToolStripMenuItem();
		toolStripMenuItem9 = new System.Windows.Forms.ToolStripSeparator();
		mnuUpdateCustomerRole = new System.Windows.Forms.ToolStripMenuItem();
		tsmPrintingPostagelabels = new System.Windows.Forms.ToolStripMenuItem();
		cusCompactBusinessBindingSource = new System.Windows.Forms.BindingSource(components);
		ucCustomerDetail1 = new AccountingUi.Customers.Customers.UC.UcCustomerDetail();
		UcCustomer_Group_Grid1 = new AccountingUi.Customers.Customers.UC.UCCustomer_Group_Grid();
		LBLDesc = new System.Windows.Forms.Label();
		MenuStrip1 = new System.Windows.Forms.MenuStrip();
		دریافتوارسالدادههاToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
		mnuExportExcel = new System.Windows.Forms.ToolStripMenuItem();
		mnuImportExcel = new System.Windows.Forms.ToolStripMenuItem();
		LBLUpdateCust = new System.Windows.Forms.ToolStripMenuItem();
		Status_customers = new System.Windows.Forms.StatusStrip();
		status_customer_insert = new System.Windows.Forms.ToolStripStatusLabel();
		statuse_customer_edit = new System.Windows.Forms.ToolStripStatusLabel();
		statuse_costomer_delete = new System.Windows.Forms.ToolStripStatusLabel();
		statuse_customer_close = new System.Windows.Forms.ToolStripStatusLabel();
		ToolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
		ToolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
		ToolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
		ToolStripStatusLabel4 = new System.Windows.Forms.ToolStripStatusLabel();
		toolStripStatusLabel5 = new System.Windows.Forms.ToolStripStatusLabel();
		toolStripStatusLabel6 = new System.Windows.Forms.ToolStripStatusLabel();
		CMSSettings = new System.Windows.Forms.ContextMenuStrip(components);
		TSSaveSettings = new System.Windows.Forms.ToolStripMenuItem();
		PanelEx1.SuspendLayout();
		panel1.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)DGrid).BeginInit();
		ContextMenuStrip1.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)cusCompactBusinessBindingSource).BeginInit();
		MenuStrip1.SuspendLayout();
		Status_customers.SuspendLayout();
		CMSSettings.SuspendLayout();
		SuspendLayout();
		//
		// PanelEx1
		//
		PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
		PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
		PanelEx1.Controls.Add(BTNSelect);
		PanelEx1.Controls.Add(BTNUpdate);
		PanelEx1.Controls.Add(panel1);
		PanelEx1.Controls.Add(BTNInsert);
		PanelEx1.Controls.Add(LBLADD);
		PanelEx1.Controls.Add(BTNDelete);
		PanelEx1.Controls.Add(Label13);
		PanelEx1.Controls.Add(BTNPrint);
		PanelEx1.Controls.Add(DGrid);
		PanelEx1.Controls.Add(ucCustomerDetail1);
		PanelEx1.Controls.Add(UcCustomer_Group_Grid1);
		PanelEx1.Controls.Add(LBLDesc);
		PanelEx1.Controls.Add(MenuStrip1);
		PanelEx1.DisabledBackColor = System.Drawing.Color.Empty;
		PanelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
		PanelEx1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0xB2);
		PanelEx1.Location = new System.Drawing.Point(0, 0);
		PanelEx1.Name = "PanelEx1";
		PanelEx1.Size = new System.Drawing.Size(1022, 558);
		PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
		PanelEx1.Style.BackColor1.Color = System.Drawing.Color.White;
		PanelEx1.Style.BackColor2.Color = System.Drawing.Color.White;
		PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
		PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
		PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
		PanelEx1.Style.GradientAngle = 90;
		PanelEx1.TabIndex = 20;
		//
		// BTNSelect
		//
		BTNSelect.BackColor = System.Drawing.Color.Transparent;
		BTNSelect.CornerType = FormCustom.UC.EnButtonCornerType.None;
		BTNSelect.DisplayText = "[انتخاب]";
		BTNSelect.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0xB2);
		BTNSelect.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
		BTNSelect.IsShowMoreDetails = false;
		BTNSelect.Location = new System.Drawing.Point(8, 10);
		BTNSelect.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
		BTNSelect.Name = "BTNSelect";
		BTNSelect.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		BTNSelect.Size = new System.Drawing.Size(157, 28);
		BTNSelect.TabIndex = 142;
		BTNSelect.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0xB2);
		BTNSelect.Type = FormCustom.UC.EnButtonType.Save;
		BTNSelect.OnClick += BTNSelect_OnClick;
		//
		// BTNUpdate
		//
		BTNUpdate.BackColor = System.Drawing.Color.Transparent;
		BTNUpdate.CornerType = FormCustom.UC.EnButtonCornerType.None;
		BTNUpdate.DisplayText = "[ویرایش]";
		BTNUpdate.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0xB2);
		BTNUpdate.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
		BTNUpdate.IsShowMoreDetails = false;
		BTNUpdate.Location = new System.Drawing.Point(8, 38);
		BTNUpdate.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
		BTNUpdate.Name = "BTNUpdate";
		BTNUpdate.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		BTNUpdate.Size = new System.Drawing.Size(157, 28);
		BTNUpdate.TabIndex = 2;
		BTNUpdate.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0xB2);
		BTNUpdate.Type = FormCustom.UC.EnButtonType.Ok;
		BTNUpdate.OnClick += BTNUpdate_OnClick;
		//
		// panel1
		//
		panel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		panel1.Controls.Add(ucSearchBox1);
		panel1.Controls.Add(pnlContent);
		panel1.Controls.Add(CmbField);
		panel1.Controls.Add(btnFilter);
		panel1.Controls.Add(Label1);
		panel1.Controls.Add(CmbStrPosition);
		panel1.Location = new System.Drawing.Point(178, 12);
		panel1.Name = "panel1";
		panel1.Size = new System.Drawing.Size(841, 83);
		panel1.TabIndex = 143;
		//
		// ucSearchBox1
		//
		ucSearchBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		ucSearchBox1.BackColor = System.Drawing.Color.Transparent;
		ucSearchBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0xB2);
		ucSearchBox1.IsSaerchBox = true;
		ucSearchBox1.Location = new System.Drawing.Point(7, 0);
		ucSearchBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
		ucSearchBox1.Name = "ucSearchBox1";
		ucSearchBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		ucSearchBox1.SelectionLength = 0;
		ucSearchBox1.SelectionStart = 0;
		ucSearchBox1.Size = new System.Drawing.Size(405, 41);
		ucSearchBox1.TabIndex = 142;
		ucSearchBox1.OnTextChanged += ucSearchBox1_OnTextChanged;
		ucSearchBox1.OnKeyDown += ucSearchBox1_OnKeyDown;
		//
		// pnlContent
		//
		pnlContent.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		pnlContent.AutoScroll = true;
		pnlContent.Location = new System.Drawing.Point(7, 37);
		pnlContent.Name = "pnlContent";
		pnlContent.Size = new System.Drawing.Size(830, 35);
		pnlContent.TabIndex = 141;
		//
		// CmbField
		//
		CmbField.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		CmbField.AutoCompleteCustomSource.AddRange(new string[] { "بدهکار", "بی حساب", "بستانکار" });
		CmbField.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
		CmbField.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
		CmbField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		CmbField.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		CmbField.FormattingEnabled = true;
		CmbField.Location = new System.Drawing.Point(542, 6);
		CmbField.Margin = new System.Windows.Forms.Padding(4);
		CmbField.Name = "CmbField";
		CmbField.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		CmbField.Size = new System.Drawing.Size(106, 28);
		CmbField.TabIndex = 2;
		CmbField.SelectedIndexChanged += CmbField_SelectedIndexChanged;
		CmbField.Enter += Cmb_Enter;
		CmbField.KeyDown += CmbField_KeyDown;
		CmbField.Leave += Cmb_Leave;
		//
		// btnFilter
		//
		btnFilter.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		btnFilter.BackColor = System.Drawing.Color.Transparent;
		btnFilter.CornerType = FormCustom.UC.EnButtonCornerType.None;
		btnFilter.DisplayText = "[جستجوی پیشرفته]";
		btnFilter.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0xB2);
		btnFilter.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
		btnFilter.IsShowMoreDetails = false;
		btnFilter.Location = new System.Drawing.Point(413, 5);
		btnFilter.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
		btnFilter.Name = "btnFilter";
		btnFilter.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		btnFilter.Size = new System.Drawing.Size(119, 28);
		btnFilter.TabIndex = 2;
		btnFilter.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0xB2);
		btnFilter.Type = FormCustom.UC.EnButtonType.Ok;
		btnFilter.OnClick += btnFilter_OnClick;
		//
		// Label1
		//
		Label1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		Label1.AutoSize = true;
		Label1.Location = new System.Drawing.Point(767, 9);
		Label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
		Label1.Name = "Label1";
		Label1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		Label1.Size = new System.Drawing.Size(73, 20);
		Label1.TabIndex = 0;
		Label1.Text = "[جستجو در:]";
		//
		// CmbStrPosition
		//
		CmbStrPosition.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		CmbStrPosition.AutoCompleteCustomSource.AddRange(new string[] { "بدهکار", "بی حساب", "بستانکار" });
		CmbStrPosition.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
		CmbStrPosition.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
		CmbStrPosition.BackColor = System.Drawing.Color.White;
		CmbStrPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		CmbStrPosition.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
		CmbStrPosition.FormattingEnabled = true;
		CmbStrPosition.Location = new System.Drawing.Point(654, 6);
		CmbStrPosition.Margin = new System.Windows.Forms.Padding(4);
		CmbStrPosition.Name = "CmbStrPosition";
		CmbStrPosition.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		CmbStrPosition.Size = new System.Drawing.Size(109, 28);
		CmbStrPosition.TabIndex = 1;
		CmbStrPosition.SelectedIndexChanged += CmbStrPosition_SelectedIndexChanged;
		CmbStrPosition.Enter += Cmb_Enter;
		CmbStrPosition.KeyDown += CmbStrPosition_KeyDown;
		CmbStrPosition.Leave += Cmb_Leave;
		//
		// BTNInsert
		//
		BTNInsert.BackColor = System.Drawing.Color.Transparent;
		BTNInsert.CornerType = FormCustom.UC.EnButtonCornerType.None;
		BTNInsert.DisplayText = "افزودن";
		BTNInsert.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0xB2);
		BTNInsert.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
		BTNInsert.IsShowMoreDetails = false;
		BTNInsert.Location = new System.Drawing.Point(8, 10);
		BTNInsert.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
		BTNInsert.Name = "BTNInsert";
		BTNInsert.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		BTNInsert.Size = new System.Drawing.Size(157, 28);
		BTNInsert.TabIndex = 2;
		BTNInsert.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0xB2);
		BTNInsert.Type = FormCustom.UC.EnButtonType.Save;
		BTNInsert.OnClick += BTNInsert_OnClick;
		//
		// LBLADD
		//
		LBLADD.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		LBLADD.BackColor = System.Drawing.Color.Transparent;
		LBLADD.Font = new System.Drawing.Font("B Yekan", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0xB2);
		LBLADD.ForeColor = System.Drawing.Color.Blue;
		LBLADD.Location = new System.Drawing.Point(4, 508);
		LBLADD.Name = "LBLADD";
		LBLADD.Size = new System.Drawing.Size(946, 22);
		LBLADD.TabIndex = 42;
		LBLADD.Text = "-------";
		LBLADD.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
		//
		// BTNDelete
		//
		BTNDelete.BackColor = System.Drawing.Color.Transparent;
		BTNDelete.CornerType = FormCustom.UC.EnButtonCornerType.None;
		BTNDelete.DisplayText = "[حذف]";
		BTNDelete.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0xB2);
		BTNDelete.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
		BTNDelete.IsShowMoreDetails = false;
		BTNDelete.Location = new System.Drawing.Point(8, 66);
		BTNDelete.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
		BTNDelete.Name = "BTNDelete";
		BTNDelete.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		BTNDelete.Size = new System.Drawing.Size(157, 28);
		BTNDelete.TabIndex = 2;
		BTNDelete.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0xB2);
		BTNDelete.Type = FormCustom.UC.EnButtonType.Ok;
		BTNDelete.OnClick += BTNDelete_OnClick;
		//
		// Label13
		//
		Label13.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		Label13.BackColor = System.Drawing.Color.Transparent;
		Label13.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0xB2);
		Label13.Location = new System.Drawing.Point(958, 508);
		Label13.Name = "Label13";
		Label13.Size = new System.Drawing.Size(57, 22);
		Label13.TabIndex = 41;
		Label13.Text = "[آدرس :]";
		Label13.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
		//
		// BTNPrint
		//
		BTNPrint.BackColor = System.Drawing.Color.Transparent;
		BTNPrint.CornerType = FormCustom.UC.EnButtonCornerType.None;
		BTNPrint.DisplayText = "[چاپ]";
		BTNPrint.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0xB2);
		BTNPrint.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
		BTNPrint.IsShowMoreDetails = false;
		BTNPrint.Location = new System.Drawing.Point(8, 94);
		BTNPrint.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
		BTNPrint.Name = "BTNPrint";
		BTNPrint.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		BTNPrint.Size = new System.Drawing.Size(157, 28);
		BTNPrint.TabIndex = 2;
		BTNPrint.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0xB2);
		BTNPrint.Type = FormCustom.UC.EnButtonType.Ok;
		BTNPrint.OnClick += BTNPrint_OnClick;
		//
		// DGrid
		//
		DGrid.AllowUserToAddRows = false;
		DGrid.AllowUserToDeleteRows = false;
		DGrid.AllowUserToResizeRows = false;
		DGrid.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		DGrid.AutoGenerateColumns = false;
		DGrid.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
		dataGridViewCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
		dataGridViewCellStyle.BackColor = System.Drawing.Color.FromArgb(192, 255, 255);
		dataGridViewCellStyle.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0xB2);
		dataGridViewCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
		dataGridViewCellStyle.SelectionBackColor = System.Drawing.Color.DodgerBlue;
		dataGridViewCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
		dataGridViewCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
		DGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle;
		DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
		DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { DG_Guid, DGChecked, DgServerStatusIcon, dgCallIcon, Code, DG_Name, DG_Family, DgGroupName, DGAccountR, DGAccountH, DgAggregatedAccountR, DgAggregatedAccountH });
		DGrid.ContextMenuStrip = ContextMenuStrip1;
		DGrid.DataSource = cusCompactBusinessBindingSource;
		dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
		dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(192, 255, 255);
		dataGridViewCellStyle2.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0xB2);
		dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
		dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.DodgerBlue;
		dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
		dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
		DGrid.DefaultCellStyle = dataGridViewCellStyle2;
		DGrid.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
		DGrid.Location = new System.Drawing.Point(178, 92);
		DGrid.Name = "DGrid";
		DGrid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
		dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(192, 255, 255);
		dataGridViewCellStyle3.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0xB2);
		dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
		dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.DodgerBlue;
		dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
		dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
		DGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
		DGrid.RowHeadersVisible = false;
		DGrid.RowHeadersWidth = 62;
		dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(192, 255, 255);
		dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.DodgerBlue;
		DGrid.RowsDefaultCellStyle = dataGridViewCellStyle4;
		DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
		DGrid.Size = new System.Drawing.Size(686, 409);
		DGrid.TabIndex = 35;
		DGrid.CellClick += DGrid_CellClick;
		DGrid.CellEnter += DGrid_CellEnter;
		DGrid.CellMouseDoubleClick += DGrid_CellMouseDoubleClick;
		DGrid.DataError += DGrid_DataError;
		DGrid.Scroll += DGrid_Scroll;
		DGrid.Sorted += DGrid_Sorted;
		DGrid.KeyDown += DGrid_KeyDown;
		DGrid.KeyPress += DGrid_KeyPress;
		DGrid.MouseClick += DGrid_MouseClick;
		//
		// DG_Guid
		//
		DG_Guid.DataPropertyName = "Guid";
		DG_Guid.HeaderText = "Guid";
		DG_Guid.MinimumWidth = 8;
		DG_Guid.Name = "DG_Guid";
		DG_Guid.ReadOnly = true;
		DG_Guid.Visible = false;
		DG_Guid.Width = 150;
		//
		// DGChecked
		//
		DGChecked.DataPropertyName = "IsChecked";
		DGChecked.FillWeight = 20F;
		DGChecked.HeaderText = "";
		DGChecked.MinimumWidth = 20;
		DGChecked.Name = "DGChecked";
		DGChecked.ReadOnly = true;
		DGChecked.Width = 20;
		//
		// DgServerStatusIcon
		//
		DgServerStatusIcon.DataPropertyName = "ServerStatusIcon";
		DgServerStatusIcon.FillWeight = 20F;
		DgServerStatusIcon.HeaderText = "";
		DgServerStatusIcon.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
		DgServerStatusIcon.MinimumWidth = 20;
		DgServerStatusIcon.Name = "DgServerStatusIcon";
		DgServerStatusIcon.ReadOnly = true;
		DgServerStatusIcon.ToolTipText = "وضعیت ارسال به سرور";
		DgServerStatusIcon.Width = 20;
		//
		// dgCallIcon
		//
		dgCallIcon.DataPropertyName = "CallIcon";
		dgCallIcon.HeaderText = "";
		dgCallIcon.ImageLayout = System.Windows.Forms.DataGridViewImageCellLayout.Zoom;
		dgCallIcon.MinimumWidth = 8;
		dgCallIcon.Name = "dgCallIcon";
		dgCallIcon.ReadOnly = true;
		dgCallIcon.Visible = false;
		dgCallIcon.Width = 30;
		//
		// Code
		//
		Code.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
		Code.DataPropertyName = "Code";
		Code.HeaderText = "[کد شخص]";
		Code.MinimumWidth = 8;
		Code.Name = "Code";
		Code.ReadOnly = true;
		Code.Width = 89;
		//
		// DG_Name
		//
		DG_Name.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
		DG_Name.DataPropertyName = "Name";
		DG_Name.HeaderText = "[نام]";
		DG_Name.MinimumWidth = 8;
		DG_Name.Name = "DG_Name";
		DG_Name.ReadOnly = true;
		DG_Name.Width = 58;
		//
		// DG_Family
		//
		DG_Family.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
		DG_Family.DataPropertyName = "Family";
		DG_Family.HeaderText = "[نام خانوادگی]";
		DG_Family.MinimumWidth = 150;
		DG_Family.Name = "DG_Family";
		DG_Family.ReadOnly = true;
		//
		// DgGroupName
		//
		DgGroupName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
		DgGroupName.DataPropertyName = "GroupName";
		DgGroupName.HeaderText = "[گروه]";
		DgGroupName.MinimumWidth = 8;
		DgGroupName.Name = "DgGroupName";
		DgGroupName.ReadOnly = true;
		DgGroupName.Width = 66;
		//
		// DGAccountR
		//
		DGAccountR.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
		DGAccountR.DataPropertyName = "Account";
		dataGridViewCellStyle5.Format = "0,0;0,0;بی حساب";
		DGAccountR.DefaultCellStyle = dataGridViewCellStyle5;
		DGAccountR.HeaderText = "[حساب فعلی]";
		DGAccountR.MinimumWidth = 80;
		DGAccountR.Name = "DGAccountR";
		DGAccountR.ReadOnly = true;
		//
		// DGAccountH
		//
		DGAccountH.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
		DGAccountH.DataPropertyName = "Account";
		dataGridViewCellStyle6.Format = "بس;بد; ";
		DGAccountH.DefaultCellStyle = dataGridViewCellStyle6;
		DGAccountH.HeaderText = "";
		DGAccountH.MinimumWidth = 8;
		DGAccountH.Name = "DGAccountH";
		DGAccountH.ReadOnly = true;
		DGAccountH.Width = 19;
		//
		// DgAggregatedAccountR
		//
		DgAggregatedAccountR.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
		DgAggregatedAccountR.DataPropertyName = "AggregatedAccount";
		dataGridViewCellStyle7.Format = "0,0;0,0;بی حساب";
		DgAggregatedAccountR.DefaultCellStyle = dataGridViewCellStyle7;
		DgAggregatedAccountR.HeaderText = "[مانده حساب با احتساب اقساط]";
		DgAggregatedAccountR.MinimumWidth = 8;
		DgAggregatedAccountR.Name = "DgAggregatedAccountR";
		DgAggregatedAccountR.ReadOnly = true;
		DgAggregatedAccountR.Visible = false;
		//
		// DgAggregatedAccountH
		//
		DgAggregatedAccountH.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
		DgAggregatedAccountH.DataPropertyName = "AggregatedAccount";
		dataGridViewCellStyle8.Format = "بس;بد; ";
		DgAggregatedAccountH.DefaultCellStyle = dataGridViewCellStyle8;
		DgAggregatedAccountH.HeaderText = "";
		DgAggregatedAccountH.MinimumWidth = 8;
		DgAggregatedAccountH.Name = "DgAggregatedAccountH";
		DgAggregatedAccountH.ReadOnly = true;
		DgAggregatedAccountH.Visible = false;
		//
		// ContextMenuStrip1
		//
		ContextMenuStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
		ContextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { گزارشگردشعملکردToolStripMenuItem, ToolStripSeparator3, CmView, CmAdd, CmDelete, ToolStripSeparator1, عملیاتخزانهToolStripMenuItem, صدورفاکتورToolStripMenuItem, ToolStripSeparator6, ToolStripMenuItem2, mnuAccountToAghsat, mnuSanad, ToolStripSeparator7, CMSCreateCard, CMSViewCards, mnuCustomerLog, ToolStripSeparator5, انتخابToolStripMenuItem, CMVisitTuor, ToolStripSeparator4, CMSSendMessage, ایجادلیستانتخابیجدیدToolStripMenuItem, CMSMasir, CMSGroup, CMSBazaryab, toolStripMenuItem8, اصلاحاتدستهایToolStripMenuItem, tsmPrintingPostagelabels });
		ContextMenuStrip1.Name = "ContextMenuStrip1";
		ContextMenuStrip1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		ContextMenuStrip1.Size = new System.Drawing.Size(311, 550);
		//
		// گزارشگردشعملکردToolStripMenuItem
		//
		گزارشگردشعملکردToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { AllGardesh, گردشآخرToolStripMenuItem, گردشعملکردامروزToolStripMenuItem, Tsm_Gardesh2reGhabl });
		گزارشگردشعملکردToolStripMenuItem.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0xB2);
		گزارشگردشعملکردToolStripMenuItem.Name = "گزارشگردشعملکردToolStripMenuItem";
		گزارشگردشعملکردToolStripMenuItem.Size = new System.Drawing.Size(310, 24);
		گزارشگردشعملکردToolStripMenuItem.Text = "گزارش گردش عملکرد";
		//
		// AllGardesh
		//
		AllGardesh.Name = "AllGardesh";
		AllGardesh.Size = new System.Drawing.Size(179, 24);
		AllGardesh.Text = "کل گردش حساب";
		AllGardesh.Click += AllGardesh_Click;
		//
		// گردشآخرToolStripMenuItem
		//
		گردشآخرToolStripMenuItem.Name = "گردشآخرToolStripMenuItem";
		گردشآخرToolStripMenuItem.Size = new System.Drawing.Size(179, 24);
		گردشآخرToolStripMenuItem.Text = "30 گردش آخر";
		گردشآخرToolStripMenuItem.Click += گردشآخرToolStripMenuItem_Click;
		//
		// گردشعملکردامروزToolStripMenuItem
		//
		گردشعملکردامروزToolStripMenuItem.Name = "گردشعملکردامروزToolStripMenuItem";
		گردشعملکردامروزToolStripMenuItem.Size = new System.Drawing.Size(179, 24);
		گردشعملکردامروزToolStripMenuItem.Text = "گردش عملکرد امروز";
		گردشعملکردامروزToolStripMenuItem.Click += گردشعملکردامروزToolStripMenuItem_Click;
		//
		// Tsm_Gardesh2reGhabl
		//
		Tsm_Gardesh2reGhabl.Name = "Tsm_Gardesh2reGhabl";
		Tsm_Gardesh2reGhabl.Size = new System.Drawing.Size(179, 24);
		Tsm_Gardesh2reGhabl.Text = "گردش دوره مالی قبل";
		Tsm_Gardesh2reGhabl.Click += Tsm_Gardesh2reGhabl_Click;
		//
		// ToolStripSeparator3
		//
		ToolStripSeparator3.Name = "ToolStripSeparator3";
		ToolStripSeparator3.Size = new System.Drawing.Size(307, 6);
		//
		// CmView
		//
		CmView.Font = new System.Drawing.Font("B Yekan", 9.75F);
		CmView.Name = "CmView";
		CmView.ShortcutKeys = System.Windows.Forms.Keys.F7;
		CmView.Size = new System.Drawing.Size(310, 24);
		CmView.Text = "مشاهده مشخصات";
		CmView.Click += CmView_Click;
		//
		// CmAdd
		//
		CmAdd.Font = new System.Drawing.Font("B Yekan", 9.75F);
		CmAdd.Name = "CmAdd";
		CmAdd.ShortcutKeys = System.Windows.Forms.Keys.Insert;
		CmAdd.Size = new System.Drawing.Size(310, 24);
		CmAdd.Text = "افتتاح حساب";
		CmAdd.Click += CmAdd_Click;
		//
		// CmDelete
		//
		CmDelete.Font = new System.Drawing.Font("B Yekan", 9.75F);
		CmDelete.Name = "CmDelete";
		CmDelete.Size = new System.Drawing.Size(310, 24);
		CmDelete.Text = "مسدود کردن حساب";
		CmDelete.Click += CmDelete_Click;
		//
		// ToolStripSeparator1
		//
		ToolStripSeparator1.Name = "ToolStripSeparator1";
		ToolStripSeparator1.Size = new System.Drawing.Size(307, 6);
		//
		// عملیاتخزانهToolStripMenuItem
		//
		عملیاتخزانهToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { cm_addPardakht, cm_addReception });
		عملیاتخزانهToolStripMenuItem.Font = new System.Drawing.Font("B Yekan", 9.75F);
		عملیاتخزانهToolStripMenuItem.Name = "عملیاتخزانهToolStripMenuItem";
		عملیاتخزانهToolStripMenuItem.Size = new System.Drawing.Size(310, 24);
		عملیاتخزانهToolStripMenuItem.Text = "عملیات خزانه";
		//
		// cm_addPardakht
		//
		cm_addPardakht.Name = "cm_addPardakht";
		cm_addPardakht.ShortcutKeys = System.Windows.Forms.Keys.F4;
		cm_addPardakht.Size = new System.Drawing.Size(196, 24);
		cm_addPardakht.Text = "صدور سند پرداخت";
		cm_addPardakht.Click += cm_addPardakht_Click;
		//
		// cm_addReception
		//
		cm_addReception.Name = "cm_addReception";
		cm_addReception.ShortcutKeys = System.Windows.Forms.Keys.F3;
		cm_addReception.Size = new System.Drawing.Size(196, 24);
		cm_addReception.Text = "صدور سند دریافت";
		cm_addReception.Click += cm_addReception_Click;
		//
		// صدورفاکتورToolStripMenuItem
		//
		صدورفاکتورToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { mnuPishFactor, toolStripMenuItem1, cm_addSell, cm_addBackSell, toolStripMenuItem3, cm_addBuy, cm_addBackBuy, mnuPreBuy, toolStripMenuItem4, mnuAmaniVarede, mnuAmaniSadere });
		صدورفاکتورToolStripMenuItem.Font = new System.Drawing.Font("B Yekan", 9.75F);
		صدورفاکتورToolStripMenuItem.Name = "صدورفاکتورToolStripMenuItem";
		صدورفاکتورToolStripMenuItem.Size = new System.Drawing.Size(310, 24);
		صدورفاکتورToolStripMenuItem.Text = "صدور فاکتور";
		//
		// mnuPishFactor
		//
		mnuPishFactor.Name = "mnuPishFactor";
		mnuPishFactor.Size = new System.Drawing.Size(201, 24);
		mnuPishFactor.Text = "صدور پیش فاکتور";
		mnuPishFactor.Click += mnuPishFactor_Click;
		//
		// toolStripMenuItem1
		//
		toolStripMenuItem1.Name = "toolStripMenuItem1";
		toolStripMenuItem1.Size = new System.Drawing.Size(198, 6);
		//
		// cm_addSell
		//
		cm_addSell.Name = "cm_addSell";
		cm_addSell.ShortcutKeys = System.Windows.Forms.Keys.F2;
		cm_addSell.Size = new System.Drawing.Size(201, 24);
		cm_addSell.Text = "صدور فاکتور فروش";
		cm_addSell.Click += cm_addSell_Click;
		//
		// cm_addBackSell
		//
		cm_addBackSell.Name = "cm_addBackSell";
		cm_addBackSell.Size = new System.Drawing.Size(201, 24);
		cm_addBackSell.Text = "صدور برگشت از فروش";
		cm_addBackSell.Click += cm_addBackSell_Click;
		//
		// toolStripMenuItem3
		//
		toolStripMenuItem3.Name = "toolStripMenuItem3";
		toolStripMenuItem3.Size = new System.Drawing.Size(198, 6);
		//
		// cm_addBuy
		//
		cm_addBuy.Name = "cm_addBuy";
		cm_addBuy.ShortcutKeys = System.Windows.Forms.Keys.F1;
		cm_addBuy.Size = new System.Drawing.Size(201, 24);
		cm_addBuy.Text = "صدور فاکتور خرید";
		cm_addBuy.Click += cm_addBuy_Click;
		//
		// cm_addBackBuy
		//
		cm_addBackBuy.Name = "cm_addBackBuy";
		cm_addBackBuy.Size = new System.Drawing.Size(201, 24);
		cm_addBackBuy.Text = "صدور برگشت از خرید";
		cm_addBackBuy.Click += cm_addBackBuy_Click;
		//
		// mnuPreBuy
		//
		mnuPreBuy.Name = "mnuPreBuy";
		mnuPreBuy.Size = new System.Drawing.Size(201, 24);
		mnuPreBuy.Text = "صدور درخواست خرید";
		mnuPreBuy.Click += mnuPreBuy_Click;
		//
		// toolStripMenuItem4
		//
		toolStripMenuItem4.Name = "toolStripMenuItem4";
		toolStripMenuItem4.Size = new System.Drawing.Size(198, 6);
		//
		// mnuAmaniVarede
		//
		mnuAmaniVarede.Name = "mnuAmaniVarede";
		mnuAmaniVarede.Size = new System.Drawing.Size(201, 24);
		mnuAmaniVarede.Text = "صدور فاکتور امانی وارده";
		mnuAmaniVarede.Click += mnuAmaniVarede_Click;
		//
		// mnuAmaniSadere
		//
		mnuAmaniSadere.Name = "mnuAmaniSadere";
		mnuAmaniSadere.Size = new System.Drawing.Size(201, 24);
		mnuAmaniSadere.Text = "صدور فاکتور امانی صادره";
		mnuAmaniSadere.Click += mnuAmaniSadere_Click;
		//
		// ToolStripSeparator6
		//
		ToolStripSeparator6.Name = "ToolStripSeparator6";
		ToolStripSeparator6.Size = new System.Drawing.Size(307, 6);
		//
		// ToolStripMenuItem2
		//
		ToolStripMenuItem2.Font = new System.Drawing.Font("B Yekan", 9.75F);
		ToolStripMenuItem2.Name = "ToolStripMenuItem2";
		ToolStripMenuItem2.Size = new System.Drawing.Size(310, 24);
		ToolStripMenuItem2.Text = "مشاهده لیست اقساط";
		ToolStripMenuItem2.Click += ToolStripMenuItem2_Click;
		//
		// mnuAccountToAghsat
		//
		mnuAccountToAghsat.Font = new System.Drawing.Font("B Yekan", 9.75F);
		mnuAccountToAghsat.Name = "mnuAccountToAghsat";
		mnuAccountToAghsat.Size = new System.Drawing.Size(310, 24);
		mnuAccountToAghsat.Text = "تقسیط مانده حساب مشتری";
		mnuAccountToAghsat.Click += mnuAccountToAghsat_Click;
		//
		// mnuSanad
		//
		mnuSanad.Font = new System.Drawing.Font("B Yekan", 9.75F);
		mnuSanad.Name = "mnuSanad";
		mnuSanad.Size = new System.Drawing.Size(310, 24);
		mnuSanad.Text = "صفرکردن مانده حساب مشتری (های) انتخاب شده";
		mnuSanad.Click += mnuSanad_Click;
		//
		// ToolStripSeparator7
		//
		ToolStripSeparator7.Name = "ToolStripSeparator7";
		ToolStripSeparator7.Size = new System.Drawing.Size(307, 6);
		//
		// CMSCreateCard
		//
		CMSCreateCard.Font = new System.Drawing.Font("B Yekan", 9.75F);
		CMSCreateCard.Name = "CMSCreateCard";
		CMSCreateCard.Size = new System.Drawing.Size(310, 24);
		CMSCreateCard.Text = "ایجاد کارت جدید";
		CMSCreateCard.Click += CMSCreateCard_Click;
		//
		// CMSViewCards
		//
		CMSViewCards.Font = new System.Drawing.Font("B Yekan", 9.75F);
		CMSViewCards.Name = "CMSViewCards";
		CMSViewCards.Size = new System.Drawing.Size(310, 24);
		CMSViewCards.Text = "مشاهده لیست کارت ها";
		CMSViewCards.Click += CMSViewCards_Click;
		//
		// mnuCustomerLog
		//
		mnuCustomerLog.Font = new System.Drawing.Font("B Yekan", 9.75F);
		mnuCustomerLog.Name = "mnuCustomerLog";
		mnuCustomerLog.Size = new System.Drawing.Size(310, 24);
		mnuCustomerLog.Text = "مشاهده سابقه شخص";
		mnuCustomerLog.Click += mnuCustomerLog_Click;
		//
		// ToolStripSeparator5
		//
		ToolStripSeparator5.Name = "ToolStripSeparator5";
		ToolStripSeparator5.Size = new System.Drawing.Size(307, 6);
		//
		// انتخابToolStripMenuItem
		//
		انتخابToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { ToolStripMenuItem5, ToolStripMenuItem6, ToolStripMenuItem7 });
		انتخابToolStripMenuItem.Font = new System.Drawing.Font("B Yekan", 9.75F);
		انتخابToolStripMenuItem.Name = "انتخابToolStripMenuItem";
		انتخابToolStripMenuItem.Size = new System.Drawing.Size(310, 24);
		انتخابToolStripMenuItem.Text = "انتخاب";
		//
		// ToolStripMenuItem5
		//
		ToolStripMenuItem5.Name = "ToolStripMenuItem5";
		ToolStripMenuItem5.Size = new System.Drawing.Size(178, 24);
		ToolStripMenuItem5.Text = "انتخاب همه";
		ToolStripMenuItem5.Click += ToolStripMenuItem5_Click;
		//
		// ToolStripMenuItem6
		//
		ToolStripMenuItem6.Name = "ToolStripMenuItem6";
		ToolStripMenuItem6.Size = new System.Drawing.Size(178, 24);
		ToolStripMenuItem6.Text = "انتخاب هیچکدام";
		ToolStripMenuItem6.Click += ToolStripMenuItem6_Click;
		//
		// ToolStripMenuItem7
		//
		ToolStripMenuItem7.Name = "ToolStripMenuItem7";
		ToolStripMenuItem7.Size = new System.Drawing.Size(178, 24);
		ToolStripMenuItem7.Text = "معکوس کردن انتخاب";
		ToolStripMenuItem7.Click += ToolStripMenuItem7_Click;
		//
		// CMVisitTuor
		//
		CMVisitTuor.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { CMVisitTuorCreate, CMAddToVisitTuor });
		CMVisitTuor.Font = new System.Drawing.Font("B Yekan", 9.75F);
		CMVisitTuor.Name = "CMVisitTuor";
		CMVisitTuor.Size = new System.Drawing.Size(310, 24);
		CMVisitTuor.Text = "تور ویزیت";
		//
		// CMVisitTuorCreate
		//
		CMVisitTuorCreate.Name = "CMVisitTuorCreate";
		CMVisitTuorCreate.Size = new System.Drawing.Size(181, 24);
		CMVisitTuorCreate.Text = "ایجاد تور ویزیت";
		CMVisitTuorCreate.Click += CMVisitTuorCreate_Click;
		//
		// CMAddToVisitTuor
		//
		CMAddToVisitTuor.Name = "CMAddToVisitTuor";
		CMAddToVisitTuor.Size = new System.Drawing.Size(181, 24);
		CMAddToVisitTuor.Text = "افزودن به تور ویزیت";
		CMAddToVisitTuor.Click += CMAddToVisitTuor_Click;
		//
		// ToolStripSeparator4
		//
		ToolStripSeparator4.Name = "ToolStripSeparator4";
		ToolStripSeparator4.Size = new System.Drawing.Size(307, 6);
		//
		// CMSSendMessage
		//
		CMSSendMessage.Font = new System.Drawing.Font("B Yekan", 9.75F);
		CMSSendMessage.Name = "CMSSendMessage";
		CMSSendMessage.Size = new System.Drawing.Size(310, 24);
		CMSSendMessage.Text = "ارسال پیامک";
		CMSSendMessage.Click += CMSSendMessage_Click;
		//
		// ایجادلیستانتخابیجدیدToolStripMenuItem
		//
		ایجادلیستانتخابیجدیدToolStripMenuItem.Font = new System.Drawing.Font("B Yekan", 9.75F);
		ایجادلیستانتخابیجدیدToolStripMenuItem.Name = "ایجادلیستانتخابیجدیدToolStripMenuItem";
		ایجادلیستانتخابیجدیدToolStripMenuItem.Size = new System.Drawing.Size(310, 24);
		ایجادلیستانتخابیجدیدToolStripMenuItem.Text = "ایجاد لیست انتخابی جدید";
		//
		// CMSMasir
		//
		CMSMasir.Font = new System.Drawing.Font("B Yekan", 9.75F);
		CMSMasir.Name = "CMSMasir";
		CMSMasir.Size = new System.Drawing.Size(310, 24);
		CMSMasir.Text = "افزودن به مسیر انتخابی";
		CMSMasir.Click += CMSMasir_Click;
		//
		// CMSGroup
		//
		CMSGroup.Font = new System.Drawing.Font("B Yekan", 9.75F);
		CMSGroup.Name = "CMSGroup";
		CMSGroup.Size = new System.Drawing.Size(310, 24);
		CMSGroup.Text = "افزودن به گروه انتخابی";
		CMSGroup.Click += CMSGroup_Click;
		//
		// CMSBazaryab
		//
		CMSBazaryab.Font = new System.Drawing.Font("B Yekan", 9.75F);
		CMSBazaryab.Name = "CMSBazaryab";
		CMSBazaryab.Size = new System.Drawing.Size(310, 24);
		CMSBazaryab.Text = "افزودن به مشتریان بازاریاب انتخابی";
		CMSBazaryab.Click += CMSBazaryab_Click;
		//
		// toolStripMenuItem8
		//
		toolStripMenuItem8.Name = "toolStripMenuItem8";
		toolStripMenuItem8.Size = new System.Drawing.Size(307, 6);
		//
		// اصلاحاتدستهایToolStripMenuItem
		//
		اصلاحاتدستهایToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { mnuOrderTimeValidation, mnuChequeBargashtiValidation, toolStripMenuItem9, mnuUpdateCustomerRole });
		اصلاحاتدستهایToolStripMenuItem.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0xB2);
		اصلاحاتدستهایToolStripMenuItem.Name = "اصلاحاتدستهایToolStripMenuItem";
		اصلاحاتدستهایToolStripMenuItem.Size = new System.Drawing.Size(310, 24);
		اصلاحاتدستهایToolStripMenuItem.Text = "اصلاحات دسته ای";
		//
		// mnuOrderTimeValidation
		//
		mnuOrderTimeValidation.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0xB2);
		mnuOrderTimeValidation.Name = "mnuOrderTimeValidation";
		mnuOrderTimeValidation.Size = new System.Drawing.Size(301, 24);
		mnuOrderTimeValidation.Text = "اصلاح دسته ای اعتبارسنجی تخطی زمانی فاکتور";
		mnuOrderTimeValidation.Click += mnuOrderTimeValidation_Click;
		//
		// mnuChequeBargashtiValidation
		//
		mnuChequeBargashtiValidation.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0xB2);
		mnuChequeBargashtiValidation.Name = "mnuChequeBargashtiValidation";
		mnuChequeBargashtiValidation.Size = new System.Drawing.Size(301, 24);
		mnuChequeBargashtiValidation.Text = "اصلاح دسته ای اعتبارسنجی چک برگشتی";
		mnuChequeBargashtiValidation.Click += mnuChequeBargashtiValidation_Click;
		//
		// toolStripMenuItem9
		//
		toolStripMenuItem9.Name = "toolStripMenuItem9";
		toolStripMenuItem9.Size = new System.Drawing.Size(298, 6);
		//
		// mnuUpdateCustomerRole
		//
		mnuUpdateCustomerRole.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0xB2);
		mnuUpdateCustomerRole.Name = "mnuUpdateCustomerRole";
		mnuUpdateCustomerRole.Size = new System.Drawing.Size(301, 24);
		mnuUpdateCustomerRole.Text = "اصلاح دسته ای نقش اشخاص";
		mnuUpdateCustomerRole.Click += mnuUpdateCustomerRole_Click;
		//
		// tsmPrintingPostagelabels
		//
		tsmPrintingPostagelabels.Font = new System.Drawing.Font("B Yekan", 9.75F);
		tsmPrintingPostagelabels.Name = "tsmPrintingPostagelabels";
		tsmPrintingPostagelabels.Size = new System.Drawing.Size(310, 24);
		tsmPrintingPostagelabels.Text = "چاپ برچسب پستی";
		tsmPrintingPostagelabels.Click += tsmPrintingPostagelabels_Click;
		//
		// cusCompactBusinessBindingSource
		//
		cusCompactBusinessBindingSource.DataSource = typeof(AccountingUi.EntitiesForDisplay.CustomerCompactForDisplay);
		cusCompactBusinessBindingSource.CurrentChanged += cusCompactBusinessBindingSource_CurrentChanged;
		//
		// ucCustomerDetail1
		//
		ucCustomerDetail1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
		ucCustomerDetail1.BackColor = System.Drawing.Color.Transparent;
		ucCustomerDetail1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0xB2);
		ucCustomerDetail1.Location = new System.Drawing.Point(4, 123);
		ucCustomerDetail1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
		ucCustomerDetail1.Name = "ucCustomerDetail1";
		ucCustomerDetail1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		ucCustomerDetail1.Size = new System.Drawing.Size(165, 378);
		ucCustomerDetail1.TabIndex = 39;
		//
		// UcCustomer_Group_Grid1
		//
		UcCustomer_Group_Grid1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
		UcCustomer_Group_Grid1.ContextGuid = null;
		UcCustomer_Group_Grid1.Location = new System.Drawing.Point(871, 92);
		UcCustomer_Group_Grid1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
		UcCustomer_Group_Grid1.Name = "UcCustomer_Group_Grid1";
		UcCustomer_Group_Grid1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
		UcCustomer_Group_Grid1.Size = new System.Drawing.Size(146, 409);
		UcCustomer_Group_Grid1.TabIndex = 15;
		UcCustomer_Group_Grid1.GroupSelectEvent += UcCustomer_Group_Grid1_GroupSelectEvent_1;
		UcCustomer_Group_Grid1.GotoNextControl += UcCustomer_Group_Grid1_GotoNextControl;
		UcCustomer_Group_Grid1.KeyDown += UcCustomer_Group_Grid1_KeyDown;
		//
		// LBLDesc
		//
		LBLDesc.AutoSize = true;
		LBLDesc.BackColor = System.Drawing.Color.FromArgb(255, 255, 128);
		LBLDesc.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		LBLDesc.ForeColor = System.Drawing.Color.Red;
		LBLDesc.Location = new System.Drawing.Point(339, 198);
		LBLDesc.Name = "LBLDesc";
		LBLDesc.Size = new System.Drawing.Size(66, 22);
		LBLDesc.TabIndex = 40;
		LBLDesc.Text = "LBLDesc";
		LBLDesc.Visible = false;
		//
		// MenuStrip1
		//
		MenuStrip1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		MenuStrip1.AutoSize = false;
		MenuStrip1.BackColor = System.Drawing.Color.White;
		MenuStrip1.Dock = System.Windows.Forms.DockStyle.None;
		MenuStrip1.ImageScalingSize = new System.Drawing.Size(24, 24);
		MenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { دریافتوارسالدادههاToolStripMenuItem });
		MenuStrip1.Location = new System.Drawing.Point(867, -7);
		MenuStrip1.Name = "MenuStrip1";
		MenuStrip1.Size = new System.Drawing.Size(155, 25);
		MenuStrip1.TabIndex = 14;
		MenuStrip1.Text = "MenuStrip1";
		//
		// دریافتوارسالدادههاToolStripMenuItem
		//
		دریافتوارسالدادههاToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] { mnuExportExcel, mnuImportExcel, LBLUpdateCust });
		دریافتوارسالدادههاToolStripMenuItem.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0xB2);
		دریافتوارسالدادههاToolStripMenuItem.Name = "دریافتوارسالدادههاToolStripMenuItem";
		دریافتوارسالدادههاToolStripMenuItem.Size = new System.Drawing.Size(120, 21);
		دریافتوارسالدادههاToolStripMenuItem.Text = "دریافت و ارسال داده ها";
		//
		// mnuExportExcel
		//
		mnuExportExcel.Name = "mnuExportExcel";
		mnuExportExcel.Size = new System.Drawing.Size(230, 22);
		mnuExportExcel.Text = "ارسال خروجی Excel";
		mnuExportExcel.Click += mnuExportExcel_Click;
		//
		// mnuImportExcel
		//
		mnuImportExcel.Name = "mnuImportExcel";
		mnuImportExcel.Size = new System.Drawing.Size(230, 22);
		mnuImportExcel.Text = "دریافت داده ها از فایل Excel";
		mnuImportExcel.Click += mnuImportExcel_Click;
		//
		// LBLUpdateCust
		//
		LBLUpdateCust.Name = "LBLUpdateCust";
		LBLUpdateCust.Size = new System.Drawing.Size(230, 22);
		LBLUpdateCust.Text = "به روز رسانی اشخاص از فایل Excel";
		LBLUpdateCust.Click += LBLUpdateCust_Click;
		//
		// Status_customers
		//
		Status_customers.BackColor = System.Drawing.Color.White;
		Status_customers.Font = new System.Drawing.Font("B Yekan", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0xB2);
		Status_customers.ImageScalingSize = new System.Drawing.Size(24, 24);
		Status_customers.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { status_customer_insert, statuse_customer_edit, statuse_costomer_delete, statuse_customer_close, ToolStripStatusLabel1, ToolStripStatusLabel2, ToolStripStatusLabel3, ToolStripStatusLabel4, toolStripStatusLabel5, toolStripStatusLabel6 });
		Status_customers.Location = new System.Drawing.Point(0, 535);
		Status_customers.Name = "Status_customers";
		Status_customers.Padding = new System.Windows.Forms.Padding(20, 0, 1, 0);
		Status_customers.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		Status_customers.Size = new System.Drawing.Size(1022, 23);
		Status_customers.TabIndex = 24;
		Status_customers.Text = "StatusStrip1";
		//
		// status_customer_insert
		//
		status_customer_insert.Name = "status_customer_insert";
		status_customer_insert.RightToLeftAutoMirrorImage = true;
		status_customer_insert.Size = new System.Drawing.Size(107, 18);
		status_customer_insert.Text = "[اضافه : Insert        ]";
		status_customer_insert.Click += status_customer_insert_Click;
		//
		// statuse_customer_edit
		//
		statuse_customer_edit.Name = "statuse_customer_edit";
		statuse_customer_edit.Size = new System.Drawing.Size(99, 18);
		statuse_customer_edit.Text = "[ویرایش :F7         ]";
		statuse_customer_edit.Click += statuse_customer_edit_Click;
		//
		// statuse_costomer_delete
		//
		statuse_costomer_delete.Name = "statuse_costomer_delete";
		statuse_costomer_delete.Size = new System.Drawing.Size(109, 18);
		statuse_costomer_delete.Text = "[حذف :Delete         ]";
		statuse_costomer_delete.Click += statuse_costomer_delete_Click;
		//
		// statuse_customer_close
		//
		statuse_customer_close.Name = "statuse_customer_close";
		statuse_customer_close.Size = new System.Drawing.Size(61, 18);
		statuse_customer_close.Text = " خروج:Esc]";
		statuse_customer_close.Click += statuse_customer_close_Click;
		//
		// ToolStripStatusLabel1
		//
		ToolStripStatusLabel1.Name = "ToolStripStatusLabel1";
		ToolStripStatusLabel1.Size = new System.Drawing.Size(63, 18);
		ToolStripStatusLabel1.Text = "[خرید : F1]";
		//
		// ToolStripStatusLabel2
		//
		ToolStripStatusLabel2.Name = "ToolStripStatusLabel2";
		ToolStripStatusLabel2.Size = new System.Drawing.Size(69, 18);
		ToolStripStatusLabel2.Text = "[فروش : F2]";
		//
		// ToolStripStatusLabel3
		//
		ToolStripStatusLabel3.Name = "ToolStripStatusLabel3";
		ToolStripStatusLabel3.Size = new System.Drawing.Size(74, 18);
		ToolStripStatusLabel3.Text = "[دریافت : F3]";
		//
		// ToolStripStatusLabel4
		//
		ToolStripStatusLabel4.Name = "ToolStripStatusLabel4";
		ToolStripStatusLabel4.Size = new System.Drawing.Size(75, 18);
		ToolStripStatusLabel4.Text = "[پرداخت : F4]";
		//
		// toolStripStatusLabel5
		//
		toolStripStatusLabel5.Name = "toolStripStatusLabel5";
		toolStripStatusLabel5.Size = new System.Drawing.Size(133, 18);
		toolStripStatusLabel5.Text = "[جستجوی پشرفته : Ctrl+F]";
		//
		// toolStripStatusLabel6
		//
		toolStripStatusLabel6.Name = "toolStripStatusLabel6";
		toolStripStatusLabel6.Size = new System.Drawing.Size(147, 18);
		toolStripStatusLabel6.Text = "[بروزرسانی اطلاعات:  Ctrl+F5]";
		//
		// CMSSettings
		//
		CMSSettings.ImageScalingSize = new System.Drawing.Size(24, 24);
		CMSSettings.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { TSSaveSettings });
		CMSSettings.Name = "ContextMenuStrip1";
		CMSSettings.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
		CMSSettings.Size = new System.Drawing.Size(237, 26);
		//
		// TSSaveSettings
		//
		TSSaveSettings.Name = "TSSaveSettings";
		TSSaveSettings.Size = new System.Drawing.Size(236, 22);
		TSSaveSettings.Text = "ذخیره تنظیمات بعنوان پیش فرض";
		//
		// FrmCustomerMainNew
		//
		AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
		AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		ClientSize = new System.Drawing.Size(1022, 558);
		Controls.Add(Status_customers);
		Controls.Add(PanelEx1);
		Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
		Name = "FrmCustomerMainNew";
		StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		Text = "[لیست اشخاص]";
		FormClosing += FrmCustomerMainNew_FormClosing;
		KeyDown += FrmCustomerMainNew_KeyDown;
		PanelEx1.ResumeLayout(false);
		PanelEx1.PerformLayout();
		panel1.ResumeLayout(false);
		panel1.PerformLayout();
		((System.ComponentModel.ISupportInitialize)DGrid).EndInit();
		ContextMenuStrip1.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)cusCompactBusinessBindingSource).EndInit();
		MenuStrip1.ResumeLayout(false);
		MenuStrip1.PerformLayout();
		Status_customers.ResumeLayout(false);
		Status_customers.PerformLayout();
		CMSSettings.ResumeLayout(false);
		ResumeLayout(false);
		PerformLayout();
	}
}
