using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace AccountingUi.factor.Abad
{
    public partial class FRMAbadType
    {
        private System.ComponentModel.Container components;
        internal Button BTNBoth;
        internal Button BTNMohit;
        internal Button BTNMasahat;
        internal Panel Panel1;

        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.BTNBoth = new Button();
            this.BTNMohit = new Button();
            this.BTNMasahat = new Button();
            this.Panel1 = new Panel();
            this.Panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // BTNBoth
            // 
            this.BTNBoth.Location = new Point(16, 17);
            this.BTNBoth.Margin = new Padding(4, 5, 4, 5);
            this.BTNBoth.Name = "BTNBoth";
            this.BTNBoth.Size = new Size(380, 77);
            this.BTNBoth.TabIndex = 0;
            this.BTNBoth.Text = "[محیط و مساحت]";
            this.BTNBoth.UseVisualStyleBackColor = true;
            this.BTNBoth.Click += new System.EventHandler(this.BTNBoth_Click);
            // 
            // BTNMohit
            // 
            this.BTNMohit.Location = new Point(16, 103);
            this.BTNMohit.Margin = new Padding(4, 5, 4, 5);
            this.BTNMohit.Name = "BTNMohit";
            this.BTNMohit.Size = new Size(380, 77);
            this.BTNMohit.TabIndex = 1;
            this.BTNMohit.Text = "[فقط محیط]";
            this.BTNMohit.UseVisualStyleBackColor = true;
            this.BTNMohit.Click += new System.EventHandler(this.BTNMohit_Click);
            // 
            // BTNMasahat
            // 
            this.BTNMasahat.Location = new Point(16, 189);
            this.BTNMasahat.Margin = new Padding(4, 5, 4, 5);
            this.BTNMasahat.Name = "BTNMasahat";
            this.BTNMasahat.Size = new Size(380, 77);
            this.BTNMasahat.TabIndex = 3;
            this.BTNMasahat.Text = "[فقط مساحت]";
            this.BTNMasahat.UseVisualStyleBackColor = true;
            this.BTNMasahat.Click += new System.EventHandler(this.BTNMasahat_Click);
            // 
            // Panel1
            // 
            this.Panel1.BackColor = Color.DarkGray;
            this.Panel1.BorderStyle = BorderStyle.FixedSingle;
            this.Panel1.Controls.Add(this.BTNMasahat);
            this.Panel1.Controls.Add(this.BTNBoth);
            this.Panel1.Controls.Add(this.BTNMohit);
            this.Panel1.Dock = DockStyle.Fill;
            this.Panel1.Location = new Point(0, 0);
            this.Panel1.Margin = new Padding(4, 5, 4, 5);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new Size(416, 285);
            this.Panel1.TabIndex = 4;
            // 
            // FRMAbadType
            // 
            this.AutoScaleDimensions = new SizeF(9F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(416, 285);
            this.Controls.Add(this.Panel1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.KeyPreview = true;
            this.Margin = new Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FRMAbadType";
            this.RightToLeft = RightToLeft.Yes;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "FRMAbadType";
            this.FormClosed += new FormClosedEventHandler(this.FRMAbadType_FormClosed);
            this.KeyDown += new KeyEventHandler(this.FRMAbadType_KeyDown);
            this.Panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
