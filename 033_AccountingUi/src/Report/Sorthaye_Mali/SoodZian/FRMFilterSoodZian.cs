/*
 * Asks for one date in a small dialog: a DateBoxFa preset to today, OK and cancel buttons, and
 * form-level Enter and Escape keys that lead to the same two actions. Accept turns the picked day
 * into its last tick and closes with OK. The caller reads DateM after ShowDialog returns.
 */
using System;
using System.Windows.Forms;
using AccountingUi.UC;
using FormCustom.Cache;
using FormCustom.CurrencyTextBox;

namespace AccountingUi.Report.Sorthaye_Mali.SoodZian
{
    /// <summary>
    /// The date of the profit and loss statement (صورت سود و زیان): OK (Enter) closes with DateM set, Escape cancels.
    /// </summary>
    public class FRMFilterSoodZian : CacheBaseForm
    {
        private readonly DateBoxFa txtDate = new DateBoxFa { Width = 140, Location = new System.Drawing.Point(20, 20) };

        /// <summary>The end of the chosen day, so that the day's vouchers count.</summary>
        public DateTime DateM { get; private set; } = DateTime.Now;

        public FRMFilterSoodZian(string contextGuid) : base(contextGuid)
        {
            ListFormParts.SetDialogLook(this, "صورت سود و زیان تا تاریخ", 320, 130, clientArea: true);
            var buttons = ListFormParts.NewButtonBar();
            var btnOk = ListFormParts.NewButton("تایید");
            var btnCancel = ListFormParts.NewButton("انصراف");
            btnOk.Click += (s, e) => Accept();
            btnCancel.Click += (s, e) => { DialogResult = DialogResult.Cancel; Close(); };
            buttons.Controls.AddRange(new Control[] { btnOk, btnCancel });
            Controls.Add(txtDate);
            Controls.Add(buttons);
            // The box starts on today, so pressing Enter alone accepts the current date.
            txtDate.MiladiDate = DateTime.Now;
            KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                    Accept();
                else if (e.KeyCode == Keys.Escape)
                {
                    DialogResult = DialogResult.Cancel;
                    Close();
                }
            };
        }

        private void Accept()
        {
            // An empty date leaves the dialog open, and DateM keeps its previous value.
            if (txtDate.MiladiDate == default)
                return;
            // Date strips the time, AddDays(1) moves to the next midnight, and AddTicks(-1) steps
            // back one tick, which gives 23:59:59.9999999 of the chosen day. A voucher at any time
            // on that day therefore passes a less-or-equal comparison.
            DateM = txtDate.MiladiDate.Date.AddDays(1).AddTicks(-1);
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
