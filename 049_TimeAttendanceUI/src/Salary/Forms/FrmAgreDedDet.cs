/*
 * Shows one agreed deduction's instalments, read-only. The grid is bound to the deduction's
 * AgreedDeductionDets list, and a two-line header above it gives the person, the account, the
 * payable amount and the remainder. Nothing is loaded from the database here; everything comes
 * from the object passed in.
 */
using System.Drawing;
using System.Windows.Forms;
using FormCustom;
using TimeAttendanceDAL.Dal.Salary;

namespace TimeAttendanceUI.Salary.Forms
{
    /// <summary>
    /// The instalments of one agreed deduction (the deduction list's other-button): each pay slip's month and the
    /// amount taken, under the person, the account, the amount payable and what remains.
    /// </summary>
    public class FrmAgreDedDet : BaseForm
    {
        public FrmAgreDedDet(string contextGuid, AgreedDeduction agreedDeduction) : base(contextGuid)
        {
            Name = nameof(FrmAgreDedDet);
            Text = "اقساط کسور توافقی";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(520, 360);
            // AutoGenerateColumns is off, so only the three columns added below appear, whatever
            // other properties the instalment objects have.
            var grid = new DataGridView
            {
                Name = "DGrid", Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AutoGenerateColumns = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "MonthYear", DataPropertyName = nameof(AgreedDeductionDet.MonthYear), HeaderText = "ماه" });
            // "N0" shows amounts as whole numbers with group separators, for example 250000 as
            // "250,000".
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Price", DataPropertyName = nameof(AgreedDeductionDet.Price), HeaderText = "مبلغ قسط", DefaultCellStyle = { Format = "N0" } });
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Remnant", DataPropertyName = nameof(AgreedDeductionDet.Remnant), HeaderText = "مانده", DefaultCellStyle = { Format = "N0" } });
            grid.DataSource = agreedDeduction.AgreedDeductionDets;
            // Its text has two lines: person and account name on the first, then payable amount
            // and remainder formatted with N0.
            var header = new Label
            {
                Name = "LblHeader", Dock = DockStyle.Top, Height = 40,
                Text = $"{agreedDeduction.PersonName} - {agreedDeduction.HesabTitle}\r\nمبلغ: {agreedDeduction.AmountPayable:N0}   مانده: {agreedDeduction.Remined:N0}"
            };
            // The Fill grid is added before the Top header, so the header is docked first and the
            // grid fills only the space left below it.
            Controls.Add(grid);
            Controls.Add(header);
        }
    }
}
