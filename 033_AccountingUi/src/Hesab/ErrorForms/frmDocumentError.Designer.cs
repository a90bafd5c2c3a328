namespace AccountingUi.Hesab.ErrorForms
{
    partial class frmDocumentError
    {
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.PanelEx panelEx1;
        private System.Windows.Forms.Label label1;
        internal System.Windows.Forms.Button BTNEdit_Dasti;
        protected System.Windows.Forms.DataGridView Dgrid;
        private System.Windows.Forms.BindingSource DocumentErrorViewBindingSource;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        internal System.Windows.Forms.Button BTNEdit;
        private System.Windows.Forms.ProgressBar prgBar;
        private System.Windows.Forms.DataGridViewTextBoxColumn asTypeStringDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dateShDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn sanadNoDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn descriptionDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DgErrorMessage;
        private System.Windows.Forms.DataGridViewTextBoxColumn asGuidDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn asTypeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dateDataGridViewTextBoxColumn;
        private System.Windows.Forms.LinkLabel lblLink;
        private System.Windows.Forms.Label label4;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.prgBar = new System.Windows.Forms.ProgressBar();
            this.BTNEdit = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.BTNEdit_Dasti = new System.Windows.Forms.Button();
            this.Dgrid = new System.Windows.Forms.DataGridView();
            this.asTypeStringDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dateShDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sanadNoDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.descriptionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DgErrorMessage = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.asGuidDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.asTypeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dateDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DocumentErrorViewBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblLink = new System.Windows.Forms.LinkLabel();
            this.label4 = new System.Windows.Forms.Label();
            this.panelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Dgrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DocumentErrorViewBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.lblLink);
            this.panelEx1.Controls.Add(this.label4);
            this.panelEx1.Controls.Add(this.prgBar);
            this.panelEx1.Controls.Add(this.BTNEdit);
            this.panelEx1.Controls.Add(this.label1);
            this.panelEx1.Controls.Add(this.BTNEdit_Dasti);
            this.panelEx1.Controls.Add(this.Dgrid);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(1093, 434);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 22;
            // 
            // prgBar
            // 
            this.prgBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.prgBar.Location = new System.Drawing.Point(129, 412);
            this.prgBar.Name = "prgBar";
            this.prgBar.Size = new System.Drawing.Size(949, 19);
            this.prgBar.TabIndex = 65;
            // 
            // BTNEdit
            // 
            this.BTNEdit.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.BTNEdit.Location = new System.Drawing.Point(14, 163);
            this.BTNEdit.Name = "BTNEdit";
            this.BTNEdit.Size = new System.Drawing.Size(109, 38);
            this.BTNEdit.TabIndex = 24;
            this.BTNEdit.TabStop = false;
            this.BTNEdit.Text = "[ویرایش گروهی]";
            this.BTNEdit.UseVisualStyleBackColor = true;
            this.BTNEdit.Click += new System.EventHandler(this.BTNEdit_Click);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Font = new System.Drawing.Font("B Titr", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(14, 11);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(1065, 33);
            this.label1.TabIndex = 23;
            this.label1.Text = "[مغایرت برگه های فاقد سند]";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // BTNEdit_Dasti
            // 
            this.BTNEdit_Dasti.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.BTNEdit_Dasti.Location = new System.Drawing.Point(14, 121);
            this.BTNEdit_Dasti.Name = "BTNEdit_Dasti";
            this.BTNEdit_Dasti.Size = new System.Drawing.Size(109, 38);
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
            this.Dgrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.Dgrid.AutoGenerateColumns = false;
            this.Dgrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.Dgrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.asTypeStringDataGridViewTextBoxColumn,
            this.dateShDataGridViewTextBoxColumn,
            this.sanadNoDataGridViewTextBoxColumn,
            this.descriptionDataGridViewTextBoxColumn,
            this.DgErrorMessage,
            this.asGuidDataGridViewTextBoxColumn,
            this.asTypeDataGridViewTextBoxColumn,
            this.dateDataGridViewTextBoxColumn});
            this.Dgrid.DataSource = this.DocumentErrorViewBindingSource;
            this.Dgrid.Location = new System.Drawing.Point(129, 121);
            this.Dgrid.Name = "Dgrid";
            this.Dgrid.ReadOnly = true;
            this.Dgrid.RowHeadersVisible = false;
            this.Dgrid.RowHeadersWidth = 62;
            this.Dgrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.Dgrid.Size = new System.Drawing.Size(949, 287);
            this.Dgrid.TabIndex = 18;
            this.Dgrid.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.Dgrid_MouseDoubleClick);
            // 
            // asTypeStringDataGridViewTextBoxColumn
            // 
            this.asTypeStringDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.asTypeStringDataGridViewTextBoxColumn.DataPropertyName = "AsTypeString";
            this.asTypeStringDataGridViewTextBoxColumn.HeaderText = "[نوع سند]";
            this.asTypeStringDataGridViewTextBoxColumn.MinimumWidth = 8;
            this.asTypeStringDataGridViewTextBoxColumn.Name = "asTypeStringDataGridViewTextBoxColumn";
            this.asTypeStringDataGridViewTextBoxColumn.ReadOnly = true;
            this.asTypeStringDataGridViewTextBoxColumn.Width = 85;
            // 
            // dateShDataGridViewTextBoxColumn
            // 
            this.dateShDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dateShDataGridViewTextBoxColumn.DataPropertyName = "DateSh";
            this.dateShDataGridViewTextBoxColumn.HeaderText = "[تاریخ سند]";
            this.dateShDataGridViewTextBoxColumn.MinimumWidth = 8;
            this.dateShDataGridViewTextBoxColumn.Name = "dateShDataGridViewTextBoxColumn";
            this.dateShDataGridViewTextBoxColumn.ReadOnly = true;
            this.dateShDataGridViewTextBoxColumn.Width = 93;
            // 
            // sanadNoDataGridViewTextBoxColumn
            // 
            this.sanadNoDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.sanadNoDataGridViewTextBoxColumn.DataPropertyName = "SanadNo";
            this.sanadNoDataGridViewTextBoxColumn.HeaderText = "[شماره سند]";
            this.sanadNoDataGridViewTextBoxColumn.MinimumWidth = 8;
            this.sanadNoDataGridViewTextBoxColumn.Name = "sanadNoDataGridViewTextBoxColumn";
            this.sanadNoDataGridViewTextBoxColumn.ReadOnly = true;
            this.sanadNoDataGridViewTextBoxColumn.Width = 101;
            // 
            // descriptionDataGridViewTextBoxColumn
            // 
            this.descriptionDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.descriptionDataGridViewTextBoxColumn.DataPropertyName = "Description";
            this.descriptionDataGridViewTextBoxColumn.HeaderText = "[شرح سند]";
            this.descriptionDataGridViewTextBoxColumn.MinimumWidth = 8;
            this.descriptionDataGridViewTextBoxColumn.Name = "descriptionDataGridViewTextBoxColumn";
            this.descriptionDataGridViewTextBoxColumn.ReadOnly = true;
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
            // asGuidDataGridViewTextBoxColumn
            // 
            this.asGuidDataGridViewTextBoxColumn.DataPropertyName = "AsGuid";
            this.asGuidDataGridViewTextBoxColumn.HeaderText = "AsGuid";
            this.asGuidDataGridViewTextBoxColumn.MinimumWidth = 8;
            this.asGuidDataGridViewTextBoxColumn.Name = "asGuidDataGridViewTextBoxColumn";
            this.asGuidDataGridViewTextBoxColumn.ReadOnly = true;
            this.asGuidDataGridViewTextBoxColumn.Visible = false;
            this.asGuidDataGridViewTextBoxColumn.Width = 150;
            // 
            // asTypeDataGridViewTextBoxColumn
            // 
            this.asTypeDataGridViewTextBoxColumn.DataPropertyName = "AsType";
            this.asTypeDataGridViewTextBoxColumn.HeaderText = "AsType";
            this.asTypeDataGridViewTextBoxColumn.MinimumWidth = 8;
            this.asTypeDataGridViewTextBoxColumn.Name = "asTypeDataGridViewTextBoxColumn";
            this.asTypeDataGridViewTextBoxColumn.ReadOnly = true;
            this.asTypeDataGridViewTextBoxColumn.Visible = false;
            this.asTypeDataGridViewTextBoxColumn.Width = 150;
            // 
            // dateDataGridViewTextBoxColumn
            // 
            this.dateDataGridViewTextBoxColumn.DataPropertyName = "Date";
            this.dateDataGridViewTextBoxColumn.HeaderText = "Date";
            this.dateDataGridViewTextBoxColumn.MinimumWidth = 8;
            this.dateDataGridViewTextBoxColumn.Name = "dateDataGridViewTextBoxColumn";
            this.dateDataGridViewTextBoxColumn.ReadOnly = true;
            this.dateDataGridViewTextBoxColumn.Visible = false;
            this.dateDataGridViewTextBoxColumn.Width = 150;
            // 
            // DocumentErrorViewBindingSource
            // 
            this.DocumentErrorViewBindingSource.DataSource = typeof(AccountingDal.Fendador.DocumentWithoutSanadViewModel);
            this.DocumentErrorViewBindingSource.CurrentChanged += new System.EventHandler(this.DocumentErrorViewBindingSource_CurrentChanged);
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "Product";
            this.dataGridViewTextBoxColumn1.HeaderText = "Product";
            this.dataGridViewTextBoxColumn1.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.Visible = false;
            this.dataGridViewTextBoxColumn1.Width = 150;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "RetunedSavedValue";
            this.dataGridViewTextBoxColumn2.HeaderText = "RetunedSavedValue";
            this.dataGridViewTextBoxColumn2.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Visible = false;
            this.dataGridViewTextBoxColumn2.Width = 150;
            // 
            // lblLink
            // 
            this.lblLink.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLink.AutoSize = true;
            this.lblLink.Font = new System.Drawing.Font("B Titr", 10.25F, System.Drawing.FontStyle.Bold);
            this.lblLink.ForeColor = System.Drawing.Color.Black;
            this.lblLink.LinkColor = System.Drawing.Color.Black;
            this.lblLink.Location = new System.Drawing.Point(659, 94);
            this.lblLink.Name = "lblLink";
            this.lblLink.Size = new System.Drawing.Size(305, 24);
            this.lblLink.TabIndex = 66;
            this.lblLink.TabStop = true;
            this.lblLink.Text = "https://help.example/docs/sanaderror";
            this.lblLink.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblLink_LinkClicked);
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("B Titr", 10.25F, System.Drawing.FontStyle.Bold);
            this.label4.ForeColor = System.Drawing.Color.Black;
            this.label4.Location = new System.Drawing.Point(965, 94);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(117, 24);
            this.label4.TabIndex = 67;
            this.label4.Text = "[لینک فایل آموزشی:]";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // frmDocumentError
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1093, 434);
            this.ControlBox = false;
            this.Controls.Add(this.panelEx1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmDocumentError";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmDocumentError_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmDocumentError_KeyDown);
            this.panelEx1.ResumeLayout(false);
            this.panelEx1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Dgrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DocumentErrorViewBindingSource)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
