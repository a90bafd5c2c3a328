/*
 * Builds an Excel import window on FormCustom's frmAddExcel. The window receives a
 * SanadExcelMaster whose Filds list describes eight voucher-line columns, plus a bar holding one
 * save button. Each Field pairs a caption with an Excel_Sanad property name and a setter that
 * turns a cell's text into that property's value. Save reads Records back from the same master
 * instance that was handed to the base, keeps the values that are Excel_Sanad, and closes the
 * dialog with OK.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using FormCustom.Excel;

namespace AccountingUi.SanadUi.Excel
{
    /// <summary>
    /// Reads voucher lines from a spreadsheet through FormCustom's Excel import window: the user maps the sheet's
    /// columns to the fields of a line (Excel_Sanad) by the grid's menu, and Save hands the rows on in SanadExcelList.
    /// </summary>
    public class FRMSanad_AddExcel : frmAddExcel
    {
        /// <summary>
        /// Kept so the save handler reads records from the very master the base window was given.
        /// </summary>
        private readonly SanadExcelMaster _master;

        /// <summary>
        /// Null until Save is clicked; it is set just before the dialog closes with OK.
        /// </summary>
        public List<Excel_Sanad> SanadExcelList { get; private set; }

        /// <summary>
        /// The master is created here so the private constructor can both pass it to the base and
        /// store it in _master.
        /// </summary>
        public FRMSanad_AddExcel(string contextGuid, bool isAdd) : this(contextGuid, new SanadExcelMaster())
        {
        }

        /// <summary>
        /// SaveBar runs while the base arguments are evaluated, so the button exists before the
        /// base constructor runs and comes back through the out variable to be hooked up below.
        /// </summary>
        private FRMSanad_AddExcel(string contextGuid, SanadExcelMaster master) : base(contextGuid, master, SaveBar(out var save))
        {
            _master = master;
            save.Click += btnSave_Click;
            Text = "افزودن ردیف های سند از فایل Excel";
        }

        private static UserControl SaveBar(out Button save)
        {
            var bar = new UserControl { Height = 40, Dock = DockStyle.Fill };
            save = new Button { Text = "ثبت", Dock = DockStyle.Left, Width = 120 };
            bar.Controls.Add(save);
            return bar;
        }

        /// <summary>The rows that have at least one mapped field become the voucher lines.</summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            // A null Records yields an empty list rather than null, and any record value that is
            // not an Excel_Sanad is dropped by OfType.
            SanadExcelList = _master.Records?.Select(q => q.Value).OfType<Excel_Sanad>().ToList() ?? new List<Excel_Sanad>();
            DialogResult = DialogResult.OK;
            Close();
        }

        private sealed class SanadExcelMaster : IExcellMaster
        {
            /// <summary>
            /// Each caption becomes PropertyName and the nameof text becomes PropertyEnName, so the
            /// second key follows any rename of an Excel_Sanad property.
            /// </summary>
            public List<IExcelProperty> Filds { get; } = new List<IExcelProperty>
            {
                new Field("شماره سند", nameof(Excel_Sanad.SanadNo), (q, v) => q.SanadNo = PacketParser.Utilities.ParseToInt(v, 0)),
                new Field("تاریخ", nameof(Excel_Sanad.Date), (q, v) => q.Date = PacketParser.Calendar.ShamsiToMiladi(v)),
                new Field("کد معین", nameof(Excel_Sanad.CodeMoein), (q, v) => q.CodeMoein = v),
                new Field("کد تفصیل", nameof(Excel_Sanad.CodeTafsil), (q, v) => q.CodeTafsil = v),
                new Field("شرح", nameof(Excel_Sanad.Desc), (q, v) => q.Desc = v),
                new Field("بدهکار", nameof(Excel_Sanad.Debit), (q, v) => q.Debit = PacketParser.Utilities.ParseToDecimal(v, 0m)),
                new Field("بستانکار", nameof(Excel_Sanad.Credit), (q, v) => q.Credit = PacketParser.Utilities.ParseToDecimal(v, 0m)),
                new Field("شرح سند", nameof(Excel_Sanad.SanadDescription), (q, v) => q.SanadDescription = v),
            };

            public List<ExcellRecord> Records { get; set; }
        }

        private sealed class Field : IExcelProperty
        {
            private readonly Action<Excel_Sanad, string> _set;

            public Field(string name, string enName, Action<Excel_Sanad, string> set)
            {
                PropertyName = name;
                PropertyEnName = enName;
                _set = set;
            }

            public string PropertyName { get; }
            public string PropertyEnName { get; }
            public int RowIndex { get; set; }

            public Task<object> SetValueAsync(object record, string value)
            {
                // A null or non-Excel_Sanad record is replaced by a new line, so callers must
                // continue with the returned object rather than the one they passed.
                var line = record as Excel_Sanad ?? new Excel_Sanad();
                // A null cell reaches the setter as an empty string, so no setter ever receives
                // null.
                _set(line, value ?? "");
                return Task.FromResult<object>(line);
            }
        }
    }
}
