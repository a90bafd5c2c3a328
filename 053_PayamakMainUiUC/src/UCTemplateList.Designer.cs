namespace PayamakMain.Ui.UC
{
    partial class UCTemplateList
    {
        private System.ComponentModel.IContainer components;
        internal DevComponents.DotNetBar.TabItem TabItem2;
        internal DevComponents.DotNetBar.TabControlPanel TabControlPanel4;
        internal PayamakUi.UC.Others.UCParametr UcParametr1;
        internal DevComponents.DotNetBar.TabItem TabItem1;
        internal DevComponents.DotNetBar.TabControlPanel TabControlPanel3;
        internal DevComponents.DotNetBar.ButtonX BtnDelete;
        internal DevComponents.DotNetBar.ButtonX BtnEdit;
        internal DevComponents.DotNetBar.ButtonX BtnAdd;
        internal System.Windows.Forms.Panel Panel1;
        internal DevComponents.DotNetBar.Controls.DataGridViewX Dgrid;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DgId;
        internal System.Windows.Forms.DataGridViewTextBoxColumn DGContent;
        internal System.Windows.Forms.DataGridViewTextBoxColumn Title;
        internal System.Windows.Forms.BindingSource SMSTemplateBindingSource1;
        internal DevComponents.DotNetBar.Controls.GroupPanel GroupPanel2;
        internal DevComponents.DotNetBar.Controls.TextBoxX TXTSearch;
        internal System.Windows.Forms.Label LblSearch_Inbox;
        internal DevComponents.DotNetBar.TabControl TabControl2;
        internal DevComponents.DotNetBar.Controls.GroupPanel GroupPanel1;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle alternatingCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle defaultCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            this.TabItem2 = new DevComponents.DotNetBar.TabItem(this.components);
            this.TabControlPanel4 = new DevComponents.DotNetBar.TabControlPanel();
            this.UcParametr1 = new PayamakUi.UC.Others.UCParametr();
            this.TabItem1 = new DevComponents.DotNetBar.TabItem(this.components);
            this.TabControlPanel3 = new DevComponents.DotNetBar.TabControlPanel();
            this.BtnEdit = new DevComponents.DotNetBar.ButtonX();
            this.Panel1 = new System.Windows.Forms.Panel();
            this.Dgrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.DgId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGContent = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Title = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.SMSTemplateBindingSource1 = new System.Windows.Forms.BindingSource(this.components);
            this.GroupPanel2 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.TXTSearch = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.LblSearch_Inbox = new System.Windows.Forms.Label();
            this.BtnDelete = new DevComponents.DotNetBar.ButtonX();
            this.BtnAdd = new DevComponents.DotNetBar.ButtonX();
            this.TabControl2 = new DevComponents.DotNetBar.TabControl();
            this.GroupPanel1 = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.TabControlPanel4.SuspendLayout();
            this.TabControlPanel3.SuspendLayout();
            this.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Dgrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SMSTemplateBindingSource1)).BeginInit();
            this.GroupPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TabControl2)).BeginInit();
            this.TabControl2.SuspendLayout();
            this.GroupPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // TabItem2
            // 
            this.TabItem2.AttachedControl = this.TabControlPanel4;
            this.TabItem2.Name = "TabItem2";
            this.TabItem2.Text = "افزودت پارامتر";
            // 
            // TabControlPanel4
            // 
            this.TabControlPanel4.Controls.Add(this.UcParametr1);
            this.TabControlPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TabControlPanel4.Location = new System.Drawing.Point(0, 26);
            this.TabControlPanel4.Name = "TabControlPanel4";
            this.TabControlPanel4.Padding = new System.Windows.Forms.Padding(1);
            this.TabControlPanel4.Size = new System.Drawing.Size(292, 318);
            this.TabControlPanel4.Style.BackColor1.Color = System.Drawing.Color.FromArgb(142, 179, 231);
            this.TabControlPanel4.Style.BackColor2.Color = System.Drawing.Color.FromArgb(223, 237, 254);
            this.TabControlPanel4.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.TabControlPanel4.Style.BorderColor.Color = System.Drawing.Color.FromArgb(59, 97, 156);
            this.TabControlPanel4.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right | DevComponents.DotNetBar.eBorderSide.Bottom;
            this.TabControlPanel4.Style.GradientAngle = 90;
            this.TabControlPanel4.TabIndex = 2;
            this.TabControlPanel4.TabItem = this.TabItem2;
            // 
            // UcParametr1
            // 
            this.UcParametr1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.UcParametr1.BackColor = System.Drawing.Color.Transparent;
            this.UcParametr1.Location = new System.Drawing.Point(11, 5);
            this.UcParametr1.Name = "UcParametr1";
            this.UcParametr1.Size = new System.Drawing.Size(271, 309);
            this.UcParametr1.TabIndex = 4;
            // 
            // TabItem1
            // 
            this.TabItem1.AttachedControl = this.TabControlPanel3;
            this.TabItem1.Name = "TabItem1";
            this.TabItem1.Text = "استفاده از الگو ها";
            // 
            // TabControlPanel3
            // 
            this.TabControlPanel3.Controls.Add(this.BtnEdit);
            this.TabControlPanel3.Controls.Add(this.Panel1);
            this.TabControlPanel3.Controls.Add(this.GroupPanel2);
            this.TabControlPanel3.Controls.Add(this.BtnDelete);
            this.TabControlPanel3.Controls.Add(this.BtnAdd);
            this.TabControlPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TabControlPanel3.Location = new System.Drawing.Point(0, 26);
            this.TabControlPanel3.Name = "TabControlPanel3";
            this.TabControlPanel3.Padding = new System.Windows.Forms.Padding(1);
            this.TabControlPanel3.Size = new System.Drawing.Size(292, 318);
            this.TabControlPanel3.Style.BackColor1.Color = System.Drawing.Color.FromArgb(142, 179, 231);
            this.TabControlPanel3.Style.BackColor2.Color = System.Drawing.Color.FromArgb(223, 237, 254);
            this.TabControlPanel3.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.TabControlPanel3.Style.BorderColor.Color = System.Drawing.Color.FromArgb(59, 97, 156);
            this.TabControlPanel3.Style.BorderSide = DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right | DevComponents.DotNetBar.eBorderSide.Bottom;
            this.TabControlPanel3.Style.GradientAngle = 90;
            this.TabControlPanel3.TabIndex = 1;
            this.TabControlPanel3.TabItem = this.TabItem1;
            // 
            // BtnEdit
            // 
            this.BtnEdit.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnEdit.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.BtnEdit.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnEdit.Image = PayamakUi.Properties.Resources.pencil;
            this.BtnEdit.Location = new System.Drawing.Point(216, 284);
            this.BtnEdit.Name = "BtnEdit";
            this.BtnEdit.Size = new System.Drawing.Size(33, 30);
            this.BtnEdit.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnEdit.TabIndex = 16;
            this.BtnEdit.Tooltip = "ویرایش الگو";
            this.BtnEdit.Click += new System.EventHandler(this.BtnEdit_Click);
            // 
            // Panel1
            // 
            this.Panel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.Panel1.AutoScroll = true;
            this.Panel1.Controls.Add(this.Dgrid);
            this.Panel1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Panel1.Location = new System.Drawing.Point(4, 68);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new System.Drawing.Size(284, 210);
            this.Panel1.TabIndex = 14;
            // 
            // Dgrid
            // 
            this.Dgrid.AllowUserToAddRows = false;
            this.Dgrid.AllowUserToDeleteRows = false;
            this.Dgrid.AllowUserToResizeRows = false;
            alternatingCellStyle.BackColor = System.Drawing.Color.FromArgb(192, 255, 255);
            this.Dgrid.AlternatingRowsDefaultCellStyle = alternatingCellStyle;
            this.Dgrid.AutoGenerateColumns = false;
            this.Dgrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.Dgrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DgId,
            this.DGContent,
            this.Title});
            this.Dgrid.DataSource = this.SMSTemplateBindingSource1;
            defaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            defaultCellStyle.BackColor = System.Drawing.SystemColors.Window;
            defaultCellStyle.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            defaultCellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            defaultCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            defaultCellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            defaultCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.Dgrid.DefaultCellStyle = defaultCellStyle;
            this.Dgrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Dgrid.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
            this.Dgrid.Location = new System.Drawing.Point(0, 0);
            this.Dgrid.Name = "Dgrid";
            this.Dgrid.ReadOnly = true;
            this.Dgrid.RowHeadersVisible = false;
            this.Dgrid.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.Dgrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.Dgrid.Size = new System.Drawing.Size(284, 210);
            this.Dgrid.TabIndex = 1;
            // 
            // DgId
            // 
            this.DgId.DataPropertyName = "Id";
            this.DgId.HeaderText = "Id";
            this.DgId.Name = "DgId";
            this.DgId.ReadOnly = true;
            this.DgId.Visible = false;
            // 
            // DGContent
            // 
            this.DGContent.DataPropertyName = "Content";
            this.DGContent.HeaderText = "Content";
            this.DGContent.Name = "DGContent";
            this.DGContent.ReadOnly = true;
            this.DGContent.Visible = false;
            // 
            // Title
            // 
            this.Title.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Title.DataPropertyName = "Title";
            this.Title.HeaderText = "عنوان";
            this.Title.Name = "Title";
            this.Title.ReadOnly = true;
            // 
            // SMSTemplateBindingSource1
            // 
            this.SMSTemplateBindingSource1.DataSource = typeof(PayamakDAL.Business.SMSTemplate);
            // 
            // GroupPanel2
            // 
            this.GroupPanel2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.GroupPanel2.BackColor = System.Drawing.Color.Transparent;
            this.GroupPanel2.CanvasColor = System.Drawing.SystemColors.Control;
            this.GroupPanel2.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.GroupPanel2.Controls.Add(this.TXTSearch);
            this.GroupPanel2.Controls.Add(this.LblSearch_Inbox);
            this.GroupPanel2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.GroupPanel2.Location = new System.Drawing.Point(4, 2);
            this.GroupPanel2.Name = "GroupPanel2";
            this.GroupPanel2.Size = new System.Drawing.Size(284, 60);
            this.GroupPanel2.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.GroupPanel2.Style.BackColorGradientAngle = 90;
            this.GroupPanel2.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.GroupPanel2.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel2.Style.BorderBottomWidth = 1;
            this.GroupPanel2.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.GroupPanel2.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel2.Style.BorderLeftWidth = 1;
            this.GroupPanel2.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel2.Style.BorderRightWidth = 1;
            this.GroupPanel2.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel2.Style.BorderTopWidth = 1;
            this.GroupPanel2.Style.Class = "";
            this.GroupPanel2.Style.CornerDiameter = 4;
            this.GroupPanel2.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.GroupPanel2.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Far;
            this.GroupPanel2.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.GroupPanel2.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.GroupPanel2.StyleMouseDown.Class = "";
            this.GroupPanel2.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.GroupPanel2.StyleMouseOver.Class = "";
            this.GroupPanel2.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.GroupPanel2.TabIndex = 6;
            this.GroupPanel2.Text = "جستجو در الگوها";
            // 
            // TXTSearch
            // 
            this.TXTSearch.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.TXTSearch.Border.Class = "TextBoxBorder";
            this.TXTSearch.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTSearch.Location = new System.Drawing.Point(3, 7);
            this.TXTSearch.Name = "TXTSearch";
            this.TXTSearch.Size = new System.Drawing.Size(147, 21);
            this.TXTSearch.TabIndex = 12;
            this.TXTSearch.TextChanged += new System.EventHandler(this.TXTSearch_TextChanged);
            // 
            // LblSearch_Inbox
            // 
            this.LblSearch_Inbox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.LblSearch_Inbox.BackColor = System.Drawing.Color.Transparent;
            this.LblSearch_Inbox.Location = new System.Drawing.Point(156, 3);
            this.LblSearch_Inbox.Name = "LblSearch_Inbox";
            this.LblSearch_Inbox.Size = new System.Drawing.Size(101, 25);
            this.LblSearch_Inbox.TabIndex = 13;
            this.LblSearch_Inbox.Text = "جستجو بر اساس :";
            // 
            // BtnDelete
            // 
            this.BtnDelete.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnDelete.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.BtnDelete.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnDelete.Image = PayamakUi.Properties.Resources.delete1;
            this.BtnDelete.Location = new System.Drawing.Point(177, 284);
            this.BtnDelete.Name = "BtnDelete";
            this.BtnDelete.Size = new System.Drawing.Size(33, 30);
            this.BtnDelete.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnDelete.TabIndex = 17;
            this.BtnDelete.Tooltip = "حذف الگو";
            this.BtnDelete.Click += new System.EventHandler(this.BtnDelete_Click);
            // 
            // BtnAdd
            // 
            this.BtnAdd.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnAdd.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.BtnAdd.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnAdd.Image = PayamakUi.Properties.Resources.add1;
            this.BtnAdd.Location = new System.Drawing.Point(255, 284);
            this.BtnAdd.Name = "BtnAdd";
            this.BtnAdd.Size = new System.Drawing.Size(33, 30);
            this.BtnAdd.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnAdd.TabIndex = 15;
            this.BtnAdd.Tooltip = "افزودن الگوی جدید";
            this.BtnAdd.Click += new System.EventHandler(this.BtnAdd_Click);
            // 
            // TabControl2
            // 
            this.TabControl2.BackColor = System.Drawing.Color.Transparent;
            this.TabControl2.CanReorderTabs = true;
            this.TabControl2.Controls.Add(this.TabControlPanel3);
            this.TabControl2.Controls.Add(this.TabControlPanel4);
            this.TabControl2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TabControl2.Location = new System.Drawing.Point(0, 0);
            this.TabControl2.Name = "TabControl2";
            this.TabControl2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.TabControl2.SelectedTabFont = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TabControl2.SelectedTabIndex = 0;
            this.TabControl2.Size = new System.Drawing.Size(292, 344);
            this.TabControl2.TabIndex = 35;
            this.TabControl2.TabLayoutType = DevComponents.DotNetBar.eTabLayoutType.FixedWithNavigationBox;
            this.TabControl2.Tabs.Add(this.TabItem1);
            this.TabControl2.Tabs.Add(this.TabItem2);
            this.TabControl2.Text = "افزودن پارامتر";
            // 
            // GroupPanel1
            // 
            this.GroupPanel1.CanvasColor = System.Drawing.SystemColors.Control;
            this.GroupPanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.GroupPanel1.Controls.Add(this.TabControl2);
            this.GroupPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.GroupPanel1.Location = new System.Drawing.Point(0, 0);
            this.GroupPanel1.Name = "GroupPanel1";
            this.GroupPanel1.Size = new System.Drawing.Size(298, 350);
            this.GroupPanel1.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.GroupPanel1.Style.BackColorGradientAngle = 90;
            this.GroupPanel1.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.GroupPanel1.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderBottomWidth = 1;
            this.GroupPanel1.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.GroupPanel1.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderLeftWidth = 1;
            this.GroupPanel1.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderRightWidth = 1;
            this.GroupPanel1.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderTopWidth = 1;
            this.GroupPanel1.Style.Class = "";
            this.GroupPanel1.Style.CornerDiameter = 4;
            this.GroupPanel1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.GroupPanel1.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.GroupPanel1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.GroupPanel1.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.GroupPanel1.StyleMouseDown.Class = "";
            this.GroupPanel1.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.GroupPanel1.StyleMouseOver.Class = "";
            this.GroupPanel1.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.GroupPanel1.TabIndex = 1;
            // 
            // UCTemplateList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.GroupPanel1);
            this.Name = "UCTemplateList";
            this.Size = new System.Drawing.Size(298, 350);
            this.TabControlPanel4.ResumeLayout(false);
            this.TabControlPanel3.ResumeLayout(false);
            this.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Dgrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SMSTemplateBindingSource1)).EndInit();
            this.GroupPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.TabControl2)).EndInit();
            this.TabControl2.ResumeLayout(false);
            this.GroupPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
