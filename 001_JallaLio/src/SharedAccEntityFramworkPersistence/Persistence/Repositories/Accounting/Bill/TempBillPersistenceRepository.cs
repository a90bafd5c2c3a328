/*
 * Converts temporary bill rows, which carry only an order GUID and a placement GUID, between the
 * database entity and the business object. It also overrides saving so that rows are written by
 * that GUID pair. SaveRangeAsync feeds each item through SaveAsync, which maps the item with the
 * repository's ContextGuid, obtains the context for the named transaction and calls
 * AddOrUpdateAsync. The outcomes and errors of all saves are gathered in one ReturnedSaveFuncInfo
 * instead of being thrown; cancellation is the exception and propagates.
 */
using JallaLio;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Bill;
using EntityCache.Core.Repository.Accounting.Bill;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Bill;
using System;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Bill
{
    internal class TempBillPersistenceRepository : PersistenceNoGuidRepository<TempBillBusiness, TempBill>, ITempBillRepository
    {
        private bool _isDisposed;
        private mapper Mapper { get; set; } = new mapper();

        public override IItemAsyncMapper<TempBill, TempBillBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<TempBillBusiness, TempBill> MapToDatabase => Mapper;

        public TempBillPersistenceRepository(ContextHolder db) : base(db)
        {

        }

        /// <summary>
        /// Saves one temporary bill row, keyed on its placement and order pair (saving the pair
        /// again updates it); a null item saves nothing.
        /// </summary>
        public override async System.Threading.Tasks.Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SaveAsync(TempBillBusiness item, System.Threading.CancellationToken token, string tranName)
        {
            // Starts empty, so a null item returns a result with no values added.
            var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            if (item == null)
                return ret;
            try
            {
                var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                // The mapper gets a null destination, so a fresh TempBill is built for every save.
                var row = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
                // The key values are read from the mapped row, not from the business item; the
                // outcome of the call is merged into ret.
                ret.AddReturnedValue(await context.AddOrUpdateAsync(row, row.PlacementGuid, row.OrderGuid).ConfigureAwait(false));
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // Cancellation was rethrown above so callers can stop a batch; any other failure
                // is logged and recorded in ret, so the method reports the error instead of
                // throwing it.
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Saves the rows one at a time, in order; null items are skipped.
        /// </summary>
        public override async System.Threading.Tasks.Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SaveRangeAsync(System.Collections.Generic.IEnumerable<TempBillBusiness> items, System.Threading.CancellationToken token, string tranName)
        {
            var ret = new PacketParser.BusinessLayer.ReturnedSaveFuncInfo();
            // A null sequence is treated as empty. For example, three items with the middle one
            // null make two SaveAsync calls, and both results end up in the returned ret.
            foreach (var item in items ?? new TempBillBusiness[0])
                if (item != null)
                    ret.AddReturnedValue(await SaveAsync(item, token, tranName).ConfigureAwait(false));
            return ret;
        }

        /// <summary>
        /// The flag turns repeat calls into no-ops, and Mapper is cleared, so MapToDatabase, which
        /// SaveAsync relies on, returns null afterwards.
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
            catch (Exception ex) { ex.StartLog(); }
        }

        private class mapper : IItemAsyncMapper<TempBillBusiness, TempBill>, IItemAsyncMapper<TempBill, TempBillBusiness>
        {
            /// <summary>
            /// A null source returns null; otherwise the two GUIDs are copied onto the supplied or
            /// new entity, and if that throws, the exception is logged and the partly filled
            /// destination is returned.
            /// </summary>
            public System.Threading.Tasks.Task<TempBill> MapAsync(string contextGuid, TempBillBusiness source, TempBill destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return System.Threading.Tasks.Task.FromResult(destination);
                    }

                    if (destination is null)
                        destination = new TempBill();

                    destination.OrderGuid = source.OrderGuid;
                    destination.PlacementGuid = source.PlacementGuid;
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                }

                return System.Threading.Tasks.Task.FromResult(destination);
            }

            public System.Threading.Tasks.Task<TempBillBusiness> MapAsync(string contextGuid, TempBill source, TempBillBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return System.Threading.Tasks.Task.FromResult(destination);
                    }

                    if (destination is null)
                        destination = new TempBillBusiness(contextGuid);

                    // Overwritten even on a reused object, so the result carries the context of
                    // this call.
                    destination.ContextGuid = contextGuid;
                    destination.OrderGuid = source.OrderGuid;
                    destination.PlacementGuid = source.PlacementGuid;
                }
                catch (Exception ex)
                {
                    ex.StartLog();
                }

                return System.Threading.Tasks.Task.FromResult(destination);
            }

            public System.Threading.Tasks.Task<System.Collections.Generic.List<TempBill>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<TempBillBusiness> source, System.Collections.Generic.List<TempBill> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // Delegates to MapperUtilities with this instance as the item mapper.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public System.Threading.Tasks.Task<System.Collections.Generic.List<TempBillBusiness>> MapListAsync(string contextGuid, System.Collections.Generic.IEnumerable<TempBill> source, System.Collections.Generic.List<TempBillBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }

    }
}
