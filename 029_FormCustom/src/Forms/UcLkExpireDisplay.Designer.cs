namespace FormCustom.Forms
{
    partial class UcLkExpireDisplay
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.LblDescription = new System.Windows.Forms.Button();
            this.BtnDisplay = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // LblDescription
            // 
            this.LblDescription.BackColor = System.Drawing.Color.Transparent;
            this.LblDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LblDescription.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.LblDescription.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.LblDescription.ForeColor = System.Drawing.Color.Black;
            this.LblDescription.ImageAlign = System.Drawing.ContentAlignment.TopCenter;
            this.LblDescription.Location = new System.Drawing.Point(0, 0);
            this.LblDescription.Name = "LblDescription";
            this.LblDescription.Size = new System.Drawing.Size(252, 28);
            this.LblDescription.TabIndex = 2;
            this.LblDescription.Text = "در حال بررسی قفل سخت افزاری";
            this.LblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LblDescription.UseVisualStyleBackColor = false;
            this.LblDescription.Click += new System.EventHandler(this.BtnDisplay_Click);
            // 
            // BtnDisplay
            // 
            this.BtnDisplay.BackColor = System.Drawing.Color.Transparent;
            this.BtnDisplay.Dock = System.Windows.Forms.DockStyle.Right;
            this.BtnDisplay.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.BtnDisplay.Font = new System.Drawing.Font("B Titr", 11F, System.Drawing.FontStyle.Bold);
            this.BtnDisplay.ForeColor = System.Drawing.Color.Red;
            this.BtnDisplay.Image = global::FormCustom.Properties.Resources._lock;
            this.BtnDisplay.ImageAlign = System.Drawing.ContentAlignment.BottomCenter;
            this.BtnDisplay.Location = new System.Drawing.Point(252, 0);
            this.BtnDisplay.Name = "BtnDisplay";
            this.BtnDisplay.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BtnDisplay.Size = new System.Drawing.Size(46, 28);
            this.BtnDisplay.TabIndex = 1;
            this.BtnDisplay.Text = "X";
            this.BtnDisplay.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.BtnDisplay.UseVisualStyleBackColor = false;
            this.BtnDisplay.Click += new System.EventHandler(this.BtnDisplay_Click);
            this.BtnDisplay.MouseLeave += new System.EventHandler(this.BtnDisplay_MouseLeave);
            this.BtnDisplay.MouseHover += new System.EventHandler(this.BtnDisplay_MouseHover);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.LblDescription);
            this.panel1.Controls.Add(this.BtnDisplay);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(298, 28);
            this.panel1.TabIndex = 4;
            // 
            // UcLkExpireDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.panel1);
            this.Name = "UcLkExpireDisplay";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(298, 28);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button BtnDisplay;
        private System.Windows.Forms.Button LblDescription;
        private System.Windows.Forms.Panel panel1;
    }
}
