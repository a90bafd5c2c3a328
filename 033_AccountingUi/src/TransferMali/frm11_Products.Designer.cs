namespace AccountingUi.TransferMali
{
    partial class frm11_Products
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frm11_Products));
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.BTNAnbarGardani = new DevComponents.DotNetBar.ButtonX();
            this.BTNProducts = new DevComponents.DotNetBar.ButtonX();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnAnbarGardaniSanad = new DevComponents.DotNetBar.ButtonX();
            this.panelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.btnAnbarGardaniSanad);
            this.panelEx1.Controls.Add(this.BTNAnbarGardani);
            this.panelEx1.Controls.Add(this.BTNProducts);
            this.panelEx1.Controls.Add(this.label1);
            this.panelEx1.Controls.Add(this.pictureBox1);
            this.panelEx1.Controls.Add(this.label2);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(589, 394);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 0;
            // 
            // BTNAnbarGardani
            // 
            this.BTNAnbarGardani.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNAnbarGardani.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BTNAnbarGardani.Location = new System.Drawing.Point(104, 368);
            this.BTNAnbarGardani.Name = "BTNAnbarGardani";
            this.BTNAnbarGardani.Size = new System.Drawing.Size(262, 23);
            this.BTNAnbarGardani.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BTNAnbarGardani.TabIndex = 19;
            this.BTNAnbarGardani.Text = "صدور برگه انبار گردانی جهت صفر کردن کالاهای با موجودی منفی";
            this.BTNAnbarGardani.Click += new System.EventHandler(this.BTNAnbarGardani_Click);
            // 
            // BTNProducts
            // 
            this.BTNProducts.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNProducts.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BTNProducts.Location = new System.Drawing.Point(12, 368);
            this.BTNProducts.Name = "BTNProducts";
            this.BTNProducts.Size = new System.Drawing.Size(86, 23);
            this.BTNProducts.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BTNProducts.TabIndex = 18;
            this.BTNProducts.Text = "کالاها";
            this.BTNProducts.Click += new System.EventHandler(this.BTNProducts_Click);
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Font = new System.Drawing.Font("B Titr", 12F, System.Drawing.FontStyle.Bold);
            this.label1.Location = new System.Drawing.Point(0, 143);
            this.label1.Name = "label1";
            this.label1.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.label1.Size = new System.Drawing.Size(589, 53);
            this.label1.TabIndex = 16;
            this.label1.Text = "کنترل موجودی کالا ";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Top;
            this.pictureBox1.Image = global::AccountingUi.Properties.Resources.Enteghal_2_DataOK_Top;
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(589, 143);
            this.pictureBox1.TabIndex = 15;
            this.pictureBox1.TabStop = false;
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 9F);
            this.label2.Location = new System.Drawing.Point(0, 170);
            this.label2.Name = "label2";
            this.label2.Padding = new System.Windows.Forms.Padding(0, 5, 0, 5);
            this.label2.Size = new System.Drawing.Size(589, 195);
            this.label2.TabIndex = 17;
            this.label2.Text = resources.GetString("label2.Text");
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnAnbarGardaniSanad
            // 
            this.btnAnbarGardaniSanad.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnAnbarGardaniSanad.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnAnbarGardaniSanad.Location = new System.Drawing.Point(372, 368);
            this.btnAnbarGardaniSanad.Name = "btnAnbarGardaniSanad";
            this.btnAnbarGardaniSanad.Size = new System.Drawing.Size(212, 23);
            this.btnAnbarGardaniSanad.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.btnAnbarGardaniSanad.TabIndex = 20;
            this.btnAnbarGardaniSanad.Text = "صدور برگه انبار گردانی جهت بستن موجودی پایان دوره";
            this.btnAnbarGardaniSanad.Click += new System.EventHandler(this.btnAnbarGardaniSanad_Click);
            // 
            // frm11_Products
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(589, 394);
            this.Controls.Add(this.panelEx1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "frm11_Products";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Text = "frm3";
            this.panelEx1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
        }

        private DevComponents.DotNetBar.PanelEx panelEx1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private DevComponents.DotNetBar.ButtonX BTNProducts;
        private DevComponents.DotNetBar.ButtonX BTNAnbarGardani;
        private DevComponents.DotNetBar.ButtonX btnAnbarGardaniSanad;
    }
}
