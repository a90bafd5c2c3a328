using DevComponents.DotNetBar.Controls;

namespace TimeAttendanceUI.Forms.Gharardads
{
    partial class FrmBaseYearsSalaryList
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            DGrid = new DataGridViewX();
            nYearDG = new System.Windows.Forms.DataGridViewTextBoxColumn();
            groupIdDGrid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            NameDG = new System.Windows.Forms.DataGridViewTextBoxColumn();
            PriceDG = new System.Windows.Forms.DataGridViewTextBoxColumn();
            baseYearsSalaryBindingSource = new System.Windows.Forms.BindingSource(components);
            LblRowCount = new DevComponents.DotNetBar.LabelX();
            ((System.Windows.Forms.Control)PanelEx1).SuspendLayout();
            ((System.Windows.Forms.Control)GroupPanel1).SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)DGrid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)baseYearsSalaryBindingSource).BeginInit();
            base.SuspendLayout();

            ((System.Windows.Forms.Control)PanelEx1).Controls.Add((System.Windows.Forms.Control)LblRowCount);
            ((System.Windows.Forms.Control)PanelEx1).Controls.Add((System.Windows.Forms.Control)DGrid);

            ((System.Windows.Forms.Control)PanelEx1).Size = new System.Drawing.Size(800, 450);
            PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            PanelEx1.Style.GradientAngle = 90;
            ((System.Windows.Forms.Control)PanelEx1).Controls.SetChildIndex((System.Windows.Forms.Control)BtnSelect, 0);
            ((System.Windows.Forms.Control)PanelEx1).Controls.SetChildIndex((System.Windows.Forms.Control)GroupPanel1, 0);
            ((System.Windows.Forms.Control)PanelEx1).Controls.SetChildIndex((System.Windows.Forms.Control)BtnEdit, 0);
            ((System.Windows.Forms.Control)PanelEx1).Controls.SetChildIndex((System.Windows.Forms.Control)BtnAdd, 0);
            ((System.Windows.Forms.Control)PanelEx1).Controls.SetChildIndex((System.Windows.Forms.Control)BtnDelete, 0);
            ((System.Windows.Forms.Control)PanelEx1).Controls.SetChildIndex((System.Windows.Forms.Control)BtnOther, 0);
            ((System.Windows.Forms.Control)PanelEx1).Controls.SetChildIndex((System.Windows.Forms.Control)DGrid, 0);
            ((System.Windows.Forms.Control)PanelEx1).Controls.SetChildIndex((System.Windows.Forms.Control)LblRowCount, 0);

            ((System.Windows.Forms.Control)GroupPanel1).Size = new System.Drawing.Size(790, 60);
            ((DevComponents.DotNetBar.PanelControl)GroupPanel1).Style.BackColor2SchemePart =
                DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            ((DevComponents.DotNetBar.PanelControl)GroupPanel1).Style.BackColorGradientAngle = 90;
            ((DevComponents.DotNetBar.PanelControl)GroupPanel1).Style.BackColorSchemePart =
                DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            ((DevComponents.DotNetBar.PanelControl)GroupPanel1).Style.BorderBottom =
                DevComponents.DotNetBar.eStyleBorderType.Solid;
            ((DevComponents.DotNetBar.PanelControl)GroupPanel1).Style.BorderBottomWidth = 1;
            ((DevComponents.DotNetBar.PanelControl)GroupPanel1).Style.BorderColorSchemePart =
                DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            ((DevComponents.DotNetBar.PanelControl)GroupPanel1).Style.BorderLeft =
                DevComponents.DotNetBar.eStyleBorderType.Solid;
            ((DevComponents.DotNetBar.PanelControl)GroupPanel1).Style.BorderLeftWidth = 1;
            ((DevComponents.DotNetBar.PanelControl)GroupPanel1).Style.BorderRight =
                DevComponents.DotNetBar.eStyleBorderType.Solid;
            ((DevComponents.DotNetBar.PanelControl)GroupPanel1).Style.BorderRightWidth = 1;
            ((DevComponents.DotNetBar.PanelControl)GroupPanel1).Style.BorderTop =
                DevComponents.DotNetBar.eStyleBorderType.Solid;
            ((DevComponents.DotNetBar.PanelControl)GroupPanel1).Style.BorderTopWidth = 1;
            ((DevComponents.DotNetBar.PanelControl)GroupPanel1).Style.CornerDiameter = 4;
            ((DevComponents.DotNetBar.PanelControl)GroupPanel1).Style.CornerType =
                DevComponents.DotNetBar.eCornerType.Rounded;
            ((DevComponents.DotNetBar.PanelControl)GroupPanel1).Style.TextAlignment =
                DevComponents.DotNetBar.eStyleTextAlignment.Far;
            ((DevComponents.DotNetBar.PanelControl)GroupPanel1).Style.TextColorSchemePart =
                DevComponents.DotNetBar.eColorSchemePart.PanelText;
            ((DevComponents.DotNetBar.PanelControl)GroupPanel1).Style.TextLineAlignment =
                DevComponents.DotNetBar.eStyleTextAlignment.Near;
            ((DevComponents.DotNetBar.PanelControl)GroupPanel1).StyleMouseDown.CornerType =
                DevComponents.DotNetBar.eCornerType.Square;
            ((DevComponents.DotNetBar.PanelControl)GroupPanel1).StyleMouseOver.CornerType =
                DevComponents.DotNetBar.eCornerType.Square;

            LabelX1.Location = new System.Drawing.Point(708, 3);

            TxtSearch.Border.Class = "TextBoxBorder";
            TxtSearch.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;

            ((System.Windows.Forms.Control)TxtSearch).Size = new System.Drawing.Size(679, 21);

            ((System.Windows.Forms.Control)BtnSelect).Text = "[انتخاب]\r\n    \r\n    (Enter)";

            ((System.Windows.Forms.Control)BtnOther).Text = "بروزرسانی داده ها";
            ((System.Windows.Forms.Control)BtnOther).Visible = true;

            ((System.Windows.Forms.DataGridView)DGrid).AllowUserToAddRows = false;
            ((System.Windows.Forms.DataGridView)DGrid).AllowUserToDeleteRows = false;
            DGrid.AllowUserToResizeRows = false;
            ((System.Windows.Forms.Control)DGrid).Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            ((System.Windows.Forms.DataGridView)DGrid).AutoGenerateColumns = false;
            DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { nYearDG, groupIdDGrid, NameDG, PriceDG });

            ((System.Windows.Forms.DataGridView)DGrid).DataSource = baseYearsSalaryBindingSource;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            ((System.Windows.Forms.DataGridView)DGrid).DefaultCellStyle = dataGridViewCellStyle1;
            ((System.Windows.Forms.DataGridView)DGrid).GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
            ((System.Windows.Forms.Control)DGrid).Location = new System.Drawing.Point(147, 77);
            ((System.Windows.Forms.DataGridView)DGrid).MultiSelect = false;
            ((System.Windows.Forms.Control)DGrid).Name = "DGrid";
            ((System.Windows.Forms.DataGridView)DGrid).ReadOnly = true;
            ((System.Windows.Forms.DataGridView)DGrid).RowHeadersVisible = false;
            ((System.Windows.Forms.DataGridView)DGrid).SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            ((System.Windows.Forms.Control)DGrid).Size = new System.Drawing.Size(640, 345);
            ((System.Windows.Forms.Control)DGrid).TabIndex = 27;
            // 
            // nYearDG
            // 
            nYearDG.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            nYearDG.DataPropertyName = "nYear";
            nYearDG.HeaderText = "مدت سنوات (سال)";
            nYearDG.MinimumWidth = 70;
            nYearDG.Name = "nYearDG";
            nYearDG.ReadOnly = true;
            nYearDG.Width = 120;
            // 
            // groupIdDGrid
            // 
            groupIdDGrid.DataPropertyName = "GroupId";
            groupIdDGrid.HeaderText = "[شناسه گروه]";
            groupIdDGrid.Name = "groupIdDGrid";
            groupIdDGrid.ReadOnly = true;
            groupIdDGrid.Visible = false;
            // 
            // NameDG
            // 
            NameDG.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            NameDG.DataPropertyName = "Name";
            NameDG.HeaderText = "[نام گروه]";
            NameDG.MinimumWidth = 100;
            NameDG.Name = "NameDG";
            NameDG.ReadOnly = true;
            // 
            // PriceDG
            // 
            PriceDG.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            PriceDG.DataPropertyName = "Price";
            dataGridViewCellStyle2.Format = "N0";
            dataGridViewCellStyle2.NullValue = null;
            PriceDG.DefaultCellStyle = dataGridViewCellStyle2;
            PriceDG.HeaderText = "[مبلغ]";
            PriceDG.MinimumWidth = 150;
            PriceDG.Name = "PriceDG";
            PriceDG.ReadOnly = true;
            PriceDG.Width = 150;
            // 
            // baseYearsSalaryBindingSource
            // 
            baseYearsSalaryBindingSource.DataSource = typeof(TimeAttendanceDAL.Dal.DALNENORGharardad.BaseYearsSalary);
            // 
            // LblRowCount
            // 
            ((DevComponents.DotNetBar.BaseItemControl)LblRowCount).BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            ((System.Windows.Forms.Control)LblRowCount).Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            ((System.Windows.Forms.Control)LblRowCount).Location = new System.Drawing.Point(13, 399);
            ((System.Windows.Forms.Control)LblRowCount).Name = "LblRowCount";
            ((System.Windows.Forms.Control)LblRowCount).Size = new System.Drawing.Size(127, 23);
            ((System.Windows.Forms.Control)LblRowCount).TabIndex = 28;
            ((System.Windows.Forms.Control)LblRowCount).Text = "labelX2";
            // 
            // FrmBaseYearsSalaryList
            // 
            base.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            base.ClientSize = new System.Drawing.Size(800, 450);
            base.Name = "FrmBaseYearsSalaryList";
            this.Text = "[پایه سنواتی]*";

            base.Controls.SetChildIndex((System.Windows.Forms.Control)PanelEx1, 0);
            ((System.Windows.Forms.Control)PanelEx1).ResumeLayout(false);
            ((System.Windows.Forms.Control)PanelEx1).PerformLayout();
            ((System.Windows.Forms.Control)GroupPanel1).ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)DGrid).EndInit();
            ((System.ComponentModel.ISupportInitialize)baseYearsSalaryBindingSource).EndInit();
            base.ResumeLayout(false);
        }
        #endregion
        internal DataGridViewX DGrid;
        private DevComponents.DotNetBar.LabelX LblRowCount;
        private System.Windows.Forms.BindingSource baseYearsSalaryBindingSource;
        private System.Windows.Forms.DataGridViewTextBoxColumn nYearDG;
        private System.Windows.Forms.DataGridViewTextBoxColumn groupIdDGrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn NameDG;
        private System.Windows.Forms.DataGridViewTextBoxColumn PriceDG;
    }
}
