/*
 * Edits one day line of a shift in a dialog: the constructor lays out the controls, fills them
 * from the given ShiftDet and starts loading the shift codings in the background. Accept checks
 * the input and only then writes it back into that same ShiftDet, which the caller reads as
 * ClsShiftDet after an OK result. The coding list arrives after the form is shown. Its entry that
 * matches the line's ShiftCodingId is selected at that point, so until the load finishes no coding
 * is selected.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom;
using FormCustom.Waiting;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Attendance;
using Serilog;
using TimeAttendanceDAL.Dal.DALNENORShift;
using TimeAttendanceDAL.Utility;
using Utilities = PacketParser.Utilities;

namespace TimeAttendanceUI.Salary.Shift
{
    /// <summary>
    /// One day line of a shift (FrmShift's add and edit): its shift coding (the hours), the weekdays it covers, how
    /// Friday counts, its date range and description. OK gives the line in ClsShiftDet.
    /// </summary>
    public class FrmShiftDet : BaseForm
    {
        /// <summary>
        /// The object passed in (or a new one for an add), not a copy. Accept changes it in place,
        /// and Cancel leaves it as it was.
        /// </summary>
        public ShiftDet ClsShiftDet { get; }

        private readonly ComboBox _cmbCoding = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 260 };
        private readonly ComboBox _cmbFriType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 260 };
        /// <summary>
        /// Seven boxes in Persian week order, Saturday to Friday. Both the constructor and Accept
        /// map index 0..6 to Sat, Sun, Mon, Tue, Wed, Tur, Fri, so this order must not change.
        /// </summary>
        private readonly CheckBox[] _days =
            new[] { "شنبه", "یکشنبه", "دوشنبه", "سه شنبه", "چهارشنبه", "پنجشنبه", "جمعه" }
                .Select(p => new CheckBox { Text = p, AutoSize = true }).ToArray();
        private readonly MaskedTextBox _txtStart = new MaskedTextBox { Mask = "0000/00/00", Width = 100 };
        private readonly MaskedTextBox _txtFinish = new MaskedTextBox { Mask = "0000/00/00", Width = 100 };
        private readonly TextBox _txtDesc = new TextBox { Width = 260 };

        public FrmShiftDet(string contextGuid, Font font) : this(contextGuid, font, new ShiftDet(contextGuid))
        {
        }

        public FrmShiftDet(string contextGuid, Font font, ShiftDet shiftDet) : base(contextGuid)
        {
            try
            {
                ClsShiftDet = shiftDet;
                Text = "نوع تردد شیفت";
                RightToLeft = RightToLeft.Yes;
                StartPosition = FormStartPosition.CenterParent;
                if (font != null) Font = font;
                var panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, WrapContents = false };
                panel.Controls.Add(new Label { Text = "نوع تردد (ساعت ورود و خروج)", AutoSize = true });
                panel.Controls.Add(_cmbCoding);
                var days = new FlowLayoutPanel { Size = new Size(470, 28) };
                days.Controls.AddRange(_days);
                panel.Controls.Add(days);
                panel.Controls.Add(new Label { Text = "نوع جمعه", AutoSize = true });
                // The list holds every FriDayType value. This is why the later SelectedItem
                // assignment and the cast back to FriDayType in Accept work.
                _cmbFriType.DataSource = Enum.GetValues(typeof(ShiftDet.FriDayType));
                panel.Controls.Add(_cmbFriType);
                panel.Controls.Add(new Label { Text = "از تاریخ / تا تاریخ", AutoSize = true });
                var dates = new FlowLayoutPanel { Size = new Size(230, 30) };
                dates.Controls.Add(_txtStart);
                dates.Controls.Add(_txtFinish);
                panel.Controls.Add(dates);
                panel.Controls.Add(new Label { Text = "توضیحات", AutoSize = true });
                panel.Controls.Add(_txtDesc);
                var buttons = new FlowLayoutPanel { Size = new Size(230, 36) };
                var btnAccept = new Button { Text = "تایید (F5)", AutoSize = true };
                var btnCancel = new Button { Text = "انصراف", AutoSize = true, DialogResult = DialogResult.Cancel };
                btnAccept.Click += BtnAccept_Click;
                buttons.Controls.Add(btnAccept);
                buttons.Controls.Add(btnCancel);
                panel.Controls.Add(buttons);
                Controls.Add(panel);
                // Measured only after every control is in the panel. The extra 12 pixels leave a
                // margin around the panel.
                ClientSize = panel.PreferredSize + new System.Drawing.Size(12, 12);
                AcceptButton = btnAccept;
                CancelButton = btnCancel;

                // Same order as _days, so flags[i] fills the box at the same index.
                var flags = new[] { shiftDet.Sat, shiftDet.Sun, shiftDet.Mon, shiftDet.Tue, shiftDet.Wed, shiftDet.Tur, shiftDet.Fri };
                for (var i = 0; i < _days.Length; i++) _days[i].Checked = flags[i];
                _cmbFriType.SelectedItem = shiftDet.FriType;
                _txtStart.Text = shiftDet.DateStartCalture;
                _txtFinish.Text = shiftDet.DateFinishCalture;
                _txtDesc.Text = shiftDet.Description;
                // The Waiter is not awaited, so the constructor returns at once and the codings
                // are bound later by LoadCodingsAsync.
                _ = new Waiter("بارگذاری داده", this, LoadCodingsAsync(default));
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        private async Task LoadCodingsAsync(CancellationToken token)
        {
            try
            {
                // Gets codings of every shift type (TypeShiftEnumType.All), not only one kind.
                var codings = await ShiftCodeing.GetAllAsync(ContextGuid, TypeShiftEnumType.All, token);
                // The await may resume off the UI thread, so the binding goes through Invoke.
                Invoke(new Action(() =>
                {
                    _cmbCoding.DisplayMember = nameof(ShiftCodeing.NameShiftCodeing);
                    _cmbCoding.DataSource = codings;
                    // FirstOrDefault gives null when no coding has the line's id, for example on a
                    // new line. The combo then has no selection, and Accept refuses until one is
                    // picked.
                    _cmbCoding.SelectedItem = codings.FirstOrDefault(p => p.Id == ClsShiftDet.ShiftCodingId);
                }));
            }
            catch (Exception ex)
            {
                // A failed load is only logged. The combo stays empty and Accept keeps showing the
                // "no coding" error.
                Log.Error(ex, "");
            }
        }

        private async void BtnAccept_Click(object sender, EventArgs e)
        {
            try
            {
                // The pattern also catches a null selection, which happens while the codings are
                // still loading.
                if (_cmbCoding.SelectedItem is not ShiftCodeing coding)
                {
                    Utility.MessageBoxShowError("[نوع تردد انتخاب نشده است]", ContextGuid);
                    return;
                }

                var start = Utilities.CalendarToMiladi(_txtStart.Text);
                var finish = Utilities.CalendarToMiladi(_txtFinish.Text);
                // Only a finish strictly before the start is refused. Equal dates, a one-day line,
                // pass.
                if (finish < start)
                {
                    Utility.MessageBoxShowError("[تاریخ پایان نباید قبل از تاریخ شروع باشد]", ContextGuid);
                    return;
                }

                // Runs only after both checks pass, so a refused input leaves ClsShiftDet
                // untouched.
                await ClsShiftDet.SetShiftCodingIdAsync(coding.Id);
                ClsShiftDet.Sat = _days[0].Checked;
                ClsShiftDet.Sun = _days[1].Checked;
                ClsShiftDet.Mon = _days[2].Checked;
                ClsShiftDet.Tue = _days[3].Checked;
                ClsShiftDet.Wed = _days[4].Checked;
                ClsShiftDet.Tur = _days[5].Checked;
                ClsShiftDet.Fri = _days[6].Checked;
                // Safe to cast because the combo's only items are FriDayType values.
                ClsShiftDet.FriType = (ShiftDet.FriDayType)_cmbFriType.SelectedItem;
                ClsShiftDet.DateStartM = start;
                ClsShiftDet.DateFinishM = finish;
                ClsShiftDet.Description = _txtDesc.Text.Trim().FixString();
                // Setting DialogResult here is what tells the caller to read ClsShiftDet.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }
    }
}
