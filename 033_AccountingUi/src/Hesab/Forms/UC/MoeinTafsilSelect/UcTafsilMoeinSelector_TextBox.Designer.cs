namespace AccountingUi.Hesab.Forms.UC.MoeinTafsilSelect
{
    partial class UcTafsilMoeinSelector_TextBox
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
            picRemoveMoein = new System.Windows.Forms.PictureBox();
            lblMoeinTitle = new System.Windows.Forms.Label();
            txtMoein = new System.Windows.Forms.TextBox();
            picRemoveTafsil = new System.Windows.Forms.PictureBox();
            lblTafsilTitle = new System.Windows.Forms.Label();
            txtTafsil = new System.Windows.Forms.TextBox();
            splitContainer1 = new System.Windows.Forms.SplitContainer();
            ((System.ComponentModel.ISupportInitialize)picRemoveMoein).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picRemoveTafsil).BeginInit();
            ((System.ComponentModel.ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            SuspendLayout();
            // 
            // picRemoveMoein
            // 
            picRemoveMoein.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            picRemoveMoein.Cursor = System.Windows.Forms.Cursors.Hand;
            picRemoveMoein.Image = Properties.Resources.crossed;
            picRemoveMoein.Location = new System.Drawing.Point(297, 1);
            picRemoveMoein.Name = "picRemoveMoein";
            picRemoveMoein.Size = new System.Drawing.Size(26, 24);
            picRemoveMoein.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            picRemoveMoein.TabIndex = 51;
            picRemoveMoein.TabStop = false;
            // 
            // lblMoeinTitle
            // 
            lblMoeinTitle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblMoeinTitle.BackColor = System.Drawing.Color.Transparent;
            lblMoeinTitle.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            lblMoeinTitle.ForeColor = System.Drawing.Color.Black;
            lblMoeinTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            lblMoeinTitle.Location = new System.Drawing.Point(143, 1);
            lblMoeinTitle.Name = "lblMoeinTitle";
            lblMoeinTitle.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            lblMoeinTitle.Size = new System.Drawing.Size(148, 28);
            lblMoeinTitle.TabIndex = 0;
            lblMoeinTitle.TabStop = true;
            lblMoeinTitle.Text = "[معین طرف حساب (Alt+م):]";
            lblMoeinTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtMoein
            // 
            txtMoein.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtMoein.Location = new System.Drawing.Point(2, 2);
            txtMoein.Name = "txtMoein";
            txtMoein.ReadOnly = true;
            txtMoein.Size = new System.Drawing.Size(65, 27);
            txtMoein.TabIndex = 1;
            // 
            // picRemoveTafsil
            // 
            picRemoveTafsil.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            picRemoveTafsil.Cursor = System.Windows.Forms.Cursors.Hand;
            picRemoveTafsil.Image = Properties.Resources.crossed;
            picRemoveTafsil.Location = new System.Drawing.Point(326, 1);
            picRemoveTafsil.Name = "picRemoveTafsil";
            picRemoveTafsil.Size = new System.Drawing.Size(26, 23);
            picRemoveTafsil.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            picRemoveTafsil.TabIndex = 54;
            picRemoveTafsil.TabStop = false;
            // 
            // lblTafsilTitle
            // 
            lblTafsilTitle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblTafsilTitle.BackColor = System.Drawing.Color.Transparent;
            lblTafsilTitle.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            lblTafsilTitle.ForeColor = System.Drawing.Color.Black;
            lblTafsilTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            lblTafsilTitle.Location = new System.Drawing.Point(88, 3);
            lblTafsilTitle.Name = "lblTafsilTitle";
            lblTafsilTitle.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            lblTafsilTitle.Size = new System.Drawing.Size(235, 20);
            lblTafsilTitle.TabIndex = 53;
            lblTafsilTitle.TabStop = true;
            lblTafsilTitle.Text = "[تفصیلی طرف حساب (Alt+ت):]";
            lblTafsilTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtTafsil
            // 
            txtTafsil.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            txtTafsil.Location = new System.Drawing.Point(3, 2);
            txtTafsil.Name = "txtTafsil";
            txtTafsil.Size = new System.Drawing.Size(71, 27);
            txtTafsil.TabIndex = 55;
            // 
            // splitContainer1
            // 
            splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainer1.Location = new System.Drawing.Point(0, 0);
            splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            splitContainer1.Panel1.Controls.Add(picRemoveMoein);
            splitContainer1.Panel1.Controls.Add(lblMoeinTitle);
            splitContainer1.Panel1.Controls.Add(txtMoein);
            splitContainer1.Panel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            // 
            // splitContainer1.Panel2
            // 
            splitContainer1.Panel2.Controls.Add(picRemoveTafsil);
            splitContainer1.Panel2.Controls.Add(txtTafsil);
            splitContainer1.Panel2.Controls.Add(lblTafsilTitle);
            splitContainer1.Panel2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            splitContainer1.Size = new System.Drawing.Size(685, 39);
            splitContainer1.SplitterDistance = 326;
            splitContainer1.TabIndex = 70;
            // 
            // UcTafsilMoeinSelector_TextBox
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.Transparent;
            Controls.Add(splitContainer1);
            Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            Name = "UcTafsilMoeinSelector_TextBox";
            RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            Size = new System.Drawing.Size(685, 39);
            ((System.ComponentModel.ISupportInitialize)picRemoveMoein).EndInit();
            ((System.ComponentModel.ISupportInitialize)picRemoveTafsil).EndInit();
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel1.PerformLayout();
            splitContainer1.Panel2.ResumeLayout(false);
            splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
        private System.Windows.Forms.PictureBox picRemoveMoein;
        internal System.Windows.Forms.Label lblMoeinTitle;
        private System.Windows.Forms.TextBox txtMoein;
        private System.Windows.Forms.PictureBox picRemoveTafsil;
        internal System.Windows.Forms.Label lblTafsilTitle;
        private System.Windows.Forms.TextBox txtTafsil;
        private System.Windows.Forms.SplitContainer splitContainer1;
    }
}
