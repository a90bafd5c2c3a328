/*
 * Shows a small modal dialog with two optional dates in a two-by-two table and a single OK button
 * that closes it with DialogResult.OK. After it closes, the caller reads Date1 and Date2. Each is
 * null when its box is left blank, and otherwise the Gregorian value turned into a start-of-day or
 * end-of-day bound.
 */
using System;
using System.Windows.Forms;
using AccountingUi.UC;
using FormCustom.Cache;
using FormCustom.CurrencyTextBox;

namespace AccountingUi.FrmMainPartials.Dashboard
{
    /// <summary>
    /// The dates a dashboard card shows: from and to (either may be left empty).
    /// </summary>
    public class frmFilterDate : CacheBaseForm
    {
        private readonly DateBoxFa TxtDate1 = new DateBoxFa { AllowNull = true, Dock = DockStyle.Fill };
        private readonly DateBoxFa TxtDate2 = new DateBoxFa { AllowNull = true, Dock = DockStyle.Fill };

        /// <summary>
        /// Blankness is judged by the ShamsiDate text, not by MiladiDate. A non-blank box gives
        /// midnight of the chosen day.
        /// </summary>
        public DateTime? Date1 => string.IsNullOrWhiteSpace(TxtDate1.ShamsiDate) ? (DateTime?)null : TxtDate1.MiladiDate.Date;
        /// <summary>
        /// Widens the end to the last second of the chosen day. For example, choosing the 5th gives
        /// the 5th at 23:59:59, so records from that whole day fall inside the range.
        /// </summary>
        public DateTime? Date2 => string.IsNullOrWhiteSpace(TxtDate2.ShamsiDate) ? (DateTime?)null : TxtDate2.MiladiDate.Date.AddDays(1).AddSeconds(-1);

        public frmFilterDate(string contextGuid) : base(contextGuid)
        {
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 2 };
            table.Controls.Add(new Label { Text = PacketParser.Utilities.GetTranslate("از تاریخ"), Dock = DockStyle.Fill }, 0, 0);
            table.Controls.Add(TxtDate1, 1, 0);
            table.Controls.Add(new Label { Text = PacketParser.Utilities.GetTranslate("تا تاریخ"), Dock = DockStyle.Fill }, 0, 1);
            table.Controls.Add(TxtDate2, 1, 1);
            var ok = ListFormParts.NewButton("تایید");
            // Clicking this button closes the modal dialog and returns OK. AcceptButton lets Enter
            // do the same.
            ok.DialogResult = DialogResult.OK;
            var buttons = ListFormParts.NewButtonBar();
            buttons.Controls.Add(ok);
            Controls.Add(table);
            Controls.Add(buttons);
            AcceptButton = ok;
            ListFormParts.SetDialogLook(this, "انتخاب تاریخ", 320, 150);
        }
    }
}
