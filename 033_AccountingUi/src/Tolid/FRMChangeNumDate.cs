/*
 * A small dialog for a document's number (Id2), voucher number (SanadNo) and date. The private
 * constructor builds the table layout and seeds the controls. Callers create the dialog through
 * GetFactoryAsync, show it, and read Id2, SanadNo and GetDateM() after OK. Accept is the only
 * place that copies control values into those members, so a cancelled dialog still returns the
 * values given to the factory.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using FormCustom.Cache;
using PacketParser.Entities;

namespace AccountingUi.factor
{
    /// <summary>
    /// Changes the number, the voucher number and the date of a document (an invoice, a production sheet): the
    /// window opens with the current values; OK leaves the new ones in Id2, SanadNo and GetDateM(). With
    /// onlyNumberAndDate the voucher number is not offered.
    /// </summary>
    public class FRMChangeNumDate : CacheBaseForm
    {
        private readonly NumericUpDown NUMId2;
        private readonly NumericUpDown NUMSanadNo;
        private readonly DateTimePicker DTPDate;

        public Guid DocumentGuid { get; }
        public Document Type { get; }
        public int Id2 { get; private set; }
        public int SanadNo { get; private set; }
        private DateTime _dateM;

        private FRMChangeNumDate(string contextGuid, Guid documentGuid, int id2, int sanadNo, DateTime dateM, Document type, bool onlyNumberAndDate)
            : base(contextGuid)
        {
            DocumentGuid = documentGuid;
            Type = type;
            Id2 = id2;
            SanadNo = sanadNo;
            // A default DateTime becomes the current time, because a DateTimePicker rejects values
            // below its minimum date.
            _dateM = dateM == default ? DateTime.Now : dateM;

            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 4, Padding = new Padding(8) };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            // The NumericUpDown minimum is 0 by default, so a negative number is clamped. For
            // example, an id2 of -5 opens the box at 0.
            NUMId2 = new NumericUpDown { Dock = DockStyle.Fill, Maximum = int.MaxValue, Value = Math.Max(0, id2) };
            // With onlyNumberAndDate the box is only disabled, and Accept still copies its value.
            // A sanadNo of -3 therefore comes back as 0 after OK.
            NUMSanadNo = new NumericUpDown { Dock = DockStyle.Fill, Maximum = int.MaxValue, Value = Math.Max(0, sanadNo), Enabled = !onlyNumberAndDate };
            DTPDate = new DateTimePicker { Dock = DockStyle.Fill, Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy/MM/dd HH:mm", Value = _dateM };
            AddRow(table, 0, "شماره", NUMId2);
            AddRow(table, 1, "شماره سند", NUMSanadNo);
            AddRow(table, 2, "تاریخ", DTPDate);
            var BTNOk = ListFormParts.NewButton("تایید (F5)");
            BTNOk.Click += (s, e) => Accept();
            table.Controls.Add(BTNOk, 1, 3);
            Controls.Add(table);

            // The title joins the translated caption with the display name of the document type.
            ListFormParts.SetDialogLook(this, $"{PacketParser.Utilities.GetTranslate("تغییر شماره و تاریخ")} {PacketParser.Utilities.GetDisplay(type)}", 380, 210);
            // F5 accepts through the same checks as the button. Escape closes without setting
            // DialogResult, so the members keep their starting values.
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.F5)
                {
                    e.Handled = true;
                    Accept();
                }
                else if (e.KeyCode == Keys.Escape)
                    Close();
            };
        }

        /// <summary>
        /// The factory only wraps the constructor in a completed task and does no asynchronous
        /// work.
        /// </summary>
        public static Task<FRMChangeNumDate> GetFactoryAsync(string contextGuid, Guid documentGuid, int id2, int sanadNo, DateTime dateM,
            Document type, bool onlyNumberAndDate = false)
            => Task.FromResult(new FRMChangeNumDate(contextGuid, documentGuid, id2, sanadNo, dateM, type, onlyNumberAndDate));

        /// <summary>The date chosen (the document's date until OK).</summary>
        public DateTime GetDateM() => _dateM;

        private static void AddRow(TableLayoutPanel table, int row, string caption, Control control)
        {
            table.Controls.Add(new Label { Text = PacketParser.Utilities.GetTranslate(caption), Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleRight }, 0, row);
            table.Controls.Add(control, 1, row);
        }

        private void Accept()
        {
            // The number must be positive. Since the control's minimum is 0, only 0 is caught
            // here, and the dialog stays open after the message.
            if (NUMId2.Value <= 0)
            {
                MessageBox.Show(this, PacketParser.Utilities.GetTranslate("شماره معتبر نیست"));
                return;
            }
            // The cast cannot overflow because each control's Maximum is int.MaxValue, and with no
            // decimal places the values are whole numbers.
            Id2 = (int)NUMId2.Value;
            SanadNo = (int)NUMSanadNo.Value;
            _dateM = DTPDate.Value;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
