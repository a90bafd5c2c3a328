using EntityCache.Business.Accounting;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace EntityCache.Business
{
    /// <summary>
    /// Filling a payment's line lists in one go (a repository loading it, a form handing over its
    /// lines), and the fields the payment table keeps beside the party.
    /// </summary>
    public partial class PardakhtBusiness
    {
        public DateTime? DateMoaser { get; set; }
        public Guid? TafsilGuid2 { get; set; }
        public Guid? TafsilGuid3 { get; set; }

        public void AddRangeToBankList(IEnumerable<PardakhtBankBusiness> items, bool clearList, EnSystem system, CancellationToken token = default)
            => AddRangeToList(Bank ??= new List<PardakhtBankBusiness>(), items, clearList, token);
        public void AddRangeToNaghdList(IEnumerable<PardakhtNaghdBusiness> items, bool clearList, EnSystem system, CancellationToken token = default)
            => AddRangeToList(Naghd ??= new List<PardakhtNaghdBusiness>(), items, clearList, token);
        public void AddRangeToChequeShList(IEnumerable<PardakhtCheckShBusiness> items, bool clearList, EnSystem system, CancellationToken token = default)
            => AddRangeToList(CheckSh ??= new List<PardakhtCheckShBusiness>(), items, clearList, token);
        public void AddRangeToChequeMList(IEnumerable<PardakhtCheckMBusiness> items, bool clearList, EnSystem system, CancellationToken token = default)
            => AddRangeToList(CheckM ??= new List<PardakhtCheckMBusiness>(), items, clearList, token);
        public void AddRangeToEnteghalList(IEnumerable<Sanad_DetBusiness> items, bool clearList, EnSystem system, CancellationToken token = default)
            => AddRangeToList(Enteghal ??= new List<Sanad_DetBusiness>(), items, clearList, token);

        /// <summary>
        /// clearList replaces the lines of that kind with the given ones; otherwise they are added.
        /// The lines keep their own ordinals (ComputeOrdinal renumbers them) and are tied to this
        /// payment; OnSumChanged is raised once.
        /// </summary>
        private void AddRangeToList<T>(List<T> list, IEnumerable<T> items, bool clearList, CancellationToken token) where T : BaseKhazaneDetail
        {
            token.ThrowIfCancellationRequested();
            if (clearList)
                list.Clear();
            foreach (var item in items ?? Enumerable.Empty<T>())
            {
                if (item == null)
                    continue;
                item.MasterGuid = Guid;
                list.Add(item);
            }
            _ = OnSumChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Numbers every line from 0 in the order of their present ordinals (kinds in DetailList
        /// order, transfer lines last), so NextOrdinal continues after them.
        /// </summary>
        public void ComputeOrdinal(EnSystem system, CancellationToken token = default)
        {
            var lines = DetailList.Concat(Enteghal ?? new List<Sanad_DetBusiness>()).OrderBy(p => p.Ordinal).ToList();
            for (var i = 0; i < lines.Count; i++)
                lines[i].SetOrdinal(system, i, token);
        }
    }
}
