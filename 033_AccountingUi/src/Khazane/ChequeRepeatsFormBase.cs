using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using FormCustom;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Khazane
{
    /// <summary>
    /// What the two repeated-cheque-number windows share (Pardakht.FrmCheckTekrari for issued cheques,
    /// Reception.FRMCheckTekrari for received ones): the cheques found with the number (number, bank, date, price),
    /// "continue" (OK) and "cancel". The caller shows it only when Count is above zero.
    /// </summary>
    public abstract class ChequeRepeatsFormBase : AccountingBaseForm
    {
        public int Count { get; }

        /// <param name="rows">Each found cheque as number, bank, date and price.</param>
        protected ChequeRepeatsFormBase(string contextGuid, string title, IList<object[]> rows) : base(contextGuid)
        {
            Count = rows?.Count ?? 0;
            Text = Utilities.GetTranslate(title);
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(560, 280);
            var grid = new DataGridView
            {
                Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            grid.Columns.Add("Number", Utilities.GetTranslate("شماره"));
            grid.Columns.Add("Bank", Utilities.GetTranslate("بانک"));
            grid.Columns.Add("Date", Utilities.GetTranslate("تاریخ"));
            grid.Columns.Add("Price", Utilities.GetTranslate("مبلغ"));
            foreach (var row in rows ?? Enumerable.Empty<object[]>())
                grid.Rows.Add(row);
            var ok = new Button { Text = Utilities.GetTranslate("ادامه ثبت"), DialogResult = DialogResult.OK, Dock = DockStyle.Right, Width = 110 };
            var cancel = new Button { Text = Utilities.GetTranslate("انصراف"), DialogResult = DialogResult.Cancel, Dock = DockStyle.Left, Width = 110 };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 34 };
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(grid);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
        }
    }
}
