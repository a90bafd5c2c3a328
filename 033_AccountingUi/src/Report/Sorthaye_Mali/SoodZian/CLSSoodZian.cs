using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using EntityCache.Business.Accounting;
using PacketParser.DefaultsCoding;
using Serilog;

namespace AccountingUi.Report.Sorthaye_Mali.SoodZian
{
    /// <summary>
    /// The profit and loss statement (صورت سود و زیان) up to a date: the balance of every general (kol) account whose
    /// group is of the profit-and-loss type, from the trial balance at kol level, income (credit balance) positive and
    /// expense (debit balance) negative, and their sum, the profit (or, negative, the loss) of the period.
    /// </summary>
    public static class CLSSoodZian
    {
        public static async Task DisplayAsync(string contextGuid, DateTime dateM, Form owner)
        {
            try
            {
                var taraz = await KolBalanceStatement.GetKolTarazAsync(contextGuid, dateM);
                var kols = (await KolBusiness.GetAllAsync(contextGuid, ""))?.ToList() ?? new List<KolBusiness>();
                var rows = (await KolBalanceStatement.OfTypeAsync(contextGuid, taraz, kols, ParentDefaults.HesabTypeGuids.HesabhayeSoodoZiani))
                    .Select(q => new Row { Code = q.KolCode, Name = q.KolName, Amount = q.ED_Credit - q.ED_Debit })
                    .ToList();
                rows.Add(new Row
                {
                    Name = PacketParser.Utilities.GetTranslate(rows.Sum(q => q.Amount) >= 0 ? "سود خالص" : "زیان خالص"),
                    Amount = rows.Sum(q => q.Amount)
                });

                KolBalanceStatement.Show(owner, $"صورت سود و زیان تا تاریخ {PacketParser.Calendar.MiladiToShamsi(dateM)}", 600, 480, rows);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        private sealed class Row
        {
            [DisplayName("کد")] public int Code { get; set; }
            [DisplayName("حساب کل")] public string Name { get; set; }
            [DisplayName("مانده (بستانکار مثبت)")] public decimal Amount { get; set; }
        }
    }
}
