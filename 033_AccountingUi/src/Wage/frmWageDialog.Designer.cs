namespace AccountingUi.Wage
{
    partial class frmWageDialog
    {
        /// <summary>
        ///  Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnUser = new FormCustom.UC.UcButtons();
            this.btnSystem = new FormCustom.UC.UcButtons();
            this.btnCancel = new FormCustom.UC.UcButtons();
            this.SuspendLayout();
            // btnUser
            this.btnUser.BackColor = System.Drawing.Color.Transparent;
            this.btnUser.DisplayText = "";
            this.btnUser.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnUser.Location = new System.Drawing.Point(4, 14);
            this.btnUser.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnUser.Name = "btnUser";
            this.btnUser.Padding = new System.Windows.Forms.Padding(15, 0, 15, 0);
            this.btnUser.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnUser.Size = new System.Drawing.Size(347, 42);
            this.btnUser.TabIndex = 13;
            this.btnUser.TitleFont = new System.Drawing.Font("PeydaWeb Black", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnUser.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnHavaleWage_OnClick);
            // btnSystem
            this.btnSystem.BackColor = System.Drawing.Color.Transparent;
            this.btnSystem.DisplayText = "";
            this.btnSystem.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSystem.Location = new System.Drawing.Point(4, 66);
            this.btnSystem.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnSystem.Name = "btnSystem";
            this.btnSystem.Padding = new System.Windows.Forms.Padding(15, 0, 15, 0);
            this.btnSystem.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnSystem.Size = new System.Drawing.Size(347, 42);
            this.btnSystem.TabIndex = 13;
            this.btnSystem.TitleFont = new System.Drawing.Font("PeydaWeb Black", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnSystem.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btnWagePrice_OnClick);
            // btnCancel
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.DisplayText = "انصراف (Esc)";
            this.btnCancel.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnCancel.Location = new System.Drawing.Point(4, 118);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Padding = new System.Windows.Forms.Padding(15, 0, 15, 0);
            this.btnCancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.btnCancel.Size = new System.Drawing.Size(347, 42);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.TitleFont = new System.Drawing.Font("PeydaWeb Black", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.btnCancel.OnClick += new FormCustom.UC.UcButtons.OnClickEventHandler(this.btn_cancel_OnClick);
            // frmWageDialog
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(354, 175);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnSystem);
            this.Controls.Add(this.btnUser);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.KeyPreview = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmWageDialog";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmWageDialog_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmWageDialog_KeyDown);
            this.ResumeLayout(false);

        }

        #endregion

        private FormCustom.UC.UcButtons btnUser;
        private FormCustom.UC.UcButtons btnSystem;
        private FormCustom.UC.UcButtons btnCancel;

    }
}
