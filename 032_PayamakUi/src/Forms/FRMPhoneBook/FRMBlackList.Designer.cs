namespace PayamakUi.Forms.FRMPhoneBook
{
    partial class FRMBlackList
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FRMBlackList));
            this.BtnCancel = new DevComponents.DotNetBar.ButtonX();
            this.BtnRegister = new DevComponents.DotNetBar.ButtonX();
            this.GPSpam = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.TxtMob3 = new System.Windows.Forms.TextBox();
            this.TxtMob2 = new System.Windows.Forms.TextBox();
            this.TxtMob1 = new System.Windows.Forms.TextBox();
            this.GPSelect = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.RBSent = new System.Windows.Forms.RadioButton();
            this.RBRecieve = new System.Windows.Forms.RadioButton();
            this.RBTwice = new System.Windows.Forms.RadioButton();
            this.LabelX3 = new System.Windows.Forms.Label();
            this.LabelX2 = new System.Windows.Forms.Label();
            this.Lbl_Won = new System.Windows.Forms.Label();
            this.LabelX1 = new System.Windows.Forms.Label();
            this.GPSpam.SuspendLayout();
            this.GPSelect.SuspendLayout();
            this.SuspendLayout();
            // 
            // BtnCancel
            // 
            this.BtnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.BtnCancel.Image = ((System.Drawing.Image)(resources.GetObject("BtnCancel.Image")));
            this.BtnCancel.Location = new System.Drawing.Point(6, 189);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Size = new System.Drawing.Size(43, 36);
            this.BtnCancel.TabIndex = 30;
            this.BtnCancel.TabStop = false;
            this.BtnCancel.Tooltip = "انصراف از عملیات لیست سیاه";
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            // 
            // BtnRegister
            // 
            this.BtnRegister.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnRegister.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnRegister.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("BtnRegister.BackgroundImage")));
            this.BtnRegister.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.BtnRegister.Image = ((System.Drawing.Image)(resources.GetObject("BtnRegister.Image")));
            this.BtnRegister.Location = new System.Drawing.Point(55, 189);
            this.BtnRegister.Name = "BtnRegister";
            this.BtnRegister.Size = new System.Drawing.Size(43, 36);
            this.BtnRegister.TabIndex = 0;
            this.BtnRegister.Tooltip = "ثبت مخاطب در لیست سیاه";
            this.BtnRegister.Click += new System.EventHandler(this.BtnRegister_Click);
            // 
            // GPSpam
            // 
            this.GPSpam.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GPSpam.BackColor = System.Drawing.Color.Transparent;
            this.GPSpam.CanvasColor = System.Drawing.SystemColors.Control;
            this.GPSpam.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.GPSpam.Controls.Add(this.TxtMob3);
            this.GPSpam.Controls.Add(this.TxtMob2);
            this.GPSpam.Controls.Add(this.TxtMob1);
            this.GPSpam.Controls.Add(this.GPSelect);
            this.GPSpam.Controls.Add(this.LabelX3);
            this.GPSpam.Controls.Add(this.LabelX2);
            this.GPSpam.Controls.Add(this.Lbl_Won);
            this.GPSpam.Controls.Add(this.LabelX1);
            this.GPSpam.DisabledBackColor = System.Drawing.Color.Empty;
            this.GPSpam.Location = new System.Drawing.Point(6, 5);
            this.GPSpam.Name = "GPSpam";
            this.GPSpam.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.GPSpam.Size = new System.Drawing.Size(327, 178);
            this.GPSpam.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.GPSpam.Style.BackColorGradientAngle = 90;
            this.GPSpam.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.GPSpam.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GPSpam.Style.BorderBottomWidth = 1;
            this.GPSpam.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.GPSpam.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GPSpam.Style.BorderLeftWidth = 1;
            this.GPSpam.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GPSpam.Style.BorderRightWidth = 1;
            this.GPSpam.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GPSpam.Style.BorderTopWidth = 1;
            this.GPSpam.Style.CornerDiameter = 4;
            this.GPSpam.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.GPSpam.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Far;
            this.GPSpam.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.GPSpam.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.GPSpam.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.GPSpam.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.GPSpam.TabIndex = 32;
            this.GPSpam.Text = "ثبت در لیست سیاه";
            this.GPSpam.TitleImagePosition = DevComponents.DotNetBar.eTitleImagePosition.Right;
            // 
            // TxtMob3
            // 
            this.TxtMob3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtMob3.Enabled = false;
            this.TxtMob3.Location = new System.Drawing.Point(38, 48);
            this.TxtMob3.Name = "TxtMob3";
            this.TxtMob3.Size = new System.Drawing.Size(166, 20);
            this.TxtMob3.TabIndex = 2;
            this.TxtMob3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // TxtMob2
            // 
            this.TxtMob2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtMob2.Enabled = false;
            this.TxtMob2.Location = new System.Drawing.Point(38, 24);
            this.TxtMob2.Name = "TxtMob2";
            this.TxtMob2.Size = new System.Drawing.Size(166, 20);
            this.TxtMob2.TabIndex = 1;
            this.TxtMob2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // TxtMob1
            // 
            this.TxtMob1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.TxtMob1.Enabled = false;
            this.TxtMob1.Location = new System.Drawing.Point(38, 0);
            this.TxtMob1.Name = "TxtMob1";
            this.TxtMob1.Size = new System.Drawing.Size(166, 20);
            this.TxtMob1.TabIndex = 0;
            this.TxtMob1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // GPSelect
            // 
            this.GPSelect.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GPSelect.CanvasColor = System.Drawing.SystemColors.Control;
            this.GPSelect.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.GPSelect.Controls.Add(this.RBSent);
            this.GPSelect.Controls.Add(this.RBRecieve);
            this.GPSelect.Controls.Add(this.RBTwice);
            this.GPSelect.DisabledBackColor = System.Drawing.Color.Empty;
            this.GPSelect.Location = new System.Drawing.Point(-1, 109);
            this.GPSelect.Name = "GPSelect";
            this.GPSelect.Size = new System.Drawing.Size(319, 31);
            this.GPSelect.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.GPSelect.Style.BackColorGradientAngle = 90;
            this.GPSelect.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.GPSelect.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GPSelect.Style.BorderBottomWidth = 2;
            this.GPSelect.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.GPSelect.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GPSelect.Style.BorderLeftWidth = 2;
            this.GPSelect.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GPSelect.Style.BorderRightWidth = 2;
            this.GPSelect.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GPSelect.Style.BorderTopWidth = 2;
            this.GPSelect.Style.CornerDiameter = 4;
            this.GPSelect.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.GPSelect.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.GPSelect.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.GPSelect.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.GPSelect.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.GPSelect.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.GPSelect.TabIndex = 27;
            // 
            // RBSent
            // 
            this.RBSent.AutoSize = true;
            this.RBSent.ForeColor = System.Drawing.SystemColors.Desktop;
            this.RBSent.Location = new System.Drawing.Point(222, 3);
            this.RBSent.Name = "RBSent";
            this.RBSent.Size = new System.Drawing.Size(73, 17);
            this.RBSent.TabIndex = 0;
            this.RBSent.Text = "ارسال پیام";
            this.RBSent.UseVisualStyleBackColor = true;
            // 
            // RBRecieve
            // 
            this.RBRecieve.AutoSize = true;
            this.RBRecieve.ForeColor = System.Drawing.SystemColors.Desktop;
            this.RBRecieve.Location = new System.Drawing.Point(137, 3);
            this.RBRecieve.Name = "RBRecieve";
            this.RBRecieve.Size = new System.Drawing.Size(77, 17);
            this.RBRecieve.TabIndex = 1;
            this.RBRecieve.Text = "دریافت پیام";
            this.RBRecieve.UseVisualStyleBackColor = true;
            // 
            // RBTwice
            // 
            this.RBTwice.AutoSize = true;
            this.RBTwice.ForeColor = System.Drawing.SystemColors.Desktop;
            this.RBTwice.Location = new System.Drawing.Point(3, 3);
            this.RBTwice.Name = "RBTwice";
            this.RBTwice.Size = new System.Drawing.Size(117, 17);
            this.RBTwice.TabIndex = 2;
            this.RBTwice.Text = "ارسال و دریافت پیام";
            this.RBTwice.UseVisualStyleBackColor = true;
            // 
            // LabelX3
            // 
            this.LabelX3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LabelX3.Location = new System.Drawing.Point(210, 48);
            this.LabelX3.Name = "LabelX3";
            this.LabelX3.Size = new System.Drawing.Size(100, 18);
            this.LabelX3.TabIndex = 39;
            this.LabelX3.Text = "شماره همراه3 :";
            // 
            // LabelX2
            // 
            this.LabelX2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LabelX2.Location = new System.Drawing.Point(210, 24);
            this.LabelX2.Name = "LabelX2";
            this.LabelX2.Size = new System.Drawing.Size(100, 18);
            this.LabelX2.TabIndex = 38;
            this.LabelX2.Text = "شماره همراه2 :";
            // 
            // Lbl_Won
            // 
            this.Lbl_Won.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Lbl_Won.Location = new System.Drawing.Point(210, 0);
            this.Lbl_Won.Name = "Lbl_Won";
            this.Lbl_Won.Size = new System.Drawing.Size(100, 18);
            this.Lbl_Won.TabIndex = 37;
            this.Lbl_Won.Text = "شماره همراه1 :";
            // 
            // LabelX1
            // 
            this.LabelX1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LabelX1.Location = new System.Drawing.Point(24, 80);
            this.LabelX1.Name = "LabelX1";
            this.LabelX1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.LabelX1.Size = new System.Drawing.Size(290, 23);
            this.LabelX1.TabIndex = 28;
            this.LabelX1.Text = "مایل به مسدود کردن مخاطب در کدام عملیات هستید؟";
            // 
            // FRMBlackList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.InactiveCaptionText;
            this.ClientSize = new System.Drawing.Size(337, 235);
            this.Controls.Add(this.GPSpam);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.BtnRegister);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FRMBlackList";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "لیست سیاه";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMBlackList_KeyDown);
            this.GPSpam.ResumeLayout(false);
            this.GPSpam.PerformLayout();
            this.GPSelect.ResumeLayout(false);
            this.GPSelect.PerformLayout();
            this.ResumeLayout(false);
        }

        internal DevComponents.DotNetBar.ButtonX BtnCancel;
        internal DevComponents.DotNetBar.ButtonX BtnRegister;
        internal DevComponents.DotNetBar.Controls.GroupPanel GPSpam;
        internal System.Windows.Forms.TextBox TxtMob3;
        internal System.Windows.Forms.TextBox TxtMob2;
        internal System.Windows.Forms.TextBox TxtMob1;
        internal DevComponents.DotNetBar.Controls.GroupPanel GPSelect;
        internal System.Windows.Forms.RadioButton RBSent;
        internal System.Windows.Forms.RadioButton RBRecieve;
        internal System.Windows.Forms.RadioButton RBTwice;
        internal System.Windows.Forms.Label LabelX3;
        internal System.Windows.Forms.Label LabelX2;
        internal System.Windows.Forms.Label Lbl_Won;
        internal System.Windows.Forms.Label LabelX1;
    }
}
