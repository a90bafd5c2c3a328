using System.ComponentModel;

namespace AccountingUi.Hesab.Forms.UC
{
    partial class UCMoeinTafsilSelector
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            splitContainer1 = new System.Windows.Forms.SplitContainer();
            picRemoveMoein = new System.Windows.Forms.PictureBox();
            lblMoeinTitle = new System.Windows.Forms.Label();
            lblMoein = new System.Windows.Forms.LinkLabel();
            picRemoveTafsil = new System.Windows.Forms.PictureBox();
            lblTafsilTitle = new System.Windows.Forms.Label();
            LBLCustomer = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)splitContainer1).BeginInit();
            splitContainer1.Panel1.SuspendLayout();
            splitContainer1.Panel2.SuspendLayout();
            splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)picRemoveMoein).BeginInit();
            ((System.ComponentModel.ISupportInitialize)picRemoveTafsil).BeginInit();
            SuspendLayout();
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
            splitContainer1.Panel1.Controls.Add(lblMoein);
            splitContainer1.Panel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            // 
            // splitContainer1.Panel2
            // 
            splitContainer1.Panel2.Controls.Add(picRemoveTafsil);
            splitContainer1.Panel2.Controls.Add(lblTafsilTitle);
            splitContainer1.Panel2.Controls.Add(LBLCustomer);
            splitContainer1.Panel2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            splitContainer1.Size = new System.Drawing.Size(692, 24);
            splitContainer1.SplitterDistance = 329;
            splitContainer1.TabIndex = 69;
            // 
            // picRemoveMoein
            // 
            picRemoveMoein.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            picRemoveMoein.Cursor = System.Windows.Forms.Cursors.Hand;
            picRemoveMoein.Image = Properties.Resources.crossed;
            picRemoveMoein.Location = new System.Drawing.Point(287, 1);
            picRemoveMoein.Name = "picRemoveMoein";
            picRemoveMoein.Size = new System.Drawing.Size(26, 23);
            picRemoveMoein.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            picRemoveMoein.TabIndex = 49;
            picRemoveMoein.TabStop = false;
            // 
            // lblMoeinTitle
            // 
            lblMoeinTitle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblMoeinTitle.BackColor = System.Drawing.Color.Transparent;
            lblMoeinTitle.Font = new System.Drawing.Font("Tahoma", 9.75F);
            lblMoeinTitle.ForeColor = System.Drawing.Color.Black;
            lblMoeinTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            lblMoeinTitle.Location = new System.Drawing.Point(118, 0);
            lblMoeinTitle.Name = "lblMoeinTitle";
            lblMoeinTitle.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            lblMoeinTitle.Size = new System.Drawing.Size(166, 20);
            lblMoeinTitle.TabIndex = 29;
            lblMoeinTitle.Text = "[معین طرف حساب (Alt+م):]";
            lblMoeinTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblMoein
            // 
            lblMoein.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            lblMoein.BackColor = System.Drawing.Color.Transparent;
            lblMoein.Font = new System.Drawing.Font("Tahoma", 9.75F);
            lblMoein.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            lblMoein.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            lblMoein.Location = new System.Drawing.Point(3, 1);
            lblMoein.Name = "lblMoein";
            lblMoein.Size = new System.Drawing.Size(118, 20);
            lblMoein.TabIndex = 48;
            lblMoein.TabStop = true;
            lblMoein.Text = "[انتخاب کنید ...]";
            lblMoein.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // picRemoveTafsil
            // 
            picRemoveTafsil.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            picRemoveTafsil.Cursor = System.Windows.Forms.Cursors.Hand;
            picRemoveTafsil.Image = Properties.Resources.crossed;
            picRemoveTafsil.Location = new System.Drawing.Point(323, 0);
            picRemoveTafsil.Name = "picRemoveTafsil";
            picRemoveTafsil.Size = new System.Drawing.Size(26, 23);
            picRemoveTafsil.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            picRemoveTafsil.TabIndex = 50;
            picRemoveTafsil.TabStop = false;
            // 
            // lblTafsilTitle
            // 
            lblTafsilTitle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            lblTafsilTitle.BackColor = System.Drawing.Color.Transparent;
            lblTafsilTitle.Font = new System.Drawing.Font("Tahoma", 9.75F);
            lblTafsilTitle.ForeColor = System.Drawing.Color.Black;
            lblTafsilTitle.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            lblTafsilTitle.Location = new System.Drawing.Point(134, 0);
            lblTafsilTitle.Name = "lblTafsilTitle";
            lblTafsilTitle.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            lblTafsilTitle.Size = new System.Drawing.Size(191, 20);
            lblTafsilTitle.TabIndex = 29;
            lblTafsilTitle.Text = "[تفصیلی طرف حساب (Alt+ت):]";
            lblTafsilTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // LBLCustomer
            // 
            LBLCustomer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            LBLCustomer.BackColor = System.Drawing.Color.Transparent;
            LBLCustomer.Font = new System.Drawing.Font("Tahoma", 9.75F);
            LBLCustomer.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            LBLCustomer.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            LBLCustomer.Location = new System.Drawing.Point(5, 1);
            LBLCustomer.Name = "LBLCustomer";
            LBLCustomer.Size = new System.Drawing.Size(133, 20);
            LBLCustomer.TabIndex = 48;
            LBLCustomer.TabStop = true;
            LBLCustomer.Text = "[انتخاب کنید ...]";
            LBLCustomer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // UCMoeinTafsilSelector
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(splitContainer1);
            Name = "UCMoeinTafsilSelector";
            RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            Size = new System.Drawing.Size(692, 24);
            splitContainer1.Panel1.ResumeLayout(false);
            splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)splitContainer1).EndInit();
            splitContainer1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)picRemoveMoein).EndInit();
            ((System.ComponentModel.ISupportInitialize)picRemoveTafsil).EndInit();
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.SplitContainer splitContainer1;
        internal System.Windows.Forms.Label lblMoeinTitle;
        internal System.Windows.Forms.LinkLabel lblMoein;
        private System.Windows.Forms.PictureBox picRemoveMoein;
        internal System.Windows.Forms.Label lblTafsilTitle;
        internal System.Windows.Forms.LinkLabel LBLCustomer;
        private System.Windows.Forms.PictureBox picRemoveTafsil;
    }
}
