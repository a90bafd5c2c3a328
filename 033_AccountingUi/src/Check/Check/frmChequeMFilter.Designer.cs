using FormCustom;

namespace AccountingUi.Check.Check
{
    partial class frmChequeMFilter : AccountingBaseForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            ucGroupBox1 = new FormCustom.UC.UcGroupBox();
            label2 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            txtPardazandeName = new Desc.DescriptionTextBox(components);
            btnSearchPardazande = new FormCustom.UC.UcButtons();
            cmbBankSandouq = new FormCustom.ExtendedControls.CustomeComboBox();
            TafsilBindingSource = new System.Windows.Forms.BindingSource(components);
            btnCancel = new FormCustom.UC.UcButtons();
            btnFinish = new FormCustom.UC.UcButtons();
            cmbSayadyRegistered = new FormCustom.ExtendedControls.CustomeComboBox();
            ((System.ComponentModel.ISupportInitialize)TafsilBindingSource).BeginInit();
            SuspendLayout();
            // 
            // ucGroupBox1
            // 
            ucGroupBox1.BackColor = System.Drawing.Color.Transparent;
            ucGroupBox1.DisplayFont = new System.Drawing.Font("B Yekan", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            ucGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            ucGroupBox1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            ucGroupBox1.HeadHeight = 35;
            ucGroupBox1.IsShowHeader = true;
            ucGroupBox1.Location = new System.Drawing.Point(0, 0);
            ucGroupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            ucGroupBox1.Name = "ucGroupBox1";
            ucGroupBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            ucGroupBox1.Size = new System.Drawing.Size(351, 324);
            ucGroupBox1.TabIndex = 0;
            ucGroupBox1.Title = "[جستجوی پیشرفته در اسناد دریافتنی]";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            label2.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            label2.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            label2.Location = new System.Drawing.Point(280, 47);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(65, 20);
            label2.TabIndex = 65;
            label2.Text = "[پردازنده:]";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.BackColor = System.Drawing.Color.FromArgb(249, 250, 255);
            label3.Font = new System.Drawing.Font("B Yekan", 9.75F);
            label3.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            label3.Location = new System.Drawing.Point(277, 78);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(65, 20);
            label3.TabIndex = 65;
            label3.Text = "[محل چک:]";
            label3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtPardazandeName
            // 
            txtPardazandeName.ContextGuid = null;
            txtPardazandeName.Dest = null;
            txtPardazandeName.DestType = PacketParser.Entities.TicketTargetEnum.None;
            txtPardazandeName.Enabled = false;
            txtPardazandeName.Font = new System.Drawing.Font("B Yekan", 9.75F);
            txtPardazandeName.ForeColor = System.Drawing.Color.FromArgb(106, 123, 132);
            txtPardazandeName.Location = new System.Drawing.Point(57, 44);
            txtPardazandeName.Name = "txtPardazandeName";
            txtPardazandeName.ReadOnly = true;
            txtPardazandeName.Section = PacketParser.Entities.DescSection.None;
            txtPardazandeName.Size = new System.Drawing.Size(214, 27);
            txtPardazandeName.Src = null;
            txtPardazandeName.SrcType = PacketParser.Entities.TicketTargetEnum.None;
            txtPardazandeName.TabIndex = 201;
            txtPardazandeName.TabStop = false;
            // 
            // btnSearchPardazande
            // 
            btnSearchPardazande.BackColor = System.Drawing.Color.Transparent;
            btnSearchPardazande.CornerType = UC.EnButtonCornerType.LeftBottom;
            btnSearchPardazande.Cursor = System.Windows.Forms.Cursors.Hand;
            btnSearchPardazande.DisplayText = "...";
            btnSearchPardazande.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btnSearchPardazande.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            btnSearchPardazande.IsShowMoreDetails = true;
            btnSearchPardazande.Location = new System.Drawing.Point(13, 44);
            btnSearchPardazande.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            btnSearchPardazande.Name = "btnSearchPardazande";
            btnSearchPardazande.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            btnSearchPardazande.Size = new System.Drawing.Size(37, 26);
            btnSearchPardazande.TabIndex = 202;
            btnSearchPardazande.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btnSearchPardazande.Type = UC.EnButtonType.Normal;
            btnSearchPardazande.OnClick += btnSearchPardazande_OnClick;
            // 
            // cmbBankSandouq
            // 
            cmbBankSandouq.Cursor = System.Windows.Forms.Cursors.Hand;
            cmbBankSandouq.DataSource = TafsilBindingSource;
            cmbBankSandouq.DisplayMember = "Name";
            cmbBankSandouq.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbBankSandouq.Font = new System.Drawing.Font("B Yekan", 9.75F);
            cmbBankSandouq.FormattingEnabled = true;
            cmbBankSandouq.Location = new System.Drawing.Point(13, 75);
            cmbBankSandouq.Name = "cmbBankSandouq";
            cmbBankSandouq.Size = new System.Drawing.Size(258, 28);
            cmbBankSandouq.TabIndex = 203;
            cmbBankSandouq.ValueMember = "Guid";
            // 
            // TafsilBindingSource
            // 
            TafsilBindingSource.DataSource = typeof(EntityCache.Business.Accounting.TafsilBusiness);
            // 
            // btnCancel
            // 
            btnCancel.BackColor = System.Drawing.Color.Transparent;
            btnCancel.CornerType = UC.EnButtonCornerType.All;
            btnCancel.DisplayText = "[انصراف (Esc)]";
            btnCancel.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btnCancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            btnCancel.IsShowMoreDetails = false;
            btnCancel.Location = new System.Drawing.Point(13, 284);
            btnCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            btnCancel.Name = "btnCancel";
            btnCancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            btnCancel.Size = new System.Drawing.Size(324, 30);
            btnCancel.TabIndex = 207;
            btnCancel.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btnCancel.Type = UC.EnButtonType.Normal;
            btnCancel.OnClick += btnCancel_OnClick;
            // 
            // btnFinish
            // 
            btnFinish.BackColor = System.Drawing.Color.Transparent;
            btnFinish.CornerType = UC.EnButtonCornerType.All;
            btnFinish.DisplayText = "[اعمال فیلتر (F5)]";
            btnFinish.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btnFinish.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            btnFinish.IsShowMoreDetails = false;
            btnFinish.Location = new System.Drawing.Point(13, 244);
            btnFinish.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            btnFinish.Name = "btnFinish";
            btnFinish.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            btnFinish.Size = new System.Drawing.Size(324, 30);
            btnFinish.TabIndex = 206;
            btnFinish.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btnFinish.Type = UC.EnButtonType.Special;
            btnFinish.OnClick += btnFinish_OnClick;
            // 
            // cmbSayadyRegistered
            // 
            cmbSayadyRegistered.Cursor = System.Windows.Forms.Cursors.Hand;
            cmbSayadyRegistered.DisplayMember = "Name";
            cmbSayadyRegistered.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cmbSayadyRegistered.Font = new System.Drawing.Font("B Yekan", 9.75F);
            cmbSayadyRegistered.FormattingEnabled = true;
            cmbSayadyRegistered.Items.AddRange(new object[] { "همه چک ها", "چک هایی که در سامانه صیادی ثبت شده اند", "چک هایی که در سامانه صیادی ثبت نشده اند" });
            cmbSayadyRegistered.Location = new System.Drawing.Point(13, 107);
            cmbSayadyRegistered.Name = "cmbSayadyRegistered";
            cmbSayadyRegistered.Size = new System.Drawing.Size(258, 28);
            cmbSayadyRegistered.TabIndex = 203;
            cmbSayadyRegistered.ValueMember = "Guid";
            // 
            // frmChequeMFilter
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(351, 324);
            Controls.Add(btnCancel);
            Controls.Add(btnFinish);
            Controls.Add(cmbSayadyRegistered);
            Controls.Add(cmbBankSandouq);
            Controls.Add(btnSearchPardazande);
            Controls.Add(txtPardazandeName);
            Controls.Add(label3);
            Controls.Add(label2);
            Controls.Add(ucGroupBox1);
            Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmChequeMFilter";
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            FormClosed += frmChequeMFilter_FormClosed;
            KeyDown += frmChequeMFilter_KeyDown;
            ((System.ComponentModel.ISupportInitialize)(TafsilBindingSource)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private UC.UcGroupBox ucGroupBox1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        internal Desc.DescriptionTextBox txtPardazandeName;
        private UC.UcButtons btnSearchPardazande;
        internal FormCustom.ExtendedControls.CustomeComboBox cmbBankSandouq;
        private UC.UcButtons btnCancel;
        private UC.UcButtons btnFinish;
        private System.Windows.Forms.BindingSource TafsilBindingSource;
        internal FormCustom.ExtendedControls.CustomeComboBox cmbSayadyRegistered;
    }
}
