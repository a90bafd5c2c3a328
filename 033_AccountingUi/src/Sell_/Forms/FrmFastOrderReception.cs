/*
 * A dialog built in code splits an order's unpaid balance into a cash amount and a bank-transfer
 * amount, and turns each positive amount into one receipt row. On load it fills the cash box with
 * what is still owed and picks the current cashier's cash box; the bank amount starts at 0 and its
 * account must be picked by hand. Accept parses both boxes into _cash and _bank and sets
 * DialogResult to OK only when every positive amount has an account. The Get...ItemsAsync methods
 * read those parsed fields, so they return empty lists until Accept has parsed the amounts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.Bank.BankDefenition;
using AccountingUi.Sandogh;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom.Cache;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace AccountingUi.Sell_.Forms
{
    /// <summary>
    /// The quick settlement of a sale (the invoice window's "save cash" with the restaurant receipt form
    /// on): how much of the invoice's remaining sum is paid in cash, into which cash box, and how much by
    /// bank transfer, into which bank account. OK hands the rows to the caller (Get...ItemsAsync), which adds
    /// them to the invoice's receipt; Print asks the caller to print after its save.
    /// </summary>
    public partial class FrmFastOrderReception : CacheBaseForm
    {
        /// <summary>
        /// Read only by LoadAsync, to work out the balance still to be paid.
        /// </summary>
        private readonly OrderBusiness _order;
        private readonly TextBox _txtCash = new TextBox { Width = 140, RightToLeft = RightToLeft.No, TextAlign = HorizontalAlignment.Center };
        private readonly TextBox _txtBank = new TextBox { Width = 140, RightToLeft = RightToLeft.No, TextAlign = HorizontalAlignment.Center, Text = "0" };
        private readonly Label _lblSandogh = new Label { AutoSize = false, Width = 200 };
        private readonly Label _lblBank = new Label { AutoSize = false, Width = 200 };
        private readonly CheckBox _chkPrint = new CheckBox { AutoSize = true };
        /// <summary>
        /// Both stay Guid.Empty until the cashier lookup or a picker sets them; Accept refuses a
        /// positive amount whose account is still empty.
        /// </summary>
        private Guid _sandoghGuid, _bankGuid;
        /// <summary>
        /// Written only by Accept's parsing and read by the row builders, so both hold 0 until
        /// Accept runs.
        /// </summary>
        private decimal _cash, _bank;

        public FrmFastOrderReception(string contextGuid, OrderBusiness order) : base(contextGuid)
        {
            _order = order;
            Text = PacketParser.Utilities.GetTranslate("تسویه سریع فاکتور");
            RightToLeft = RightToLeft.Yes;
            RightToLeftLayout = true;
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new System.Drawing.Size(460, 150);
            _chkPrint.Text = PacketParser.Utilities.GetTranslate("چاپ پس از ثبت");
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 4, RowCount = 4 };
            var pickSandogh = new Button { Text = "..." , Width = 30 };
            var pickBank = new Button { Text = "...", Width = 30 };
            // Pick takes the field by ref, so the picker writes straight into _sandoghGuid or
            // _bankGuid and updates the matching label.
            pickSandogh.Click += (s, e) => Pick(new FRMSandoghMain(ContextGuid, false, null), ref _sandoghGuid, _lblSandogh);
            pickBank.Click += (s, e) => Pick(new FrmBankHesabMain(ContextGuid, null, true), ref _bankGuid, _lblBank);
            table.Controls.Add(new Label { Text = PacketParser.Utilities.GetTranslate("نقد"), AutoSize = true }, 0, 0);
            table.Controls.Add(_txtCash, 1, 0);
            table.Controls.Add(pickSandogh, 2, 0);
            table.Controls.Add(_lblSandogh, 3, 0);
            table.Controls.Add(new Label { Text = PacketParser.Utilities.GetTranslate("حواله بانکی"), AutoSize = true }, 0, 1);
            table.Controls.Add(_txtBank, 1, 1);
            table.Controls.Add(pickBank, 2, 1);
            table.Controls.Add(_lblBank, 3, 1);
            table.Controls.Add(_chkPrint, 1, 2);
            var ok = new Button { Text = PacketParser.Utilities.GetTranslate("تایید") };
            // Cancel closes through its own DialogResult without running Accept, so the amount
            // fields keep whatever they last held.
            var cancel = new Button { Text = PacketParser.Utilities.GetTranslate("انصراف"), DialogResult = DialogResult.Cancel };
            // OK has no DialogResult of its own; Accept sets it only after validation passes, so a
            // failed check keeps the dialog open.
            ok.Click += (s, e) => Accept();
            table.Controls.Add(ok, 1, 3);
            table.Controls.Add(cancel, 2, 3);
            Controls.Add(table);
            AcceptButton = ok;
            CancelButton = cancel;
            Load += async (s, e) => await LoadAsync();
        }

        /// <summary>Print after the save (the caller reads it as Print or _print).</summary>
        public bool Print => _chkPrint.Checked;
        public bool _print => Print;

        private async Task LoadAsync()
        {
            // Example: TotalSum 1200 with 500 already received gives "700"; an overpaid order
            // gives 0 through Math.Max. The "0.##" invariant format writes 700.5 as "700.5", which
            // TryAmount reads back.
            var received = await _order.ReceptionSumAsync(EnSystem.WinApplication);
            _txtCash.Text = Math.Max(0, _order.TotalSum - received).ToString("0.##", CultureInfo.InvariantCulture);
            // With no current cashier or no cash box on it, the guid stays empty and the label
            // blank, so a positive cash amount is refused until a box is picked.
            _sandoghGuid = (await CashierBusiness.GetCurrentCashierAsync(ContextGuid))?.SandoghGuid ?? Guid.Empty;
            _lblSandogh.Text = _sandoghGuid == Guid.Empty ? "" : TafsilBusiness.Get(ContextGuid, _sandoghGuid)?.Name ?? "";
        }

        /// <summary>
        /// The picker is disposed by the using block in every case; a cancelled dialog or an empty
        /// selection leaves the target and its label unchanged.
        /// </summary>
        private void Pick(Hesab.Forms.AccountPickerForm frm, ref Guid target, Label label)
        {
            using (frm)
            {
                if (frm.ShowDialog(this) != DialogResult.OK || frm.SelectedGuid == Guid.Empty) return;
                target = frm.SelectedGuid;
                label.Text = TafsilBusiness.Get(ContextGuid, target)?.Name ?? "";
            }
        }

        /// <summary>
        /// Commas are removed as thousands separators, so "1,250.5" reads as 1250.5. Blank text
        /// counts as 0 and passes; text that does not parse, and negative values such as "-5",
        /// fail.
        /// </summary>
        private static bool TryAmount(TextBox txt, out decimal value)
        {
            var text = txt.Text.Replace(",", "").Trim();
            if (text.Length == 0) { value = 0; return true; }
            return decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out value) && value >= 0;
        }

        private void Accept()
        {
            // The cash box is checked first; on failure the focus moves to the failing box and the
            // dialog stays open. A failed parse leaves the field at 0.
            if (!TryAmount(_txtCash, out _cash)) { _txtCash.Focus(); return; }
            if (!TryAmount(_txtBank, out _bank)) { _txtBank.Focus(); return; }
            // The cash-box check comes before the bank check, so only one message shows at a time.
            // A zero amount needs no account, so 0 and 0 passes and yields no rows.
            var missing = _cash > 0 && _sandoghGuid == Guid.Empty ? "صندوق را انتخاب کنید"
                : _bank > 0 && _bankGuid == Guid.Empty ? "حساب بانکی را انتخاب کنید" : null;
            if (missing != null)
            {
                MessageBox.Show(this, PacketParser.Utilities.GetTranslate(missing), Text);
                return;
            }
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Each builder returns at most one row, dated DateManagment.DateM and priced through
        /// SetPrice; a zero amount gives an empty list.
        /// </summary>
        public Task<List<ReceptionNaghdBusiness>> GetReceptionNaghdItemsAsync()
        {
            var list = new List<ReceptionNaghdBusiness>();
            if (_cash > 0)
            {
                var row = new ReceptionNaghdBusiness(ContextGuid) { TafsilGuid = _sandoghGuid, DateM = DateManagment.DateM };
                row.SetPrice(EnSystem.WinApplication, _cash);
                list.Add(row);
            }
            return Task.FromResult(list);
        }

        public Task<List<ReceptionHavaleBusiness>> GetReceptionHavaleItemsAsync()
        {
            var list = new List<ReceptionHavaleBusiness>();
            if (_bank > 0)
            {
                var row = new ReceptionHavaleBusiness(ContextGuid) { TafsilGuid = _bankGuid, Number = "0", DateM = DateManagment.DateM };
                row.SetPrice(EnSystem.WinApplication, _bank);
                list.Add(row);
            }
            return Task.FromResult(list);
        }

        /// <summary>This form takes no transfer (enteghal) rows: the result is empty and carries no error.</summary>
        public Task<ReturnedSaveFuncInfo> GetReceptionEnteghalItemsAsync() => Task.FromResult(new ReturnedSaveFuncInfo());
    }
}
