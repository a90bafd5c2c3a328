namespace TimeAttendanceUI.UC
{
    partial class UcEnterEnroll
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.panel1 = new System.Windows.Forms.Panel();
            this.BtnFp10 = new System.Windows.Forms.Button();
            this.BtnFp9 = new System.Windows.Forms.Button();
            this.BtnFp8 = new System.Windows.Forms.Button();
            this.BtnFp7 = new System.Windows.Forms.Button();
            this.BtnFp6 = new System.Windows.Forms.Button();
            this.BtnFp5 = new System.Windows.Forms.Button();
            this.BtnFp4 = new System.Windows.Forms.Button();
            this.BtnFp3 = new System.Windows.Forms.Button();
            this.BtnFp2 = new System.Windows.Forms.Button();
            this.BtnFp1 = new System.Windows.Forms.Button();
            this.BtnPalm = new System.Windows.Forms.Button();
            this.BtnFace = new System.Windows.Forms.Button();
            this.LblStatuse = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.TbxHardwareCode = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.LblDeviceName = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.panelEx1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.panel1);
            this.panelEx1.Controls.Add(this.LblStatuse);
            this.panelEx1.Controls.Add(this.label2);
            this.panelEx1.Controls.Add(this.TbxHardwareCode);
            this.panelEx1.Controls.Add(this.label3);
            this.panelEx1.Controls.Add(this.LblDeviceName);
            this.panelEx1.Controls.Add(this.label1);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Padding = new System.Windows.Forms.Padding(5);
            this.panelEx1.Size = new System.Drawing.Size(750, 144);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(100)))), ((int)(((byte)(210)))), ((int)(((byte)(255)))));
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 8;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.BtnFp10);
            this.panel1.Controls.Add(this.BtnFp9);
            this.panel1.Controls.Add(this.BtnFp8);
            this.panel1.Controls.Add(this.BtnFp7);
            this.panel1.Controls.Add(this.BtnFp6);
            this.panel1.Controls.Add(this.BtnFp5);
            this.panel1.Controls.Add(this.BtnFp4);
            this.panel1.Controls.Add(this.BtnFp3);
            this.panel1.Controls.Add(this.BtnFp2);
            this.panel1.Controls.Add(this.BtnFp1);
            this.panel1.Controls.Add(this.BtnPalm);
            this.panel1.Controls.Add(this.BtnFace);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(5, 33);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(740, 106);
            this.panel1.TabIndex = 9;
            // 
            // BtnFp10
            // 
            this.BtnFp10.AutoEllipsis = true;
            this.BtnFp10.Image = global::TimeAttendanceUI.Properties.Resources.finger;
            this.BtnFp10.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.BtnFp10.Location = new System.Drawing.Point(681, 3);
            this.BtnFp10.Name = "BtnFp10";
            this.BtnFp10.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnFp10.Size = new System.Drawing.Size(56, 100);
            this.BtnFp10.TabIndex = 11;
            this.BtnFp10.Text = "انگشت   10";
            this.BtnFp10.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.BtnFp10.UseVisualStyleBackColor = true;
            this.BtnFp10.Click += new System.EventHandler(this.BtnFinger_Click);
            // 
            // BtnFp9
            // 
            this.BtnFp9.AutoEllipsis = true;
            this.BtnFp9.Image = global::TimeAttendanceUI.Properties.Resources.finger;
            this.BtnFp9.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.BtnFp9.Location = new System.Drawing.Point(619, 3);
            this.BtnFp9.Name = "BtnFp9";
            this.BtnFp9.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnFp9.Size = new System.Drawing.Size(56, 100);
            this.BtnFp9.TabIndex = 10;
            this.BtnFp9.Text = "انگشت   9";
            this.BtnFp9.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.BtnFp9.UseVisualStyleBackColor = true;
            this.BtnFp9.Click += new System.EventHandler(this.BtnFinger_Click);
            // 
            // BtnFp8
            // 
            this.BtnFp8.AutoEllipsis = true;
            this.BtnFp8.Image = global::TimeAttendanceUI.Properties.Resources.finger;
            this.BtnFp8.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.BtnFp8.Location = new System.Drawing.Point(557, 3);
            this.BtnFp8.Name = "BtnFp8";
            this.BtnFp8.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnFp8.Size = new System.Drawing.Size(56, 100);
            this.BtnFp8.TabIndex = 9;
            this.BtnFp8.Text = "انگشت    8";
            this.BtnFp8.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.BtnFp8.UseVisualStyleBackColor = true;
            this.BtnFp8.Click += new System.EventHandler(this.BtnFinger_Click);
            // 
            // BtnFp7
            // 
            this.BtnFp7.AutoEllipsis = true;
            this.BtnFp7.Image = global::TimeAttendanceUI.Properties.Resources.finger;
            this.BtnFp7.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.BtnFp7.Location = new System.Drawing.Point(495, 3);
            this.BtnFp7.Name = "BtnFp7";
            this.BtnFp7.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnFp7.Size = new System.Drawing.Size(56, 100);
            this.BtnFp7.TabIndex = 8;
            this.BtnFp7.Text = "انگشت    7";
            this.BtnFp7.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.BtnFp7.UseVisualStyleBackColor = true;
            this.BtnFp7.Click += new System.EventHandler(this.BtnFinger_Click);
            // 
            // BtnFp6
            // 
            this.BtnFp6.AutoEllipsis = true;
            this.BtnFp6.Image = global::TimeAttendanceUI.Properties.Resources.finger;
            this.BtnFp6.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.BtnFp6.Location = new System.Drawing.Point(433, 3);
            this.BtnFp6.Name = "BtnFp6";
            this.BtnFp6.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnFp6.Size = new System.Drawing.Size(56, 100);
            this.BtnFp6.TabIndex = 7;
            this.BtnFp6.Text = "انگشت   6";
            this.BtnFp6.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.BtnFp6.UseVisualStyleBackColor = true;
            this.BtnFp6.Click += new System.EventHandler(this.BtnFinger_Click);
            // 
            // BtnFp5
            // 
            this.BtnFp5.AutoEllipsis = true;
            this.BtnFp5.Image = global::TimeAttendanceUI.Properties.Resources.finger;
            this.BtnFp5.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.BtnFp5.Location = new System.Drawing.Point(371, 3);
            this.BtnFp5.Name = "BtnFp5";
            this.BtnFp5.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnFp5.Size = new System.Drawing.Size(56, 100);
            this.BtnFp5.TabIndex = 6;
            this.BtnFp5.Text = "انگشت    5";
            this.BtnFp5.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.BtnFp5.UseVisualStyleBackColor = true;
            this.BtnFp5.Click += new System.EventHandler(this.BtnFinger_Click);
            // 
            // BtnFp4
            // 
            this.BtnFp4.AutoEllipsis = true;
            this.BtnFp4.Image = global::TimeAttendanceUI.Properties.Resources.finger;
            this.BtnFp4.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.BtnFp4.Location = new System.Drawing.Point(309, 3);
            this.BtnFp4.Name = "BtnFp4";
            this.BtnFp4.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnFp4.Size = new System.Drawing.Size(56, 100);
            this.BtnFp4.TabIndex = 5;
            this.BtnFp4.Text = "انگشت    4";
            this.BtnFp4.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.BtnFp4.UseVisualStyleBackColor = true;
            this.BtnFp4.Click += new System.EventHandler(this.BtnFinger_Click);
            // 
            // BtnFp3
            // 
            this.BtnFp3.AutoEllipsis = true;
            this.BtnFp3.Image = global::TimeAttendanceUI.Properties.Resources.finger;
            this.BtnFp3.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.BtnFp3.Location = new System.Drawing.Point(247, 3);
            this.BtnFp3.Name = "BtnFp3";
            this.BtnFp3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnFp3.Size = new System.Drawing.Size(56, 100);
            this.BtnFp3.TabIndex = 4;
            this.BtnFp3.Text = "انگشت    3";
            this.BtnFp3.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.BtnFp3.UseVisualStyleBackColor = true;
            this.BtnFp3.Click += new System.EventHandler(this.BtnFinger_Click);
            // 
            // BtnFp2
            // 
            this.BtnFp2.AutoEllipsis = true;
            this.BtnFp2.Image = global::TimeAttendanceUI.Properties.Resources.finger;
            this.BtnFp2.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.BtnFp2.Location = new System.Drawing.Point(185, 3);
            this.BtnFp2.Name = "BtnFp2";
            this.BtnFp2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnFp2.Size = new System.Drawing.Size(56, 100);
            this.BtnFp2.TabIndex = 3;
            this.BtnFp2.Text = "انگشت   2";
            this.BtnFp2.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.BtnFp2.UseVisualStyleBackColor = true;
            this.BtnFp2.Click += new System.EventHandler(this.BtnFinger_Click);
            // 
            // BtnFp1
            // 
            this.BtnFp1.AutoEllipsis = true;
            this.BtnFp1.Image = global::TimeAttendanceUI.Properties.Resources.finger;
            this.BtnFp1.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.BtnFp1.Location = new System.Drawing.Point(123, 3);
            this.BtnFp1.Name = "BtnFp1";
            this.BtnFp1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnFp1.Size = new System.Drawing.Size(56, 100);
            this.BtnFp1.TabIndex = 2;
            this.BtnFp1.Text = "انگشت   1";
            this.BtnFp1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.BtnFp1.UseVisualStyleBackColor = true;
            this.BtnFp1.Click += new System.EventHandler(this.BtnFinger_Click);
            // 
            // BtnPalm
            // 
            this.BtnPalm.AutoEllipsis = true;
            this.BtnPalm.Image = global::TimeAttendanceUI.Properties.Resources.hand;
            this.BtnPalm.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.BtnPalm.Location = new System.Drawing.Point(61, 3);
            this.BtnPalm.Name = "BtnPalm";
            this.BtnPalm.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnPalm.Size = new System.Drawing.Size(56, 100);
            this.BtnPalm.TabIndex = 1;
            this.BtnPalm.Text = "کف    دست";
            this.BtnPalm.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.BtnPalm.UseVisualStyleBackColor = true;
            this.BtnPalm.Click += new System.EventHandler(this.BtnPalm_Click);
            // 
            // BtnFace
            // 
            this.BtnFace.AutoEllipsis = true;
            this.BtnFace.Image = global::TimeAttendanceUI.Properties.Resources.face50;
            this.BtnFace.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.BtnFace.Location = new System.Drawing.Point(-1, 3);
            this.BtnFace.Name = "BtnFace";
            this.BtnFace.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnFace.Size = new System.Drawing.Size(56, 100);
            this.BtnFace.TabIndex = 0;
            this.BtnFace.Text = "اسکن    صورت";
            this.BtnFace.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
            this.BtnFace.UseVisualStyleBackColor = true;
            this.BtnFace.Click += new System.EventHandler(this.BtnFace_Click);
            // 
            // LblStatuse
            // 
            this.LblStatuse.AccessibleRole = System.Windows.Forms.AccessibleRole.Cursor;
            this.LblStatuse.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.LblStatuse.ForeColor = System.Drawing.Color.Red;
            this.LblStatuse.Location = new System.Drawing.Point(8, 6);
            this.LblStatuse.Name = "LblStatuse";
            this.LblStatuse.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.LblStatuse.Size = new System.Drawing.Size(525, 24);
            this.LblStatuse.TabIndex = 8;
            this.LblStatuse.Text = "این دستگاه قابلیت اسکن مستقیم توسط فرمان از سمت نرم افزار را ندارد";
            this.LblStatuse.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.LblStatuse.Visible = false;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.label2.ForeColor = System.Drawing.Color.Blue;
            this.label2.Location = new System.Drawing.Point(25, 5);
            this.label2.Name = "label2";
            this.label2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label2.Size = new System.Drawing.Size(276, 23);
            this.label2.TabIndex = 7;
            this.label2.Text = "از بزرگترین کد سخت افزاری موجود، یک واحد بزرگتر است";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TbxHardwareCode
            // 
            this.TbxHardwareCode.Location = new System.Drawing.Point(307, 6);
            this.TbxHardwareCode.Name = "TbxHardwareCode";
            this.TbxHardwareCode.Size = new System.Drawing.Size(85, 21);
            this.TbxHardwareCode.TabIndex = 0;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.label3.Location = new System.Drawing.Point(398, 5);
            this.label3.Name = "label3";
            this.label3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label3.Size = new System.Drawing.Size(138, 23);
            this.label3.TabIndex = 5;
            this.label3.Text = "کد سخت افزاری پیشنهادی:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LblDeviceName
            // 
            this.LblDeviceName.Location = new System.Drawing.Point(529, 10);
            this.LblDeviceName.Name = "LblDeviceName";
            this.LblDeviceName.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.LblDeviceName.Size = new System.Drawing.Size(163, 13);
            this.LblDeviceName.TabIndex = 2;
            this.LblDeviceName.Text = "------------------------------------";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(698, 10);
            this.label1.Name = "label1";
            this.label1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label1.Size = new System.Drawing.Size(45, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "دستگاه:";
            // 
            // UcEnterEnroll
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panelEx1);
            this.Name = "UcEnterEnroll";
            this.Size = new System.Drawing.Size(750, 144);
            this.Load += new System.EventHandler(this.UcEnterEnroll_Load);
            this.panelEx1.ResumeLayout(false);
            this.panelEx1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.PanelEx panelEx1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label LblDeviceName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox TbxHardwareCode;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label LblStatuse;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button BtnFp10;
        private System.Windows.Forms.Button BtnFp9;
        private System.Windows.Forms.Button BtnFp8;
        private System.Windows.Forms.Button BtnFp7;
        private System.Windows.Forms.Button BtnFp6;
        private System.Windows.Forms.Button BtnFp5;
        private System.Windows.Forms.Button BtnFp4;
        private System.Windows.Forms.Button BtnFp3;
        private System.Windows.Forms.Button BtnFp2;
        private System.Windows.Forms.Button BtnFp1;
        private System.Windows.Forms.Button BtnPalm;
        private System.Windows.Forms.Button BtnFace;
    }
}
