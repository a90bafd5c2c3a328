namespace AccountingUi.Hesab.Forms.KOL;

partial class FRMKolMain
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private AccountingUi.Hesab.Forms.UC.UCKol ucKol1;

    private void InitializeComponent()
    {
            this.ucKol1 = new AccountingUi.Hesab.Forms.UC.UCKol();
            this.SuspendLayout();
            // 
            // ucKol1
            // 
            this.ucKol1.ContextGuid = null;
            this.ucKol1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucKol1.Location = new System.Drawing.Point(0, 0);
            this.ucKol1.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.ucKol1.Name = "ucKol1";
            this.ucKol1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucKol1.SearchString = "";
            this.ucKol1.SelecteKolGuid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.ucKol1.SelectMode = true;
            this.ucKol1.SelectMoeinMode = false;
            this.ucKol1.Size = new System.Drawing.Size(768, 882);
            this.ucKol1.Status = true;
            this.ucKol1.TabIndex = 0;
            this.ucKol1.SelectHesab += new AccountingUi.Hesab.Forms.UC.UCKol.SelectHesabEventHandler(this.ucKol1_SelectHesab);
            // 
            // FRMKolMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(768, 882);
            this.Controls.Add(this.ucKol1);
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "FRMKolMain";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[حسابهای دفتر کل]";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FRMKolMain_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMKolMain_KeyDown);
            this.ResumeLayout(false);
        }
}
