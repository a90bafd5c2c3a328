namespace PayamakUi.UC.Others
{
    partial class UCUser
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
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.TabC2_Inbox = new DevComponents.DotNetBar.TabControl();
            this.TabCp = new DevComponents.DotNetBar.TabControlPanel();
            this.BtnTwiceEnter = new DevComponents.DotNetBar.ButtonX();
            this.BtnDelete = new DevComponents.DotNetBar.ButtonX();
            this.BtnEdit = new DevComponents.DotNetBar.ButtonX();
            this.BtnAdd = new DevComponents.DotNetBar.ButtonX();
            this.Panel1 = new System.Windows.Forms.Panel();
            this.DGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.SMSUserBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.BTNExit = new DevComponents.DotNetBar.ButtonX();
            this.GroupPanel_Search_Inbox = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.LblSearch_Inbox = new System.Windows.Forms.Label();
            this.TXTSearch = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.TabItem = new DevComponents.DotNetBar.TabItem(this.components);
            this.DGID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.stDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.TabC2_Inbox)).BeginInit();
            this.TabC2_Inbox.SuspendLayout();
            this.TabCp.SuspendLayout();
            this.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.SMSUserBindingSource)).BeginInit();
            this.GroupPanel_Search_Inbox.SuspendLayout();
            this.SuspendLayout();
            // 
            // TabC2_Inbox
            // 
            this.TabC2_Inbox.BackColor = System.Drawing.Color.Transparent;
            this.TabC2_Inbox.CanReorderTabs = true;
            this.TabC2_Inbox.Controls.Add(this.TabCp);
            this.TabC2_Inbox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TabC2_Inbox.Location = new System.Drawing.Point(0, 0);
            this.TabC2_Inbox.Name = "TabC2_Inbox";
            this.TabC2_Inbox.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.TabC2_Inbox.SelectedTabFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.TabC2_Inbox.SelectedTabIndex = 0;
            this.TabC2_Inbox.Size = new System.Drawing.Size(420, 292);
            this.TabC2_Inbox.TabIndex = 2;
            this.TabC2_Inbox.TabLayoutType = DevComponents.DotNetBar.eTabLayoutType.FixedWithNavigationBox;
            this.TabC2_Inbox.Tabs.Add(this.TabItem);
            this.TabC2_Inbox.Text = "TabControl1";
            // 
            // TabCp
            // 
            this.TabCp.Controls.Add(this.BtnTwiceEnter);
            this.TabCp.Controls.Add(this.BtnDelete);
            this.TabCp.Controls.Add(this.BtnEdit);
            this.TabCp.Controls.Add(this.BtnAdd);
            this.TabCp.Controls.Add(this.Panel1);
            this.TabCp.Controls.Add(this.BTNExit);
            this.TabCp.Controls.Add(this.GroupPanel_Search_Inbox);
            this.TabCp.DisabledBackColor = System.Drawing.Color.Empty;
            this.TabCp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TabCp.Location = new System.Drawing.Point(0, 34);
            this.TabCp.Name = "TabCp";
            this.TabCp.Padding = new System.Windows.Forms.Padding(1);
            this.TabCp.Size = new System.Drawing.Size(420, 258);
            // 
            // 
            // 
            this.TabCp.Style.BackColor1.Color = System.Drawing.Color.FromArgb(((int)(((byte)(142)))), ((int)(((byte)(179)))), ((int)(((byte)(231)))));
            this.TabCp.Style.BackColor2.Color = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(237)))), ((int)(((byte)(254)))));
            this.TabCp.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.TabCp.Style.BorderColor.Color = System.Drawing.Color.FromArgb(((int)(((byte)(59)))), ((int)(((byte)(97)))), ((int)(((byte)(156)))));
            this.TabCp.Style.BorderSide = ((DevComponents.DotNetBar.eBorderSide)(((DevComponents.DotNetBar.eBorderSide.Left | DevComponents.DotNetBar.eBorderSide.Right)
                        | DevComponents.DotNetBar.eBorderSide.Bottom)));
            this.TabCp.Style.GradientAngle = 90;
            this.TabCp.TabIndex = 1;
            this.TabCp.TabItem = this.TabItem;
            // 
            // BtnTwiceEnter
            // 
            this.BtnTwiceEnter.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnTwiceEnter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnTwiceEnter.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.BtnTwiceEnter.Location = new System.Drawing.Point(206, 226);
            this.BtnTwiceEnter.Name = "BtnTwiceEnter";
            this.BtnTwiceEnter.Size = new System.Drawing.Size(95, 28);
            this.BtnTwiceEnter.Style = DevComponents.DotNetBar.eDotNetBarStyle.Windows7;
            this.BtnTwiceEnter.TabIndex = 3;
            this.BtnTwiceEnter.Text = "ورود مجدد کاربر";
            this.BtnTwiceEnter.Visible = false;
            this.BtnTwiceEnter.Click += new System.EventHandler(this.ButtonX1_Click);
            // 
            // BtnDelete
            // 
            this.BtnDelete.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnDelete.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.BtnDelete.Image = global::PayamakUi.Properties.Resources.remove_business_user1;
            this.BtnDelete.Location = new System.Drawing.Point(307, 226);
            this.BtnDelete.Name = "BtnDelete";
            this.BtnDelete.Size = new System.Drawing.Size(30, 28);
            this.BtnDelete.TabIndex = 16;
            this.BtnDelete.Tooltip = "حذف کاربر";
            this.BtnDelete.Click += new System.EventHandler(this.BtnDelete_Click);
            // 
            // BtnEdit
            // 
            this.BtnEdit.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnEdit.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.BtnEdit.Image = global::PayamakUi.Properties.Resources.edit_business_user;
            this.BtnEdit.Location = new System.Drawing.Point(343, 226);
            this.BtnEdit.Name = "BtnEdit";
            this.BtnEdit.Size = new System.Drawing.Size(30, 28);
            this.BtnEdit.TabIndex = 15;
            this.BtnEdit.Tooltip = "ویرایش کاربر";
            this.BtnEdit.Click += new System.EventHandler(this.BtnEdit_Click);
            // 
            // BtnAdd
            // 
            this.BtnAdd.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnAdd.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.BtnAdd.Location = new System.Drawing.Point(379, 226);
            this.BtnAdd.Name = "BtnAdd";
            this.BtnAdd.Size = new System.Drawing.Size(30, 28);
            this.BtnAdd.TabIndex = 14;
            this.BtnAdd.Tooltip = "افزودن کاربر جدید";
            this.BtnAdd.Click += new System.EventHandler(this.BtnAdd_Click);
            // 
            // Panel1
            // 
            this.Panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Panel1.Controls.Add(this.DGrid);
            this.Panel1.Location = new System.Drawing.Point(4, 66);
            this.Panel1.Name = "Panel1";
            this.Panel1.Size = new System.Drawing.Size(412, 155);
            this.Panel1.TabIndex = 13;
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.MintCream;
            this.DGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.DGrid.AutoGenerateColumns = false;
            this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DGID,
            this.DGName,
            this.dataGridViewTextBoxColumn2,
            this.stDataGridViewCheckBoxColumn,
            this.dataGridViewTextBoxColumn3,
            this.dataGridViewTextBoxColumn4});
            this.DGrid.DataSource = this.SMSUserBindingSource;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGrid.DefaultCellStyle = dataGridViewCellStyle2;
            this.DGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DGrid.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.DGrid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.DGrid.Location = new System.Drawing.Point(0, 0);
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new System.Drawing.Size(412, 155);
            this.DGrid.TabIndex = 4;
            // 
            // SMSUserBindingSource
            // 
            this.SMSUserBindingSource.DataSource = typeof(PayamakDAL.Business.SMSUser);
            // 
            // BTNExit
            // 
            this.BTNExit.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNExit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.BTNExit.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.BTNExit.Image = global::PayamakUi.Properties.Resources._123;
            this.BTNExit.Location = new System.Drawing.Point(4, 227);
            this.BTNExit.Name = "BTNExit";
            this.BTNExit.Size = new System.Drawing.Size(30, 28);
            this.BTNExit.TabIndex = 12;
            this.BTNExit.TabStop = false;
            this.BTNExit.Tooltip = "خروج از صفحه";
            this.BTNExit.Click += new System.EventHandler(this.BTNExit_Click);
            // 
            // GroupPanel_Search_Inbox
            // 
            this.GroupPanel_Search_Inbox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.GroupPanel_Search_Inbox.BackColor = System.Drawing.Color.Transparent;
            this.GroupPanel_Search_Inbox.CanvasColor = System.Drawing.SystemColors.Control;
            this.GroupPanel_Search_Inbox.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.GroupPanel_Search_Inbox.Controls.Add(this.LblSearch_Inbox);
            this.GroupPanel_Search_Inbox.Controls.Add(this.TXTSearch);
            this.GroupPanel_Search_Inbox.DisabledBackColor = System.Drawing.Color.Empty;
            this.GroupPanel_Search_Inbox.Location = new System.Drawing.Point(4, 0);
            this.GroupPanel_Search_Inbox.Name = "GroupPanel_Search_Inbox";
            this.GroupPanel_Search_Inbox.Size = new System.Drawing.Size(414, 60);
            // 
            // 
            // 
            this.GroupPanel_Search_Inbox.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.GroupPanel_Search_Inbox.Style.BackColorGradientAngle = 90;
            this.GroupPanel_Search_Inbox.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.GroupPanel_Search_Inbox.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel_Search_Inbox.Style.BorderBottomWidth = 1;
            this.GroupPanel_Search_Inbox.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.GroupPanel_Search_Inbox.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel_Search_Inbox.Style.BorderLeftWidth = 1;
            this.GroupPanel_Search_Inbox.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel_Search_Inbox.Style.BorderRightWidth = 1;
            this.GroupPanel_Search_Inbox.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel_Search_Inbox.Style.BorderTopWidth = 1;
            this.GroupPanel_Search_Inbox.Style.CornerDiameter = 4;
            this.GroupPanel_Search_Inbox.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.GroupPanel_Search_Inbox.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.GroupPanel_Search_Inbox.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.GroupPanel_Search_Inbox.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            // 
            // 
            // 
            this.GroupPanel_Search_Inbox.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.GroupPanel_Search_Inbox.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.GroupPanel_Search_Inbox.TabIndex = 2;
            this.GroupPanel_Search_Inbox.Text = "جستجوی کاربران";
            this.GroupPanel_Search_Inbox.TitleImage = global::PayamakUi.Properties.Resources.search_business_user;
            // 
            // LblSearch_Inbox
            // 
            this.LblSearch_Inbox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblSearch_Inbox.Text = "";
            this.LblSearch_Inbox.Location = new System.Drawing.Point(303, 2);
            this.LblSearch_Inbox.Name = "LblSearch_Inbox";
            this.LblSearch_Inbox.Size = new System.Drawing.Size(102, 25);
            this.LblSearch_Inbox.TabIndex = 11;
            this.LblSearch_Inbox.Text = "جستجو بر اساس :";
            // 
            // TXTSearch
            // 
            this.TXTSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.TXTSearch.Border.Class = "TextBoxBorder";
            this.TXTSearch.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TXTSearch.Location = new System.Drawing.Point(3, 6);
            this.TXTSearch.Name = "TXTSearch";
            this.TXTSearch.Size = new System.Drawing.Size(294, 20);
            this.TXTSearch.TabIndex = 1;
            this.TXTSearch.TextChanged += new System.EventHandler(this.TXTSearch_TextChanged);
            this.TXTSearch.Enter += new System.EventHandler(this.TXTSearch_Enter);
            this.TXTSearch.Leave += new System.EventHandler(this.TXTSearch_Leave);
            // 
            // TabItem
            // 
            this.TabItem.AttachedControl = this.TabCp;
            this.TabItem.Image = global::PayamakUi.Properties.Resources.business_user;
            this.TabItem.Name = "TabItem";
            this.TabItem.Text = "کاربران";
            // 
            // DGID
            // 
            this.DGID.DataPropertyName = "Id";
            this.DGID.HeaderText = "Id";
            this.DGID.Name = "DGID";
            this.DGID.ReadOnly = true;
            // 
            // DGName
            // 
            this.DGName.DataPropertyName = "Name";
            this.DGName.HeaderText = "نام کاربری";
            this.DGName.Name = "DGName";
            this.DGName.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "Code";
            this.dataGridViewTextBoxColumn2.HeaderText = "Code";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            this.dataGridViewTextBoxColumn2.Visible = false;
            // 
            // stDataGridViewCheckBoxColumn
            // 
            this.stDataGridViewCheckBoxColumn.DataPropertyName = "St";
            this.stDataGridViewCheckBoxColumn.HeaderText = "St";
            this.stDataGridViewCheckBoxColumn.Name = "stDataGridViewCheckBoxColumn";
            this.stDataGridViewCheckBoxColumn.ReadOnly = true;
            this.stDataGridViewCheckBoxColumn.Visible = false;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "Password";
            this.dataGridViewTextBoxColumn3.HeaderText = "Password";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.ReadOnly = true;
            this.dataGridViewTextBoxColumn3.Visible = false;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.DataPropertyName = "Description";
            this.dataGridViewTextBoxColumn4.HeaderText = "توضیحات";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            // 
            // UCUser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.TabC2_Inbox);
            this.Name = "UCUser";
            this.Size = new System.Drawing.Size(420, 292);
            ((System.ComponentModel.ISupportInitialize)(this.TabC2_Inbox)).EndInit();
            this.TabC2_Inbox.ResumeLayout(false);
            this.TabCp.ResumeLayout(false);
            this.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.SMSUserBindingSource)).EndInit();
            this.GroupPanel_Search_Inbox.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        internal DevComponents.DotNetBar.TabControl TabC2_Inbox;
        internal DevComponents.DotNetBar.TabControlPanel TabCp;
        internal DevComponents.DotNetBar.ButtonX BTNExit;
        internal DevComponents.DotNetBar.Controls.GroupPanel GroupPanel_Search_Inbox;
        internal System.Windows.Forms.Label LblSearch_Inbox;
        internal DevComponents.DotNetBar.Controls.TextBoxX TXTSearch;
        internal DevComponents.DotNetBar.TabItem TabItem;
        internal System.Windows.Forms.Panel Panel1;
        internal DevComponents.DotNetBar.Controls.DataGridViewX DGrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGID;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGName;
        internal System.Windows.Forms.BindingSource SMSUserBindingSource;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewCheckBoxColumn stDataGridViewCheckBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        internal DevComponents.DotNetBar.ButtonX BtnDelete;
        internal DevComponents.DotNetBar.ButtonX BtnEdit;
        internal DevComponents.DotNetBar.ButtonX BtnAdd;
        internal DevComponents.DotNetBar.ButtonX BtnTwiceEnter;
    }
}
