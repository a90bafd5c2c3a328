/*
 * Saves a run of payable instalments from one dialog. LoadTafsilsAsync, run on Load, fills the
 * party list with customer accounts and selects the party of the instalment passed in. SaveAsync
 * checks the party and amount, then saves the instalments one after another with the same amount
 * and description, and reports how many were saved. The dialog closes with OK only when no save
 * failed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Aghsat;
using FormCustom;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;

namespace AccountingUi.Aghsat
{
    /// <summary>
    /// Several instalments to pay at once (اقساط پرداختنی گروهی): one party, the amount of each instalment, how many,
    /// the first due date and the months between two of them. OK saves them, the first in the instalment the
    /// caller made, each with the next number and unpaid; the count saved is shown.
    /// </summary>
    public class FRMAghsatSHGroup : AccountingBaseForm
    {
        /// <summary>
        /// The instalment made by the caller; when it is null the fields use their own defaults and
        /// no instalment reuses its Guid.
        /// </summary>
        private readonly AghsatShBusiness _first;
        private readonly ComboBox CMBTafsil;
        private readonly NumericUpDown NUDPrice, NUDCount, NUDMonths;
        private readonly DateTimePicker DTPFirstDate;
        private readonly TextBox TXTDescription;

        public FRMAghsatSHGroup(string contextGuid, AghsatShBusiness first, IMenuAccess menu) : base(contextGuid)
        {
            _first = first;
            Access = menu;
            ListFormParts.SetDialogLook(this, "اقساط پرداختنی گروهی", 460, 260, clientArea: true);
            var table = ListFormParts.NewFieldTable(130);
            table.Padding = new Padding(8);
            CMBTafsil = new ComboBox
            {
                Dock = DockStyle.Fill, DisplayMember = "Name", ValueMember = "Guid",
                AutoCompleteMode = AutoCompleteMode.SuggestAppend, AutoCompleteSource = AutoCompleteSource.ListItems
            };
            // Start values come from that instalment: its amount (a negative one shows 0), due
            // date and description. Without one, the first due date is a month from now and the
            // count starts at 12.
            NUDPrice = new NumericUpDown { Dock = DockStyle.Fill, Maximum = decimal.MaxValue, ThousandsSeparator = true, Value = Math.Max(0, first?.Price ?? 0) };
            NUDCount = new NumericUpDown { Dock = DockStyle.Fill, Minimum = 1, Maximum = 360, Value = 12 };
            NUDMonths = new NumericUpDown { Dock = DockStyle.Fill, Minimum = 1, Maximum = 12, Value = 1 };
            DTPFirstDate = new DateTimePicker { Dock = DockStyle.Fill, Value = first?.DateSarResid ?? DateTime.Now.AddMonths(1) };
            TXTDescription = new TextBox { Dock = DockStyle.Fill, Text = first?.Description };
            ListFormParts.AddRow(table, "طرف حساب", CMBTafsil);
            ListFormParts.AddRow(table, "مبلغ هر قسط", NUDPrice);
            ListFormParts.AddRow(table, "تعداد اقساط", NUDCount);
            ListFormParts.AddRow(table, "فاصله (ماه)", NUDMonths);
            ListFormParts.AddRow(table, "سررسید اولین قسط", DTPFirstDate);
            ListFormParts.AddRow(table, "توضیحات", TXTDescription);
            ListFormParts.AddOkCancelBody(this, table, "ثبت (F5)", SaveAsync);
            Load += async (s, e) => await LoadTafsilsAsync();
        }

        public IMenuAccess Access { get; }

        private async Task LoadTafsilsAsync()
        {
            try
            {
                var list = (await TafsilBusiness.GetAllAsync(ContextGuid, EnSystem.Accounting,
                    new TafsilFilter { HesabType = HesabType.Customers }))?.ToList() ?? new List<TafsilBusiness>();
                if (IsDisposed)
                    return;
                // Anonymous items with Guid and Name match the ValueMember and DisplayMember set
                // above, so SelectedValue is the party's Guid.
                CMBTafsil.DataSource = list.OrderBy(q => q.Name).Select(q => new { q.Guid, q.Name }).ToList();
                if ((_first?.TafsilGuid ?? Guid.Empty) != Guid.Empty)
                    CMBTafsil.SelectedValue = _first.TafsilGuid;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private async Task SaveAsync()
        {
            var res = new ReturnedSaveFuncInfo();
            var saved = 0;
            try
            {
                // One token with a two-minute limit is shared by every call in this save.
                var token = new CancellationTokenSource(120000).Token;
                // No selection, or a value that is not a Guid, counts as no party.
                var tafsilGuid = CMBTafsil.SelectedValue is Guid g ? g : Guid.Empty;
                if (tafsilGuid == Guid.Empty)
                {
                    MessageBox.Show(this, PacketParser.Utilities.GetTranslate("طرف حساب را انتخاب کنید"));
                    return;
                }
                if (NUDPrice.Value <= 0)
                {
                    MessageBox.Show(this, PacketParser.Utilities.GetTranslate("مبلغ باید بیشتر از صفر باشد"));
                    return;
                }
                // The loop stops after the first failed save; saved counts only the saves that
                // succeeded.
                for (var i = 0; i < (int)NUDCount.Value && !res.HasError; i++)
                {
                    // Only the first instalment is made with the caller's instalment Guid; the
                    // others get null.
                    var ghest = await AghsatShBusiness.GenerateNewWithDefaultsAsync(ContextGuid, EnSystem.Accounting, tafsilGuid,
                        i == 0 ? _first?.Guid : null, NUDPrice.Value, TXTDescription.Text.Trim(), token);
                    // Each due date is counted from the first date: with a 2-month gap the
                    // instalments fall 0, 2, 4 and so on months after it, and a day cut by a short
                    // month is not carried into later months.
                    ghest.DateSarResid = DTPFirstDate.Value.AddMonths(i * (int)NUDMonths.Value);
                    // A number is fetched before each save.
                    ghest.ID2 = await AghsatShBusiness.NextId2Async(ContextGuid, token);
                    ghest.St = EnAghsatShStatus.NotPayed;
                    res.AddReturnedValue(await ghest.SaveAsync(EnSystem.Accounting, token));
                    if (!res.HasError)
                        saved++;
                }
            }
            catch (Exception ex)
            {
                // An exception ends the loop; it is logged and added to res so the message below
                // shows it.
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            // On an error, the count saved so far is shown with the error and the dialog stays
            // open; instalments already saved stay saved.
            if (res.HasError)
            {
                MessageBox.Show(this, $"{PacketParser.Utilities.GetTranslate("تعداد اقساط ثبت شده")}: {saved}\n{res.ErrorMessage}");
                return;
            }
            MessageBox.Show(this, $"{PacketParser.Utilities.GetTranslate("تعداد اقساط ثبت شده")}: {saved}");
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
