/*
 * Holds the input record and the dialog that edits a document's number, date and accounting
 * document number. The caller fills a ChangeNumberAndDateRecord and passes it to the constructor,
 * then shows the form. On DialogResult.OK it reads Id2, SanadNo and DateM. After a cancel those
 * properties still hold the values that were passed in.
 */
using System;
using System.Windows.Forms;
using FormCustom.Cache;
using FormCustom.CurrencyTextBox;
using PacketParser.Entities;

namespace AccountingUi.Factor.Assistance.ChangeNumberAndDate
{
    /// <summary>What the number-and-date window edits: a document's number (Id2), date and accounting document number.</summary>
    public class ChangeNumberAndDateRecord
    {
        public Guid AsGuid { get; set; }
        public int Id2 { get; set; }
        public int SanadNo { get; set; }
        public Document AsType { get; set; }
        public DateTime DateM { get; set; }
        public short StatusId { get; set; }
        /// <summary>The date stays as it is (the document has unsaved changes that depend on it).</summary>
        public bool ForceDisableDate { get; set; }
    }

    /// <summary>
    /// Changes a document's number, date and accounting document number; OK gives them back in
    /// Id2, DateM and SanadNo (a number of zero or less is refused).
    /// </summary>
    public class frmChangeNumberAndDate : CacheBaseForm
    {
        /// <summary>
        /// Maximum is int.MaxValue, so the (int) casts in the OK handler cannot overflow. Minimum
        /// stays at the NumericUpDown default of zero.
        /// </summary>
        private readonly NumericUpDown _numId2 = new NumericUpDown { Width = 120, Maximum = int.MaxValue };
        private readonly NumericUpDown _numSanadNo = new NumericUpDown { Width = 120, Maximum = int.MaxValue };
        private readonly DateBoxFa _date = new DateBoxFa { Width = 120 };

        public int Id2 { get; private set; }
        public int SanadNo { get; private set; }
        public DateTime DateM { get; private set; }

        public frmChangeNumberAndDate(string contextGuid, ChangeNumberAndDateRecord args) : base(contextGuid)
        {
            Text = PacketParser.Utilities.GetTranslate("تغییر شماره و تاریخ");
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            // The properties start from the record, so a cancelled dialog reports the original
            // values.
            Id2 = args.Id2;
            SanadNo = args.SanadNo;
            DateM = args.DateM;
            // Clamped to zero because a value below the control's minimum would be rejected. A
            // stored -3 shows as 0, and for Id2 it must be raised before OK is accepted.
            _numId2.Value = Math.Max(0, args.Id2);
            _numSanadNo.Value = Math.Max(0, args.SanadNo);
            _date.MiladiDate = args.DateM;
            // With ForceDisableDate set, the date box cannot be edited, so DateM comes back
            // unchanged.
            _date.Enabled = !args.ForceDisableDate;
            var table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };
            // Adds a translated label and its control. With two columns, each call fills one table
            // row.
            void Row(string title, Control c)
            {
                table.Controls.Add(new Label { Text = PacketParser.Utilities.GetTranslate(title), AutoSize = true, Anchor = AnchorStyles.Right });
                table.Controls.Add(c);
            }
            Row("شماره", _numId2);
            Row("تاریخ", _date);
            Row("شماره سند", _numSanadNo);
            var ok = new Button { Text = PacketParser.Utilities.GetTranslate("تایید") };
            var cancel = new Button { Text = PacketParser.Utilities.GetTranslate("انصراف"), DialogResult = DialogResult.Cancel };
            ok.Click += (s, e) =>
            {
                // Only Id2 is checked, so SanadNo may stay zero. After the message the dialog
                // stays open for correction.
                if (_numId2.Value <= 0)
                {
                    MessageBox.Show(PacketParser.Utilities.GetTranslate("شماره باید بیشتر از صفر باشد"), Text);
                    return;
                }
                Id2 = (int)_numId2.Value;
                SanadNo = (int)_numSanadNo.Value;
                DateM = _date.MiladiDate;
                // The OK button has no DialogResult of its own, so the result is set here and only
                // after validation passes.
                DialogResult = DialogResult.OK;
                Close();
            };
            table.Controls.Add(ok);
            table.Controls.Add(cancel);
            Controls.Add(table);
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
