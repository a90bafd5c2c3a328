namespace AccountingUi.DiscountCoupon.Gift
{
    partial class frmGiftMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.ucGroupBox1 = new FormCustom.UC.UcGroupBox();
            this.bindTypeGift = new System.Windows.Forms.BindingSource(this.components);
            this.txtDiscription = new System.Windows.Forms.TextBox();
            this.txtTitel = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnCancel = new FormCustom.UC.UcButtons();
            this.btnOk = new FormCustom.UC.UcButtons();
            this.btnSelectGift = new FormCustom.UC.UcButtons();
            this.ucGroupBox2 = new FormCustom.UC.UcGroupBox();
            this.dgTypeGift = new System.Windows.Forms.DataGridView();
            this.rbGiftForProduct = new System.Windows.Forms.RadioButton();
            this.rbSelectByCustomer = new System.Windows.Forms.RadioButton();
            this.codeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.countDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgEdite = new System.Windows.Forms.DataGridViewImageColumn();
            this.dgDelete = new System.Windows.Forms.DataGridViewImageColumn();
            this.productGuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.bindTypeGift)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgTypeGift)).BeginInit();
            this.SuspendLayout();
            // 
            // ucGroupBox1
            // 
            this.ucGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucGroupBox1.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox1.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucGroupBox1.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.ucGroupBox1.HeadHeight = 36;
            this.ucGroupBox1.IsShowHeader = true;
            this.ucGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.ucGroupBox1.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.ucGroupBox1.Name = "ucGroupBox1";
            this.ucGroupBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox1.Size = new System.Drawing.Size(1174, 411);
            this.ucGroupBox1.TabIndex = 9;
            this.ucGroupBox1.Title = "[مدیریت هدیه ها]";
            // 
            // bindTypeGift
            // 
            this.bindTypeGift.DataSource = typeof(EntityCache.Business.Accounting.Gift.TypeClasses.GiftForProduct);
            this.bindTypeGift.CurrentChanged += new System.EventHandler(this.bindTypeGift_CurrentChanged);
            // 
            // txtDiscription
            // 
            this.txtDiscription.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDiscription.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.txtDiscription.Location = new System.Drawing.Point(44, 194);
            this.txtDiscription.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtDiscription.Multiline = true;
            this.txtDiscription.Name = "txtDiscription";
            this.txtDiscription.Size = new System.Drawing.Size(990, 204);
            this.txtDiscription.TabIndex = 3;
            // 
            // txtTitel
            // 
            this.txtTitel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTitel.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.txtTitel.Location = new System.Drawing.Point(638, 129);
            this.txtTitel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtTitel.Name = "txtTitel";
            this.txtTitel.Size = new System.Drawing.Size(396, 35);
            this.txtTitel.TabIndex = 0;
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.label4.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.label4.Location = new System.Drawing.Point(1054, 194);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(69, 28);
            this.label4.TabIndex = 14;
            this.label4.Text = "[شرح: ]";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(1212, 138);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(0, 20);
            this.label2.TabIndex = 12;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.label1.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(1044, 134);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(79, 28);
            this.label1.TabIndex = 11;
            this.label1.Text = "[عنوان: ]";
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.CornerType = FormCustom.UC.EnButtonCornerType.Rounded;
            this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCancel.DisplayText = "[انصراف(Esc)]";
            this.btnCancel.Font = new System.Drawing.Font("PeydaWeb", 9.749999F);
            this.btnCancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnCancel.IsShowMoreDetails = false;
            this.btnCancel.Location = new System.Drawing.Point(30, 803);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(0);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnCancel.Size = new System.Drawing.Size(202, 46);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.TitleFont = new System.Drawing.Font("PeydaWeb", 9.749999F);
            this.btnCancel.Type = FormCustom.UC.EnButtonType.Default;
            this.btnCancel.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnCancel_OnClick);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOk.BackColor = System.Drawing.Color.Transparent;
            this.btnOk.CornerType = FormCustom.UC.EnButtonCornerType.Rounded;
            this.btnOk.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnOk.DisplayText = "[تایید(F5)]";
            this.btnOk.Font = new System.Drawing.Font("PeydaWeb", 9.749999F);
            this.btnOk.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnOk.IsShowMoreDetails = false;
            this.btnOk.Location = new System.Drawing.Point(252, 803);
            this.btnOk.Margin = new System.Windows.Forms.Padding(0);
            this.btnOk.Name = "btnOk";
            this.btnOk.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnOk.Size = new System.Drawing.Size(230, 46);
            this.btnOk.TabIndex = 5;
            this.btnOk.TitleFont = new System.Drawing.Font("PeydaWeb", 9.749999F);
            this.btnOk.Type = FormCustom.UC.EnButtonType.Primary;
            this.btnOk.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnOk_OnClick);
            // 
            // btnSelectGift
            // 
            this.btnSelectGift.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelectGift.BackColor = System.Drawing.Color.Transparent;
            this.btnSelectGift.CornerType = FormCustom.UC.EnButtonCornerType.Rounded;
            this.btnSelectGift.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSelectGift.DisplayText = "[افزودن هدیه (Insert)]";
            this.btnSelectGift.Font = new System.Drawing.Font("PeydaWeb", 9.749999F);
            this.btnSelectGift.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnSelectGift.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnSelectGift.IsShowMoreDetails = false;
            this.btnSelectGift.Location = new System.Drawing.Point(312, 129);
            this.btnSelectGift.Margin = new System.Windows.Forms.Padding(6, 9, 6, 9);
            this.btnSelectGift.Name = "btnSelectGift";
            this.btnSelectGift.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnSelectGift.Size = new System.Drawing.Size(240, 55);
            this.btnSelectGift.TabIndex = 2;
            this.btnSelectGift.TitleFont = new System.Drawing.Font("PeydaWeb", 9.749999F);
            this.btnSelectGift.Type = FormCustom.UC.EnButtonType.Default;
            this.btnSelectGift.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnSelectGift_OnClick);
            // 
            // ucGroupBox2
            // 
            this.ucGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ucGroupBox2.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox2.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucGroupBox2.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.ucGroupBox2.HeadHeight = 36;
            this.ucGroupBox2.IsShowHeader = true;
            this.ucGroupBox2.Location = new System.Drawing.Point(0, 412);
            this.ucGroupBox2.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.ucGroupBox2.Name = "ucGroupBox2";
            this.ucGroupBox2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox2.Size = new System.Drawing.Size(1174, 383);
            this.ucGroupBox2.TabIndex = 32;
            this.ucGroupBox2.Title = "[کالاهایی زیر هدیه داده می شود]";
            // 
            // dgTypeGift
            // 
            this.dgTypeGift.AutoGenerateColumns = false;
            this.dgTypeGift.BackgroundColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.dgTypeGift.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgTypeGift.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.codeDataGridViewTextBoxColumn,
            this.nameDataGridViewTextBoxColumn,
            this.countDataGridViewTextBoxColumn,
            this.dgEdite,
            this.dgDelete,
            this.productGuidDataGridViewTextBoxColumn});
            this.dgTypeGift.Cursor = System.Windows.Forms.Cursors.Hand;
            this.dgTypeGift.DataSource = this.bindTypeGift;
            this.dgTypeGift.Location = new System.Drawing.Point(15, 480);
            this.dgTypeGift.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.dgTypeGift.Name = "dgTypeGift";
            this.dgTypeGift.RowHeadersWidth = 62;
            this.dgTypeGift.Size = new System.Drawing.Size(1144, 300);
            this.dgTypeGift.TabIndex = 4;
            this.dgTypeGift.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dgTypeGift_CellMouseClick);
            // 
            // rbGiftForProduct
            // 
            this.rbGiftForProduct.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbGiftForProduct.AutoSize = true;
            this.rbGiftForProduct.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.rbGiftForProduct.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbGiftForProduct.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.rbGiftForProduct.Location = new System.Drawing.Point(868, 78);
            this.rbGiftForProduct.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rbGiftForProduct.Name = "rbGiftForProduct";
            this.rbGiftForProduct.Size = new System.Drawing.Size(248, 32);
            this.rbGiftForProduct.TabIndex = 0;
            this.rbGiftForProduct.TabStop = true;
            this.rbGiftForProduct.Text = "[برای هر کالا ، هدیه خاص]";
            this.rbGiftForProduct.UseVisualStyleBackColor = false;
            this.rbGiftForProduct.CheckedChanged += new System.EventHandler(this.rbGiftForProduct_CheckedChanged);
            // 
            // rbSelectByCustomer
            // 
            this.rbSelectByCustomer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbSelectByCustomer.AutoSize = true;
            this.rbSelectByCustomer.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.rbSelectByCustomer.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbSelectByCustomer.Font = new System.Drawing.Font("PeydaWeb ExtBd", 9.749999F, System.Drawing.FontStyle.Bold);
            this.rbSelectByCustomer.Location = new System.Drawing.Point(351, 78);
            this.rbSelectByCustomer.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.rbSelectByCustomer.Name = "rbSelectByCustomer";
            this.rbSelectByCustomer.Size = new System.Drawing.Size(275, 32);
            this.rbSelectByCustomer.TabIndex = 1;
            this.rbSelectByCustomer.TabStop = true;
            this.rbSelectByCustomer.Text = "[انتخاب هدیه بر عهده خریدار]";
            this.rbSelectByCustomer.UseVisualStyleBackColor = false;
            this.rbSelectByCustomer.CheckedChanged += new System.EventHandler(this.rbGiftForProduct_CheckedChanged);
            // 
            // codeDataGridViewTextBoxColumn
            // 
            this.codeDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.codeDataGridViewTextBoxColumn.DataPropertyName = "Code";
            this.codeDataGridViewTextBoxColumn.HeaderText = "[کد کالا]";
            this.codeDataGridViewTextBoxColumn.MinimumWidth = 8;
            this.codeDataGridViewTextBoxColumn.Name = "codeDataGridViewTextBoxColumn";
            this.codeDataGridViewTextBoxColumn.ReadOnly = true;
            this.codeDataGridViewTextBoxColumn.Width = 87;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            this.nameDataGridViewTextBoxColumn.HeaderText = "[نام کالا ]";
            this.nameDataGridViewTextBoxColumn.MinimumWidth = 8;
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            this.nameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // countDataGridViewTextBoxColumn
            // 
            this.countDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.countDataGridViewTextBoxColumn.DataPropertyName = "Count";
            dataGridViewCellStyle1.Format = "N0";
            dataGridViewCellStyle1.NullValue = null;
            this.countDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle1;
            this.countDataGridViewTextBoxColumn.HeaderText = "[تعداد هدیه ]";
            this.countDataGridViewTextBoxColumn.MinimumWidth = 8;
            this.countDataGridViewTextBoxColumn.Name = "countDataGridViewTextBoxColumn";
            this.countDataGridViewTextBoxColumn.Width = 108;
            // 
            // dgEdite
            // 
            this.dgEdite.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dgEdite.DataPropertyName = "EditImage";
            this.dgEdite.HeaderText = "";
            this.dgEdite.MinimumWidth = 8;
            this.dgEdite.Name = "dgEdite";
            this.dgEdite.ReadOnly = true;
            this.dgEdite.Width = 8;
            // 
            // dgDelete
            // 
            this.dgDelete.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dgDelete.DataPropertyName = "DeleteImage";
            this.dgDelete.HeaderText = "";
            this.dgDelete.MinimumWidth = 8;
            this.dgDelete.Name = "dgDelete";
            this.dgDelete.ReadOnly = true;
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
            // frmGiftMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.ClientSize = new System.Drawing.Size(1176, 863);
            this.Controls.Add(this.rbSelectByCustomer);
            this.Controls.Add(this.rbGiftForProduct);
            this.Controls.Add(this.dgTypeGift);
            this.Controls.Add(this.ucGroupBox2);
            this.Controls.Add(this.btnSelectGift);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.txtDiscription);
            this.Controls.Add(this.txtTitel);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ucGroupBox1);
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "frmGiftMain";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmGiftMain_FormClosed_1);
            this.Load += new System.EventHandler(this.frmGiftMain_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmGiftMain_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.bindTypeGift)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgTypeGift)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private FormCustom.UC.UcGroupBox ucGroupBox1;
        private System.Windows.Forms.TextBox txtDiscription;
        private System.Windows.Forms.TextBox txtTitel;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.BindingSource bindTypeGift;
        private FormCustom.UC.UcButtons btnCancel;
        private FormCustom.UC.UcButtons btnOk;
        private FormCustom.UC.UcButtons btnSelectGift;
        private FormCustom.UC.UcGroupBox ucGroupBox2;
        private System.Windows.Forms.DataGridView dgTypeGift;
        private System.Windows.Forms.RadioButton rbGiftForProduct;
        private System.Windows.Forms.RadioButton rbSelectByCustomer;
        private System.Windows.Forms.DataGridViewTextBoxColumn codeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn countDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewImageColumn dgEdite;
        private System.Windows.Forms.DataGridViewImageColumn dgDelete;
        private System.Windows.Forms.DataGridViewTextBoxColumn productGuidDataGridViewTextBoxColumn;
    }
}
