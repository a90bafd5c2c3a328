using FormCustom.Cache;
using PayamakUi.UC.UCPhoneBook;

namespace PayamakUi.Forms.FRMPhoneBook
{
    partial class FRMPhoneBook : CacheBaseForm
    {
        private System.ComponentModel.IContainer components = null;
        private UCPhoneBook ucPhoneBook1;

        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.ucPhoneBook1 = new UCPhoneBook();
            this.SuspendLayout();
            // 
            // ucPhoneBook1
            // 
            this.ucPhoneBook1.AutoScroll = true;
            this.ucPhoneBook1.BackColor = System.Drawing.Color.White;
            this.ucPhoneBook1.ContextGuid = null;
            this.ucPhoneBook1.Dock = System.Windows.Forms.DockStyle.Fill;
           
            this.ucPhoneBook1.Location = new System.Drawing.Point(0, 0);
            this.ucPhoneBook1.Name = "ucPhoneBook1";
            this.ucPhoneBook1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucPhoneBook1.Size = new System.Drawing.Size(800, 450);
           
            this.ucPhoneBook1.TabIndex = 0;
            this.ucPhoneBook1.Saved += new UCPhoneBook.SavedEventHandler(this.ucPhoneBook1_Saved);
            this.ucPhoneBook1.Exit_Click += new UCPhoneBook.Exit_ClickEventHandler(this.ucPhoneBook1_Exit_Click);
            // 
            // FRMPhoneBook
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 450);
            this.Controls.Add(this.ucPhoneBook1);
            this.Name = "FRMPhoneBook";
            this.Text = "FRMPhoneBook";
            this.Load += new System.EventHandler(this.FRMPhoneBook_Load);
            this.ResumeLayout(false);

        }

      
     
    }
}
