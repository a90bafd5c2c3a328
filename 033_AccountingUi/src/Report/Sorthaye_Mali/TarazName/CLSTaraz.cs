/*
 * Builds the balance sheet. A modal FRMFilterTaraz supplies the date. The kol-level trial balance
 * and the kol list are then fetched once, and a local helper filters that balance by account-type
 * GUID through KolBalanceStatement.OfTypeAsync. Asset rows and their total come first, then
 * liabilities and equity with the period result added as an equity row, then their combined total.
 * KolBalanceStatement.Show displays the list, and any exception is logged with nothing shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Accounting;
using EntityCache.Business.Report;
using PacketParser.DefaultsCoding;
using Serilog;

namespace AccountingUi.Report.Sorthaye_Mali.TarazName
{
    /// <summary>
    /// The balance sheet (ترازنامه) up to the date asked in FRMFilterTaraz: the balance of every general (kol)
    /// account whose group is of assets (debit balance positive), of liabilities or of equity (credit balance
    /// positive), from the trial balance at kol level, with the profit or loss of the period (the profit-and-loss
    /// kols) under equity, and the totals of the two sides.
    /// </summary>
    public static class CLSTaraz
    {
        public static async Task DisplayAsync(string contextGuid, Form owner)
        {
            try
            {
                DateTime dateM;
                // The dialog is disposed as soon as its date is read. Any result other than OK
                // ends the method before anything is fetched.
                using (var filter = new FRMFilterTaraz(contextGuid))
                {
                    if (filter.ShowDialog(owner) != DialogResult.OK)
                        return;
                    dateM = filter.ToDatedateM;
                }

                var taraz = await KolBalanceStatement.GetKolTarazAsync(contextGuid, dateM);
                // A null kol list becomes an empty list before it is passed on.
                var kols = (await KolBusiness.GetAllAsync(contextGuid, ""))?.ToList() ?? new List<KolBusiness>();

                // The helper captures taraz and kols, so every account type reuses the same
                // fetched data instead of querying again.
                Task<List<TarazHesabBusiness>> OfTypeAsync(Guid hesabType) => KolBalanceStatement.OfTypeAsync(contextGuid, taraz, kols, hesabType);

                var rows = new List<Row>();
                // Asset amounts are debit minus credit, so ED_Debit 500 and ED_Credit 200 give
                // 300.
                var darayi = (await OfTypeAsync(ParentDefaults.HesabTypeGuids.Darayi))
                    .Select(q => new Row { Side = "دارایی", Code = q.KolCode, Name = q.KolName, Amount = q.ED_Debit - q.ED_Credit }).ToList();
                rows.AddRange(darayi);
                // Total rows leave Code at its default of 0, which sets them apart from account
                // rows.
                rows.Add(new Row { Side = "دارایی", Name = PacketParser.Utilities.GetTranslate("جمع دارایی ها"), Amount = darayi.Sum(q => q.Amount) });

                // Liability and equity amounts reverse the sign to credit minus debit. Both lists
                // are merged so that one total covers them.
                var bedehiSarmaye = (await OfTypeAsync(ParentDefaults.HesabTypeGuids.Bedehi))
                    .Select(q => new Row { Side = "بدهی", Code = q.KolCode, Name = q.KolName, Amount = q.ED_Credit - q.ED_Debit })
                    .Concat((await OfTypeAsync(ParentDefaults.HesabTypeGuids.Sarmaye))
                        .Select(q => new Row { Side = "سرمایه", Code = q.KolCode, Name = q.KolName, Amount = q.ED_Credit - q.ED_Debit }))
                    .ToList();
                // The period result is the net credit balance of the profit-and-loss kols. A
                // negative sum picks the loss label and stays negative in Amount.
                var sood = (await OfTypeAsync(ParentDefaults.HesabTypeGuids.HesabhayeSoodoZiani)).Sum(q => q.ED_Credit - q.ED_Debit);
                bedehiSarmaye.Add(new Row { Side = "سرمایه", Name = PacketParser.Utilities.GetTranslate(sood >= 0 ? "سود دوره" : "زیان دوره"), Amount = sood });
                rows.AddRange(bedehiSarmaye);
                rows.Add(new Row { Side = "بدهی و سرمایه", Name = PacketParser.Utilities.GetTranslate("جمع بدهی ها و سرمایه"), Amount = bedehiSarmaye.Sum(q => q.Amount) });

                KolBalanceStatement.Show(owner, $"ترازنامه تا تاریخ {PacketParser.Calendar.MiladiToShamsi(dateM)}", 640, 520, rows);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private sealed class Row
        {
            [DisplayName("بخش")] public string Side { get; set; }
            [DisplayName("کد")] public int Code { get; set; }
            [DisplayName("حساب کل")] public string Name { get; set; }
            [DisplayName("مانده")] public decimal Amount { get; set; }
        }
    }
}
