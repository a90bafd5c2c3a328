/*
 * Builds the voucher confirmation dialog in code: a two-column table with the message across the
 * top, four labelled inputs, and OK and Cancel buttons that close the modal dialog through their
 * DialogResult. The date and description come from the constructor, and OnLoad fills in the number
 * from SanadBusiness. The caller reads the public properties after ShowDialog returns.
 */
using System;
using System.Windows.Forms;
using AccountingUi.UC;
using FormCustom.Cache;
using FormCustom.CurrencyTextBox;
using EntityCache.Business;
using Serilog;

namespace AccountingUi.Setting
{
    /// <summary>
    /// The confirmation before a cheque operation writes its voucher: the question, and the
    /// voucher's number (the next free one by default), date, description and status the
    /// operation's voucher takes.
    /// </summary>
    public class FrmSanadNo : CacheBaseForm
    {
        /// <summary>
        /// The Maximum bounds here and on TxtStatus match the casts in SanadNo and SanadStatusId,
        /// so those casts cannot overflow. Both inputs start at the default of 0.
        /// </summary>
        private readonly NumericUpDown TxtSanadNo = new NumericUpDown { Maximum = int.MaxValue, Dock = DockStyle.Fill };
        private readonly DateBoxFa TxtDate = new DateBoxFa { Dock = DockStyle.Fill };
        private readonly TextBox TxtDescription = new TextBox { Dock = DockStyle.Fill };
        private readonly NumericUpDown TxtStatus = new NumericUpDown { Maximum = short.MaxValue, Dock = DockStyle.Fill };

        public int SanadNo => (int)TxtSanadNo.Value;
        public System.DateTime DateM => TxtDate.MiladiDate;
        public string Description => TxtDescription.Text;
        public short SanadStatusId => (short)TxtStatus.Value;

        public FrmSanadNo(string contextGuid, string message, string description, string title, System.DateTime dateM) : base(contextGuid)
        {
            TxtDate.MiladiDate = dateM;
            TxtDescription.Text = description ?? "";
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 5 };
            table.Controls.Add(new Label { Text = message, Dock = DockStyle.Fill, AutoSize = false }, 0, 0);
            // GetControlFromPosition fetches the message label just added at (0, 0) so that it can
            // span both columns.
            table.SetColumnSpan(table.GetControlFromPosition(0, 0), 2);
            AddRow(table, 1, "شماره سند", TxtSanadNo);
            AddRow(table, 2, "تاریخ سند", TxtDate);
            AddRow(table, 3, "شرح سند", TxtDescription);
            AddRow(table, 4, "وضعیت سند", TxtStatus);
            var ok = ListFormParts.NewButton("تایید");
            ok.DialogResult = DialogResult.OK;
            var cancel = ListFormParts.NewButton("انصراف");
            cancel.DialogResult = DialogResult.Cancel;
            var buttons = ListFormParts.NewButtonBar();
            buttons.Controls.AddRange(new Control[] { ok, cancel });
            Controls.Add(table);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            ListFormParts.SetDialogLook(this, title, 420, 260);
        }

        /// <summary>
        /// The dialog can already be on screen while the next number is being fetched. A number the
        /// user types in that gap is replaced when the result arrives.
        /// </summary>
        protected override async void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            try
            {
                var next = await SanadBusiness.NextIdAsync(ContextGuid);
                // The IsDisposed check skips the write if the dialog closed during the await. A
                // result of 0 or less leaves the box at 0.
                if (!IsDisposed && next > 0)
                    TxtSanadNo.Value = next;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private static void AddRow(TableLayoutPanel table, int row, string text, Control box)
        {
            // Row captions pass through GetTranslate, while the message label shows the caller's
            // text as given.
            table.Controls.Add(new Label { Text = PacketParser.Utilities.GetTranslate(text), Dock = DockStyle.Fill }, 0, row);
            table.Controls.Add(box, 1, row);
        }
    }
}
