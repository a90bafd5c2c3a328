/*
 * Records what happened to Pardakht rows after they are sent: server save results, delivery
 * acknowledgements, transfer dates and status changes, and lists rows still waiting to be sent or
 * transferred. Write methods reject an empty transaction name, load the row from the context tied
 * to that name, change it and call Update. No save is issued here, and failures are logged and
 * returned inside ReturnedSaveFuncInfo rather than thrown. Read methods accept an empty name and
 * then dispose the context they obtained in finally. A nested mapper holds five child
 * repositories, and one instance of it backs all three mapping properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.EventArgs;
using PacketParser.Filters;
using PacketParser.Mapping;
using Microsoft.EntityFrameworkCore;

using JallaLio.Entities;
using JallaLio.Model;
using JallaLio.Persistence.Repository;

namespace JallaLio.Persistence.Repositories {

    public abstract partial class PardakhtPersistenceRepositoryBase : IPardakhtRepository, IEntityRepository<PardakhtBusiness, PardakhtReportBusiness>, IEditableDelivery, IDisposable
    {
        #region Properties

        /// <summary>
        /// This overload ignores tryCount and forwards to the three-argument version.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, short tryCount, string tranName) => SetSaveResultAsync(item, token, tranName);
        public async Task<ReturnedSaveFuncInfo> SetSaveResultAsync(SaveResponse item, CancellationToken token, string tranName)
        {
            // An empty transaction name is rejected, so the change always lands in a context owned
            // by a named transaction and is saved by whoever commits it.
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }

            using (var monitor = new JaegerMonitor("SetSaveResultAsync"))
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Acc_ModelContext;
                    var entity = await context.Pardakht.Where(x => x.Guid == item.Guid).FirstOrDefaultAsync(token).ConfigureAwait(false);
                    // A missing row yields null rather than a ReturnedSaveFuncInfo, so callers
                    // must handle a null result here, unlike SetDeliveryAsync, which returns an
                    // error entry.
                    if (entity == null) return null;
                    entity.HostRefrenced = item.HostRefrenced;
                    // A successful save marks the row Delivered and a failed one
                    // NotDeliveredfailed. HostRefrenced is copied either way, which
                    // SetDeliveryAsync later checks when choosing between Synced and
                    // SyncedHasLoseCont.
                    entity.ServerStatus = item.SaveResultStatus ? ServerStatusForClient.Delivered : ServerStatusForClient.NotDeliveredfailed;
                    entity.DeliveryMessage = item.Message;
                    entity.DeliveryShortMessage = item.Shortmessage;
                    // IsTemp follows the outcome: true on failure, false on success.
                    // GetAllNotSentAsync only returns rows with IsTemp false, so a failed save
                    // drops out of that list until IsTemp is cleared.
                    entity.IsTemp = item.SaveResultStatus == false;
                    // Update marks the whole entity as modified in the shared context. The values
                    // reach the database only when that transaction's context saves.
                    context.Update(entity);
                }
                catch (ThreadAbortException) { throw; }
                catch (Exception ex)
                {
                    // Any error other than ThreadAbortException is logged and packed into ret, so
                    // the caller must inspect the result rather than rely on an exception.
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        /// <summary>
        /// Forwards without using tryCount, the same way as the SetSaveResultAsync overload.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount, string tranName) => SetDeliveryAsync(del, token, tranName);
        public async Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }

            using (var monitor = new JaegerMonitor("SetDeliveryAsync"))
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Acc_ModelContext;
                    var entity = await context.Pardakht.Where(x => x.Guid == del.Guid).FirstOrDefaultAsync(token).ConfigureAwait(false);
                    if (entity == null)
                    {
                        // An unknown Guid is reported as an error inside the result instead of
                        // throwing.
                        return ret.AddError(string.Format("pardakht with guid({0}) not exists", del.Guid));
                    }
                    if (del.DeliveryStatus)
                    {
                        // On a positive delivery, a row with HostRefrenced set (for example by
                        // SetSaveResultAsync) becomes Synced. A null or empty HostRefrenced gives
                        // SyncedHasLoseCont instead.
                        entity.ServerStatus = !string.IsNullOrEmpty(entity.HostRefrenced) ? ServerStatusForClient.Synced : ServerStatusForClient.SyncedHasLoseCont;
                    }
                    else
                    {
                        entity.ServerStatus = ServerStatusForClient.SyncedFailed;
                    }
                    // The delivery date and identifiers are stamped on both success and failure,
                    // using local time.
                    entity.DeliveryDate = DateTime.Now;
                    entity.DeliveryId = del.DeliveryId;
                    entity.DeliveryMessage = del.Message;
                    entity.DeliveryShortMessage = del.ShortMessage;
                    // Only a failed delivery sets IsTemp. A success leaves the existing IsTemp
                    // value as it was, unlike SetSaveResultAsync, which resets it to false.
                    if (!del.DeliveryStatus)
                        entity.IsTemp = true;
                    context.Update(entity);
                }
                catch (ThreadAbortException) { throw; }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        #endregion Properties

        #region Public Methods

        public async Task<List<PardakhtBusiness>> GetAllNotSentAsync(CancellationToken token, string tranName)
        {
            // Records how far the method got, so the error log shows the stage (0 to 3) at which
            // an exception happened.
            int line = 0;
            // The context is obtained before the try, so the finally can dispose it when no
            // transaction name was given.
            var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Acc_ModelContext;
            using (var monitor = new JaegerMonitor("GetAllNotSentAsync"))
            {
                try
                {
                    var ret = new List<PardakhtBusiness>();
                    line = 1;
                    // Picks rows that were never delivered or whose delivery failed, excluding
                    // temporary rows. A row whose save failed with IsTemp true therefore does not
                    // come back here.
                    var source = await context.Pardakht.Where(e => (e.ServerStatus == ServerStatusForClient.UnEditedNotDelivered || e.ServerStatus == ServerStatusForClient.NotDeliveredfailed) && e.IsTemp == false).ToListAsync().ConfigureAwait(false);
                    line = 2;
                    if (source?.Count > 0)
                    {
                        foreach (var item in source)
                        {
                            if (item != null)
                                ret.Add(await GetAsync(item.Guid, token, "").ConfigureAwait(false));
                        }
                    }
                    line = 3;
                    return ret;
                }
                catch (ThreadAbortException) { throw; }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    // These two provider messages are turned into OperationCanceledException, so
                    // callers treat a closed connection like a cancellation. Any other error is
                    // logged with its stage and rethrown.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex, string.Format("Error Line {0}", line));
                    throw;
                }
                finally
                {
                    // A context that belongs to a named transaction is left open for its owner.
                    // Only a context obtained without a name is disposed here.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync("GetAllNotSentAsync").ConfigureAwait(false);
                    }
                }
            }
        }

        public async Task<PardakhtReportBusiness> GetReportAsync(Guid guid, CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Acc_ModelContext;
            using (var monitor = new JaegerMonitor("GetReportAsync"))
            {
                try
                {
                    // Returns null instead of throwing when cancellation was requested or the
                    // repository is already disposed.
                    if (token.IsCancellationRequested || _isDisposed) return null;
                    // Looks the row up by its primary key, so a row already tracked by the context
                    // can be returned without a new query.
                    Pardakht entity = await context.Pardakht.FindAsync(new object[]{guid}).ConfigureAwait(false);
                    if (entity == null) return null;
                    // Converts the row to its report form through the shared mapper, passing this
                    // repository's ContextGuid and the same transaction name.
                    return await MapFromDatabaseToReport.MapAsync(this.ContextGuid, entity, null, tranName, token).ConfigureAwait(false);
                }
                catch (ThreadAbortException) { throw; }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync("GetReportAsync").ConfigureAwait(false);
                    }
                }
            }
        }

        #endregion Public Methods

        #region Private Methods

        public async Task<List<Guid>> GetNotTransferedAsync(CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Acc_ModelContext;
            using (var monitor = new JaegerMonitor("GetNotTransferedAsync"))
            {
                try
                {
                    // Collects the Guids of rows with no TransferDate yet. ToList runs the query
                    // synchronously, and the token is not consulted.
                    return context.Pardakht.Where(p => p.TransferDate == null)?.Select(q => q.Guid)?.ToList();
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync("GetNotTransferedAsync").ConfigureAwait(false);
                    }
                }
            }
        }

        public async Task<ReturnedSaveFuncInfo> UpdateTransferDateAsync(OperationTransfer filter, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }

            using (var monitor = new JaegerMonitor("UpdateTransferDateAsync"))
            {
                var ret = new ReturnedSaveFuncInfo();
                try
                {
                    var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Acc_ModelContext;
                    // Finds the row named by filter.ObjectGuid. The new TransferDate takes it out
                    // of the GetNotTransferedAsync list once saved.
                    var entity = await context.Pardakht.Where(x => x.Guid == filter.ObjectGuid).FirstOrDefaultAsync(token).ConfigureAwait(false);
                    entity.TransferDate = filter.TransferDate;
                    context.Update(entity);
                }
                catch (ThreadAbortException) { throw; }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }

        #endregion Private Methods

        #region IEditableDelivery Members

        public Task<PardakhtBusiness> GetFromDbAsync(Guid guid, CancellationToken token, string tranName)
        {
            // Delegates directly to GetAsync with the same arguments.
            return this.GetAsync(guid, token, tranName);
        }

        #endregion IEditableDelivery Members
       
        public async Task<List<ENSource>> GetAllExistingSourceAsync(CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Acc_ModelContext;
            try
            {
                // Returns each distinct Source value present in the Pardakht rows, evaluated by
                // the database.
                return await context.Pardakht.Select(q => q.Source).Distinct().ToListAsync(token).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync("GetAllExistingSourceAsync").ConfigureAwait(false);
                }
            }
        }
        #region IGeneralEntityRepository<Core.Entity.Sabtdaily.Pardakht.Pardakht>

        public void ResetCache()
        {
        }
        public async Task<ReturnedSaveFuncInfo> ChangeStatusIdAsync(Guid guid, int statusId, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }

            using (var monitor = new JaegerMonitor("ChangeStatusIdAsync"))
            {
                var res = new ReturnedSaveFuncInfo();
                try
                {
                    var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false) as Acc_ModelContext;
                    // Finds the row by primary key within the transaction's context.
                    var entity = await context.Pardakht.FindAsync(new object[] { guid }).ConfigureAwait(false);
                    if (entity == null)
                    {
                        // A missing row returns an empty result with no error, so the caller
                        // cannot tell it apart from a successful change.
                        return res;
                    }
                    // The int is narrowed to short. In an unchecked context a value outside the
                    // short range wraps, for example 40000 becomes -25536.
                    entity.StatusId = (short)statusId;
                    entity.Modified = DateTime.Now;
                    // Resetting ServerStatus to UnEditedNotDelivered puts the row back among those
                    // GetAllNotSentAsync returns, provided IsTemp is false.
                    entity.ServerStatus = ServerStatusForClient.UnEditedNotDelivered;
                    context.Update(entity);
                }
                catch (ThreadAbortException) { throw; }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    res.AddReturnedValue(ex);
                }
                return res;
            }
        }
        #endregion IGeneralEntityRepository<Core.Entity.Sabtdaily.Pardakht.Pardakht>

        #region mapper
        private partial class mapper : IItemAsyncMapper<PardakhtBusiness, Pardakht>, IItemAsyncMapper<Pardakht, PardakhtBusiness>,
            IItemAsyncMapper<Pardakht, PardakhtReportBusiness>
        {
            #region "Fields"
            private PardakhtBankPersistenceRepository _pardakhtBankRepo;
            private PardakhtCheckMPersistanceRepository _pardakhtCheckMRepo;
            private PardakhtCheckShMasterPersistanceRepository _pardakhtCheckShRepo;
            private SanadDetPersistenceRepository _pardakhtEnteghalShRepo;
            private PardakhtNaghdPersistenceRepository _pardakhtNaghdRepo;
            #endregion "Fields"

            /// <summary>
            /// Stores the five child repositories used when mapping a Pardakht with its related
            /// rows. The parameter order differs from the field order, so arguments must be passed
            /// by position as declared here.
            /// </summary>
            public mapper(PardakhtCheckMPersistanceRepository pardakhtCheckMRepo,
                PardakhtCheckShMasterPersistanceRepository pardakhtCheckShRepo,
                SanadDetPersistenceRepository pardakhtEnteghalRepo,
                PardakhtBankPersistenceRepository pardakhtbankRepo,
                PardakhtNaghdPersistenceRepository pardakhtNaghRepo)
            {
                _pardakhtCheckShRepo = pardakhtCheckShRepo;
                _pardakhtEnteghalShRepo = pardakhtEnteghalRepo;
                _pardakhtBankRepo = pardakhtbankRepo;
                _pardakhtCheckMRepo = pardakhtCheckMRepo;
                _pardakhtNaghdRepo = pardakhtNaghRepo;
            }
        }

        /// <summary>
        /// All three mapping properties return the same _mapper instance, which implements each of
        /// the three mapping interfaces.
        /// </summary>
        public IItemAsyncMapper<Pardakht, PardakhtReportBusiness> MapFromDatabaseToReport => this._mapper;

        public IItemAsyncMapper<Pardakht, PardakhtBusiness> MapFromDatabase => this._mapper;

        public IItemAsyncMapper<PardakhtBusiness, Pardakht> MapToDatabase => this._mapper;
        #endregion mapper

    }
}
