namespace AccountingUi.Report.UC.NewUserControls
{
    partial class UcSanadStatus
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
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.CashierBindingSource = new System.Windows.Forms.BindingSource(components);
            this.rbtnPermanent = new System.Windows.Forms.RadioButton();
            this.rbtnTemp = new System.Windows.Forms.RadioButton();
            this.UcPane1 = new AccountingUi.Report.UC.NewUserControls.UcFilterPanelNew();
            ((System.ComponentModel.ISupportInitialize)(this.CashierBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // CashierBindingSource
            // 
            this.CashierBindingSource.DataSource = typeof(EntityCache.Business.Accounting.CashierBusiness);
            // 
            // rbtnPermanent
            // 
            this.rbtnPermanent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbtnPermanent.AutoSize = true;
            this.rbtnPermanent.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.rbtnPermanent.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnPermanent.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.rbtnPermanent.Location = new System.Drawing.Point(378, 37);
            this.rbtnPermanent.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbtnPermanent.Name = "rbtnPermanent";
            this.rbtnPermanent.Size = new System.Drawing.Size(94, 24);
            this.rbtnPermanent.TabIndex = 30;
            this.rbtnPermanent.Text = "[اسناد دائمی]";
            this.rbtnPermanent.UseVisualStyleBackColor = false;
            // 
            // rbtnTemp
            // 
            this.rbtnTemp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.rbtnTemp.AutoSize = true;
            this.rbtnTemp.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(249)))), ((int)(((byte)(250)))), ((int)(((byte)(255)))));
            this.rbtnTemp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rbtnTemp.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.rbtnTemp.Location = new System.Drawing.Point(208, 38);
            this.rbtnTemp.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbtnTemp.Name = "rbtnTemp";
            this.rbtnTemp.Size = new System.Drawing.Size(94, 24);
            this.rbtnTemp.TabIndex = 30;
            this.rbtnTemp.Text = "[اسناد موقت]";
            this.rbtnTemp.UseVisualStyleBackColor = false;
            // 
            // UcPane1
            // 
            this.UcPane1.BackColor = System.Drawing.Color.Transparent;
            this.UcPane1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.UcPane1.Expand = true;
            this.UcPane1.ExpandeHeight = 0;
            this.UcPane1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.UcPane1.Location = new System.Drawing.Point(0, 0);
            this.UcPane1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.UcPane1.Name = "UcPane1";
            this.UcPane1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcPane1.Size = new System.Drawing.Size(502, 69);
            this.UcPane1.TabIndex = 31;
            this.UcPane1.Title1 = "[وضعیت سند]";
            this.UcPane1.Title2 = "عنوان 2";
            // 
            // UcSanadStatus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.rbtnTemp);
            this.Controls.Add(this.rbtnPermanent);
            this.Controls.Add(this.UcPane1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UcSanadStatus";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(502, 69);
            ((System.ComponentModel.ISupportInitialize)(this.CashierBindingSource)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.BindingSource CashierBindingSource;
        internal System.Windows.Forms.RadioButton rbtnPermanent;
        internal System.Windows.Forms.RadioButton rbtnTemp;
        private UcFilterPanelNew UcPane1;
    }
}
