namespace TimeAttendanceUI.Salary.Shift
{
    partial class FrmShiftCodeingList
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.DGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.DGID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGCheck = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.descriptionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.h1DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m1DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.h2DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.m2DataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGShiftColor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nextDayDataGridViewCheckBoxColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.shiftCodeingBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.LblRowCount = new DevComponents.DotNetBar.LabelX();
            this.lblDescForShiftProg = new DevComponents.DotNetBar.LabelX();
            this.PanelEx1.SuspendLayout();
            this.GroupPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.shiftCodeingBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // PanelEx1
            // 
            this.PanelEx1.Controls.Add(this.lblDescForShiftProg);
            this.PanelEx1.Controls.Add(this.LblRowCount);
            this.PanelEx1.Controls.Add(this.DGrid);
            this.PanelEx1.Size = new System.Drawing.Size(784, 562);
            this.PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelEx1.Style.BackColor1.Color = System.Drawing.Color.LightSteelBlue;
            this.PanelEx1.Style.BackColor2.Color = System.Drawing.Color.LightSteelBlue;
            this.PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelEx1.Style.GradientAngle = 90;
            this.PanelEx1.Controls.SetChildIndex(this.BtnOther, 0);
            this.PanelEx1.Controls.SetChildIndex(this.DGrid, 0);
            this.PanelEx1.Controls.SetChildIndex(this.GroupPanel1, 0);
            this.PanelEx1.Controls.SetChildIndex(this.BtnEdit, 0);
            this.PanelEx1.Controls.SetChildIndex(this.BtnAdd, 0);
            this.PanelEx1.Controls.SetChildIndex(this.BtnDelete, 0);
            this.PanelEx1.Controls.SetChildIndex(this.BtnSelect, 0);
            this.PanelEx1.Controls.SetChildIndex(this.LblRowCount, 0);
            this.PanelEx1.Controls.SetChildIndex(this.lblDescForShiftProg, 0);
            // 
            // GroupPanel1
            // 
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
            this.GroupPanel1.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Far;
            this.GroupPanel1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.GroupPanel1.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            this.GroupPanel1.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.GroupPanel1.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // LabelX1
            // 
            this.LabelX1.Location = new System.Drawing.Point(676, 3);
            // 
            // TxtSearch
            // 
            this.TxtSearch.Border.Class = "TextBoxBorder";
            this.TxtSearch.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtSearch.Size = new System.Drawing.Size(664, 21);
            // 
            // BtnDelete
            // 
            this.BtnDelete.Location = new System.Drawing.Point(13, 192);
            // 
            // BtnAdd
            // 
            this.BtnAdd.Location = new System.Drawing.Point(13, 116);
            // 
            // BtnEdit
            // 
            this.BtnEdit.Location = new System.Drawing.Point(13, 154);
            // 
            // BtnSelect
            // 
            this.BtnSelect.ImagePosition = DevComponents.DotNetBar.eImagePosition.Right;
            this.BtnSelect.Location = new System.Drawing.Point(13, 78);
            this.BtnSelect.Size = new System.Drawing.Size(126, 32);
            this.BtnSelect.Text = "[انتخاب] (Enter)";
            // 
            // BtnOther
            // 
            this.BtnOther.Location = new System.Drawing.Point(13, 230);
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.DGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.DGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DGrid.AutoGenerateColumns = false;
            this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DGID,
            this.DGCheck,
            this.descriptionDataGridViewTextBoxColumn,
            this.h1DataGridViewTextBoxColumn,
            this.m1DataGridViewTextBoxColumn,
            this.h2DataGridViewTextBoxColumn,
            this.m2DataGridViewTextBoxColumn,
            this.DGShiftColor,
            this.nextDayDataGridViewCheckBoxColumn});
            this.DGrid.DataSource = this.shiftCodeingBindingSource;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGrid.DefaultCellStyle = dataGridViewCellStyle2;
            this.DGrid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.DGrid.Location = new System.Drawing.Point(147, 78);
            this.DGrid.MultiSelect = false;
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new System.Drawing.Size(622, 459);
            this.DGrid.TabIndex = 0;
            this.DGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DGrid_CellClick);
            this.DGrid.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.DGrid_CellPainting);
            // 
            // DGID
            // 
            this.DGID.DataPropertyName = "Id";
            this.DGID.HeaderText = "[شناسه]";
            this.DGID.Name = "DGID";
            this.DGID.ReadOnly = true;
            this.DGID.Visible = false;
            // 
            // DGCheck
            // 
            this.DGCheck.HeaderText = "  ";
            this.DGCheck.Name = "DGCheck";
            this.DGCheck.ReadOnly = true;
            this.DGCheck.Visible = false;
            this.DGCheck.Width = 20;
            // 
            // descriptionDataGridViewTextBoxColumn
            // 
            this.descriptionDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.descriptionDataGridViewTextBoxColumn.DataPropertyName = "Description";
            this.descriptionDataGridViewTextBoxColumn.HeaderText = "[شرح]";
            this.descriptionDataGridViewTextBoxColumn.MinimumWidth = 100;
            this.descriptionDataGridViewTextBoxColumn.Name = "descriptionDataGridViewTextBoxColumn";
            this.descriptionDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // h1DataGridViewTextBoxColumn
            // 
            this.h1DataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.h1DataGridViewTextBoxColumn.DataPropertyName = "StartShiftTime";
            dataGridViewCellStyle3.NullValue = null;
            this.h1DataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle3;
            this.h1DataGridViewTextBoxColumn.HeaderText = "[ساعت ورود]";
            this.h1DataGridViewTextBoxColumn.Name = "h1DataGridViewTextBoxColumn";
            this.h1DataGridViewTextBoxColumn.ReadOnly = true;
            this.h1DataGridViewTextBoxColumn.Width = 105;
            // 
            // m1DataGridViewTextBoxColumn
            // 
            this.m1DataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.m1DataGridViewTextBoxColumn.DataPropertyName = "M1";
            this.m1DataGridViewTextBoxColumn.HeaderText = "[دقیقه]";
            this.m1DataGridViewTextBoxColumn.MinimumWidth = 30;
            this.m1DataGridViewTextBoxColumn.Name = "m1DataGridViewTextBoxColumn";
            this.m1DataGridViewTextBoxColumn.ReadOnly = true;
            this.m1DataGridViewTextBoxColumn.Visible = false;
            // 
            // h2DataGridViewTextBoxColumn
            // 
            this.h2DataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.h2DataGridViewTextBoxColumn.DataPropertyName = "EndShiftTime";
            this.h2DataGridViewTextBoxColumn.HeaderText = "[ساعت خروج]";
            this.h2DataGridViewTextBoxColumn.Name = "h2DataGridViewTextBoxColumn";
            this.h2DataGridViewTextBoxColumn.ReadOnly = true;
            this.h2DataGridViewTextBoxColumn.Width = 116;
            // 
            // m2DataGridViewTextBoxColumn
            // 
            this.m2DataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.m2DataGridViewTextBoxColumn.DataPropertyName = "M2";
            this.m2DataGridViewTextBoxColumn.HeaderText = "[دقیقه]";
            this.m2DataGridViewTextBoxColumn.MinimumWidth = 30;
            this.m2DataGridViewTextBoxColumn.Name = "m2DataGridViewTextBoxColumn";
            this.m2DataGridViewTextBoxColumn.ReadOnly = true;
            this.m2DataGridViewTextBoxColumn.Visible = false;
            // 
            // DGShiftColor
            // 
            this.DGShiftColor.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DGShiftColor.DataPropertyName = "ShiftColor";
            this.DGShiftColor.HeaderText = "[رنگ شیفت]";
            this.DGShiftColor.MinimumWidth = 50;
            this.DGShiftColor.Name = "DGShiftColor";
            this.DGShiftColor.ReadOnly = true;
            this.DGShiftColor.Width = 97;
            // 
            // nextDayDataGridViewCheckBoxColumn
            // 
            this.nextDayDataGridViewCheckBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.nextDayDataGridViewCheckBoxColumn.DataPropertyName = "NextDay";
            this.nextDayDataGridViewCheckBoxColumn.HeaderText = "[انتقال از روز قبل]";
            this.nextDayDataGridViewCheckBoxColumn.Name = "nextDayDataGridViewCheckBoxColumn";
            this.nextDayDataGridViewCheckBoxColumn.ReadOnly = true;
            this.nextDayDataGridViewCheckBoxColumn.Width = 146;
            // 
            // shiftCodeingBindingSource
            // 
            this.shiftCodeingBindingSource.DataSource = typeof(TimeAttendanceDAL.Dal.DALNENORShift.ShiftCodeing);
            this.shiftCodeingBindingSource.CurrentChanged += new System.EventHandler(this.shiftCodeingBindingSource_CurrentChanged);
            // 
            // LblRowCount
            // 
            this.LblRowCount.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblRowCount.Location = new System.Drawing.Point(13, 513);
            this.LblRowCount.Name = "LblRowCount";
            this.LblRowCount.Size = new System.Drawing.Size(127, 24);
            this.LblRowCount.TabIndex = 21;
            this.LblRowCount.Text = "labelX3";
            // 
            // lblDescForShiftProg
            // 
            this.lblDescForShiftProg.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lblDescForShiftProg.ForeColor = System.Drawing.Color.DarkRed;
            this.lblDescForShiftProg.Location = new System.Drawing.Point(13, 268);
            this.lblDescForShiftProg.Name = "lblDescForShiftProg";
            this.lblDescForShiftProg.Size = new System.Drawing.Size(126, 103);
            this.lblDescForShiftProg.TabIndex = 21;
            this.lblDescForShiftProg.Text = "[در حـالت انتـخاب شیـفت های بـرنـامـه ریـزی شما میتـوانید چندین شیفت را انتـخـاب نمــائید برای این کار حتماً باید شیفت های مورد نظر را تیک بزنید ]";
            this.lblDescForShiftProg.TextLineAlignment = System.Drawing.StringAlignment.Near;
            this.lblDescForShiftProg.Visible = false;
            this.lblDescForShiftProg.WordWrap = true;
            // 
            // FrmShiftCodeingList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Name = "FrmShiftCodeingList";
            this.Text = "[فرم لیست شیفتها]";
            this.Controls.SetChildIndex(this.PanelEx1, 0);
            this.PanelEx1.ResumeLayout(false);
            this.PanelEx1.PerformLayout();
            this.GroupPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.shiftCodeingBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        internal DevComponents.DotNetBar.Controls.DataGridViewX DGrid;
        private System.Windows.Forms.BindingSource shiftCodeingBindingSource;
        private DevComponents.DotNetBar.LabelX LblRowCount;
        private DevComponents.DotNetBar.LabelX lblDescForShiftProg;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGID;
        private System.Windows.Forms.DataGridViewCheckBoxColumn DGCheck;
        private System.Windows.Forms.DataGridViewTextBoxColumn descriptionDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn h1DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn m1DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn h2DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn m2DataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGShiftColor;
        private System.Windows.Forms.DataGridViewCheckBoxColumn nextDayDataGridViewCheckBoxColumn;
    }
}
