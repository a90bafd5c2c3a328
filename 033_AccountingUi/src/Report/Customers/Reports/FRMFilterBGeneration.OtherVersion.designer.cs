namespace AccountingUi.Report.Customers.Reports {
    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated()]
    public partial class FRMFilterBGeneration : FormCustom.Cache.CacheBaseForm {
        //Form overrides dispose to clean up the component list.
        [System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing) {
            try {
                if ((components != null)) {
                    components.Dispose();
                }
            } finally {
                base.Dispose(disposing);
            }
        }
        //Required by the Windows Form Designer
        private System.ComponentModel.Container components;
        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.  
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent() {
            this.BTNGozaresh = new System.Windows.Forms.Button();
            this.BTNGozaresh.Click += new System.EventHandler(this.BTNGozaresh_Click);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMFilterBGeneration_KeyDown);
            this.UcPercent1 = new AccountingUi.Report.UC.UCPercent();
            this.UcPercent1.Load += new System.EventHandler(this.UcPercent1.UCPrice_Load);
            this.UcDate1 = new AccountingUi.Report.UC.UCDate();
            this.UcDate1.Load += new System.EventHandler(this.UcDate1.UCDate_Load);
            this.SuspendLayout();
            //
            //BTNGozaresh
            //
            this.BTNGozaresh.Location = new System.Drawing.Point(10, 289);
            this.BTNGozaresh.Name = "BTNGozaresh";
            this.BTNGozaresh.Size = new System.Drawing.Size(600, 40);
            this.BTNGozaresh.TabIndex = 7;
            this.BTNGozaresh.Text = "تهیه گزارش";
            this.BTNGozaresh.UseVisualStyleBackColor = true;
            //
            //UcPercent1
            //
            this.UcPercent1.Enable = true;
            this.UcPercent1.HeaderText = "سود مشارکت";
            this.UcPercent1.Location = new System.Drawing.Point(10, 213);
            this.UcPercent1.Name = "UcPercent1";
            this.UcPercent1.Percent = 0.0;
            this.UcPercent1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcPercent1.Size = new System.Drawing.Size(598, 66);
            this.UcPercent1.TabIndex = 8;
            //
            //UcDate1
            //
            this.UcDate1.AllowCollapse = true;
            this.UcDate1.Date1 = new System.DateTime(2014, 7, 31, 0, 0, 1, 0);
            this.UcDate1.Date2 = new System.DateTime(2014, 7, 31, 23, 59, 59, 0);
            this.UcDate1.Enable = true;
            this.UcDate1.EnableLast30 = true;
            this.UcDate1.Location = new System.Drawing.Point(12, 12);
            this.UcDate1.Name = "UcDate1";
            this.UcDate1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.UcDate1.SanadType = (short)0;
            this.UcDate1.SelectionType = PacketParser.Entities.GardeshHesab.Tafsil;
            this.UcDate1.Size = new System.Drawing.Size(598, (195));
            this.UcDate1.TabIndex = 6;
            //
            //FRMFilterBGeneration
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(7.0F, 14.0F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(622, 343);
            this.Controls.Add(this.UcPercent1);
            this.Controls.Add(this.BTNGozaresh);
            this.Controls.Add(this.UcDate1);
            this.Font = new System.Drawing.Font("Tahoma", 9.0F);
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FRMFilterBGeneration";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ShowInTaskbar = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "گزارش سن بدهی";
            this.ResumeLayout(false);

        }
        internal AccountingUi.Report.UC.UCDate UcDate1;
        internal System.Windows.Forms.Button BTNGozaresh;
        internal AccountingUi.Report.UC.UCPercent UcPercent1;
    }
}
