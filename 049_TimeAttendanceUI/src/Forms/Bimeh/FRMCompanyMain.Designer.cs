using System.ComponentModel;
using System.Windows.Forms;
using Component = System.ComponentModel.Component;

namespace TimeAttendanceUI.Forms.Bimeh
{
    partial class FrmCompanyMain
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.DGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.DGID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nameKarfarmaDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.addressDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.nerkhBimehDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.companyBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.LblRowCount = new DevComponents.DotNetBar.LabelX();
            this.PanelEx1.SuspendLayout();
            this.GroupPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.companyBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // PanelEx1
            // 
            this.PanelEx1.Controls.Add(this.LblRowCount);
            this.PanelEx1.Controls.Add(this.DGrid);
            this.PanelEx1.Size = new System.Drawing.Size(784, 562);
            this.PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelEx1.Style.BackColor1.Color = System.Drawing.Color.SteelBlue;
            this.PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.PanelEx1.Style.GradientAngle = 90;
            this.PanelEx1.Controls.SetChildIndex(this.GroupPanel1, 0);
            this.PanelEx1.Controls.SetChildIndex(this.BtnEdit, 0);
            this.PanelEx1.Controls.SetChildIndex(this.BtnAdd, 0);
            this.PanelEx1.Controls.SetChildIndex(this.BtnDelete, 0);
            this.PanelEx1.Controls.SetChildIndex(this.BtnOther, 0);
            this.PanelEx1.Controls.SetChildIndex(this.DGrid, 0);
            this.PanelEx1.Controls.SetChildIndex(this.LblRowCount, 0);
            this.PanelEx1.Controls.SetChildIndex(this.BtnSelect, 0);
            // 
            // GroupPanel1
            // 
            this.GroupPanel1.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.GroupPanel1.Style.BackColorGradientAngle = 90;
            this.GroupPanel1.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.GroupPanel1.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderBottomWidth = 1;
            this.GroupPanel1.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.GroupPanel1.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderLeftWidth = 1;
            this.GroupPanel1.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderRightWidth = 1;
            this.GroupPanel1.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.GroupPanel1.Style.BorderTopWidth = 1;
            this.GroupPanel1.Style.CornerDiameter = 4;
            this.GroupPanel1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.GroupPanel1.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.GroupPanel1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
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
            // 
            // 
            // 
            this.TxtSearch.Border.Class = "TextBoxBorder";
            this.TxtSearch.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtSearch.Size = new System.Drawing.Size(664, 21);
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.DGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.DGrid.AutoGenerateColumns = false;
            this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DGID,
            this.DGCode,
            this.nameDataGridViewTextBoxColumn,
            this.nameKarfarmaDataGridViewTextBoxColumn,
            this.addressDataGridViewTextBoxColumn,
            this.nerkhBimehDataGridViewTextBoxColumn});
            this.DGrid.DataSource = this.companyBindingSource;
            this.DGrid.DefaultCellStyle = dataGridViewCellStyle1;
            this.DGrid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.DGrid.Location = new System.Drawing.Point(148, 77);
            this.DGrid.MultiSelect = false;
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new System.Drawing.Size(624, 459);
            this.DGrid.TabIndex = 24;
            // 
            // DGID
            // 
            this.DGID.DataPropertyName = "Id";
            this.DGID.HeaderText = "Id";
            this.DGID.Name = "DGID";
            this.DGID.ReadOnly = true;
            this.DGID.Visible = false;
            // 
            // DGCode
            // 
            this.DGCode.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DGCode.DataPropertyName = "Code";
            this.DGCode.HeaderText = "[شماره کارگاه]";
            this.DGCode.MinimumWidth = 50;
            this.DGCode.Name = "DGCode";
            this.DGCode.ReadOnly = true;
            this.DGCode.Width = 96;
            // 
            // nameDataGridViewTextBoxColumn
            // 
            this.nameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.nameDataGridViewTextBoxColumn.DataPropertyName = "Name";
            this.nameDataGridViewTextBoxColumn.HeaderText = "[نام شرکت]";
            this.nameDataGridViewTextBoxColumn.MinimumWidth = 120;
            this.nameDataGridViewTextBoxColumn.Name = "nameDataGridViewTextBoxColumn";
            this.nameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // nameKarfarmaDataGridViewTextBoxColumn
            // 
            this.nameKarfarmaDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.nameKarfarmaDataGridViewTextBoxColumn.DataPropertyName = "NameKarfarma";
            this.nameKarfarmaDataGridViewTextBoxColumn.HeaderText = "[نام کارفرما]";
            this.nameKarfarmaDataGridViewTextBoxColumn.MinimumWidth = 100;
            this.nameKarfarmaDataGridViewTextBoxColumn.Name = "nameKarfarmaDataGridViewTextBoxColumn";
            this.nameKarfarmaDataGridViewTextBoxColumn.ReadOnly = true;
            this.nameKarfarmaDataGridViewTextBoxColumn.Width = 127;
            // 
            // addressDataGridViewTextBoxColumn
            // 
            this.addressDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.addressDataGridViewTextBoxColumn.DataPropertyName = "Address";
            this.addressDataGridViewTextBoxColumn.HeaderText = "[آدرس]";
            this.addressDataGridViewTextBoxColumn.MinimumWidth = 150;
            this.addressDataGridViewTextBoxColumn.Name = "addressDataGridViewTextBoxColumn";
            this.addressDataGridViewTextBoxColumn.ReadOnly = true;
            this.addressDataGridViewTextBoxColumn.Width = 150;
            // 
            // nerkhBimehDataGridViewTextBoxColumn
            // 
            this.nerkhBimehDataGridViewTextBoxColumn.DataPropertyName = "NerkhBimeh";
            this.nerkhBimehDataGridViewTextBoxColumn.HeaderText = "NerkhBimeh";
            this.nerkhBimehDataGridViewTextBoxColumn.Name = "nerkhBimehDataGridViewTextBoxColumn";
            this.nerkhBimehDataGridViewTextBoxColumn.ReadOnly = true;
            this.nerkhBimehDataGridViewTextBoxColumn.Visible = false;
            // 
            // companyBindingSource
            // 
            this.companyBindingSource.DataSource = typeof(TimeAttendanceDAL.Dal.Other.Company);
            this.companyBindingSource.CurrentChanged += new System.EventHandler(this.companyBindingSource_CurrentChanged);
            // 
            // LblRowCount
            // 
            this.LblRowCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            // 
            // 
            // 
            this.LblRowCount.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblRowCount.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.LblRowCount.Location = new System.Drawing.Point(14, 513);
            this.LblRowCount.Name = "LblRowCount";
            this.LblRowCount.Size = new System.Drawing.Size(127, 23);
            this.LblRowCount.TabIndex = 25;
            this.LblRowCount.Text = "labelX2";
            // 
            // FrmCompanyMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(784, 562);
            this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(178)));
            this.Name = "FrmCompanyMain";
            this.Text = "[لیست شرکت ها]*";
            this.Controls.SetChildIndex(this.PanelEx1, 0);
            this.PanelEx1.ResumeLayout(false);
            this.PanelEx1.PerformLayout();
            this.GroupPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.companyBindingSource)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevComponents.DotNetBar.Controls.DataGridViewX DGrid;
        private DevComponents.DotNetBar.LabelX LblRowCount;
        private System.Windows.Forms.BindingSource companyBindingSource;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGID;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn nameKarfarmaDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn addressDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn nerkhBimehDataGridViewTextBoxColumn;
    }
}
