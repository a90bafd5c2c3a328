/*
 * Stores and reads product price levels through the accounting context, translating between the
 * ProductPriceLevel row and ProductPriceLevelBusiness with a nested mapper. Each read gets the
 * context for tranName, runs one query and maps the rows. It disposes the context only when
 * tranName is empty, so calls inside a named transaction share one open context. Driver messages
 * that mean the query was aborted become OperationCanceledException. Other errors are logged; the
 * readers rethrow them, while ChangeOrdinalAsync returns them in ReturnedSaveFuncInfo.
 * ChangeOrdinalAsync requires a transaction name and edits tracked rows on that context.
 */
using JallaLio.Model;
using EntityCache.Business.Products;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Mapping;
using PacketParser.Records.Products;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Products;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Products
{
    /// <summary>
    /// Price levels (Acc_ProductPriceLevel) for EntityCache's IProductPriceLevelRepository.
    /// </summary>
    internal class ProductPriceLevelPersistenceRepository : JallaLio.Persistence.PersistenceSyncRepository<ProductPriceLevelBusiness, ProductPriceLevel>, EntityCache.Core.Repository.IProductPriceLevelRepository
    {
        /// <summary>
        /// Both true: the mapper copies Status and Modified in each direction.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;
        /// <summary>
        /// Set once by Dispose and never cleared, so a second Dispose returns at once.
        /// </summary>
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Shared by both mapping properties; after Dispose sets it to null, MapFromDatabase and
        /// MapToDatabase return null.
        /// </summary>
        private mapper Mapper { get; set; } = new();
        public override IItemAsyncMapper<ProductPriceLevel, ProductPriceLevelBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<ProductPriceLevelBusiness, ProductPriceLevel> MapToDatabase => Mapper;

        public ProductPriceLevelPersistenceRepository(JallaLio.ContextHolder db) : base(db)
        {
        }

        public override void Dispose()
        {
            try
            {
                // Repeated calls do nothing. The flag is set before cleanup, so a failure in
                // base.Dispose is not retried on a later call.
                if (IsDisposed) return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ee)
            {
                // Disposal errors are logged and not rethrown.
                WebErrorLog.Instance.StartLog(ee);
            }
        }

        /// <summary>
        /// Filters by status and type; system levels come only with IsLoadSystem. Returns null when nothing matches.
        /// </summary>
        public async Task<IEnumerable<ProductPriceLevelBusiness>> GetAllAsync(ProductPriceLevelFilter filter, CancellationToken token, string tranName)
        {
            Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000);
            try
            {
                // A null filter adds no condition at all, so in that case system levels are
                // included too.
                IQueryable<ProductPriceLevel> q = dbcontext.ProductPriceLevel;
                if (filter?.Status != null) q = q.Where(x => x.Status == filter.Status.Value);
                if (filter?.Type != null) q = q.Where(x => x.Type == filter.Type.Value);
                // System levels are hidden unless IsLoadSystem is set, but only when a filter is
                // supplied.
                if (filter != null && !filter.IsLoadSystem) q = q.Where(x => !x.IsSystem);
                // Sorted by Ordinal, so the list follows the order that ChangeOrdinalAsync
                // assigns.
                var lst = await q.OrderBy(x => x.Ordinal).ToListAsync(token);
                // An empty result gives null rather than an empty list, so callers have to test
                // for null.
                if (!lst.Any()) return null;
                return await MapFromDatabase.MapListAsync(ContextGuid, lst, null, tranName, token);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ee)
            {
                if (ee.Message.Contains("Operation cancelled by user.") || ee.Message.Contains("Invalid operation. The connection is closed.")) { throw new OperationCanceledException(); }
                WebErrorLog.Instance.StartLog(ee);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }

        public async Task<ProductPriceLevelBusiness> GetAsync(string name, EnPriceLevelType type, CancellationToken token, string tranName)
        {
            Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000);
            try
            {
                // Name and type must both match, since the same name may exist under another type.
                // The first match is returned; none gives a null row, which the mapper turns into
                // null.
                var row = await dbcontext.ProductPriceLevel.FirstOrDefaultAsync(x => x.Name == name && x.Type == type, token);
                return await MapFromDatabase.MapAsync(ContextGuid, row, null, tranName, token);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ee)
            {
                if (ee.Message.Contains("Operation cancelled by user.") || ee.Message.Contains("Invalid operation. The connection is closed.")) { throw new OperationCanceledException(); }
                WebErrorLog.Instance.StartLog(ee);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }

        /// <summary>
        /// The next free Ordinal: one past the highest stored value, or 1 when there is none.
        /// </summary>
        public async Task<short> GetMaxOrdinalAsync(CancellationToken token, string tranName)
        {
            Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000);
            try
            {
                // The cast to short? makes MaxAsync return null on an empty table instead of
                // throwing, so the result becomes 1. A highest Ordinal of 7 gives 8.
                var max = await dbcontext.ProductPriceLevel.MaxAsync(x => (short?)x.Ordinal, token);
                return (short)((max ?? 0) + 1);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ee)
            {
                if (ee.Message.Contains("Operation cancelled by user.") || ee.Message.Contains("Invalid operation. The connection is closed.")) { throw new OperationCanceledException(); }
                WebErrorLog.Instance.StartLog(ee);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.DisposeAsync();
            }
        }

        /// <summary>
        /// Sets each listed level's Ordinal inside the caller's transaction.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ChangeOrdinalAsync(List<ChangeOrdinalRecord> list, CancellationToken token, string tranName)
        {
            // Checked before the try, so a missing tranName throws instead of being reported in
            // the result; the edits need a context that outlives this call.
            if (string.IsNullOrEmpty(tranName)) { throw new ArgumentNullException("TranName"); }
            ReturnedSaveFuncInfo res = new();
            try
            {
                // A null or empty list returns a result with nothing added.
                if (list?.Any() != true) return res;
                Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000);
                // All listed rows load in one query; guids with no matching row are simply left
                // out.
                var guids = list.Select(x => x.Guid).ToList();
                var rows = await dbcontext.ProductPriceLevel.Where(x => guids.Contains(x.Guid)).ToListAsync(token);
                foreach (var row in rows)
                {
                    // When a guid appears more than once, its last entry wins: entries (A, 3) then
                    // (A, 5) set A's Ordinal to 5.
                    row.Ordinal = list.Last(x => x.Guid == row.Guid).Ordinal;
                    // Each changed row gets the current local time.
                    row.Modified = DateTime.Now;
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ee)
            {
                if (ee.Message.Contains("Operation cancelled by user.") || ee.Message.Contains("Invalid operation. The connection is closed.")) { throw new OperationCanceledException(); }
                WebErrorLog.Instance.StartLog(ee);
                // Failures other than cancellation go into the returned result instead of being
                // thrown, so the caller must check res.
                res.AddReturnedValue(ee);
            }
            // The context of tranName is left open, with the changed rows still tracked on it.
            return res;
        }

        private class mapper : IItemAsyncMapper<ProductPriceLevelBusiness, ProductPriceLevel>, IItemAsyncMapper<ProductPriceLevel, ProductPriceLevelBusiness>
        {
            /// <summary>
            /// Row direction: copies every listed column; ContextGuid and ChangeStatus are not
            /// carried to the row.
            /// </summary>
            public Task<ProductPriceLevel> MapAsync(string contextGuid, ProductPriceLevelBusiness source, ProductPriceLevel destination = default, string tranName = "", CancellationToken token = default)
            {
                if (source == null) return Task.FromResult<ProductPriceLevel>(null);
                destination ??= new ProductPriceLevel();
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.Name = source.Name;
                destination.Description = source.Description;
                destination.Ordinal = source.Ordinal;
                destination.Type = source.Type;
                destination.DiscountCoefficient = source.DiscountCoefficient;
                destination.IsSystem = source.IsSystem;
                destination.IsDefault = source.IsDefault;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                return Task.FromResult(destination);
            }

            public Task<ProductPriceLevelBusiness> MapAsync(string contextGuid, ProductPriceLevel source, ProductPriceLevelBusiness destination = default, string tranName = "", CancellationToken token = default)
            {
                if (source == null) return Task.FromResult<ProductPriceLevelBusiness>(null);
                // A supplied destination is overwritten in place, and ContextGuid is reassigned so
                // the object belongs to the caller's context.
                destination ??= new ProductPriceLevelBusiness(contextGuid);
                destination.ContextGuid = contextGuid;
                destination.Guid = source.Guid;
                destination.Modified = source.Modified;
                destination.Status = source.Status;
                destination.Name = source.Name;
                destination.Description = source.Description;
                destination.Ordinal = source.Ordinal;
                destination.Type = source.Type;
                destination.DiscountCoefficient = source.DiscountCoefficient;
                destination.IsSystem = source.IsSystem;
                destination.IsDefault = source.IsDefault;
                destination.ServerStatus = source.ServerStatus;
                destination.DeliveryDate = source.DeliveryDate;
                destination.DeliveryId = source.DeliveryId;
                destination.DeliveryMessage = source.DeliveryMessage;
                destination.DeliveryShortMessage = source.DeliveryShortMessage;
                destination.HostRefrenced = source.HostRefrenced;
                // Marked NotChanged after the copy, so a freshly read level reports no pending
                // change.
                destination.ChangeStatus = EntityChangeSt.NotChanged;
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Both list directions delegate to MapperUtilities with this mapper; the cancellation
            /// token is not passed on.
            /// </summary>
            public Task<List<ProductPriceLevel>> MapListAsync(string contextGuid, IEnumerable<ProductPriceLevelBusiness> source, List<ProductPriceLevel> destination = default, string tranName = "", CancellationToken token = default)
                => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

            public Task<List<ProductPriceLevelBusiness>> MapListAsync(string contextGuid, IEnumerable<ProductPriceLevel> source, List<ProductPriceLevelBusiness> destination = default, string tranName = "", CancellationToken token = default)
                => MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
