namespace AccountingUi.Note
{
    partial class frmNoteGroup
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmNoteGroup));
            this.btnCancel = new DevComponents.DotNetBar.ButtonX();
            this.btnOK = new DevComponents.DotNetBar.ButtonX();
            this.GPB1 = new System.Windows.Forms.GroupBox();
            this.CB_GRP_Farei = new System.Windows.Forms.CheckBox();
            this.CMBGP = new System.Windows.Forms.ComboBox();
            this.NoteGroupBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.TXTName = new System.Windows.Forms.TextBox();
            this.Label1 = new System.Windows.Forms.Label();
            this.GPB1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NoteGroupBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
            this.btnCancel.Location = new System.Drawing.Point(5, 87);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(90, 33);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.TabStop = false;
            this.btnCancel.Text = "[لغو (ESC)]";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOK.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnOK.Image = ((System.Drawing.Image)(resources.GetObject("btnOK.Image")));
            this.btnOK.Location = new System.Drawing.Point(101, 87);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(90, 33);
            this.btnOK.Style = DevComponents.DotNetBar.eDotNetBarStyle.OfficeMobile2014;
            this.btnOK.TabIndex = 7;
            this.btnOK.TabStop = false;
            this.btnOK.Text = "[ثبت (F5)]";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // GPB1
            // 
            this.GPB1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.GPB1.BackColor = System.Drawing.Color.Transparent;
            this.GPB1.Controls.Add(this.CB_GRP_Farei);
            this.GPB1.Controls.Add(this.CMBGP);
            this.GPB1.Controls.Add(this.TXTName);
            this.GPB1.Controls.Add(this.Label1);
            this.GPB1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.GPB1.Location = new System.Drawing.Point(5, 5);
            this.GPB1.Name = "GPB1";
            this.GPB1.Size = new System.Drawing.Size(462, 76);
            this.GPB1.TabIndex = 6;
            this.GPB1.TabStop = false;
            this.GPB1.Text = "[مشخصات عمومی]";
            // 
            // CB_GRP_Farei
            // 
            this.CB_GRP_Farei.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CB_GRP_Farei.Location = new System.Drawing.Point(372, 18);
            this.CB_GRP_Farei.Name = "CB_GRP_Farei";
            this.CB_GRP_Farei.Size = new System.Drawing.Size(84, 21);
            this.CB_GRP_Farei.TabIndex = 0;
            this.CB_GRP_Farei.Text = "[گروه اصلی:]";
            this.CB_GRP_Farei.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.CB_GRP_Farei.UseVisualStyleBackColor = true;
            this.CB_GRP_Farei.CheckedChanged += new System.EventHandler(this.CB_GRP_Farei_CheckedChanged);
            // 
            // CMBGP
            // 
            this.CMBGP.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.CMBGP.DataSource = this.NoteGroupBindingSource;
            this.CMBGP.DisplayMember = "Name";
            this.CMBGP.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.CMBGP.FormattingEnabled = true;
            this.CMBGP.Location = new System.Drawing.Point(10, 18);
            this.CMBGP.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.CMBGP.Name = "CMBGP";
            this.CMBGP.Size = new System.Drawing.Size(356, 21);
            this.CMBGP.TabIndex = 0;
            this.CMBGP.ValueMember = "Guid";
            // 
            // NoteGroupBindingSource
            // 
            this.NoteGroupBindingSource.DataSource = typeof(EntityCache.Business.Accounting.Note.NoteGroupBusiness);
            // 
            // TXTName
            // 
            this.TXTName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTName.Location = new System.Drawing.Point(10, 46);
            this.TXTName.Name = "TXTName";
            this.TXTName.Size = new System.Drawing.Size(356, 21);
            this.TXTName.TabIndex = 3;
            this.TXTName.Enter += new System.EventHandler(this.TXTName_Enter);
            this.TXTName.Leave += new System.EventHandler(this.TXTName_Leave);
            // 
            // Label1
            // 
            this.Label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Label1.Location = new System.Drawing.Point(372, 46);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(84, 21);
            this.Label1.TabIndex = 2;
            this.Label1.Text = "[عنوان گروه :]";
            this.Label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // frmNoteGroup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(475, 132);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.GPB1);
            this.KeyPreview = true;
            this.Name = "frmNoteGroup";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.frmNoteGroup_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmNoteGroup_KeyDown);
            this.GPB1.ResumeLayout(false);
            this.GPB1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NoteGroupBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        internal DevComponents.DotNetBar.ButtonX btnCancel;
        internal DevComponents.DotNetBar.ButtonX btnOK;
        internal System.Windows.Forms.GroupBox GPB1;
        internal System.Windows.Forms.CheckBox CB_GRP_Farei;
        internal System.Windows.Forms.ComboBox CMBGP;
        internal System.Windows.Forms.TextBox TXTName;
        internal System.Windows.Forms.Label Label1;
        internal System.Windows.Forms.BindingSource NoteGroupBindingSource;
    }
}
