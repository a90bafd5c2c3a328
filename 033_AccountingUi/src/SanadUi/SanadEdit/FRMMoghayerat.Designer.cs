using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using FormCustom.Cache;
using Microsoft.VisualBasic.CompilerServices;

namespace AccountingUi.SanadUi.SanadEdit;

[DesignerGenerated]
public partial class FRMMoghayerat : CacheBaseForm
{
    private IContainer components;

    public DataGridView DGrid;

    internal Button BTNEdit;
    internal BindingSource SpFixSanadLevelBindingSource;
    internal PanelEx PanelEx1;

    private DataGridViewTextBoxColumn dateShDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn sanadIdDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn dgSanadNo;
    private DataGridViewTextBoxColumn codeKolDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn kolNameDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn descriptionDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn sanadTypeDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn dateMDataGridViewTextBoxColumn;

    [DebuggerNonUserCode]
    protected override void Dispose(bool disposing)
    {
        try
        {
            var components = this.components;
            if (components != null)
            {
                components.Dispose();
            }
        }
        finally
        {
            base.Dispose(disposing);
        }
    }

    [DebuggerStepThrough]
    private void InitializeComponent()
    {
        components = new System.ComponentModel.Container();
        DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
        DGrid = new System.Windows.Forms.DataGridView();
        SpFixSanadLevelBindingSource = new System.Windows.Forms.BindingSource(components);
        BTNEdit = new System.Windows.Forms.Button();
        PanelEx1 = new DevComponents.DotNetBar.PanelEx();
        dateShDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        sanadIdDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        dgSanadNo = new DataGridViewTextBoxColumn();
        codeKolDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        kolNameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        descriptionDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        sanadTypeDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        dateMDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        ((System.ComponentModel.ISupportInitialize)DGrid).BeginInit();
        ((System.ComponentModel.ISupportInitialize)SpFixSanadLevelBindingSource).BeginInit();
        PanelEx1.SuspendLayout();
        SuspendLayout();
        DGrid.AllowUserToAddRows = false;
        DGrid.AllowUserToDeleteRows = false;
        DGrid.AllowUserToResizeRows = false;
        dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
        DGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
        DGrid.AutoGenerateColumns = false;
        DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        DGrid.Columns.AddRange(new DataGridViewColumn[8] { dateShDataGridViewTextBoxColumn, sanadIdDataGridViewTextBoxColumn, dgSanadNo, codeKolDataGridViewTextBoxColumn, kolNameDataGridViewTextBoxColumn, descriptionDataGridViewTextBoxColumn, sanadTypeDataGridViewTextBoxColumn, dateMDataGridViewTextBoxColumn });
        DGrid.DataSource = SpFixSanadLevelBindingSource;
        DGrid.Location = new System.Drawing.Point(99, 13);
        DGrid.Margin = new System.Windows.Forms.Padding(5, 4, 5, 4);
        DGrid.MultiSelect = false;
        DGrid.Name = "DGrid";
        DGrid.ReadOnly = true;
        DGrid.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        DGrid.RowHeadersVisible = false;
        DGrid.RowTemplate.Height = 29;
        DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
        DGrid.Size = new System.Drawing.Size(743, 440);
        DGrid.TabIndex = 4;
        SpFixSanadLevelBindingSource.DataSource = typeof(AccountingUi.SanadUi.SanadEdit.clsSanadMoghayerat);
        BTNEdit.Location = new System.Drawing.Point(12, 12);
        BTNEdit.Name = "BTNEdit";
        BTNEdit.Size = new System.Drawing.Size(79, 66);
        BTNEdit.TabIndex = 5;
        BTNEdit.Text = "[اصلاح سند ]";
        BTNEdit.UseVisualStyleBackColor = true;
        BTNEdit.Click += new System.EventHandler(BTNEdit_Click);
        PanelEx1.CanvasColor = System.Drawing.SystemColors.Control;
        PanelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
        PanelEx1.Controls.Add(BTNEdit);
        PanelEx1.Controls.Add(DGrid);
        PanelEx1.DisabledBackColor = System.Drawing.Color.Empty;
        PanelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
        PanelEx1.Location = new System.Drawing.Point(0, 0);
        PanelEx1.Name = "PanelEx1";
        PanelEx1.Size = new System.Drawing.Size(856, 466);
        PanelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
        PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
        PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
        PanelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
        PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
        PanelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
        PanelEx1.Style.GradientAngle = 90;
        PanelEx1.TabIndex = 8;
        dateShDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        dateShDataGridViewTextBoxColumn.DataPropertyName = "DateSh";
        dateShDataGridViewTextBoxColumn.HeaderText = "[تاریخ]";
        dateShDataGridViewTextBoxColumn.Name = "dateShDataGridViewTextBoxColumn";
        dateShDataGridViewTextBoxColumn.ReadOnly = true;
        dateShDataGridViewTextBoxColumn.Width = 64;
        sanadIdDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        sanadIdDataGridViewTextBoxColumn.DataPropertyName = "SanadId";
        sanadIdDataGridViewTextBoxColumn.HeaderText = "[عطف سند]";
        sanadIdDataGridViewTextBoxColumn.Name = "sanadIdDataGridViewTextBoxColumn";
        sanadIdDataGridViewTextBoxColumn.ReadOnly = true;
        sanadIdDataGridViewTextBoxColumn.Width = 95;
        dgSanadNo.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        dgSanadNo.DataPropertyName = "SanadNo";
        dgSanadNo.HeaderText = "[شماره سند]";
        dgSanadNo.Name = "dgSanadNo";
        dgSanadNo.ReadOnly = true;
        dgSanadNo.Width = 102;
        codeKolDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        codeKolDataGridViewTextBoxColumn.DataPropertyName = "CodeKol";
        codeKolDataGridViewTextBoxColumn.HeaderText = "[کد طرف حساب]";
        codeKolDataGridViewTextBoxColumn.Name = "codeKolDataGridViewTextBoxColumn";
        codeKolDataGridViewTextBoxColumn.ReadOnly = true;
        codeKolDataGridViewTextBoxColumn.Width = 111;
        kolNameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
        kolNameDataGridViewTextBoxColumn.DataPropertyName = "KolName";
        kolNameDataGridViewTextBoxColumn.HeaderText = "[نام طرف حساب]";
        kolNameDataGridViewTextBoxColumn.Name = "kolNameDataGridViewTextBoxColumn";
        kolNameDataGridViewTextBoxColumn.ReadOnly = true;
        kolNameDataGridViewTextBoxColumn.Width = 112;
        descriptionDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
        descriptionDataGridViewTextBoxColumn.DataPropertyName = "Description";
        descriptionDataGridViewTextBoxColumn.HeaderText = "[شرح]";
        descriptionDataGridViewTextBoxColumn.Name = "descriptionDataGridViewTextBoxColumn";
        descriptionDataGridViewTextBoxColumn.ReadOnly = true;
        sanadTypeDataGridViewTextBoxColumn.DataPropertyName = "SanadType";
        sanadTypeDataGridViewTextBoxColumn.HeaderText = "SanadType";
        sanadTypeDataGridViewTextBoxColumn.Name = "sanadTypeDataGridViewTextBoxColumn";
        sanadTypeDataGridViewTextBoxColumn.ReadOnly = true;
        sanadTypeDataGridViewTextBoxColumn.Visible = false;
        dateMDataGridViewTextBoxColumn.DataPropertyName = "DateM";
        dateMDataGridViewTextBoxColumn.HeaderText = "DateM";
        dateMDataGridViewTextBoxColumn.Name = "dateMDataGridViewTextBoxColumn";
        dateMDataGridViewTextBoxColumn.ReadOnly = true;
        dateMDataGridViewTextBoxColumn.Visible = false;
        base.AutoScaleDimensions = new System.Drawing.SizeF(7f, 14f);
        base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        base.ClientSize = new System.Drawing.Size(856, 466);
        Controls.Add(PanelEx1);
        Font = new System.Drawing.Font("Tahoma", 9f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 178);
        base.KeyPreview = true;
        base.MaximizeBox = false;
        base.MinimizeBox = false;
        base.Name = "FRMMoghayerat";
        RightToLeft = System.Windows.Forms.RightToLeft.Yes;
        Text = "[حساب های زیر دارای مغایرت می باشند ، لطفا اسناد را اصلاح نمایید]";
        base.KeyDown += new System.Windows.Forms.KeyEventHandler(FRMMoghayerat_KeyDown);
        base.Load += new System.EventHandler(FRMMoghayerat_Load);
        ((System.ComponentModel.ISupportInitialize)DGrid).EndInit();
        ((System.ComponentModel.ISupportInitialize)SpFixSanadLevelBindingSource).EndInit();
        PanelEx1.ResumeLayout(performLayout: false);
        ResumeLayout(performLayout: false);
    }
}
