/*
 * Builds a two-row voucher from one form: Pick runs a ledger picker and then an optional detail
 * picker, stores the choice in _debtor or _creditor, and starts ShowAccountAsync to write the
 * account names on the button. SaveAsync reads those two fields and the amount, creates a voucher
 * with defaults, adds a debit row for the debtor and a credit row for the creditor, and saves it.
 * After a save it clears the accounts and the amount but keeps the date and description. The save
 * button and F2 both go through SaveAsync, and Escape closes the form.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.Hesab.Forms;
using AccountingUi.Hesab.Forms.Tafsil;
using AccountingUi.UC;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using FormCustom.Cache;
using FormCustom.CurrencyTextBox;
using PacketParser.Entities;

namespace AccountingUi.SanadUi
{
    /// <summary>
    /// The one-row voucher (سند یک سطری): a date, a description, the debtor and the creditor account (ledger and,
    /// where chosen, detail account) and one amount. Save makes a new voucher with the two rows (the amount debit on
    /// the debtor, credit on the creditor) and clears the accounts and the amount for the next one.
    /// </summary>
    public class frmSanadSimple : CacheBaseForm
    {
        private readonly IMenuAccess _access;
        private readonly DateBoxFa txtDate = new DateBoxFa { Width = 120 };
        private readonly TextBox txtDescription = new TextBox { Width = 420 };
        private readonly NumericUpDown txtAmount = new NumericUpDown { Width = 180, Maximum = 999999999999999m, ThousandsSeparator = true };
        private readonly Button btnDebtor = ListFormParts.NewButton("بدهکار ...", 420);
        private readonly Button btnCreditor = ListFormParts.NewButton("بستانکار ...", 420);
        /// <summary>
        /// The default value (Guid.Empty, null) means no account is chosen; SaveAsync tests Moein
        /// against Guid.Empty and resets both fields to this default after a save.
        /// </summary>
        private (Guid Moein, Guid? Tafsil) _debtor, _creditor;

        public frmSanadSimple(string contextGuid, IMenuAccess access) : base(contextGuid)
        {
            _access = access;
            ListFormParts.SetDialogLook(this, "صدور سند حسابداری یک سطری", 480, 300, centerParent: false);
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, Padding = new Padding(10) };
            panel.Controls.AddRange(new Control[]
            {
                NewLabel("تاریخ"), txtDate, NewLabel("شرح"), txtDescription, btnDebtor, btnCreditor, NewLabel("مبلغ"), txtAmount
            });
            var buttons = ListFormParts.NewButtonBar();
            var btnSave = ListFormParts.NewButton("ثبت (F2)");
            buttons.Controls.Add(btnSave);
            Controls.Add(panel);
            Controls.Add(buttons);
            txtDate.MiladiDate = DateTime.Now;
            // The lambdas pass the fields by ref, so Pick writes the chosen account straight into
            // _debtor or _creditor.
            btnDebtor.Click += (s, e) => Pick(btnDebtor, "بدهکار", ref _debtor);
            btnCreditor.Click += (s, e) => Pick(btnCreditor, "بستانکار", ref _creditor);
            btnSave.Click += async (s, e) => await SaveAsync();
            KeyDown += async (s, e) =>
            {
                if (e.KeyCode == Keys.F2)
                    await SaveAsync();
                else if (e.KeyCode == Keys.Escape)
                    Close();
            };
        }

        private static Label NewLabel(string text) => new Label { Text = PacketParser.Utilities.GetTranslate(text), AutoSize = true };

        /// <summary>The ledger account, then (optionally) one of its detail accounts; the button shows the choice.</summary>
        private void Pick(Button button, string side, ref (Guid Moein, Guid? Tafsil) account)
        {
            using var moein = new FRMKolMoein(ContextGuid, true);
            // Cancelling the ledger picker or choosing nothing returns before the ref field is
            // touched, so an earlier choice stays.
            if (moein.ShowDialog(this) != DialogResult.OK || moein.SelectedMoeinGuid == Guid.Empty)
                return;
            Guid? tafsil = null;
            using (var frmTafsil = new FRMTafsil_Main(ContextGuid, _access, "", moein.SelectedMoeinGuid))
            {
                // The detail account is optional: cancelling this second picker keeps the ledger
                // choice with a null detail.
                if (frmTafsil.ShowDialog(this) == DialogResult.OK && frmTafsil.SelectedGuid != Guid.Empty)
                    tafsil = frmTafsil.SelectedGuid;
            }
            account = (moein.SelectedMoeinGuid, tafsil);
            // This call is not awaited. The picker returns at once and the button label is filled
            // in when the lookups finish; failures are only logged there.
            _ = ShowAccountAsync(button, side, account);
        }

        private async Task ShowAccountAsync(Button button, string side, (Guid Moein, Guid? Tafsil) account)
        {
            try
            {
                var moein = await MoeinBusiness.GetAsync(ContextGuid, account.Moein, Token);
                var tafsil = account.Tafsil.HasValue ? await TafsilBusiness.GetAsync(ContextGuid, account.Tafsil.Value, Token) : null;
                // Example: a ledger named Cash with detail Box 1 gives the translated side, a
                // colon, then "Cash / Box 1". A ledger lookup that returns null leaves the name
                // blank.
                button.Text = $"{PacketParser.Utilities.GetTranslate(side)}: {moein?.Name}{(tafsil != null ? " / " + tafsil.Name : "")}";
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }

        private async Task SaveAsync()
        {
            try
            {
                // Both ledgers must be chosen and the amount must be positive; the detail accounts
                // may stay empty.
                if (_debtor.Moein == Guid.Empty || _creditor.Moein == Guid.Empty || txtAmount.Value <= 0)
                {
                    this.ShowError(PacketParser.Utilities.GetTranslate("حساب بدهکار، حساب بستانکار و مبلغ را وارد کنید"));
                    return;
                }

                var sanad = await SanadBusiness.GenerateNewWithDefaultsAsync(ContextGuid, txtDescription.Text.Trim(), Token);
                // A default DateTime from the date box keeps the date that
                // GenerateNewWithDefaultsAsync set.
                if (txtDate.MiladiDate != default)
                    sanad.DateM = txtDate.MiladiDate;
                // AddDetailAsync posts a negative value as debit and a positive one as credit.
                var rows = new[]
                {
                    await sanad.AddDetailAsync(_debtor.Moein, _debtor.Tafsil, -txtAmount.Value, Token),
                    await sanad.AddDetailAsync(_creditor.Moein, _creditor.Tafsil, txtAmount.Value, Token)
                };
                // Example: an amount of 2,000,000 gives a debtor row of -2,000,000 and a creditor
                // row of +2,000,000, which sum to zero. A row that AddDetailAsync returns as null
                // is skipped here, and each other row gets the voucher description as its row
                // description.
                foreach (var row in rows)
                    if (row != null)
                        row.RowDesc = sanad.Description;
                // The voucher itself is passed as the single auto item: a dcSanad document paired
                // with its own Guid.
                var res = await sanad.SaveAsync(EnSystem.Sanad, Token, false,
                    autoSanadItemsForSave: new[] { new Tuple<Document, Guid>(Document.dcSanad, sanad.Guid) });
                if (res.HasError)
                {
                    this.ShowError(await res.GetErrorMessageAsync());
                    return;
                }

                this.ShowMessage($"{PacketParser.Utilities.GetTranslate("سند ثبت شد")}: {sanad.SanadNo}");
                // The date and description are kept for the next voucher; only the accounts, their
                // button labels and the amount are reset.
                _debtor = _creditor = default;
                btnDebtor.Text = PacketParser.Utilities.GetTranslate("بدهکار ...");
                btnCreditor.Text = PacketParser.Utilities.GetTranslate("بستانکار ...");
                txtAmount.Value = 0;
            }
            catch (Exception ex)
            {
                Serilog.Log.Error(ex, "");
            }
        }
    }
}
