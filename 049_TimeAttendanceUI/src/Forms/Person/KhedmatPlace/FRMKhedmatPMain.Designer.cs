using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TimeAttendanceUI.Forms.Person.KhedmatPlace
{
    partial class FRMKhedmatPMain
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        internal DataGridViewX DGrid;
        private BindingSource perKhedmatPlaceBindingSource;
        private LabelX LblRowCount;
        private DataGridViewTextBoxColumn DGID;
        private DataGridViewCheckBoxXColumn DGCheck;
        private DataGridViewTextBoxColumn DGName;
        private DataGridViewTextBoxColumn DGDesc;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.DGrid = new DevComponents.DotNetBar.Controls.DataGridViewX();
            this.DGCheck = new DevComponents.DotNetBar.Controls.DataGridViewCheckBoxXColumn();
            this.DGName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGDesc = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.perKhedmatPlaceBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.LblRowCount = new DevComponents.DotNetBar.LabelX();
            this.PanelEx1.SuspendLayout();
            this.GroupPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.perKhedmatPlaceBindingSource)).BeginInit();
            this.SuspendLayout();
            // 
            // PanelEx1
            // 
            this.PanelEx1.Controls.Add(this.LblRowCount);
            this.PanelEx1.Controls.Add(this.DGrid);
            this.PanelEx1.Size = new System.Drawing.Size(534, 461);
            this.PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelEx1.Style.GradientAngle = 90;
            this.PanelEx1.Controls.SetChildIndex(this.BtnOther, 0);
            this.PanelEx1.Controls.SetChildIndex(this.GroupPanel1, 0);
            this.PanelEx1.Controls.SetChildIndex(this.BtnEdit, 0);
            this.PanelEx1.Controls.SetChildIndex(this.BtnAdd, 0);
            this.PanelEx1.Controls.SetChildIndex(this.BtnDelete, 0);
            this.PanelEx1.Controls.SetChildIndex(this.BtnSelect, 0);
            this.PanelEx1.Controls.SetChildIndex(this.DGrid, 0);
            this.PanelEx1.Controls.SetChildIndex(this.LblRowCount, 0);
            // 
            // GroupPanel1
            // 
            this.GroupPanel1.Size = new System.Drawing.Size(258, 60);
            // 
            // 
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
            this.GroupPanel1.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.GroupPanel1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.GroupPanel1.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            // 
            // 
            // 
            this.GroupPanel1.StyleMouseDown.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
            this.GroupPanel1.StyleMouseOver.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // LabelX1
            // 
            this.LabelX1.Location = new System.Drawing.Point(182, 3);
            // 
            // TxtSearch
            // 
            // 
            // 
            // 
            this.TxtSearch.Border.Class = "TextBoxBorder";
            this.TxtSearch.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TxtSearch.Size = new System.Drawing.Size(170, 21);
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
            this.DGCheck,
            this.DGName,
            this.DGDesc});
            this.DGrid.DataSource = this.perKhedmatPlaceBindingSource;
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
            this.DGrid.Size = new System.Drawing.Size(374, 348);
            this.DGrid.TabIndex = 0;
            this.DGrid.DoubleClick += new System.EventHandler(this.DGrid_DoubleClick);
            // 
            // DGCheck
            // 
            this.DGCheck.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DGCheck.Checked = true;
            this.DGCheck.CheckState = System.Windows.Forms.CheckState.Indeterminate;
            this.DGCheck.CheckValue = "N";
            this.DGCheck.HeaderText = "";
            this.DGCheck.MinimumWidth = 20;
            this.DGCheck.Name = "DGCheck";
            this.DGCheck.ReadOnly = true;
            this.DGCheck.Visible = false;
            // 
            // DGName
            // 
            this.DGName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.DGName.DataPropertyName = "Name";
            this.DGName.HeaderText = "[عنوان]";
            this.DGName.MinimumWidth = 150;
            this.DGName.Name = "DGName";
            this.DGName.ReadOnly = true;
            // 
            // DGDesc
            // 
            this.DGDesc.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DGDesc.DataPropertyName = "Desc";
            this.DGDesc.HeaderText = "[شرح]";
            this.DGDesc.MinimumWidth = 150;
            this.DGDesc.Name = "DGDesc";
            this.DGDesc.ReadOnly = true;
            this.DGDesc.Width = 150;
            // 
            // perKhedmatPlaceBindingSource
            // 
            this.perKhedmatPlaceBindingSource.DataSource = typeof(TimeAttendanceDAL.Dal.DALNENORPerson.Per_KhedmatPlace);
            this.perKhedmatPlaceBindingSource.CurrentChanged += new System.EventHandler(this.perKhedmatPlaceBindingSource_CurrentChanged);
            // 
            // LblRowCount
            // 
            this.LblRowCount.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            // 
            // 
            // 
            this.LblRowCount.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.LblRowCount.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
            this.LblRowCount.Location = new System.Drawing.Point(13, 403);
            this.LblRowCount.Name = "LblRowCount";
            this.LblRowCount.Size = new System.Drawing.Size(127, 23);
            this.LblRowCount.TabIndex = 25;
            this.LblRowCount.Text = "labelX2";
            // 
            // FRMKhedmatPMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(534, 461);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(550, 500);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(550, 500);
            this.Name = "FRMKhedmatPMain";
            this.Text = "[لیست مراکز خدمت]";
            this.Controls.SetChildIndex(this.PanelEx1, 0);
            this.PanelEx1.ResumeLayout(false);
            this.PanelEx1.PerformLayout();
            this.GroupPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.perKhedmatPlaceBindingSource)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
