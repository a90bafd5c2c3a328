/*
 * Saves an order and everything hanging off it under one named transaction. The header is mapped
 * and upserted, then existing detail rows are checked to belong to this order before being removed
 * and rewritten. Payment rows are replaced wholesale, and any linked relation row is repointed at
 * the order. Each repository result is accumulated into one ReturnedSaveFuncInfo, and most
 * failures end up in that result rather than being thrown, so callers must inspect it.
 */
using JallaLio.Entities;
using JallaLio.Entities.Details;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Core;
using EntityCache.Core;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JallaLio.Persistence.Repositories
{
    internal abstract partial class OrderPersistenceRepositoryBase : IOrderRepository, IEntityRepository<OrderBusiness, OrderReportBusiness>, IEditableDelivery, IDisposable
    {
        

        /// <summary>
        /// The transaction name is required, and the same name is passed to the context lookup and
        /// to every repository call below.
        /// </summary>
        public async System.Threading.Tasks.Task<ReturnedSaveFuncInfo> SaveAsync(OrderBusiness item, string tranName, System.Threading.CancellationToken token)
        {
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            using var monitor = new PacketParser.Entities.JaegerMonitor();
            var returnedSaveFunc = new ReturnedSaveFuncInfo();
            // Progress marker reported by the general catch. For example, a failure while removing
            // old details is logged as "Line:7".
            int line = 0;
            try
            {
                line = 1;
                // The context is cast to Acc_ModelContext; a context of any other type throws here
                // and is reported through the catch.
                var dbContext = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000).ConfigureAwait(false);
                line = 2;

                // A key is assigned before mapping so the header, details, payments and relation
                // all use the same Guid.
                if (item.Guid == System.Guid.Empty)
                    item.Guid = Guid.NewGuid();

                line = 5;
                var dbItem = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
                line = 6;
                // The header keeps PardakhtGuid and ReceptionGuid only when the corresponding
                // accounting sum is positive; a zero or negative sum clears the link.
                if (await item.PardakhtSumAsync(EnSystem.cmdAccounting, token, tranName).ConfigureAwait(false) <= 0)
                    dbItem.PardakhtGuid = null;
                if (await item.ReceptionSumAsync(EnSystem.cmdAccounting, token, tranName).ConfigureAwait(false) <= 0)
                    dbItem.ReceptionGuid = null;
                Console.WriteLine(dbItem.ToStringJson());
                // Upsert keyed on the order Guid, committed straight away so the header row exists
                // before its details are written.
                returnedSaveFunc.AddReturnedValue(await dbContext.AddOrUpdateAsync(dbItem, dbItem.Guid).ConfigureAwait(false));
                dbContext.SaveChanges();
                line = 7;
                #region remove details
                // Loads stored detail rows whose Guid matches an incoming line. If any of them has
                // a different MasterGuid, the save stops, and the message lists the order Guid,
                // type and those detail Guids.
                var oldDetails = await dbContext.OrderDet.Where(p => item.ListKala.Select(p => p.Guid).Contains(p.Guid)).ToListAsync(token).ConfigureAwait(false);
                if (oldDetails != null && oldDetails.Any(p => p.MasterGuid != item.Guid))
                    throw new Exception(Utilities.GetTranslate("خطای ادغام اقلام یک فاکتور در فاکتور دیگر بوجود آمده") + "\r\n" +
                                        $"orderGuid:{item.Guid}\r\n" +
                                        $"orderType:{item.FactorType}\r\n" +
                                        "det guids:" + string.Join(",", oldDetails.Select(p => p.Guid)));
                // All stored details for this order and type are removed, then the incoming list
                // is saved, so the result is a full replacement.
                returnedSaveFunc.AddReturnedValue(await orderDetRepo.RemoveAsync(item.Guid, item.FactorType, token, tranName).ConfigureAwait(false));

                line = 9;
                returnedSaveFunc.AddReturnedValue(await SaveRemovedLastPriceAsync(item, false, token, tranName).ConfigureAwait(false));
                returnedSaveFunc.AddReturnedValue(await orderDetRepo.SaveAsync(item.ListKala?.ToList(), item.Guid, token, tranName).ConfigureAwait(false));
                #endregion
                line = 15;
                dbContext.SaveChanges();
                #region payments
                if (item.ListSanad_Det != null && item.ListSanad_Det.Any())
                {
                    foreach (var orderPaymentBusiness in item.ListSanad_Det)
                    {
                        // Every incoming payment must already carry the order's FactorType,
                        // otherwise the save stops; mismatched AsGuid values are simply repointed
                        // to this order.
                        if (orderPaymentBusiness.AsType != item.FactorType)
                            throw new Exception("asType is nul equal order");

                        if (orderPaymentBusiness.AsGuid != item.Guid)
                            orderPaymentBusiness.AsGuid = item.Guid;
                    }
                }
                // A null result is treated as no old payments. Each stored payment is deleted
                // individually before the incoming ones are saved.
                var oldPayments = await orderSanadDetRepo.GetAllAsync(item.Guid, item.FactorType, null, null, token, tranName).ConfigureAwait(false) ?? new List<Sanad_DetBusiness>();
                foreach (var orderPaymentBusiness in oldPayments)
                {
                    returnedSaveFunc.AddReturnedValue(await orderSanadDetRepo.RemoveAsync(orderPaymentBusiness.Guid, token, tranName).ConfigureAwait(false));
                }

                var selectOrder = item;
                if (selectOrder != null && (selectOrder.ListSanad_Det?.Any() ?? false))
                {
                    foreach (var sanadDet in item.ListSanad_Det)
                    {
                        sanadDet.AsType = item.FactorType;
                    }
                    // Payments are saved only when the order has at least one; otherwise the order
                    // is left with none.
                    returnedSaveFunc.AddReturnedValue(await orderSanadDetRepo.SaveRangeAsync(item.ListSanad_Det?.ToList(), token, tranName).ConfigureAwait(false));
                    dbContext.SaveChanges();
                }
                dbContext.SaveChanges();
                #endregion
                #region cross tbl
                // The linked sanad relation, if any, is repointed at this order's Guid and type
                // before it is saved.
                var relation = await item.GetLinkedSanadAsync(EnSystem.cmdAccounting,token, tranName).ConfigureAwait(false);
                if (relation != null)
                {
                    relation.SanadGuid = item.Guid;
                    relation.SanadType = item.FactorType;
                    returnedSaveFunc.AddReturnedValue(await orderRelationShipRepo.SaveAsync(relation, token, tranName).ConfigureAwait(false));
                    dbContext.SaveChanges();
                }
                #endregion
            }
            catch (System.Threading.ThreadAbortException ex)
            {
                // Thread aborts and cancellations are rethrown without logging, so cancellation
                // reaches the caller.
                throw;
            }
            catch (System.OperationCanceledException ex)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Any other error is logged with the progress marker and added to the result, and
                // the method still returns normally.
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex, $"Line:{line}");
                returnedSaveFunc.AddReturnedValue(ex);
            }
            return returnedSaveFunc;
        }
    }
}
