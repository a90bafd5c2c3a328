/*
 * Loads the tax detail rows of one tax master and maps them between the Entity Framework entity
 * TaxClassDetail and the business object TaxDetailBusiness. GetAllAsync gets a context for the
 * transaction name and queries rows whose MasterGuid matches the master's Guid. It maps each row
 * into a new business object from the factory and adds it to the master. One private mapper
 * instance serves both directions through MapFromDatabase and MapToDatabase, and Dispose sets it
 * to null.
 */
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Tax;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Tax;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Tax;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Tax
{
    internal class TaxDetailPersistenceRepository : PersistenceMasterRepository<TaxDetailBusiness, TaxClassDetail>, ITaxDetailRepository
    {
        /// <summary>
        /// Set before base.Dispose, so a repeated Dispose call returns at once instead of disposing
        /// the base twice.
        /// </summary>
        bool _isDisposed = false;
        public override IItemAsyncMapper<TaxClassDetail, TaxDetailBusiness> MapFromDatabase { get { return Mapper; } }
        public override IItemAsyncMapper<TaxDetailBusiness, TaxClassDetail> MapToDatabase { get { return Mapper; } }
        /// <summary>
        /// Implements both mapping interfaces, so both mapper properties return this same object;
        /// after Dispose they return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public TaxDetailPersistenceRepository(ContextHolder dbContext) : base(dbContext)
        {
        }

        /// <summary>
        /// Any exception raised while disposing is logged and swallowed, so Dispose itself never
        /// throws.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                _ = WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Returns nothing: the results are added to master's detail list, and an empty query
        /// leaves that list untouched.
        /// </summary>
        public async Task GetAllAsync(TaxBusiness master, CancellationToken token, string tranName)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            using JaegerMonitor jm = new JaegerMonitor(nameof(GetAllAsync));
            // The context is shared when tranName names a transaction; the finally block disposes
            // it only when tranName is null or empty, leaving a named transaction's context open
            // for its owner.
            BaseModelContext tu = await dbContext.GetContextAsync(tranName, 60000, nameof(GetAllAsync)).ConfigureAwait(false);
            Acc_ModelContext context = (Acc_ModelContext)tu;
            try
            {
                // This is a deferred query, so the Any check and the foreach each run it against
                // the database.
                var items = context.TaxDetail.Where(x => x.MasterGuid == master.Guid);
                if (items == null || !items.Any()) return;
                // Rows are handled one at a time: each gets a fresh TaxDetailBusiness from the
                // factory, is mapped into it, and is then added to master before the next row is
                // read.
                foreach (TaxClassDetail item in items)
                    await master.AddDetailListAsync(await MapFromDatabase.MapAsync(ContextGuid,
                        item, await TaxDetailBusiness.GetFactoryAsync(master, token, tranName).ConfigureAwait(false), tranName, token).ConfigureAwait(false), token).ConfigureAwait(false);
            }
            catch (ThreadAbortException) { throw; }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Errors whose message text matches these two strings are rethrown as
                // OperationCanceledException without logging, so callers see them as cancellation;
                // any other error is logged and rethrown.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                _ = WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await context.DisposeAsync(nameof(GetAllAsync)).ConfigureAwait(false);
            }
        }

        private class mapper : IItemAsyncMapper<TaxDetailBusiness, TaxClassDetail>, IItemAsyncMapper<TaxClassDetail, TaxDetailBusiness>
        {
            /// <summary>
            /// Business to entity: when no destination is given, a new TaxClassDetail is created,
            /// and a null source yields null.
            /// </summary>
            public Task<TaxClassDetail> MapAsync(string contextGuid, TaxDetailBusiness source, TaxClassDetail destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null) destination = new TaxClassDetail();
                    destination.Guid = source.Guid;
                    destination.MasterGuid = source.MasterGuid;
                    destination.FeeTaxPercent = source.FeeTaxPercent;
                    destination.ProductTaxPercent = source.ProductTaxPercent;
                    destination.ProfitTaxPercent = source.ProfitTaxPercent;
                    destination.Ordinal = source.Ordinal;
                    // A null Description is stored as an empty string.
                    destination.Description = source.Description ?? "";
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    _ = WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
            /// <summary>
            /// Entity to business: the caller must supply the destination, usually from
            /// TaxDetailBusiness.GetFactoryAsync; the check sits outside the try, so this
            /// ArgumentException is not logged.
            /// </summary>
            public Task<TaxDetailBusiness> MapAsync(string contextGuid, TaxClassDetail source, TaxDetailBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                if (destination == null) throw new ArgumentException("Please Pass New Destination");
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.MasterGuid = source.MasterGuid;
                    destination.FeeTaxPercent = source.FeeTaxPercent;
                    destination.ProductTaxPercent = source.ProductTaxPercent;
                    destination.ProfitTaxPercent = source.ProfitTaxPercent;
                    destination.Ordinal = source.Ordinal;
                    // Copied as is, so unlike the reverse direction, a null Description stays null
                    // here.
                    destination.Description = source.Description;
                    // Marks the freshly loaded object as unchanged, so a later save does not treat
                    // it as an edit.
                    destination.ChangeStatus = EntityChangeSt.NotChanged;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    _ = WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
            /// <summary>
            /// Both list overloads pass this mapper to MapperUtilities, which maps the items using
            /// the single-item overloads above.
            /// </summary>
            public Task<List<TaxClassDetail>> MapListAsync(string contextGuid, IEnumerable<TaxDetailBusiness> source, List<TaxClassDetail> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<TaxDetailBusiness>> MapListAsync(string contextGuid, IEnumerable<TaxClassDetail> source, List<TaxDetailBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
