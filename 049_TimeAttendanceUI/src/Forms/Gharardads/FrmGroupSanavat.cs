/*
 * Edits one seniority group in a dialog. The constructor builds the controls and starts
 * LoadDataAsync under a Waiter. LoadDataAsync either fetches the group by id or creates a new one,
 * then copies its name, description and active flag into the controls. BtnRegister_Click copies
 * the trimmed control values back into that same _cls object and saves it. The dialog closes with
 * OK only when the save returns true. _cls is shared by both methods, so Register does nothing
 * until loading has set it.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom.Cache;
using FormCustom.Waiting;
using Serilog;
using TimeAttendanceDAL.Dal.DALNENORGharardad;

namespace TimeAttendanceUI.Forms.Gharardads
{
    /// <summary>
    /// One seniority group (name, description, active), opened empty from the group list's Add and with the row's id
    /// from its Edit; OK once the group is saved. Written from the list's calls and the GroupSanavat it edits.
    /// </summary>
    public class FrmGroupSanavat : CacheBaseForm
    {
        /// <summary>
        /// Null until LoadDataAsync assigns it. It stays null if the fetch throws or is cancelled,
        /// and Register then returns without saving.
        /// </summary>
        private GroupSanavat _cls;
        private readonly TextBox TxtName = new TextBox { Location = new Point(12, 12), Width = 220 };
        private readonly TextBox TxtDesc = new TextBox { Location = new Point(12, 40), Width = 220 };
        private readonly CheckBox ChkSt = new CheckBox { Location = new Point(12, 68), Text = "فعال", Checked = true };
        private readonly Button BtnRegister = new Button { Location = new Point(170, 100), Size = new Size(100, 28), Text = "ثبت(F5)" };
        private readonly Button BtnCancel = new Button { Location = new Point(12, 100), Size = new Size(100, 28), Text = "لغـو(Esc)", DialogResult = DialogResult.Cancel };

        public FrmGroupSanavat(string contextGuid, short id = 0) : base(contextGuid)
        {
            // Any id above zero means editing an existing group, while the default 0 or a negative
            // value opens a new one.
            Text = id > 0 ? "ویرایش گروه سنوات" : "گروه سنوات جدید";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new Size(330, 140);
            Controls.Add(new Label { Text = "نام:", Location = new Point(240, 15), AutoSize = true });
            Controls.Add(new Label { Text = "شرح:", Location = new Point(240, 43), AutoSize = true });
            Controls.AddRange(new Control[] { TxtName, TxtDesc, ChkSt, BtnRegister, BtnCancel });
            // Enter clicks Register and Esc clicks Cancel, whose DialogResult closes the dialog
            // without saving.
            AcceptButton = BtnRegister;
            CancelButton = BtnCancel;
            BtnRegister.Click += BtnRegister_Click;
            // The Waiter is discarded, and the load starts here, inside the constructor.
            _ = new Waiter("بارگذاری داده", this, LoadDataAsync(id));
        }

        private async Task LoadDataAsync(short id)
        {
            try
            {
                // For id 0 nothing is awaited, so the new group is created and the controls are
                // filled before the constructor returns.
                _cls = id > 0 ? await GroupSanavat.GetAsync(ContextGuid, id, Token) : new GroupSanavat(ContextGuid);
                TxtName.Text = _cls.Name;
                TxtDesc.Text = _cls.Desc;
                ChkSt.Checked = _cls.ST;
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async void BtnRegister_Click(object sender, EventArgs e)
        {
            try
            {
                if (_cls == null) return;
                _cls.Name = PacketParser.Text.FixString(TxtName.Text.Trim());
                _cls.Desc = TxtDesc.Text.Trim();
                _cls.ST = ChkSt.Checked;
                // A false result leaves the dialog open with the typed values, so the user can try
                // again or cancel.
                if (!await _cls.SaveAsync(Token)) return;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
    }
}
