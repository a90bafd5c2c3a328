namespace AccountingUi.Products.Product
{
    partial class frmProductAttributeManage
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmProductAttributeManage));
            this.btnAttribute = new FormCustom.UC.UcButtons();
            this.ucAddToList = new FormCustom.UC.UcButtons();
            this.panel1 = new System.Windows.Forms.Panel();
            this.PIC = new System.Windows.Forms.PictureBox();
            this.btnSelect = new FormCustom.UC.UcButtons();
            this.ucVariationValue1 = new AccountingUi.Products.Variation.UserControls.UcVariationValue();
            this.ucGroupBox2 = new FormCustom.UC.UcGroupBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.ucVariationMaster1 = new AccountingUi.Products.Variation.UserControls.UcVariationMaster();
            this.btnCancel = new FormCustom.UC.UcButtons();
            this.btnOk = new FormCustom.UC.UcButtons();
            this.ucSearchBox1 = new FormCustom.UC.UcSearchBox();
            this.DGrid = new System.Windows.Forms.DataGridView();
            this.idProductDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Amount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgSell = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgEditImage = new System.Windows.Forms.DataGridViewImageColumn();
            this.dgDeleteImage = new System.Windows.Forms.DataGridViewImageColumn();
            this.guidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ProductBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PIC)).BeginInit();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProductBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // btnAttribute
            // 
            this.btnAttribute.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAttribute.BackColor = System.Drawing.Color.Transparent;
            this.btnAttribute.CornerType = FormCustom.UC.EnButtonCornerType.Rounded;
            this.btnAttribute.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnAttribute.DisplayText = "مدیریت تنوع ها و ویژگی های کالا";
            this.btnAttribute.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnAttribute.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnAttribute.IsShowMoreDetails = false;
            this.btnAttribute.Location = new System.Drawing.Point(4, 318);
            this.btnAttribute.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnAttribute.Name = "btnAttribute";
            this.btnAttribute.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnAttribute.Size = new System.Drawing.Size(192, 32);
            this.btnAttribute.TabIndex = 230;
            this.btnAttribute.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnAttribute.Type = FormCustom.UC.EnButtonType.Primary;
            this.btnAttribute.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnAttribute_OnClick);
            // 
            // ucAddToList
            // 
            this.ucAddToList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucAddToList.BackColor = System.Drawing.Color.Transparent;
            this.ucAddToList.CornerType = FormCustom.UC.EnButtonCornerType.Rounded;
            this.ucAddToList.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ucAddToList.DisplayText = "افزودن به لیست";
            this.ucAddToList.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucAddToList.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.ucAddToList.IsShowMoreDetails = false;
            this.ucAddToList.Location = new System.Drawing.Point(4, 385);
            this.ucAddToList.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucAddToList.Name = "ucAddToList";
            this.ucAddToList.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucAddToList.Size = new System.Drawing.Size(192, 32);
            this.ucAddToList.TabIndex = 230;
            this.ucAddToList.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucAddToList.Type = FormCustom.UC.EnButtonType.Primary;
            this.ucAddToList.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.ucAddToList_OnClick);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.PIC);
            this.panel1.Controls.Add(this.btnSelect);
            this.panel1.Controls.Add(this.ucAddToList);
            this.panel1.Controls.Add(this.btnAttribute);
            this.panel1.Controls.Add(this.ucVariationValue1);
            this.panel1.Controls.Add(this.ucGroupBox2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(584, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(200, 561);
            this.panel1.TabIndex = 231;
            // 
            // PIC
            // 
            this.PIC.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.PIC.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.PIC.Cursor = System.Windows.Forms.Cursors.Hand;
            this.PIC.Location = new System.Drawing.Point(27, 426);
            this.PIC.Margin = new System.Windows.Forms.Padding(4);
            this.PIC.Name = "PIC";
            this.PIC.Size = new System.Drawing.Size(147, 117);
            this.PIC.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.PIC.TabIndex = 232;
            this.PIC.TabStop = false;
            this.PIC.Click += new System.EventHandler(this.PIC_Click);
            // 
            // btnSelect
            // 
            this.btnSelect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelect.BackColor = System.Drawing.Color.Transparent;
            this.btnSelect.CornerType = FormCustom.UC.EnButtonCornerType.Rounded;
            this.btnSelect.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSelect.DisplayText = "انتخاب از لیست کالاها";
            this.btnSelect.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSelect.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnSelect.IsShowMoreDetails = false;
            this.btnSelect.Location = new System.Drawing.Point(4, 351);
            this.btnSelect.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnSelect.Size = new System.Drawing.Size(192, 32);
            this.btnSelect.TabIndex = 230;
            this.btnSelect.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSelect.Type = FormCustom.UC.EnButtonType.Primary;
            this.btnSelect.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnSelect_OnClick);
            // 
            // ucVariationValue1
            // 
            this.ucVariationValue1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucVariationValue1.BackColor = System.Drawing.Color.Transparent;
            this.ucVariationValue1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucVariationValue1.Location = new System.Drawing.Point(4, 65);
            this.ucVariationValue1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucVariationValue1.Name = "ucVariationValue1";
            this.ucVariationValue1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucVariationValue1.Size = new System.Drawing.Size(192, 244);
            this.ucVariationValue1.TabIndex = 0;
            // 
            // ucGroupBox2
            // 
            this.ucGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucGroupBox2.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox2.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucGroupBox2.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.ucGroupBox2.HeadHeight = 36;
            this.ucGroupBox2.IsShowHeader = true;
            this.ucGroupBox2.Location = new System.Drawing.Point(0, 10);
            this.ucGroupBox2.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox2.Name = "ucGroupBox2";
            this.ucGroupBox2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox2.Size = new System.Drawing.Size(200, 551);
            this.ucGroupBox2.TabIndex = 231;
            this.ucGroupBox2.Title = "تنوع ها و ویژگی ها";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.ucVariationMaster1);
            this.panel2.Controls.Add(this.btnCancel);
            this.panel2.Controls.Add(this.btnOk);
            this.panel2.Controls.Add(this.ucSearchBox1);
            this.panel2.Controls.Add(this.DGrid);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(584, 561);
            this.panel2.TabIndex = 232;
            // 
            // ucVariationMaster1
            // 
            this.ucVariationMaster1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucVariationMaster1.BackColor = System.Drawing.Color.Transparent;
            this.ucVariationMaster1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucVariationMaster1.Location = new System.Drawing.Point(13, 57);
            this.ucVariationMaster1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucVariationMaster1.Name = "ucVariationMaster1";
            this.ucVariationMaster1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucVariationMaster1.Size = new System.Drawing.Size(564, 56);
            this.ucVariationMaster1.TabIndex = 231;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.CornerType = FormCustom.UC.EnButtonCornerType.Rounded;
            this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCancel.DisplayText = "انصراف";
            this.btnCancel.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnCancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnCancel.IsShowMoreDetails = false;
            this.btnCancel.Location = new System.Drawing.Point(13, 513);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnCancel.Size = new System.Drawing.Size(192, 39);
            this.btnCancel.TabIndex = 230;
            this.btnCancel.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnCancel.Type = FormCustom.UC.EnButtonType.Secondary;
            this.btnCancel.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnCancel_OnClick);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOk.BackColor = System.Drawing.Color.Transparent;
            this.btnOk.CornerType = FormCustom.UC.EnButtonCornerType.Rounded;
            this.btnOk.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnOk.DisplayText = "تایید (F5)";
            this.btnOk.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnOk.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnOk.IsShowMoreDetails = false;
            this.btnOk.Location = new System.Drawing.Point(213, 513);
            this.btnOk.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnOk.Name = "btnOk";
            this.btnOk.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnOk.Size = new System.Drawing.Size(192, 39);
            this.btnOk.TabIndex = 230;
            this.btnOk.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnOk.Type = FormCustom.UC.EnButtonType.Primary;
            this.btnOk.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnOk_OnClick);
            // 
            // ucSearchBox1
            // 
            this.ucSearchBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucSearchBox1.BackColor = System.Drawing.Color.Transparent;
            this.ucSearchBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucSearchBox1.IsSaerchBox = true;
            this.ucSearchBox1.Location = new System.Drawing.Point(13, 10);
            this.ucSearchBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucSearchBox1.Name = "ucSearchBox1";
            this.ucSearchBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucSearchBox1.SelectionLength = 0;
            this.ucSearchBox1.SelectionStart = 0;
            this.ucSearchBox1.Size = new System.Drawing.Size(564, 52);
            this.ucSearchBox1.TabIndex = 157;
            this.ucSearchBox1.OnTextChanged += new FormCustom.UC.UcSearchBox.EventHandler(this.ucSearchBox1_OnTextChanged);
            this.ucSearchBox1.OnKeyDown += new FormCustom.UC.UcSearchBox.KeyEventHandler(this.ucSearchBox1_OnKeyDown);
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
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.DodgerBlue;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.idProductDataGridViewTextBoxColumn,
            this.nameDataGridViewTextBoxColumn,
            this.Amount,
            this.dgSell,
            this.dgEditImage,
            this.dgDeleteImage,
            this.guidDataGridViewTextBoxColumn});
            this.DGrid.DataSource = this.ProductBindingSource;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle2.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.DodgerBlue;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGrid.DefaultCellStyle = dataGridViewCellStyle2;
            this.DGrid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.DGrid.Location = new System.Drawing.Point(12, 121);
            this.DGrid.Name = "DGrid";
            this.DGrid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle3.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.DodgerBlue;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.RowHeadersWidth = 62;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.DodgerBlue;
            this.DGrid.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new System.Drawing.Size(564, 384);
            this.DGrid.TabIndex = 156;
            this.DGrid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGrid_CellEndEdit);
            this.DGrid.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.DGrid_CellMouseClick);
            this.DGrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DGrid_KeyDown);
            this.DGrid.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DGrid_KeyPress);
            // 
            // idProductDataGridViewTextBoxColumn
            // 
            this.idProductDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.idProductDataGridViewTextBoxColumn.DataPropertyName = "IdProduct";
            this.idProductDataGridViewTextBoxColumn.HeaderText = "کد کالا";
            this.idProductDataGridViewTextBoxColumn.Name = "idProductDataGridViewTextBoxColumn";
            this.idProductDataGridViewTextBoxColumn.ReadOnly = true;
            this.idProductDataGridViewTextBoxColumn.Width = 64;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            this.nameDataGridViewTextBoxColumn.HeaderText = "عنوان";
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            this.nameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // Amount
            // 
            this.Amount.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.Amount.DataPropertyName = "AmountForDisplay";
            dataGridViewCellStyle5.Format = "N0";
            dataGridViewCellStyle5.NullValue = null;
            this.Amount.DefaultCellStyle = dataGridViewCellStyle5;
            this.Amount.HeaderText = "موجودی";
            this.Amount.Name = "Amount";
            this.Amount.ReadOnly = true;
            this.Amount.Width = 72;
            // 
            // dgSell
            // 
            this.dgSell.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dgSell.DataPropertyName = "Sell1";
            dataGridViewCellStyle6.Format = "N0";
            dataGridViewCellStyle6.NullValue = null;
            this.dgSell.DefaultCellStyle = dataGridViewCellStyle6;
            this.dgSell.HeaderText = "فی فروش";
            this.dgSell.Name = "dgSell";
            this.dgSell.Width = 83;
            // 
            // dgEditImage
            // 
            this.dgEditImage.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dgEditImage.DataPropertyName = "EditImage";
            this.dgEditImage.HeaderText = "";
            this.dgEditImage.Name = "dgEditImage";
            this.dgEditImage.ReadOnly = true;
            this.dgEditImage.Width = 5;
            // 
            // dgDeleteImage
            // 
            this.dgDeleteImage.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dgDeleteImage.DataPropertyName = "DeleteImage";
            this.dgDeleteImage.HeaderText = "";
            this.dgDeleteImage.Name = "dgDeleteImage";
            this.dgDeleteImage.ReadOnly = true;
            this.dgDeleteImage.Width = 5;
            // 
            // guidDataGridViewTextBoxColumn
            // 
            this.guidDataGridViewTextBoxColumn.DataPropertyName = "Guid";
            this.guidDataGridViewTextBoxColumn.HeaderText = "Guid";
            this.guidDataGridViewTextBoxColumn.Name = "guidDataGridViewTextBoxColumn";
            this.guidDataGridViewTextBoxColumn.Visible = false;
            // 
            // ProductBindingSource
            // 
            this.ProductBindingSource.DataSource = typeof(EntityCache.Business.ProductBusiness);
            this.ProductBindingSource.CurrentChanged += new System.EventHandler(this.ProductBindingSource_CurrentChanged);
            // 
            // frmProductAttributeManage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MinimumSize = new System.Drawing.Size(800, 600);
            this.Name = "frmProductAttributeManage";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "تنوع های کالا";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmProductAttributeSelect_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmProductAttributeSelect_FormClosed);
            this.Load += new System.EventHandler(this.frmProductAttributeSelect_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmProductAttributeSelect_KeyDown);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PIC)).EndInit();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProductBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        private FormCustom.UC.UcButtons btnAttribute;
        private FormCustom.UC.UcButtons ucAddToList;
        private AccountingUi.Products.Variation.UserControls.UcVariationValue ucVariationValue1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private FormCustom.UC.UcSearchBox ucSearchBox1;
        private System.Windows.Forms.DataGridView DGrid;
        private System.Windows.Forms.BindingSource ProductBindingSource;
        private FormCustom.UC.UcButtons btnCancel;
        private FormCustom.UC.UcButtons btnOk;
        private FormCustom.UC.UcGroupBox ucGroupBox2;
        internal System.Windows.Forms.PictureBox PIC;
        private FormCustom.UC.UcButtons btnSelect;
        private System.Windows.Forms.DataGridViewTextBoxColumn idProductDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn Amount;
        private System.Windows.Forms.DataGridViewTextBoxColumn dgSell;
        private System.Windows.Forms.DataGridViewImageColumn dgEditImage;
        private System.Windows.Forms.DataGridViewImageColumn dgDeleteImage;
        private System.Windows.Forms.DataGridViewTextBoxColumn guidDataGridViewTextBoxColumn;
        private AccountingUi.Products.Variation.UserControls.UcVariationMaster ucVariationMaster1;
    }
}
