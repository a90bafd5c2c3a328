/*
 * Persists received cheque records in Acc_ModelContext using ChequeGuid as the key. It pairs a
 * transaction-bound SaveAsync, which converts the business item and adds or updates the entity,
 * with GetAsync, which looks up by key and converts back. Both directions go through one nested
 * mapper that copies identical fields, with ReceptionDateM holding the date. Disposing the
 * repository drops the mapper.
 */
using JallaLio.Model;
using EntityCache.Business.Accounting.Khazane.Reception;
using EntityCache.Core.Repository.Accounting.Khazane.Reception;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Reception;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Khazane.Reception
{
    internal class ReceptionChequeEntezamiPersistenceRepository : JallaLio.Persistence.PersistenceNoGuidRepository<ReceptionChequeEntezamiBusiness, ReceptionChequeEntezami>, IReceptionChequeEntezamiRepository
    {
        private bool _isDisposed;

        /// <summary>
        /// Reports disposal by either this class or its base, while _isDisposed only controls this
        /// class's own cleanup.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;
        public override IItemAsyncMapper<ReceptionChequeEntezami, ReceptionChequeEntezamiBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<ReceptionChequeEntezamiBusiness, ReceptionChequeEntezami> MapToDatabase => Mapper;
        private mapper Mapper { get; set; } = new mapper();



        public ReceptionChequeEntezamiPersistenceRepository(JallaLio.ContextHolder db) : base(db)
        {


        }

        /// <summary>
        /// The flag is set before the mapper is cleared and the base is disposed, so repeated calls
        /// are no-ops. Exceptions are logged and swallowed.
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
        /// A missing tranName is the only error thrown to the caller. Context, mapping and save
        /// errors are logged and recorded in the returned ReturnedSaveFuncInfo, so a call that
        /// returns normally may still have failed.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(ReceptionChequeEntezamiBusiness item, short TryCount, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor("SaveAsync", "", 60000);

            var ret = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName)); try
            {
                // Not disposed here, because the context is owned by the transaction named in
                // tranName.
                var db = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName, 60000, "SaveAsync"));
                var dt = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName, token: token);
                // AddOrUpdateAsync decides between insert and update using ChequeGuid. If item was
                // null, the mapper returned null and this dereference throws into the catch below.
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
        /// Yields null for an unknown key; other errors are logged and rethrown. Because the
        /// context is obtained before the try, a failure to obtain it skips both the logging and
        /// the disposal in finally.
        /// </summary>
        public async Task<ReceptionChequeEntezamiBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {

            var db = (Acc_ModelContext)(await this.dbContext.GetContextAsync(tranName, 60000, "GetAsync"));
            try
            {
                var dt = await db.ReceptionChequeEntezami.FindAsync(guid);
                if (dt == null) return null;
                return await MapFromDatabase.MapAsync(ContextGuid, dt, tranName: tranName, token: token);
            }
            catch (ThreadAbortException)
            {
                // Rethrown untouched, without logging.
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex,"");
                throw;
            }
            finally
            {
                // Only a context fetched without a transaction name is released here, whether the
                // lookup succeeded or threw. A named one stays available to the rest of its
                // transaction.
                if (string.IsNullOrEmpty(tranName)) await db.DisposeAsync("GetAsync");
            }
        }
        /// <summary>
        /// Stateless two-way converter. When a destination is supplied, its fields are overwritten
        /// in place; otherwise a new object is built.
        /// </summary>
        private class mapper : IItemAsyncMapper<ReceptionChequeEntezamiBusiness, ReceptionChequeEntezami>, IItemAsyncMapper<ReceptionChequeEntezami, ReceptionChequeEntezamiBusiness>
        {
            public Task<ReceptionChequeEntezami> MapAsync(string contextGuid, ReceptionChequeEntezamiBusiness source, ReceptionChequeEntezami destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source gives a null result.
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination is null)
                    {
                        destination = new ReceptionChequeEntezami();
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
                    destination.ReceptionDateM = source.ReceptionDateM;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }


                return Task.FromResult(destination);

            }

            public Task<ReceptionChequeEntezamiBusiness> MapAsync(string contextGuid, ReceptionChequeEntezami source, ReceptionChequeEntezamiBusiness destination = null, string tranName = "", CancellationToken token = default)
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
                        // A new business object receives the caller's contextGuid.
                        destination = new ReceptionChequeEntezamiBusiness(contextGuid);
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
                    destination.ReceptionDateM = source.ReceptionDateM;
                    // Freshly loaded objects are flagged as unchanged. The opposite direction
                    // leaves ChangeStatus untouched.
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
            /// Maps each element through this mapper's single-item conversion via MapperUtilities.
            /// The token is not passed on.
            /// </summary>
            public Task<List<ReceptionChequeEntezami>> MapListAsync(string contextGuid, IEnumerable<ReceptionChequeEntezamiBusiness> source, List<ReceptionChequeEntezami> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<ReceptionChequeEntezamiBusiness>> MapListAsync(string contextGuid, IEnumerable<ReceptionChequeEntezami> source, List<ReceptionChequeEntezamiBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
