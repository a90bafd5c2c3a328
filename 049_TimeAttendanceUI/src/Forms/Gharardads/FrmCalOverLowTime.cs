using System.Drawing;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.DALNENORGharardad;
using TimeAttendanceDAL.Settings;

namespace TimeAttendanceUI.Forms.Gharardads
{
    /// <summary>
    /// The hourly rates of a contract (written for this build from the contract window's calls, no part held it):
    /// from the pay of an hour with seniority and the settings' coefficients, as the window's Space key fills each
    /// box, the rates of overtime, Friday and holiday work and of short time; the user may change them, OK (F5)
    /// hands them back through GetPriceEzafe, GetPriceFriday, GetPriceTatil and GetPriceLow.
    /// </summary>
    public class FrmCalOverLowTime : FormCustom.FormExtention
    {
        private readonly NumericUpDown _ezafe = Box(), _friday = Box(), _tatil = Box(), _low = Box();
        internal readonly Button BtnAccept = new Button { Text = "[ثبت] (F5)" };

        public FrmCalOverLowTime(string contextGuid, GharardadNew gharardad) : base(contextGuid)
        {
            Text = "[محاسبه نرخ اضافه کار و کسر کار]";
            RightToLeft = RightToLeft.Yes;
            ClientSize = new Size(360, 170);
            StartPosition = FormStartPosition.CenterParent;
            var settings = TimeAttendanceSettings.GeTimeAttendanceSettings(contextGuid);
            decimal hour = gharardad.SalaryOneHourWithBaseSanavat;
            AddRow(0, "[اضافه کار]:", _ezafe, hour * (settings.ZaribEzafeDay + 100) / 100);
            AddRow(1, "[جمعه کاری]:", _friday, hour * (settings.ZaribFriday + 100) / 100);
            AddRow(2, "[تعطیل کاری]:", _tatil, hour * (settings.ZaribTatil + 100) / 100);
            AddRow(3, "[کسر کار]:", _low, hour);
            BtnAccept.SetBounds(12, 130, 100, 28);
            BtnAccept.Click += (s, e) => Accept();
            Controls.Add(BtnAccept);
            OK_Click += (s, e) => Accept();
            Cancel_Click += BtnCancel_Click;
        }

        private static NumericUpDown Box() => new NumericUpDown { Maximum = decimal.MaxValue, ThousandsSeparator = true };

        private void AddRow(int row, string caption, NumericUpDown box, decimal value)
        {
            Controls.Add(new Label { Text = caption, Bounds = new Rectangle(240, 12 + row * 28, 110, 22) });
            box.SetBounds(12, 12 + row * 28, 220, 22);
            box.Value = decimal.Round(value);
            Controls.Add(box);
        }

        private void Accept()
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        public decimal GetPriceEzafe() => _ezafe.Value;
        public decimal GetPriceFriday() => _friday.Value;
        public decimal GetPriceTatil() => _tatil.Value;
        public decimal GetPriceLow() => _low.Value;
    }
}
