namespace AccountingUi.Hesab_Specify.UI
{
    partial class frmKolMoeinTafsil
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.ucKol1 = new AccountingUi.Hesab.Forms.UC.UCKol();
            this.ucMoein1 = new AccountingUi.Hesab.Forms.UC.UCMoein();
            this.ucTafsil1 = new AccountingUi.Hesab.Forms.UC.UCTafsil();
            this.SuspendLayout();
            // 
            // ucKol1
            // 
            this.ucKol1.ContextGuid = null;
            this.ucKol1.Location = new System.Drawing.Point(788, 0);
            this.ucKol1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucKol1.Name = "ucKol1";
            this.ucKol1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucKol1.SearchString = "";
            this.ucKol1.SelecteKolGuid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.ucKol1.SelectMode = false;
            this.ucKol1.SelectMoeinMode = true;
            this.ucKol1.Size = new System.Drawing.Size(390, 573);
            this.ucKol1.Status = true;
            this.ucKol1.TabIndex = 45;
            this.ucKol1.RowEnter += new AccountingUi.Hesab.Forms.UC.UCKol.RowEnterEventHandler(this.ucKol1_RowEnter);
            // 
            // ucMoein1
            // 
            this.ucMoein1.ContextGuid = null;
            this.ucMoein1.KolGuid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.ucMoein1.Location = new System.Drawing.Point(394, 0);
            this.ucMoein1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucMoein1.Name = "ucMoein1";
            this.ucMoein1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucMoein1.SearchString = "";
            this.ucMoein1.SelectMode = true;
            this.ucMoein1.Size = new System.Drawing.Size(390, 573);
            this.ucMoein1.Status = true;
            this.ucMoein1.TabIndex = 46;
            this.ucMoein1.TafsilLevelGuid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.ucMoein1.SelectHesab_Clicked += new System.Action<object, System.Guid>(this.ucMoein1_SelectHesab);
            // 
            // ucTafsil1
            // 
            this.ucTafsil1.Access = null;
            this.ucTafsil1.ContextGuid = null;
            this.ucTafsil1.Level = PacketParser.Entities.EnMoeinTafsilRelationLevel.One;
            this.ucTafsil1.Location = new System.Drawing.Point(1, 0);
            this.ucTafsil1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucTafsil1.MoeinGuid = null;
            this.ucTafsil1.Name = "ucTafsil1";
            this.ucTafsil1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucTafsil1.SearchString = null;
            this.ucTafsil1.SelectMode = true;
            this.ucTafsil1.Size = new System.Drawing.Size(390, 573);
            this.ucTafsil1.Status = true;
            this.ucTafsil1.TabIndex = 47;
            this.ucTafsil1.SelectHesab += new System.Action<object, System.Guid>(this.ucTafsil1_SelectHesab);
            // 
            // frmKolMoeinTafsil
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1177, 573);
            this.Controls.Add(this.ucTafsil1);
            this.Controls.Add(this.ucMoein1);
            this.Controls.Add(this.ucKol1);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.KeyPreview = true;
            this.Name = "frmKolMoeinTafsil";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ShowIcon = false;
            this.Text = "[حساب های کل-معین-تفصیل]";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmKolMoeinTafsil_FormClosed);
            this.Load += new System.EventHandler(this.frmKolMoeinTafsil_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmKolMoeinTafsil_KeyDown);
            this.ResumeLayout(false);

        }

        private AccountingUi.Hesab.Forms.UC.UCKol ucKol1;
        private AccountingUi.Hesab.Forms.UC.UCMoein ucMoein1;
        private AccountingUi.Hesab.Forms.UC.UCTafsil ucTafsil1;
    }
}
