using FormCustom.Cache;
using static PacketParser.ResourceManagement;

namespace Modem
{
    partial class FrmTest: CacheBaseForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container? components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.BTNSave = new System.Windows.Forms.Button();
            this.Load += new System.EventHandler(this.FRMTest_Load);
            this.BTNSave.Click += new System.EventHandler(this.BTNSave_Click);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FRMTest_FormClosed);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FRMTest_FormClosing);
            this.ListBox1 = new System.Windows.Forms.ListBox();
            this.ListBox1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.ListBox1_MouseDoubleClick);
            this.SuspendLayout();
            // 
            // BTNSave
            // 
            this.BTNSave.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.BTNSave.Location = new System.Drawing.Point(12, 251);
            this.BTNSave.Name = "BTNSave";
            this.BTNSave.Size = new System.Drawing.Size(317, 37);
            this.BTNSave.TabIndex = 3;
            this.BTNSave.Text = "تنظیم پورت";
            this.BTNSave.UseVisualStyleBackColor = true;
            // 
            // ListBox1
            // 
            this.ListBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ListBox1.FormattingEnabled = true;
            this.ListBox1.Location = new System.Drawing.Point(12, 12);
            this.ListBox1.Name = "ListBox1";
            this.ListBox1.Size = new System.Drawing.Size(317, 225);
            this.ListBox1.TabIndex = 4;
            // 
            // FRMTest
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(341, 300);
            this.Controls.Add(this.ListBox1);
            this.Controls.Add(this.BTNSave);
            this.Name = "FRMTest";
            this.Text = "نمایشگر شماره " + TextBrandResourceManagement.CompanyName + " " + TextBrandResourceManagement.Url1;
            this.ResumeLayout(false);
        }

        #endregion
        internal System.Windows.Forms.Button BTNSave;
        internal System.Windows.Forms.ListBox ListBox1;
    }
}
