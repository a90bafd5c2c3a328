namespace FormCustom.UC.Cards
{
    partial class UcCardTemplate1
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.picMore = new System.Windows.Forms.PictureBox();
            this.lblText1 = new System.Windows.Forms.Label();
            this.ContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuEditCard = new System.Windows.Forms.ToolStripMenuItem();
            this.panelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picMore)).BeginInit();
            this.ContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx1.Controls.Add(this.picMore);
            this.panelEx1.Controls.Add(this.lblText1);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(150, 150);
            this.panelEx1.Style.BackColor1.Color = System.Drawing.Color.FromArgb(228, 236, 255);
            this.panelEx1.Style.BackColor2.Color = System.Drawing.Color.FromArgb(228, 236, 255);
            this.panelEx1.Style.BorderColor.Color = System.Drawing.Color.Black;
            this.panelEx1.Style.BorderWidth = 0;
            this.panelEx1.Style.CornerDiameter = 15;
            this.panelEx1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx1.TabIndex = 21;
            // 
            // picMore
            // 
            this.picMore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picMore.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picMore.Image = global::FormCustom.Properties.Resources.More;
            this.picMore.Location = new System.Drawing.Point(126, 0);
            this.picMore.Name = "picMore";
            this.picMore.Size = new System.Drawing.Size(24, 28);
            this.picMore.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picMore.TabIndex = 4;
            this.picMore.TabStop = false;
            this.picMore.Click += new System.EventHandler(this.picMore_Click);
            // 
            // lblText1
            // 
            this.lblText1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblText1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblText1.Font = new System.Drawing.Font("B Yekan", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblText1.ForeColor = System.Drawing.Color.Black;
            this.lblText1.Location = new System.Drawing.Point(0, 0);
            this.lblText1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblText1.Name = "lblText1";
            this.lblText1.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.lblText1.Size = new System.Drawing.Size(150, 150);
            this.lblText1.TabIndex = 3;
            this.lblText1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblText1.Click += new System.EventHandler(this.lblText1_Click);
            // 
            // ContextMenu
            // 
            this.ContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuEditCard});
            this.ContextMenu.Name = "ContextMenu";
            this.ContextMenu.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ContextMenu.Size = new System.Drawing.Size(170, 28);
            // 
            // mnuEditCard
            // 
            this.mnuEditCard.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.mnuEditCard.Name = "mnuEditCard";
            this.mnuEditCard.Size = new System.Drawing.Size(169, 24);
            this.mnuEditCard.Text = "ویرایش کارت جاری";
            this.mnuEditCard.Click += new System.EventHandler(this.mnuEditCard_Click);
            // 
            // UcCardTemplate1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.panelEx1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UcCardTemplate1";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.panelEx1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picMore)).EndInit();
            this.ContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        private DevComponents.DotNetBar.PanelEx panelEx1;
        private System.Windows.Forms.Label lblText1;
        private System.Windows.Forms.PictureBox picMore;
        private System.Windows.Forms.ContextMenuStrip ContextMenu;
        private System.Windows.Forms.ToolStripMenuItem mnuEditCard;
    }
}
