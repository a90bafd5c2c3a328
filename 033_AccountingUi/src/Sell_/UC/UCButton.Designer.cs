namespace AccountingUi.Sell_.UC
{
    partial class UCButton
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.BtnProduct = new DevComponents.DotNetBar.ButtonX();
            this.SuspendLayout();
            // 
            // BtnProduct
            // 
            this.BtnProduct.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnProduct.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnProduct.Dock = System.Windows.Forms.DockStyle.Fill;
            this.BtnProduct.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.BtnProduct.Location = new System.Drawing.Point(0, 0);
            this.BtnProduct.Name = "BtnProduct";
            this.BtnProduct.Shape = new DevComponents.DotNetBar.RoundRectangleShapeDescriptor(2, 15, 2, 15);
            this.BtnProduct.Size = new System.Drawing.Size(107, 47);
            this.BtnProduct.TabIndex = 0;
            this.BtnProduct.TabStop = false;
            this.BtnProduct.TextAlignment = DevComponents.DotNetBar.eButtonTextAlignment.Right;
            this.BtnProduct.Click += new System.EventHandler(this.BtnProduct_Click);
            // 
            // UCButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.BtnProduct);
            this.Name = "UCButton";
            this.Size = new System.Drawing.Size(107, 47);
            this.Click += new System.EventHandler(this.UCButton_Click);
            this.ResumeLayout(false);
        }

        #endregion

        public string PRDName { get; set; }
        private DevComponents.DotNetBar.ButtonX BtnProduct;

        public decimal UnitPrice { get; set; }
        public System.Guid Guid { get; set; }
        public string text { get => BtnProduct.Text; set => BtnProduct.Text = value; }
    }
}
