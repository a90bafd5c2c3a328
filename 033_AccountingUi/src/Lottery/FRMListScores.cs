using System;
using System.Collections;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using AccountingDal.Access.Interfaces;
using AccountingUi.UC;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using Serilog;

namespace AccountingUi.Lottery
{
    /// <summary>
    /// The customers' lottery scores (امتیازات) of a status between two dates: date, score, expiry, status and
    /// description, read by LotteryScoreBusiness.GetAllAsync. The draw button opens the draw (FRMSelectLottery), which
    /// shows the winners when it is done.
    /// </summary>
    public class FRMListScores : LotteryListWindowBase
    {
        public FRMListScores(string contextGuid, IMenuAccess access)
            : base(contextGuid, "امتیازات", access, LotteryStatus.QoreKeshiNashode, true)
        {
            AddButton("قرعه کشی", DrawAsync);
        }

        private async Task DrawAsync()
        {
            using (var frm = new FRMSelectLottery(ContextGuid, Access))
                if (frm.ShowDialog(this) != DialogResult.OK)
                    return;
            await ReloadAsync();
        }

        protected override async Task<IList> ReadAsync()
        {
            var list = await LotteryScoreBusiness.GetAllAsync(ContextGuid, DTPFrom.Value.Date, DTPTo.Value.Date.AddDays(1),
                (LotteryStatus)CMBStatus.SelectedItem, Guid.Empty);
            return (list ?? Enumerable.Empty<LotteryScoreBusiness>())
                .OrderByDescending(q => q.DateM)
                .Select(q => new
                {
                    Date = PacketParser.Calendar.MiladiToShamsi(q.DateM),
                    q.Score,
                    Expiration = PacketParser.Calendar.MiladiToShamsi(q.ExpirationDate),
                    Status = PacketParser.Utilities.GetDisplay(q.Status),
                    q.Description
                })
                .ToList();
        }
    }
}
