using System;
using System.Drawing;
using System.Windows.Forms;
using AccountingDal.SqlServerMaliYearClass;
using FormCustom.CurrencyTextBox;

namespace AccountingUi.WizardForms.New_Version
{
    /// <summary>
    /// Asks the period of a new fiscal year (frmMaliYearMain asks it for PishKhanBazaryab): the
    /// start and end dates in Shamsi, read back by the caller from TXTStartDore and TXTEndDore.
    /// It opens with the year's dates, or a year from today when it has none, and closes with OK
    /// only when the end falls after the start.
    /// </summary>
    public class frmSelectMaliYearDate : Form
    {
        internal DateBoxFa TXTStartDore;
        internal DateBoxFa TXTEndDore;
        private readonly Button _btnOk;
        private readonly Button _btnCancel;

        public frmSelectMaliYearDate(SqlMaliYears maliYear)
        {
            var start = maliYear?.StartDateSanad ?? DateTime.Today;
            var end = maliYear?.EndDateSanad ?? start.AddYears(1).AddDays(-1);

            TXTStartDore = new DateBoxFa { Location = new Point(20, 16), Size = new Size(120, 24) };
            TXTEndDore = new DateBoxFa { Location = new Point(20, 50), Size = new Size(120, 24) };
            var lblStart = new Label { Text = "شروع دوره", Location = new Point(150, 19), AutoSize = true };
            var lblEnd = new Label { Text = "پایان دوره", Location = new Point(150, 53), AutoSize = true };
            _btnOk = new Button { Text = "تایید", Location = new Point(130, 90), Size = new Size(90, 28) };
            _btnCancel = new Button { Text = "انصراف", Location = new Point(20, 90), Size = new Size(90, 28), DialogResult = DialogResult.Cancel };

            SuspendLayout();
            Controls.AddRange(new Control[] { TXTStartDore, TXTEndDore, lblStart, lblEnd, _btnOk, _btnCancel });
            ClientSize = new Size(240, 130);
            Font = new Font("Tahoma", 8.25F);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            Text = "تاریخ دوره مالی";
            AcceptButton = _btnOk;
            CancelButton = _btnCancel;
            ResumeLayout(false);

            TXTStartDore.MiladiDate = start;
            TXTEndDore.MiladiDate = end;
            _btnOk.Click += BtnOk_Click;
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            if (TXTEndDore.MiladiDate.Date <= TXTStartDore.MiladiDate.Date)
            {
                MessageBox.Show(this, "تاریخ پایان دوره باید بعد از تاریخ شروع باشد", "خطا",
                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1,
                    MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading);
                return;
            }

            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
