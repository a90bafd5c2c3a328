namespace TimeAttendanceUI.Forms.Reports
{
    partial class FrmGetDecision
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.panel2 = new System.Windows.Forms.Panel();
            this.RbtNormalWork = new System.Windows.Forms.RadioButton();
            this.RbtFriDayWork = new System.Windows.Forms.RadioButton();
            this.RbtNightWork = new System.Windows.Forms.RadioButton();
            this.RbtShiftWork2 = new System.Windows.Forms.RadioButton();
            this.RbtShiftWork3 = new System.Windows.Forms.RadioButton();
            this.RbtShiftWork1 = new System.Windows.Forms.RadioButton();
            this.RbtTatilWork = new System.Windows.Forms.RadioButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.RbtNormal = new System.Windows.Forms.RadioButton();
            this.RbtMission = new System.Windows.Forms.RadioButton();
            this.RbtVacation = new System.Windows.Forms.RadioButton();
            this.LblTimeBetween = new DevComponents.DotNetBar.LabelX();
            this.BtnCancel = new DevComponents.DotNetBar.ButtonX();
            this.LblSharh = new DevComponents.DotNetBar.LabelX();
            this.BtnAccept = new DevComponents.DotNetBar.ButtonX();
            this.panelEx1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.labelX4);
            this.panelEx1.Controls.Add(this.labelX2);
            this.panelEx1.Controls.Add(this.panel2);
            this.panelEx1.Controls.Add(this.panel1);
            this.panelEx1.Controls.Add(this.LblTimeBetween);
            this.panelEx1.Controls.Add(this.BtnCancel);
            this.panelEx1.Controls.Add(this.LblSharh);
            this.panelEx1.Controls.Add(this.BtnAccept);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(398, 342);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 0;
            // 
            // labelX4
            // 
            this.labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.labelX4.Location = new System.Drawing.Point(12, 10);
            this.labelX4.Name = "labelX4";
            this.labelX4.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelX4.Size = new System.Drawing.Size(171, 19);
            this.labelX4.TabIndex = 20;
            this.labelX4.Text = "نحوه محاسبه تردد";
            this.labelX4.TextAlignment = System.Drawing.StringAlignment.Center;
            this.labelX4.WordWrap = true;
            // 
            // labelX2
            // 
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(192)))));
            this.labelX2.Location = new System.Drawing.Point(215, 10);
            this.labelX2.Name = "labelX2";
            this.labelX2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelX2.Size = new System.Drawing.Size(171, 19);
            this.labelX2.TabIndex = 19;
            this.labelX2.Text = "نوع تردد ورود یا خروج";
            this.labelX2.TextAlignment = System.Drawing.StringAlignment.Center;
            this.labelX2.WordWrap = true;
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.RbtNormalWork);
            this.panel2.Controls.Add(this.RbtFriDayWork);
            this.panel2.Controls.Add(this.RbtNightWork);
            this.panel2.Controls.Add(this.RbtShiftWork2);
            this.panel2.Controls.Add(this.RbtShiftWork3);
            this.panel2.Controls.Add(this.RbtShiftWork1);
            this.panel2.Controls.Add(this.RbtTatilWork);
            this.panel2.Location = new System.Drawing.Point(12, 32);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(172, 215);
            this.panel2.TabIndex = 18;
            // 
            // RbtNormalWork
            // 
            this.RbtNormalWork.Location = new System.Drawing.Point(3, 4);
            this.RbtNormalWork.Name = "RbtNormalWork";
            this.RbtNormalWork.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.RbtNormalWork.Size = new System.Drawing.Size(160, 23);
            this.RbtNormalWork.TabIndex = 16;
            this.RbtNormalWork.TabStop = true;
            this.RbtNormalWork.Text = "روزکاری";
            this.RbtNormalWork.UseVisualStyleBackColor = true;
            // 
            // RbtFriDayWork
            // 
            this.RbtFriDayWork.Location = new System.Drawing.Point(3, 149);
            this.RbtFriDayWork.Name = "RbtFriDayWork";
            this.RbtFriDayWork.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.RbtFriDayWork.Size = new System.Drawing.Size(160, 23);
            this.RbtFriDayWork.TabIndex = 10;
            this.RbtFriDayWork.TabStop = true;
            this.RbtFriDayWork.Text = "جمعه کاری";
            this.RbtFriDayWork.UseVisualStyleBackColor = true;
            // 
            // RbtNightWork
            // 
            this.RbtNightWork.Checked = true;
            this.RbtNightWork.Location = new System.Drawing.Point(3, 33);
            this.RbtNightWork.Name = "RbtNightWork";
            this.RbtNightWork.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.RbtNightWork.Size = new System.Drawing.Size(160, 23);
            this.RbtNightWork.TabIndex = 8;
            this.RbtNightWork.TabStop = true;
            this.RbtNightWork.Text = "شب کاری";
            this.RbtNightWork.UseVisualStyleBackColor = true;
            // 
            // RbtShiftWork2
            // 
            this.RbtShiftWork2.Location = new System.Drawing.Point(3, 91);
            this.RbtShiftWork2.Name = "RbtShiftWork2";
            this.RbtShiftWork2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.RbtShiftWork2.Size = new System.Drawing.Size(160, 23);
            this.RbtShiftWork2.TabIndex = 13;
            this.RbtShiftWork2.Text = "نوبت کاری عصر";
            this.RbtShiftWork2.UseVisualStyleBackColor = true;
            // 
            // RbtShiftWork3
            // 
            this.RbtShiftWork3.Location = new System.Drawing.Point(3, 120);
            this.RbtShiftWork3.Name = "RbtShiftWork3";
            this.RbtShiftWork3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.RbtShiftWork3.Size = new System.Drawing.Size(160, 23);
            this.RbtShiftWork3.TabIndex = 1;
            this.RbtShiftWork3.Text = "نوبت کاری شب";
            this.RbtShiftWork3.UseVisualStyleBackColor = true;
            // 
            // RbtShiftWork1
            // 
            this.RbtShiftWork1.Location = new System.Drawing.Point(3, 62);
            this.RbtShiftWork1.Name = "RbtShiftWork1";
            this.RbtShiftWork1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.RbtShiftWork1.Size = new System.Drawing.Size(160, 23);
            this.RbtShiftWork1.TabIndex = 12;
            this.RbtShiftWork1.TabStop = true;
            this.RbtShiftWork1.Text = "نوبت کاری صبح";
            this.RbtShiftWork1.UseVisualStyleBackColor = true;
            // 
            // RbtTatilWork
            // 
            this.RbtTatilWork.Location = new System.Drawing.Point(3, 178);
            this.RbtTatilWork.Name = "RbtTatilWork";
            this.RbtTatilWork.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.RbtTatilWork.Size = new System.Drawing.Size(160, 23);
            this.RbtTatilWork.TabIndex = 11;
            this.RbtTatilWork.TabStop = true;
            this.RbtTatilWork.Text = "تعطیل کاری";
            this.RbtTatilWork.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.RbtNormal);
            this.panel1.Controls.Add(this.RbtMission);
            this.panel1.Controls.Add(this.RbtVacation);
            this.panel1.Location = new System.Drawing.Point(215, 32);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(171, 215);
            this.panel1.TabIndex = 17;
            // 
            // RbtNormal
            // 
            this.RbtNormal.Location = new System.Drawing.Point(7, 4);
            this.RbtNormal.Name = "RbtNormal";
            this.RbtNormal.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.RbtNormal.Size = new System.Drawing.Size(154, 23);
            this.RbtNormal.TabIndex = 16;
            this.RbtNormal.TabStop = true;
            this.RbtNormal.Text = "تردد عادی";
            this.RbtNormal.UseVisualStyleBackColor = true;
            // 
            // RbtMission
            // 
            this.RbtMission.Location = new System.Drawing.Point(7, 62);
            this.RbtMission.Name = "RbtMission";
            this.RbtMission.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.RbtMission.Size = new System.Drawing.Size(154, 23);
            this.RbtMission.TabIndex = 10;
            this.RbtMission.TabStop = true;
            this.RbtMission.Text = "ماموریت ساعتی";
            this.RbtMission.UseVisualStyleBackColor = true;
            // 
            // RbtVacation
            // 
            this.RbtVacation.Checked = true;
            this.RbtVacation.Location = new System.Drawing.Point(7, 33);
            this.RbtVacation.Name = "RbtVacation";
            this.RbtVacation.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.RbtVacation.Size = new System.Drawing.Size(154, 23);
            this.RbtVacation.TabIndex = 8;
            this.RbtVacation.TabStop = true;
            this.RbtVacation.Text = "مرخصی ساعتی";
            this.RbtVacation.UseVisualStyleBackColor = true;
            // 
            // LblTimeBetween
            // 
            this.LblTimeBetween.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.LblTimeBetween.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblTimeBetween.Location = new System.Drawing.Point(12, 276);
            this.LblTimeBetween.Name = "LblTimeBetween";
            this.LblTimeBetween.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.LblTimeBetween.Size = new System.Drawing.Size(374, 16);
            this.LblTimeBetween.TabIndex = 6;
            this.LblTimeBetween.Text = "[میباشد میخواهید به کدام نوع تغییر کند ؟]";
            // 
            // BtnCancel
            // 
            this.BtnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnCancel.Image = global::TimeAttendanceUI.Properties.Resources.stop;
            this.BtnCancel.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnCancel.Location = new System.Drawing.Point(12, 296);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnCancel.Size = new System.Drawing.Size(100, 34);
            this.BtnCancel.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnCancel.TabIndex = 5;
            this.BtnCancel.TabStop = false;
            this.BtnCancel.Text = "[لغو]   (Esc)";
            // 
            // LblSharh
            // 
            this.LblSharh.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.LblSharh.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblSharh.ForeColor = System.Drawing.Color.Red;
            this.LblSharh.Location = new System.Drawing.Point(12, 255);
            this.LblSharh.Name = "LblSharh";
            this.LblSharh.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.LblSharh.Size = new System.Drawing.Size(374, 19);
            this.LblSharh.TabIndex = 7;
            this.LblSharh.Text = "[در صورت داشتن سطح 5 نرم افزار  این امکان برای شما وجود دارد   که نوع تردد را به جمعه کاری ، شب کاری و یا نوبت کاری تغییر دهید.]";
            this.LblSharh.Visible = false;
            this.LblSharh.WordWrap = true;
            // 
            // BtnAccept
            // 
            this.BtnAccept.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnAccept.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BtnAccept.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnAccept.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnAccept.Image = global::TimeAttendanceUI.Properties.Resources.accept1;
            this.BtnAccept.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnAccept.Location = new System.Drawing.Point(118, 296);
            this.BtnAccept.Name = "BtnAccept";
            this.BtnAccept.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnAccept.Size = new System.Drawing.Size(95, 34);
            this.BtnAccept.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnAccept.TabIndex = 4;
            this.BtnAccept.Text = "[ثبت]  (F5)";
            this.BtnAccept.Click += new System.EventHandler(this.BtnAccept_Click);
            // 
            // FrmGetDecision
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.BtnCancel;
            this.ClientSize = new System.Drawing.Size(398, 342);
            this.Controls.Add(this.panelEx1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmGetDecision";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[اصلاح نوع تردد]";
            this.Load += new System.EventHandler(this.FrmGetDecision_Load);
            this.panelEx1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private DevComponents.DotNetBar.PanelEx panelEx1;
        private DevComponents.DotNetBar.ButtonX BtnCancel;
        private DevComponents.DotNetBar.ButtonX BtnAccept;
        private DevComponents.DotNetBar.LabelX LblTimeBetween;
        private DevComponents.DotNetBar.LabelX LblSharh;
        private System.Windows.Forms.RadioButton RbtMission;
        private System.Windows.Forms.RadioButton RbtVacation;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.RadioButton RbtNormal;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.RadioButton RbtNormalWork;
        private System.Windows.Forms.RadioButton RbtFriDayWork;
        private System.Windows.Forms.RadioButton RbtNightWork;
        private System.Windows.Forms.RadioButton RbtShiftWork2;
        private System.Windows.Forms.RadioButton RbtShiftWork3;
        private System.Windows.Forms.RadioButton RbtShiftWork1;
        private System.Windows.Forms.RadioButton RbtTatilWork;
        private DevComponents.DotNetBar.LabelX labelX4;
        private DevComponents.DotNetBar.LabelX labelX2;
    }
}
