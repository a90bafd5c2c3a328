using System;
using System.Drawing;
using System.Windows.Forms;
using EntityCache.Business.Accounting;
using FormCustom.Cache;

namespace TimeAttendanceUI.Forms.Person
{
    /// <summary>
    /// A person's password for the attendance web portal (the person window's password button): typed twice, kept only
    /// as its hash salted with the person's guid (HashPassword), as the cashiers' passwords are. OK closes with OK when
    /// both boxes agree and are not empty.
    /// </summary>
    public class frmHashedPassword : CacheBaseForm
    {
        private readonly Guid _personGuid;
        private readonly TextBox _txtPassword = new TextBox { UseSystemPasswordChar = true, Dock = DockStyle.Top };
        private readonly TextBox _txtRepeat = new TextBox { UseSystemPasswordChar = true, Dock = DockStyle.Top };

        public byte[] HashPassword { get; private set; }

        public frmHashedPassword(string contextGuid, Guid personGuid) : base(contextGuid)
        {
            _personGuid = personGuid;
            Text = "[رمز عبور]";
            RightToLeft = RightToLeft.Yes;
            Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(300, 130);
            var btnOk = new Button { Text = "[ثبت]", Dock = DockStyle.Bottom, Height = 30 };
            btnOk.Click += BtnOk_Click;
            AcceptButton = btnOk;
            Controls.Add(btnOk);
            Controls.Add(_txtRepeat);
            Controls.Add(new Label { Text = "[تکرار رمز عبور]", Dock = DockStyle.Top });
            Controls.Add(_txtPassword);
            Controls.Add(new Label { Text = "[رمز عبور]", Dock = DockStyle.Top });
        }

        private void BtnOk_Click(object sender, EventArgs e)
        {
            if (_txtPassword.Text.Length == 0 || _txtPassword.Text != _txtRepeat.Text)
            {
                MessageBox.Show(this, "[رمز عبور و تکرار آن یکسان نیست]");
                return;
            }
            HashPassword = CashierBusiness.CalcHashedPassword(_txtPassword.Text, _personGuid);
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
