/*
 * Shows a small modal dialog with an up-down picker that displays only hours and minutes. The OK
 * button stores the picked value in Time as a 24-hour "HH:mm" string and closes with OK. The
 * cancel button or Escape closes with Cancel and leaves Time empty.
 */
using System.Drawing;
using System.Windows.Forms;
using FormCustom;

namespace AccountingUi.Setting
{
    /// <summary>
    /// Asks for one time of day; OK hands it back in Time as "HH:mm".
    /// </summary>
    public class frmSettingTime : AccountingBaseForm
    {
        private readonly DateTimePicker _picker = new DateTimePicker();

        public string Time { get; private set; } = "";

        public frmSettingTime(string contextGuid) : base(contextGuid)
        {
            Text = "زمان";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(240, 80);

            _picker.Format = DateTimePickerFormat.Custom;
            _picker.CustomFormat = "HH:mm";
            _picker.ShowUpDown = true;
            _picker.Location = new Point(12, 12);
            _picker.Width = 216;

            var ok = new Button { Text = "تایید", Location = new Point(12, 44) };
            // Time is set before the form closes, so the caller should read it only after
            // ShowDialog returns OK. For example, 9:05 PM becomes "21:05".
            ok.Click += (s, e) => { Time = _picker.Value.ToString("HH:mm"); DialogResult = DialogResult.OK; Close(); };
            var cancel = new Button { Text = "انصراف", Location = new Point(128, 44), DialogResult = DialogResult.Cancel };

            Controls.Add(_picker);
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
