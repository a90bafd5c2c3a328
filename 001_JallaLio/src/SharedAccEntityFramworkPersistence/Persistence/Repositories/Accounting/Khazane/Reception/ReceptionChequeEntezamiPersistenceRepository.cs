/*
 * Stores and loads ReceptionChequeEntezami records through a repository built on
 * PersistenceNoGuidRepository, using ChequeGuid as the key when saving. SaveAsync maps the
 * business object to an entity and calls AddOrUpdateAsync inside the named transaction. GetAsync
 * finds a row by key and maps it back. SaveRangeAsync is not supported. Errors whose message says
 * the operation was cancelled or the connection was closed are rethrown as
 * OperationCanceledException without logging. Other errors are logged and rethrown. A private
 * mapper copies the same ten fields in both directions and is shared by MapFromDatabase and
 * MapToDatabase until Dispose clears it.
 */
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Khazane.Reception;
using EntityCache.Core.Repository.Accounting.Khazane.Reception;
using Newtonsoft.Json.Linq;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Reception;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Khazane.Reception
{
    internal class ReceptionChequeEntezamiPersistenceRepository
        : PersistenceNoGuidRepository<ReceptionChequeEntezamiBusiness, ReceptionChequeEntezami>,
            IReceptionChequeEntezamiRepository
    {
        /// <summary>
        /// This flag makes Dispose run only once. It is also combined into IsDisposed.
        /// </summary>
        private bool _isDisposed = false;
        /// <summary>
        /// Reports disposed if either this class or the base has been disposed.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;
       

        /// <summary>
        /// One mapper object serves both directions. Both properties return null once Dispose has
        /// run.
        /// </summary>
        public override IItemAsyncMapper<ReceptionChequeEntezami, ReceptionChequeEntezamiBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<ReceptionChequeEntezamiBusiness, ReceptionChequeEntezami> MapToDatabase => Mapper;
        private mapper Mapper { get; set; } = new mapper();


        public ReceptionChequeEntezamiPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// Follows the same once-only pattern as the flag above. A failure in base.Dispose is
        /// logged and not thrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }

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
        /// A save must run inside a named transaction. The tranName check sits before the try, so
        /// an ArgumentNullException for a null or empty name reaches the caller without being
        /// logged. The using declaration disposes the monitor when the method ends.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(ReceptionChequeEntezamiBusiness item, CancellationToken token, string tranName)
        {
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();

            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            try
            {
                // The context is tied to the transaction named tranName, and it is cast to
                // Acc_ModelContext.
                var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

                var modelItem = await MapToDatabase.MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
                // ChequeGuid, not a Guid of its own, is passed as the key to AddOrUpdateAsync. Its
                // result is collected in ret.
                ret.AddReturnedValue(await context.AddOrUpdateAsync(modelItem, modelItem.ChequeGuid).ConfigureAwait(false));


            }
            catch (OperationCanceledException)
            {
                // Cancellation passes straight through and is not logged.
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
                throw;
            }

            return ret;
        }
        /// <summary>
        /// Only single saves through SaveAsync are possible. Any call here throws
        /// NotSupportedException.
        /// </summary>
        public override Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<ReceptionChequeEntezamiBusiness> items, CancellationToken token, string tranName)
        {
            throw new NotSupportedException();
        }
        /// <summary>
        /// Unlike SaveAsync, this method accepts an empty tranName. In that case the context
        /// belongs to this call and is disposed in the finally block.
        /// </summary>
        public async Task<ReceptionChequeEntezamiBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {

            // The context is fetched before the try. If fetching it fails, nothing is logged and
            // the finally block does not run.
            var model = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // FindAsync looks the row up by its key value. A missing row returns null instead
                // of throwing.
                var dbm = await model.ReceptionChequeEntezami.FindAsync(guid).ConfigureAwait(false);
                if (dbm == null)
                {
                    return null;
                }

                var ret = await MapFromDatabase.MapAsync(ContextGuid, dbm, null, tranName, token).ConfigureAwait(false);
                return ret;
            }
            catch (ThreadAbortException)
            {
                throw;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // These two message texts are treated as cancellation. For example, a read on a
                // closed connection reaches the caller as a plain OperationCanceledException and
                // is not logged.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // With a transaction name, the context is shared with that transaction and left
                // open. Only a context created for this call is disposed here.
                if (string.IsNullOrEmpty(tranName))
                {
                    await model.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        private class mapper : IItemAsyncMapper<ReceptionChequeEntezamiBusiness, ReceptionChequeEntezami>,
            IItemAsyncMapper<ReceptionChequeEntezami, ReceptionChequeEntezamiBusiness>
        {
            /// <summary>
            /// A null source gives null. Otherwise the ten fields are copied onto the destination,
            /// and a new entity is created when none is passed.
            /// </summary>
            public Task<ReceptionChequeEntezami> MapAsync(string contextGuid, ReceptionChequeEntezamiBusiness source, ReceptionChequeEntezami destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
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
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // The same message check as in GetAsync turns these failures into
                    // cancellation.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                // Returns the completed result synchronously, because no step here awaits
                // anything.
                return Task.FromResult(destination);
            }
            public Task<ReceptionChequeEntezamiBusiness> MapAsync(string contextGuid, ReceptionChequeEntezami source, ReceptionChequeEntezamiBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                    {
                        // Only a newly created business object receives contextGuid. A destination
                        // that is passed in keeps its own ContextGuid, unlike in the gift mapper.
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
                    
                    	// An object just loaded from the database is marked None, meaning
                    	// unchanged until it is edited.
                    	destination.ChangeStatus = EntityChangeSt.None;
                    
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

                return Task.FromResult(destination);
            }

            /// <summary>
            /// Each list overload hands every item to this same mapper through
            /// MapperUtilities.MapListAsync.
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
