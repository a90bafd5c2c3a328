using FormCustom.UC;

namespace AccountingUi.Khazane;

partial class frmPardakhtAssuranceCheque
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

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            this.ucCheque = new AccountingUi.Khazane.UserControls.UcPardakhtCheque();
            this.BTNClose = new FormCustom.UC.UcButtons();
            this.BTNInsert = new FormCustom.UC.UcButtons();
            this.SuspendLayout();
            // 
            // ucCheque
            // 
            this.ucCheque.BackColor = System.Drawing.Color.Transparent;
            this.ucCheque.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.ucCheque.Location = new System.Drawing.Point(2, 3);
            this.ucCheque.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.ucCheque.Name = "ucCheque";
            this.ucCheque.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ucCheque.Size = new System.Drawing.Size(669, 763);
            this.ucCheque.TabIndex = 9;
            // 
            // BTNClose
            // 
            this.BTNClose.BackColor = System.Drawing.Color.Transparent;
            this.BTNClose.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.BTNClose.DisplayText = "انصراف (Esc)";
            this.BTNClose.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNClose.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.BTNClose.IsShowMoreDetails = false;
            this.BTNClose.Location = new System.Drawing.Point(26, 774);
            this.BTNClose.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.BTNClose.Name = "BTNClose";
            this.BTNClose.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BTNClose.Size = new System.Drawing.Size(201, 43);
            this.BTNClose.TabIndex = 8;
            this.BTNClose.TitleFont = new System.Drawing.Font("B Yekan", 9.75F);
            this.BTNClose.Type = FormCustom.UC.EnButtonType.Close;
            this.BTNClose.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.BTNClose_OnClick);
            // 
            // BTNInsert
            // 
            this.BTNInsert.BackColor = System.Drawing.Color.Transparent;
            this.BTNInsert.CornerType = FormCustom.UC.EnButtonCornerType.Square;
            this.BTNInsert.DisplayText = "تایید (F5)";
            this.BTNInsert.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNInsert.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            this.BTNInsert.IsShowMoreDetails = false;
            this.BTNInsert.Location = new System.Drawing.Point(386, 774);
            this.BTNInsert.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.BTNInsert.Name = "BTNInsert";
            this.BTNInsert.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.BTNInsert.Size = new System.Drawing.Size(246, 43);
            this.BTNInsert.TabIndex = 7;
            this.BTNInsert.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.BTNInsert.Type = EnButtonType.Confirm;
            this.BTNInsert.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.BTNInsert_OnClick);
            // 
            // frmPardakhtAssuranceCheque
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(674, 826);
            this.Controls.Add(this.ucCheque);
            this.Controls.Add(this.BTNClose);
            this.Controls.Add(this.BTNInsert);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPardakhtAssuranceCheque";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.frmPardakhtAssuranceCheque_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmPardakhtAssuranceCheque_KeyDown);
            this.ResumeLayout(false);

    }

    private AccountingUi.Khazane.UserControls.UcPardakhtCheque ucCheque;
    private FormCustom.UC.UcButtons BTNClose;
    private FormCustom.UC.UcButtons BTNInsert;
}
