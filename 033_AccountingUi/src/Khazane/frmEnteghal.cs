/*
 * Collects a ledger account, an optional detail account, an amount and a description in a small
 * right-to-left dialog built entirely in code. The constructor lays out the controls and pre-fills
 * the amount, and nothing is written until the OK click passes validation. That click fills the
 * given detail row, sets debit or credit from the master's type, and hands the row to the master.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Hesab.Forms.UC;
using EntityCache.Business;
using EntityCache.Interfaces;
using FormCustom;
using PacketParser.Entities;
using Serilog;
using Utilities = PacketParser.Utilities;

namespace AccountingUi.Khazane
{
    /// <summary>
    /// The transfer line of a receipt or payment (انتقال): the amount goes to or comes from another
    /// account (ledger + detail account) instead of the cash box. On a receipt the other account
    /// is debited, on a payment credited; the line is then added to the document. Opened by
    /// frmKhazaneDialog; written from that caller and Sanad_DetBusiness.
    /// </summary>
    public class frmEnteghal : AccountingBaseForm
    {
        /// <summary>
        /// The detail row being filled; it is changed in place and then passed to the master, so
        /// the caller's object carries the entered values.
        /// </summary>
        private readonly Sanad_DetBusiness _det;
        /// <summary>
        /// Supplies the document type that picks the debit or credit side, and the date copied onto
        /// the row.
        /// </summary>
        private readonly IBaseKhazane _master;
        private readonly UCMoeinTafsilSelector _ucMoeinTafsil = new() { Dock = DockStyle.Top, Height = 60 };
        /// <summary>
        /// The upper bound is decimal.MaxValue / 10; Minimum stays at the NumericUpDown default of
        /// 0, so negative amounts cannot be typed.
        /// </summary>
        private readonly NumericUpDown _txtPrice = new() { Dock = DockStyle.Top, Maximum = decimal.MaxValue / 10, ThousandsSeparator = true };
        private readonly TextBox _txtDescription = new() { Dock = DockStyle.Top };

        public frmEnteghal(string contextGuid, Sanad_DetBusiness det, IBaseKhazane master, decimal? price, IMenuAccess access) : base(contextGuid)
        {
            _det = det;
            _master = master;
            Text = Utilities.GetTranslate("انتقال");
            RightToLeft = RightToLeft.Yes;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(480, 190);
            // A null price starts the box at 0, which the OK handler rejects until the user enters
            // a positive amount.
            _txtPrice.Value = price ?? 0;
            _ucMoeinTafsil.SetContextGuid(contextGuid, access);
            var btnOk = new Button { Text = Utilities.GetTranslate("ثبت"), Dock = DockStyle.Right, Width = 100 };
            // Setting DialogResult on the button closes the dialog as cancelled without any click
            // handler, and leaves the row untouched.
            var btnCancel = new Button { Text = Utilities.GetTranslate("انصراف"), Dock = DockStyle.Left, Width = 100, DialogResult = DialogResult.Cancel };
            btnOk.Click += BtnOk_Click;
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 34 };
            buttons.Controls.Add(btnOk);
            buttons.Controls.Add(btnCancel);
            // Top-docked controls stack so that the one added last sits highest. Adding them in
            // reverse order gives, from top down: account selector, amount label, amount,
            // description label, description. The button panel is added last and takes the bottom
            // strip.
            Controls.Add(_txtDescription);
            Controls.Add(new Label { Text = Utilities.GetTranslate("شرح :"), Dock = DockStyle.Top, Height = 20 });
            Controls.Add(_txtPrice);
            Controls.Add(new Label { Text = Utilities.GetTranslate("مبلغ :"), Dock = DockStyle.Top, Height = 20 });
            Controls.Add(_ucMoeinTafsil);
            Controls.Add(buttons);
            // Enter runs the OK handler and Escape acts as the cancel button.
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// An exception from any step, including after an await, is caught below and only logged,
        /// and the dialog stays open.
        /// </summary>
        private async void BtnOk_Click(object sender, EventArgs e)
        {
            try
            {
                var moeinGuid = _ucMoeinTafsil.GetMoeinGuid();
                // Guid.Empty means no ledger account was chosen; the detail account is optional
                // and is not checked here.
                if (moeinGuid == Guid.Empty || _txtPrice.Value <= 0)
                {
                    MessageBox.Show(this, Utilities.GetTranslate("حساب معین و مبلغ انتقال را وارد نمایید"));
                    return;
                }

                // The ledger account is set before the detail account, each awaited in turn; an
                // empty detail guid is stored as null.
                await _det.SetMoeinGuidAsync(moeinGuid, CancellationToken.None);
                var tafsilGuid = _ucMoeinTafsil.GetTafsilGuid();
                await _det.SetTafsilGuidAsync(tafsilGuid == Guid.Empty ? null : tafsilGuid);
                // Any type other than Reception puts the amount on the credit side. Only one of
                // Debit and Credit is written, and the other keeps whatever the row already held.
                if (_master.Type == EnKhazaneMaster.Reception)
                    _det.Debit = _txtPrice.Value;
                else
                    _det.Credit = _txtPrice.Value;
                _det.RowDesc = _txtDescription.Text;
                // The row takes the master's date, not a date of its own.
                _det.DateM = _master.DateM;
                // The row is added only after every field is set, so a failure in an earlier step
                // leaves the master without it.
                _master.AddToDetList(_det, system);
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // The log entry has an empty message, and the user sees no error box.
                Log.Error(ex, "");
            }
        }
    }
}
