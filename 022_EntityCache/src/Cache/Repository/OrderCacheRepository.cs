/*
 * Provides order access that puts an in-memory timing cache in front of a database-backed
 * IOrderRepository, and keeps the cached receptions and pardakhts linked to each order in step
 * with it. Nearly every member checks IsDisposed and then forwards to dbRepository. Only a few
 * methods add logic of their own. NextId2Async falls back to the user's last saved numbers when
 * the database answers 1. GetAsync serves from TimingCache before it reads the database.
 * Add2CacheAsync and SetDeliveryAsync also fill or clear the reception and pardakht caches reached
 * through ClsCache.GetCache(ContextGuid). RemoveAsync evicts the cached order before it deletes
 * it.
 */
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Business.Accounting;
using EntityCache.Mapping.BusinessMappers.OrderDepot;
using EntityCache.Services;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Cache.Repository
{
  /// <summary>
  /// Caches OrderBusiness entities under their Guid and reports as OrderReportBusiness. The base
  /// class supplies TimingCache, ContextGuid and IsDisposed, and it receives the same dbRepository
  /// that this class keeps for the forwarding calls.
  /// </summary>
  public  class OrderCacheRepository : CacheEntityRepository<OrderBusiness, OrderReportBusiness>, IOrderRepository
  {

    #region Variables      

      /// <summary>
      /// The database repository that every pass-through call goes to. It is set to null by
      /// Dispose, so it must not be used after disposal.
      /// </summary>
      private IOrderRepository dbRepository { get; set; }
      /// <summary>
      /// Order-detail repository handed in by the constructor and exposed to callers. No method of
      /// this class reads it.
      /// </summary>
      public IOrderDetailRepository OrderDetailRepo { get; private set; }
      /// <summary>
      /// Sanad detail repository handed in by the constructor and exposed to callers, like
      /// OrderDetailRepo.
      /// </summary>
      public ISanad_DetRepository OrderSanadDetRepo { get; private set; }
      /// <summary>
      /// The mapper is the shared OrderMapper.Instance, so every instance of this repository maps
      /// orders the same way.
      /// </summary>
      public override IItemAsyncMapper<OrderBusiness, OrderBusiness> Mapper => OrderMapper.Instance;

      #endregion


        #region Constructor
        /// <summary>
        /// CachingTimeSeconds goes to the base class together with dbRepository. The detail
        /// repositories are only stored.
        /// </summary>
        public OrderCacheRepository(IOrderRepository dbRepository,
                                    IOrderDetailRepository orderDetailRepo,
                                    ISanad_DetRepository orderSanadDetRepo,
                                    int CachingTimeSeconds) : base(dbRepository, CachingTimeSeconds)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            OrderDetailRepo = orderDetailRepo;
            OrderSanadDetRepo = orderSanadDetRepo;
            // The same dbRepository is also kept locally, because the interface methods below go
            // to it directly rather than through the base.
            this.dbRepository = dbRepository;
        }
      #endregion
      #region Method

      #region Overrides
      /// <summary>
      /// Goes straight to the database with no caching, so the Guid always reflects the current
      /// stored numbering.
      /// </summary>
      public Task<Guid> GetById2Async(bool? status, CancellationToken token, string tranName, int id2,
        Document factorType)
      {
          if (IsDisposed)
              throw new ObjectDisposedException(GetType().Name);
          return dbRepository.GetById2Async(status, token,tranName, id2, factorType);
      }

      /// <summary>
      /// Gets the next display number (id2) for a document type. The database answer is preferred.
      /// When the database returns 1 and the cache source is not AccountingServer, the number comes
      /// from the user's last saved id2 instead. For example, a database answer of 1 for Sell with
      /// LastOrderSellId2 = 41 gives 42.
      /// </summary>
      public async Task<int> NextId2Async(Document factorType, bool? status, CancellationToken token, string tranName)
      {
          if (IsDisposed)
              throw new ObjectDisposedException(GetType().Name);
          // The monitor is disposed when the method exits, so it covers both the database call and
          // the fallback.
          using var monitor = new JaegerMonitor();
          // The starting value of 1 is only returned if nothing overwrites it. Any exception is
          // rethrown, so a failure never silently yields 1.
          var id2 = 1;
          try
          {
              id2 = await dbRepository.NextId2Async(factorType, status, token, tranName);
              // A result of 1 is treated as a possible empty or unavailable table.
              // AccountingServer sources keep the database value as final.
              if (id2 == 1 && ClsCache.GetCache(ContextGuid).Source != ENSource.AccountingServer)
                  id2 = await GetNextId2Async(factorType);
          }
          catch (Exception e)
          {
              Log.Error(e,"");
              throw;
          }
          return id2;
      }

      /// <summary>
      /// Computes last saved id2 + 1 from the user information bound to ContextGuid. A missing user
      /// record gives 1. A null LastSaved or a null field counts as 0, so it also gives 1.
      /// </summary>
      private async Task<int> GetNextId2Async(Document factorType)
        {
            try
            {
                if (IsDisposed)
                    throw new ObjectDisposedException(GetType().Name);

                var userInfo = await UserInformationBusiness.GetAsync(ContextGuid);
                if (userInfo == null)
                    return 1;

                // Document types not listed in the switch keep lastId at 0 and therefore get 1.
                var lastId = 0;
                switch (factorType)
                {
                    case Document.Reception:
                        lastId = userInfo?.LastSaved?.LastReceptionId2 ?? 0;
                        break;
                    case Document.Pardakht:
                        lastId = userInfo?.LastSaved?.LastPardakhtId2 ?? 0;
                        break;
                    case Document.Sell:
                        lastId = userInfo?.LastSaved?.LastOrderSellId2 ?? 0;
                        break;
                    case Document.Buy:
                        lastId = userInfo?.LastSaved?.LastOrderBuyId2 ?? 0;
                        break;
                    case Document.BackSell:
                        lastId = userInfo?.LastSaved?.LastOrderBackBuyId2 ?? 0;
                        break;
                    case Document.BackBuy:
                        lastId = userInfo?.LastSaved?.LastOrderBackSellId2 ?? 0;
                        break;
                    case Document.Proforma:
                        lastId = userInfo?.LastSaved?.LastPishFactorId2 ?? 0;
                        break;
                    case Document.PreBuy:
                        lastId = userInfo?.LastSaved?.LastPreBuyId2 ?? 0;
                        break;
                    case Document.Zayeat:
                        lastId = userInfo?.LastSaved?.LastZayeatId2 ?? 0;
                        break;
                    case Document.AmaniVorod:
                        lastId = userInfo?.LastSaved?.LastAmaniVorodId2 ?? 0;
                        break;
                    case Document.AmaniKhoroj:
                        lastId = userInfo?.LastSaved?.LastAmaniKhorojId2 ?? 0;
                        break;
                }
                // The pre-increment returns the value after adding one. For example, lastId 7
                // becomes 8.
                return ++lastId;
            }
            catch (Exception e)
            {
                Log.Error(e,"");
                throw;
            }
        }
      /// <summary>
      /// Pass-through to the database. The result is not cached.
      /// </summary>
      public Task<List<OrderReportBusiness>> GetAllMoghayerat50Async(List<Guid> kolGuidList, CancellationToken token, string tranName)
      {
          if (IsDisposed)
              throw new ObjectDisposedException(GetType().Name);
          return dbRepository.GetAllMoghayerat50Async(kolGuidList, token, tranName);
      }
      /// <summary>
      /// Filtered report queries always go to the database and bypass TimingCache.
      /// </summary>
      public Task<IEnumerable<OrderReportBusiness>> GetAllAsync(OrderFilter filter, CancellationToken token, string tranName)
      {
          if (IsDisposed)
              throw new ObjectDisposedException(GetType().Name);
          return dbRepository.GetAllAsync(filter, token, tranName);
      }

      /// <summary>
      /// The lookup by reception Guid is done in the database. The order returned is not added to
      /// TimingCache.
      /// </summary>
      public Task<OrderBusiness> GetAsyncByReceptionGuidAsync(Guid guid, CancellationToken token, string tranName)
      {
          if (IsDisposed)
              throw new ObjectDisposedException(GetType().Name);
          return dbRepository.GetAsyncByReceptionGuidAsync(guid, token,tranName);
      }
      /// <summary>
      /// The lookup by pardakht Guid is done in the database. Like the reception lookup, it leaves
      /// TimingCache untouched.
      /// </summary>
      public Task<OrderBusiness> GetAsyncByPardakhtGuidAsync(Guid guid, CancellationToken token, string tranName="")
      {
          if (IsDisposed)
              throw new ObjectDisposedException(GetType().Name);
          return dbRepository.GetAsyncByPardakhtGuidAsync(guid, token,tranName);
      }

      /// <summary>
      /// Applies the delivery through the base class, then invalidates the reception and pardakht
      /// cached for that order. Failures are logged and folded into the returned
      /// ReturnedSaveFuncInfo, not thrown, so callers must inspect the result.
      /// </summary>
      public override async Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery item, CancellationToken token, short tryCount, string tranName)
      {
          var returnedValue = new ReturnedSaveFuncInfo();
          // The line counter records how far the steps got. It is written into the log message so
          // a failure can be placed within the sequence.
          var line = 0;
          try
          {
              // The base result is merged into returnedValue first, so its outcome is kept even if
              // a later step fails.
              returnedValue.AddReturnedValue(await base.SetDeliveryAsync(item, token, tryCount, tranName));
              line = 1;
              // The order is read after the base delivery so that its current ReceptionGuid and
              // PardakhtGuid decide which cache entries to drop.
              var orderBusiness = await GetAsync(item.Guid, token, tranName);
              line = 2;
              // When the order was not found, Guid.Empty is passed, so the clear call still runs
              // with an empty key.
              await ClsCache
                  .GetCache(ContextGuid)
                  .CacheRepository
                  .IReception
                  .ClearCachedItemAsync(orderBusiness?.ReceptionGuid ?? Guid.Empty, token, tranName);
              line = 3;
              await ClsCache
                  .GetCache(ContextGuid)
                  .CacheRepository
                  .IPardakht
                  .ClearCachedItemAsync(orderBusiness?.PardakhtGuid ?? Guid.Empty, token, tranName);
              line = 4;
              // After the cache entries are dropped, the references on the loaded order are
              // cleared as well. Without this, the order object would keep handing out the stale
              // reception and pardakht.
              if (orderBusiness != null)
              {
                  orderBusiness.SetReception(null);
                  orderBusiness.SetPardakht(null);
              }
          }
          catch (Exception e)
          {
              Log.Error(e, $"#Line_{line}");
              returnedValue.AddReturnedValue(e, "");
          }
          return returnedValue;
      }

        /// <summary>
        /// Adds the order through the base, then loads its reception and pardakht for the
        /// Accounting system and puts each one into its own cache. Exceptions are logged and
        /// rethrown.
        /// </summary>
        public override async Task Add2CacheAsync(OrderBusiness item, CancellationToken token, string tranName)
        {
            try
            {
                if (IsDisposed)
                    throw new ObjectDisposedException(GetType().Name);

                // The base overload is called without tranName.
                await base.Add2CacheAsync(item, token);

                // The reception and pardakht are fetched after the order is cached. The false
                // argument is passed through to GetReceptionAsync as given.
                var reception = await item.GetReceptionAsync(EnSystem.Accounting, tranName,false,token);
                var pardakht = await item.GetPardakhtAsync(EnSystem.Accounting,token, tranName);

                // Only real linked documents are cached. A null result or a Guid.Empty placeholder
                // is skipped.
                if (reception != null && reception.Guid != Guid.Empty)
                    await ClsCache
                        .GetCache(ContextGuid)
                        .CacheRepository
                        .IReception
                        .Add2CacheAsync(reception, token, tranName);

                if (pardakht != null && pardakht.Guid != Guid.Empty)
                    await ClsCache
                        .GetCache(ContextGuid)
                        .CacheRepository
                        .IPardakht
                        .Add2CacheAsync(pardakht, token, tranName);
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
        #endregion

        /// <summary>
        /// Reads from the database every time and never touches TimingCache. GetAsync uses it for
        /// cache misses.
        /// </summary>
        public Task<OrderBusiness> GetFromDbAsync(Guid guid,Document factorType, CancellationToken token, string tranName="")
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            return dbRepository.GetAsync(guid, factorType, token, tranName);
        }

      /// <summary>
      /// A free-text search with settlement and print filters, answered only by the database.
      /// </summary>
      public async Task<IEnumerable<OrderBusiness>> GetAllAsyncSearchAsync(string search, CancellationToken token, short tasvieshode, short printshode, bool? status, string tranName)
      {
          if (IsDisposed)
              throw new ObjectDisposedException(GetType().Name);
          var result = await dbRepository.GetAllAsyncSearchAsync(search, token, tasvieshode, printshode, status, tranName);
          return result;
      }

      /// <summary>
      /// Sales totals come from the database only, so they are never served from cache.
      /// </summary>
      public async Task<decimal> TotalSumOfSales(Guid tafsilGuid, DateTime date, Document orderType, CancellationToken token, string tranName)
      {
          if (IsDisposed)
              throw new ObjectDisposedException(GetType().Name);
          var result = await dbRepository.TotalSumOfSales(tafsilGuid, date, orderType, token, tranName);
          return result;
      }

      /// <summary>
      /// Direct database pass-through, with no IsDisposed check before it.
      /// </summary>
      public Task<bool> CustomerIsSend(Guid guid, CancellationToken token, string tranName)
      {
          return dbRepository.CustomerIsSend(guid, token, tranName);
      }

      /// <summary>
      /// The cached entry is evicted before the database delete. Without this step, GetAsync would
      /// keep returning the removed order from TimingCache until it expired.
      /// </summary>
      public Task<ReturnedSaveFuncInfo> RemoveAsync(OrderBusiness item, CancellationToken token, string tranName)
      {
          if (IsDisposed)
              throw new ObjectDisposedException(GetType().Name);
          TimingCache.TryRemove(item.Guid, out _);
          return dbRepository.RemoveAsync(item, token, tranName);
      }

      /// <summary>
      /// Forwards the print count update to the database. The cached copy of the order is not
      /// refreshed here.
      /// </summary>
      public Task<ReturnedSaveFuncInfo> SetPrintCountAsync(OrderBusiness item, DateTime dateM, CancellationToken token, string tranName)
      {
          if (IsDisposed)
              throw new ObjectDisposedException(GetType().Name);
          return dbRepository.SetPrintCountAsync(item, dateM, token, tranName);
      }

      /// <summary>
      /// The name change is written to the database only. Any cached OrderBusiness keeps its
      /// previous name.
      /// </summary>
      public Task<ReturnedSaveFuncInfo> UpdateCustomerNameAsync(OrderBusiness item, string name, CancellationToken token, string tranName)
      {
          if (IsDisposed)
              throw new ObjectDisposedException(GetType().Name);
          return dbRepository.UpdateCustomerNameAsync(item, name, token,tranName);
      }

      /// <summary>
      /// Renumbering is done in the database. Cached orders are not refreshed by this call.
      /// </summary>
      public Task<ReturnedSaveFuncInfo> OrderSortAsync(Document orderType, CancellationToken token, string tranName)
      {
          if (IsDisposed)
              throw new ObjectDisposedException(GetType().Name);
          return dbRepository.OrderSortAsync(orderType, token,tranName);
      }

      /// <summary>
      /// The Guid-only removal always throws. Callers must use RemoveAsync(OrderBusiness, ...),
      /// which also evicts the cache entry.
      /// </summary>
      public override Task<ReturnedSaveFuncInfo> RemoveAsync(Guid item, short tryCount, CancellationToken token, string tranName)
      {
          throw new NotImplementedException("please use another overLoad and pass orderType");
      }

    /// <summary>
    /// Cache-first read. It is refused outright when the cache source is AccountingServer. On a
    /// miss, the order is loaded from the database and stored in TimingCache for later calls.
    /// </summary>
    public async Task<OrderBusiness> GetAsync(Guid guid,Document factorType, CancellationToken token, string tranName = "")
      {
          if (ClsCache.GetCache(ContextGuid).Source == ENSource.AccountingServer)
              throw new Exception("برای سورس حسابداری لطفا از دیتابیس مستقیم بگیرید");

          // Whether TryGetValue succeeds is ignored. A null order is treated as a miss.
          TimingCache.TryGetValue(guid, out var order);
          if (order != null)
              return order;

          // The database read receives default as the document type, so the factorType argument
          // has no effect on which row is loaded.
          order = await GetFromDbAsync(guid, default, token, tranName);
          await TimingCache.UpdateTimeAsync(guid, order);
          return order;
      }

      #endregion
      /// <summary>
      /// Dispose is idempotent: a second call returns early. Exceptions during disposal are logged
      /// and swallowed, so Dispose never throws.
      /// </summary>
      public override void Dispose()
      {
          try
          {
              if (IsDisposed)
                  return;
              // The reference is released before base.Dispose.
              dbRepository = null;

              base.Dispose();
          }
          catch (Exception e)
          {
              Log.Error(e,"");
          }
      }

        /// <summary>
        /// This and the three navigation methods below move between orders of a document type,
        /// optionally limited to one cashier. Each is answered by the database with no caching.
        /// </summary>
        public Task<OrderBusiness> GetPreviewsOrderAsync(Document factorType, Guid guid, Guid? cashierGuid, CancellationToken token, string tranName)
        {
            return dbRepository.GetPreviewsOrderAsync(factorType, guid, cashierGuid, token, tranName);
        }

        public Task<OrderBusiness> GetFirstOrderAsync(Document factorType, DateTime date, Guid? cashierGuid, CancellationToken token, string tranName)
        {
            return dbRepository.GetFirstOrderAsync(factorType, date, cashierGuid, token, tranName);
        }

        public Task<OrderBusiness> GetNextOrderAsync(Document factorType, Guid guid, Guid? cashierGuid, CancellationToken token, string tranName)
        {
            return dbRepository.GetNextOrderAsync(factorType, guid, cashierGuid, token, tranName);
        }

        public Task<OrderBusiness> GetLastOrderAsync(Document factorType, DateTime date, Guid? cashierGuid, CancellationToken token, string tranName)
        {
            return dbRepository.GetLastOrderAsync(factorType, date, cashierGuid, token, tranName);
        }

        /// <summary>
        /// Lists order Guids not yet transferred, read straight from the database.
        /// </summary>
        public Task<List<Guid>> GetNotTransferedAsync(Document factorType, CancellationToken token, string tranName)
        {
            return dbRepository.GetNotTransferedAsync(factorType, token, tranName);
        }

        /// <summary>
        /// Stamps transfer dates in the database for the orders the filter selects.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> UpdateTransferDateAsync(OperationTransfer filter, CancellationToken token, string tranName)
        {
            return dbRepository.UpdateTransferDateAsync(filter, token, tranName);
        }

        /// <summary>
        /// Attachment numbering comes from the database on each call.
        /// </summary>
        public Task<int> NextAttachmentNoAsync(CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            return dbRepository.NextAttachmentNoAsync(token,tranName);
        }

        /// <summary>
        /// Writes the attachment number to the database. A cached copy of the order keeps its old
        /// value.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> UpdateAttachmentNoAsync(Guid orderGuid, int attachmentNo, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);

            return dbRepository.UpdateAttachmentNoAsync(orderGuid, attachmentNo, token, tranName);
        }

        /// <summary>
        /// Resolves a detail Guid to its depot through the database.
        /// </summary>
        public Task<Guid> GetDepotGuidAsync(Guid detailGuid, CancellationToken token, string tranName)
        {
            return dbRepository.GetDepotGuidAsync(detailGuid, token, tranName);
        }

        public Task<OrderReportBusiness> GetLastOrderByTafsilGuidAsync(Guid tafsilGuid, Document orderType, CancellationToken token, string tranName)
        {
            return dbRepository.GetLastOrderByTafsilGuidAsync(tafsilGuid, orderType, token, tranName);
        }

        /// <summary>
        /// The daily factor number for dateM is computed by the database.
        /// </summary>
        public Task<short> GetNextDailyFactorNoAsync(DateTime dateM, CancellationToken token, string tranName)
        {
            return dbRepository.GetNextDailyFactorNoAsync(dateM, token, tranName);
        }

        /// <summary>
        /// Returns the unpaid orders for a tafsil as of orderDate, excluding nothing here. The
        /// filtering is left to the database.
        /// </summary>
        public Task<IEnumerable<OrderNotPayedViewModel>> GetAllOrderNotPayedAsync(DateTime orderDate, Guid tafsilGuid, Guid orderGuid, CancellationToken token, string tranName)
        {
            return dbRepository.GetAllOrderNotPayedAsync(orderDate, tafsilGuid, orderGuid, token, tranName);
        }

        public Task<decimal> GetVisitorSumPriceAsync(OrderFilter filter, CancellationToken token, string tranName)
        {
            return dbRepository.GetVisitorSumPriceAsync(filter, token, tranName);
        }

        /// <summary>
        /// This and the other Update...Affective and Update... methods below write bulk flags or
        /// fields in the database. None of them adjust TimingCache.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> UpdateSanadAffectiveAsync(bool value, CancellationToken token, string tranName)
        {
            return dbRepository.UpdateSanadAffectiveAsync(value, token, tranName);
        }

        /// <summary>
        /// Expression-bodied pass-through that lists the sources present in the database.
        /// </summary>
        public Task<List<ENSource>> GetAllExistingSourceAsync(CancellationToken token, string tranName) => dbRepository.GetAllExistingSourceAsync(token, tranName);

        public Task<ReturnedSaveFuncInfo> UpdateCustomerFullNameAsync(Guid tafsilGuid, string name, CancellationToken token, string tranName)
        {
            return dbRepository.UpdateCustomerFullNameAsync(tafsilGuid, name, token, tranName);
        }

        public Task<IEnumerable<OrderDetailSerialModel>> GetAllDetailSerialAsync(string serial, CancellationToken token, string tranName)
        {
            return dbRepository.GetAllDetailSerialAsync(serial, token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> UpdateDateMoaserAsync(Guid? guid, CancellationToken token, string tranName)
        {
            return dbRepository.UpdateDateMoaserAsync(guid, token, tranName);
        }

        public Task<ReturnedSaveFuncInfo> UpdateKardexAffectiveAsync(Document factorType, bool kardexAffective, CancellationToken token, string tranName)
        {
            return dbRepository.UpdateKardexAffectiveAsync(factorType, kardexAffective, token, tranName);
        }

        /// <summary>
        /// Report data for the given order Guids, built entirely by the database.
        /// </summary>
        public Task<IEnumerable<OrderTtmsReport>> GetOrderTtmsReportAsync(List<Guid> orderGuidList, CancellationToken token, string tranName)
        {
            return dbRepository.GetOrderTtmsReportAsync(orderGuidList, token, tranName);
        }

        /// <summary>
        /// Looks up a report row by id2, type and status in the database, independent of
        /// GetById2Async.
        /// </summary>
        public Task<OrderReportBusiness> GetReportById2Async(int id2, Document type, bool status, CancellationToken token, string tranName)
        {
            return dbRepository.GetReportById2Async(id2, type, status, token, tranName);
        }

        /// <summary>
        /// The tax fields live in the database row only, so the call goes straight to it.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SetTaxResultAsync(PacketParser.EventArgs.TaxService.TaxInvoiceResultEventArgs result, CancellationToken token, string tranName)
            => dbRepository.SetTaxResultAsync(result, token, tranName);
    }
}
