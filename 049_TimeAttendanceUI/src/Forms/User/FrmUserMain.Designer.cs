namespace TimeAttendanceUI.Forms.User
{
    partial class FrmUserMain
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.DGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.DgCheck = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.UserGUID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DgCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGUserId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.userAttendanceBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.LblRowCount = new DevComponents.DotNetBar.LabelX();
            this.PanelEx1.SuspendLayout();
            this.GroupPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.userAttendanceBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // PanelEx1
            // 
            this.PanelEx1.Controls.Add(this.LblRowCount);
            this.PanelEx1.Controls.Add(this.DGrid);
            this.PanelEx1.Size = new System.Drawing.Size(775, 567);
            this.PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelEx1.Style.GradientAngle = 90;
            this.PanelEx1.Controls.SetChildIndex(this.BtnSelect, 0);
            this.PanelEx1.Controls.SetChildIndex(this.GroupPanel1, 0);
            this.PanelEx1.Controls.SetChildIndex(this.BtnEdit, 0);
            this.PanelEx1.Controls.SetChildIndex(this.BtnAdd, 0);
            this.PanelEx1.Controls.SetChildIndex(this.BtnDelete, 0);
            this.PanelEx1.Controls.SetChildIndex(this.BtnOther, 0);
            this.PanelEx1.Controls.SetChildIndex(this.DGrid, 0);
            this.PanelEx1.Controls.SetChildIndex(this.LblRowCount, 0);
            // 
            // GroupPanel1
            // 
            this.GroupPanel1.Size = new System.Drawing.Size(713, 60);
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
            this.GroupPanel1.Style.CornerDiameter = 4;
            this.GroupPanel1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.GroupPanel1.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.GroupPanel1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.GroupPanel1.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.GroupPanel1.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.GroupPanel1.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // LabelX1
            // 
            this.LabelX1.Location = new System.Drawing.Point(631, 3);
            // 
            // TxtSearch
            // 
            this.TxtSearch.Border.Class = "TextBoxBorder";
            this.TxtSearch.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtSearch.Size = new System.Drawing.Size(619, 21);
            // 
            // BtnAdd
            // 
            this.BtnAdd.Text = "[اضافه](Insert)";
            // 
            // BtnSelect
            // 
            this.BtnSelect.Size = new System.Drawing.Size(127, 146);
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.DGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.DGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DGrid.AutoGenerateColumns = false;
            this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DgCheck,
            this.UserGUID,
            this.DgCode,
            this.dataGridViewTextBoxColumn2,
            this.dataGridViewTextBoxColumn4,
            this.DGUserId});
            this.DGrid.DataSource = this.userAttendanceBindingSource;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGrid.DefaultCellStyle = dataGridViewCellStyle2;
            this.DGrid.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
            this.DGrid.Location = new System.Drawing.Point(147, 77);
            this.DGrid.MultiSelect = false;
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new System.Drawing.Size(616, 465);
            this.DGrid.TabIndex = 19;
            this.DGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGrid_CellClick);
            // 
            // DgCheck
            // 
            this.DgCheck.HeaderText = "";
            this.DgCheck.MinimumWidth = 20;
            this.DgCheck.Name = "DgCheck";
            this.DgCheck.ReadOnly = true;
            this.DgCheck.Visible = false;
            this.DgCheck.Width = 20;
            // 
            // UserGUID
            // 
            this.UserGUID.DataPropertyName = "UserGUID";
            this.UserGUID.HeaderText = "[UserGUID]";
            this.UserGUID.Name = "UserGUID";
            this.UserGUID.ReadOnly = true;
            this.UserGUID.Visible = false;
            // 
            // DgCode
            // 
            this.DgCode.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DgCode.DataPropertyName = "Code";
            this.DgCode.HeaderText = "[کد]";
            this.DgCode.Name = "DgCode";
            this.DgCode.ReadOnly = true;
            this.DgCode.Width = 54;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn2.DataPropertyName = "Name";
            this.dataGridViewTextBoxColumn2.HeaderText = "[نام کاربری]";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.ReadOnly = true;
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn4.DataPropertyName = "Description";
            this.dataGridViewTextBoxColumn4.HeaderText = "[شرح]";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            this.dataGridViewTextBoxColumn4.ReadOnly = true;
            // 
            // DGUserId
            // 
            this.DGUserId.DataPropertyName = "ID";
            this.DGUserId.HeaderText = "[شناسه کاربر]";
            this.DGUserId.Name = "DGUserId";
            this.DGUserId.ReadOnly = true;
            this.DGUserId.Visible = false;
            // 
            // userAttendanceBindingSource
            // 
            this.userAttendanceBindingSource.DataSource = typeof(TimeAttendanceDAL.Dal.User.UserAttendance);
            this.userAttendanceBindingSource.CurrentChanged += new System.EventHandler(this.userAttendanceBindingSource_CurrentChanged);
            // 
            // LblRowCount
            // 
            this.LblRowCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.LblRowCount.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblRowCount.Location = new System.Drawing.Point(13, 518);
            this.LblRowCount.Name = "LblRowCount";
            this.LblRowCount.Size = new System.Drawing.Size(127, 24);
            this.LblRowCount.TabIndex = 22;
            this.LblRowCount.Text = "labelX3";
            // 
            // FrmUserMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(775, 567);
            this.Name = "FrmUserMain";
            this.Text = "[کاربر]*";
            this.Load += new System.EventHandler(this.FrmUserMain_Load);
            this.Controls.SetChildIndex(this.PanelEx1, 0);
            this.PanelEx1.ResumeLayout(false);
            this.PanelEx1.PerformLayout();
            this.GroupPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.userAttendanceBindingSource)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.BindingSource userAttendanceBindingSource;
        internal DevComponents.DotNetBar.Controls.DataGridViewX DGrid;
        private DevComponents.DotNetBar.LabelX LblRowCount;
        private System.Windows.Forms.DataGridViewCheckBoxColumn DgCheck;
        private System.Windows.Forms.DataGridViewTextBoxColumn UserGUID;
        private System.Windows.Forms.DataGridViewTextBoxColumn DgCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGUserId;
    }
}
