namespace TimeAttendanceUI.Sms
{
    public partial class FrmSmsCalendarList : FormCustom.BaseForm
    {
        private void InitializeComponent()
        {
            this.components = new global::System.ComponentModel.Container();
            global::System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle = new global::System.Windows.Forms.DataGridViewCellStyle();
            global::System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new global::System.Windows.Forms.DataGridViewCellStyle();
            global::System.ComponentModel.ComponentResourceManager componentResourceManager = new global::System.ComponentModel.ComponentResourceManager(typeof(global::TimeAttendanceUI.Sms.FrmSmsCalendarList));
            this.panelEx1 = new global::DevComponents.DotNetBar.PanelEx();
            this.GroupPanel1 = new global::DevComponents.DotNetBar.Controls.GroupPanel();
            this.TxtSearch = new global::DevComponents.DotNetBar.Controls.TextBoxX();
            this.BTNEdit = new global::DevComponents.DotNetBar.ButtonX();
            this.BTNDelete = new global::DevComponents.DotNetBar.ButtonX();
            this.BTNADD = new global::DevComponents.DotNetBar.ButtonX();
            this.DGrid = new global::DevComponents.DotNetBar.Controls.DataGridViewX();
            this.SmsCalendarBindingSource = new global::System.Windows.Forms.BindingSource(this.components);
            this.GroupId = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
            this.GroupName = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DateM = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Description = new global::System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelEx1.SuspendLayout();
            this.GroupPanel1.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)this.DGrid).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)this.SmsCalendarBindingSource).BeginInit();
            base.SuspendLayout();
            this.panelEx1.CanvasColor = global::System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = global::DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.GroupPanel1);
            this.panelEx1.Controls.Add(this.BTNEdit);
            this.panelEx1.Controls.Add(this.BTNDelete);
            this.panelEx1.Controls.Add(this.BTNADD);
            this.panelEx1.Controls.Add(this.DGrid);
            this.panelEx1.DisabledBackColor = global::System.Drawing.Color.Empty;
            this.panelEx1.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new global::System.Drawing.Point(0, 0);
            this.panelEx1.Margin = new global::System.Windows.Forms.Padding(0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new global::System.Drawing.Size(820, 562);
            this.panelEx1.Style.Alignment = global::System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.Color = global::System.Drawing.Color.LightSteelBlue;
            this.panelEx1.Style.BackColor2.Color = global::System.Drawing.Color.LightSteelBlue;
            this.panelEx1.Style.Border = global::DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = global::DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = global::DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 0;
            this.GroupPanel1.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            this.GroupPanel1.CanvasColor = global::System.Drawing.SystemColors.Control;
            this.GroupPanel1.ColorSchemeStyle = global::DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.GroupPanel1.Controls.Add(this.TxtSearch);
            this.GroupPanel1.DisabledBackColor = global::System.Drawing.Color.Empty;
            this.GroupPanel1.Location = new global::System.Drawing.Point(15, 7);
            this.GroupPanel1.Name = "GroupPanel1";
            this.GroupPanel1.Size = new global::System.Drawing.Size(793, 60);
            this.GroupPanel1.Style.BackColor2SchemePart = global::DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.GroupPanel1.Style.BackColorGradientAngle = 90;
            this.GroupPanel1.Style.BackColorSchemePart = global::DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.GroupPanel1.Style.BorderBottom = global::DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderBottomWidth = 1;
            this.GroupPanel1.Style.BorderColorSchemePart = global::DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.GroupPanel1.Style.BorderLeft = global::DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderLeftWidth = 1;
            this.GroupPanel1.Style.BorderRight = global::DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderRightWidth = 1;
            this.GroupPanel1.Style.BorderTop = global::DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderTopWidth = 1;
            this.GroupPanel1.Style.CornerDiameter = 4;
            this.GroupPanel1.Style.CornerType = global::DevComponents.DotNetBar.eCornerType.Rounded;
            this.GroupPanel1.Style.TextAlignment = global::DevComponents.DotNetBar.eStyleTextAlignment.Far;
            this.GroupPanel1.Style.TextColorSchemePart = global::DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.GroupPanel1.Style.TextLineAlignment = global::DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.GroupPanel1.StyleMouseDown.CornerType = global::DevComponents.DotNetBar.eCornerType.Square;
            this.GroupPanel1.StyleMouseOver.CornerType = global::DevComponents.DotNetBar.eCornerType.Square;
            this.GroupPanel1.TabIndex = 0;
            this.GroupPanel1.Text = "[جستجو]";
            this.GroupPanel1.TitleImage = global::TimeAttendanceUI.Properties.Resources.search2;
            this.TxtSearch.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            this.TxtSearch.Border.Class = "TextBoxBorder";
            this.TxtSearch.Border.CornerType = global::DevComponents.DotNetBar.eCornerType.Square;
            this.TxtSearch.Location = new global::System.Drawing.Point(3, 5);
            this.TxtSearch.Name = "TxtSearch";
            this.TxtSearch.Size = new global::System.Drawing.Size(781, 21);
            this.TxtSearch.TabIndex = 0;
            this.TxtSearch.TextChanged += new global::System.EventHandler(this.TxtSearch_TextChanged);
            this.BTNEdit.AccessibleRole = global::System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNEdit.ColorTable = global::DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.BTNEdit.Font = new global::System.Drawing.Font("Tahoma", 8.25f, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, 0);
            this.BTNEdit.Image = global::TimeAttendanceUI.Properties.Resources.edit2;
            this.BTNEdit.ImagePosition = global::DevComponents.DotNetBar.eImagePosition.Right;
            this.BTNEdit.Location = new global::System.Drawing.Point(15, 112);
            this.BTNEdit.Name = "BTNEdit";
            this.BTNEdit.RightToLeft = global::System.Windows.Forms.RightToLeft.Yes;
            this.BTNEdit.Size = new global::System.Drawing.Size(128, 34);
            this.BTNEdit.Style = global::DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BTNEdit.TabIndex = 4;
            this.BTNEdit.TabStop = false;
            this.BTNEdit.Text = "[ویرایش] (F7)";
            this.BTNEdit.Click += new global::System.EventHandler(this.BTNEdit_Click);
            this.BTNDelete.AccessibleRole = global::System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNDelete.ColorTable = global::DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.BTNDelete.Font = new global::System.Drawing.Font("Tahoma", 8.25f, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, 0);
            this.BTNDelete.Image = global::TimeAttendanceUI.Properties.Resources.edit_delete;
            this.BTNDelete.ImagePosition = global::DevComponents.DotNetBar.eImagePosition.Right;
            this.BTNDelete.Location = new global::System.Drawing.Point(15, 152);
            this.BTNDelete.Name = "BTNDelete";
            this.BTNDelete.RightToLeft = global::System.Windows.Forms.RightToLeft.Yes;
            this.BTNDelete.Size = new global::System.Drawing.Size(128, 34);
            this.BTNDelete.Style = global::DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BTNDelete.TabIndex = 5;
            this.BTNDelete.TabStop = false;
            this.BTNDelete.Text = "[حذف] (Delete)";
            this.BTNDelete.Click += new global::System.EventHandler(this.BTNDelete_Click);
            this.BTNADD.AccessibleRole = global::System.Windows.Forms.AccessibleRole.PushButton;
            this.BTNADD.ColorTable = global::DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
            this.BTNADD.Font = new global::System.Drawing.Font("Tahoma", 8.25f, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, 0);
            this.BTNADD.Image = global::TimeAttendanceUI.Properties.Resources.edit_add1;
            this.BTNADD.ImagePosition = global::DevComponents.DotNetBar.eImagePosition.Right;
            this.BTNADD.Location = new global::System.Drawing.Point(15, 74);
            this.BTNADD.Name = "BTNADD";
            this.BTNADD.RightToLeft = global::System.Windows.Forms.RightToLeft.Yes;
            this.BTNADD.Size = new global::System.Drawing.Size(128, 34);
            this.BTNADD.Style = global::DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BTNADD.TabIndex = 7;
            this.BTNADD.TabStop = false;
            this.BTNADD.Text = "[اضافه] (Insert)";
            this.BTNADD.Click += new global::System.EventHandler(this.BTNADD_Click);
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.AllowUserToResizeRows = false;
            dataGridViewCellStyle.BackColor = global::System.Drawing.Color.FromArgb(255, 255, 192);
            this.DGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle;
            this.DGrid.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            this.DGrid.AutoGenerateColumns = false;
            this.DGrid.ColumnHeadersHeightSizeMode = global::System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new global::System.Windows.Forms.DataGridViewColumn[]
            {
                this.GroupId,
                this.GroupName,
                this.DateM,
                this.Description
            });
            this.DGrid.DataSource = this.SmsCalendarBindingSource;
            dataGridViewCellStyle2.Alignment = global::System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = global::System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new global::System.Drawing.Font("Tahoma", 8.25f, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, 0);
            dataGridViewCellStyle2.ForeColor = global::System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = global::System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = global::System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = global::System.Windows.Forms.DataGridViewTriState.False;
            this.DGrid.DefaultCellStyle = dataGridViewCellStyle2;
            this.DGrid.GridColor = global::System.Drawing.Color.FromArgb(208, 215, 229);
            this.DGrid.Location = new global::System.Drawing.Point(152, 73);
            this.DGrid.MultiSelect = false;
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RightToLeft = global::System.Windows.Forms.RightToLeft.Yes;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.SelectionMode = global::System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new global::System.Drawing.Size(656, 477);
            this.DGrid.TabIndex = 2;
            this.DGrid.CellClick += new global::System.Windows.Forms.DataGridViewCellEventHandler(this.DGrid_CellClick);
            this.DGrid.DoubleClick += new global::System.EventHandler(this.DGrid_DoubleClick);
            this.SmsCalendarBindingSource.DataSource = typeof(global::TimeAttendanceDAL.Dal.Sms.SmsCalendar);
            this.SmsCalendarBindingSource.CurrentChanged += new global::System.EventHandler(this.fishHesabBindingSource_CurrentChanged);
            this.GroupId.AutoSizeMode = global::System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.GroupId.DataPropertyName = "GroupId";
            this.GroupId.HeaderText = "شناسه گروه";
            this.GroupId.MinimumWidth = 30;
            this.GroupId.Name = "GroupId";
            this.GroupId.ReadOnly = true;
            this.GroupId.Width = 98;
            this.GroupName.AutoSizeMode = global::System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.GroupName.DataPropertyName = "GroupName";
            this.GroupName.HeaderText = "نام گروه";
            this.GroupName.MinimumWidth = 50;
            this.GroupName.Name = "GroupName";
            this.GroupName.ReadOnly = true;
            this.GroupName.Width = 74;
            this.DateM.AutoSizeMode = global::System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DateM.DataPropertyName = "DateCalture";
            this.DateM.HeaderText = "تاریخ عدم ارسال پیام";
            this.DateM.MinimumWidth = 130;
            this.DateM.Name = "DateM";
            this.DateM.ReadOnly = true;
            this.DateM.Width = 130;
            this.Description.AutoSizeMode = global::System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.Description.DataPropertyName = "Description";
            this.Description.HeaderText = "علت عدم ارسال پیام";
            this.Description.MinimumWidth = 50;
            this.Description.Name = "Description";
            this.Description.ReadOnly = true;
            base.AutoScaleDimensions = new global::System.Drawing.SizeF(7f, 13f);
            base.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            base.ClientSize = new global::System.Drawing.Size(820, 562);
            base.Controls.Add(this.panelEx1);
            this.Font = new global::System.Drawing.Font("Tahoma", 8.25f, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, 0);
            base.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedSingle;
            base.Icon = (global::System.Drawing.Icon)componentResourceManager.GetObject("$this.Icon");
            base.IsMdiContainer = true;
            this.MinimumSize = new global::System.Drawing.Size(709, 370);
            base.Name = "FrmSmsCalendarList";
            base.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "لغو ارسال پیام بصورت گروهی";
            this.KeyDown += new global::System.Windows.Forms.KeyEventHandler(this.FRMHesabList_KeyDown);
            this.panelEx1.ResumeLayout(false);
            this.GroupPanel1.ResumeLayout(false);
            ((global::System.ComponentModel.ISupportInitialize)this.DGrid).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)this.SmsCalendarBindingSource).EndInit();
            base.ResumeLayout(false);
        }

        private global::System.ComponentModel.IContainer components;

        private global::DevComponents.DotNetBar.PanelEx panelEx1;

        private global::DevComponents.DotNetBar.ButtonX BTNEdit;

        private global::DevComponents.DotNetBar.ButtonX BTNDelete;

        private global::DevComponents.DotNetBar.ButtonX BTNADD;

        public global::DevComponents.DotNetBar.Controls.DataGridViewX DGrid;
        

        internal global::DevComponents.DotNetBar.Controls.GroupPanel GroupPanel1;

        internal global::DevComponents.DotNetBar.Controls.TextBoxX TxtSearch;

        private global::System.Windows.Forms.BindingSource SmsCalendarBindingSource;

        private global::System.Windows.Forms.DataGridViewTextBoxColumn GroupId;
        private global::System.Windows.Forms.DataGridViewTextBoxColumn GroupName;
        private global::System.Windows.Forms.DataGridViewTextBoxColumn DateM;
        private global::System.Windows.Forms.DataGridViewTextBoxColumn Description;
    }
}
