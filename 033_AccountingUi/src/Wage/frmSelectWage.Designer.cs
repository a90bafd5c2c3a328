namespace AccountingUi.Wage
{
    partial class frmSelectWage
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.pnlPublicInfoMaster = new DevComponents.DotNetBar.PanelEx();
            this.txtPrice = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.label3 = new System.Windows.Forms.Label();
            this.btnStartNode = new FormCustom.UC.UcButtons();
            this.lblTypeName = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.UcDebitSelector = new AccountingUi.Hesab.Forms.UC.MoeinTafsilSelect.UCMoeinTafsilSelectorVertical();
            this.btnSabt = new FormCustom.UC.UcButtons();
            this.btn_cancel = new FormCustom.UC.UcButtons();
            this.pnlPublicInfoMaster.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlPublicInfoMaster
            // 
            this.pnlPublicInfoMaster.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlPublicInfoMaster.CanvasColor = System.Drawing.Color.Transparent;
            this.pnlPublicInfoMaster.Controls.Add(this.txtPrice);
            this.pnlPublicInfoMaster.Controls.Add(this.label3);
            this.pnlPublicInfoMaster.Controls.Add(this.btnStartNode);
            this.pnlPublicInfoMaster.Controls.Add(this.lblTypeName);
            this.pnlPublicInfoMaster.Controls.Add(this.label6);
            this.pnlPublicInfoMaster.Controls.Add(this.UcDebitSelector);
            this.pnlPublicInfoMaster.DisabledBackColor = System.Drawing.Color.Empty;
            this.pnlPublicInfoMaster.Location = new System.Drawing.Point(3, 3);
            this.pnlPublicInfoMaster.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pnlPublicInfoMaster.Name = "pnlPublicInfoMaster";
            this.pnlPublicInfoMaster.Size = new System.Drawing.Size(401, 144);
            this.pnlPublicInfoMaster.Style.BackColor1.Color = System.Drawing.Color.White;
            this.pnlPublicInfoMaster.Style.BackColor2.Color = System.Drawing.Color.White;
            this.pnlPublicInfoMaster.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.pnlPublicInfoMaster.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(65)))), ((int)(((byte)(81)))), ((int)(((byte)(220)))));
            this.pnlPublicInfoMaster.Style.BorderWidth = 2;
            this.pnlPublicInfoMaster.Style.CornerDiameter = 10;
            this.pnlPublicInfoMaster.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.pnlPublicInfoMaster.TabIndex = 4;
            // 
            // txtPrice
            // 
            this.txtPrice.AllowEmpty = true;
            this.txtPrice.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPrice.BackColor = System.Drawing.Color.White;
            this.txtPrice.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.txtPrice.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.txtPrice.BackcolorTooltip = System.Drawing.Color.Red;
            this.txtPrice.CurrencyFormat = "N0";
            this.txtPrice.Font = new System.Drawing.Font("B Mitra", 9.75F, System.Drawing.FontStyle.Bold);
            this.txtPrice.ForeColor = System.Drawing.Color.Black;
            this.txtPrice.ForeColorTooltip = System.Drawing.Color.Black;
            this.txtPrice.GetColoresFromSettingDLL = true;
            this.txtPrice.HandleKeydown = false;
            this.txtPrice.Location = new System.Drawing.Point(10, 107);
            this.txtPrice.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtPrice.MaxLength = 19;
            this.txtPrice.Name = "txtPrice";
            this.txtPrice.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.txtPrice.SendShiftTabAfterDown = true;
            this.txtPrice.SendShiftTabAfterEnter = true;
            this.txtPrice.SendTabAfterEnter = true;
            this.txtPrice.SendTabAfterUP = true;
            this.txtPrice.ShowHorofi = FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi.Both;
            this.txtPrice.ShowToolTipText = true;
            this.txtPrice.Size = new System.Drawing.Size(312, 27);
            this.txtPrice.TabIndex = 106;
            this.txtPrice.Text = "0";
            this.txtPrice.ToolTipFont = new System.Drawing.Font("B Traffic", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.txtPrice.ToolTipPostFix = "";
            this.txtPrice.TootTipDelay = 10000;
            this.txtPrice.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // label3
            // 
            this.label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.label3.Location = new System.Drawing.Point(324, 111);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(70, 19);
            this.label3.TabIndex = 107;
            this.label3.Text = "مبلغ کارمزد:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnStartNode
            // 
            this.btnStartNode.BackColor = System.Drawing.Color.Transparent;
            this.btnStartNode.CornerType = FormCustom.UC.EnButtonCornerType.Circle;
            this.btnStartNode.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnStartNode.DisplayText = "...";
            this.btnStartNode.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnStartNode.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnStartNode.IsShowMoreDetails = true;
            this.btnStartNode.Location = new System.Drawing.Point(10, 9);
            this.btnStartNode.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnStartNode.Name = "btnStartNode";
            this.btnStartNode.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnStartNode.Size = new System.Drawing.Size(29, 26);
            this.btnStartNode.TabIndex = 105;
            this.btnStartNode.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnStartNode.Type = FormCustom.UC.EnButtonType.Normal;
            this.btnStartNode.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnStartNode_OnClick);
            // 
            // lblTypeName
            // 
            this.lblTypeName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTypeName.BackColor = System.Drawing.Color.Transparent;
            this.lblTypeName.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.lblTypeName.Location = new System.Drawing.Point(18, 12);
            this.lblTypeName.Name = "lblTypeName";
            this.lblTypeName.Size = new System.Drawing.Size(297, 19);
            this.lblTypeName.TabIndex = 74;
            this.lblTypeName.Text = "---";
            this.lblTypeName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label6
            // 
            this.label6.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Font = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.label6.Location = new System.Drawing.Point(318, 12);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(83, 19);
            this.label6.TabIndex = 74;
            this.label6.Text = "عنوان عملیات:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // UcDebitSelector
            // 
            this.UcDebitSelector.BackColor = System.Drawing.Color.Transparent;
            this.UcDebitSelector.CustomerMotefareghe = false;
            this.UcDebitSelector.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.UcDebitSelector.Location = new System.Drawing.Point(6, 39);
            this.UcDebitSelector.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.UcDebitSelector.MoeinTitle = "معین طرف حساب (Alt+م):";
            this.UcDebitSelector.Name = "UcDebitSelector";
            this.UcDebitSelector.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcDebitSelector.Size = new System.Drawing.Size(385, 59);
            this.UcDebitSelector.TabIndex = 0;
            this.UcDebitSelector.TafsilTitle = "تفصیلی طرف حساب (Alt+ت):";
            this.UcDebitSelector.TitleFont = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.UcDebitSelector.Type = PacketParser.Entities.Document.None;
            // 
            // btnSabt
            // 
            this.btnSabt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSabt.BackColor = System.Drawing.Color.Transparent;
            this.btnSabt.CornerType = FormCustom.UC.EnButtonCornerType.Rounded;
            this.btnSabt.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnSabt.DisplayText = "تایید (F5)";
            this.btnSabt.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSabt.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnSabt.IsShowMoreDetails = false;
            this.btnSabt.Location = new System.Drawing.Point(236, 153);
            this.btnSabt.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnSabt.Name = "btnSabt";
            this.btnSabt.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnSabt.Size = new System.Drawing.Size(168, 30);
            this.btnSabt.TabIndex = 8;
            this.btnSabt.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSabt.Type = FormCustom.UC.EnButtonType.Save;
            this.btnSabt.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnSabt_OnClick);
            // 
            // btn_cancel
            // 
            this.btn_cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btn_cancel.BackColor = System.Drawing.Color.Transparent;
            this.btn_cancel.CornerType = FormCustom.UC.EnButtonCornerType.Rounded;
            this.btn_cancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btn_cancel.DisplayText = "انصراف (Esc)";
            this.btn_cancel.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn_cancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btn_cancel.IsShowMoreDetails = false;
            this.btn_cancel.Location = new System.Drawing.Point(9, 153);
            this.btn_cancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btn_cancel.Name = "btn_cancel";
            this.btn_cancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btn_cancel.Size = new System.Drawing.Size(156, 30);
            this.btn_cancel.TabIndex = 9;
            this.btn_cancel.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btn_cancel.Type = FormCustom.UC.EnButtonType.Normal;
            this.btn_cancel.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn_cancel_OnClick);
            // 
            // frmSelectWage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(407, 195);
            this.Controls.Add(this.btn_cancel);
            this.Controls.Add(this.btnSabt);
            this.Controls.Add(this.pnlPublicInfoMaster);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSelectWage";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmSelectWage_FormClosing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmSelectWage_KeyDown);
            this.pnlPublicInfoMaster.ResumeLayout(false);
            this.pnlPublicInfoMaster.PerformLayout();
            this.ResumeLayout(false);

        }

        private DevComponents.DotNetBar.PanelEx pnlPublicInfoMaster;
        private AccountingUi.Hesab.Forms.UC.MoeinTafsilSelect.UCMoeinTafsilSelectorVertical UcDebitSelector;
        internal System.Windows.Forms.Label label6;
        private FormCustom.UC.UcButtons btnStartNode;
        internal FormCustom.CurrencyTextBox.TextBoxFa txtPrice;
        internal System.Windows.Forms.Label label3;
        private FormCustom.UC.UcButtons btnSabt;
        private FormCustom.UC.UcButtons btn_cancel;
        internal System.Windows.Forms.Label lblTypeName;
    }
}
