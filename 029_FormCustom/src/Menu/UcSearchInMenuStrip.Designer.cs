namespace FormCustom.Menu
{
    partial class UcSearchInMenuStrip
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
            this.groupPanel = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.textBox1 = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.listBox1 = new System.Windows.Forms.ListBox();
            this.bindingSource1 = new System.Windows.Forms.BindingSource(this.components);
            this.groupPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).BeginInit();
            this.SuspendLayout();
            // 
            // groupPanel
            // 
            this.groupPanel.Controls.Add(this.pictureBox1);
            this.groupPanel.Controls.Add(this.textBox1);
            this.groupPanel.Controls.Add(this.listBox1);
            this.groupPanel.DisabledBackColor = System.Drawing.Color.Empty;
            this.groupPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupPanel.Location = new System.Drawing.Point(0, 0);
            this.groupPanel.Name = "groupPanel";
            this.groupPanel.Size = new System.Drawing.Size(549, 242);
            this.groupPanel.Style.BackColor = System.Drawing.Color.Transparent;
            this.groupPanel.Style.BackColor2 = System.Drawing.Color.Transparent;
            this.groupPanel.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel.Style.BorderColor = System.Drawing.Color.FromArgb(252, 27, 83);
            this.groupPanel.Style.BorderColor2 = System.Drawing.Color.FromArgb(252, 27, 83);
            this.groupPanel.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.groupPanel.Style.CornerDiameter = 20;
            this.groupPanel.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanel.Style.CornerTypeBottomLeft = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanel.Style.CornerTypeBottomRight = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanel.Style.CornerTypeTopLeft = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanel.Style.CornerTypeTopRight = DevComponents.DotNetBar.eCornerType.Rounded;
            this.groupPanel.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.groupPanel.TabIndex = 12;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.White;
            this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox1.Image = global::FormCustom.Properties.Resources._34324324;
            this.pictureBox1.Location = new System.Drawing.Point(14, 22);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(21, 27);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 3;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new System.EventHandler(this.pictureBox1_Click);
            this.pictureBox1.MouseEnter += new System.EventHandler(this.pictureBox1_MouseEnter);
            // 
            // textBox1
            // 
            this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox1.BackColor = System.Drawing.Color.White;
            this.textBox1.Border.BackColor = System.Drawing.Color.White;
            this.textBox1.Border.BackColor2 = System.Drawing.Color.White;
            this.textBox1.Border.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.textBox1.Border.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.textBox1.Border.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.textBox1.Border.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.textBox1.Border.Class = "TextBoxBorder";
            this.textBox1.Border.CornerDiameter = 10;
            this.textBox1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.textBox1.Border.PaddingRight = 20;
            this.textBox1.Font = new System.Drawing.Font("B Yekan", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.textBox1.Location = new System.Drawing.Point(5, 19);
            this.textBox1.Name = "textBox1";
            this.textBox1.PreventEnterBeep = true;
            this.textBox1.Size = new System.Drawing.Size(534, 34);
            this.textBox1.TabIndex = 4;
            this.textBox1.WatermarkColor = System.Drawing.Color.FromArgb(65, 81, 220);
            this.textBox1.WatermarkText = "جستجو در منو ها ...";
            this.textBox1.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            this.textBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyDown);
            // 
            // listBox1
            // 
            this.listBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listBox1.DataSource = this.bindingSource1;
            this.listBox1.DisplayMember = "Text";
            this.listBox1.FormattingEnabled = true;
            this.listBox1.ItemHeight = 20;
            this.listBox1.Location = new System.Drawing.Point(5, 54);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(534, 184);
            this.listBox1.TabIndex = 2;
            this.listBox1.TabStop = false;
            this.listBox1.ValueMember = "Menu";
            this.listBox1.Visible = false;
            this.listBox1.DoubleClick += new System.EventHandler(this.listBox1_DoubleClick);
            this.listBox1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBox1_KeyDown);
            this.listBox1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.listBox1_KeyPress);
            // 
            // bindingSource1
            // 
            this.bindingSource1.DataSource = typeof(FormCustom.Menu.SearchInMenuStrip);
            // 
            // UcSearchInMenuStrip
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.groupPanel);
            this.Font = new System.Drawing.Font("B Yekan", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "UcSearchInMenuStrip";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Size = new System.Drawing.Size(549, 242);
            this.groupPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource1)).EndInit();
            this.ResumeLayout(false);

        }

        private DevComponents.DotNetBar.Controls.GroupPanel groupPanel;
        private System.Windows.Forms.ListBox listBox1;
        private System.Windows.Forms.BindingSource bindingSource1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private DevComponents.DotNetBar.Controls.TextBoxX textBox1;
    }
}
