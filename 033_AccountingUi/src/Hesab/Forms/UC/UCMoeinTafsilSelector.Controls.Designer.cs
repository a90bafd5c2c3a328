namespace AccountingUi.Hesab.Forms.UC
{
    partial class UCMoeinTafsilSelector
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        internal System.Windows.Forms.Label lblMoeinTitle;
        internal System.Windows.Forms.LinkLabel lblMoein;
        internal System.Windows.Forms.Label lblTafsilTitle;
        internal System.Windows.Forms.LinkLabel LBLCustomer;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.PictureBox picRemoveMoein;
        private System.Windows.Forms.PictureBox picRemoveTafsil;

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
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.picRemoveMoein = new System.Windows.Forms.PictureBox();
            this.lblMoeinTitle = new System.Windows.Forms.Label();
            this.lblMoein = new System.Windows.Forms.LinkLabel();
            this.picRemoveTafsil = new System.Windows.Forms.PictureBox();
            this.lblTafsilTitle = new System.Windows.Forms.Label();
            this.LBLCustomer = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picRemoveMoein)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRemoveTafsil)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.picRemoveMoein);
            this.splitContainer1.Panel1.Controls.Add(this.lblMoeinTitle);
            this.splitContainer1.Panel1.Controls.Add(this.lblMoein);
            this.splitContainer1.Panel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.picRemoveTafsil);
            this.splitContainer1.Panel2.Controls.Add(this.lblTafsilTitle);
            this.splitContainer1.Panel2.Controls.Add(this.LBLCustomer);
            this.splitContainer1.Panel2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.splitContainer1.Size = new System.Drawing.Size(692, 24);
            this.splitContainer1.SplitterDistance = 329;
            this.splitContainer1.TabIndex = 69;
            // 
            // picRemoveMoein
            // 
            this.picRemoveMoein.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picRemoveMoein.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picRemoveMoein.Image = global::AccountingUi.Properties.Resources.crossed;
            this.picRemoveMoein.Location = new System.Drawing.Point(287, 1);
            this.picRemoveMoein.Name = "picRemoveMoein";
            this.picRemoveMoein.Size = new System.Drawing.Size(26, 23);
            this.picRemoveMoein.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picRemoveMoein.TabIndex = 49;
            this.picRemoveMoein.TabStop = false;
            // 
            // lblMoeinTitle
            // 
            this.lblMoeinTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMoeinTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblMoeinTitle.Font = new System.Drawing.Font("Tahoma", 9.75F);
            this.lblMoeinTitle.ForeColor = System.Drawing.Color.Black;
            this.lblMoeinTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblMoeinTitle.Location = new System.Drawing.Point(118, 0);
            this.lblMoeinTitle.Name = "lblMoeinTitle";
            this.lblMoeinTitle.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblMoeinTitle.Size = new System.Drawing.Size(166, 20);
            this.lblMoeinTitle.TabIndex = 29;
            this.lblMoeinTitle.Text = "[معین طرف حساب (Alt+م):]";
            this.lblMoeinTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblMoein
            // 
            this.lblMoein.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMoein.BackColor = System.Drawing.Color.Transparent;
            this.lblMoein.Font = new System.Drawing.Font("Tahoma", 9.75F);
            this.lblMoein.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblMoein.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.lblMoein.Location = new System.Drawing.Point(3, 1);
            this.lblMoein.Name = "lblMoein";
            this.lblMoein.Size = new System.Drawing.Size(118, 20);
            this.lblMoein.TabIndex = 48;
            this.lblMoein.TabStop = true;
            this.lblMoein.Text = "[انتخاب کنید ...]";
            this.lblMoein.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // picRemoveTafsil
            // 
            this.picRemoveTafsil.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picRemoveTafsil.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picRemoveTafsil.Image = global::AccountingUi.Properties.Resources.crossed;
            this.picRemoveTafsil.Location = new System.Drawing.Point(323, 0);
            this.picRemoveTafsil.Name = "picRemoveTafsil";
            this.picRemoveTafsil.Size = new System.Drawing.Size(26, 23);
            this.picRemoveTafsil.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picRemoveTafsil.TabIndex = 50;
            this.picRemoveTafsil.TabStop = false;
            // 
            // lblTafsilTitle
            // 
            this.lblTafsilTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTafsilTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblTafsilTitle.Font = new System.Drawing.Font("Tahoma", 9.75F);
            this.lblTafsilTitle.ForeColor = System.Drawing.Color.Black;
            this.lblTafsilTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblTafsilTitle.Location = new System.Drawing.Point(134, 0);
            this.lblTafsilTitle.Name = "lblTafsilTitle";
            this.lblTafsilTitle.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.lblTafsilTitle.Size = new System.Drawing.Size(191, 20);
            this.lblTafsilTitle.TabIndex = 29;
            this.lblTafsilTitle.Text = "[تفصیلی طرف حساب (Alt+ت):]";
            this.lblTafsilTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LBLCustomer
            // 
            this.LBLCustomer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.LBLCustomer.BackColor = System.Drawing.Color.Transparent;
            this.LBLCustomer.Font = new System.Drawing.Font("Tahoma", 9.75F);
            this.LBLCustomer.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.LBLCustomer.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.LBLCustomer.Location = new System.Drawing.Point(5, 1);
            this.LBLCustomer.Name = "LBLCustomer";
            this.LBLCustomer.Size = new System.Drawing.Size(133, 20);
            this.LBLCustomer.TabIndex = 48;
            this.LBLCustomer.TabStop = true;
            this.LBLCustomer.Text = "[انتخاب کنید ...]";
            this.LBLCustomer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // UCMoeinTafsilSelector
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "UCMoeinTafsilSelector";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(692, 24);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picRemoveMoein)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picRemoveTafsil)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
