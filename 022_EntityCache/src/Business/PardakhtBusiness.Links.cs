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
    /// A payment's links to the documents it settles, and a new payment
    /// with the defaults of the current cashier.
    /// </summary>
    public partial class PardakhtBusiness
    {
        /// <summary>
        /// Drops the link to the given document; with no such link nothing changes.
        /// </summary>
        public void RemoveFromLinkedSanad(Guid sanadGuid, Document sanadType)
        {
            var item = _linkedSanad?.ChildList?.FirstOrDefault(k => k.SanadGuid == sanadGuid && k.SanadType == sanadType);
            if (item != null)
                _linkedSanad.RemoveFromDets(item);
        }

        /// <summary>
        /// The payment reports that match the filter.
        /// </summary>
        public static Task<IEnumerable<PardakhtReportBusiness>> GetAllAsync(string contextGuid, EnSystem system,
            PacketParser.Filters.KhazaneFilter filter, CancellationToken token = default, string tranName = "")
            => ClsCache.GetCache(contextGuid).CacheRepository.IPardakht.GetAllAsync(filter, token, tranName);

        /// <summary>
        /// A new payment dated now, by the current cashier, to the given payee's account.
        /// </summary>
        public static async Task<PardakhtBusiness> GenerateNewWithDefaultsAsync(string contextGuid, EnSystem system, Guid? tafsilGuid = null,
            string description = "", OrderBusiness order = null, CancellationToken token = default, string tranName = "")
        {
            var ret = new PardakhtBusiness(contextGuid, order)
            {
                Guid = Guid.NewGuid(),
                ChangeStatus = EntityChangeSt.New,
                Date = DateTime.Now,
                Description = description ?? ""
            };
            var cashier = await CashierBusiness.GetCurrentCashierAsync(contextGuid, token, tranName);
            if (cashier != null)
                ret.UserGuid = cashier.Guid;
            if ((tafsilGuid ?? Guid.Empty) != Guid.Empty)
                await ret.SetTafsilGuidAsync(tafsilGuid.Value, system, token, tranName);
            return ret;
        }
    }
}
