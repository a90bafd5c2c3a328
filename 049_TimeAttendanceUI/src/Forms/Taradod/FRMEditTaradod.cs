/*
 * Opens a dialog filled from a single punch when it loads. Saving copies the picked date-time and
 * kind back into that same LogOnPersonel object and calls SaveAsync. Only a successful save sets
 * OK, which closes the modal window.
 */
using System;
using System.Windows.Forms;
using FormCustom;
using PacketParser;
using PacketParser.Entities.Attendance;
using Serilog;
using TimeAttendanceDAL.Dal.Taradod;

namespace TimeAttendanceUI.Forms.Taradod
{
    /// <summary>
    /// Edits one punch (its date and time, and its kind) from the full attendance report's grid, and
    /// saves it (LogOnPersonel.SaveAsync); the report reloads when the window closes with OK.
    /// </summary>
    public class FRMEditTaradod : BaseForm
    {
        private readonly LogOnPersonel _taradod;
        private readonly DateTimePicker _dateTime = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy/MM/dd HH:mm", Dock = DockStyle.Top };
        private readonly ComboBox _typeTaradod = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
        private readonly Button _btnSave = new Button { Text = "[ثبت]".GetTranslate(), Dock = DockStyle.Bottom };
        private readonly Button _btnCancel = new Button { Text = "[انصراف]".GetTranslate(), Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };

        public FRMEditTaradod(string contextGuid, LogOnPersonel taradod) : base(contextGuid)
        {
            _taradod = taradod;
            Text = "[ویرایش تردد]".GetTranslate();
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(320, 110);
            // The drop-down list offers every TypeTaradodEnumType value and nothing typed.
            _typeTaradod.DataSource = Enum.GetValues(typeof(TypeTaradodEnumType));
            Controls.AddRange(new Control[] { _typeTaradod, _dateTime, _btnSave, _btnCancel });
            CancelButton = _btnCancel;
            _btnSave.Click += BtnSave_Click;
            // The controls are filled on Load rather than in the constructor, once the combo's
            // list is bound, so SelectedItem can match the punch's kind.
            Load += (s, e) =>
            {
                // DateTimePicker rejects values outside its MinDate to MaxDate range, so a default
                // DateTime here would throw.
                _dateTime.Value = _taradod.DateTimeLogM;
                _typeTaradod.SelectedItem = _taradod.TypeTaradod;
            };
        }

        private async void BtnSave_Click(object sender, EventArgs e)
        {
            try
            {
                // The punch object is changed before saving, so it holds the new values even if
                // SaveAsync throws.
                _taradod.DateTimeLogM = _dateTime.Value;
                _taradod.TypeTaradod = (TypeTaradodEnumType)_typeTaradod.SelectedItem;
                await _taradod.SaveAsync(nameof(FRMEditTaradod));
                // Setting DialogResult on a modal window closes it. On an exception it stays open.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                MessageBox.Show(this, ex.Message, Text);
            }
        }
    }
}
