using Internet_UpdateOrgin.Classes;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Internet_UpdateOrgin
{
    /// <summary>
    /// Asks until when an update is put off (FRMSettings' "do not update" boxes) and keeps that date under the
    /// given registry value, which SettingsUtilities reads.
    /// </summary>
    public class FrmSelectNextDate : Form
    {
        private readonly string valueName;
        private Label LblDate;
        private DateTimePicker DtpNextDate;
        private Button BtnOk;
        private Button BtnExit;

        public FrmSelectNextDate(string valueName)
        {
            this.valueName = valueName;
            InitializeComponent();
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            Utilities.SetDate(@"HKEY_CURRENT_USER\Software\Telvebex", valueName, DtpNextDate.Value.Date);
            Close();
        }

        private void BtnExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            LblDate = new Label { Text = "بروزرسانی تا این تاریخ انجام نشود", Location = new Point(12, 15), Size = new Size(260, 20) };
            DtpNextDate = new DateTimePicker { Location = new Point(12, 40), Size = new Size(260, 22), MinDate = DateTime.Today, Value = DateTime.Today.AddDays(7) };
            BtnOk = new Button { Text = "تایید", Location = new Point(116, 75), Size = new Size(75, 27) };
            BtnExit = new Button { Text = "انصراف", Location = new Point(197, 75), Size = new Size(75, 27) };
            BtnOk.Click += BtnOk_Click;
            BtnExit.Click += BtnExit_Click;
            ClientSize = new Size(284, 114);
            Controls.AddRange(new Control[] { LblDate, DtpNextDate, BtnOk, BtnExit });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            Text = "تاریخ بروزرسانی بعدی";
        }
    }
}
