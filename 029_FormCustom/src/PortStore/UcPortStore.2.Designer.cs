namespace FormCustom.PortStore
{
    partial class UcPortStore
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
            this.picPortStore = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picPortStore)).BeginInit();
            this.SuspendLayout();
            // 
            // picPortStore
            // 
            this.picPortStore.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picPortStore.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picPortStore.Image = global::FormCustom.Properties.Resources.help;
            this.picPortStore.Location = new System.Drawing.Point(0, 0);
            this.picPortStore.Name = "picPortStore";
            this.picPortStore.Size = new System.Drawing.Size(35, 31);
            this.picPortStore.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picPortStore.TabIndex = 0;
            this.picPortStore.TabStop = false;
            this.picPortStore.Click += new System.EventHandler(this.picPortStore_Click);
            // 
            // UcPortStore
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.picPortStore);
            this.Name = "UcPortStore";
            this.Size = new System.Drawing.Size(35, 31);
            ((System.ComponentModel.ISupportInitialize)(this.picPortStore)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.PictureBox picPortStore;
    }
}
