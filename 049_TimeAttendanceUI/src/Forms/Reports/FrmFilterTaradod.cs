/*
 * Shows each day status as a checkable item, pre-checks the statuses in the given list, and
 * returns the checked ones once the OK button closes the dialog with OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using PacketParser;
using PacketParser.Attendance;

namespace TimeAttendanceUI.Forms.Reports
{
    /// <summary>
    /// The all-persons day report's status filter: the day statuses to show, checked; none checked shows every day.
    /// </summary>
    public class FrmFilterTaradod : FormCustom.BaseForm
    {
        private readonly CheckedListBox _lstStatuse = new() { Dock = DockStyle.Fill, CheckOnClick = true, DisplayMember = "Text" };

        public FrmFilterTaradod(string contextGuid, List<StatuseTaradodEnumType> selected) : base(contextGuid)
        {
            Text = "[فیلتر وضعیت تردد]";
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(300, 420);
            var btnOk = new Button { Dock = DockStyle.Bottom, Text = "[تایید]", DialogResult = DialogResult.OK };
            Controls.AddRange(new Control[] { _lstStatuse, btnOk });
            AcceptButton = btnOk;
            foreach (StatuseTaradodEnumType statuse in Enum.GetValues(typeof(StatuseTaradodEnumType)))
            {
                // Skips a status already listed, so enum members that share a value appear once.
                if (_lstStatuse.Items.Cast<StatuseItem>().Any(p => p.Value == statuse))
                    continue;
                // A null list checks nothing.
                _lstStatuse.Items.Add(new StatuseItem(statuse), selected?.Contains(statuse) == true);
            }
        }

        public List<StatuseTaradodEnumType> GetStatuseTaradodSelected() =>
            _lstStatuse.CheckedItems.Cast<StatuseItem>().Select(p => p.Value).ToList();

        /// <summary>
        /// Wraps a status so the list shows its GetDisplay text through DisplayMember "Text".
        /// </summary>
        private sealed class StatuseItem
        {
            public StatuseItem(StatuseTaradodEnumType value) => Value = value;
            public StatuseTaradodEnumType Value { get; }
            public string Text => Value.GetDisplay();
        }
    }
}
