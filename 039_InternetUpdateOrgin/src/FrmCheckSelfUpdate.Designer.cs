namespace Internet_UpdateOrgin
{
    partial class FrmCheckSelfUpdate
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmCheckSelfUpdate));
            this.LblMessage = new System.Windows.Forms.Label();
            this.progressImage = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.progressImage)).BeginInit();
            this.SuspendLayout();
            // 
            // LblMessage
            // 
            this.LblMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.LblMessage.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.LblMessage.Location = new System.Drawing.Point(12, 101);
            this.LblMessage.Name = "LblMessage";
            this.LblMessage.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.LblMessage.Size = new System.Drawing.Size(261, 23);
            this.LblMessage.TabIndex = 3;
            this.LblMessage.Text = "label";
            this.LblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // progressImage
            // 
            this.progressImage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progressImage.Image = ((System.Drawing.Image)(resources.GetObject("progressImage.Image")));
            this.progressImage.Location = new System.Drawing.Point(112, 12);
            this.progressImage.Name = "progressImage";
            this.progressImage.Size = new System.Drawing.Size(60, 60);
            this.progressImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.progressImage.TabIndex = 2;
            this.progressImage.TabStop = false;
            // 
            // FrmCheckSelfUpdate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(285, 136);
            this.Controls.Add(this.LblMessage);
            this.Controls.Add(this.progressImage);
            this.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmCheckSelfUpdate";
            this.Opacity = 0D;
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.FrmCheckSelfUpdate_Load);
            ((System.ComponentModel.ISupportInitialize)(this.progressImage)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.Label LblMessage;
        private System.Windows.Forms.PictureBox progressImage;
    }
}
