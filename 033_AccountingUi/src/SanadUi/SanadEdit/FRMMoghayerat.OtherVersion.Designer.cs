namespace AccountingUi.SanadUi.SanadEdit
{
    using Microsoft.VisualBasic.CompilerServices;

    [global::Microsoft.VisualBasic.CompilerServices.DesignerGenerated]
    public partial class FRMMoghayerat : global::FormCustom.Cache.CacheBaseForm
    {
        // ──────────────────── کنترل‌های طراحی‌شده ────────────────────
        public System.Windows.Forms.DataGridView DGrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn  dateShDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn  sanadIdDataGridViewTextBoxColumn;

        internal System.Windows.Forms.BindingSource  SpFixSanadLevelBindingSource;
        private System.Windows.Forms.DataGridViewTextBoxColumn  dgSanadNo;
        private System.Windows.Forms.DataGridViewTextBoxColumn  codeKolDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn  kolNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn  descriptionDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn  sanadTypeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn  dateMDataGridViewTextBoxColumn;
        internal System.Windows.Forms.Button                    BTNEdit;

        internal DevComponents.DotNetBar.PanelEx PanelEx1;

        private System.ComponentModel.IContainer components;

        #region Designer‑generated code

        [System.Diagnostics.DebuggerNonUserCode]
        protected override void Dispose(bool disposing)
        {
            try
            {
                components?.Dispose();
            }
            finally
            {
                base.Dispose(disposing);
            }
        }

        [System.Diagnostics.DebuggerStepThrough]
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 =
                new System.Windows.Forms.DataGridViewCellStyle();

            this.components                      = new System.ComponentModel.Container();
            this.DGrid                           = new System.Windows.Forms.DataGridView();
            this.SpFixSanadLevelBindingSource    = new System.Windows.Forms.BindingSource(this.components);
            this.BTNEdit                         = new System.Windows.Forms.Button();
            this.PanelEx1                        = new DevComponents.DotNetBar.PanelEx();

            this.dateShDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sanadIdDataGridViewTextBoxColumn= new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dgSanadNo                       = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.codeKolDataGridViewTextBoxColumn= new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.kolNameDataGridViewTextBoxColumn= new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.descriptionDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.sanadTypeDataGridViewTextBoxColumn= new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dateMDataGridViewTextBoxColumn  = new System.Windows.Forms.DataGridViewTextBoxColumn();

            ((System.ComponentModel.ISupportInitialize)this.DGrid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.SpFixSanadLevelBindingSource).BeginInit();
            this.PanelEx1.SuspendLayout();
            this.SuspendLayout();

            // DGrid --------------------------------------------------
            this.DGrid.AllowUserToAddRows   = false;
            this.DGrid.AllowUserToDeleteRows= false;
            this.DGrid.AllowUserToResizeRows= false;

            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            this.DGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.DGrid.AutoGenerateColumns  = false;
            this.DGrid.ColumnHeadersHeightSizeMode =
                System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;

            this.DGrid.Columns.AddRange(
                this.dateShDataGridViewTextBoxColumn,
                this.sanadIdDataGridViewTextBoxColumn,
                this.dgSanadNo,
                this.codeKolDataGridViewTextBoxColumn,
                this.kolNameDataGridViewTextBoxColumn,
                this.descriptionDataGridViewTextBoxColumn,
                this.sanadTypeDataGridViewTextBoxColumn,
                this.dateMDataGridViewTextBoxColumn);

            this.DGrid.DataSource          = this.SpFixSanadLevelBindingSource;
            this.DGrid.Location            = new System.Drawing.Point(99, 13);
            this.DGrid.Margin              = new System.Windows.Forms.Padding(5, 4, 5, 4);
            this.DGrid.MultiSelect         = false;
            this.DGrid.Name                = "DGrid";
            this.DGrid.ReadOnly            = true;
            this.DGrid.RightToLeft         = System.Windows.Forms.RightToLeft.Yes;
            this.DGrid.RowHeadersVisible   = false;
            this.DGrid.RowTemplate.Height  = 29;
            this.DGrid.SelectionMode       = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size                = new System.Drawing.Size(743, 440);
            this.DGrid.TabIndex            = 4;

            // BindingSource ------------------------------------------
            this.SpFixSanadLevelBindingSource.DataSource = typeof(clsSanadMoghayerat);

            // BTNEdit ------------------------------------------------
            this.BTNEdit.Location = new System.Drawing.Point(12, 12);
            this.BTNEdit.Name     = "BTNEdit";
            this.BTNEdit.Size     = new System.Drawing.Size(79, 66);
            this.BTNEdit.TabIndex = 5;
            this.BTNEdit.Text     = "اصلاح سند \r\n(Enter)";
            this.BTNEdit.UseVisualStyleBackColor = true;
            this.BTNEdit.Click   += new System.EventHandler(this.BTNEdit_Click);

            // PanelEx1 -----------------------------------------------
            this.PanelEx1.CanvasColor       = System.Drawing.SystemColors.Control;
            this.PanelEx1.ColorSchemeStyle  = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.PanelEx1.Controls.Add(this.BTNEdit);
            this.PanelEx1.Controls.Add(this.DGrid);
            this.PanelEx1.DisabledBackColor = System.Drawing.Color.Empty;
            this.PanelEx1.Dock              = System.Windows.Forms.DockStyle.Fill;
            this.PanelEx1.Location          = new System.Drawing.Point(0, 0);
            this.PanelEx1.Name              = "PanelEx1";
            this.PanelEx1.Size              = new System.Drawing.Size(856, 466);
            this.PanelEx1.Style.Alignment   = System.Drawing.StringAlignment.Center;
            this.PanelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.PanelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.PanelEx1.Style.Border      = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.PanelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.PanelEx1.Style.ForeColor.ColorSchemePart  = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.PanelEx1.Style.GradientAngle              = 90;
            this.PanelEx1.TabIndex          = 8;

            // Columns ------------------------------------------------
            // DateSh
            this.dateShDataGridViewTextBoxColumn.AutoSizeMode =
                System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dateShDataGridViewTextBoxColumn.DataPropertyName = "DateSh";
            this.dateShDataGridViewTextBoxColumn.HeaderText       = "تاریخ";
            this.dateShDataGridViewTextBoxColumn.Name             = "dateShDataGridViewTextBoxColumn";
            this.dateShDataGridViewTextBoxColumn.ReadOnly         = true;
            this.dateShDataGridViewTextBoxColumn.Width            = 54;

            // SanadId
            this.sanadIdDataGridViewTextBoxColumn.AutoSizeMode =
                System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.sanadIdDataGridViewTextBoxColumn.DataPropertyName = "SanadId";
            this.sanadIdDataGridViewTextBoxColumn.HeaderText       = "عطف سند";
            this.sanadIdDataGridViewTextBoxColumn.Name             = "sanadIdDataGridViewTextBoxColumn";
            this.sanadIdDataGridViewTextBoxColumn.ReadOnly         = true;
            this.sanadIdDataGridViewTextBoxColumn.Width            = 85;

            // SanadNo
            this.dgSanadNo.AutoSizeMode =
                System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dgSanadNo.DataPropertyName = "SanadNo";
            this.dgSanadNo.HeaderText       = "شماره سند";
            this.dgSanadNo.Name             = "dgSanadNo";
            this.dgSanadNo.ReadOnly         = true;
            this.dgSanadNo.Width            = 92;

            // CodeKol
            this.codeKolDataGridViewTextBoxColumn.AutoSizeMode =
                System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.codeKolDataGridViewTextBoxColumn.DataPropertyName = "CodeKol";
            this.codeKolDataGridViewTextBoxColumn.HeaderText       = "کد طرف حساب";
            this.codeKolDataGridViewTextBoxColumn.Name             = "codeKolDataGridViewTextBoxColumn";
            this.codeKolDataGridViewTextBoxColumn.ReadOnly         = true;
            this.codeKolDataGridViewTextBoxColumn.Width            = 102;

            // KolName
            this.kolNameDataGridViewTextBoxColumn.AutoSizeMode =
                System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.kolNameDataGridViewTextBoxColumn.DataPropertyName = "KolName";
            this.kolNameDataGridViewTextBoxColumn.HeaderText       = "نام طرف حساب";
            this.kolNameDataGridViewTextBoxColumn.Name             = "kolNameDataGridViewTextBoxColumn";
            this.kolNameDataGridViewTextBoxColumn.ReadOnly         = true;
            this.kolNameDataGridViewTextBoxColumn.Width            = 103;

            // Description
            this.descriptionDataGridViewTextBoxColumn.AutoSizeMode =
                System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.descriptionDataGridViewTextBoxColumn.DataPropertyName = "Description";
            this.descriptionDataGridViewTextBoxColumn.HeaderText       = "شرح";
            this.descriptionDataGridViewTextBoxColumn.Name             = "descriptionDataGridViewTextBoxColumn";
            this.descriptionDataGridViewTextBoxColumn.ReadOnly         = true;

            // SanadType
            this.sanadTypeDataGridViewTextBoxColumn.DataPropertyName   = "SanadType";
            this.sanadTypeDataGridViewTextBoxColumn.HeaderText         = "SanadType";
            this.sanadTypeDataGridViewTextBoxColumn.Name               = "sanadTypeDataGridViewTextBoxColumn";
            this.sanadTypeDataGridViewTextBoxColumn.ReadOnly           = true;
            this.sanadTypeDataGridViewTextBoxColumn.Visible            = false;

            // DateM
            this.dateMDataGridViewTextBoxColumn.DataPropertyName       = "DateM";
            this.dateMDataGridViewTextBoxColumn.HeaderText             = "DateM";
            this.dateMDataGridViewTextBoxColumn.Name                   = "dateMDataGridViewTextBoxColumn";
            this.dateMDataGridViewTextBoxColumn.ReadOnly               = true;
            this.dateMDataGridViewTextBoxColumn.Visible                = false;

            // FRMMoghayerat -----------------------------------------
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode       = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize          = new System.Drawing.Size(856, 466);
            this.Controls.Add(this.PanelEx1);
            this.Font = new System.Drawing.Font("Tahoma", 9F,
                         System.Drawing.FontStyle.Regular,
                         System.Drawing.GraphicsUnit.Point,
                         ((byte)(0xB2)));
            this.KeyPreview      = true;
            this.MaximizeBox     = false;
            this.MinimizeBox     = false;
            this.Name            = "FRMMoghayerat";
            this.RightToLeft     = System.Windows.Forms.RightToLeft.Yes;
            this.Text            = "حساب های زیر دارای مغایرت می باشند ، لطفا اسناد را اصلاح نمایید";

            this.Load    += new System.EventHandler(this.FRMMoghayerat_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FRMMoghayerat_KeyDown);

            ((System.ComponentModel.ISupportInitialize)this.DGrid).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.SpFixSanadLevelBindingSource).EndInit();
            this.PanelEx1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
