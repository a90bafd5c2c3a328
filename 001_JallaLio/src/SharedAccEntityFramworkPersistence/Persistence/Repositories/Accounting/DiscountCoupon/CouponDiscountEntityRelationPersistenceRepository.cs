/*
 * Stores and reads coupon-detail-to-entity link rows, each identified by the coupon detail Guid,
 * an entity type and an entity Guid, through a context chosen by a transaction name. Business
 * objects pass through the nested mapper on their way to the database and back again.
 * SaveRangeAsync calls SaveAsync once per item and folds every result or error into one
 * ReturnedSaveFuncInfo. GetAllAsync and RemoveRangeAsync both select the rows for one coupon
 * detail Guid. Dispose clears the mapper, so mapping calls made after it will fail.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using System;
using System.Threading;
using JallaLio;
using JallaLio.Persistence;
using JallaLio.Model;
using EntityCache.Core.Repository.Accounting.DiscountCoupon;
using SharedAccEntityFramworkPersistence.Entities.Accounting.DiscountCoupon;
using EntityCache.Business.Accounting.DiscountCoupon;
using PacketParser.Entities;using PacketParser.BusinessLayer;
using System.Diagnostics;using PacketParser.Mapping;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.DiscountCoupon
{

        /// <summary>
        /// The base class supplies dbContext and ContextGuid; this class adds only composite-key
        /// saving and the per-coupon-detail queries.
        /// </summary>
        internal class CouponDiscountEntityRelationPersistenceRepository : PersistenceNoGuidRepository<CouponDiscountEntityRelationBusiness, CouponDiscountEntityRelation>, ICouponDiscountEntityRelationRepository
  {

    #region Mapper

    public override IItemAsyncMapper<CouponDiscountEntityRelation, CouponDiscountEntityRelationBusiness> MapFromDatabase { get { return Mapper; } }
    public override IItemAsyncMapper<CouponDiscountEntityRelationBusiness, CouponDiscountEntityRelation> MapToDatabase { get { return Mapper; } }
    /// <summary>
    /// A single mapper instance serves both MapFromDatabase and MapToDatabase, since it implements
    /// both directions.
    /// </summary>
    private mapper Mapper { get; set; } = new mapper();
    
    private bool _isDisposed;
    /// <summary>
    /// Hides the base property and reports true once either this class or the base has been
    /// disposed; RemoveRangeAsync checks it.
    /// </summary>
    public new bool IsDisposed { get { return _isDisposed || base.IsDisposed; } }
    
            public CouponDiscountEntityRelationPersistenceRepository(ContextHolder db) : base(db)
    {
    }
    
    /// <summary>
    /// این متد در کلاس های مشتق شده  زمان ابطال کلاس فراخوانی می شود
    /// </summary>
    public override void Dispose()
    {
      try
      {
        // Repeated calls return at once, so base.Dispose runs at most once per instance.
        if (_isDisposed)
          return;
        _isDisposed = true;
        Mapper = null;
        base.Dispose();
      }
      catch (Exception ex)
      {
        // Errors during disposal are logged and swallowed, so Dispose itself does not throw out of
        // the catch.
        WebErrorLog.Instance.StartLog(ex);
      } 
    }
    #endregion


        public override async Task<ReturnedSaveFuncInfo> SaveAsync(CouponDiscountEntityRelationBusiness item, CancellationToken token, string tranName)
    { using var monitor = new JaegerMonitor();
    var ret = new ReturnedSaveFuncInfo();
      if (string.IsNullOrEmpty(tranName))
      { throw new ArgumentNullException(nameof(tranName));}
      try
      {
        // The transaction name picks which context is used, so every save under one name shares
        // that context.
        var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
          var couponDiscountEntityRelation = await MapToDatabase.MapAsync(ContextGuid,item, null, tranName, token).ConfigureAwait(false);
          // The key values go in the order CouponDetailGuid, EntityType, EntityGuid, so a row with
          // the same three values is updated instead of added again.
          ret.AddReturnedValue(await context.AddOrUpdateAsync(couponDiscountEntityRelation, new object[] { couponDiscountEntityRelation.CouponDetailGuid, couponDiscountEntityRelation.EntityType, couponDiscountEntityRelation.EntityGuid }).ConfigureAwait(false));
      }
      catch (OperationCanceledException) { throw; }
      catch (Exception ex)
      {WebErrorLog.Instance.StartLog(ex);
      // The error is recorded in ret and then rethrown, so the caller gets the exception and never
      // sees ret.
      ret.AddReturnedValue(ex);  throw; }
      return ret; }

    /// <summary>
    /// لیست نتایج را باز گردانی می کند
    /// </summary>
    /// <param name="items"></param>
    /// <param name="tranName"></param>
    /// <param name="token">عملیات لغو شده؟</param>
    /// <returns>لیست نتایج</returns>
    public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<CouponDiscountEntityRelationBusiness> items, CancellationToken token, string tranName)
    { using var monitor = new JaegerMonitor();
      var ret = new ReturnedSaveFuncInfo();
      if (string.IsNullOrEmpty(tranName))
      { throw new ArgumentNullException(nameof(tranName));}
      try
      {if (items != null && items.Any())
        {
          // Items are saved one at a time in enumeration order on the same transaction context.
          foreach (CouponDiscountEntityRelationBusiness item in items)
          {
            ret.AddReturnedValue(await SaveAsync(item, token, tranName).ConfigureAwait(false));
          }
        }
      }
      catch (Exception ex)
      {WebErrorLog.Instance.StartLog(ex);
      // Unlike SaveAsync, the error is not rethrown here, and that includes cancellation. Items
      // saved before the failure keep their results, and the rest are skipped.
      ret.AddReturnedValue(ex);}
      return ret; }

    public async Task<IEnumerable<CouponDiscountEntityRelationBusiness>> GetAllAsync(Guid couponDetailGuid,
      CancellationToken token, string tranName)
    {
      var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
      try
      {
        // This builds a deferred query. Any() runs it once to test for rows, and MapListAsync
        // enumerates it a second time.
        var data = context.CouponDiscountEntityRelation.Where(q => q.CouponDetailGuid == couponDetailGuid);
        if (data != null && data.Any())
        {var ret = await MapFromDatabase.MapListAsync(ContextGuid, data, null, tranName, token).ConfigureAwait(false);
          return ret;
        }
      }
      catch (OperationCanceledException) { throw; }
      catch (Exception ex)
      {
        // Exceptions whose message text shows a user cancel or a closed connection are turned into
        // OperationCanceledException, so callers handle them as cancellation and they are not
        // logged.
        if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
        { throw new OperationCanceledException(); }
        WebErrorLog.Instance.StartLog(ex);
        throw;
      }
      finally
      {
        // Only a context fetched without a transaction name is disposed here; with a name, the
        // context stays open after the call.
        if (string.IsNullOrEmpty(tranName))
          await context.DisposeAsync().ConfigureAwait(false);
      }
      // When the coupon detail has no rows, the result is null, not an empty list, so callers must
      // check for null.
      return null; }


    /// <param name="couponDetailGuid"></param>
    /// <param name="token"></param>
    /// <param name="tranName"></param>
    public async Task<ReturnedSaveFuncInfo> RemoveRangeAsync(Guid couponDetailGuid, CancellationToken token, string tranName)
    { if (string.IsNullOrEmpty(tranName))
      { throw new ArgumentNullException(nameof(tranName)); }
      ReturnedSaveFuncInfo res = new();
      try
      {
        var context = (Acc_ModelContext) await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
        var data = context.CouponDiscountEntityRelation.Where(q => q.CouponDetailGuid == couponDetailGuid);
        // When the token is cancelled, the repository is disposed or no rows match, an empty
        // result comes back with no error recorded.
        if (token.IsCancellationRequested || IsDisposed || data == null || !data.Any())
        { return res; }
        // RemoveRange marks the matched rows as Deleted in the context's change tracker; no save
        // call is made in this method.
        context.CouponDiscountEntityRelation.RemoveRange(data);
      }
      catch (Exception ex)
      { WebErrorLog.Instance.StartLog(ex); res.AddReturnedValue(ex); }
      return res; }

    private class mapper : IItemAsyncMapper<CouponDiscountEntityRelationBusiness, CouponDiscountEntityRelation>,
                           IItemAsyncMapper<CouponDiscountEntityRelation, CouponDiscountEntityRelationBusiness>
    {
      public Task<CouponDiscountEntityRelation> MapAsync(string contextGuid,
        CouponDiscountEntityRelationBusiness source, CouponDiscountEntityRelation destination = null, string tranName = "",
        CancellationToken token = default)
      {
       try
          {
            // A null source maps to a null entity, and the destination argument is discarded.
            if (source == null)
            { destination = null;  return Task.FromResult(destination); }
            // When the caller passes an existing entity, it is updated in place; otherwise a new
            // one is created.
            if (destination == null)
              destination = new CouponDiscountEntityRelation();
            // Only the three key fields are copied, and together they are the whole row.
            destination.EntityGuid = source.EntityGuid;
            destination.CouponDetailGuid = source.CouponDetailGuid;
            destination.EntityType = source.EntityType;
            
            return Task.FromResult(destination);
          }
        catch (OperationCanceledException) { throw; }
        catch (Exception ex)
        {
          if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
          { throw new OperationCanceledException(); }
          WebErrorLog.Instance.StartLog(ex);
          throw;
        }
      }


        public Task<CouponDiscountEntityRelationBusiness> MapAsync
        (string contextGuid, CouponDiscountEntityRelation source,
        CouponDiscountEntityRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
      {
        try
        {/*Note: آیتمی که ورودی آن نال باشد خروجی نیز نال باز گردانی می شود */
          // For example, mapping a null row gives a null business object, whatever was passed as
          // destination.
          if (source == null)
          { destination = null; return Task.FromResult(destination); }
          if (destination == null
            )  destination = new CouponDiscountEntityRelationBusiness(contextGuid) ;
            // ContextGuid is set even on a destination the caller supplied, so that object is
            // rebound to the current context.
            destination.ContextGuid = contextGuid;
            destination.EntityGuid = source.EntityGuid;
            destination.CouponDetailGuid = source.CouponDetailGuid;
            destination.EntityType = source.EntityType;
            
          return Task.FromResult(destination);
        }
        catch (OperationCanceledException) { throw; }
        catch (Exception ex)
        {
          if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
          { throw new OperationCanceledException(); }
          WebErrorLog.Instance.StartLog(ex);
          throw;
        }
      }

      /// <summary>
      /// List mapping is handed to MapperUtilities with this mapper as the per-item converter; the
      /// token is not forwarded.
      /// </summary>
      public Task<List<CouponDiscountEntityRelation>> MapListAsync(string contextGuid,
        IEnumerable<CouponDiscountEntityRelationBusiness> source, List<CouponDiscountEntityRelation> destination = null, string tranName = "",
        CancellationToken token = default)
    {return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);}


      /// <summary>
      /// This is the database-to-business direction that GetAllAsync uses through MapFromDatabase.
      /// </summary>
      public Task<List<CouponDiscountEntityRelationBusiness>> MapListAsync(string contextGuid,
        IEnumerable<CouponDiscountEntityRelation> source, List<CouponDiscountEntityRelationBusiness> destination = null, string tranName = "",
        CancellationToken token = default)
    {return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);}

    }}}
