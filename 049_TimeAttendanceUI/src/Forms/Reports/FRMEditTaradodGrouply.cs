/*
 * The caller's EditGrouply items are listed with their Checked flags. On OK, the tick states are
 * written back onto those same items, and SelectedCodeTafsil is filled with the codes of the
 * ticked items, in list order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TimeAttendanceDAL.Dal.Taradod;

namespace TimeAttendanceUI.Forms.Reports
{
    /// <summary>
    /// The all-persons day report's group entry: one punch time for the checked persons of the day; on OK the report
    /// writes it for each of SelectedCodeTafsil at NewTime.
    /// </summary>
    public class FRMEditTaradodGrouply : FormCustom.BaseForm
    {
        private readonly List<EditGrouply> _list;
        private readonly CheckedListBox _lstPersons = new() { Dock = DockStyle.Fill, CheckOnClick = true, DisplayMember = "FullName" };
        /// <summary>
        /// With this mask, the box shows 08:00 at first, and NewTime returns the text with the
        /// colon, e.g. "08:00".
        /// </summary>
        private readonly MaskedTextBox _txtTime = new() { Dock = DockStyle.Top, Mask = "00:00", Text = "0800" };

        public List<long> SelectedCodeTafsil { get; } = new();
        public string NewTime => _txtTime.Text;

        public FRMEditTaradodGrouply(string contextGuid, List<EditGrouply> list, string dateSh) : base(contextGuid)
        {
            _list = list;
            Text = "[افزودن تردد گروهی] " + dateSh;
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(360, 420);
            var btnOk = new Button { Dock = DockStyle.Bottom, Text = "[تایید]" };
            btnOk.Click += BtnOk_Click;
            Controls.AddRange(new Control[] { _lstPersons, _txtTime, new Label { Dock = DockStyle.Top, Text = "[ساعت تردد] :" }, btnOk });
            foreach (var item in list)
                _lstPersons.Items.Add(item, item.Checked);
        }

        private void BtnOk_Click(object sender, System.EventArgs e)
        {
            // The tick state goes back onto the caller's objects, so the caller's list reflects
            // the choice as well.
            foreach (var item in _list)
                item.Checked = _lstPersons.CheckedItems.Contains(item);
            // Cleared first, so a second OK does not add the codes twice.
            SelectedCodeTafsil.Clear();
            SelectedCodeTafsil.AddRange(_list.Where(p => p.Checked).Select(p => p.CodeTafsil));
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
