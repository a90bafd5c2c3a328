using FormCustom.UC;

namespace AccountingUi.SanadUi.Dialogs
{
    partial class frmSanadCoverPrint
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.ucGroupBox1 = new FormCustom.UC.UcGroupBox();
            this.btnPrintKol = new FormCustom.UC.UcButtons();
            this.btnPrintMoein = new FormCustom.UC.UcButtons();
            this.btnPrintTajmieKol = new FormCustom.UC.UcButtons();
            this.SuspendLayout();
            // 
            // ucGroupBox1
            // 
            this.ucGroupBox1.BackColor = System.Drawing.Color.Transparent;
            this.ucGroupBox1.DisplayFont = new System.Drawing.Font("PeydaWeb Black", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ucGroupBox1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucGroupBox1.HeadHeight = 40;
            this.ucGroupBox1.IsShowHeader = true;
            this.ucGroupBox1.Location = new System.Drawing.Point(13, 12);
            this.ucGroupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucGroupBox1.Name = "ucGroupBox1";
            this.ucGroupBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucGroupBox1.Size = new System.Drawing.Size(282, 236);
            this.ucGroupBox1.TabIndex = 1;
            this.ucGroupBox1.Title = "[چاپ روکش سند]";
            // 
            // btnPrintKol
            // 
            this.btnPrintKol.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrintKol.BackColor = System.Drawing.Color.Transparent;
            this.btnPrintKol.CornerType = FormCustom.UC.EnButtonCornerType.All;
            this.btnPrintKol.DisplayText = "[چاپ سند حسابداری در سطح کل]";
            this.btnPrintKol.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnPrintKol.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnPrintKol.IsShowMoreDetails = false;
            this.btnPrintKol.Location = new System.Drawing.Point(42, 66);
            this.btnPrintKol.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnPrintKol.Name = "btnPrintKol";
            this.btnPrintKol.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnPrintKol.Size = new System.Drawing.Size(227, 46);
            this.btnPrintKol.TabIndex = 4;
            this.btnPrintKol.TitleFont = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.btnPrintKol.Type = FormCustom.UC.EnButtonType.Print;
            this.btnPrintKol.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnPrintKol_OnClick);
            // 
            // btnPrintMoein
            // 
            this.btnPrintMoein.BackColor = System.Drawing.Color.Transparent;
            this.btnPrintMoein.CornerType = FormCustom.UC.EnButtonCornerType.All;
            this.btnPrintMoein.DisplayText = "[چاپ سند حسابداری در سطح کل و معین]";
            this.btnPrintMoein.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnPrintMoein.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnPrintMoein.IsShowMoreDetails = false;
            this.btnPrintMoein.Location = new System.Drawing.Point(42, 122);
            this.btnPrintMoein.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnPrintMoein.Name = "btnPrintMoein";
            this.btnPrintMoein.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnPrintMoein.Size = new System.Drawing.Size(227, 46);
            this.btnPrintMoein.TabIndex = 4;
            this.btnPrintMoein.TitleFont = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.btnPrintMoein.Type = FormCustom.UC.EnButtonType.Print;
            this.btnPrintMoein.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnPrintMoein_OnClick);
            // 
            // btnPrintTajmieKol
            // 
            this.btnPrintTajmieKol.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrintTajmieKol.BackColor = System.Drawing.Color.Transparent;
            this.btnPrintTajmieKol.CornerType = FormCustom.UC.EnButtonCornerType.All;
            this.btnPrintTajmieKol.DisplayText = "[چاپ سند حسابداری به تجمیع کل]";
            this.btnPrintTajmieKol.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnPrintTajmieKol.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.btnPrintTajmieKol.IsShowMoreDetails = false;
            this.btnPrintTajmieKol.Location = new System.Drawing.Point(42, 178);
            this.btnPrintTajmieKol.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnPrintTajmieKol.Name = "btnPrintTajmieKol";
            this.btnPrintTajmieKol.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnPrintTajmieKol.Size = new System.Drawing.Size(227, 46);
            this.btnPrintTajmieKol.TabIndex = 4;
            this.btnPrintTajmieKol.TitleFont = new System.Drawing.Font("PeydaWeb Black", 9.749999F, System.Drawing.FontStyle.Bold);
            this.btnPrintTajmieKol.Type = FormCustom.UC.EnButtonType.Print;
            this.btnPrintTajmieKol.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnPrintTajmieKol_OnClick);
            // 
            // frmSanadCoverPrint
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(311, 257);
            this.Controls.Add(this.btnPrintTajmieKol);
            this.Controls.Add(this.btnPrintMoein);
            this.Controls.Add(this.btnPrintKol);
            this.Controls.Add(this.ucGroupBox1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSanadCoverPrint";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[چاپ روکش سند]";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmSanadCoverPrint_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmSanadCoverPrint_KeyDown);
            this.ResumeLayout(false);

        }


        #endregion
        private UcGroupBox ucGroupBox1;
        private UcButtons btnPrintKol;
        private UcButtons btnPrintMoein;
        private UcButtons btnPrintTajmieKol;
    }
}
