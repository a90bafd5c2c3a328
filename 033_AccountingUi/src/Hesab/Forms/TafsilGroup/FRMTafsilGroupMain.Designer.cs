namespace AccountingUi.Hesab.Forms.TafsilGroup
{
    partial class FRMTafsilGroupMain
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.ucTafsilLevel1 = new AccountingUi.Hesab.Forms.UC.UCTafsilLevel();
            this.SuspendLayout();
            // 
            // ucTafsilLevel1
            // 
            this.ucTafsilLevel1.ContextGuid = null;
            this.ucTafsilLevel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucTafsilLevel1.Location = new System.Drawing.Point(0, 0);
            this.ucTafsilLevel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.ucTafsilLevel1.Name = "ucTafsilLevel1";
            this.ucTafsilLevel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucTafsilLevel1.SelecMode = false;
            this.ucTafsilLevel1.Size = new System.Drawing.Size(597, 573);
            this.ucTafsilLevel1.Status = true;
            this.ucTafsilLevel1.TabIndex = 0;
            this.ucTafsilLevel1.OnSelectTafilGroup += new AccountingUi.Hesab.Forms.UC.UCTafsilLevel.SelectTafilGroupHandler(this.ucTafsilLevel1_SelectHesab);
            // 
            // FRMTafsilGroupMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(597, 573);
            this.Controls.Add(this.ucTafsilLevel1);
            this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.Name = "FRMTafsilGroupMain";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[لیست گروه های  تفصیلی]";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FRMTafsilLevelMain_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMKolMain_KeyDown);
            this.ResumeLayout(false);

        }

        #endregion

        private AccountingUi.Hesab.Forms.UC.UCTafsilLevel ucTafsilLevel1;
    }
}
