/*
 * Refreshes the stored last-price rows for an order's products from the newest matching Kardex
 * row. It loads the order's last-price rows through _lastPriceRepo, picks which products to
 * handle, and writes each updated row through the context for tranName. Outcomes and errors go
 * into one ReturnedSaveFuncInfo instead of being thrown.
 */
using JallaLio.Entities;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser;
using System;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    internal abstract partial class OrderPersistenceRepositoryBase : IOrderRepository, IDisposable
    {
        protected virtual async Task<ReturnedSaveFuncInfo> SaveRemovedLastPriceAsync(OrderBusiness order, CancellationToken token, string tranName, bool isRemoved = true)
        {
            var returnedInfo = new ReturnedSaveFuncInfo();
            try
            {
                var prdGuidList = order?.ListKala?.Select(q => q.ProductGuid);
                // A null order, or an order with no items, returns an empty result before any
                // database call.
                if (!(prdGuidList?.Any() ?? false)) return returnedInfo;

                var lastPriceBusinessList = await _lastPriceRepo.GetAllAsync(order.Guid, order.FactorType, token, tranName).ConfigureAwait(false);
                if (!(lastPriceBusinessList?.Any() ?? false)) return returnedInfo;

                var lastPriceGuidList = lastPriceBusinessList?.Select(q => q.PrdGuid);
                // With isRemoved true, every product that has a last-price row is handled;
                // otherwise only products still among the order's items are. For example, rows for
                // A, B and C with items B and D give just B.
                var removedPrdGuidList = (!isRemoved) ? lastPriceGuidList?.Where(prdGuidList.Contains) : lastPriceGuidList;
                if (!isRemoved && !(removedPrdGuidList?.Any() ?? false)) return returnedInfo;
                var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                foreach (var prdGuid in removedPrdGuidList)
                {
                    // The newest row is chosen by DateM, then Ordinal, then Guid, so rows with the
                    // same date fall back to the higher ordinal, then the higher guid.
                    var lastKardex = await dbContext.Kardex
                               .Where(q => q.ProductGuid == prdGuid && q.TafsilGuid == order.TafsilGuid && q.SanadType == order.FactorType)
                               .OrderByDescending(p => p.DateM).ThenByDescending(q => q.Ordinal).ThenByDescending(p => p.Guid)
                               .FirstOrDefaultAsync(token).ConfigureAwait(false);

                    var lastPriceModel = lastPriceBusinessList.First(q => q.PrdGuid == prdGuid);
                    var lastPrice = await _lastPriceRepo.MapToDatabase.MapAsync(ContextGuid, lastPriceModel, null, tranName, token).ConfigureAwait(false);

                    if (lastKardex == null)
                    {
                        // When no Kardex row matches, the old price and date stay as they were and
                        // only the status changes.
                        lastPrice.Status = false;
                        lastPrice.ServerStatus = ServerStatusForClient.Unknown;
                        returnedInfo.AddReturnedValue(await dbContext.AddOrUpdateAsync(lastPrice, lastPrice.TafsilGuid, lastPrice.PrdGuid).ConfigureAwait(false));
                    }
                    else
                    {
                        lastPrice.Price = lastKardex.UnitPrice;
                        lastPrice.Date = lastKardex.DateM;
                        lastPrice.ServerStatus = ServerStatusForClient.Unknown;
                        returnedInfo.AddReturnedValue(await dbContext.AddOrUpdateAsync(lastPrice, lastPrice.TafsilGuid, lastPrice.PrdGuid).ConfigureAwait(false));
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is recorded in the result rather than rethrown, so callers must
                // check the returned info.
                returnedInfo.AddErrorTokenIsCancelled();
            }
            catch (Exception exc)
            {
                WebErrorLog.Instance.StartLog(exc);
                returnedInfo.AddReturnedValue(exc);
            }
            return returnedInfo;
        }
    }
}
