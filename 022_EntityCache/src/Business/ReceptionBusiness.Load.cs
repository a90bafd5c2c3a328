using EntityCache.Business.Accounting;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business
{
    /// <summary>
    /// Filling a receipt read back from the database (the persistence repository's GetAsync).
    /// </summary>
    public partial class ReceptionBusiness
    {
        /// <summary>
        /// Second and third parties of the receipt (stored with it in Acc_Reception).
        /// </summary>
        public Guid? TafsilGuid2 { get; set; }
        public Guid? TafsilGuid3 { get; set; }

        /// <summary>
        /// The balances stored with the receipt row, set when it is read back.
        /// </summary>
        public void SetBeforeAccount(decimal value) => _beforeAccount = value;
        public void SetAfterAccount(decimal value) => _afterAccount = value;

        /// <summary>
        /// Adds stored lines to the lists of their kinds, keeping their stored ordinals (ComputeOrdinal
        /// renumbers them once all are in). A null list adds nothing.
        /// </summary>
        public void AddRangeToDetList<T>(IEnumerable<T> items, EnSystem system = EnSystem.Allways, CancellationToken token = default) where T : BaseKhazaneDetail
        {
            if (items == null) return;
            foreach (var item in items)
            {
                token.ThrowIfCancellationRequested();
                if (item == null) continue;
                item.MasterGuid = Guid;
                switch (item)
                {
                    // Cash and bank lines hide the base MasterGuid with their own.
                    case ReceptionNaghdBusiness naghd: naghd.MasterGuid = Guid; (_listNaghd ??= new List<ReceptionNaghdBusiness>()).Add(naghd); break;
                    case ReceptionHavaleBusiness havale: havale.MasterGuid = Guid; (_listBank ??= new List<ReceptionHavaleBusiness>()).Add(havale); break;
                    case ReceptionCheckBusiness check: (_listCheck ??= new List<ReceptionCheckBusiness>()).Add(check); break;
                    case Sanad_DetBusiness det: (_listEnteghal ??= new List<Sanad_DetBusiness>()).Add(det); break;
                    default: throw new ArgumentException($"{item.GetType().Name} is not a receipt line", nameof(items));
                }
            }
            _ = OnSumChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Numbers every line from 0 in the order of their present ordinals.
        /// </summary>
        public void ComputeOrdinal(EnSystem system, CancellationToken token = default)
        {
            var lines = DetailList.OrderBy(p => p.Ordinal).ToList();
            for (var i = 0; i < lines.Count; i++)
                lines[i].SetOrdinal(system, i, token);
        }

        /// <summary>
        /// Links the receipt to each stored related document; with isClear the list replaces the
        /// present links.
        /// </summary>
        public async Task AddListToLinkedSanadsAsync(IEnumerable<TableRelationShipBusiness> links, bool isClear)
        {
            if (isClear)
                _linkedSanad?.ClearDets();
            foreach (var link in links ?? Enumerable.Empty<TableRelationShipBusiness>())
                await AddToLinkedSanadsAsync(link.SanadGuid, link.SanadType, link.Price).ConfigureAwait(false);
        }
    }
}
