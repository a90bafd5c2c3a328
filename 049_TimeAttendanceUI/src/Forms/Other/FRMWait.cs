using System.Drawing;
using System.Windows.Forms;
using FormCustom;

namespace TimeAttendanceUI.Forms.Other
{
    /// <summary>
    /// The notice the fiscal-year window keeps on top while the opened year's database is rebuilt; it closes when
    /// the rebuild returns.
    /// </summary>
    public class FRMWait : BaseForm
    {
        private readonly Label _label = new Label
        {
            Dock = DockStyle.Fill,
            Text = "در حال بازسازی اطلاعات، لطفا صبر کنید ...",
            TextAlign = System.Drawing.ContentAlignment.MiddleCenter,
            Font = new Font("Tahoma", 10F, FontStyle.Bold)
        };

        public FRMWait(string contextGuid) : base(contextGuid)
        {
            Controls.Add(_label);
            ClientSize = new Size(360, 90);
            FormBorderStyle = FormBorderStyle.None;
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterScreen;
            Name = "FRMWait";
            Show();
        }
    }
}
