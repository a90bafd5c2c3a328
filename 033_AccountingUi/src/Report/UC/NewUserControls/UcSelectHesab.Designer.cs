namespace AccountingUi.Report.UC.NewUserControls
{
    partial class UcSelectHesab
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
            panel1 = new System.Windows.Forms.Panel();
            picRemove = new System.Windows.Forms.PictureBox();
            txtCode = new System.Windows.Forms.TextBox();
            lblName = new System.Windows.Forms.Label();
            btnSearch = new FormCustom.UC.UcButtons();
            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)picRemove).BeginInit();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.Controls.Add(picRemove);
            panel1.Controls.Add(btnSearch);
            panel1.Controls.Add(txtCode);
            panel1.Controls.Add(lblName);
            panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            panel1.Location = new System.Drawing.Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(412, 34);
            panel1.TabIndex = 0;
            // 
            // picRemove
            // 
            picRemove.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            picRemove.Cursor = System.Windows.Forms.Cursors.Hand;
            picRemove.Image = Properties.Resources.NP_close;
            picRemove.Location = new System.Drawing.Point(267, 4);
            picRemove.Name = "picRemove";
            picRemove.Size = new System.Drawing.Size(34, 27);
            picRemove.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            picRemove.TabIndex = 10;
            picRemove.TabStop = false;
            picRemove.Click += picRemove_Click;
            // 
            // txtCode
            // 
            txtCode.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            txtCode.BackColor = System.Drawing.Color.White;
            txtCode.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            txtCode.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            txtCode.Location = new System.Drawing.Point(341, 4);
            txtCode.Name = "txtCode";
            txtCode.Size = new System.Drawing.Size(69, 27);
            txtCode.TabIndex = 8;
            txtCode.TextChanged += TXTCode_TextChanged;
            txtCode.Enter += txtCode_Enter;
            txtCode.KeyDown += txtCode_KeyDown;
            txtCode.Leave += txtCode_Leave;
            // 
            // lblName
            // 
            lblName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblName.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            lblName.ForeColor = System.Drawing.Color.FromArgb(64, 64, 64);
            lblName.Location = new System.Drawing.Point(4, 6);
            lblName.Name = "lblName";
            lblName.Size = new System.Drawing.Size(257, 21);
            lblName.TabIndex = 7;
            lblName.Text = "---";
            lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnSearch
            // 
            btnSearch.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            btnSearch.BackColor = System.Drawing.Color.Transparent;
            btnSearch.CornerType = FormCustom.UC.EnButtonCornerType.Left;
            btnSearch.DisplayText = "...";
            btnSearch.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btnSearch.Guid = new System.Guid("00000000-0000-0000-0000-000000000000");
            btnSearch.IsShowMoreDetails = true;
            btnSearch.Location = new System.Drawing.Point(304, 4);
            btnSearch.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            btnSearch.Name = "btnSearch";
            btnSearch.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            btnSearch.Size = new System.Drawing.Size(35, 28);
            btnSearch.TabIndex = 9;
            btnSearch.TitleFont = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            btnSearch.Type = FormCustom.UC.EnButtonType.List;
            btnSearch.OnClick += btnSearch_OnClick;
            // 
            // UcSelectHesab
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.Transparent;
            Controls.Add(panel1);
            Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            Name = "UcSelectHesab";
            RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            Size = new System.Drawing.Size(412, 34);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)picRemove).EndInit();
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        internal System.Windows.Forms.TextBox txtCode;
        private System.Windows.Forms.Label lblName;
        private FormCustom.UC.UcButtons btnSearch;
        private System.Windows.Forms.PictureBox picRemove;
    }
}
