using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingUi.UC;
using EntityCache.Business.Accounting;
using EntityCache.Business.Report;
using PacketParser.Entities;
using PacketParser.Filters;

namespace AccountingUi.Report.Sorthaye_Mali
{
    /// <summary>
    /// What the two statements built from the kol balances share (CLSSoodZian, CLSTaraz): the trial balance at kol
    /// level up to a date, the kols whose group is of one account type, and the window of the rows shown on the
    /// owner's thread.
    /// </summary>
    internal static class KolBalanceStatement
    {
        /// <summary>The trial balance at kol level of every account from the start up to the date (none: empty).</summary>
        public static async Task<List<TarazHesabBusiness>> GetKolTarazAsync(string contextGuid, DateTime dateM)
            => await TarazHesabBusiness.GetAllAsync(contextGuid, new TarazHesabFilter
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
            }) ?? new List<TarazHesabBusiness>();

        /// <summary>The trial balance's kol rows whose kol's group is of that account type, by kol code.</summary>
        public static async Task<List<TarazHesabBusiness>> OfTypeAsync(string contextGuid, List<TarazHesabBusiness> taraz, List<KolBusiness> kols,
            Guid hesabType)
        {
            var groups = (await HesabGroupBusiness.GetAllAsync(contextGuid, hesabType, null))?.Select(q => q.Guid).ToList() ?? new List<Guid>();
            var kolGuids = kols.Where(q => groups.Contains(q.GroupGuid)).Select(q => q.Guid).ToList();
            return taraz.Where(q => !q.IsHead && kolGuids.Contains(q.KolGuid)).OrderBy(q => q.KolCode).ToList();
        }

        /// <summary>A window of the rows, titled and sized so, shown on the owner's thread.</summary>
        public static void Show(Form owner, string title, int width, int height, object rows)
        {
            void Show()
            {
                var frm = new Form();
                ListFormParts.SetLook(frm, title, width, height);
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
    }
}
