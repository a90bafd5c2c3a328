namespace FormCustom.Forms
{
    partial class frmKeybord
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
            rbAmount = new System.Windows.Forms.RadioButton();
            rbPercent = new System.Windows.Forms.RadioButton();
            ucNumberPanel1 = new UC.UcNumberPanel();
            ucGroupBox1 = new UC.UcGroupBox();
            txtPrice = new System.Windows.Forms.TextBox();
            btnCancel = new UC.UcButtons();
            btnOk = new UC.UcButtons();
            SuspendLayout();
            // 
            // rbAmount
            // 
            rbAmount.AutoSize = true;
            rbAmount.Font = new System.Drawing.Font("Anjoman Bold", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
            rbAmount.ForeColor = System.Drawing.Color.Black;
            rbAmount.Location = new System.Drawing.Point(137, 13);
            rbAmount.Name = "rbAmount";
            rbAmount.Size = new System.Drawing.Size(75, 36);
            rbAmount.TabIndex = 0;
            rbAmount.TabStop = true;
            rbAmount.Text = "مبلغ";
            rbAmount.UseVisualStyleBackColor = true;
            // 
            // rbPercent
            // 
            rbPercent.AutoSize = true;
            rbPercent.Font = new System.Drawing.Font("Anjoman Bold", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
            rbPercent.ForeColor = System.Drawing.Color.Black;
            rbPercent.Location = new System.Drawing.Point(269, 13);
            rbPercent.Name = "rbPercent";
            rbPercent.Size = new System.Drawing.Size(83, 36);
            rbPercent.TabIndex = 1;
            rbPercent.TabStop = true;
            rbPercent.Text = "درصد";
            rbPercent.UseVisualStyleBackColor = true;
            // 
            // ucNumberPanel1
            // 
            ucNumberPanel1.BackColor = System.Drawing.Color.FromArgb(252, 252, 255);
            ucNumberPanel1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            ucNumberPanel1.Location = new System.Drawing.Point(14, 122);
            ucNumberPanel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            ucNumberPanel1.Name = "ucNumberPanel1";
            ucNumberPanel1.PanelType = UC.NumberPanelType.Price;
            ucNumberPanel1.OnButtonClick += ucNumberPanel1_OnButtonClick;
            ucNumberPanel1.OnClear += ucNumberPanel1_OnClear;
            ucNumberPanel1.OnIncrease += ucNumberPanel1_OnIncrease;
            ucNumberPanel1.OnDecrease += ucNumberPanel1_OnDecrease;
            ucNumberPanel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            ucNumberPanel1.Size = new System.Drawing.Size(434, 346);
            ucNumberPanel1.TabIndex = 2;
            // 
            // ucGroupBox1
            // 
            ucGroupBox1.BackColor = System.Drawing.Color.Transparent;
            ucGroupBox1.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            ucGroupBox1.IsShowHeader = false;
            ucGroupBox1.Location = new System.Drawing.Point(3, 66);
            ucGroupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            ucGroupBox1.Name = "ucGroupBox1";
            ucGroupBox1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            ucGroupBox1.Size = new System.Drawing.Size(456, 446);
            ucGroupBox1.TabIndex = 3;
            ucGroupBox1.Title = "        عنوان";
            // 
            // txtPrice
            // 
            txtPrice.Enabled = false;
            txtPrice.Font = new System.Drawing.Font("Anjoman Bold", 15.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 178);
            txtPrice.Location = new System.Drawing.Point(63, 76);
            txtPrice.Name = "txtPrice";
            txtPrice.Size = new System.Drawing.Size(341, 40);
            txtPrice.TabIndex = 5;
            txtPrice.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // btnCancel
            // 
            btnCancel.BackColor = System.Drawing.Color.Transparent;
            btnCancel.CornerType = UC.EnButtonCornerType.Round;
            btnCancel.DisplayText = "انصراف(ESC)";
            btnCancel.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btnCancel.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            btnCancel.IsShowMoreDetails = false;
            btnCancel.Location = new System.Drawing.Point(14, 474);
            btnCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            btnCancel.Name = "btnCancel";
            btnCancel.OnClick += ucButtons1_OnClick;
            btnCancel.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            btnCancel.Size = new System.Drawing.Size(135, 30);
            btnCancel.TabIndex = 6;
            btnCancel.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btnCancel.Type = UC.EnButtonType.Normal;
            // 
            // btnOk
            // 
            btnOk.BackColor = System.Drawing.Color.Transparent;
            btnOk.CornerType = UC.EnButtonCornerType.Round;
            btnOk.DisplayText = "تایید(F5)";
            btnOk.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btnOk.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            btnOk.IsShowMoreDetails = false;
            btnOk.Location = new System.Drawing.Point(313, 474);
            btnOk.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            btnOk.Name = "btnOk";
            btnOk.OnClick += btnOk_OnClick;
            btnOk.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            btnOk.Size = new System.Drawing.Size(135, 30);
            btnOk.TabIndex = 7;
            btnOk.TitleFont = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btnOk.Type = UC.EnButtonType.Bold;
            // 
            // frmKeybord
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.Control;
            ClientSize = new System.Drawing.Size(461, 518);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            Controls.Add(txtPrice);
            Controls.Add(ucNumberPanel1);
            Controls.Add(rbPercent);
            Controls.Add(rbAmount);
            Controls.Add(ucGroupBox1);
            Name = "frmKeybord";
            RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            FormClosed += frmKeybord_FormClosed;
            KeyDown += frmKeybord_KeyDown;
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.RadioButton rbAmount;
        private System.Windows.Forms.RadioButton rbPercent;
        private UC.UcNumberPanel ucNumberPanel1;
        private UC.UcGroupBox ucGroupBox1;
        private System.Windows.Forms.TextBox txtPrice;
        private UC.UcButtons btnCancel;
        private UC.UcButtons btnOk;
    }
}
