namespace AccountingUi.WizardForms.New_Version {
    partial class frm05_WellCome {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblWellCome;
        private void InitializeComponent() {
            this.lblWellCome = new System.Windows.Forms.Label();
            this.SuspendLayout();
            this.lblWellCome.BackColor = System.Drawing.Color.Transparent;
            this.lblWellCome.Cursor = System.Windows.Forms.Cursors.Default;
            this.lblWellCome.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblWellCome.Font = new System.Drawing.Font("B Yekan", 27.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblWellCome.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(65)))), ((int)(((byte)(81)))), ((int)(((byte)(220)))));
            this.lblWellCome.Location = new System.Drawing.Point(0, 0);
            this.lblWellCome.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblWellCome.Name = "lblWellCome";
            this.lblWellCome.Size = new System.Drawing.Size(342, 260);
            this.lblWellCome.TabIndex = 33;
            this.lblWellCome.Text = "[.............]\r\n[خــــــوش آمـدیـد]";
            this.lblWellCome.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.BackgroundImage = global::AccountingUi.Properties.Resources.RightSide;
            this.ClientSize = new System.Drawing.Size(342, 260);
            this.ControlBox = false;
            this.Controls.Add(this.lblWellCome);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frm05_WellCome";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TransparencyKey = System.Drawing.Color.Gainsboro;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frm05_WellCome_FormClosed);
            this.ResumeLayout(false);
        }
    }
}
