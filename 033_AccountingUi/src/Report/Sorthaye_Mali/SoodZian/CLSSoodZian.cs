using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business.Accounting;
using EntityCache.Business.Report;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Filters;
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
                var taraz = await TarazHesabBusiness.GetAllAsync(contextGuid, new TarazHesabFilter
                {
                    Type = TarazType.TarazKol,
                    Date1 = new DateTime(1900, 1, 1),
                    Date2 = dateM,
                    KolCode1 = 0,
                    KolCode2 = int.MaxValue,
                    MoeinCode1 = 0,
                    MoeinCode2 = long.MaxValue,
                    TafsilCode1 = 0,
                    TafsilCode2 = long.MaxValue
                });
                var soodZianGroups = (await HesabGroupBusiness.GetAllAsync(contextGuid, ParentDefaults.HesabTypeGuids.HesabhayeSoodoZiani, null))?
                    .Select(q => q.Guid).ToList();
                var kols = (await KolBusiness.GetAllAsync(contextGuid, ""))?
                    .Where(q => soodZianGroups != null && soodZianGroups.Contains(q.GroupGuid))
                    .Select(q => q.Guid).ToList();
                var rows = (taraz ?? new System.Collections.Generic.List<TarazHesabBusiness>())
                    .Where(q => !q.IsHead && kols != null && kols.Contains(q.KolGuid))
                    .OrderBy(q => q.KolCode)
                    .Select(q => new Row { Code = q.KolCode, Name = q.KolName, Amount = q.ED_Credit - q.ED_Debit })
                    .ToList();
                rows.Add(new Row
                {
                    Name = PacketParser.Utilities.GetTranslate(rows.Sum(q => q.Amount) >= 0 ? "سود خالص" : "زیان خالص"),
                    Amount = rows.Sum(q => q.Amount)
                });

                void Show()
                {
                    var frm = new Form();
                    ListFormParts.SetLook(frm, $"صورت سود و زیان تا تاریخ {PacketParser.Calendar.MiladiToShamsi(dateM)}", 600, 480);
                    var grid = ListFormParts.NewGrid();
                    frm.Controls.Add(grid);
                    grid.DataSource = rows;
                    frm.Show(owner);
                }

                if (owner != null && owner.InvokeRequired)
                    owner.Invoke((Action)Show);
                else
                    Show();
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
