namespace AccountingUi.Hesab.Forms.UC.MoeinTafsilSelect
{
    partial class UCMoeinTafsilSelectorVertical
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
            components?.Dispose();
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
            splitContainer1 = new System.Windows.Forms.SplitContainer();
            picRemoveMoein = new System.Windows.Forms.PictureBox();
            lblMoeinTitle = new System.Windows.Forms.Label();
            lblMoein = new System.Windows.Forms.LinkLabel();
            picRemoveTafsil = new System.Windows.Forms.PictureBox();
            lblTafsilTitle = new System.Windows.Forms.Label();
            LBLCustomer = new System.Windows.Forms.LinkLabel();

            panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)picRemoveMoein).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picRemoveTafsil).BeginInit();
            SuspendLayout();
            // 
            // panel1
            // 
            panel1.Controls.Add(splitContainer1);
            panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            panel1.Location = new System.Drawing.Point(0, 0);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(308, 78);
            panel1.TabIndex = 0;
            // 
            // splitContainer1
            // 
            splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            splitContainer1.Location = new System.Drawing.Point(0, 0);
            splitContainer1.Name = "splitContainer1";
            splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            splitContainer1.Panel1.Controls.Add(picRemoveMoein);
            splitContainer1.Panel1.Controls.Add(lblMoeinTitle);
            splitContainer1.Panel1.Controls.Add(lblMoein);
            splitContainer1.Panel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            // 
            // splitContainer1.Panel2
            // 
            splitContainer1.Panel2.Controls.Add(picRemoveTafsil);
            splitContainer1.Panel2.Controls.Add(lblTafsilTitle);
            splitContainer1.Panel2.Controls.Add(LBLCustomer);
            splitContainer1.Panel2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            splitContainer1.Size = new System.Drawing.Size(308, 78);
            splitContainer1.SplitterDistance = 37;
            splitContainer1.TabIndex = 70;
            // 
            // picRemoveMoein
            // 
            picRemoveMoein.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            picRemoveMoein.Cursor = System.Windows.Forms.Cursors.Hand;
            picRemoveMoein.Image = AccountingUi.Properties.Resources.crossed;
            picRemoveMoein.Location = new System.Drawing.Point(280, 8);
            picRemoveMoein.Name = "picRemoveMoein";
            picRemoveMoein.Size = new System.Drawing.Size(26, 23);
            picRemoveMoein.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            picRemoveMoein.TabIndex = 52;
            picRemoveMoein.TabStop = false;
            // 
            // lblMoeinTitle
            // 
            lblMoeinTitle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblMoeinTitle.BackColor = System.Drawing.Color.Transparent;
            lblMoeinTitle.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            lblMoeinTitle.ForeColor = System.Drawing.Color.Black;
            lblMoeinTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            lblMoeinTitle.Location = new System.Drawing.Point(128, 7);
            lblMoeinTitle.Name = "lblMoeinTitle";
            lblMoeinTitle.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            lblMoeinTitle.Size = new System.Drawing.Size(149, 20);
            lblMoeinTitle.TabIndex = 50;
            lblMoeinTitle.Text = "[معین طرف حساب (Alt+م):]";
            lblMoeinTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblMoein
            // 
            lblMoein.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblMoein.BackColor = System.Drawing.Color.Transparent;
            lblMoein.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            lblMoein.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            lblMoein.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            lblMoein.Location = new System.Drawing.Point(3, 4);
            lblMoein.Name = "lblMoein";
            lblMoein.Size = new System.Drawing.Size(119, 27);
            lblMoein.TabIndex = 51;
            lblMoein.TabStop = true;
            lblMoein.Text = "[انتخاب کنید ...]";
            lblMoein.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // picRemoveTafsil
            // 
            picRemoveTafsil.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            picRemoveTafsil.Cursor = System.Windows.Forms.Cursors.Hand;
            picRemoveTafsil.Image = AccountingUi.Properties.Resources.crossed;
            picRemoveTafsil.Location = new System.Drawing.Point(280, 8);
            picRemoveTafsil.Name = "picRemoveTafsil";
            picRemoveTafsil.Size = new System.Drawing.Size(26, 23);
            picRemoveTafsil.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            picRemoveTafsil.TabIndex = 53;
            picRemoveTafsil.TabStop = false;
            // 
            // lblTafsilTitle
            // 
            lblTafsilTitle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblTafsilTitle.BackColor = System.Drawing.Color.Transparent;
            lblTafsilTitle.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            lblTafsilTitle.ForeColor = System.Drawing.Color.Black;
            lblTafsilTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            lblTafsilTitle.Location = new System.Drawing.Point(112, 8);
            lblTafsilTitle.Name = "lblTafsilTitle";
            lblTafsilTitle.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            lblTafsilTitle.Size = new System.Drawing.Size(165, 20);
            lblTafsilTitle.TabIndex = 51;
            lblTafsilTitle.Text = "[تفصیلی طرف حساب (Alt+ت):]";
            lblTafsilTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LBLCustomer
            // 
            LBLCustomer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            LBLCustomer.BackColor = System.Drawing.Color.Transparent;
            LBLCustomer.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            LBLCustomer.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            LBLCustomer.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            LBLCustomer.Location = new System.Drawing.Point(7, 5);
            LBLCustomer.Name = "LBLCustomer";
            LBLCustomer.Size = new System.Drawing.Size(119, 27);
            LBLCustomer.TabIndex = 52;
            LBLCustomer.TabStop = true;
            LBLCustomer.Text = "[انتخاب کنید ...]";
            LBLCustomer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // UCMoeinTafsilSelectorVertical
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.Color.Transparent;
            Controls.Add(panel1);
            Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
            Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            Name = "UCMoeinTafsilSelectorVertical";
            RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            Size = new System.Drawing.Size(308, 78);
            panel1.ResumeLayout(false);
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)picRemoveMoein).EndInit();
            ((System.ComponentModel.ISupportInitialize)picRemoveTafsil).EndInit();
            ResumeLayout(false);
        }

        #endregion
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.PictureBox picRemoveMoein;
        internal System.Windows.Forms.Label lblMoeinTitle;
        internal System.Windows.Forms.LinkLabel lblMoein;
        private System.Windows.Forms.PictureBox picRemoveTafsil;
        internal System.Windows.Forms.Label lblTafsilTitle;
        internal System.Windows.Forms.LinkLabel LBLCustomer;
    }
}
