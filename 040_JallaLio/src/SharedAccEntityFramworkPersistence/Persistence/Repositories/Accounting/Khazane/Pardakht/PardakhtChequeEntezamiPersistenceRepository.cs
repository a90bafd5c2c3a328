/*
 * Stores and loads cheque records in Acc_ModelContext, keyed by ChequeGuid, through a nested
 * mapper that copies the same ten fields in each direction. SaveAsync maps a business item to an
 * entity and calls AddOrUpdateAsync inside the context bound to a transaction name. GetAsync finds
 * an entity by key and maps it back. Save requires a transaction name, while Get also accepts an
 * empty one and then disposes the context it opened.
 */
using JallaLio.Model;
using EntityCache.Business.Accounting.Khazane.Pardakht;
using EntityCache.Core.Repository.Accounting.Khazane.Pardakht;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Pardakht;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Khazane.Pardakht
{
    internal class PardakhtChequeEntezamiPersistenceRepository : JallaLio.Persistence.PersistenceNoGuidRepository<PardakhtChequeEntezamiBusiness, PardakhtChequeEntezami>, IPardakhtChequeEntezamiRepository
    {
        private bool _isDisposed;

        /// <summary>
        /// True once either this class or the base has been disposed; _isDisposed alone guards this
        /// class's own cleanup.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;
        public override IItemAsyncMapper<PardakhtChequeEntezami, PardakhtChequeEntezamiBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<PardakhtChequeEntezamiBusiness, PardakhtChequeEntezami> MapToDatabase => Mapper;
        private mapper Mapper { get; set; } = new mapper();



        public PardakhtChequeEntezamiPersistenceRepository(JallaLio.ContextHolder db) : base(db)
        {


        }

        /// <summary>
        /// Idempotent: the flag is set first, so a second call does nothing even if clearing or
        /// base disposal threw. Errors are only logged.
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
                Log.Error(ex, "");
            }

        }

        /// <summary>
        /// An empty tranName throws before the try, so that error reaches the caller directly.
        /// Every later failure, whether fetching the context, mapping or saving, is logged and
        /// packed into the returned info, so callers must inspect ret instead of catching.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(PardakhtChequeEntezamiBusiness item, short TryCount, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor("SaveAsync", "", 60000);

            var ret = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName)); try
            {
                // This context belongs to the named transaction and is left open here, matching
                // GetAsync, which disposes only contexts fetched without a name.
                var db = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName, 60000, "SaveAsync"));
                var dt = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token);
                // ChequeGuid serves as the key for add-or-update. A null item maps to null, so
                // dt.ChequeGuid throws here and that exception ends up in ret.
                ret.AddReturnedValue(await db.AddOrUpdateAsync(dt, dt.ChequeGuid), ReturnedState.None);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }

            return ret;
        }
        /// <summary>
        /// Returns null when no row has this key, and logs and rethrows any other exception. The
        /// context is fetched outside the try, so a failure there is neither logged nor followed by
        /// the finally block.
        /// </summary>
        public async Task<PardakhtChequeEntezamiBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {

            var db = (Acc_ModelContext)(await this.dbContext.GetContextAsync(tranName, 60000, "GetAsync"));
            try
            {
                var dt = await db.PardakhtChequeEntezami.FindAsync(guid);
                if (dt == null) return null;
                return await MapFromDatabase.MapAsync(ContextGuid, dt, tranName: tranName, token: token);
            }
            catch (ThreadAbortException)
            {
                // Passed straight on without logging.
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }
            finally
            {
                // With a transaction name the context stays open for later calls in that
                // transaction. Without one it was opened just for this lookup and is released
                // here, even when the lookup throws.
                if (string.IsNullOrEmpty(tranName)) await db.DisposeAsync("GetAsync");
            }
        }
        /// <summary>
        /// Holds no state, so one instance serves both mapping directions. Passing an existing
        /// destination overwrites its fields in place instead of allocating a new object.
        /// </summary>
        private class mapper : IItemAsyncMapper<PardakhtChequeEntezamiBusiness, PardakhtChequeEntezami>, IItemAsyncMapper<PardakhtChequeEntezami, PardakhtChequeEntezamiBusiness>
        {
            public Task<PardakhtChequeEntezami> MapAsync(string contextGuid, PardakhtChequeEntezamiBusiness source, PardakhtChequeEntezami destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source yields a null result rather than an exception.
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination is null)
                    {
                        destination = new PardakhtChequeEntezami();
                    }

                    destination.Modified = source.Modified;
                    destination.ChequeGuid = source.ChequeGuid;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Description = source.Description;
                    destination.DebitMoeinGuid = source.DebitMoeinGuid;
                    destination.DebitTafsilGuid = source.DebitTafsilGuid;
                    destination.CreditMoeinGuid = source.CreditMoeinGuid;
                    destination.CreditTafsilGuid = source.CreditTafsilGuid;
                    destination.SanadNo = source.SanadNo;
                    destination.PardakhtDateM = source.PardakhtDateM;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }


                return Task.FromResult(destination);

            }

            public Task<PardakhtChequeEntezamiBusiness> MapAsync(string contextGuid, PardakhtChequeEntezami source, PardakhtChequeEntezamiBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination is null)
                    {
                        // The business object is created with the caller's contextGuid.
                        destination = new PardakhtChequeEntezamiBusiness(contextGuid);
                    }

                    destination.Modified = source.Modified;
                    destination.ChequeGuid = source.ChequeGuid;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Description = source.Description;
                    destination.DebitMoeinGuid = source.DebitMoeinGuid;
                    destination.DebitTafsilGuid = source.DebitTafsilGuid;
                    destination.CreditMoeinGuid = source.CreditMoeinGuid;
                    destination.CreditTafsilGuid = source.CreditTafsilGuid;
                    destination.SanadNo = source.SanadNo;
                    destination.PardakhtDateM = source.PardakhtDateM;
                    // Loaded objects are marked unchanged. The reverse mapping does not copy
                    // ChangeStatus to the entity.
                    destination.ChangeStatus = EntityChangeSt.None;

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Each list element goes through this mapper's single-item MapAsync via
            /// MapperUtilities. The cancellation token is not forwarded.
            /// </summary>
            public Task<List<PardakhtChequeEntezami>> MapListAsync(string contextGuid, IEnumerable<PardakhtChequeEntezamiBusiness> source, List<PardakhtChequeEntezami> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<PardakhtChequeEntezamiBusiness>> MapListAsync(string contextGuid, IEnumerable<PardakhtChequeEntezami> source, List<PardakhtChequeEntezamiBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
