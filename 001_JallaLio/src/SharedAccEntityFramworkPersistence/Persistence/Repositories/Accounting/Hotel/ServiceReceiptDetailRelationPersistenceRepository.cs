/*
 * Persists the links between receipt details and services, each carrying the Price, Quantity,
 * discount, tax and Avarez values for that service on the detail. SaveAsync maps one business item
 * to a row through the nested mapper. It then hands the row to AddOrUpdateAsync with
 * ReceiptDetailGuid and ServiceGuid as the key values. SaveRangeAsync runs SaveAsync item by item.
 * Saving works only inside a named transaction, and neither save method calls SaveChangesAsync or
 * disposes the context itself.
 */
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;

using EntityCache.Business.Accounting.Hotel;
using EntityCache.Core.Repository.Accounting.Hotel;

using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Hotel
{
    internal class ServiceReceiptDetailRelationPersistenceRepository : PersistenceNoGuidRepository<ServiceReceiptDetailRelationBusiness, ServiceReceiptDetailRelation>, IServiceReceiptDetailRelationRepository
    {
        #region Props

        private bool _isDisposed = false;

        /// <summary>
        /// Both directions return the same nested mapper, and both return null once Dispose has
        /// run.
        /// </summary>
        public override IItemAsyncMapper<ServiceReceiptDetailRelation, ServiceReceiptDetailRelationBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<ServiceReceiptDetailRelationBusiness, ServiceReceiptDetailRelation> MapToDatabase => Mapper;


        private mapper Mapper { get; set; } = new mapper();


        #endregion Props

        #region Ctore

        public ServiceReceiptDetailRelationPersistenceRepository(ContextHolder db) : base(db)
        {

        }
        #endregion Ctore


        #region Methods
        /// <summary>
        /// Runs its body once, guarded by _isDisposed. Exceptions are logged, not thrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;


                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Upserts the link on its key pair (receipt detail, service) within the named transaction.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(ServiceReceiptDetailRelationBusiness item, CancellationToken token, string tranName)
        {
            // A null or empty transaction name is rejected up front. A save outside a transaction
            // therefore throws ArgumentNullException before any context is fetched or any mapping
            // happens.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            // ConfigureAwait(false) on each await lets the continuations resume without the
            // caller's synchronization context.
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var model = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
            // The result comes straight from AddOrUpdateAsync. No exception is caught or logged in
            // this method.
            return await context.AddOrUpdateAsync(model, model.ReceiptDetailGuid, model.ServiceGuid).ConfigureAwait(false);
        }

        /// <summary>
        /// A null list counts as empty, and null entries are skipped. Nothing is caught, so the
        /// first failing item stops the loop and propagates its exception. With an empty tranName,
        /// that failure is the first non-null item. Upserts of earlier items remain in the
        /// transaction's context.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<ServiceReceiptDetailRelationBusiness> items, CancellationToken token, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();
            foreach (var item in items ?? new List<ServiceReceiptDetailRelationBusiness>())
                if (item != null) ret.AddReturnedValue(await SaveAsync(item, token, tranName).ConfigureAwait(false));
            return ret;
        }
        #endregion Methods

        #region Helper

        class mapper : IItemAsyncMapper<ServiceReceiptDetailRelationBusiness, ServiceReceiptDetailRelation>, IItemAsyncMapper<ServiceReceiptDetailRelation, ServiceReceiptDetailRelationBusiness>
        {
            /// <summary>
            /// Business to row. Copies the key pair and all eight value fields. Any exception is
            /// logged and swallowed, so the caller receives whatever destination holds at that
            /// point, possibly only partly filled.
            /// </summary>
            public async Task<ServiceReceiptDetailRelation> MapAsync(string contextGuid, ServiceReceiptDetailRelationBusiness source, ServiceReceiptDetailRelation destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination is null)
                    {
                        destination = new ServiceReceiptDetailRelation();
                    }
                    destination.ServiceGuid = source.ServiceGuid;
                    destination.ReceiptDetailGuid = source.ReceiptDetailGuid;
                    destination.DiscountPrice = source.DiscountPrice;
                    destination.DiscountPercent = source.DiscountPercent;
                    destination.AvarezPercent = source.AvarezPercent;
                    destination.AvarezPrice = source.AvarezPrice;
                    destination.TaxPercent = source.TaxPercent;
                    destination.TaxPrice = source.TaxPrice;
                    destination.Price = source.Price;
                    destination.Quantity = source.Quantity;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
                return destination;
            }

            /// <summary>
            /// Row to business. Performs the same field copy in reverse and also stamps
            /// ContextGuid. A null source returns null, and a supplied destination is updated in
            /// place rather than replaced; errors are logged and swallowed the same way.
            /// </summary>
            public async Task<ServiceReceiptDetailRelationBusiness> MapAsync(string contextGuid, ServiceReceiptDetailRelation source, ServiceReceiptDetailRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination is null)
                    {
                        destination = new ServiceReceiptDetailRelationBusiness(contextGuid);
                    }
                    destination.ContextGuid = contextGuid;
                    destination.ServiceGuid = source.ServiceGuid;
                    destination.ReceiptDetailGuid = source.ReceiptDetailGuid;
                    destination.DiscountPrice = source.DiscountPrice;
                    destination.DiscountPercent = source.DiscountPercent;
                    destination.AvarezPercent = source.AvarezPercent;
                    destination.AvarezPrice = source.AvarezPrice;
                    destination.TaxPercent = source.TaxPercent;
                    destination.TaxPrice = source.TaxPrice;
                    destination.Price = source.Price;
                    destination.Quantity = source.Quantity;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                }
                return destination;
            }

            /// <summary>
            /// Both list overloads hand this mapper, the context and the transaction name to
            /// MapperUtilities.MapListAsync.
            /// </summary>
            public async Task<List<ServiceReceiptDetailRelation>> MapListAsync(string contextGuid, IEnumerable<ServiceReceiptDetailRelationBusiness> source, List<ServiceReceiptDetailRelation> destination = null, string tranName = "", CancellationToken token = default)
            {
                return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }

            public async Task<List<ServiceReceiptDetailRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<ServiceReceiptDetailRelation> source, List<ServiceReceiptDetailRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, 20);
            }
        }
        #endregion Helper
    }

}
