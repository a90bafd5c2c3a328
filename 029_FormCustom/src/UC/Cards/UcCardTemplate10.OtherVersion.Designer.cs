namespace FormCustom.UC.Cards;

partial class UcCardTemplate10
{
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
        this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
        this.lblText1 = new System.Windows.Forms.Label();
        this.lblText2 = new System.Windows.Forms.Label();
        this.Pic = new System.Windows.Forms.PictureBox();
        this.picMore = new System.Windows.Forms.PictureBox();
        this.ContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.mnuEditCard = new System.Windows.Forms.ToolStripMenuItem();
        this.panelEx1.SuspendLayout();
        this.tableLayoutPanel1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.Pic)).BeginInit();
        this.Pic.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.picMore)).BeginInit();
        this.ContextMenu.SuspendLayout();
        this.SuspendLayout();
        // 
        // panelEx1
        // 
        this.panelEx1.CanvasColor = System.Drawing.Color.Transparent;
        this.panelEx1.Controls.Add(this.tableLayoutPanel1);
        this.panelEx1.Controls.Add(this.Pic);
        this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
        this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.panelEx1.Location = new System.Drawing.Point(0, 0);
        this.panelEx1.Margin = new System.Windows.Forms.Padding(5, 8, 5, 8);
        this.panelEx1.Name = "panelEx1";
        this.panelEx1.Size = new System.Drawing.Size(201, 150);
        this.panelEx1.Style.BackColor1.Color = System.Drawing.Color.FromArgb(228, 236, 255);
        this.panelEx1.Style.BackColor2.Color = System.Drawing.Color.FromArgb(228, 236, 255);
        this.panelEx1.Style.BorderColor.Color = System.Drawing.Color.Black;
        this.panelEx1.Style.BorderWidth = 0;
        this.panelEx1.Style.CornerDiameter = 15;
        this.panelEx1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
        this.panelEx1.TabIndex = 29;
        // 
        // tableLayoutPanel1
        // 
        this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.tableLayoutPanel1.ColumnCount = 1;
        this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
        this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
        this.tableLayoutPanel1.Controls.Add(this.lblText1, 0, 0);
        this.tableLayoutPanel1.Controls.Add(this.lblText2, 0, 1);
        this.tableLayoutPanel1.Location = new System.Drawing.Point(1, 80);
        this.tableLayoutPanel1.Name = "tableLayoutPanel1";
        this.tableLayoutPanel1.RowCount = 2;
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
        this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
        this.tableLayoutPanel1.Size = new System.Drawing.Size(198, 67);
        this.tableLayoutPanel1.TabIndex = 43;
        // 
        // lblText1
        // 
        this.lblText1.Cursor = System.Windows.Forms.Cursors.Hand;
        this.lblText1.Dock = System.Windows.Forms.DockStyle.Fill;
        this.lblText1.Font = new System.Drawing.Font("B Yekan", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.lblText1.ForeColor = System.Drawing.Color.Black;
        this.lblText1.Location = new System.Drawing.Point(4, 0);
        this.lblText1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.lblText1.Name = "lblText1";
        this.lblText1.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
        this.lblText1.Size = new System.Drawing.Size(190, 33);
        this.lblText1.TabIndex = 42;
        this.lblText1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.lblText1.Click += new System.EventHandler(this.lblText1_Click);
        // 
        // lblText2
        // 
        this.lblText2.Cursor = System.Windows.Forms.Cursors.Hand;
        this.lblText2.Dock = System.Windows.Forms.DockStyle.Fill;
        this.lblText2.Font = new System.Drawing.Font("B Yekan", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.lblText2.ForeColor = System.Drawing.Color.Black;
        this.lblText2.Location = new System.Drawing.Point(4, 33);
        this.lblText2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
        this.lblText2.Name = "lblText2";
        this.lblText2.Padding = new System.Windows.Forms.Padding(0, 0, 10, 0);
        this.lblText2.Size = new System.Drawing.Size(190, 34);
        this.lblText2.TabIndex = 41;
        this.lblText2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        this.lblText2.Click += new System.EventHandler(this.lblText2_Click);
        // 
        // Pic
        // 
        this.Pic.Controls.Add(this.picMore);
        this.Pic.Cursor = System.Windows.Forms.Cursors.Hand;
        this.Pic.Dock = System.Windows.Forms.DockStyle.Top;
        this.Pic.Location = new System.Drawing.Point(0, 0);
        this.Pic.Name = "Pic";
        this.Pic.Size = new System.Drawing.Size(201, 77);
        this.Pic.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
        this.Pic.TabIndex = 39;
        this.Pic.TabStop = false;
        this.Pic.Click += new System.EventHandler(this.Pic_Click);
        // 
        // picMore
        // 
        this.picMore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.picMore.BackColor = System.Drawing.Color.Silver;
        this.picMore.Cursor = System.Windows.Forms.Cursors.Hand;
        this.picMore.Image = global::FormCustom.Properties.Resources.More;
        this.picMore.Location = new System.Drawing.Point(176, 0);
        this.picMore.Name = "picMore";
        this.picMore.Size = new System.Drawing.Size(24, 28);
        this.picMore.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        this.picMore.TabIndex = 30;
        this.picMore.TabStop = false;
        this.picMore.Click += new System.EventHandler(this.picMore_Click);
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
        // UcCardTemplate10
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.BackColor = System.Drawing.Color.Transparent;
        this.Controls.Add(this.panelEx1);
        this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
        this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
        this.Name = "UcCardTemplate10";
        this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        this.Size = new System.Drawing.Size(201, 150);
        this.panelEx1.ResumeLayout(false);
        this.tableLayoutPanel1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.Pic)).EndInit();
        this.Pic.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.picMore)).EndInit();
        this.ContextMenu.ResumeLayout(false);
        this.ResumeLayout(false);
    }

    private DevComponents.DotNetBar.PanelEx panelEx1;
    private System.Windows.Forms.ContextMenuStrip ContextMenu;
    private System.Windows.Forms.ToolStripMenuItem mnuEditCard;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.Label lblText1;
    private System.Windows.Forms.Label lblText2;
    private System.Windows.Forms.PictureBox Pic;
    private System.Windows.Forms.PictureBox picMore;
}
