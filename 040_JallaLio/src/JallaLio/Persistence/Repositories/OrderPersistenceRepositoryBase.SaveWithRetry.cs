/*
 * Saves an order with its detail, Sanad_Det and relationship rows inside the named transaction,
 * and reports the outcome through a ReturnedSaveFuncInfo instead of throwing. The header is mapped
 * and upserted first. For details, Sanad_Det rows and relationships, the rows stored for this
 * order are deleted and the item's current lists are saved in their place. SaveChanges runs after
 * each group, so later queries see earlier writes. The `line` variable tracks progress so the
 * error log shows the last stage reached.
 */
using JallaLio.Entities;
using JallaLio.Entities.Details;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using Serilog;
using Log = Serilog.Log;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Debug = System.Diagnostics.Debug;
using EntityCache.Core.Repository;
using EntityCache.Core;
using EntityCache.Business;
using EntityCache.Business.Core;
using System.Threading;

namespace JallaLio.Persistence.Repositories
{
    internal abstract partial class OrderPersistenceRepositoryBase :  IOrderRepository
    {
        /// <summary>
        /// tryCount is only passed on to the detail, Sanad_Det and relationship repositories. Any
        /// exception other than ThreadAbortException is caught and added to the result rather than
        /// thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(OrderBusiness item, string tranName, short tryCount,CancellationToken token)
        {
            #region Dc

            // This precondition check sits outside the try, so an empty or null tranName throws to
            // the caller before any database work.
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));

            #endregion Dc

            using var jaegerMonitor = new JaegerMonitor(nameof(SaveAsync));
            var returnValue = new ReturnedSaveFuncInfo();

            // The stage markers 1, 2, 5, 6, 7, 9 and 15 are logged with a caught exception to show
            // how far the save got.
            int line = 0;

            try
            {
                line = 1;

                // A context that is not an Acc_ModelContext fails this cast, which the catch below
                // records.
                var model = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName, 60000, nameof(SaveAsync));

                line = 2;

                #region GUID

                // The Guid is assigned before mapping, so the mapped row and the AsGuid fix-up
                // below use the same value.
                if (item.Guid == Guid.Empty)
                    item.Guid = Guid.NewGuid();

                #endregion GUID

                line = 5;

                var data = await this.MapToDatabase.MapAsync(ContextGuid, item, null, tranName,token);

                line = 6;

                var ifHasPardakhtSum = await item.PardakhtSumAsync(tranName: tranName,token: token);
                // A sum of zero or less clears the link. For example, a PardakhtSumAsync result of
                // 0 leaves PardakhtGuid null.
                if (ifHasPardakhtSum <= 0M)
                    data.PardakhtGuid = null;

                var ifHasReceptionSum = await item.ReceptionSumAsync(tranName: tranName, token: token);
                if (ifHasReceptionSum <= 0M)
                    data.ReceptionGuid = null;

                Console.WriteLine(data.ToStringJson(false));

                // This upsert is keyed by data.Guid.
                returnValue.AddReturnedValue(await model.AddOrUpdateAsync<Order>(data, data.Guid));

                model.SaveChanges();

                line = 7;

                var newDetails = await model.OrderDet.Where(p => item.ListKala.Select(p => p.Guid).Contains(p.Guid)).ToListAsync(token);
                if (newDetails != null && newDetails.Any(p => !item.ListKala.Any(x => x.Guid == p.Guid)))
                {
                    throw new Exception($"خطای ادغام اقلام یک فاکتور در فاکتور دیگر بوجود آمده\r\n" +
                        $"orderGuid:{item.Guid}\r\n" +
                        $"orderType:{item.FactorType}\r\n" +
                        $"det guids:{string.Join(",", newDetails.Select(p => p.Guid))}");
                }

                // All stored details for this Guid and FactorType are removed first, so items
                // dropped from ListKala do not survive the re-save.
                returnValue.AddReturnedValue(await orderDetRepo.RemoveAsync(item.Guid, item.FactorType,token,tranName));
                line = 9;

                returnValue.AddReturnedValue(await SaveRemovedLastPriceAsync(item,tranName:tranName,token:token));

                returnValue.AddReturnedValue(await this.orderDetRepo.SaveAsync(item.ListKala?.ToList(), item.Guid, tryCount,token,tranName));

                line = 15;
                model.SaveChanges();

                // Every Sanad_Det must carry the order's FactorType, or the save fails. AsGuid is
                // overwritten to point at this order.
                if (item.ListSanad_Det?.Any() == true)
                {
                    foreach (var _asDet in item.ListSanad_Det)
                    {
                        if (_asDet.AsType != item.FactorType) throw new Exception("asType is nul equal order");
                        if (_asDet.AsGuid != item.Guid)
                            _asDet.AsGuid = item.Guid;
                    }
                }

                // A null result is treated as an empty list. Each stored row is removed one at a
                // time before the new rows are saved.
                var currentAsDetList = await orderSanadDetRepo.GetAllAsync(item.Guid, item.FactorType,token:token,tranName:tranName) ?? new List<Sanad_DetBusiness>();
                foreach (var _currentAsDet in currentAsDetList)
                    returnValue.AddReturnedValue(await this.orderSanadDetRepo.RemoveAsync(_currentAsDet.Guid, tryCount,token,tranName));


                if (item?.ListSanad_Det?.Any() == true)
                {
                    foreach (var _asDet in item.ListSanad_Det) _asDet.AsType = item.FactorType;
                    returnValue.AddReturnedValue(await this.orderSanadDetRepo.SaveRangeAsync(item.ListSanad_Det?.ToList(), tryCount,token,tranName));
                    model.SaveChanges();
                }


                // Relationships are always deleted. New ones are saved only when a linked sanad
                // exists, so a null result leaves the order with none.
                returnValue.AddReturnedValue(await this.orderRelationShipRepo.RemoveRangeAsync(item.Guid, item.FactorType,token,tranName));
                model.SaveChanges();
                var orderChildRelationShip = await item.GetLinkedSanadAsync(EnSystem.Acc,token,tranName);
                if (orderChildRelationShip != null)
                {


                    returnValue.AddReturnedValue(await this.orderRelationShipRepo.SaveAsync(orderChildRelationShip, tryCount,token,tranName));
                    model.SaveChanges();


                }

            }
            catch (ThreadAbortException)
            {
                // ThreadAbortException is rethrown so the general handler below does not absorb
                // it.
                throw;
            }
            catch (Exception ex)
            {
                // The exception is added to returnValue, so callers detect failure from the result
                // and not from a throw.
                Log.Error(ex, $"Line:{line}");
                returnValue.AddReturnedValue(ex);
            }

            return returnValue;
        }
    }
}
