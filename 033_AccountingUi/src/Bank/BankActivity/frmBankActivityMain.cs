/*
 * Builds the entry form for one bank activity and posts it as a two-row accounting document. The
 * activity given to the constructor decides which accounts are asked for and whether each list
 * holds banks or cash boxes. On Load, LoadListsAsync fills the two combos and preselects any Guids
 * the caller passed. SaveAsync validates the input and resolves a (moein, tafsil) pair for each
 * side, taken either from AccountOfAsync or from the bank-activity coding settings. It then
 * creates the document, adds the two rows with opposite signs and saves it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using Item = AccountingUi.UC.ListPickItem;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using FormCustom;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Bank.BankActivity
{
    /// <summary>
    /// Posts one bank activity (عملیات بانکی) as an accounting document of two rows: interest paid into a bank
    /// (the bank debited, the interest account of the bank-activity coding settings credited), a bank fee (that
    /// fee account debited, the bank credited), cash paid into a bank or drawn from it (bank and cash box), or money
    /// moved between two banks or two cash boxes (the second debited, the first credited). OK saves the document
    /// and closes with DialogResult.OK.
    /// </summary>
    public class frmBankActivityMain : AccountingBaseForm
    {
        /// <summary>
        /// Fixed for the form's life; the labels, the list sources and the posting case in
        /// SaveAsync are all derived from it.
        /// </summary>
        private readonly EnumBankActivity _activity;
        /// <summary>
        /// Tafsil Guids supplied by the caller, applied as the combo selections once the lists have
        /// loaded.
        /// </summary>
        private readonly Guid? _firstGuid;
        private readonly Guid? _secondGuid;
        private readonly ComboBox CMBFirst;
        private readonly ComboBox CMBSecond;
        private readonly NumericUpDown NUDPrice;
        private readonly DateTimePicker DTPDate;
        private readonly TextBox TXTDescription;

        public frmBankActivityMain(string contextGuid, EnumBankActivity activity, IMenuAccess menu,
            Guid? firstTafsilGuid = null, Guid? secondTafsilGuid = null, decimal price = 0, DateTime? date = null)
            : base(contextGuid)
        {
            _activity = activity;
            Access = menu;
            _firstGuid = firstTafsilGuid;
            _secondGuid = secondTafsilGuid;

            ListFormParts.SetDialogLook(this, PacketParser.Utilities.GetDisplay(activity), 460, 250, clientArea: true);
            var table = ListFormParts.NewFieldTable(120);
            table.Padding = new Padding(8);
            CMBFirst = NewCombo();
            CMBSecond = NewCombo();
            // Math.Abs turns a negative amount from the caller into a positive one, for example
            // -500 into 500. SaveAsync gives each row its sign.
            NUDPrice = new NumericUpDown { Dock = DockStyle.Fill, Maximum = decimal.MaxValue, ThousandsSeparator = true, Value = Math.Abs(price) };
            // Defaults to the current time when the caller passes no date.
            DTPDate = new DateTimePicker { Dock = DockStyle.Fill, Value = date ?? DateTime.Now };
            TXTDescription = new TextBox { Dock = DockStyle.Fill, Text = PacketParser.Utilities.GetDisplay(activity) };
            ListFormParts.AddRow(table, FirstLabel, CMBFirst);
            // Activities with a single account show only the first combo; SaveAsync never reads
            // CMBSecond for interest or fee.
            if (SecondLabel != null)
                ListFormParts.AddRow(table, SecondLabel, CMBSecond);
            ListFormParts.AddRow(table, "مبلغ", NUDPrice);
            ListFormParts.AddRow(table, "تاریخ", DTPDate);
            ListFormParts.AddRow(table, "شرح", TXTDescription);

            // SaveAsync is the OK action; the form stays open whenever SaveAsync returns without
            // closing it.
            ListFormParts.AddOkCancelBody(this, table, "ثبت (F5)", SaveAsync);
            Load += async (s, e) => await LoadListsAsync();
        }

        public IMenuAccess Access { get; }

        /// <summary>
        /// Only moves between cash boxes fill the first combo with cash boxes; every other activity
        /// fills it with banks.
        /// </summary>
        private bool FirstIsSandogh => _activity == EnumBankActivity.EnteqalBetSandooqs;

        /// <summary>
        /// Cash deposits, cash withdrawals and cash-box moves fill the second combo with cash
        /// boxes; bank-to-bank moves fill it with banks.
        /// </summary>
        private bool SecondIsSandogh => _activity == EnumBankActivity.VarizNaqdToBank ||
                                        _activity == EnumBankActivity.BardashtNaqdFromBank ||
                                        _activity == EnumBankActivity.EnteqalBetSandooqs;

        private string FirstLabel => _activity switch
        {
            EnumBankActivity.EnteqalBetBanks => "از بانک",
            EnumBankActivity.EnteqalBetSandooqs => "از صندوق",
            _ => "بانک"
        };

        /// <summary>The label of the second account; null where the activity has one account only.</summary>
        private string SecondLabel => _activity switch
        {
            EnumBankActivity.VarizNaqdToBank => "از صندوق",
            EnumBankActivity.BardashtNaqdFromBank => "به صندوق",
            EnumBankActivity.EnteqalBetBanks => "به بانک",
            EnumBankActivity.EnteqalBetSandooqs => "به صندوق",
            _ => null
        };

        private async Task LoadListsAsync()
        {
            try
            {
                // A null result becomes an empty list, and the items are ordered by name.
                var banks = (await BankBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting))?
                    .Select(q => new Item(q.Guid, q.Name)).OrderBy(q => q.Name).ToList() ?? new List<Item>();
                var sandoghs = (await SandoghBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting))?
                    .Select(q => new Item(q.Guid, q.Name)).OrderBy(q => q.Name).ToList() ?? new List<Item>();
                // The form may have closed while the lists were awaited.
                if (IsDisposed)
                    return;
                // ToList gives each combo its own list object. Two controls bound to the same list
                // share one position in the form's BindingContext, so for cash-box moves, choosing
                // in one combo would otherwise change the other.
                CMBFirst.DataSource = (FirstIsSandogh ? sandoghs : banks).ToList();
                if (_firstGuid.HasValue)
                    CMBFirst.SelectedValue = _firstGuid.Value;
                CMBSecond.DataSource = (SecondIsSandogh ? sandoghs : banks).ToList();
                if (_secondGuid.HasValue)
                    CMBSecond.SelectedValue = _secondGuid.Value;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task SaveAsync()
        {
            try
            {
                // Expires after 60 seconds and covers the settings read, the account lookups and
                // the save.
                var token = new CancellationTokenSource(60000).Token;
                // An empty selection yields Guid.Empty, which the checks below reject.
                var first = CMBFirst.SelectedValue is Guid f ? f : Guid.Empty;
                var second = CMBSecond.SelectedValue is Guid s ? s : Guid.Empty;
                var price = NUDPrice.Value;
                string error = null;
                // Only the first failing check is shown. The amount check is reached only when the
                // accounts are valid, and NUDPrice keeps its default Minimum of 0, so it catches
                // an amount left at zero.
                if (first == Guid.Empty)
                    error = FirstLabel + " " + PacketParser.Utilities.GetTranslate("انتخاب نشده است");
                else if (SecondLabel != null && second == Guid.Empty)
                    error = SecondLabel + " " + PacketParser.Utilities.GetTranslate("انتخاب نشده است");
                else if (SecondLabel != null && second == first)
                    error = PacketParser.Utilities.GetTranslate("دو حساب یکسان است");
                else if (price <= 0)
                    error = PacketParser.Utilities.GetTranslate("مبلغ باید بیشتر از صفر باشد");
                if (error != null)
                {
                    MessageBox.Show(this, error);
                    return;
                }

                (Guid moein, Guid? tafsil) debit, credit;
                // The coding settings are read only after the input has passed validation.
                var coding = (await LocalSettingBusiness.GetSettingAsync(ContextGuid, token)).CodeSetting.BankActivityCoding;
                switch (_activity)
                {
                    // Interest: the chosen bank is the debit side, and the credit side comes from
                    // the settings, without a tafsil when the setting's tafsil is empty.
                    case EnumBankActivity.VarizSood:
                        debit = await AccountOfAsync(first, token);
                        credit = (coding.Credit_MoeinGuid_VarizSood, NullIfEmpty(coding.Credit_TafsilGuid_VarizSood));
                        break;
                    // Fee: the reverse of interest; the settings give the debit side and the bank
                    // is credited.
                    case EnumBankActivity.KasrKarmozd:
                        debit = (coding.Debit_MoeinGuid_KasrKarmozd, NullIfEmpty(coding.Debit_TafsilGuid_KasrKarmozd));
                        credit = await AccountOfAsync(first, token);
                        break;
                    // Here the first combo is the bank and the second is the cash box, so the bank
                    // is debited and the cash box credited.
                    case EnumBankActivity.VarizNaqdToBank:
                        debit = await AccountOfAsync(first, token);
                        credit = await AccountOfAsync(second, token);
                        break;
                    default:
                        // Cash drawn from a bank and money moved: the second account receives it.
                        debit = await AccountOfAsync(second, token);
                        credit = await AccountOfAsync(first, token);
                        break;
                }
                // An empty moein comes from an unset coding entry, or from AccountOfAsync when the
                // tafsil or its group was not found.
                if (debit.moein == Guid.Empty || credit.moein == Guid.Empty)
                {
                    MessageBox.Show(this, PacketParser.Utilities.GetTranslate("حساب معین این عملیات در تنظیمات کدینگ تعیین نشده است"));
                    return;
                }

                var sanad = await SanadBusiness.GenerateNewWithDefaultsAsync(ContextGuid, TXTDescription.Text.Trim(), token);
                sanad.DateM = DTPDate.Value;
                // The side named debit gets -price and the credit side +price, so the two rows sum
                // to zero. For example, 1,000,000 gives -1,000,000 and +1,000,000.
                await sanad.AddDetailAsync(debit.moein, debit.tafsil, -price, token);
                await sanad.AddDetailAsync(credit.moein, credit.tafsil, price, token);
                var res = await sanad.SaveAsync(EnSystem.Accounting, token, false);
                if (res.HasError)
                {
                    MessageBox.Show(this, res.ErrorMessage);
                    return;
                }
                // OK is set only after a successful save, so the caller can tell a posted document
                // from a cancelled one.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // Exceptions are only logged, and the form stays open.
                Log.Error(ex, "");
            }
        }

        /// <summary>The moein of a bank's or cash box's tafsil group, with the tafsil itself.</summary>
        private async Task<(Guid moein, Guid? tafsil)> AccountOfAsync(Guid tafsilGuid, CancellationToken token)
        {
            // The lookup chain is tafsil, then its group, then the group's moein. A missing link
            // yields an empty moein, while the tafsil Guid is returned as it was given.
            var tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Accounting, tafsilGuid, "", token);
            var group = tafsil == null ? null : await tafsil.GetTafsilGroupAsync(EnSystem.Accounting, token);
            return (group == null ? Guid.Empty : await group.GetMoeinGuidAsync(token), tafsilGuid);
        }

        /// <summary>
        /// An unset tafsil in the coding settings becomes null, so that row is posted without a
        /// tafsil.
        /// </summary>
        private static Guid? NullIfEmpty(Guid guid) => guid == Guid.Empty ? (Guid?)null : guid;

        /// <summary>
        /// Items show Name and give Guid as the value, which is what SaveAsync's type test expects.
        /// DropDownList stops free text from being typed.
        /// </summary>
        private static ComboBox NewCombo() => new ComboBox
        {
            Dock = DockStyle.Fill,
            DropDownStyle = ComboBoxStyle.DropDownList,
            DisplayMember = nameof(Item.Name),
            ValueMember = nameof(Item.Guid)
        };
    }
}
