using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using TimeAttendanceDAL.View.Salary;

namespace TimeAttendanceUI.Forms.Bimeh;

partial class FrmInsuranceList
{
    private System.ComponentModel.IContainer components;
    private PanelEx panelEx1;
    internal DataGridViewX DGrid;
    private ButtonX BtnPrint;
    private BindingSource insuranceBindingSource;
    private ButtonX BtnDiskette;
    private LabelX labelX2;
    private DataGridViewTextBoxColumn DGFishId;
    private DataGridViewTextBoxColumn workingCodeDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn fullNameDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn insuranceNoDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn salaryOnMonthDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn DgAdvantagesMonthly;
    private DataGridViewTextBoxColumn totalWagesMonthlyBenefitsDataGridViewTextBoxColumn;
    private DataGridViewTextBoxColumn UnemploymentInsurance;
    private DataGridViewTextBoxColumn EmployerInsurance;
    private DataGridViewTextBoxColumn PremiumInsured;
    private DataGridViewTextBoxColumn PayTaminGov;

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        DataGridViewCellStyle alternatingRowStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle defaultCellStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle salaryOnMonthStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle advantagesMonthlyStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle totalWagesStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle unemploymentStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle employerStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle premiumInsuredStyle = new DataGridViewCellStyle();
        DataGridViewCellStyle payTaminGovStyle = new DataGridViewCellStyle();
        this.panelEx1 = new PanelEx();
        this.labelX2 = new LabelX();
        this.DGrid = new DataGridViewX();
        this.DGFishId = new DataGridViewTextBoxColumn();
        this.workingCodeDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        this.fullNameDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        this.insuranceNoDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        this.salaryOnMonthDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        this.DgAdvantagesMonthly = new DataGridViewTextBoxColumn();
        this.totalWagesMonthlyBenefitsDataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
        this.UnemploymentInsurance = new DataGridViewTextBoxColumn();
        this.EmployerInsurance = new DataGridViewTextBoxColumn();
        this.PremiumInsured = new DataGridViewTextBoxColumn();
        this.PayTaminGov = new DataGridViewTextBoxColumn();
        this.insuranceBindingSource = new BindingSource(this.components);
        this.BtnDiskette = new ButtonX();
        this.BtnPrint = new ButtonX();
        this.panelEx1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.DGrid)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.insuranceBindingSource)).BeginInit();
        this.SuspendLayout();
        // 
        // panelEx1
        // 
        this.panelEx1.CanvasColor = SystemColors.Control;
        this.panelEx1.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
        this.panelEx1.Controls.Add(this.labelX2);
        this.panelEx1.Controls.Add(this.DGrid);
        this.panelEx1.Controls.Add(this.BtnDiskette);
        this.panelEx1.Controls.Add(this.BtnPrint);
        this.panelEx1.DisabledBackColor = Color.Empty;
        this.panelEx1.Dock = DockStyle.Fill;
        this.panelEx1.Location = new Point(0, 0);
        this.panelEx1.Name = "panelEx1";
        this.panelEx1.Size = new Size(871, 474);
        this.panelEx1.Style.Alignment = StringAlignment.Center;
        this.panelEx1.Style.BackColor1.ColorSchemePart = eColorSchemePart.PanelBackground;
        this.panelEx1.Style.BackColor2.ColorSchemePart = eColorSchemePart.PanelBackground2;
        this.panelEx1.Style.Border = eBorderType.SingleLine;
        this.panelEx1.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
        this.panelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
        this.panelEx1.Style.GradientAngle = 90;
        this.panelEx1.TabIndex = 0;
        // 
        // labelX2
        // 
        this.labelX2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.labelX2.BackgroundStyle.CornerType = eCornerType.Square;
        this.labelX2.Font = new Font("Tahoma", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
        this.labelX2.ForeColor = Color.DarkRed;
        this.labelX2.Location = new Point(301, 429);
        this.labelX2.Name = "labelX2";
        this.labelX2.Size = new Size(559, 33);
        this.labelX2.TabIndex = 23;
        this.labelX2.Text = "[کارکنانی که حق بیمه آنها صفر شده است احتمالاٌ در قرارداد آنها بیمه بعنوان کسورات در نظر گرفته نشده است.]";
        // 
        // DGrid
        // 
        this.DGrid.AllowUserToAddRows = false;
        this.DGrid.AllowUserToDeleteRows = false;
        this.DGrid.AllowUserToResizeRows = false;
        alternatingRowStyle.BackColor = Color.FromArgb(255, 255, 192);
        this.DGrid.AlternatingRowsDefaultCellStyle = alternatingRowStyle;
        this.DGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.DGrid.AutoGenerateColumns = false;
        this.DGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.DGrid.Columns.AddRange(new DataGridViewColumn[] {
            this.DGFishId,
            this.workingCodeDataGridViewTextBoxColumn,
            this.fullNameDataGridViewTextBoxColumn,
            this.insuranceNoDataGridViewTextBoxColumn,
            this.salaryOnMonthDataGridViewTextBoxColumn,
            this.DgAdvantagesMonthly,
            this.totalWagesMonthlyBenefitsDataGridViewTextBoxColumn,
            this.UnemploymentInsurance,
            this.EmployerInsurance,
            this.PremiumInsured,
            this.PayTaminGov});
        this.DGrid.DataSource = this.insuranceBindingSource;
        defaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
        defaultCellStyle.BackColor = SystemColors.Window;
        defaultCellStyle.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(178)));
        defaultCellStyle.ForeColor = SystemColors.ControlText;
        defaultCellStyle.SelectionBackColor = SystemColors.Highlight;
        defaultCellStyle.SelectionForeColor = SystemColors.ControlText;
        defaultCellStyle.WrapMode = DataGridViewTriState.False;
        this.DGrid.DefaultCellStyle = defaultCellStyle;
        this.DGrid.GridColor = Color.FromArgb(208, 215, 229);
        this.DGrid.Location = new Point(10, 12);
        this.DGrid.MultiSelect = false;
        this.DGrid.Name = "DGrid";
        this.DGrid.ReadOnly = true;
        this.DGrid.RowHeadersVisible = false;
        this.DGrid.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
        this.DGrid.Size = new Size(850, 411);
        this.DGrid.TabIndex = 17;
        // 
        // DGFishId
        // 
        this.DGFishId.DataPropertyName = "FishId";
        this.DGFishId.HeaderText = "FishId";
        this.DGFishId.Name = "DGFishId";
        this.DGFishId.ReadOnly = true;
        this.DGFishId.Visible = false;
        // 
        // workingCodeDataGridViewTextBoxColumn
        // 
        this.workingCodeDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        this.workingCodeDataGridViewTextBoxColumn.DataPropertyName = "WorkingCode";
        this.workingCodeDataGridViewTextBoxColumn.HeaderText = "[کد]";
        this.workingCodeDataGridViewTextBoxColumn.MinimumWidth = 50;
        this.workingCodeDataGridViewTextBoxColumn.Name = "workingCodeDataGridViewTextBoxColumn";
        this.workingCodeDataGridViewTextBoxColumn.ReadOnly = true;
        this.workingCodeDataGridViewTextBoxColumn.Visible = false;
        // 
        // fullNameDataGridViewTextBoxColumn
        // 
        this.fullNameDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
        this.fullNameDataGridViewTextBoxColumn.DataPropertyName = "FullName";
        this.fullNameDataGridViewTextBoxColumn.HeaderText = "[نام و نام خانوادگی]";
        this.fullNameDataGridViewTextBoxColumn.MinimumWidth = 100;
        this.fullNameDataGridViewTextBoxColumn.Name = "fullNameDataGridViewTextBoxColumn";
        this.fullNameDataGridViewTextBoxColumn.ReadOnly = true;
        // 
        // insuranceNoDataGridViewTextBoxColumn
        // 
        this.insuranceNoDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        this.insuranceNoDataGridViewTextBoxColumn.DataPropertyName = "InsuranceNo";
        this.insuranceNoDataGridViewTextBoxColumn.HeaderText = "[شماره بیمه]";
        this.insuranceNoDataGridViewTextBoxColumn.MinimumWidth = 90;
        this.insuranceNoDataGridViewTextBoxColumn.Name = "insuranceNoDataGridViewTextBoxColumn";
        this.insuranceNoDataGridViewTextBoxColumn.ReadOnly = true;
        this.insuranceNoDataGridViewTextBoxColumn.Width = 90;
        // 
        // salaryOnMonthDataGridViewTextBoxColumn
        // 
        this.salaryOnMonthDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        this.salaryOnMonthDataGridViewTextBoxColumn.DataPropertyName = "SalaryOnMonth";
        salaryOnMonthStyle.Format = "N0";
        salaryOnMonthStyle.NullValue = null;
        this.salaryOnMonthDataGridViewTextBoxColumn.DefaultCellStyle = salaryOnMonthStyle;
        this.salaryOnMonthDataGridViewTextBoxColumn.HeaderText = "[دستمزد ماهانه]";
        this.salaryOnMonthDataGridViewTextBoxColumn.MinimumWidth = 150;
        this.salaryOnMonthDataGridViewTextBoxColumn.Name = "salaryOnMonthDataGridViewTextBoxColumn";
        this.salaryOnMonthDataGridViewTextBoxColumn.ReadOnly = true;
        this.salaryOnMonthDataGridViewTextBoxColumn.Width = 150;
        // 
        // DgAdvantagesMonthly
        // 
        this.DgAdvantagesMonthly.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        this.DgAdvantagesMonthly.DataPropertyName = "AdvantagesMonthly";
        advantagesMonthlyStyle.Format = "N0";
        this.DgAdvantagesMonthly.DefaultCellStyle = advantagesMonthlyStyle;
        this.DgAdvantagesMonthly.HeaderText = "[مزایای ماهانه مشمول]";
        this.DgAdvantagesMonthly.MinimumWidth = 150;
        this.DgAdvantagesMonthly.Name = "DgAdvantagesMonthly";
        this.DgAdvantagesMonthly.ReadOnly = true;
        this.DgAdvantagesMonthly.Width = 150;
        // 
        // totalWagesMonthlyBenefitsDataGridViewTextBoxColumn
        // 
        this.totalWagesMonthlyBenefitsDataGridViewTextBoxColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        this.totalWagesMonthlyBenefitsDataGridViewTextBoxColumn.DataPropertyName = "TotalWagesMonthlyBenefits";
        totalWagesStyle.Format = "N0";
        totalWagesStyle.NullValue = null;
        this.totalWagesMonthlyBenefitsDataGridViewTextBoxColumn.DefaultCellStyle = totalWagesStyle;
        this.totalWagesMonthlyBenefitsDataGridViewTextBoxColumn.HeaderText = "[حقوق مشمول بیمه]";
        this.totalWagesMonthlyBenefitsDataGridViewTextBoxColumn.MinimumWidth = 150;
        this.totalWagesMonthlyBenefitsDataGridViewTextBoxColumn.Name = "totalWagesMonthlyBenefitsDataGridViewTextBoxColumn";
        this.totalWagesMonthlyBenefitsDataGridViewTextBoxColumn.ReadOnly = true;
        this.totalWagesMonthlyBenefitsDataGridViewTextBoxColumn.Width = 150;
        // 
        // UnemploymentInsurance
        // 
        this.UnemploymentInsurance.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        this.UnemploymentInsurance.DataPropertyName = "UnemploymentInsurance";
        unemploymentStyle.Format = "N2";
        unemploymentStyle.NullValue = null;
        this.UnemploymentInsurance.DefaultCellStyle = unemploymentStyle;
        this.UnemploymentInsurance.HeaderText = "[حق ییمه بیکاری]";
        this.UnemploymentInsurance.MinimumWidth = 120;
        this.UnemploymentInsurance.Name = "UnemploymentInsurance";
        this.UnemploymentInsurance.ReadOnly = true;
        this.UnemploymentInsurance.Width = 120;
        // 
        // EmployerInsurance
        // 
        this.EmployerInsurance.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        this.EmployerInsurance.DataPropertyName = "EmployerInsurance";
        employerStyle.Format = "N2";
        employerStyle.NullValue = null;
        this.EmployerInsurance.DefaultCellStyle = employerStyle;
        this.EmployerInsurance.HeaderText = "[حق بیمه سهم کارفرما]";
        this.EmployerInsurance.MinimumWidth = 120;
        this.EmployerInsurance.Name = "EmployerInsurance";
        this.EmployerInsurance.ReadOnly = true;
        this.EmployerInsurance.Width = 124;
        // 
        // PremiumInsured
        // 
        this.PremiumInsured.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        this.PremiumInsured.DataPropertyName = "PremiumInsured";
        premiumInsuredStyle.Format = "N2";
        premiumInsuredStyle.NullValue = null;
        this.PremiumInsured.DefaultCellStyle = premiumInsuredStyle;
        this.PremiumInsured.HeaderText = "[حق بیمه سهم کارگر]";
        this.PremiumInsured.MinimumWidth = 120;
        this.PremiumInsured.Name = "PremiumInsured";
        this.PremiumInsured.ReadOnly = true;
        this.PremiumInsured.Width = 120;
        // 
        // PayTaminGov
        // 
        this.PayTaminGov.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
        this.PayTaminGov.DataPropertyName = "PayTaminGov";
        payTaminGovStyle.Format = "N2";
        payTaminGovStyle.NullValue = null;
        this.PayTaminGov.DefaultCellStyle = payTaminGovStyle;
        this.PayTaminGov.HeaderText = "[پرداختی به تامین اجتماعی]";
        this.PayTaminGov.MinimumWidth = 200;
        this.PayTaminGov.Name = "PayTaminGov";
        this.PayTaminGov.ReadOnly = true;
        this.PayTaminGov.Width = 200;
        // 
        // insuranceBindingSource
        // 
        this.insuranceBindingSource.DataSource = typeof(Insurance);
        // 
        // BtnDiskette
        // 
        this.BtnDiskette.AccessibleRole = AccessibleRole.PushButton;
        this.BtnDiskette.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.BtnDiskette.ColorTable = eButtonColor.OrangeWithBackground;
        this.BtnDiskette.Image = Properties.Resources.Diskette1;
        this.BtnDiskette.ImagePosition = eImagePosition.Right;
        this.BtnDiskette.ImageTextSpacing = 2;
        this.BtnDiskette.Location = new Point(154, 429);
        this.BtnDiskette.Name = "BtnDiskette";
        this.BtnDiskette.RightToLeft = RightToLeft.Yes;
        this.BtnDiskette.Size = new Size(141, 33);
        this.BtnDiskette.Style = eDotNetBarStyle.StyleManagerControlled;
        this.BtnDiskette.TabIndex = 18;
        this.BtnDiskette.Text = "  [فایل خروجی بیمه]";
        this.BtnDiskette.TextAlignment = eButtonTextAlignment.Left;
        this.BtnDiskette.Click += new System.EventHandler(this.BtnDiskette_Click);
        // 
        // BtnPrint
        // 
        this.BtnPrint.AccessibleRole = AccessibleRole.PushButton;
        this.BtnPrint.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.BtnPrint.ColorTable = eButtonColor.OrangeWithBackground;
        this.BtnPrint.Image = Properties.Resources.printer_green;
        this.BtnPrint.ImagePosition = eImagePosition.Right;
        this.BtnPrint.ImageTextSpacing = 2;
        this.BtnPrint.Location = new Point(10, 429);
        this.BtnPrint.Name = "BtnPrint";
        this.BtnPrint.RightToLeft = RightToLeft.Yes;
        this.BtnPrint.Size = new Size(138, 33);
        this.BtnPrint.Style = eDotNetBarStyle.StyleManagerControlled;
        this.BtnPrint.TabIndex = 19;
        this.BtnPrint.Text = "  [چاپ] (Ctrl+P)";
        this.BtnPrint.TextAlignment = eButtonTextAlignment.Left;
        this.BtnPrint.Click += new System.EventHandler(this.BtnPrint_Click);
        // 
        // FrmInsuranceList
        // 
        this.AutoScaleDimensions = new SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.ClientSize = new Size(871, 474);
        this.Controls.Add(this.panelEx1);
        this.MinimumSize = new Size(880, 397);
        this.Name = "FrmInsuranceList";
        this.StartPosition = FormStartPosition.CenterScreen;
        this.Text = "[گزارش لیست بیمه]";
        this.WindowState = FormWindowState.Maximized;
        this.Load += new System.EventHandler(this.FrmInsuranceList_Load);
        this.KeyDown += new KeyEventHandler(this.InsuranceList_KeyDown);
        this.panelEx1.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)(this.DGrid)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.insuranceBindingSource)).EndInit();
        this.ResumeLayout(false);
    }
}
