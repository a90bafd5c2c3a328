namespace TimeAttendanceUI.SportClub
{
    partial class RptTaradodSportClub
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RptTaradodSportClub));
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle10 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle11 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle12 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle13 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle14 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle15 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle16 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle17 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.DGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.CMS = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.CMS_DeleteAttendance = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.CMS_GharadadList = new System.Windows.Forms.ToolStripMenuItem();
            this.CMS_ShiftList = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.CMS_PersonInfo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.LblName = new System.Windows.Forms.LinkLabel();
            this.labelX5 = new DevComponents.DotNetBar.LabelX();
            this.LblTaTar = new System.Windows.Forms.LinkLabel();
            this.LblAzTar = new System.Windows.Forms.LinkLabel();
            this.LblCodeTafsil = new System.Windows.Forms.LinkLabel();
            this.labelX7 = new DevComponents.DotNetBar.LabelX();
            this.LblGheybat = new DevComponents.DotNetBar.LabelX();
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.LblEndGharardad = new DevComponents.DotNetBar.LabelX();
            this.PicPerson = new System.Windows.Forms.PictureBox();
            this.labelX4 = new DevComponents.DotNetBar.LabelX();
            this.BtnPrint = new DevComponents.DotNetBar.ButtonX();
            this.labelX8 = new DevComponents.DotNetBar.LabelX();
            this.LblKasrsum = new DevComponents.DotNetBar.LabelX();
            this.LblhozorSum = new DevComponents.DotNetBar.LabelX();
            this.LblPeriodic = new DevComponents.DotNetBar.LabelX();
            this.LblRow = new DevComponents.DotNetBar.LabelX();
            this.LblStartGharardad = new DevComponents.DotNetBar.LabelX();
            this.LblHozor = new DevComponents.DotNetBar.LabelX();
            this.LblRows = new DevComponents.DotNetBar.LabelX();
            this.labelX3 = new DevComponents.DotNetBar.LabelX();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.personBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.DGDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DgDay = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGHozor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGShift = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGV1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGKH1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGV2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGKH2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGV3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGKH3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGV4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGKH4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGV5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGKH5 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGV6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGKH6 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGV7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGKH7 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGV8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGKH8 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGDateM = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panelEx1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            this.CMS.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.PicPerson)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.personBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.panelEx1.Controls.Add(this.DGrid);
            this.panelEx1.Controls.Add(this.LblName);
            this.panelEx1.Controls.Add(this.labelX5);
            this.panelEx1.Controls.Add(this.LblTaTar);
            this.panelEx1.Controls.Add(this.LblAzTar);
            this.panelEx1.Controls.Add(this.LblCodeTafsil);
            this.panelEx1.Controls.Add(this.labelX7);
            this.panelEx1.Controls.Add(this.LblGheybat);
            this.panelEx1.Controls.Add(this.labelX1);
            this.panelEx1.Controls.Add(this.LblEndGharardad);
            this.panelEx1.Controls.Add(this.PicPerson);
            this.panelEx1.Controls.Add(this.labelX4);
            this.panelEx1.Controls.Add(this.BtnPrint);
            this.panelEx1.Controls.Add(this.labelX8);
            this.panelEx1.Controls.Add(this.LblKasrsum);
            this.panelEx1.Controls.Add(this.LblhozorSum);
            this.panelEx1.Controls.Add(this.LblPeriodic);
            this.panelEx1.Controls.Add(this.LblRow);
            this.panelEx1.Controls.Add(this.LblStartGharardad);
            this.panelEx1.Controls.Add(this.LblHozor);
            this.panelEx1.Controls.Add(this.LblRows);
            this.panelEx1.Controls.Add(this.labelX3);
            this.panelEx1.Controls.Add(this.labelX2);
            this.panelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(1008, 730);
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            this.panelEx1.TabIndex = 0;
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.AllowUserToResizeColumns = false;
            this.DGrid.AllowUserToResizeRows = false;
            this.DGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DGDate,
            this.DgDay,
            this.DGStatus,
            this.DGHozor,
            this.DGShift,
            this.DGV1,
            this.DGKH1,
            this.DGV2,
            this.DGKH2,
            this.DGV3,
            this.DGKH3,
            this.DGV4,
            this.DGKH4,
            this.DGV5,
            this.DGKH5,
            this.DGV6,
            this.DGKH6,
            this.DGV7,
            this.DGKH7,
            this.DGV8,
            this.DGKH8,
            this.DGDateM});
            this.DGrid.ContextMenuStrip = this.CMS;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGrid.DefaultCellStyle = dataGridViewCellStyle1;
            this.DGrid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.DGrid.Location = new System.Drawing.Point(3, 58);
            this.DGrid.MultiSelect = false;
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.DGrid.Size = new System.Drawing.Size(1003, 635);
            this.DGrid.TabIndex = 0;
            this.DGrid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGrid_CellEndEdit);
            this.DGrid.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewX1_CellMouseDown);
            this.DGrid.CellMouseUp += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewX1_CellMouseUp);
            // 
            // CMS
            // 
            this.CMS.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.CMS_DeleteAttendance,
            this.toolStripSeparator2,
            this.CMS_GharadadList,
            this.CMS_ShiftList,
            this.toolStripSeparator1,
            this.CMS_PersonInfo,
            this.toolStripSeparator3});
            this.CMS.Name = "CMS";
            this.CMS.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.CMS.Size = new System.Drawing.Size(159, 110);
            // 
            // CMS_DeleteAttendance
            // 
            this.CMS_DeleteAttendance.Name = "CMS_DeleteAttendance";
            this.CMS_DeleteAttendance.Size = new System.Drawing.Size(158, 22);
            this.CMS_DeleteAttendance.Text = "[حذف تردد]";
            this.CMS_DeleteAttendance.Click += new System.EventHandler(this.CMS_DeleteAttendance_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(155, 6);
            // 
            // CMS_GharadadList
            // 
            this.CMS_GharadadList.Name = "CMS_GharadadList";
            this.CMS_GharadadList.Size = new System.Drawing.Size(158, 22);
            this.CMS_GharadadList.Text = "[Gharardadha]";
            this.CMS_GharadadList.Click += new System.EventHandler(this.CMS_GharadadList_Click);
            // 
            // CMS_ShiftList
            // 
            this.CMS_ShiftList.Name = "CMS_ShiftList";
            this.CMS_ShiftList.Size = new System.Drawing.Size(158, 22);
            this.CMS_ShiftList.Text = "[پکیج ها]";
            this.CMS_ShiftList.Click += new System.EventHandler(this.CMS_ShiftList_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(155, 6);
            // 
            // CMS_PersonInfo
            // 
            this.CMS_PersonInfo.Name = "CMS_PersonInfo";
            this.CMS_PersonInfo.Size = new System.Drawing.Size(158, 22);
            this.CMS_PersonInfo.Text = "[PersonInfo]";
            this.CMS_PersonInfo.Click += new System.EventHandler(this.CMS_PersonInfo_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(155, 6);
            // 
            // LblName
            // 
            this.LblName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblName.ForeColor = System.Drawing.Color.DarkRed;
            this.LblName.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.LblName.LinkColor = System.Drawing.Color.DarkRed;
            this.LblName.Location = new System.Drawing.Point(585, 35);
            this.LblName.Name = "LblName";
            this.LblName.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.LblName.Size = new System.Drawing.Size(88, 13);
            this.LblName.TabIndex = 86;
            this.LblName.TabStop = true;
            this.LblName.Text = "-------";
            this.LblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LblName.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LblYear_LinkClicked);
            // 
            // labelX5
            // 
            this.labelX5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX5.Location = new System.Drawing.Point(697, 31);
            this.labelX5.Name = "labelX5";
            this.labelX5.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelX5.Size = new System.Drawing.Size(69, 21);
            this.labelX5.TabIndex = 85;
            this.labelX5.Text = "نام شخص: ";
            this.labelX5.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // LblTaTar
            // 
            this.LblTaTar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblTaTar.ForeColor = System.Drawing.Color.DarkRed;
            this.LblTaTar.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.LblTaTar.LinkColor = System.Drawing.Color.DarkRed;
            this.LblTaTar.Location = new System.Drawing.Point(585, 12);
            this.LblTaTar.Name = "LblTaTar";
            this.LblTaTar.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.LblTaTar.Size = new System.Drawing.Size(88, 13);
            this.LblTaTar.TabIndex = 84;
            this.LblTaTar.TabStop = true;
            this.LblTaTar.Text = "-------";
            this.LblTaTar.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LblTaTar.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LblYear_LinkClicked);
            // 
            // LblAzTar
            // 
            this.LblAzTar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblAzTar.ForeColor = System.Drawing.Color.DarkRed;
            this.LblAzTar.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.LblAzTar.LinkColor = System.Drawing.Color.DarkRed;
            this.LblAzTar.Location = new System.Drawing.Point(785, 12);
            this.LblAzTar.Name = "LblAzTar";
            this.LblAzTar.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.LblAzTar.Size = new System.Drawing.Size(69, 13);
            this.LblAzTar.TabIndex = 83;
            this.LblAzTar.TabStop = true;
            this.LblAzTar.Text = "-------";
            this.LblAzTar.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LblAzTar.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LblYear_LinkClicked);
            // 
            // LblCodeTafsil
            // 
            this.LblCodeTafsil.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.LblCodeTafsil.ForeColor = System.Drawing.Color.DarkRed;
            this.LblCodeTafsil.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.LblCodeTafsil.LinkColor = System.Drawing.Color.DarkRed;
            this.LblCodeTafsil.Location = new System.Drawing.Point(785, 35);
            this.LblCodeTafsil.Name = "LblCodeTafsil";
            this.LblCodeTafsil.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.LblCodeTafsil.Size = new System.Drawing.Size(69, 13);
            this.LblCodeTafsil.TabIndex = 82;
            this.LblCodeTafsil.TabStop = true;
            this.LblCodeTafsil.Text = "-------";
            this.LblCodeTafsil.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.LblCodeTafsil.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LblYear_LinkClicked);
            // 
            // labelX7
            // 
            this.labelX7.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX7.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX7.Location = new System.Drawing.Point(917, 713);
            this.labelX7.Name = "labelX7";
            this.labelX7.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelX7.Size = new System.Drawing.Size(81, 14);
            this.labelX7.TabIndex = 81;
            this.labelX7.Text = "عدم حضور: ";
            this.labelX7.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // LblGheybat
            // 
            this.LblGheybat.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblGheybat.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblGheybat.ForeColor = System.Drawing.Color.DarkRed;
            this.LblGheybat.Location = new System.Drawing.Point(847, 713);
            this.LblGheybat.Name = "LblGheybat";
            this.LblGheybat.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.LblGheybat.Size = new System.Drawing.Size(57, 14);
            this.LblGheybat.TabIndex = 80;
            this.LblGheybat.Text = "------";
            // 
            // labelX1
            // 
            this.labelX1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Location = new System.Drawing.Point(757, 713);
            this.labelX1.Name = "labelX1";
            this.labelX1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelX1.Size = new System.Drawing.Size(86, 14);
            this.labelX1.TabIndex = 81;
            this.labelX1.Text = "تاریخ پایان:";
            this.labelX1.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // LblEndGharardad
            // 
            this.LblEndGharardad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblEndGharardad.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblEndGharardad.ForeColor = System.Drawing.Color.DarkRed;
            this.LblEndGharardad.Location = new System.Drawing.Point(675, 713);
            this.LblEndGharardad.Name = "LblEndGharardad";
            this.LblEndGharardad.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.LblEndGharardad.Size = new System.Drawing.Size(69, 14);
            this.LblEndGharardad.TabIndex = 80;
            this.LblEndGharardad.Text = "------";
            // 
            // PicPerson
            // 
            this.PicPerson.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.PicPerson.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.PicPerson.Image = ((System.Drawing.Image)(resources.GetObject("PicPerson.Image")));
            this.PicPerson.Location = new System.Drawing.Point(949, 3);
            this.PicPerson.Name = "PicPerson";
            this.PicPerson.Size = new System.Drawing.Size(57, 53);
            this.PicPerson.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.PicPerson.TabIndex = 76;
            this.PicPerson.TabStop = false;
            // 
            // labelX4
            // 
            this.labelX4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX4.Location = new System.Drawing.Point(881, 31);
            this.labelX4.Name = "labelX4";
            this.labelX4.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelX4.Size = new System.Drawing.Size(51, 21);
            this.labelX4.TabIndex = 75;
            this.labelX4.Text = "کد شخص: ";
            this.labelX4.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // BtnPrint
            // 
            this.BtnPrint.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnPrint.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnPrint.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnPrint.Image = ((System.Drawing.Image)(resources.GetObject("BtnPrint.Image")));
            this.BtnPrint.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnPrint.Location = new System.Drawing.Point(3, 3);
            this.BtnPrint.Name = "BtnPrint";
            this.BtnPrint.Size = new System.Drawing.Size(565, 53);
            this.BtnPrint.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.BtnPrint.TabIndex = 74;
            this.BtnPrint.Text = "[چاپ] (Ctrl+P)";
            this.BtnPrint.Click += new System.EventHandler(this.BtnPrint_Click);
            // 
            // labelX8
            // 
            this.labelX8.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX8.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX8.Location = new System.Drawing.Point(550, 693);
            this.labelX8.Name = "labelX8";
            this.labelX8.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelX8.Size = new System.Drawing.Size(128, 14);
            this.labelX8.TabIndex = 48;
            this.labelX8.Text = "تعداد جلسات مجاز: ";
            this.labelX8.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // LblKasrsum
            // 
            this.LblKasrsum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblKasrsum.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblKasrsum.Location = new System.Drawing.Point(757, 693);
            this.LblKasrsum.Name = "LblKasrsum";
            this.LblKasrsum.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.LblKasrsum.Size = new System.Drawing.Size(93, 14);
            this.LblKasrsum.TabIndex = 48;
            this.LblKasrsum.Text = "تاریخ ثبت نام: ";
            this.LblKasrsum.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // LblhozorSum
            // 
            this.LblhozorSum.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblhozorSum.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblhozorSum.Location = new System.Drawing.Point(917, 693);
            this.LblhozorSum.Name = "LblhozorSum";
            this.LblhozorSum.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.LblhozorSum.Size = new System.Drawing.Size(81, 14);
            this.LblhozorSum.TabIndex = 47;
            this.LblhozorSum.Text = "حضور: ";
            this.LblhozorSum.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // LblPeriodic
            // 
            this.LblPeriodic.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblPeriodic.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblPeriodic.ForeColor = System.Drawing.Color.DarkRed;
            this.LblPeriodic.Location = new System.Drawing.Point(471, 693);
            this.LblPeriodic.Name = "LblPeriodic";
            this.LblPeriodic.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.LblPeriodic.Size = new System.Drawing.Size(69, 14);
            this.LblPeriodic.TabIndex = 45;
            this.LblPeriodic.Text = "------";
            // 
            // LblRow
            // 
            this.LblRow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.LblRow.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblRow.Location = new System.Drawing.Point(111, 693);
            this.LblRow.Name = "LblRow";
            this.LblRow.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.LblRow.Size = new System.Drawing.Size(61, 14);
            this.LblRow.TabIndex = 46;
            this.LblRow.Text = "تعداد روزها: ";
            this.LblRow.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // LblStartGharardad
            // 
            this.LblStartGharardad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblStartGharardad.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblStartGharardad.ForeColor = System.Drawing.Color.DarkRed;
            this.LblStartGharardad.Location = new System.Drawing.Point(675, 693);
            this.LblStartGharardad.Name = "LblStartGharardad";
            this.LblStartGharardad.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.LblStartGharardad.Size = new System.Drawing.Size(69, 14);
            this.LblStartGharardad.TabIndex = 45;
            this.LblStartGharardad.Text = "------";
            // 
            // LblHozor
            // 
            this.LblHozor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.LblHozor.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblHozor.ForeColor = System.Drawing.Color.DarkRed;
            this.LblHozor.Location = new System.Drawing.Point(847, 693);
            this.LblHozor.Name = "LblHozor";
            this.LblHozor.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.LblHozor.Size = new System.Drawing.Size(57, 14);
            this.LblHozor.TabIndex = 44;
            this.LblHozor.Text = "------";
            // 
            // LblRows
            // 
            this.LblRows.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.LblRows.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblRows.ForeColor = System.Drawing.Color.DarkRed;
            this.LblRows.Location = new System.Drawing.Point(22, 693);
            this.LblRows.Name = "LblRows";
            this.LblRows.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.LblRows.Size = new System.Drawing.Size(62, 14);
            this.LblRows.TabIndex = 43;
            this.LblRows.Text = "------";
            // 
            // labelX3
            // 
            this.labelX3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX3.ImagePosition = DevComponents.DotNetBar.eImagePosition.Top;
            this.labelX3.Location = new System.Drawing.Point(697, 8);
            this.labelX3.Name = "labelX3";
            this.labelX3.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelX3.Size = new System.Drawing.Size(69, 21);
            this.labelX3.TabIndex = 25;
            this.labelX3.Text = "تا تاریخ: ";
            this.labelX3.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // labelX2
            // 
            this.labelX2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX2.Location = new System.Drawing.Point(881, 8);
            this.labelX2.Name = "labelX2";
            this.labelX2.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.labelX2.Size = new System.Drawing.Size(51, 21);
            this.labelX2.TabIndex = 23;
            this.labelX2.Text = "از تاریخ: ";
            this.labelX2.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // DGDate
            // 
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.DGDate.DefaultCellStyle = dataGridViewCellStyle2;
            this.DGDate.HeaderText = "[تاریخ]";
            this.DGDate.MinimumWidth = 100;
            this.DGDate.Name = "DGDate";
            this.DGDate.ReadOnly = true;
            // 
            // DgDay
            // 
            this.DgDay.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DgDay.HeaderText = "[روز]";
            this.DgDay.MinimumWidth = 30;
            this.DgDay.Name = "DgDay";
            this.DgDay.ReadOnly = true;
            this.DgDay.Width = 57;
            // 
            // DGStatus
            // 
            this.DGStatus.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.DGStatus.HeaderText = "[Status]";
            this.DGStatus.MinimumWidth = 120;
            this.DGStatus.Name = "DGStatus";
            this.DGStatus.ReadOnly = true;
            // 
            // DGHozor
            // 
            this.DGHozor.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DGHozor.HeaderText = "[زمان حضور]";
            this.DGHozor.Name = "DGHozor";
            this.DGHozor.ReadOnly = true;
            this.DGHozor.Width = 89;
            // 
            // DGShift
            // 
            this.DGShift.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DGShift.HeaderText = "[پکیج]";
            this.DGShift.Name = "DGShift";
            this.DGShift.ReadOnly = true;
            this.DGShift.Width = 81;
            // 
            // DGV1
            // 
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            dataGridViewCellStyle3.NullValue = null;
            this.DGV1.DefaultCellStyle = dataGridViewCellStyle3;
            this.DGV1.HeaderText = "[Login]1";
            this.DGV1.Name = "DGV1";
            this.DGV1.ReadOnly = true;
            this.DGV1.Width = 50;
            // 
            // DGKH1
            // 
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.DGKH1.DefaultCellStyle = dataGridViewCellStyle4;
            this.DGKH1.HeaderText = "[خروج]1";
            this.DGKH1.Name = "DGKH1";
            this.DGKH1.ReadOnly = true;
            this.DGKH1.Width = 50;
            // 
            // DGV2
            // 
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.DGV2.DefaultCellStyle = dataGridViewCellStyle5;
            this.DGV2.HeaderText = "[Login]2";
            this.DGV2.Name = "DGV2";
            this.DGV2.ReadOnly = true;
            this.DGV2.Width = 50;
            // 
            // DGKH2
            // 
            dataGridViewCellStyle6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.DGKH2.DefaultCellStyle = dataGridViewCellStyle6;
            this.DGKH2.HeaderText = "[خروج]2";
            this.DGKH2.Name = "DGKH2";
            this.DGKH2.ReadOnly = true;
            this.DGKH2.Width = 50;
            // 
            // DGV3
            // 
            dataGridViewCellStyle7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.DGV3.DefaultCellStyle = dataGridViewCellStyle7;
            this.DGV3.HeaderText = "[Login]3";
            this.DGV3.Name = "DGV3";
            this.DGV3.ReadOnly = true;
            this.DGV3.Width = 50;
            // 
            // DGKH3
            // 
            dataGridViewCellStyle8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.DGKH3.DefaultCellStyle = dataGridViewCellStyle8;
            this.DGKH3.HeaderText = "[خروج]3";
            this.DGKH3.Name = "DGKH3";
            this.DGKH3.ReadOnly = true;
            this.DGKH3.Width = 50;
            // 
            // DGV4
            // 
            this.DGV4.HeaderText = "[Login]4";
            this.DGV4.Name = "DGV4";
            this.DGV4.ReadOnly = true;
            this.DGV4.Width = 50;
            // 
            // DGKH4
            // 
            this.DGKH4.HeaderText = "[خروج]4";
            this.DGKH4.Name = "DGKH4";
            this.DGKH4.ReadOnly = true;
            this.DGKH4.Width = 50;
            // 
            // DGV5
            // 
            dataGridViewCellStyle9.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.DGV5.DefaultCellStyle = dataGridViewCellStyle9;
            this.DGV5.HeaderText = "[Login]5";
            this.DGV5.Name = "DGV5";
            this.DGV5.ReadOnly = true;
            this.DGV5.Width = 50;
            // 
            // DGKH5
            // 
            dataGridViewCellStyle10.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.DGKH5.DefaultCellStyle = dataGridViewCellStyle10;
            this.DGKH5.HeaderText = "[خروج]5";
            this.DGKH5.Name = "DGKH5";
            this.DGKH5.ReadOnly = true;
            this.DGKH5.Width = 50;
            // 
            // DGV6
            // 
            dataGridViewCellStyle11.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.DGV6.DefaultCellStyle = dataGridViewCellStyle11;
            this.DGV6.HeaderText = "[Login]6";
            this.DGV6.Name = "DGV6";
            this.DGV6.ReadOnly = true;
            this.DGV6.Width = 50;
            // 
            // DGKH6
            // 
            dataGridViewCellStyle12.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.DGKH6.DefaultCellStyle = dataGridViewCellStyle12;
            this.DGKH6.HeaderText = "[خروج]6";
            this.DGKH6.Name = "DGKH6";
            this.DGKH6.ReadOnly = true;
            this.DGKH6.Width = 50;
            // 
            // DGV7
            // 
            dataGridViewCellStyle13.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.DGV7.DefaultCellStyle = dataGridViewCellStyle13;
            this.DGV7.HeaderText = "[Login]7";
            this.DGV7.Name = "DGV7";
            this.DGV7.ReadOnly = true;
            this.DGV7.Width = 50;
            // 
            // DGKH7
            // 
            dataGridViewCellStyle14.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.DGKH7.DefaultCellStyle = dataGridViewCellStyle14;
            this.DGKH7.HeaderText = "[خروج]7";
            this.DGKH7.Name = "DGKH7";
            this.DGKH7.ReadOnly = true;
            this.DGKH7.Width = 50;
            // 
            // DGV8
            // 
            dataGridViewCellStyle15.BackColor = System.Drawing.Color.WhiteSmoke;
            this.DGV8.DefaultCellStyle = dataGridViewCellStyle15;
            this.DGV8.HeaderText = "[Login]8";
            this.DGV8.Name = "DGV8";
            this.DGV8.ReadOnly = true;
            this.DGV8.Width = 50;
            // 
            // DGKH8
            // 
            dataGridViewCellStyle16.BackColor = System.Drawing.Color.WhiteSmoke;
            this.DGKH8.DefaultCellStyle = dataGridViewCellStyle16;
            this.DGKH8.HeaderText = "[خروج]8";
            this.DGKH8.Name = "DGKH8";
            this.DGKH8.ReadOnly = true;
            this.DGKH8.Width = 50;
            // 
            // DGDateM
            // 
            this.DGDateM.HeaderText = "[تاریخ میلادی]";
            this.DGDateM.Name = "DGDateM";
            this.DGDateM.ReadOnly = true;
            this.DGDateM.Visible = false;
            // 
            // RptTaradodSportClub
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1008, 730);
            this.Controls.Add(this.panelEx1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "RptTaradodSportClub";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "[ReportFullTaradod]";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.RPTTaradod_Full_KeyDown);
            this.panelEx1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            this.CMS.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.PicPerson)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.personBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        private DevComponents.DotNetBar.PanelEx panelEx1;
        private DevComponents.DotNetBar.Controls.DataGridViewX DGrid;
        private DevComponents.DotNetBar.LabelX labelX3;
        private DevComponents.DotNetBar.LabelX labelX2;
        private DevComponents.DotNetBar.LabelX LblStartGharardad;
        private DevComponents.DotNetBar.LabelX LblHozor;
        private DevComponents.DotNetBar.LabelX LblRows;
        private DevComponents.DotNetBar.LabelX LblRow;
        private DevComponents.DotNetBar.LabelX LblKasrsum;
        private DevComponents.DotNetBar.LabelX LblhozorSum;
        private System.Windows.Forms.BindingSource personBindingSource;
        private DevComponents.DotNetBar.ButtonX BtnPrint;
        private DevComponents.DotNetBar.LabelX labelX4;
        private System.Windows.Forms.PictureBox PicPerson;
        private DevComponents.DotNetBar.LabelX labelX1;
        private DevComponents.DotNetBar.LabelX LblEndGharardad;
        private System.Windows.Forms.LinkLabel LblName;
        private DevComponents.DotNetBar.LabelX labelX5;
        private System.Windows.Forms.LinkLabel LblTaTar;
        private System.Windows.Forms.LinkLabel LblAzTar;
        private System.Windows.Forms.LinkLabel LblCodeTafsil;
        private System.Windows.Forms.ContextMenuStrip CMS;
        private System.Windows.Forms.ToolStripMenuItem CMS_GharadadList;
        private System.Windows.Forms.ToolStripMenuItem CMS_ShiftList;
        private System.Windows.Forms.ToolStripMenuItem CMS_PersonInfo;
        private System.Windows.Forms.ToolStripMenuItem CMS_DeleteAttendance;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private DevComponents.DotNetBar.LabelX labelX7;
        private DevComponents.DotNetBar.LabelX LblGheybat;
        private DevComponents.DotNetBar.LabelX labelX8;
        private DevComponents.DotNetBar.LabelX LblPeriodic;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn DgDay;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGStatus;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGHozor;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGShift;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGV1;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGKH1;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGV2;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGKH2;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGV3;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGKH3;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGV4;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGKH4;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGV5;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGKH5;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGV6;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGKH6;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGV7;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGKH7;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGV8;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGKH8;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGDateM;
    }
}
