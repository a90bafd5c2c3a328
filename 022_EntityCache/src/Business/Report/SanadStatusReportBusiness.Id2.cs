/*
 * Checks whether a sheet number falls inside the numbering range set on a status report, and
 * routes next-number lookup and assignment to each kind of document that carries a status report.
 * IsId2InRangeAsync loads the status by id and treats a missing status, or one lacking either
 * bound, as unrestricted. The two extension methods pick a branch by runtime type, and a type not
 * listed throws NotSupportedException.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Business.Global.Tasks;
using EntityCache.Interfaces;
using PacketParser.Entities.Interfaces;
using Serilog;

namespace EntityCache.Business.Report
{
    public partial class SanadStatusReportBusiness
    {
        /// <summary>
        /// Whether the sheet number lies in the numbering range (Id2From..Id2To, both inclusive) of
        /// the status. No status, or a status without both bounds, places no limit.
        /// </summary>
        public static async Task<bool> IsId2InRangeAsync(string contextGuid, short? statusId, int id2, CancellationToken token, string tranName = "")
        {
            try
            {
                // A null, zero or negative statusId means no status: null > 0 is false, so this
                // returns true.
                if (!(statusId > 0)) return true;
                var obj = await GetAsync(contextGuid, (int)statusId, token: token, tranName: tranName);
                if (obj?.Id2From == null || obj.Id2To == null) return true;
                // Both bounds are inclusive. With a range of 100-200, sheet numbers 100 and 200
                // pass and 201 fails.
                return id2 >= obj.Id2From && id2 <= obj.Id2To;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                // The error is logged and then rethrown, so callers still receive the exception.
                throw;
            }
        }
    }

    /// <summary>
    /// The next sheet number and its setter of a document that has a status report, by its own
    /// business class (clsSanadStatusReport.CheckId2InRangeAsync renumbers through these).
    /// </summary>
    public static class SanadStatusReportId2Extensions
    {
        public static async Task<int> NextId2Async(this IHasSanadStatusReport data, short? statusId, CancellationToken token = default)
        {
            switch (data)
            {
                case PrdAnbarGardaniBusiness anbarGardani: return await anbarGardani.NextId2Async(statusId, token);
                case ReceptionBusiness reception: return await reception.NextId2Async(statusId, token);
                case SarNakhBusiness sarNakh: return await sarNakh.NextId2Async(statusId, token);
                // Pardakht and Resid numbering ignore statusId. The Resid result is cast to int.
                case PardakhtBusiness pardakht: return await PardakhtBusiness.NextId2Async(pardakht.ContextGuid, token);
                case ResidBusiness resid: return (int)await ResidBusiness.NextId2Async(resid.ContextGuid, token);
                case OrderBusiness order:
                    return await ClsCache.GetCache(order.ContextGuid).CacheRepository.IOrder
                        .NextId2Async(order.FactorType, order.Status, token);
                // A null data also lands here, with a null message.
                default: throw new NotSupportedException(data?.GetType().Name);
            }
        }

        public static void SetId2(this IHasSanadStatusReport data, int value, CancellationToken token = default)
        {
            switch (data)
            {
                // This case is tested first, so any type implementing IBaseKhazane takes it even
                // if a later case also matches.
                case IBaseKhazane khazane: khazane.SetId2(value, token); break;
                case OrderBusiness order: order.SetId2(value, token); break;
                case PrdAnbarGardaniBusiness anbarGardani: anbarGardani.SetId2(value, token); break;
                case SarNakhBusiness sarNakh: sarNakh.SetId2(value, token); break;
                // Resid is set through its property, and the token is not used.
                case ResidBusiness resid: resid.ID2 = value; break;
                default: throw new NotSupportedException(data?.GetType().Name);
            }
        }
    }
}
