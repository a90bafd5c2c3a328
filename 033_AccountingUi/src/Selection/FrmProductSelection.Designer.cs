namespace AccountingUi.Selection;

partial class FrmProductSelection
{
    private System.ComponentModel.IContainer components;

    protected override void Dispose(bool disposing)
    {
        components?.Dispose();
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmProductSelection));
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
        System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
        this.ProductsgroupBindingSource = new System.Windows.Forms.BindingSource(this.components);
        this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.انتخابToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
        this.CMSRAll = new System.Windows.Forms.ToolStripMenuItem();
        this.CMSRNone = new System.Windows.Forms.ToolStripMenuItem();
        this.CMSRInverse = new System.Windows.Forms.ToolStripMenuItem();
        this.VProductsBindingSource = new System.Windows.Forms.BindingSource(this.components);
        this.pRDDetBindingSource = new System.Windows.Forms.BindingSource(this.components);
        this.panelEx3 = new DevComponents.DotNetBar.PanelEx();
        this.button3 = new System.Windows.Forms.Button();
        this.btnDeSelect = new System.Windows.Forms.Button();
        this.BtnSelectAll = new System.Windows.Forms.Button();
        this.BTNSelect = new System.Windows.Forms.Button();
        this.BTNDelete = new System.Windows.Forms.Button();
        this.panelEx2 = new DevComponents.DotNetBar.PanelEx();
        this.LBLSelected_L = new System.Windows.Forms.Label();
        this.label8 = new System.Windows.Forms.Label();
        this.LBLKol_L = new System.Windows.Forms.Label();
        this.label9 = new System.Windows.Forms.Label();
        this.BTNPrint = new System.Windows.Forms.Button();
        this.BTNSave = new System.Windows.Forms.Button();
        this.BTNCancel = new System.Windows.Forms.Button();
        this.label10 = new System.Windows.Forms.Label();
        this.TXTSearch_L = new System.Windows.Forms.TextBox();
        this.DGridSelect = new System.Windows.Forms.DataGridView();
        this.DGL_Checked = new System.Windows.Forms.DataGridViewCheckBoxColumn();
        this.DGL_Guid = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.DGL_Code = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.DGL_PrdName = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.DGL_MasterGuid = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
        this.LBLKol_R = new System.Windows.Forms.Label();
        this.label2 = new System.Windows.Forms.Label();
        this.LBLSelected_R = new System.Windows.Forms.Label();
        this.label3 = new System.Windows.Forms.Label();
        this.LBLBuy = new System.Windows.Forms.LinkLabel();
        this.label5 = new System.Windows.Forms.Label();
        this.LBLSell = new System.Windows.Forms.LinkLabel();
        this.TXTSearch_R = new System.Windows.Forms.TextBox();
        this.DGrid = new System.Windows.Forms.DataGridView();
        this.DGR_Checked = new System.Windows.Forms.DataGridViewCheckBoxColumn();
        this.codeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.DgR_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.DGR_GUID = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.DgR_Amount = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.DGR_Sell1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.DgR_sell2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.DG_GuidGROUP = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.specialDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
        this.statusDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
        this.amountDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.DGGroup = new System.Windows.Forms.DataGridView();
        this.DGGroup_Guid = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.DGGroup_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
        this.panelEx4 = new DevComponents.DotNetBar.PanelEx();
        this.TxtNameGroup = new System.Windows.Forms.TextBox();
        this.label1 = new System.Windows.Forms.Label();
        ((System.ComponentModel.ISupportInitialize)(this.ProductsgroupBindingSource)).BeginInit();
        this.contextMenuStrip1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.VProductsBindingSource)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.pRDDetBindingSource)).BeginInit();
        this.panelEx3.SuspendLayout();
        this.panelEx2.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.DGridSelect)).BeginInit();
        this.panelEx1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.DGGroup)).BeginInit();
        this.panelEx4.SuspendLayout();
        this.SuspendLayout();
        // 
        // ProductsgroupBindingSource
        // 
        this.ProductsgroupBindingSource.DataSource = typeof(EntityCache.Business.PrdGroupBusiness);
        // 
        // contextMenuStrip1
        // 
        this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.انتخابToolStripMenuItem});
        this.contextMenuStrip1.Name = "contextMenuStrip1";
        this.contextMenuStrip1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.contextMenuStrip1.Size = new System.Drawing.Size(107, 26);
        // 
        // انتخابToolStripMenuItem
        // 
        this.انتخابToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.CMSRAll,
        this.CMSRNone,
        this.CMSRInverse});
        this.انتخابToolStripMenuItem.Name = "انتخابToolStripMenuItem";
        this.انتخابToolStripMenuItem.Size = new System.Drawing.Size(106, 22);
        this.انتخابToolStripMenuItem.Text = "انتخاب";
        // 
        // CMSRAll
        // 
        this.CMSRAll.Name = "CMSRAll";
        this.CMSRAll.Size = new System.Drawing.Size(190, 22);
        this.CMSRAll.Text = "انتخاب همه";
        this.CMSRAll.Click += new System.EventHandler(this.CMSRAll_Click);
        // 
        // CMSRNone
        // 
        this.CMSRNone.Name = "CMSRNone";
        this.CMSRNone.Size = new System.Drawing.Size(190, 22);
        this.CMSRNone.Text = "انتخاب هیچکدام";
        this.CMSRNone.Click += new System.EventHandler(this.CMSRNone_Click);
        // 
        // CMSRInverse
        // 
        this.CMSRInverse.Name = "CMSRInverse";
        this.CMSRInverse.Size = new System.Drawing.Size(190, 22);
        this.CMSRInverse.Text = "معکوس کردن انتخاب ها";
        this.CMSRInverse.Click += new System.EventHandler(this.CMSRInverse_Click);
        // 
        // VProductsBindingSource
        // 
        this.VProductsBindingSource.DataSource = typeof(EntityCache.Business.ProductCompactBusiness);
        // 
        // pRDDetBindingSource
        // 
        this.pRDDetBindingSource.DataSource = typeof(EntityCache.Business.Accounting.PrdSelectedDetListBusiness);
        // 
        // panelEx3
        // 
        this.panelEx3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.panelEx3.CanvasColor = System.Drawing.SystemColors.Control;
        this.panelEx3.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        this.panelEx3.Controls.Add(this.button3);
        this.panelEx3.Controls.Add(this.btnDeSelect);
        this.panelEx3.Controls.Add(this.BtnSelectAll);
        this.panelEx3.Controls.Add(this.BTNSelect);
        this.panelEx3.Controls.Add(this.BTNDelete);
        this.panelEx3.DisabledBackColor = System.Drawing.Color.Empty;
        this.panelEx3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.panelEx3.Location = new System.Drawing.Point(512, 44);
        this.panelEx3.Name = "panelEx3";
        this.panelEx3.Size = new System.Drawing.Size(71, 527);
        this.panelEx3.Style.Alignment = System.Drawing.StringAlignment.Center;
        this.panelEx3.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
        this.panelEx3.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
        this.panelEx3.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
        this.panelEx3.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
        this.panelEx3.Style.BorderWidth = 5;
        this.panelEx3.Style.CornerDiameter = 10;
        this.panelEx3.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
        this.panelEx3.Style.GradientAngle = 90;
        this.panelEx3.TabIndex = 51;
        // 
        // button3
        // 
        this.button3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
        this.button3.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
        this.button3.Font = new System.Drawing.Font("Tahoma", 8.25F);
        this.button3.ForeColor = System.Drawing.Color.Blue;
        this.button3.Image = global::AccountingUi.Properties.Resources.Disable;
        this.button3.Location = new System.Drawing.Point(13, 412);
        this.button3.Name = "button3";
        this.button3.Size = new System.Drawing.Size(45, 83);
        this.button3.TabIndex = 16;
        this.button3.UseVisualStyleBackColor = true;
        this.button3.Click += new System.EventHandler(this.button3_Click);
        // 
        // btnDeSelect
        // 
        this.btnDeSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
        this.btnDeSelect.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
        this.btnDeSelect.Font = new System.Drawing.Font("Tahoma", 8.25F);
        this.btnDeSelect.ForeColor = System.Drawing.Color.Blue;
        this.btnDeSelect.Image = global::AccountingUi.Properties.Resources.ServerStatus_DeliveryFailed;
        this.btnDeSelect.Location = new System.Drawing.Point(13, 313);
        this.btnDeSelect.Name = "btnDeSelect";
        this.btnDeSelect.Size = new System.Drawing.Size(45, 83);
        this.btnDeSelect.TabIndex = 15;
        this.btnDeSelect.UseVisualStyleBackColor = true;
        this.btnDeSelect.Click += new System.EventHandler(this.btnDeSelect_Click);
        // 
        // BtnSelectAll
        // 
        this.BtnSelectAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
        this.BtnSelectAll.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
        this.BtnSelectAll.Font = new System.Drawing.Font("Tahoma", 8.25F);
        this.BtnSelectAll.ForeColor = System.Drawing.Color.Blue;
        this.BtnSelectAll.Image = global::AccountingUi.Properties.Resources.ServerStatus_Delivered;
        this.BtnSelectAll.Location = new System.Drawing.Point(13, 214);
        this.BtnSelectAll.Name = "BtnSelectAll";
        this.BtnSelectAll.Size = new System.Drawing.Size(45, 83);
        this.BtnSelectAll.TabIndex = 14;
        this.BtnSelectAll.UseVisualStyleBackColor = true;
        this.BtnSelectAll.Click += new System.EventHandler(this.BtnSelectAll_Click);
        // 
        // BTNSelect
        // 
        this.BTNSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
        this.BTNSelect.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
        this.BTNSelect.Font = new System.Drawing.Font("Tahoma", 8.25F);
        this.BTNSelect.ForeColor = System.Drawing.Color.Blue;
        this.BTNSelect.Image = global::AccountingUi.Properties.Resources.Actions_arrow_left_double_icon;
        this.BTNSelect.Location = new System.Drawing.Point(13, 115);
        this.BTNSelect.Name = "BTNSelect";
        this.BTNSelect.Size = new System.Drawing.Size(45, 83);
        this.BTNSelect.TabIndex = 13;
        this.BTNSelect.UseVisualStyleBackColor = true;
        this.BTNSelect.Click += new System.EventHandler(this.BTNSelect_Click);
        // 
        // BTNDelete
        // 
        this.BTNDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
        this.BTNDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.BTNDelete.Font = new System.Drawing.Font("Tahoma", 8.25F);
        this.BTNDelete.ForeColor = System.Drawing.Color.Blue;
        this.BTNDelete.Image = global::AccountingUi.Properties.Resources.Actions_arrow_rigth_double_icon;
        this.BTNDelete.Location = new System.Drawing.Point(13, 16);
        this.BTNDelete.Name = "BTNDelete";
        this.BTNDelete.Size = new System.Drawing.Size(45, 83);
        this.BTNDelete.TabIndex = 12;
        this.BTNDelete.UseVisualStyleBackColor = true;
        this.BTNDelete.Click += new System.EventHandler(this.BTNDelete_Click);
        // 
        // panelEx2
        // 
        this.panelEx2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left)));
        this.panelEx2.CanvasColor = System.Drawing.SystemColors.Control;
        this.panelEx2.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        this.panelEx2.Controls.Add(this.LBLSelected_L);
        this.panelEx2.Controls.Add(this.label8);
        this.panelEx2.Controls.Add(this.LBLKol_L);
        this.panelEx2.Controls.Add(this.label9);
        this.panelEx2.Controls.Add(this.BTNPrint);
        this.panelEx2.Controls.Add(this.BTNSave);
        this.panelEx2.Controls.Add(this.BTNCancel);
        this.panelEx2.Controls.Add(this.label10);
        this.panelEx2.Controls.Add(this.TXTSearch_L);
        this.panelEx2.Controls.Add(this.DGridSelect);
        this.panelEx2.DisabledBackColor = System.Drawing.Color.Empty;
        this.panelEx2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.panelEx2.Location = new System.Drawing.Point(0, 44);
        this.panelEx2.Name = "panelEx2";
        this.panelEx2.Size = new System.Drawing.Size(506, 527);
        this.panelEx2.Style.Alignment = System.Drawing.StringAlignment.Center;
        this.panelEx2.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
        this.panelEx2.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
        this.panelEx2.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
        this.panelEx2.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
        this.panelEx2.Style.BorderWidth = 5;
        this.panelEx2.Style.CornerDiameter = 10;
        this.panelEx2.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
        this.panelEx2.Style.GradientAngle = 90;
        this.panelEx2.TabIndex = 47;
        // 
        // LBLSelected_L
        // 
        this.LBLSelected_L.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.LBLSelected_L.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.LBLSelected_L.ForeColor = System.Drawing.Color.Blue;
        this.LBLSelected_L.Location = new System.Drawing.Point(26, 454);
        this.LBLSelected_L.Name = "LBLSelected_L";
        this.LBLSelected_L.Size = new System.Drawing.Size(56, 18);
        this.LBLSelected_L.TabIndex = 28;
        this.LBLSelected_L.Text = "0 عدد";
        this.LBLSelected_L.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // label8
        // 
        this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.label8.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.label8.Location = new System.Drawing.Point(88, 454);
        this.label8.Name = "label8";
        this.label8.Size = new System.Drawing.Size(150, 18);
        this.label8.TabIndex = 25;
        this.label8.Text = "تعداد کالاهای انتخاب شده :";
        this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // LBLKol_L
        // 
        this.LBLKol_L.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.LBLKol_L.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.LBLKol_L.ForeColor = System.Drawing.Color.Blue;
        this.LBLKol_L.Location = new System.Drawing.Point(308, 454);
        this.LBLKol_L.Name = "LBLKol_L";
        this.LBLKol_L.Size = new System.Drawing.Size(42, 18);
        this.LBLKol_L.TabIndex = 27;
        this.LBLKol_L.Text = "0 عدد";
        this.LBLKol_L.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // label9
        // 
        this.label9.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.label9.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.label9.Location = new System.Drawing.Point(347, 454);
        this.label9.Name = "label9";
        this.label9.Size = new System.Drawing.Size(140, 18);
        this.label9.TabIndex = 26;
        this.label9.Text = "تعداد کل کالاها ی گروه : ";
        this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // BTNPrint
        // 
        this.BTNPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.BTNPrint.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.BTNPrint.Font = new System.Drawing.Font("Tahoma", 8.25F);
        this.BTNPrint.ForeColor = System.Drawing.Color.Blue;
        this.BTNPrint.Image = global::AccountingUi.Properties.Resources.printer_blue;
        this.BTNPrint.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.BTNPrint.Location = new System.Drawing.Point(278, 481);
        this.BTNPrint.Name = "BTNPrint";
        this.BTNPrint.Size = new System.Drawing.Size(114, 36);
        this.BTNPrint.TabIndex = 18;
        this.BTNPrint.Text = "چاپ";
        this.BTNPrint.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.BTNPrint.UseVisualStyleBackColor = true;
        this.BTNPrint.Click += new System.EventHandler(this.BTNPrint_Click);
        // 
        // BTNSave
        // 
        this.BTNSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.BTNSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.BTNSave.Image = ((System.Drawing.Image)(resources.GetObject("BTNSave.Image")));
        this.BTNSave.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.BTNSave.Location = new System.Drawing.Point(147, 481);
        this.BTNSave.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        this.BTNSave.Name = "BTNSave";
        this.BTNSave.Size = new System.Drawing.Size(114, 36);
        this.BTNSave.TabIndex = 15;
        this.BTNSave.TabStop = false;
        this.BTNSave.Text = "ثبت  (F5)";
        this.BTNSave.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.BTNSave.UseVisualStyleBackColor = true;
        this.BTNSave.Click += new System.EventHandler(this.BTNSave_Click);
        // 
        // BTNCancel
        // 
        this.BTNCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.BTNCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.BTNCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
        this.BTNCancel.Image = ((System.Drawing.Image)(resources.GetObject("BTNCancel.Image")));
        this.BTNCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
        this.BTNCancel.Location = new System.Drawing.Point(17, 481);
        this.BTNCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        this.BTNCancel.Name = "BTNCancel";
        this.BTNCancel.Size = new System.Drawing.Size(114, 36);
        this.BTNCancel.TabIndex = 16;
        this.BTNCancel.TabStop = false;
        this.BTNCancel.Text = "انصراف (ESC)";
        this.BTNCancel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.BTNCancel.UseVisualStyleBackColor = true;
        // 
        // label10
        // 
        this.label10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.label10.AutoSize = true;
        this.label10.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.label10.Location = new System.Drawing.Point(418, 19);
        this.label10.Name = "label10";
        this.label10.Size = new System.Drawing.Size(78, 13);
        this.label10.TabIndex = 8;
        this.label10.Text = "جستجو  (F7):";
        // 
        // TXTSearch_L
        // 
        this.TXTSearch_L.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.TXTSearch_L.Location = new System.Drawing.Point(11, 16);
        this.TXTSearch_L.Name = "TXTSearch_L";
        this.TXTSearch_L.Size = new System.Drawing.Size(401, 21);
        this.TXTSearch_L.TabIndex = 7;
        this.TXTSearch_L.TextChanged += new System.EventHandler(this.TXTSearch_L_TextChanged);
        this.TXTSearch_L.Enter += new System.EventHandler(this.TXTSearch_L_Enter);
        this.TXTSearch_L.Leave += new System.EventHandler(this.TXTSearch_L_Leave);
        // 
        // DGridSelect
        // 
        this.DGridSelect.AllowUserToAddRows = false;
        this.DGridSelect.AllowUserToDeleteRows = false;
        this.DGridSelect.AllowUserToResizeRows = false;
        dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
        this.DGridSelect.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
        this.DGridSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.DGridSelect.AutoGenerateColumns = false;
        this.DGridSelect.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.DGridSelect.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
        this.DGL_Checked,
        this.DGL_Guid,
        this.DGL_Code,
        this.DGL_PrdName,
        this.DGL_MasterGuid});
        this.DGridSelect.DataSource = this.pRDDetBindingSource;
        this.DGridSelect.Location = new System.Drawing.Point(11, 44);
        this.DGridSelect.Margin = new System.Windows.Forms.Padding(4);
        this.DGridSelect.MultiSelect = false;
        this.DGridSelect.Name = "DGridSelect";
        this.DGridSelect.ReadOnly = true;
        this.DGridSelect.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.DGridSelect.RowHeadersVisible = false;
        this.DGridSelect.RowTemplate.Height = 29;
        this.DGridSelect.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        this.DGridSelect.Size = new System.Drawing.Size(482, 402);
        this.DGridSelect.TabIndex = 6;
        this.DGridSelect.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.DGridSelect_CellBeginEdit);
        this.DGridSelect.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGridSelect_CellClick);
        this.DGridSelect.RowStateChanged += new System.Windows.Forms.DataGridViewRowStateChangedEventHandler(this.DGridSelect_RowStateChanged);
        // 
        // DGL_Checked
        // 
        this.DGL_Checked.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
        this.DGL_Checked.DataPropertyName = "IsChecked";
        this.DGL_Checked.HeaderText = "";
        this.DGL_Checked.Name = "DGL_Checked";
        this.DGL_Checked.ReadOnly = true;
        this.DGL_Checked.Width = 20;
        // 
        // DGL_Guid
        // 
        this.DGL_Guid.DataPropertyName = "PRDGuid";
        this.DGL_Guid.HeaderText = "Guid";
        this.DGL_Guid.Name = "DGL_Guid";
        this.DGL_Guid.ReadOnly = true;
        this.DGL_Guid.Visible = false;
        // 
        // DGL_Code
        // 
        this.DGL_Code.DataPropertyName = "PRDCode";
        dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.DGL_Code.DefaultCellStyle = dataGridViewCellStyle2;
        this.DGL_Code.HeaderText = "کد کالا";
        this.DGL_Code.Name = "DGL_Code";
        this.DGL_Code.ReadOnly = true;
        // 
        // DGL_PrdName
        // 
        this.DGL_PrdName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
        this.DGL_PrdName.DataPropertyName = "PrdName";
        this.DGL_PrdName.HeaderText = "نام کالا";
        this.DGL_PrdName.Name = "DGL_PrdName";
        this.DGL_PrdName.ReadOnly = true;
        // 
        // DGL_MasterGuid
        // 
        this.DGL_MasterGuid.DataPropertyName = "MasterGuid";
        this.DGL_MasterGuid.HeaderText = "MasterGuid";
        this.DGL_MasterGuid.Name = "DGL_MasterGuid";
        this.DGL_MasterGuid.ReadOnly = true;
        this.DGL_MasterGuid.Visible = false;
        // 
        // panelEx1
        // 
        this.panelEx1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
        this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        this.panelEx1.Controls.Add(this.LBLKol_R);
        this.panelEx1.Controls.Add(this.label2);
        this.panelEx1.Controls.Add(this.LBLSelected_R);
        this.panelEx1.Controls.Add(this.label3);
        this.panelEx1.Controls.Add(this.LBLBuy);
        this.panelEx1.Controls.Add(this.label5);
        this.panelEx1.Controls.Add(this.LBLSell);
        this.panelEx1.Controls.Add(this.TXTSearch_R);
        this.panelEx1.Controls.Add(this.DGrid);
        this.panelEx1.Controls.Add(this.DGGroup);
        this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
        this.panelEx1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.panelEx1.Location = new System.Drawing.Point(589, 44);
        this.panelEx1.Name = "panelEx1";
        this.panelEx1.Size = new System.Drawing.Size(693, 527);
        this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
        this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
        this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
        this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
        this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
        this.panelEx1.Style.BorderWidth = 5;
        this.panelEx1.Style.CornerDiameter = 10;
        this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
        this.panelEx1.Style.GradientAngle = 90;
        this.panelEx1.TabIndex = 43;
        // 
        // LBLKol_R
        // 
        this.LBLKol_R.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.LBLKol_R.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.LBLKol_R.ForeColor = System.Drawing.Color.Blue;
        this.LBLKol_R.Location = new System.Drawing.Point(292, 481);
        this.LBLKol_R.Name = "LBLKol_R";
        this.LBLKol_R.Size = new System.Drawing.Size(42, 18);
        this.LBLKol_R.TabIndex = 29;
        this.LBLKol_R.Text = "0 عدد";
        this.LBLKol_R.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // label2
        // 
        this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.label2.Location = new System.Drawing.Point(337, 481);
        this.label2.Name = "label2";
        this.label2.Size = new System.Drawing.Size(141, 18);
        this.label2.TabIndex = 28;
        this.label2.Text = "تعداد کل کالاهای گروه  :";
        this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // LBLSelected_R
        // 
        this.LBLSelected_R.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.LBLSelected_R.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.LBLSelected_R.ForeColor = System.Drawing.Color.Blue;
        this.LBLSelected_R.Location = new System.Drawing.Point(62, 481);
        this.LBLSelected_R.Name = "LBLSelected_R";
        this.LBLSelected_R.Size = new System.Drawing.Size(53, 18);
        this.LBLSelected_R.TabIndex = 24;
        this.LBLSelected_R.Text = "label5";
        this.LBLSelected_R.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // label3
        // 
        this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.label3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.label3.Location = new System.Drawing.Point(118, 481);
        this.label3.Name = "label3";
        this.label3.Size = new System.Drawing.Size(160, 18);
        this.label3.TabIndex = 21;
        this.label3.Text = "تعداد کالا های انتخاب شده :";
        this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // LBLBuy
        // 
        this.LBLBuy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.LBLBuy.AutoSize = true;
        this.LBLBuy.Location = new System.Drawing.Point(523, 484);
        this.LBLBuy.Name = "LBLBuy";
        this.LBLBuy.Size = new System.Drawing.Size(158, 13);
        this.LBLBuy.TabIndex = 25;
        this.LBLBuy.TabStop = true;
        this.LBLBuy.Text = "مشاهده کاردکس خرید (F10)";
        this.LBLBuy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LBLBuy_LinkClicked);
        // 
        // label5
        // 
        this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.label5.AutoSize = true;
        this.label5.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
        this.label5.Location = new System.Drawing.Point(604, 16);
        this.label5.Name = "label5";
        this.label5.Size = new System.Drawing.Size(78, 13);
        this.label5.TabIndex = 4;
        this.label5.Text = "جستجو  (F8):";
        // 
        // LBLSell
        // 
        this.LBLSell.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.LBLSell.AutoSize = true;
        this.LBLSell.Location = new System.Drawing.Point(514, 459);
        this.LBLSell.Name = "LBLSell";
        this.LBLSell.Size = new System.Drawing.Size(167, 13);
        this.LBLSell.TabIndex = 18;
        this.LBLSell.TabStop = true;
        this.LBLSell.Text = "مشاهده کاردکس فروش (F11)";
        this.LBLSell.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LBLSell_LinkClicked);
        // 
        // TXTSearch_R
        // 
        this.TXTSearch_R.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.TXTSearch_R.Location = new System.Drawing.Point(19, 11);
        this.TXTSearch_R.Name = "TXTSearch_R";
        this.TXTSearch_R.Size = new System.Drawing.Size(563, 21);
        this.TXTSearch_R.TabIndex = 5;
        this.TXTSearch_R.TextChanged += new System.EventHandler(this.TXTSearch_R_TextChanged);
        this.TXTSearch_R.Enter += new System.EventHandler(this.TXTSearch_R_Enter);
        this.TXTSearch_R.Leave += new System.EventHandler(this.TXTSearch_R_Leave);
        // 
        // DGrid
        // 
        this.DGrid.AllowUserToAddRows = false;
        this.DGrid.AllowUserToDeleteRows = false;
        this.DGrid.AllowUserToResizeRows = false;
        dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
        this.DGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle3;
        this.DGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.DGrid.AutoGenerateColumns = false;
        this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
        this.DGR_Checked,
        this.codeDataGridViewTextBoxColumn,
        this.DgR_Name,
        this.DGR_GUID,
        this.DgR_Amount,
        this.DGR_Sell1,
        this.DgR_sell2,
        this.DG_GuidGROUP,
        this.specialDataGridViewCheckBoxColumn,
        this.statusDataGridViewCheckBoxColumn,
        this.amountDataGridViewTextBoxColumn});
        this.DGrid.ContextMenuStrip = this.contextMenuStrip1;
        this.DGrid.DataSource = this.VProductsBindingSource;
        this.DGrid.Location = new System.Drawing.Point(19, 44);
        this.DGrid.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        this.DGrid.Name = "DGrid";
        this.DGrid.ReadOnly = true;
        this.DGrid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.DGrid.RowHeadersVisible = false;
        this.DGrid.RowTemplate.Height = 30;
        this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        this.DGrid.Size = new System.Drawing.Size(472, 402);
        this.DGrid.StandardTab = true;
        this.DGrid.TabIndex = 2;
        this.DGrid.CellBeginEdit += new System.Windows.Forms.DataGridViewCellCancelEventHandler(this.DGrid_CellBeginEdit);
        this.DGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGrid_CellClick);
        this.DGrid.RowStateChanged += new System.Windows.Forms.DataGridViewRowStateChangedEventHandler(this.DGrid_RowStateChanged);
        this.DGrid.Enter += new System.EventHandler(this.DGrid_Enter);
        this.DGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DGrid_KeyDown);
        // 
        // DGR_Checked
        // 
        this.DGR_Checked.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
        this.DGR_Checked.DataPropertyName = "IsChecked";
        this.DGR_Checked.HeaderText = "";
        this.DGR_Checked.Name = "DGR_Checked";
        this.DGR_Checked.ReadOnly = true;
        this.DGR_Checked.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
        this.DGR_Checked.Width = 20;
        // 
        // codeDataGridViewTextBoxColumn
        // 
        this.codeDataGridViewTextBoxColumn.DataPropertyName = "Code";
        this.codeDataGridViewTextBoxColumn.HeaderText = "کد";
        this.codeDataGridViewTextBoxColumn.Name = "codeDataGridViewTextBoxColumn";
        this.codeDataGridViewTextBoxColumn.ReadOnly = true;
        // 
        // DgR_Name
        // 
        this.DgR_Name.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
        this.DgR_Name.DataPropertyName = "Name";
        this.DgR_Name.HeaderText = "نام";
        this.DgR_Name.Name = "DgR_Name";
        this.DgR_Name.ReadOnly = true;
        // 
        // DGR_GUID
        // 
        this.DGR_GUID.DataPropertyName = "Guid";
        this.DGR_GUID.HeaderText = "GUID";
        this.DGR_GUID.Name = "DGR_GUID";
        this.DGR_GUID.ReadOnly = true;
        this.DGR_GUID.Visible = false;
        // 
        // DgR_Amount
        // 
        this.DgR_Amount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        this.DgR_Amount.DataPropertyName = "Amount";
        dataGridViewCellStyle4.NullValue = null;
        this.DgR_Amount.DefaultCellStyle = dataGridViewCellStyle4;
        this.DgR_Amount.HeaderText = "موجودی";
        this.DgR_Amount.MinimumWidth = 90;
        this.DgR_Amount.Name = "DgR_Amount";
        this.DgR_Amount.ReadOnly = true;
        this.DgR_Amount.Width = 90;
        // 
        // DGR_Sell1
        // 
        this.DGR_Sell1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        this.DGR_Sell1.DataPropertyName = "sell1";
        dataGridViewCellStyle5.Format = "N0";
        this.DGR_Sell1.DefaultCellStyle = dataGridViewCellStyle5;
        this.DGR_Sell1.HeaderText = "جزئی";
        this.DGR_Sell1.Name = "DGR_Sell1";
        this.DGR_Sell1.ReadOnly = true;
        this.DGR_Sell1.Visible = false;
        // 
        // DgR_sell2
        // 
        this.DgR_sell2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        this.DgR_sell2.DataPropertyName = "sell2";
        dataGridViewCellStyle6.Format = "N0";
        this.DgR_sell2.DefaultCellStyle = dataGridViewCellStyle6;
        this.DgR_sell2.HeaderText = "کلی";
        this.DgR_sell2.Name = "DgR_sell2";
        this.DgR_sell2.ReadOnly = true;
        this.DgR_sell2.Visible = false;
        // 
        // DG_GuidGROUP
        // 
        this.DG_GuidGROUP.DataPropertyName = "GuidGroup";
        this.DG_GuidGROUP.HeaderText = "ID_GROUP";
        this.DG_GuidGROUP.Name = "DG_GuidGROUP";
        this.DG_GuidGROUP.ReadOnly = true;
        this.DG_GuidGROUP.Visible = false;
        // 
        // specialDataGridViewCheckBoxColumn
        // 
        this.specialDataGridViewCheckBoxColumn.DataPropertyName = "Special";
        this.specialDataGridViewCheckBoxColumn.HeaderText = "Special";
        this.specialDataGridViewCheckBoxColumn.Name = "specialDataGridViewCheckBoxColumn";
        this.specialDataGridViewCheckBoxColumn.ReadOnly = true;
        this.specialDataGridViewCheckBoxColumn.Visible = false;
        // 
        // statusDataGridViewCheckBoxColumn
        // 
        this.statusDataGridViewCheckBoxColumn.DataPropertyName = "Status";
        this.statusDataGridViewCheckBoxColumn.HeaderText = "Status";
        this.statusDataGridViewCheckBoxColumn.Name = "statusDataGridViewCheckBoxColumn";
        this.statusDataGridViewCheckBoxColumn.ReadOnly = true;
        this.statusDataGridViewCheckBoxColumn.Visible = false;
        // 
        // amountDataGridViewTextBoxColumn
        // 
        this.amountDataGridViewTextBoxColumn.DataPropertyName = "Amount";
        this.amountDataGridViewTextBoxColumn.HeaderText = "Amount";
        this.amountDataGridViewTextBoxColumn.Name = "amountDataGridViewTextBoxColumn";
        this.amountDataGridViewTextBoxColumn.ReadOnly = true;
        this.amountDataGridViewTextBoxColumn.Visible = false;
        // 
        // DGGroup
        // 
        this.DGGroup.AllowUserToAddRows = false;
        this.DGGroup.AllowUserToDeleteRows = false;
        this.DGGroup.AllowUserToResizeRows = false;
        dataGridViewCellStyle7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
        this.DGGroup.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle7;
        this.DGGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.DGGroup.AutoGenerateColumns = false;
        this.DGGroup.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.DGGroup.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
        this.DGGroup_Guid,
        this.DGGroup_Name});
        this.DGGroup.DataSource = this.ProductsgroupBindingSource;
        this.DGGroup.Location = new System.Drawing.Point(497, 44);
        this.DGGroup.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
        this.DGGroup.Name = "DGGroup";
        this.DGGroup.ReadOnly = true;
        this.DGGroup.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.DGGroup.RowHeadersVisible = false;
        this.DGGroup.RowTemplate.Height = 30;
        this.DGGroup.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        this.DGGroup.Size = new System.Drawing.Size(181, 402);
        this.DGGroup.StandardTab = true;
        this.DGGroup.TabIndex = 3;
        this.DGGroup.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGGroup_CellEnter);
        this.DGGroup.Enter += new System.EventHandler(this.DGGroup_Enter);
        this.DGGroup.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DGGroup_KeyDown);
        this.DGGroup.Leave += new System.EventHandler(this.DGGroup_Leave);
        // 
        // DGGroup_Guid
        // 
        this.DGGroup_Guid.DataPropertyName = "Guid";
        this.DGGroup_Guid.HeaderText = "Guid";
        this.DGGroup_Guid.Name = "DGGroup_Guid";
        this.DGGroup_Guid.ReadOnly = true;
        this.DGGroup_Guid.Visible = false;
        // 
        // DGGroup_Name
        // 
        this.DGGroup_Name.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
        this.DGGroup_Name.DataPropertyName = "Name";
        this.DGGroup_Name.HeaderText = "نام گروه کالا";
        this.DGGroup_Name.Name = "DGGroup_Name";
        this.DGGroup_Name.ReadOnly = true;
        // 
        // panelEx4
        // 
        this.panelEx4.CanvasColor = System.Drawing.SystemColors.Control;
        this.panelEx4.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        this.panelEx4.Controls.Add(this.TxtNameGroup);
        this.panelEx4.Controls.Add(this.label1);
        this.panelEx4.DisabledBackColor = System.Drawing.Color.Empty;
        this.panelEx4.Dock = System.Windows.Forms.DockStyle.Top;
        this.panelEx4.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.panelEx4.Location = new System.Drawing.Point(0, 0);
        this.panelEx4.Name = "panelEx4";
        this.panelEx4.Size = new System.Drawing.Size(1283, 43);
        this.panelEx4.Style.Alignment = System.Drawing.StringAlignment.Center;
        this.panelEx4.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
        this.panelEx4.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
        this.panelEx4.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
        this.panelEx4.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
        this.panelEx4.Style.BorderWidth = 5;
        this.panelEx4.Style.CornerDiameter = 10;
        this.panelEx4.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
        this.panelEx4.Style.GradientAngle = 90;
        this.panelEx4.TabIndex = 73;
        // 
        // TxtNameGroup
        // 
        this.TxtNameGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.TxtNameGroup.Location = new System.Drawing.Point(11, 12);
        this.TxtNameGroup.Name = "TxtNameGroup";
        this.TxtNameGroup.Size = new System.Drawing.Size(1194, 21);
        this.TxtNameGroup.TabIndex = 2;
        // 
        // label1
        // 
        this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.label1.Location = new System.Drawing.Point(1211, 12);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(60, 21);
        this.label1.TabIndex = 1;
        this.label1.Text = "نام گروه :";
        this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
        // 
        // FrmProductSelection
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(1283, 571);
        this.Controls.Add(this.panelEx4);
        this.Controls.Add(this.panelEx3);
        this.Controls.Add(this.panelEx2);
        this.Controls.Add(this.panelEx1);
        this.KeyPreview = true;
        this.MinimizeBox = false;
        this.Name = "FRMPRD";
        this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.ShowIcon = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        this.Text = "لیست کالای انتخابی";
        this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMPRD_KeyDown);
        ((System.ComponentModel.ISupportInitialize)(this.ProductsgroupBindingSource)).EndInit();
        this.contextMenuStrip1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.VProductsBindingSource)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.pRDDetBindingSource)).EndInit();
        this.panelEx3.ResumeLayout(false);
        this.panelEx2.ResumeLayout(false);
        this.panelEx2.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.DGridSelect)).EndInit();
        this.panelEx1.ResumeLayout(false);
        this.panelEx1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.DGGroup)).EndInit();
        this.panelEx4.ResumeLayout(false);
        this.panelEx4.PerformLayout();
        this.ResumeLayout(false);
    }

    internal System.Windows.Forms.BindingSource VProductsBindingSource;
    internal System.Windows.Forms.DataGridView DGGroup;
    internal System.Windows.Forms.BindingSource ProductsgroupBindingSource;
    internal System.Windows.Forms.DataGridView DGrid;
    public System.Windows.Forms.DataGridView DGridSelect;
    private System.Windows.Forms.TextBox TXTSearch_R;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Button BTNDelete;
    private System.Windows.Forms.Button BTNSelect;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.TextBox TXTSearch_L;
    private System.Windows.Forms.Label LBLSelected_L;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.Label LBLKol_L;
    private System.Windows.Forms.Label label9;
    internal System.Windows.Forms.Button BTNCancel;
    internal System.Windows.Forms.Button BTNSave;
    private System.Windows.Forms.BindingSource pRDDetBindingSource;
    private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
    private System.Windows.Forms.ToolStripMenuItem انتخابToolStripMenuItem;
    private System.Windows.Forms.ToolStripMenuItem CMSRAll;
    private System.Windows.Forms.ToolStripMenuItem CMSRNone;
    private System.Windows.Forms.ToolStripMenuItem CMSRInverse;
    private System.Windows.Forms.Button BTNPrint;
    private System.Windows.Forms.DataGridViewTextBoxColumn DGGroup_Guid;
    private System.Windows.Forms.DataGridViewTextBoxColumn DGGroup_Name;
    private System.Windows.Forms.DataGridViewCheckBoxColumn DGR_Checked;
    private System.Windows.Forms.DataGridViewTextBoxColumn codeDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn DgR_Name;
    private System.Windows.Forms.DataGridViewTextBoxColumn DGR_GUID;
    private System.Windows.Forms.DataGridViewTextBoxColumn DgR_Amount;
    private System.Windows.Forms.DataGridViewTextBoxColumn DGR_Sell1;
    private System.Windows.Forms.DataGridViewTextBoxColumn DgR_sell2;
    private System.Windows.Forms.DataGridViewTextBoxColumn DG_GuidGROUP;
    private System.Windows.Forms.DataGridViewCheckBoxColumn specialDataGridViewCheckBoxColumn;
    private System.Windows.Forms.DataGridViewCheckBoxColumn statusDataGridViewCheckBoxColumn;
    private System.Windows.Forms.DataGridViewTextBoxColumn amountDataGridViewTextBoxColumn;
    private System.Windows.Forms.DataGridViewCheckBoxColumn DGL_Checked;
    private System.Windows.Forms.DataGridViewTextBoxColumn DGL_Guid;
    private System.Windows.Forms.DataGridViewTextBoxColumn DGL_Code;
    private System.Windows.Forms.DataGridViewTextBoxColumn DGL_PrdName;
    private System.Windows.Forms.DataGridViewTextBoxColumn DGL_MasterGuid;
    internal DevComponents.DotNetBar.PanelEx panelEx1;
    private System.Windows.Forms.Label LBLSelected_R;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.LinkLabel LBLBuy;
    private System.Windows.Forms.LinkLabel LBLSell;
    internal DevComponents.DotNetBar.PanelEx panelEx2;
    internal DevComponents.DotNetBar.PanelEx panelEx3;
    private System.Windows.Forms.Button button3;
    private System.Windows.Forms.Button btnDeSelect;
    private System.Windows.Forms.Button BtnSelectAll;
    private System.Windows.Forms.Label LBLKol_R;
    private System.Windows.Forms.Label label2;
    internal DevComponents.DotNetBar.PanelEx panelEx4;
    private System.Windows.Forms.TextBox TxtNameGroup;
    private System.Windows.Forms.Label label1;
}
