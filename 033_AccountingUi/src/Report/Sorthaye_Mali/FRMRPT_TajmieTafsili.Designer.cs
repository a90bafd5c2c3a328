using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic.CompilerServices;

namespace AccountingUi.Report.Sorthaye_Mali
{
    [DesignerGenerated()]
    public partial class FRMRPT_TajmieTafsili : FormCustom.Cache.CacheBaseForm
    {

        // Required by the Windows Form Designer
        private System.ComponentModel.IContainer components;

        // NOTE: The following procedure is required by the Windows Form Designer
        // It can be modified using the Windows Form Designer.  
        // Do not modify it using the code editor.
        [DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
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
            this.DGrid = new System.Windows.Forms.DataGridView();
            this.SPRPTTajmieTafsiliBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.DG_MoeinGuid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DG_TafsilGuid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MoeinCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CountFDDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DebitFDDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CreditFDDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CountTDDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGBed_T = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DGBes_T = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CountEDDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DebitEDDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.CreditEDDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MoeinAccountDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TafsilAccountDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LBLSearch = new System.Windows.Forms.Label();
            this.TXTSearch = new System.Windows.Forms.TextBox();
            this.BTNPrint = new System.Windows.Forms.Button();
            this.LBLBes = new System.Windows.Forms.Label();
            this.LBLBed = new System.Windows.Forms.Label();
            this.Label2 = new System.Windows.Forms.Label();
            this.Label1 = new System.Windows.Forms.Label();
            this.MoeinNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TafsilCodeDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TafsilNameDataGridViewTextBoxColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)this.DGrid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.SPRPTTajmieTafsiliBindingSource).BeginInit();
            this.SuspendLayout();
            // 
            // DGrid
            // 
            this.DGrid.AllowUserToAddRows = false;
            this.DGrid.AllowUserToDeleteRows = false;
            this.DGrid.AllowUserToResizeRows = false;
            this.DGrid.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            this.DGrid.AutoGenerateColumns = false;
            this.DGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] { this.DG_MoeinGuid, this.DG_TafsilGuid, this.MoeinCode, this.MoeinNameDataGridViewTextBoxColumn, this.TafsilCodeDataGridViewTextBoxColumn, this.TafsilNameDataGridViewTextBoxColumn, this.CountFDDataGridViewTextBoxColumn, this.DebitFDDataGridViewTextBoxColumn, this.CreditFDDataGridViewTextBoxColumn, this.CountTDDataGridViewTextBoxColumn, this.DGBed_T, this.DGBes_T, this.CountEDDataGridViewTextBoxColumn, this.DebitEDDataGridViewTextBoxColumn, this.CreditEDDataGridViewTextBoxColumn, this.MoeinAccountDataGridViewTextBoxColumn, this.TafsilAccountDataGridViewTextBoxColumn });
            this.DGrid.DataSource = this.SPRPTTajmieTafsiliBindingSource;
            this.DGrid.Location = new System.Drawing.Point(12, 47);
            this.DGrid.MultiSelect = false;
            this.DGrid.Name = "DGrid";
            this.DGrid.ReadOnly = true;
            this.DGrid.RowHeadersVisible = false;
            this.DGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DGrid.Size = new System.Drawing.Size(871, 331);
            this.DGrid.TabIndex = 3;
            this.DGrid.DoubleClick += DGrid_DoubleClick;
            this.DGrid.KeyDown += DGrid_KeyDown;
            this.DGrid.KeyPress += DGrid_KeyPress;
            // 
            // SPRPTTajmieTafsiliBindingSource
            // 
            this.SPRPTTajmieTafsiliBindingSource.DataSource = typeof(PacketParser.BusinessLayer.Models.MoeinTafsilReportModel);
            this.SPRPTTajmieTafsiliBindingSource.CurrentChanged += SPRPTTajmieTafsiliBindingSource_CurrentChanged;
            // 
            // DG_MoeinGuid
            // 
            this.DG_MoeinGuid.DataPropertyName = "MoeinGuid";
            this.DG_MoeinGuid.HeaderText = "MoeinGuid";
            this.DG_MoeinGuid.Name = "DG_MoeinGuid";
            this.DG_MoeinGuid.ReadOnly = true;
            this.DG_MoeinGuid.Visible = false;
            // 
            // DG_TafsilGuid
            // 
            this.DG_TafsilGuid.DataPropertyName = "TafsilGuid";
            this.DG_TafsilGuid.HeaderText = "TafsilGuid";
            this.DG_TafsilGuid.Name = "DG_TafsilGuid";
            this.DG_TafsilGuid.ReadOnly = true;
            this.DG_TafsilGuid.Visible = false;
            // 
            // MoeinCode
            // 
            this.MoeinCode.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.MoeinCode.DataPropertyName = "MoeinCode";
            this.MoeinCode.HeaderText = "کد معین";
            this.MoeinCode.Name = "MoeinCode";
            this.MoeinCode.ReadOnly = true;
            this.MoeinCode.Width = 70;
            // 
            // MoeinNameDataGridViewTextBoxColumn
            // 
            this.MoeinNameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.MoeinNameDataGridViewTextBoxColumn.DataPropertyName = "MoeinName";
            this.MoeinNameDataGridViewTextBoxColumn.HeaderText = "نام معین";
            this.MoeinNameDataGridViewTextBoxColumn.Name = "MoeinNameDataGridViewTextBoxColumn";
            this.MoeinNameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // TafsilCodeDataGridViewTextBoxColumn
            // 
            this.TafsilCodeDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.TafsilCodeDataGridViewTextBoxColumn.DataPropertyName = "TafsilCode";
            this.TafsilCodeDataGridViewTextBoxColumn.HeaderText = "کد تفصیلی";
            this.TafsilCodeDataGridViewTextBoxColumn.Name = "TafsilCodeDataGridViewTextBoxColumn";
            this.TafsilCodeDataGridViewTextBoxColumn.ReadOnly = true;
            this.TafsilCodeDataGridViewTextBoxColumn.Width = 83;
            // 
            // TafsilNameDataGridViewTextBoxColumn
            // 
            this.TafsilNameDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.TafsilNameDataGridViewTextBoxColumn.DataPropertyName = "TafsilName";
            this.TafsilNameDataGridViewTextBoxColumn.HeaderText = "نام حساب";
            this.TafsilNameDataGridViewTextBoxColumn.Name = "TafsilNameDataGridViewTextBoxColumn";
            this.TafsilNameDataGridViewTextBoxColumn.ReadOnly = true;
            // 
            // CountFDDataGridViewTextBoxColumn
            // 
            this.CountFDDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.CountFDDataGridViewTextBoxColumn.DataPropertyName = "Count_FD";
            dataGridViewCellStyle1.Format = "N0";
            this.CountFDDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle1;
            this.CountFDDataGridViewTextBoxColumn.HeaderText = "تعداد ا.د";
            this.CountFDDataGridViewTextBoxColumn.Name = "CountFDDataGridViewTextBoxColumn";
            this.CountFDDataGridViewTextBoxColumn.ReadOnly = true;
            this.CountFDDataGridViewTextBoxColumn.Visible = false;
            // 
            // DebitFDDataGridViewTextBoxColumn
            // 
            this.DebitFDDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DebitFDDataGridViewTextBoxColumn.DataPropertyName = "Debit_FD";
            dataGridViewCellStyle2.Format = "N0";
            this.DebitFDDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle2;
            this.DebitFDDataGridViewTextBoxColumn.HeaderText = "بدهکار ا.د";
            this.DebitFDDataGridViewTextBoxColumn.Name = "DebitFDDataGridViewTextBoxColumn";
            this.DebitFDDataGridViewTextBoxColumn.ReadOnly = true;
            this.DebitFDDataGridViewTextBoxColumn.Visible = false;
            // 
            // CreditFDDataGridViewTextBoxColumn
            // 
            this.CreditFDDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.CreditFDDataGridViewTextBoxColumn.DataPropertyName = "Credit_FD";
            dataGridViewCellStyle3.Format = "N0";
            this.CreditFDDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle3;
            this.CreditFDDataGridViewTextBoxColumn.HeaderText = "بستانکار ا.د";
            this.CreditFDDataGridViewTextBoxColumn.Name = "CreditFDDataGridViewTextBoxColumn";
            this.CreditFDDataGridViewTextBoxColumn.ReadOnly = true;
            this.CreditFDDataGridViewTextBoxColumn.Visible = false;
            // 
            // CountTDDataGridViewTextBoxColumn
            // 
            this.CountTDDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.CountTDDataGridViewTextBoxColumn.DataPropertyName = "Count_TD";
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.Blue;
            dataGridViewCellStyle4.Format = "N0";
            this.CountTDDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle4;
            this.CountTDDataGridViewTextBoxColumn.HeaderText = "تعداد ط.د";
            this.CountTDDataGridViewTextBoxColumn.Name = "CountTDDataGridViewTextBoxColumn";
            this.CountTDDataGridViewTextBoxColumn.ReadOnly = true;
            this.CountTDDataGridViewTextBoxColumn.Width = 74;
            // 
            // DGBed_T
            // 
            this.DGBed_T.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DGBed_T.DataPropertyName = "Debit_TD";
            dataGridViewCellStyle5.ForeColor = System.Drawing.Color.Green;
            dataGridViewCellStyle5.Format = "N0";
            this.DGBed_T.DefaultCellStyle = dataGridViewCellStyle5;
            this.DGBed_T.HeaderText = "بدهکار ط.د";
            this.DGBed_T.Name = "DGBed_T";
            this.DGBed_T.ReadOnly = true;
            this.DGBed_T.Width = 81;
            // 
            // DGBes_T
            // 
            this.DGBes_T.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DGBes_T.DataPropertyName = "Credit_TD";
            dataGridViewCellStyle6.ForeColor = System.Drawing.Color.Red;
            dataGridViewCellStyle6.Format = "N0";
            this.DGBes_T.DefaultCellStyle = dataGridViewCellStyle6;
            this.DGBes_T.HeaderText = "بستانکار ط.د";
            this.DGBes_T.Name = "DGBes_T";
            this.DGBes_T.ReadOnly = true;
            this.DGBes_T.Width = 89;
            // 
            // CountEDDataGridViewTextBoxColumn
            // 
            this.CountEDDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.CountEDDataGridViewTextBoxColumn.DataPropertyName = "Count_ED";
            dataGridViewCellStyle7.Format = "N0";
            this.CountEDDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle7;
            this.CountEDDataGridViewTextBoxColumn.HeaderText = "تعداد پ.د";
            this.CountEDDataGridViewTextBoxColumn.Name = "CountEDDataGridViewTextBoxColumn";
            this.CountEDDataGridViewTextBoxColumn.ReadOnly = true;
            this.CountEDDataGridViewTextBoxColumn.Visible = false;
            // 
            // DebitEDDataGridViewTextBoxColumn
            // 
            this.DebitEDDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.DebitEDDataGridViewTextBoxColumn.DataPropertyName = "Debit_ED";
            dataGridViewCellStyle8.Format = "N0";
            this.DebitEDDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle8;
            this.DebitEDDataGridViewTextBoxColumn.HeaderText = "بدهکار پ.د";
            this.DebitEDDataGridViewTextBoxColumn.Name = "DebitEDDataGridViewTextBoxColumn";
            this.DebitEDDataGridViewTextBoxColumn.ReadOnly = true;
            this.DebitEDDataGridViewTextBoxColumn.Visible = false;
            // 
            // CreditEDDataGridViewTextBoxColumn
            // 
            this.CreditEDDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.CreditEDDataGridViewTextBoxColumn.DataPropertyName = "Credit_ED";
            dataGridViewCellStyle9.Format = "N0";
            this.CreditEDDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle9;
            this.CreditEDDataGridViewTextBoxColumn.HeaderText = "بستانکار پ.د";
            this.CreditEDDataGridViewTextBoxColumn.Name = "CreditEDDataGridViewTextBoxColumn";
            this.CreditEDDataGridViewTextBoxColumn.ReadOnly = true;
            this.CreditEDDataGridViewTextBoxColumn.Visible = false;
            // 
            // MoeinAccountDataGridViewTextBoxColumn
            // 
            this.MoeinAccountDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.MoeinAccountDataGridViewTextBoxColumn.DataPropertyName = "MoeinAccount";
            dataGridViewCellStyle10.Format = "N0";
            this.MoeinAccountDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle10;
            this.MoeinAccountDataGridViewTextBoxColumn.HeaderText = "مانده فعلی معین";
            this.MoeinAccountDataGridViewTextBoxColumn.Name = "MoeinAccountDataGridViewTextBoxColumn";
            this.MoeinAccountDataGridViewTextBoxColumn.ReadOnly = true;
            this.MoeinAccountDataGridViewTextBoxColumn.Visible = false;
            // 
            // TafsilAccountDataGridViewTextBoxColumn
            // 
            this.TafsilAccountDataGridViewTextBoxColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.TafsilAccountDataGridViewTextBoxColumn.DataPropertyName = "TafsilAccount";
            dataGridViewCellStyle11.Format = "N0";
            this.TafsilAccountDataGridViewTextBoxColumn.DefaultCellStyle = dataGridViewCellStyle11;
            this.TafsilAccountDataGridViewTextBoxColumn.HeaderText = "مانده فعلی تفصیل";
            this.TafsilAccountDataGridViewTextBoxColumn.Name = "TafsilAccountDataGridViewTextBoxColumn";
            this.TafsilAccountDataGridViewTextBoxColumn.ReadOnly = true;
            this.TafsilAccountDataGridViewTextBoxColumn.Visible = false;
            // 
            // LBLSearch
            // 
            this.LBLSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            this.LBLSearch.AutoSize = true;
            this.LBLSearch.Location = new System.Drawing.Point(816, 20);
            this.LBLSearch.Name = "LBLSearch";
            this.LBLSearch.Size = new System.Drawing.Size(72, 13);
            this.LBLSearch.TabIndex = 21;
            this.LBLSearch.Text = "جستجو (F2) :";
            // 
            // TXTSearch
            // 
            this.TXTSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right));
            this.TXTSearch.Location = new System.Drawing.Point(117, 17);
            this.TXTSearch.Name = "TXTSearch";
            this.TXTSearch.Size = new System.Drawing.Size(693, 21);
            this.TXTSearch.TabIndex = 20;
            this.TXTSearch.TextChanged += TXTSearch_TextChanged;
            this.TXTSearch.GotFocus += TXTSearch_GotFocus;
            this.TXTSearch.KeyDown += TXTSearch_KeyDown;
            this.TXTSearch.LostFocus += TXTSearch_LostFocus;
            // 
            // BTNPrint
            // 
            this.BTNPrint.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.BTNPrint.Font = new System.Drawing.Font("Tahoma", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte(178));
            this.BTNPrint.Location = new System.Drawing.Point(12, 12);
            this.BTNPrint.Name = "BTNPrint";
            this.BTNPrint.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.BTNPrint.Size = new System.Drawing.Size(99, 29);
            this.BTNPrint.TabIndex = 19;
            this.BTNPrint.Text = "چاپ";
            this.BTNPrint.UseVisualStyleBackColor = true;
            this.BTNPrint.Click += BTNPrint_Click;
            // 
            // LBLBes
            // 
            this.LBLBes.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.LBLBes.Font = new System.Drawing.Font("Tahoma", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte(178));
            this.LBLBes.ForeColor = System.Drawing.Color.FromArgb(Conversions.ToInteger(Conversions.ToByte(0)), Conversions.ToInteger(Conversions.ToByte(192)), Conversions.ToInteger(Conversions.ToByte(0)));
            this.LBLBes.Location = new System.Drawing.Point(15, 402);
            this.LBLBes.Name = "LBLBes";
            this.LBLBes.Size = new System.Drawing.Size(144, 14);
            this.LBLBes.TabIndex = 28;
            this.LBLBes.Text = "------";
            // 
            // LBLBed
            // 
            this.LBLBed.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.LBLBed.Font = new System.Drawing.Font("Tahoma", 9.75f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte(178));
            this.LBLBed.ForeColor = System.Drawing.Color.Red;
            this.LBLBed.Location = new System.Drawing.Point(12, 381);
            this.LBLBed.Name = "LBLBed";
            this.LBLBed.Size = new System.Drawing.Size(147, 14);
            this.LBLBed.TabIndex = 27;
            this.LBLBed.Text = "------";
            // 
            // Label2
            // 
            this.Label2.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.Label2.AutoSize = true;
            this.Label2.Font = new System.Drawing.Font("Tahoma", 9.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte(178));
            this.Label2.ForeColor = System.Drawing.Color.FromArgb(Conversions.ToInteger(Conversions.ToByte(0)), Conversions.ToInteger(Conversions.ToByte(192)), Conversions.ToInteger(Conversions.ToByte(0)));
            this.Label2.Location = new System.Drawing.Point(168, 402);
            this.Label2.Name = "Label2";
            this.Label2.Size = new System.Drawing.Size(93, 14);
            this.Label2.TabIndex = 26;
            this.Label2.Text = "مجموع بستانکار :";
            // 
            // Label1
            // 
            this.Label1.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.Label1.AutoSize = true;
            this.Label1.Font = new System.Drawing.Font("Tahoma", 9.0f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, Conversions.ToByte(178));
            this.Label1.ForeColor = System.Drawing.Color.Red;
            this.Label1.Location = new System.Drawing.Point(168, 382);
            this.Label1.Name = "Label1";
            this.Label1.Size = new System.Drawing.Size(84, 14);
            this.Label1.TabIndex = 25;
            this.Label1.Text = "مجموع بدهکار :";
            // 
            // FRMRPT_TajmieTafsili
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(895, 428);
            this.Controls.Add(this.LBLBes);
            this.Controls.Add(this.LBLBed);
            this.Controls.Add(this.Label2);
            this.Controls.Add(this.Label1);
            this.Controls.Add(this.LBLSearch);
            this.Controls.Add(this.TXTSearch);
            this.Controls.Add(this.BTNPrint);
            this.Controls.Add(this.DGrid);
            this.Font = new System.Drawing.Font("Tahoma", 8.25f);
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.Name = "FRMRPT_TajmieTafsili";
            this.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "گزارش تجمعی حسابهای تفصیلی";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += FRMRPT_TajmieTafsili_FormClosing;
            this.Load += FRMRPT_TajmieTafsili_Load;
            this.KeyDown += FRMRPT_TajmieTafsili_KeyDown;
            ((System.ComponentModel.ISupportInitialize)this.DGrid).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.SPRPTTajmieTafsiliBindingSource).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        internal System.Windows.Forms.DataGridView DGrid;
        internal System.Windows.Forms.BindingSource SPRPTTajmieTafsiliBindingSource;
        internal System.Windows.Forms.Label LBLSearch;
        internal System.Windows.Forms.TextBox TXTSearch;
        internal System.Windows.Forms.Button BTNPrint;
        internal System.Windows.Forms.Label LBLBes;
        internal System.Windows.Forms.Label LBLBed;
        internal System.Windows.Forms.Label Label2;
        internal System.Windows.Forms.Label Label1;
        internal System.Windows.Forms.DataGridViewTextBoxColumn MoeinCodeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_MoeinGuid;
        private System.Windows.Forms.DataGridViewTextBoxColumn DG_TafsilGuid;
        private System.Windows.Forms.DataGridViewTextBoxColumn MoeinCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn MoeinNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn TafsilCodeDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn TafsilNameDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn CountFDDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DebitFDDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn CreditFDDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn CountTDDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGBed_T;
        private System.Windows.Forms.DataGridViewTextBoxColumn DGBes_T;
        private System.Windows.Forms.DataGridViewTextBoxColumn CountEDDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DebitEDDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn CreditEDDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn MoeinAccountDataGridViewTextBoxColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn TafsilAccountDataGridViewTextBoxColumn;
    }
}
