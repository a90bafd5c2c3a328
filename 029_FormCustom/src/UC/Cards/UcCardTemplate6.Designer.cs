namespace FormCustom.UC.Cards
{
    partial class UcCardTemplate6
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            components?.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lblText1 = new System.Windows.Forms.Label();
            this.picMore = new System.Windows.Forms.PictureBox();
            this.lblText2 = new System.Windows.Forms.Label();
            this.ContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuEditCard = new System.Windows.Forms.ToolStripMenuItem();
            this.panelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.lblText1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picMore)).BeginInit();
            this.ContextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.Color.Transparent;
            this.panelEx1.Controls.Add(this.splitContainer1);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(201, 150);
            this.panelEx1.Style.BackColor1.Color = System.Drawing.Color.FromArgb(228, 236, 255);
            this.panelEx1.Style.BackColor2.Color = System.Drawing.Color.FromArgb(228, 236, 255);
            this.panelEx1.Style.BorderColor.Color = System.Drawing.Color.Black;
            this.panelEx1.Style.BorderWidth = 0;
            this.panelEx1.Style.CornerDiameter = 15;
            this.panelEx1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.panelEx1.TabIndex = 25;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lblText1);
            this.splitContainer1.Panel1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.lblText2);
            this.splitContainer1.Panel2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.splitContainer1.Size = new System.Drawing.Size(201, 150);
            this.splitContainer1.SplitterDistance = 77;
            this.splitContainer1.TabIndex = 1;
            // 
            // lblText1
            // 
            this.lblText1.Controls.Add(this.picMore);
            this.lblText1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblText1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblText1.Font = new System.Drawing.Font("B Yekan", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblText1.ForeColor = System.Drawing.Color.Black;
            this.lblText1.Location = new System.Drawing.Point(0, 0);
            this.lblText1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblText1.Name = "lblText1";
            this.lblText1.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.lblText1.Size = new System.Drawing.Size(201, 77);
            this.lblText1.TabIndex = 5;
            this.lblText1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblText1.Click += new System.EventHandler(this.lblText1_Click);
            // 
            // picMore
            // 
            this.picMore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.picMore.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picMore.Image = global::FormCustom.Properties.Resources.More;
            this.picMore.Location = new System.Drawing.Point(177, 0);
            this.picMore.Name = "picMore";
            this.picMore.Size = new System.Drawing.Size(24, 28);
            this.picMore.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picMore.TabIndex = 30;
            this.picMore.TabStop = false;
            this.picMore.Click += new System.EventHandler(this.picMore_Click);
            // 
            // lblText2
            // 
            this.lblText2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblText2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblText2.Font = new System.Drawing.Font("B Yekan", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.lblText2.ForeColor = System.Drawing.Color.Black;
            this.lblText2.Location = new System.Drawing.Point(0, 0);
            this.lblText2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblText2.Name = "lblText2";
            this.lblText2.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this.lblText2.Size = new System.Drawing.Size(201, 69);
            this.lblText2.TabIndex = 5;
            this.lblText2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblText2.Click += new System.EventHandler(this.lblText2_Click);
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
            // UcCardTemplate6
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.panelEx1);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UcCardTemplate6";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(201, 150);
            this.panelEx1.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.lblText1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picMore)).EndInit();
            this.ContextMenu.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private DevComponents.DotNetBar.PanelEx panelEx1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Label lblText1;
        private System.Windows.Forms.Label lblText2;
        private System.Windows.Forms.PictureBox picMore;
        private System.Windows.Forms.ContextMenuStrip ContextMenu;
        private System.Windows.Forms.ToolStripMenuItem mnuEditCard;
    }
}
