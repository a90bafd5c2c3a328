namespace AccountingUi.Khazane
{
    partial class frmHavaleRealAmount
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.BTNClose = new FormCustom.UC.UcButtons();
            this.BTNInsert = new FormCustom.UC.UcButtons();
            this.panelEx3 = new DevComponents.DotNetBar.PanelEx();
            this.cmbBankType = new System.Windows.Forms.ComboBox();
            this.lblBankTashkhis = new System.Windows.Forms.Label();
            this.txtAccountInGardesh = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.label3 = new DevComponents.DotNetBar.Controls.Line();
            this.lblRemain = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtRealAccount = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.lblBankName = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label35 = new System.Windows.Forms.Label();
            this.panelEx3.SuspendLayout();
            this.SuspendLayout();
            // 
            // BTNClose
            // 
            this.BTNClose.BackColor = System.Drawing.Color.Transparent;
            this.BTNClose.CornerType = FormCustom.UC.EnButtonCornerType.None;
            this.BTNClose.DisplayText = "[انصراف (Esc)]";
            this.BTNClose.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNClose.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.BTNClose.IsShowMoreDetails = false;
            this.BTNClose.Location = new System.Drawing.Point(5, 174);
            this.BTNClose.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.BTNClose.Name = "BTNClose";
            this.BTNClose.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BTNClose.Size = new System.Drawing.Size(134, 28);
            this.BTNClose.TabIndex = 2;
            this.BTNClose.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.BTNClose.Type = FormCustom.UC.EnButtonType.Cancel;
            this.BTNClose.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.BTNClose_OnClick);
            // 
            // BTNInsert
            // 
            this.BTNInsert.BackColor = System.Drawing.Color.Transparent;
            this.BTNInsert.CornerType = FormCustom.UC.EnButtonCornerType.None;
            this.BTNInsert.DisplayText = "[تایید (F5)]";
            this.BTNInsert.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNInsert.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.BTNInsert.IsShowMoreDetails = false;
            this.BTNInsert.Location = new System.Drawing.Point(209, 174);
            this.BTNInsert.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.BTNInsert.Name = "BTNInsert";
            this.BTNInsert.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BTNInsert.Size = new System.Drawing.Size(164, 28);
            this.BTNInsert.TabIndex = 1;
            this.BTNInsert.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNInsert.Type = FormCustom.UC.EnButtonType.Save;
            this.BTNInsert.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.BTNInsert_OnClick);
            // 
            // panelEx3
            // 
            this.panelEx3.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx3.Controls.Add(this.cmbBankType);
            this.panelEx3.Controls.Add(this.lblBankTashkhis);
            this.panelEx3.Controls.Add(this.txtAccountInGardesh);
            this.panelEx3.Controls.Add(this.label3);
            this.panelEx3.Controls.Add(this.lblRemain);
            this.panelEx3.Controls.Add(this.label1);
            this.panelEx3.Controls.Add(this.txtRealAccount);
            this.panelEx3.Controls.Add(this.lblBankName);
            this.panelEx3.Controls.Add(this.label2);
            this.panelEx3.Controls.Add(this.label35);
            this.panelEx3.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx3.Location = new System.Drawing.Point(5, 4);
            this.panelEx3.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx3.Name = "panelEx3";
            this.panelEx3.Size = new System.Drawing.Size(368, 166);
            this.panelEx3.Style.BackColor1.Color = System.Drawing.Color.White;
            this.panelEx3.Style.BackColor2.Color = System.Drawing.Color.White;
            this.panelEx3.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx3.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(65)))), ((int)(((byte)(81)))), ((int)(((byte)(220)))));
            this.panelEx3.Style.BorderWidth = 2;
            this.panelEx3.Style.CornerDiameter = 10;
            this.panelEx3.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx3.TabIndex = 0;
            // 
            // cmbBankType
            // 
            this.cmbBankType.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cmbBankType.DisplayMember = "Name";
            this.cmbBankType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBankType.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.cmbBankType.FormattingEnabled = true;
            this.cmbBankType.Items.AddRange(new object[] {
            "بد",
            "بس",
            "بی حساب"});
            this.cmbBankType.Location = new System.Drawing.Point(7, 39);
            this.cmbBankType.Name = "cmbBankType";
            this.cmbBankType.Size = new System.Drawing.Size(54, 35);
            this.cmbBankType.TabIndex = 6;
            this.cmbBankType.ValueMember = "Guid";
            this.cmbBankType.SelectedIndexChanged += new System.EventHandler(this.cmbBankType_SelectedIndexChanged);
            // 
            // lblBankTashkhis
            // 
            this.lblBankTashkhis.BackColor = System.Drawing.Color.Transparent;
            this.lblBankTashkhis.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.lblBankTashkhis.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblBankTashkhis.Location = new System.Drawing.Point(21, 74);
            this.lblBankTashkhis.Name = "lblBankTashkhis";
            this.lblBankTashkhis.Size = new System.Drawing.Size(38, 18);
            this.lblBankTashkhis.TabIndex = 193;
            this.lblBankTashkhis.Text = "---";
            this.lblBankTashkhis.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtAccountInGardesh
            // 
            this.txtAccountInGardesh.AllowEmpty = false;
            this.txtAccountInGardesh.BackColor = System.Drawing.Color.White;
            this.txtAccountInGardesh.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.txtAccountInGardesh.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.txtAccountInGardesh.BackcolorTooltip = System.Drawing.Color.Red;
            this.txtAccountInGardesh.CurrencyFormat = "N0";
            this.txtAccountInGardesh.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.txtAccountInGardesh.ForeColor = System.Drawing.Color.Black;
            this.txtAccountInGardesh.ForeColorTooltip = System.Drawing.Color.Black;
            this.txtAccountInGardesh.GetColoresFromSettingDLL = true;
            this.txtAccountInGardesh.HandleKeydown = false;
            this.txtAccountInGardesh.Location = new System.Drawing.Point(65, 71);
            this.txtAccountInGardesh.MaxLength = 19;
            this.txtAccountInGardesh.Name = "txtAccountInGardesh";
            this.txtAccountInGardesh.ReadOnly = true;
            this.txtAccountInGardesh.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.txtAccountInGardesh.SendShiftTabAfterDown = false;
            this.txtAccountInGardesh.SendShiftTabAfterEnter = false;
            this.txtAccountInGardesh.SendTabAfterEnter = false;
            this.txtAccountInGardesh.SendTabAfterUP = false;
            this.txtAccountInGardesh.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.Both;
            this.txtAccountInGardesh.ShowToolTipText = true;
            this.txtAccountInGardesh.Size = new System.Drawing.Size(185, 35);
            this.txtAccountInGardesh.TabIndex = 1;
            this.txtAccountInGardesh.Text = "0";
            this.txtAccountInGardesh.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.txtAccountInGardesh.ToolTipPostFix = "";
            this.txtAccountInGardesh.TootTipDelay = 10000;
            this.txtAccountInGardesh.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.label3.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label3.Location = new System.Drawing.Point(21, 99);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(324, 18);
            this.label3.TabIndex = 192;
            this.label3.Text = "موجودی در گردش:";
            // 
            // lblRemain
            // 
            this.lblRemain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblRemain.BackColor = System.Drawing.Color.Transparent;
            this.lblRemain.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.lblRemain.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblRemain.Location = new System.Drawing.Point(7, 120);
            this.lblRemain.Name = "lblRemain";
            this.lblRemain.Size = new System.Drawing.Size(350, 32);
            this.lblRemain.TabIndex = 192;
            this.lblRemain.Text = "00";
            this.lblRemain.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.label1.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label1.Location = new System.Drawing.Point(248, 74);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(178, 28);
            this.label1.TabIndex = 192;
            this.label1.Text = "موجودی در گردش:[";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtRealAccount
            // 
            this.txtRealAccount.AllowEmpty = false;
            this.txtRealAccount.BackColor = System.Drawing.Color.White;
            this.txtRealAccount.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.txtRealAccount.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.txtRealAccount.BackcolorTooltip = System.Drawing.Color.Red;
            this.txtRealAccount.CurrencyFormat = "N0";
            this.txtRealAccount.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.txtRealAccount.ForeColor = System.Drawing.Color.Black;
            this.txtRealAccount.ForeColorTooltip = System.Drawing.Color.Black;
            this.txtRealAccount.GetColoresFromSettingDLL = true;
            this.txtRealAccount.HandleKeydown = false;
            this.txtRealAccount.Location = new System.Drawing.Point(65, 39);
            this.txtRealAccount.MaxLength = 19;
            this.txtRealAccount.Name = "txtRealAccount";
            this.txtRealAccount.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.txtRealAccount.SendShiftTabAfterDown = false;
            this.txtRealAccount.SendShiftTabAfterEnter = false;
            this.txtRealAccount.SendTabAfterEnter = false;
            this.txtRealAccount.SendTabAfterUP = false;
            this.txtRealAccount.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.Both;
            this.txtRealAccount.ShowToolTipText = true;
            this.txtRealAccount.Size = new System.Drawing.Size(185, 35);
            this.txtRealAccount.TabIndex = 0;
            this.txtRealAccount.Text = "0";
            this.txtRealAccount.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.txtRealAccount.ToolTipPostFix = "";
            this.txtRealAccount.TootTipDelay = 10000;
            this.txtRealAccount.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.txtRealAccount.ValueChanged += new System.EventHandler(this.txtRealAccount_ValueChanged);
            this.txtRealAccount.TextChanged += new System.EventHandler(this.txtRealAccount_TextChanged);
            // 
            // lblBankName
            // 
            this.lblBankName.BackColor = System.Drawing.Color.Transparent;
            this.lblBankName.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.lblBankName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblBankName.Location = new System.Drawing.Point(21, 14);
            this.lblBankName.Name = "lblBankName";
            this.lblBankName.Size = new System.Drawing.Size(232, 18);
            this.lblBankName.TabIndex = 192;
            this.lblBankName.Text = "---";
            this.lblBankName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.label2.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label2.Location = new System.Drawing.Point(305, 14);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(99, 28);
            this.label2.TabIndex = 192;
            this.label2.Text = "[نام بانک:]";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label35
            // 
            this.label35.AutoSize = true;
            this.label35.BackColor = System.Drawing.Color.Transparent;
            this.label35.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.label35.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.label35.Location = new System.Drawing.Point(268, 42);
            this.label35.Name = "label35";
            this.label35.Size = new System.Drawing.Size(154, 28);
            this.label35.TabIndex = 192;
            this.label35.Text = "[موجودی واقعی:]";
            this.label35.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // frmHavaleRealAmount
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 30F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(377, 206);
            this.Controls.Add(this.BTNClose);
            this.Controls.Add(this.BTNInsert);
            this.Controls.Add(this.panelEx3);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmHavaleRealAmount";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmHavaleRealAmount_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmHavaleRealAmount_KeyDown);
            this.panelEx3.ResumeLayout(false);
            this.panelEx3.PerformLayout();
            this.ResumeLayout(false);

        }

        private FormCustom.UC.UcButtons BTNClose;
        private FormCustom.UC.UcButtons BTNInsert;
        private DevComponents.DotNetBar.PanelEx panelEx3;
        internal FormCustom.CurrencyTextBox.TextBoxFa txtRealAccount;
        internal System.Windows.Forms.Label label35;
        internal FormCustom.CurrencyTextBox.TextBoxFa txtAccountInGardesh;
        internal System.Windows.Forms.Label label1;
        internal System.Windows.Forms.Label lblBankName;
        internal System.Windows.Forms.Label label2;
        internal System.Windows.Forms.Label lblBankTashkhis;
        internal System.Windows.Forms.ComboBox cmbBankType;
        internal DevComponents.DotNetBar.Controls.Line label3;
        internal System.Windows.Forms.Label lblRemain;
    }
}
