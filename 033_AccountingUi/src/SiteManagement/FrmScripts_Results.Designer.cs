namespace AccountingUi.SiteManagement
{
    partial class FrmScripts_Results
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.clsScriptsBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.DGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.LblOkCount = new System.Windows.Forms.Label();
            this.LblCancelCoiunt = new System.Windows.Forms.Label();
            this.LblKolCount = new System.Windows.Forms.Label();
            this.labelX5 = new System.Windows.Forms.Label();
            this.labelX7 = new System.Windows.Forms.Label();
            this.labelX8 = new System.Windows.Forms.Label();
            this.panelEx2 = new DevComponents.DotNetBar.PanelEx();
            this.TXTScript = new DevComponents.DotNetBar.Controls.TextBoxX();
            ((System.ComponentModel.ISupportInitialize)(this.clsScriptsBindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            this.panelEx2.SuspendLayout();
            this.SuspendLayout();
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DGrid.AutoGenerateColumns = false;
            this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.DataSource = this.clsScriptsBindingSource;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGrid.DefaultCellStyle = dataGridViewCellStyle1;
            this.DGrid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.DGrid.Location = new System.Drawing.Point(12, 12);
            this.DGrid.Name = "DGrid";
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new System.Drawing.Size(760, 417);
            this.DGrid.TabIndex = 20;
            this.DGrid.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGrid_CellEnter);
            this.DGrid.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGrid_RowEnter);
            // 
            // LblOkCount
            // 
            this.LblOkCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblOkCount.ForeColor = System.Drawing.Color.Green;
            this.LblOkCount.Location = new System.Drawing.Point(587, 541);
            this.LblOkCount.Name = "LblOkCount";
            this.LblOkCount.Size = new System.Drawing.Size(72, 17);
            this.LblOkCount.TabIndex = 23;
            this.LblOkCount.Text = "-";
            // 
            // LblCancelCoiunt
            // 
            this.LblCancelCoiunt.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblCancelCoiunt.ForeColor = System.Drawing.Color.Red;
            this.LblCancelCoiunt.Location = new System.Drawing.Point(395, 541);
            this.LblCancelCoiunt.Name = "LblCancelCoiunt";
            this.LblCancelCoiunt.Size = new System.Drawing.Size(72, 17);
            this.LblCancelCoiunt.TabIndex = 24;
            this.LblCancelCoiunt.Text = "-";
            // 
            // LblKolCount
            // 
            this.LblKolCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblKolCount.ForeColor = System.Drawing.Color.Black;
            this.LblKolCount.Location = new System.Drawing.Point(234, 541);
            this.LblKolCount.Name = "LblKolCount";
            this.LblKolCount.Size = new System.Drawing.Size(72, 17);
            this.LblKolCount.TabIndex = 25;
            this.LblKolCount.Text = "-";
            // 
            // labelX5
            // 
            this.labelX5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX5.Location = new System.Drawing.Point(665, 541);
            this.labelX5.Name = "labelX5";
            this.labelX5.Size = new System.Drawing.Size(140, 17);
            this.labelX5.TabIndex = 26;
            this.labelX5.Text = "[اسکریپت اجرا شده با موفقیت :]";
            this.labelX5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelX7
            // 
            this.labelX7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX7.Location = new System.Drawing.Point(473, 541);
            this.labelX7.Name = "labelX7";
            this.labelX7.Size = new System.Drawing.Size(126, 17);
            this.labelX7.TabIndex = 27;
            this.labelX7.Text = "[اسکریپ اجرا شده با خطا :]";
            this.labelX7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelX8
            // 
            this.labelX8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX8.Location = new System.Drawing.Point(312, 541);
            this.labelX8.Name = "labelX8";
            this.labelX8.Size = new System.Drawing.Size(99, 17);
            this.labelX8.TabIndex = 28;
            this.labelX8.Text = "[تعداد کل اسکریپت ها :]";
            this.labelX8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panelEx2
            // 
            this.panelEx2.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx2.ColorSchemeStyle = ((DevComponents.DotNetBar.eDotNetBarStyle)(9));
            this.panelEx2.Controls.Add(this.TXTScript);
            this.panelEx2.Controls.Add(this.LblOkCount);
            this.panelEx2.Controls.Add(this.LblCancelCoiunt);
            this.panelEx2.Controls.Add(this.DGrid);
            this.panelEx2.Controls.Add(this.LblKolCount);
            this.panelEx2.Controls.Add(this.labelX7);
            this.panelEx2.Controls.Add(this.labelX5);
            this.panelEx2.Controls.Add(this.labelX8);
            this.panelEx2.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx2.Location = new System.Drawing.Point(0, 0);
            this.panelEx2.Name = "panelEx2";
            this.panelEx2.Size = new System.Drawing.Size(784, 561);
            this.panelEx2.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx2.Style.BackColor1.ColorSchemePart = ((DevComponents.DotNetBar.eColorSchemePart)(51));
            this.panelEx2.Style.BackColor2.ColorSchemePart = ((DevComponents.DotNetBar.eColorSchemePart)(52));
            this.panelEx2.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx2.Style.BorderColor.ColorSchemePart = ((DevComponents.DotNetBar.eColorSchemePart)(53));
            this.panelEx2.Style.ForeColor.ColorSchemePart = ((DevComponents.DotNetBar.eColorSchemePart)(54));
            this.panelEx2.Style.GradientAngle = 90;
            this.panelEx2.TabIndex = 2;
            // 
            // TXTScript
            // 
            this.TXTScript.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.TXTScript.Border.Class = "TextBoxBorder";
            this.TXTScript.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTScript.Location = new System.Drawing.Point(12, 435);
            this.TXTScript.Multiline = true;
            this.TXTScript.Name = "TXTScript";
            this.TXTScript.ReadOnly = true;
            this.TXTScript.Size = new System.Drawing.Size(760, 100);
            this.TXTScript.TabIndex = 29;
            this.TXTScript.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // FrmScripts_Results
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.panelEx2);
            this.KeyPreview = true;
            this.Name = "FrmScripts_Results";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.Text = "[وضعیت اسکریپت های اجرا شده]";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Load += new System.EventHandler(this.FrmScripts_Results_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmViewMessage_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.clsScriptsBindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            this.panelEx2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private DevComponents.DotNetBar.Controls.DataGridViewX DGrid;
        private System.Windows.Forms.BindingSource clsScriptsBindingSource;
        private System.Windows.Forms.Label LblOkCount;
        private System.Windows.Forms.Label LblCancelCoiunt;
        private System.Windows.Forms.Label LblKolCount;
        private System.Windows.Forms.Label labelX5;
        private System.Windows.Forms.Label labelX7;
        private System.Windows.Forms.Label labelX8;
        private DevComponents.DotNetBar.PanelEx panelEx2;
        private DevComponents.DotNetBar.Controls.TextBoxX TXTScript;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGID;
        private System.Windows.Forms.DataGridViewTextBoxColumn execDescDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn descriptionDataGridViewTextBoxColumn;
    }
}
