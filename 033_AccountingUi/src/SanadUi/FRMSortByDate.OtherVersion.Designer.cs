namespace AccountingUi.SanadUi
{
    partial class FRMSortByDate
    {
        private System.ComponentModel.IContainer components = null;
        internal DevComponents.DotNetBar.PanelEx PanelEx1;
        internal DevComponents.DotNetBar.ButtonX BTNSell;
        internal DevComponents.DotNetBar.ButtonX BTNBuy;
        internal DevComponents.DotNetBar.ButtonX BTNAsnad;
        internal System.Windows.Forms.Label Label10;

        private void InitializeComponent()
        {
            this.PanelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.Label10 = new System.Windows.Forms.Label();
            this.BTNSell = new DevComponents.DotNetBar.ButtonX();
            this.BTNBuy = new DevComponents.DotNetBar.ButtonX();
            this.BTNAsnad = new DevComponents.DotNetBar.ButtonX();
            this.PanelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // PanelEx1
            // 
            this.PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2010;
            this.PanelEx1.Controls.Add(this.Label10);
            this.PanelEx1.Controls.Add(this.BTNSell);
            this.PanelEx1.Controls.Add(this.BTNBuy);
            this.PanelEx1.Controls.Add(this.BTNAsnad);
            this.PanelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.PanelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PanelEx1.Location = new System.Drawing.Point(0, 0);
            this.PanelEx1.Name = "PanelEx1";
            this.PanelEx1.Size = new System.Drawing.Size(373, 254);
            this.PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelEx1.Style.GradientAngle = 90;
            this.PanelEx1.TabIndex = 1;
            // 
            // Label10
            // 
            this.Label10.BackColor = System.Drawing.Color.Transparent;
            this.Label10.Font = new System.Drawing.Font("B Titr", 11.25F, System.Drawing.FontStyle.Bold);
            this.Label10.ForeColor = System.Drawing.Color.Red;
            this.Label10.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.Label10.Location = new System.Drawing.Point(3, 9);
            this.Label10.Name = "Label10";
            this.Label10.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.Label10.Size = new System.Drawing.Size(361, 66);
            this.Label10.TabIndex = 37;
            this.Label10.Text = "توجه : در صورت استفاده از این امکان شماره اسناد و فاکتورهای\r\n تغییر یافته به هیچ " +
    "عنوان قابل بازیابی نخواهند بود";
            this.Label10.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // BTNSell
            // 
            this.BTNSell.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNSell.BackColor = System.Drawing.Color.Tan;
            this.BTNSell.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNSell.Location = new System.Drawing.Point(12, 193);
            this.BTNSell.Name = "BTNSell";
            this.BTNSell.Size = new System.Drawing.Size(349, 41);
            this.BTNSell.TabIndex = 3;
            this.BTNSell.Text = "مرتب سازی شماره فاکتور های فروش بر اساس تاریخ";
            this.BTNSell.Click += new System.EventHandler(this.BTNSell_Click);
            // 
            // BTNBuy
            // 
            this.BTNBuy.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNBuy.BackColor = System.Drawing.Color.Tan;
            this.BTNBuy.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNBuy.Location = new System.Drawing.Point(12, 140);
            this.BTNBuy.Name = "BTNBuy";
            this.BTNBuy.Size = new System.Drawing.Size(349, 41);
            this.BTNBuy.TabIndex = 2;
            this.BTNBuy.Text = "مرتب سازی شماره فاکتورهای خرید بر اساس تاریخ";
            this.BTNBuy.Click += new System.EventHandler(this.BTNBuy_Click);
            // 
            // BTNAsnad
            // 
            this.BTNAsnad.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNAsnad.BackColor = System.Drawing.Color.Tan;
            this.BTNAsnad.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNAsnad.Location = new System.Drawing.Point(12, 87);
            this.BTNAsnad.Name = "BTNAsnad";
            this.BTNAsnad.Size = new System.Drawing.Size(349, 41);
            this.BTNAsnad.TabIndex = 1;
            this.BTNAsnad.Text = "مرتب سازی شماره اسناد حسابداری بر اساس تاریخ";
            this.BTNAsnad.Click += new System.EventHandler(this.BTNAsnad_Click);
            // 
            // FRMSortByDate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(373, 254);
            this.Controls.Add(this.PanelEx1);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FRMSortByDate";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "مرتب سازی اسناد و فاکتورها بر اساس تاریخ";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMSortByDate_KeyDown);
            this.FormClosed += FRMSortByDate_FormClosed;
            this.PanelEx1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

    }
}
