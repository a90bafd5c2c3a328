namespace TimeAttendanceUI.Forms.Club
{
    partial class FrmClubContractDaily
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.PanelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.groupPanel4 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.ChkFri = new System.Windows.Forms.CheckBox();
            this.ChkThu = new System.Windows.Forms.CheckBox();
            this.ChkWed = new System.Windows.Forms.CheckBox();
            this.ChkTue = new System.Windows.Forms.CheckBox();
            this.ChkMon = new System.Windows.Forms.CheckBox();
            this.ChkSun = new System.Windows.Forms.CheckBox();
            this.ChkSat = new System.Windows.Forms.CheckBox();
            this.labelX8 = new DevComponents.DotNetBar.LabelX();
            this.TxtEndDate = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.TXTStartDate = new FormCustom.CurrencyTextBox.DateBoxFa();
            this.labelX10 = new DevComponents.DotNetBar.LabelX();
            this.PanelEx1.SuspendLayout();
            this.groupPanel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelEx1
            // 
            this.PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.PanelEx1.Controls.Add(this.groupPanel4);
            this.PanelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.PanelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelEx1.Font = new System.Drawing.Font("B Homa", 9.75F);
            this.PanelEx1.Location = new System.Drawing.Point(0, 0);
            this.PanelEx1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.PanelEx1.Name = "PanelEx1";
            this.PanelEx1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.PanelEx1.Size = new System.Drawing.Size(582, 500);
            this.PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelEx1.Style.BackColor1.Color = System.Drawing.Color.LightSteelBlue;
            this.PanelEx1.Style.BackColor2.Color = System.Drawing.Color.LightSteelBlue;
            this.PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.Etched;
            this.PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelEx1.Style.GradientAngle = 90;
            this.PanelEx1.TabIndex = 0;
            // 
            // groupPanel4
            // 
            this.groupPanel4.CanvasColor = System.Drawing.SystemColors.Control;
            this.groupPanel4.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.OfficeMobile2014;
            this.groupPanel4.Controls.Add(this.labelX1);
            this.groupPanel4.Controls.Add(this.ChkFri);
            this.groupPanel4.Controls.Add(this.ChkThu);
            this.groupPanel4.Controls.Add(this.ChkWed);
            this.groupPanel4.Controls.Add(this.ChkTue);
            this.groupPanel4.Controls.Add(this.ChkMon);
            this.groupPanel4.Controls.Add(this.ChkSun);
            this.groupPanel4.Controls.Add(this.ChkSat);
            this.groupPanel4.Controls.Add(this.labelX8);
            this.groupPanel4.Controls.Add(this.TxtEndDate);
            this.groupPanel4.Controls.Add(this.TXTStartDate);
            this.groupPanel4.Controls.Add(this.labelX10);
            this.groupPanel4.DisabledBackColor = System.Drawing.Color.Empty;
            this.groupPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupPanel4.Location = new System.Drawing.Point(0, 0);
            this.groupPanel4.Name = "groupPanel4";
            this.groupPanel4.Size = new System.Drawing.Size(582, 500);
            this.groupPanel4.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.groupPanel4.Style.BackColorGradientAngle = 90;
            this.groupPanel4.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.groupPanel4.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel4.Style.BorderBottomWidth = 1;
            this.groupPanel4.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.groupPanel4.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel4.Style.BorderLeftWidth = 1;
            this.groupPanel4.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel4.Style.BorderRightWidth = 1;
            this.groupPanel4.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel4.Style.BorderTopWidth = 1;
            this.groupPanel4.Style.CornerDiameter = 4;
            this.groupPanel4.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanel4.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.groupPanel4.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.groupPanel4.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.groupPanel4.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel4.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel4.TabIndex = 5;
            this.groupPanel4.Text = "قرارداد روزهای خاص";
            // 
            // labelX1
            // 
            this.labelX1.BackColor = System.Drawing.Color.Transparent;
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX1.Location = new System.Drawing.Point(381, 137);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(138, 23);
            this.labelX1.TabIndex = 31;
            this.labelX1.Text = "انتخاب روزهای حضور:";
            this.labelX1.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // ChkFri
            // 
            this.ChkFri.AutoSize = true;
            this.ChkFri.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.ChkFri.ForeColor = System.Drawing.Color.Blue;
            this.ChkFri.Location = new System.Drawing.Point(321, 304);
            this.ChkFri.Name = "ChkFri";
            this.ChkFri.Size = new System.Drawing.Size(54, 17);
            this.ChkFri.TabIndex = 30;
            this.ChkFri.Text = "جمعه";
            this.ChkFri.UseVisualStyleBackColor = true;
            this.ChkFri.CheckedChanged += new System.EventHandler(this.ChkDays_CheckedChanged);
            // 
            // ChkThu
            // 
            this.ChkThu.AutoSize = true;
            this.ChkThu.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.ChkThu.ForeColor = System.Drawing.Color.Blue;
            this.ChkThu.Location = new System.Drawing.Point(302, 281);
            this.ChkThu.Name = "ChkThu";
            this.ChkThu.Size = new System.Drawing.Size(73, 17);
            this.ChkThu.TabIndex = 29;
            this.ChkThu.Text = "پنج شنبه";
            this.ChkThu.UseVisualStyleBackColor = true;
            this.ChkThu.CheckedChanged += new System.EventHandler(this.ChkDays_CheckedChanged);
            // 
            // ChkWed
            // 
            this.ChkWed.AutoSize = true;
            this.ChkWed.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.ChkWed.ForeColor = System.Drawing.Color.Blue;
            this.ChkWed.Location = new System.Drawing.Point(296, 258);
            this.ChkWed.Name = "ChkWed";
            this.ChkWed.Size = new System.Drawing.Size(79, 17);
            this.ChkWed.TabIndex = 28;
            this.ChkWed.Text = "چهار شنبه";
            this.ChkWed.UseVisualStyleBackColor = true;
            this.ChkWed.CheckedChanged += new System.EventHandler(this.ChkDays_CheckedChanged);
            // 
            // ChkTue
            // 
            this.ChkTue.AutoSize = true;
            this.ChkTue.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.ChkTue.ForeColor = System.Drawing.Color.Blue;
            this.ChkTue.Location = new System.Drawing.Point(300, 235);
            this.ChkTue.Name = "ChkTue";
            this.ChkTue.Size = new System.Drawing.Size(75, 17);
            this.ChkTue.TabIndex = 27;
            this.ChkTue.Text = "سه شنبه";
            this.ChkTue.UseVisualStyleBackColor = true;
            this.ChkTue.CheckedChanged += new System.EventHandler(this.ChkDays_CheckedChanged);
            // 
            // ChkMon
            // 
            this.ChkMon.AutoSize = true;
            this.ChkMon.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.ChkMon.ForeColor = System.Drawing.Color.Blue;
            this.ChkMon.Location = new System.Drawing.Point(307, 212);
            this.ChkMon.Name = "ChkMon";
            this.ChkMon.Size = new System.Drawing.Size(68, 17);
            this.ChkMon.TabIndex = 26;
            this.ChkMon.Text = "دو شنبه";
            this.ChkMon.UseVisualStyleBackColor = true;
            this.ChkMon.CheckedChanged += new System.EventHandler(this.ChkDays_CheckedChanged);
            // 
            // ChkSun
            // 
            this.ChkSun.AutoSize = true;
            this.ChkSun.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.ChkSun.ForeColor = System.Drawing.Color.Blue;
            this.ChkSun.Location = new System.Drawing.Point(303, 189);
            this.ChkSun.Name = "ChkSun";
            this.ChkSun.Size = new System.Drawing.Size(72, 17);
            this.ChkSun.TabIndex = 25;
            this.ChkSun.Text = "یک شنبه";
            this.ChkSun.UseVisualStyleBackColor = true;
            this.ChkSun.CheckedChanged += new System.EventHandler(this.ChkDays_CheckedChanged);
            // 
            // ChkSat
            // 
            this.ChkSat.AutoSize = true;
            this.ChkSat.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.ChkSat.ForeColor = System.Drawing.Color.Blue;
            this.ChkSat.Location = new System.Drawing.Point(322, 166);
            this.ChkSat.Name = "ChkSat";
            this.ChkSat.Size = new System.Drawing.Size(53, 17);
            this.ChkSat.TabIndex = 24;
            this.ChkSat.Text = "شنبه";
            this.ChkSat.UseVisualStyleBackColor = true;
            this.ChkSat.CheckedChanged += new System.EventHandler(this.ChkDays_CheckedChanged);
            // 
            // labelX8
            // 
            this.labelX8.BackColor = System.Drawing.Color.Transparent;
            this.labelX8.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX8.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX8.Location = new System.Drawing.Point(381, 98);
            this.labelX8.Name = "labelX8";
            this.labelX8.Size = new System.Drawing.Size(138, 23);
            this.labelX8.TabIndex = 20;
            this.labelX8.Text = "تاریخ پایان قرارداد:";
            this.labelX8.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // TxtEndDate
            // 
            this.TxtEndDate.AllowNull = false;
            this.TxtEndDate.BackcolorTooltip = System.Drawing.Color.Red;
            this.TxtEndDate.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtEndDate.EnterToTab = true;
            this.TxtEndDate.EscToClose = true;
            this.TxtEndDate.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.DateAndDayOfWeek;
            this.TxtEndDate.FocusBackColor = System.Drawing.Color.Yellow;
            this.TxtEndDate.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.TxtEndDate.FocusForeColor = System.Drawing.Color.Blue;
            this.TxtEndDate.FocusTextSelect = true;
            this.TxtEndDate.Font = new System.Drawing.Font("Times New Roman", 12F);
            this.TxtEndDate.Location = new System.Drawing.Point(224, 96);
            this.TxtEndDate.MessageEmptyShowDialog = false;
            this.TxtEndDate.MessegeEmpty = "";
            this.TxtEndDate.MessegeEmptyInFormRight = true;
            this.TxtEndDate.MessegeEmptyShowInForm = false;
            this.TxtEndDate.MiladiDate = new System.DateTime(2022, 6, 26, 16, 37, 51, 452);
            this.TxtEndDate.Name = "TxtEndDate";
            this.TxtEndDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TxtEndDate.ShowNameOfDayOnToolTip = false;
            this.TxtEndDate.ShowToolTipText = false;
            this.TxtEndDate.Size = new System.Drawing.Size(151, 20);
            this.TxtEndDate.TabIndex = 21;
            this.TxtEndDate.Text = "26/06/2022";
            this.TxtEndDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TxtEndDate.TootTipDelay = 500;
            this.TxtEndDate.TextChanged += new System.EventHandler(this.TxtEndDate_TextChanged);
            // 
            // TXTStartDate
            // 
            this.TXTStartDate.AllowNull = false;
            this.TXTStartDate.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTStartDate.BackcolorTooltip = System.Drawing.Color.Red;
            this.TXTStartDate.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTStartDate.EnterToTab = true;
            this.TXTStartDate.EscToClose = true;
            this.TXTStartDate.FarsyDateStyle = FormCustom.CurrencyTextBox.DateBoxFa.ENFarsyDateStyle.DateAndDayOfWeek;
            this.TXTStartDate.FocusBackColor = System.Drawing.Color.Yellow;
            this.TXTStartDate.FocusFont = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold);
            this.TXTStartDate.FocusForeColor = System.Drawing.Color.Blue;
            this.TXTStartDate.FocusTextSelect = true;
            this.TXTStartDate.Font = new System.Drawing.Font("Times New Roman", 12F);
            this.TXTStartDate.Location = new System.Drawing.Point(224, 57);
            this.TXTStartDate.MessageEmptyShowDialog = false;
            this.TXTStartDate.MessegeEmpty = "";
            this.TXTStartDate.MessegeEmptyInFormRight = true;
            this.TXTStartDate.MessegeEmptyShowInForm = false;
            this.TXTStartDate.MiladiDate = new System.DateTime(2022, 6, 26, 16, 37, 51, 455);
            this.TXTStartDate.Name = "TXTStartDate";
            this.TXTStartDate.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.TXTStartDate.ShowNameOfDayOnToolTip = false;
            this.TXTStartDate.ShowToolTipText = false;
            this.TXTStartDate.Size = new System.Drawing.Size(151, 20);
            this.TXTStartDate.TabIndex = 19;
            this.TXTStartDate.Text = "26/06/2022";
            this.TXTStartDate.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.TXTStartDate.TootTipDelay = 500;
            this.TXTStartDate.TextChanged += new System.EventHandler(this.TXTStartDate_TextChanged);
            // 
            // labelX10
            // 
            this.labelX10.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX10.BackColor = System.Drawing.Color.Transparent;
            this.labelX10.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX10.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.labelX10.Location = new System.Drawing.Point(381, 53);
            this.labelX10.Name = "labelX10";
            this.labelX10.Size = new System.Drawing.Size(138, 23);
            this.labelX10.TabIndex = 18;
            this.labelX10.Text = "تاریخ شروع قرارداد:";
            this.labelX10.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // FrmClubContractDaily
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(582, 500);
            this.Controls.Add(this.PanelEx1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmClubContractDaily";
            this.Text = "FrmCheckOutVacation";
            this.PanelEx1.ResumeLayout(false);
            this.groupPanel4.ResumeLayout(false);
            this.groupPanel4.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        public DevComponents.DotNetBar.PanelEx PanelEx1;
        private DevComponents.DotNetBar.Controls.GroupPanel groupPanel4;
        private System.Windows.Forms.CheckBox ChkFri;
        private System.Windows.Forms.CheckBox ChkThu;
        private System.Windows.Forms.CheckBox ChkWed;
        private System.Windows.Forms.CheckBox ChkTue;
        private System.Windows.Forms.CheckBox ChkMon;
        private System.Windows.Forms.CheckBox ChkSun;
        private System.Windows.Forms.CheckBox ChkSat;
        internal DevComponents.DotNetBar.LabelX labelX8;
        internal FormCustom.CurrencyTextBox.DateBoxFa TxtEndDate;
        internal FormCustom.CurrencyTextBox.DateBoxFa TXTStartDate;
        internal DevComponents.DotNetBar.LabelX labelX10;
        internal DevComponents.DotNetBar.LabelX labelX1;
    }
}
