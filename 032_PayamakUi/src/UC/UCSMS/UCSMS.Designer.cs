namespace PayamakUi.UC.UCSMS
{
    partial class UCSMS
    {
        private System.ComponentModel.IContainer components;
        internal System.Windows.Forms.Label LblCount;
        internal DevComponents.DotNetBar.Controls.TextBoxX TxtContent;

        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.LblCount = new System.Windows.Forms.Label();
            this.TxtContent = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.SuspendLayout();
            // 
            // LblCount
            // 
            this.LblCount.Text = "";
            this.LblCount.Dock = System.Windows.Forms.DockStyle.Top;
            this.LblCount.Location = new System.Drawing.Point(0, 0);
            this.LblCount.Name = "LblCount";
            this.LblCount.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.LblCount.Size = new System.Drawing.Size(316, 23);
            this.LblCount.TabIndex = 10;
            this.LblCount.Text = "(0\\160             0\\10)";
            // 
            // TxtContent
            // 
            this.TxtContent.Border.Class = "TextBoxBorder";
            this.TxtContent.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TxtContent.Location = new System.Drawing.Point(0, 23);
            this.TxtContent.Multiline = true;
            this.TxtContent.Name = "TxtContent";
            this.TxtContent.Size = new System.Drawing.Size(316, 244);
            this.TxtContent.TabIndex = 9;
            this.TxtContent.TextChanged += new System.EventHandler(this.TxtContent_TextChanged);
            this.TxtContent.Enter += new System.EventHandler(this.TxtContent_GotFocus);
            this.TxtContent.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TXTMessage_KeyDown);
            this.TxtContent.Leave += new System.EventHandler(this.TxtContent_LostFocus);
            // 
            // UCSMS
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.TxtContent);
            this.Controls.Add(this.LblCount);
            this.Name = "UCSMS";
            this.Size = new System.Drawing.Size(316, 267);
            this.ResumeLayout(false);
        }
    }
}
