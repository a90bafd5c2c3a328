using System;
using DevComponents.DotNetBar;

namespace AccountingUi.Check.SMS
{
    public partial class FRMSSMSSH
    {

        // Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (this._isDisposed)
                {
                    return;
                }

                this._isDisposed = true;
                if (disposing)
                {
                    if ((components != null))
                    {
                        components.Dispose();
                    }
                }
                base.Dispose(disposing);
            }
            catch (Exception exception1)
            {
                PacketParser.Entities.WebErrorLog log = (PacketParser.Entities.WebErrorLog)PacketParser.Entities.WebErrorLog.Instance;
                log.StartLog(exception1, "", "Dispose", "D:\\Projects\\IXRIVAN\\WebService_Team\\Accounting6\\AccountingUi\\AccountingUi\\Check\\SMS\\FRMSSMSSH.cs", 24);
            }
        }

        #region " Windows Form Designer generated code "

        //Required by the Windows Form Designer
        private System.ComponentModel.Container components;
        internal ButtonX BTNZaman;
        internal ButtonX BTNFori;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [global::System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.BTNZaman = new DevComponents.DotNetBar.ButtonX();
            this.BTNFori = new DevComponents.DotNetBar.ButtonX();
            this.SuspendLayout();
            // 
            // BTNZaman
            // 
            this.BTNZaman.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNZaman.Location = new System.Drawing.Point(12, 89);
            this.BTNZaman.Name = "BTNZaman";
            this.BTNZaman.Size = new System.Drawing.Size(189, 77);
            this.BTNZaman.TabIndex = 3;
            this.BTNZaman.Text = "ارسال در سررسید";
            this.BTNZaman.Click += new System.EventHandler(this.BTNZaman_Click);
            // 
            // BTNFori
            // 
            this.BTNFori.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNFori.Location = new System.Drawing.Point(12, 12);
            this.BTNFori.Name = "BTNFori";
            this.BTNFori.Size = new System.Drawing.Size(189, 71);
            this.BTNFori.TabIndex = 2;
            this.BTNFori.Text = "ارسال فوری";
            this.BTNFori.Click += new System.EventHandler(this.BTNFori_Click);
            // 
            // FRMSSMSSH
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.LightCoral;
            this.ClientSize = new System.Drawing.Size(212, 178);
            this.Controls.Add(this.BTNZaman);
            this.Controls.Add(this.BTNFori);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.Name = "FRMSSMSSH";
            this.RightToLeftLayout = true;
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FRMSSMSSH";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FRMSSMSSH_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMSSMSSH_KeyDown);
            this.ResumeLayout(false);

        }

        #endregion

    }
}
