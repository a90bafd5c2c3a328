namespace FormCustom.BackUp.UserControls
{
    partial class UC_OperationStart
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
            if (components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UC_OperationStart));
            this.PanelBazsazi = new DevComponents.DotNetBar.PanelEx();
            this.lblBazsazi = new System.Windows.Forms.Label();
            this.ImgBazsazi = new System.Windows.Forms.PictureBox();
            this.picBackUp = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.PanelRecovery = new DevComponents.DotNetBar.PanelEx();
            this.PanelBazsazi.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ImgBazsazi)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBackUp)).BeginInit();
            this.PanelRecovery.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelBazsazi
            // 
            this.PanelBazsazi.CanvasColor = System.Drawing.SystemColors.Control;
            this.PanelBazsazi.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.PanelBazsazi.Controls.Add(this.lblBazsazi);
            this.PanelBazsazi.Controls.Add(this.ImgBazsazi);
            this.PanelBazsazi.DisabledBackColor = System.Drawing.Color.Empty;
            this.PanelBazsazi.Location = new System.Drawing.Point(0, 0);
            this.PanelBazsazi.Name = "PanelBazsazi";
            this.PanelBazsazi.Size = new System.Drawing.Size(91, 107);
            this.PanelBazsazi.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelBazsazi.Style.BackColor1.Color = System.Drawing.Color.White;
            this.PanelBazsazi.Style.BackColor2.Color = System.Drawing.Color.White;
            this.PanelBazsazi.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelBazsazi.Style.CornerDiameter = 20;
            this.PanelBazsazi.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.PanelBazsazi.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelBazsazi.Style.GradientAngle = 90;
            this.PanelBazsazi.TabIndex = 19;
            this.PanelBazsazi.Visible = false;
            // 
            // lblBazsazi
            // 
            this.lblBazsazi.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBazsazi.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.lblBazsazi.ForeColor = System.Drawing.Color.Maroon;
            this.lblBazsazi.Location = new System.Drawing.Point(-2, 84);
            this.lblBazsazi.Name = "lblBazsazi";
            this.lblBazsazi.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblBazsazi.Size = new System.Drawing.Size(96, 17);
            this.lblBazsazi.TabIndex = 15;
            this.lblBazsazi.Text = "بازسازی اطلاعات";
            this.lblBazsazi.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ImgBazsazi
            // 
            this.ImgBazsazi.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ImgBazsazi.BackColor = System.Drawing.Color.Transparent;
            this.ImgBazsazi.Image = ((System.Drawing.Image)(resources.GetObject("ImgBazsazi.Image")));
            this.ImgBazsazi.Location = new System.Drawing.Point(5, 5);
            this.ImgBazsazi.Name = "ImgBazsazi";
            this.ImgBazsazi.Size = new System.Drawing.Size(81, 67);
            this.ImgBazsazi.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.ImgBazsazi.TabIndex = 14;
            this.ImgBazsazi.TabStop = false;
            // 
            // picBackUp
            // 
            this.picBackUp.BackColor = System.Drawing.Color.Transparent;
            this.picBackUp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picBackUp.Image = ((System.Drawing.Image)(resources.GetObject("picBackUp.Image")));
            this.picBackUp.Location = new System.Drawing.Point(0, 0);
            this.picBackUp.Name = "picBackUp";
            this.picBackUp.Size = new System.Drawing.Size(93, 107);
            this.picBackUp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picBackUp.TabIndex = 16;
            this.picBackUp.TabStop = false;
            this.picBackUp.UseWaitCursor = true;
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.Font = new System.Drawing.Font("Tahoma", 7F, System.Drawing.FontStyle.Bold);
            this.label2.ForeColor = System.Drawing.Color.Maroon;
            this.label2.Location = new System.Drawing.Point(0, 76);
            this.label2.Name = "label2";
            this.label2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label2.Size = new System.Drawing.Size(91, 31);
            this.label2.TabIndex = 16;
            this.label2.Text = "در حال بازگردانی";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.label2.UseWaitCursor = true;
            // 
            // PanelRecovery
            // 
            this.PanelRecovery.CanvasColor = System.Drawing.SystemColors.Control;
            this.PanelRecovery.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.PanelRecovery.Controls.Add(this.label2);
            this.PanelRecovery.DisabledBackColor = System.Drawing.Color.Empty;
            this.PanelRecovery.Location = new System.Drawing.Point(1, 0);
            this.PanelRecovery.Name = "PanelRecovery";
            this.PanelRecovery.Size = new System.Drawing.Size(91, 107);
            this.PanelRecovery.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelRecovery.Style.BackColor1.Color = System.Drawing.Color.White;
            this.PanelRecovery.Style.BackColor2.Color = System.Drawing.Color.White;
            this.PanelRecovery.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelRecovery.Style.CornerDiameter = 20;
            this.PanelRecovery.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.PanelRecovery.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelRecovery.Style.GradientAngle = 90;
            this.PanelRecovery.TabIndex = 23;
            this.PanelRecovery.UseWaitCursor = true;
            this.PanelRecovery.Visible = false;
            // 
            // UC_OperationStart
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.PanelBazsazi);
            this.Controls.Add(this.picBackUp);
            this.Controls.Add(this.PanelRecovery);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UC_OperationStart";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(93, 107);
            this.PanelBazsazi.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ImgBazsazi)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBackUp)).EndInit();
            this.PanelRecovery.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.PanelEx PanelBazsazi;
        private System.Windows.Forms.Label lblBazsazi;
        private System.Windows.Forms.PictureBox ImgBazsazi;
        private System.Windows.Forms.PictureBox picBackUp;
        private System.Windows.Forms.Label label2;
        private DevComponents.DotNetBar.PanelEx PanelRecovery;


    }
}
