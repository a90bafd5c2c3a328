namespace AccountingUi.WizardForms
{
    partial class frmValidMaliYearNew
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ucGroupBox1 = new FormCustom.UC.UcGroupBox();
            this.cmbCompany = new System.Windows.Forms.ComboBox();
            this.CompanyBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.cmbMaliYear = new System.Windows.Forms.ComboBox();
            this.MaliYearBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.label5 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnCreatFiscalYear = new FormCustom.UC.UcButtons();
            this.btnCancel = new FormCustom.UC.UcButtons();
            this.btnSelectFiscalYear = new FormCustom.UC.UcButtons();
            this.txtConnection = new System.Windows.Forms.TextBox();
            this.btnSelectCompany = new FormCustom.UC.UcButtons();
            this.btnSelectNew = new FormCustom.UC.UcButtons();
            ((System.ComponentModel.ISupportInitialize)(this.CompanyBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.MaliYearBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // ucGroupBox1
            // 
            this.ucGroupBox1.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox1.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGroupBox1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox1.HeadHeight = 40;
            this.ucGroupBox1.IsShowHeader = false;
            this.ucGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.ucGroupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox1.Name = "ucGroupBox1";
            this.ucGroupBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox1.Size = new System.Drawing.Size(337, 315);
            this.ucGroupBox1.TabIndex = 0;
            this.ucGroupBox1.Title = "        عنوان";
            // 
            // cmbCompany
            // 
            this.cmbCompany.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbCompany.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmbCompany.DataSource = this.CompanyBindingSource;
            this.cmbCompany.DisplayMember = "Name";
            this.cmbCompany.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCompany.FormattingEnabled = true;
            this.cmbCompany.Location = new System.Drawing.Point(50, 15);
            this.cmbCompany.Name = "cmbCompany";
            this.cmbCompany.Size = new System.Drawing.Size(201, 28);
            this.cmbCompany.TabIndex = 4;
            this.cmbCompany.ValueMember = "Guid";
            // 
            // CompanyBindingSource
            // 
            this.CompanyBindingSource.DataSource = typeof(AccountingDal.SqlServerMaliYearClass.SqlCompany);
            this.CompanyBindingSource.CurrentChanged += new System.EventHandler(this.CompanyBindingSource_CurrentChanged);
            // 
            // cmbMaliYear
            // 
            this.cmbMaliYear.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbMaliYear.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmbMaliYear.DataSource = this.MaliYearBindingSource;
            this.cmbMaliYear.DisplayMember = "MaliYearNameForDisplay";
            this.cmbMaliYear.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMaliYear.FormattingEnabled = true;
            this.cmbMaliYear.Location = new System.Drawing.Point(12, 48);
            this.cmbMaliYear.Name = "cmbMaliYear";
            this.cmbMaliYear.Size = new System.Drawing.Size(239, 28);
            this.cmbMaliYear.TabIndex = 5;
            this.cmbMaliYear.ValueMember = "Guid";
            // 
            // MaliYearBindingSource
            // 
            this.MaliYearBindingSource.DataSource = typeof(AccountingDal.SqlServerMaliYearClass.SqlMaliYears);
            this.MaliYearBindingSource.CurrentChanged += new System.EventHandler(this.MaliYearBindingSource_CurrentChanged);
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.label5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.label5.Location = new System.Drawing.Point(271, 18);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(54, 20);
            this.label5.TabIndex = 6;
            this.label5.Text = "[شرکت]:";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.label1.Location = new System.Drawing.Point(257, 51);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(68, 20);
            this.label1.TabIndex = 6;
            this.label1.Text = "[دوره مالی]:";
            // 
            // btnCreatFiscalYear
            // 
            this.btnCreatFiscalYear.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCreatFiscalYear.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.btnCreatFiscalYear.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            this.btnCreatFiscalYear.DisplayText = "[ایجاد دوره مالی]";
            this.btnCreatFiscalYear.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnCreatFiscalYear.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnCreatFiscalYear.Id = 0;
            this.btnCreatFiscalYear.IsShowMoreDetails = false;
            this.btnCreatFiscalYear.Location = new System.Drawing.Point(12, 239);
            this.btnCreatFiscalYear.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnCreatFiscalYear.Name = "btnCreatFiscalYear";
            this.btnCreatFiscalYear.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnCreatFiscalYear.Size = new System.Drawing.Size(309, 33);
            this.btnCreatFiscalYear.TabIndex = 7;
            this.btnCreatFiscalYear.TitleFont = new System.Drawing.Font("B Yekan", 12F);
            this.btnCreatFiscalYear.Type = FormCustom.UC.EnButtonType.Primary;
            this.btnCreatFiscalYear.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnCreatFiscalYear_OnClick);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.btnCancel.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            this.btnCancel.DisplayText = "[انصراف]";
            this.btnCancel.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnCancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnCancel.Id = 0;
            this.btnCancel.IsShowMoreDetails = false;
            this.btnCancel.Location = new System.Drawing.Point(12, 274);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnCancel.Size = new System.Drawing.Size(309, 33);
            this.btnCancel.TabIndex = 8;
            this.btnCancel.TitleFont = new System.Drawing.Font("B Yekan", 12F);
            this.btnCancel.Type = FormCustom.UC.EnButtonType.Default;
            this.btnCancel.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnCancel_OnClick);
            // 
            // btnSelectFiscalYear
            // 
            this.btnSelectFiscalYear.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelectFiscalYear.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.btnSelectFiscalYear.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            this.btnSelectFiscalYear.DisplayText = "[انتخاب دوره مالی]";
            this.btnSelectFiscalYear.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSelectFiscalYear.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnSelectFiscalYear.Id = 0;
            this.btnSelectFiscalYear.IsShowMoreDetails = false;
            this.btnSelectFiscalYear.Location = new System.Drawing.Point(12, 203);
            this.btnSelectFiscalYear.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnSelectFiscalYear.Name = "btnSelectFiscalYear";
            this.btnSelectFiscalYear.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnSelectFiscalYear.Size = new System.Drawing.Size(309, 33);
            this.btnSelectFiscalYear.TabIndex = 7;
            this.btnSelectFiscalYear.TitleFont = new System.Drawing.Font("B Yekan", 12F);
            this.btnSelectFiscalYear.Type = FormCustom.UC.EnButtonType.Primary;
            this.btnSelectFiscalYear.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnSelectFiscalYear_OnClick);
            // 
            // txtConnection
            // 
            this.txtConnection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtConnection.Enabled = false;
            this.txtConnection.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(98)))), ((int)(((byte)(116)))), ((int)(((byte)(125)))));
            this.txtConnection.Location = new System.Drawing.Point(12, 82);
            this.txtConnection.Multiline = true;
            this.txtConnection.Name = "txtConnection";
            this.txtConnection.ReadOnly = true;
            this.txtConnection.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtConnection.Size = new System.Drawing.Size(239, 109);
            this.txtConnection.TabIndex = 9;
            this.txtConnection.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // btnSelectCompany
            // 
            this.btnSelectCompany.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.btnSelectCompany.CornerType = FormCustom.UC.EnButtonCornerType.Rectangle;
            this.btnSelectCompany.DisplayText = "...";
            this.btnSelectCompany.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSelectCompany.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnSelectCompany.Id = 0;
            this.btnSelectCompany.IsShowMoreDetails = true;
            this.btnSelectCompany.Location = new System.Drawing.Point(12, 15);
            this.btnSelectCompany.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnSelectCompany.Name = "btnSelectCompany";
            this.btnSelectCompany.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnSelectCompany.Size = new System.Drawing.Size(31, 28);
            this.btnSelectCompany.TabIndex = 7;
            this.btnSelectCompany.TitleFont = new System.Drawing.Font("B Yekan", 12F);
            this.btnSelectCompany.Type = FormCustom.UC.EnButtonType.Primary;
            this.btnSelectCompany.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnSelectCompany_OnClick);
            // 
            // btnSelectNew
            // 
            this.btnSelectNew.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSelectNew.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.btnSelectNew.CornerType = FormCustom.UC.EnButtonCornerType.Round;
            this.btnSelectNew.DisplayText = "[انتخاب دوره مالی]";
            this.btnSelectNew.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSelectNew.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnSelectNew.Id = 0;
            this.btnSelectNew.IsShowMoreDetails = false;
            this.btnSelectNew.Location = new System.Drawing.Point(12, 203);
            this.btnSelectNew.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnSelectNew.Name = "btnSelectNew";
            this.btnSelectNew.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnSelectNew.Size = new System.Drawing.Size(309, 69);
            this.btnSelectNew.TabIndex = 10;
            this.btnSelectNew.TitleFont = new System.Drawing.Font("B Yekan", 12F);
            this.btnSelectNew.Type = FormCustom.UC.EnButtonType.Primary;
            this.btnSelectNew.Visible = false;
            this.btnSelectNew.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnSelectNew_OnClick);
            // 
            // frmValidMaliYearNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(337, 315);
            this.Controls.Add(this.btnSelectNew);
            this.Controls.Add(this.txtConnection);
            this.Controls.Add(this.btnSelectCompany);
            this.Controls.Add(this.btnSelectFiscalYear);
            this.Controls.Add(this.btnCreatFiscalYear);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.cmbCompany);
            this.Controls.Add(this.cmbMaliYear);
            this.Controls.Add(this.ucGroupBox1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmValidMaliYearNew";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[انتخاب دوره مالی]";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmValidMaliYearNew_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmValidMaliYearNew_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.CompanyBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.MaliYearBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private FormCustom.UC.UcGroupBox ucGroupBox1;
        private System.Windows.Forms.ComboBox cmbCompany;
        internal System.Windows.Forms.BindingSource CompanyBindingSource;
        private System.Windows.Forms.ComboBox cmbMaliYear;
        internal System.Windows.Forms.BindingSource MaliYearBindingSource;
        internal System.Windows.Forms.Label label5;
        internal System.Windows.Forms.Label label1;
        private FormCustom.UC.UcButtons btnCreatFiscalYear;
        private FormCustom.UC.UcButtons btnCancel;
        private FormCustom.UC.UcButtons btnSelectFiscalYear;
        private System.Windows.Forms.TextBox txtConnection;
        private FormCustom.UC.UcButtons btnSelectCompany;
        private FormCustom.UC.UcButtons btnSelectNew;
    }
}
