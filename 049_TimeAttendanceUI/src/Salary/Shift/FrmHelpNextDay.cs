using System.Drawing;
using System.Windows.Forms;
using FormCustom;

namespace TimeAttendanceUI.Salary.Shift
{
    /// <summary>
    /// The shift windows' help box: shows the help text that the caller gathered under the given
    /// title (Friday work, next-day punches, rest time, fines, lateness).
    /// </summary>
    public class FrmHelpNextDay : BaseForm
    {
        public FrmHelpNextDay(string contextGuid, string text, string title) : base(contextGuid)
        {
            Text = PacketParser.Utilities.GetTranslate(title);
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(520, 260);
            var txtHelp = new TextBox
            {
                Name = "TxtHelp",
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Vertical,
                Dock = DockStyle.Fill,
                Text = PacketParser.Utilities.GetTranslate(text)
            };
            var btnClose = new Button { Name = "BtnClose", Text = "بستن", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            Controls.Add(txtHelp);
            Controls.Add(btnClose);
            AcceptButton = btnClose;
        }
    }
}
