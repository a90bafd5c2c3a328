namespace FormCustom.UC.Dashboard
{
    partial class UcContactUs
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.pnlHeader = new DevComponents.DotNetBar.PanelEx();
            this.picOffer = new System.Windows.Forms.PictureBox();
            this.picLearning = new System.Windows.Forms.PictureBox();
            this.picSite = new System.Windows.Forms.PictureBox();
            this.picBackUp = new System.Windows.Forms.PictureBox();
            this.lblOffer = new System.Windows.Forms.Label();
            this.lblLearning = new System.Windows.Forms.Label();
            this.lblSite = new System.Windows.Forms.Label();
            this.lblBackUp = new System.Windows.Forms.Label();
            this.pnlHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picOffer)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picLearning)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSite)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBackUp)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlHeader
            // 
            this.pnlHeader.CanvasColor = System.Drawing.Color.Transparent;
            this.pnlHeader.Controls.Add(this.picOffer);
            this.pnlHeader.Controls.Add(this.picLearning);
            this.pnlHeader.Controls.Add(this.picSite);
            this.pnlHeader.Controls.Add(this.picBackUp);
            this.pnlHeader.Controls.Add(this.lblOffer);
            this.pnlHeader.Controls.Add(this.lblLearning);
            this.pnlHeader.Controls.Add(this.lblSite);
            this.pnlHeader.Controls.Add(this.lblBackUp);
            this.pnlHeader.DisabledBackColor = System.Drawing.Color.Empty;
            this.pnlHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlHeader.Location = new System.Drawing.Point(0, 0);
            this.pnlHeader.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pnlHeader.Name = "pnlHeader";
            this.pnlHeader.Size = new System.Drawing.Size(230, 191);
            this.pnlHeader.Style.BackColor1.Color = System.Drawing.Color.White;
            this.pnlHeader.Style.BackColor2.Color = System.Drawing.Color.White;
            this.pnlHeader.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.pnlHeader.Style.BorderColor.Color = System.Drawing.Color.White;
            this.pnlHeader.Style.BorderWidth = 0;
            this.pnlHeader.Style.CornerDiameter = 7;
            this.pnlHeader.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.pnlHeader.TabIndex = 139;
            // 
            // picOffer
            // 
            this.picOffer.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picOffer.Image = global::FormCustom.Properties.Resources._Dash_4;
            this.picOffer.Location = new System.Drawing.Point(11, 138);
            this.picOffer.Name = "picOffer";
            this.picOffer.Size = new System.Drawing.Size(39, 42);
            this.picOffer.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picOffer.TabIndex = 1;
            this.picOffer.TabStop = false;
            this.picOffer.Click += new System.EventHandler(this.picOffer_Click);
            // 
            // picLearning
            // 
            this.picLearning.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picLearning.Image = global::FormCustom.Properties.Resources._Dash_3;
            this.picLearning.Location = new System.Drawing.Point(11, 96);
            this.picLearning.Name = "picLearning";
            this.picLearning.Size = new System.Drawing.Size(39, 42);
            this.picLearning.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picLearning.TabIndex = 1;
            this.picLearning.TabStop = false;
            this.picLearning.Click += new System.EventHandler(this.picLearning_Click);
            // 
            // picSite
            // 
            this.picSite.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picSite.Image = global::FormCustom.Properties.Resources._Dash_2;
            this.picSite.Location = new System.Drawing.Point(11, 54);
            this.picSite.Name = "picSite";
            this.picSite.Size = new System.Drawing.Size(39, 42);
            this.picSite.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picSite.TabIndex = 1;
            this.picSite.TabStop = false;
            this.picSite.Click += new System.EventHandler(this.picSite_Click);
            // 
            // picBackUp
            // 
            this.picBackUp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picBackUp.Image = global::FormCustom.Properties.Resources._Dash_1;
            this.picBackUp.Location = new System.Drawing.Point(11, 12);
            this.picBackUp.Name = "picBackUp";
            this.picBackUp.Size = new System.Drawing.Size(39, 42);
            this.picBackUp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picBackUp.TabIndex = 1;
            this.picBackUp.TabStop = false;
            this.picBackUp.Click += new System.EventHandler(this.picBackUp_Click);
            // 
            // lblOffer
            // 
            this.lblOffer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblOffer.AutoSize = true;
            this.lblOffer.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblOffer.ForeColor = System.Drawing.Color.DimGray;
            this.lblOffer.Location = new System.Drawing.Point(109, 149);
            this.lblOffer.Name = "lblOffer";
            this.lblOffer.Size = new System.Drawing.Size(113, 20);
            this.lblOffer.TabIndex = 0;
            this.lblOffer.Text = "انتقادات و پیشنهادات";
            this.lblOffer.Click += new System.EventHandler(this.lblOffer_Click);
            this.lblOffer.MouseEnter += new System.EventHandler(this.lblBackUp_MouseEnter);
            this.lblOffer.MouseLeave += new System.EventHandler(this.lblBackUp_MouseLeave);
            // 
            // lblLearning
            // 
            this.lblLearning.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblLearning.AutoSize = true;
            this.lblLearning.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblLearning.ForeColor = System.Drawing.Color.DimGray;
            this.lblLearning.Location = new System.Drawing.Point(56, 105);
            this.lblLearning.Name = "lblLearning";
            this.lblLearning.Size = new System.Drawing.Size(166, 20);
            this.lblLearning.TabIndex = 0;
            this.lblLearning.Text = "آموزش های نرم افزار حسابداری";
            this.lblLearning.Click += new System.EventHandler(this.lblLearning_Click);
            this.lblLearning.MouseEnter += new System.EventHandler(this.lblBackUp_MouseEnter);
            this.lblLearning.MouseLeave += new System.EventHandler(this.lblBackUp_MouseLeave);
            // 
            // lblSite
            // 
            this.lblSite.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSite.AutoSize = true;
            this.lblSite.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblSite.ForeColor = System.Drawing.Color.DimGray;
            this.lblSite.Location = new System.Drawing.Point(54, 64);
            this.lblSite.Name = "lblSite";
            this.lblSite.Size = new System.Drawing.Size(168, 20);
            this.lblSite.TabIndex = 0;
            this.lblSite.Text = "فروشگاه نمونه";
            this.lblSite.Click += new System.EventHandler(this.lblSite_Click);
            this.lblSite.MouseEnter += new System.EventHandler(this.lblBackUp_MouseEnter);
            this.lblSite.MouseLeave += new System.EventHandler(this.lblBackUp_MouseLeave);
            // 
            // lblBackUp
            // 
            this.lblBackUp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBackUp.AutoSize = true;
            this.lblBackUp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblBackUp.ForeColor = System.Drawing.Color.DimGray;
            this.lblBackUp.Location = new System.Drawing.Point(118, 25);
            this.lblBackUp.Name = "lblBackUp";
            this.lblBackUp.Size = new System.Drawing.Size(104, 20);
            this.lblBackUp.TabIndex = 0;
            this.lblBackUp.Text = "درخواست پشتیبانی";
            this.lblBackUp.Click += new System.EventHandler(this.lblBackUp_Click);
            this.lblBackUp.MouseEnter += new System.EventHandler(this.lblBackUp_MouseEnter);
            this.lblBackUp.MouseLeave += new System.EventHandler(this.lblBackUp_MouseLeave);
            // 
            // UcContactUs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.pnlHeader);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UcContactUs";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(230, 191);
            this.pnlHeader.ResumeLayout(false);
            this.pnlHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picOffer)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picLearning)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picSite)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBackUp)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.PanelEx pnlHeader;
        private System.Windows.Forms.Label lblOffer;
        private System.Windows.Forms.Label lblLearning;
        private System.Windows.Forms.Label lblSite;
        private System.Windows.Forms.Label lblBackUp;
        private System.Windows.Forms.PictureBox picBackUp;
        private System.Windows.Forms.PictureBox picOffer;
        private System.Windows.Forms.PictureBox picLearning;
        private System.Windows.Forms.PictureBox picSite;
    }
}
