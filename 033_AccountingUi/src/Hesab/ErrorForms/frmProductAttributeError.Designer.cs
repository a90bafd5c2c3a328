namespace AccountingUi.Hesab.ErrorForms
{
    partial class frmProductAttributeError
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private DevComponents.DotNetBar.PanelEx panelEx1;
        internal System.Windows.Forms.Button BTNEdit_Dasti;
        protected System.Windows.Forms.DataGridView Dgrid;
        private System.Windows.Forms.BindingSource ProductAttributeErrorViewBindingSource;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox LBLError;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn slugDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DgErrorMessage;
        private System.Windows.Forms.DataGridViewTextBoxColumn productAttributeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn retunedSavedValueDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn guidDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewCheckBoxColumn hasErrorDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn errorMessageDataGridViewTextBoxColumn;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.LBLError = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.BTNEdit_Dasti = new System.Windows.Forms.Button();
            this.Dgrid = new System.Windows.Forms.DataGridView();
            this.ProductAttributeErrorViewBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.slugDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DgErrorMessage = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.productAttributeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.retunedSavedValueDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.guidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.hasErrorDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.errorMessageDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Dgrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProductAttributeErrorViewBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.LBLError);
            this.panelEx1.Controls.Add(this.label1);
            this.panelEx1.Controls.Add(this.BTNEdit_Dasti);
            this.panelEx1.Controls.Add(this.Dgrid);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(1112, 450);
            // 
            // 
            // 
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 10;
            // 
            // LBLError
            // 
            this.LBLError.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LBLError.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.LBLError.ForeColor = System.Drawing.Color.Red;
            this.LBLError.Location = new System.Drawing.Point(130, 373);
            this.LBLError.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.LBLError.Multiline = true;
            this.LBLError.Name = "LBLError";
            this.LBLError.ReadOnly = true;
            this.LBLError.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.LBLError.Size = new System.Drawing.Size(967, 65);
            this.LBLError.TabIndex = 24;
            this.LBLError.Text = "[خطای سطر]";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Font = new System.Drawing.Font("B Titr", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(14, 11);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(1084, 107);
            this.label1.TabIndex = 23;
            this.label1.Text = "[کاربرگرامی؛\r\nدر لیست تنوع های کالا خطاهایی موجود است.\r\nجهت ادامه کار با نرم افزار "
    + "رفع خطاهای ذیل الزامی میباشد.]";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // BTNEdit_Dasti
            // 
            this.BTNEdit_Dasti.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.BTNEdit_Dasti.Location = new System.Drawing.Point(14, 121);
            this.BTNEdit_Dasti.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.BTNEdit_Dasti.Name = "BTNEdit_Dasti";
            this.BTNEdit_Dasti.Size = new System.Drawing.Size(108, 38);
            this.BTNEdit_Dasti.TabIndex = 19;
            this.BTNEdit_Dasti.TabStop = false;
            this.BTNEdit_Dasti.Text = "[ویرایش]";
            this.BTNEdit_Dasti.UseVisualStyleBackColor = true;
            this.BTNEdit_Dasti.Click += new System.EventHandler(this.BTNEdit_Dasti_Click);
            // 
            // Dgrid
            // 
            this.Dgrid.AllowUserToAddRows = false;
            this.Dgrid.AllowUserToDeleteRows = false;
            this.Dgrid.AllowUserToResizeRows = false;
            this.Dgrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Dgrid.AutoGenerateColumns = false;
            this.Dgrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.Dgrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.nameDataGridViewTextBoxColumn,
            this.slugDataGridViewTextBoxColumn,
            this.DgErrorMessage,
            this.productAttributeDataGridViewTextBoxColumn,
            this.retunedSavedValueDataGridViewTextBoxColumn,
            this.guidDataGridViewTextBoxColumn,
            this.hasErrorDataGridViewCheckBoxColumn,
            this.errorMessageDataGridViewTextBoxColumn});
            this.Dgrid.DataSource = this.ProductAttributeErrorViewBindingSource;
            this.Dgrid.Location = new System.Drawing.Point(130, 121);
            this.Dgrid.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.Dgrid.Name = "Dgrid";
            this.Dgrid.ReadOnly = true;
            this.Dgrid.RowHeadersVisible = false;
            this.Dgrid.RowHeadersWidth = 62;
            this.Dgrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.Dgrid.Size = new System.Drawing.Size(969, 246);
            this.Dgrid.TabIndex = 18;
            this.Dgrid.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DGTafsil_ErrorView_KeyDown);
            this.Dgrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.Dgrid_MouseDoubleClick);
            // 
            // ProductAttributeErrorViewBindingSource
            // 
            this.ProductAttributeErrorViewBindingSource.DataSource = typeof(AccountingUi.EntitiesForDisplay.ProductAttributeErrorView);
            this.ProductAttributeErrorViewBindingSource.CurrentChanged += new System.EventHandler(this.kolErrorViewBindingSource_CurrentChanged);
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            this.nameDataGridViewTextBoxColumn.HeaderText = "[عنوان]";
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            this.nameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // slugDataGridViewTextBoxColumn
            // 
            this.slugDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.slugDataGridViewTextBoxColumn.DataPropertyName = "Slug";
            this.slugDataGridViewTextBoxColumn.HeaderText = "[نامک]";
            this.slugDataGridViewTextBoxColumn.Name = "slugDataGridViewTextBoxColumn";
            this.slugDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // DgErrorMessage
            // 
            this.DgErrorMessage.DataPropertyName = "ErrorMessage";
            this.DgErrorMessage.HeaderText = "ErrorMessage";
            this.DgErrorMessage.MinimumWidth = 8;
            this.DgErrorMessage.Name = "DgErrorMessage";
            this.DgErrorMessage.ReadOnly = true;
            this.DgErrorMessage.Visible = false;
            this.DgErrorMessage.Width = 150;
            // 
            // productAttributeDataGridViewTextBoxColumn
            // 
            this.productAttributeDataGridViewTextBoxColumn.DataPropertyName = "ProductAttribute";
            this.productAttributeDataGridViewTextBoxColumn.HeaderText = "ProductAttribute";
            this.productAttributeDataGridViewTextBoxColumn.Name = "productAttributeDataGridViewTextBoxColumn";
            this.productAttributeDataGridViewTextBoxColumn.ReadOnly = true;
            this.productAttributeDataGridViewTextBoxColumn.Visible = false;
            // 
            // retunedSavedValueDataGridViewTextBoxColumn
            // 
            this.retunedSavedValueDataGridViewTextBoxColumn.DataPropertyName = "RetunedSavedValue";
            this.retunedSavedValueDataGridViewTextBoxColumn.HeaderText = "RetunedSavedValue";
            this.retunedSavedValueDataGridViewTextBoxColumn.Name = "retunedSavedValueDataGridViewTextBoxColumn";
            this.retunedSavedValueDataGridViewTextBoxColumn.ReadOnly = true;
            this.retunedSavedValueDataGridViewTextBoxColumn.Visible = false;
            // 
            // guidDataGridViewTextBoxColumn
            // 
            this.guidDataGridViewTextBoxColumn.DataPropertyName = "Guid";
            this.guidDataGridViewTextBoxColumn.HeaderText = "Guid";
            this.guidDataGridViewTextBoxColumn.Name = "guidDataGridViewTextBoxColumn";
            this.guidDataGridViewTextBoxColumn.ReadOnly = true;
            this.guidDataGridViewTextBoxColumn.Visible = false;
            // 
            // hasErrorDataGridViewCheckBoxColumn
            // 
            this.hasErrorDataGridViewCheckBoxColumn.DataPropertyName = "HasError";
            this.hasErrorDataGridViewCheckBoxColumn.HeaderText = "HasError";
            this.hasErrorDataGridViewCheckBoxColumn.Name = "hasErrorDataGridViewCheckBoxColumn";
            this.hasErrorDataGridViewCheckBoxColumn.ReadOnly = true;
            this.hasErrorDataGridViewCheckBoxColumn.Visible = false;
            // 
            // errorMessageDataGridViewTextBoxColumn
            // 
            this.errorMessageDataGridViewTextBoxColumn.DataPropertyName = "ErrorMessage";
            this.errorMessageDataGridViewTextBoxColumn.HeaderText = "ErrorMessage";
            this.errorMessageDataGridViewTextBoxColumn.Name = "errorMessageDataGridViewTextBoxColumn";
            this.errorMessageDataGridViewTextBoxColumn.ReadOnly = true;
            this.errorMessageDataGridViewTextBoxColumn.Visible = false;
            // 
            // frmProductAttributeError
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1112, 450);
            this.Controls.Add(this.panelEx1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(6, 5, 6, 5);
            this.Name = "frmProductAttributeError";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmKolError_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmKolError_KeyDown);
            this.panelEx1.ResumeLayout(false);
            this.panelEx1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Dgrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ProductAttributeErrorViewBindingSource)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
