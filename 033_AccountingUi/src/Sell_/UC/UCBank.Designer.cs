namespace AccountingUi.Sell_.UC
{
    partial class UCBank
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.groupPanel1 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.PicPOS1 = new System.Windows.Forms.PictureBox();
            this.TXTBankPrice = new FormCustom.CurrencyTextBox.TextBoxFa();
            this.TXTBankCode1 = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.TXTDescription = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.groupPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PicPOS1)).BeginInit();
            this.SuspendLayout();
            // 
            // groupPanel1
            // 
            this.groupPanel1.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.groupPanel1.Controls.Add(this.PicPOS1);
            this.groupPanel1.Controls.Add(this.TXTBankPrice);
            this.groupPanel1.Controls.Add(this.TXTBankCode1);
            this.groupPanel1.Controls.Add(this.TXTDescription);
            this.groupPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupPanel1.Location = new System.Drawing.Point(0, 0);
            this.groupPanel1.Name = "groupPanel1";
            this.groupPanel1.Size = new System.Drawing.Size(423, 51);
            this.groupPanel1.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupPanel1.Style.BackColorGradientAngle = 90;
            this.groupPanel1.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupPanel1.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderBottomWidth = 1;
            this.groupPanel1.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupPanel1.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderLeftWidth = 1;
            this.groupPanel1.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderRightWidth = 1;
            this.groupPanel1.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel1.Style.BorderTopWidth = 1;
            this.groupPanel1.Style.Class = "";
            this.groupPanel1.Style.CornerDiameter = 4;
            this.groupPanel1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanel1.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupPanel1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupPanel1.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupPanel1.StyleMouseDown.Class = "";
            this.groupPanel1.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel1.StyleMouseOver.Class = "";
            this.groupPanel1.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel1.TabIndex = 1;
            this.groupPanel1.Text = "groupPanel1";
            // 
            // PicPOS1
            // 
            this.PicPOS1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.PicPOS1.Image = global::AccountingUi.Properties.Resources.pos;
            this.PicPOS1.Location = new System.Drawing.Point(217, -2);
            this.PicPOS1.Name = "PicPOS1";
            this.PicPOS1.Size = new System.Drawing.Size(31, 30);
            this.PicPOS1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.PicPOS1.TabIndex = 20;
            this.PicPOS1.TabStop = false;
            this.PicPOS1.Click += new System.EventHandler(this.PicPOS1_Click);
            // 
            // TXTBankPrice
            // 
            this.TXTBankPrice.AllowEmpty = true;
            this.TXTBankPrice.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTBankPrice.BackColorTextBoxWhenFocus = System.Drawing.Color.Yellow;
            this.TXTBankPrice.BackColorTextBoxWhenLostFocus = System.Drawing.Color.White;
            this.TXTBankPrice.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTBankPrice.CurrencyFormat = "";
            this.TXTBankPrice.Font = new System.Drawing.Font("Tahoma", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.TXTBankPrice.ForeColorTooltip = System.Drawing.Color.Black;
            this.TXTBankPrice.GetColoresFromSettingDLL = true;
            this.TXTBankPrice.HandleKeydown = true;
            this.TXTBankPrice.Location = new System.Drawing.Point(309, -2);
            this.TXTBankPrice.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.TXTBankPrice.MaxLength = 19;
            this.TXTBankPrice.Name = "TXTBankPrice";
            this.TXTBankPrice.SendShiftTabAfterDown = true;
            this.TXTBankPrice.SendShiftTabAfterEnter = true;
            this.TXTBankPrice.SendTabAfterEnter = true;
            this.TXTBankPrice.SendTabAfterUP = true;
            this.TXTBankPrice.ShowHorofi = ((FormCustom.CurrencyTextBox.TextBoxFa.ENShowHorofi)(3));
            this.TXTBankPrice.ShowToolTipText = true;
            this.TXTBankPrice.Size = new System.Drawing.Size(105, 30);
            this.TXTBankPrice.TabIndex = 17;
            this.TXTBankPrice.TootTipDelay = 1000;
            this.TXTBankPrice.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TXTBankPrice_KeyDown);
            this.TXTBankPrice.TextChanged += new System.EventHandler(this.TXTBankPrice_TextChanged);
            // 
            // TXTBankCode1
            // 
            this.TXTBankCode1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTBankCode1.Border.Class = "TextBoxBorder";
            this.TXTBankCode1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTBankCode1.Font = new System.Drawing.Font("Tahoma", 14.25F);
            this.TXTBankCode1.Location = new System.Drawing.Point(247, -2);
            this.TXTBankCode1.Name = "TXTBankCode1";
            this.TXTBankCode1.Size = new System.Drawing.Size(62, 30);
            this.TXTBankCode1.TabIndex = 19;
            this.TXTBankCode1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TXTBankCode1_KeyDown);
            this.TXTBankCode1.TextChanged += new System.EventHandler(this.TXTBankCode1_TextChanged);
            // 
            // TXTDescription
            // 
            this.TXTDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTDescription.Border.Class = "TextBoxBorder";
            this.TXTDescription.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTDescription.Font = new System.Drawing.Font("Tahoma", 14.25F);
            this.TXTDescription.Location = new System.Drawing.Point(2, -2);
            this.TXTDescription.Name = "TXTDescription";
            this.TXTDescription.Size = new System.Drawing.Size(246, 30);
            this.TXTDescription.TabIndex = 21;
            this.TXTDescription.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.TXTDescription.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TXTDescription_KeyDown);
            // 
            // UCBank
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupPanel1);
            this.Name = "UCBank";
            this.Size = new System.Drawing.Size(423, 51);
            this.groupPanel1.ResumeLayout(false);
            this.groupPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PicPOS1)).EndInit();
            this.ResumeLayout(false);
        }

        private DevComponents.DotNetBar.Controls.GroupPanel groupPanel1;
        private System.Windows.Forms.PictureBox PicPOS1;
        private FormCustom.CurrencyTextBox.TextBoxFa TXTBankPrice;
        private DevComponents.DotNetBar.Controls.TextBoxX TXTBankCode1;
        private DevComponents.DotNetBar.Controls.TextBoxX TXTDescription;
    }
}
