/*
 * Removes receptions together with their detail rows, looks receptions up by their numeric Id2,
 * lists the ones not yet sent, builds report views, changes status and disposes the child
 * repositories. Every method gets its context from dbContext.GetContextAsync(tranName). Read
 * methods dispose that context themselves when tranName is empty, while the write methods demand a
 * transaction name and only stage Update or Remove on the context without calling SaveChanges.
 * Most methods rethrow OperationCanceledException, turn errors whose message reports a user cancel
 * or a closed connection into OperationCanceledException, and log any other error before
 * rethrowing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using EntityCache.Business;
using EntityCache.Core.Repository;
using JallaLio.Entities;
using JallaLio.Model;
using JallaLio.Persistence.Repositories.Accounting.Details;
using PacketParser.Entities.Interfaces;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Core.Repository.Accounting.Details;

namespace JallaLio.Persistence.Repositories
{
    public abstract partial class ReceptionPersistenceRepositoryBase : IReceptionRepository
    {
        // Written by the repository that derives from this base.
        public abstract System.Threading.Tasks.Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> UpdateCustomerFullNameAsync(System.Guid tafsilGuid, string name, System.Threading.CancellationToken token, string tranName = "");
        public abstract System.Threading.Tasks.Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> UpdateDateMoaserAsync(System.Guid? guid, System.Threading.CancellationToken token, string tranName = "");
        #region fromDatabase

        private partial class mapper : IItemAsyncMapper<ReceptionBusiness, Reception>,
            IItemAsyncMapper<Reception, ReceptionBusiness>, IItemAsyncMapper<Reception, ReceptionReportBusiness>
        {
            /// <summary>
            /// Child repositories that the mapper works through. They are set only by the public
            /// constructor.
            /// </summary>
            private IReceptionCheckRepository _receptionCheckRepo;
            private SanadDetPersistenceRepository _receptionEnteghalRepo;
            private ReceptionHavalePersistenceRepository _receptionHavaleRepo;
            private ReceptionNaghdPersistenceRepository _receptionNaghRepo;

            /// <summary>
            /// Being private, this constructor means code outside the class must supply all four
            /// repositories to build a mapper.
            /// </summary>
            private mapper()
            {
            }
            public mapper(IReceptionCheckRepository receptionCheckRepo, SanadDetPersistenceRepository receptionEnteghalRepo,
                ReceptionHavalePersistenceRepository receptionHavaleRepo, ReceptionNaghdPersistenceRepository receptionNaghRepo)
            {
                _receptionCheckRepo = receptionCheckRepo;
                _receptionEnteghalRepo = receptionEnteghalRepo;
                _receptionHavaleRepo = receptionHavaleRepo;
                _receptionNaghRepo = receptionNaghRepo;
            }

        }
        #endregion

        #region Remove

        /// <summary>
        /// Stages the removal of a reception's transfer rows (by Document.Reception), havale rows,
        /// naghd rows and relationship rows, and merges each result into one ReturnedSaveFuncInfo.
        /// Check rows are left alone here because RemoveAsync handles them on its own.
        /// </summary>
        private async Task<ReturnedSaveFuncInfo> RemoveDetAsync(Guid guid, CancellationToken token, string tranName)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();

                try
                {
                    ret.AddReturnedValue(await _receptionEnteghalRepo.RemoveRangeAsync(guid, Document.Reception, token, tranName).ConfigureAwait(false));
                    ret.AddReturnedValue(await _receptionHavaleRepo.RemoveAsync(guid, token, tranName).ConfigureAwait(false));
                    ret.AddReturnedValue(await _receptionNaghRepo.RemoveAsync(guid, token, tranName).ConfigureAwait(false));
                    ret.AddReturnedValue(await _relationShipRepo.RemoveRangeAsync(guid, Document.Reception, token, tranName).ConfigureAwait(false));
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ec)
                {
                    // Errors are matched on message text, so a user cancel or a closed connection
                    // reaches callers as an ordinary cancellation. Any other error is logged, and
                    // the bare throw keeps its original stack.
                    if (ec.Message.Contains("Operation cancelled by user.") ||
                        ec.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ec);
                    throw;
                }
                return ret;
            }
        }
        /// <summary>
        /// tryCount is ignored, and the call goes straight to the three-argument overload.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, short tryCount, CancellationToken token, string tranName) => RemoveAsync(guid, token, tranName);
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid guid, CancellationToken token, string tranName)
        {
            // The removal is only staged on the context fetched for this transaction and is never
            // saved here, so an empty name is rejected at once.
            if (String.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                var ret = new ReturnedSaveFuncInfo();

                try
                {
                    var dbcontext = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName).ConfigureAwait(false));


                    // An unknown guid is not an error. The empty result comes back and nothing is
                    // removed.
                    var reception = await dbcontext.Receptions.FirstOrDefaultAsync(w => w.Guid == guid, token).ConfigureAwait(false);
                    if (reception == null)
                    {
                        return ret;
                    }

                    // Detail rows are asked to be removed before the checks are examined, so those
                    // requests have already been made if the check test below throws.
                    ret.AddReturnedValue(await RemoveDetAsync(guid, token, tranName).ConfigureAwait(false));

                    // ToList runs synchronously and does not observe the cancellation token.
                    var checks = dbcontext.ReceptionCheck.Where(p => p.MasterGuid == guid).ToList();

                    // If the reception has any checks it is voided instead of deleted. Example:
                    // with one AmPardakhtNashode check and one BargashtTekrariAzSamaneh check, the
                    // first is moved to BargashtTekrariAzSamaneh, the second passes, and the
                    // reception is zeroed and returned. A check in any other status throws a
                    // translated message naming Id2 and that status. Checks earlier in the loop
                    // may already have been marked updated by then.
                    if (checks != null && checks.Any())
                    {
                        foreach (var check in checks)
                        {
                            if (check.Status == ENUMCheck.AmPardakhtNashode)
                            {
                                check.Status = ENUMCheck.BargashtTekrariAzSamaneh;
                                dbcontext.Update(check);
                            }
                            else if (check.Status != ENUMCheck.BargashtTekrariAzSamaneh)
                            {
                                throw new Exception(Utilities.GetTranslate("برگه دریافت") + $" ({reception.Id2})" +
                                    Utilities.GetTranslate(" حاوی چک") + $" ({Utilities.GetTranslate(check.Status.GetDisplay())}) " +
                                    Utilities.GetTranslate(" قابل ابطال نمیباشد."));
                            }

                        }
                        // Zeroing every sum and clearing Status keeps the row but leaves it as a
                        // voided document.
                        reception.Sum = 0;
                        reception.SumCheck = 0;
                        reception.SumBank = 0;
                        reception.SumEnteghal = 0;
                        reception.SumNaghd = 0;
                        reception.Status = false;
                        dbcontext.Update(reception);
                        return ret;
                    }
                    // Only a reception without any checks is actually removed from the set.
                    dbcontext.Receptions.Remove(reception);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ec)
                {
                    if (ec.Message.Contains("Operation cancelled by user.") ||
                        ec.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ec);
                    throw;
                }
                return ret;
            }

        }
        #endregion

        #region Id2ToGuid

        /// <summary>
        /// Returns Guid.Empty when no reception has this Id2. If several share it, FirstOrDefault
        /// without ordering picks one, and which one is not defined.
        /// </summary>
        public async Task<Guid> Id2ToGuidAsync(int id2, CancellationToken token, string tranName)
        {
            // The context is fetched outside the try, so a failure while getting it bypasses the
            // logging and the finally block.
            var dbcontext = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName).ConfigureAwait(false));

            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    var ret = await dbcontext.Receptions.Where(x => x.Id2 == id2).FirstOrDefaultAsync(token).ConfigureAwait(false);

                    if (ret == null)
                    {
                        return Guid.Empty;
                    }

                    return ret.Guid;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ec)
                {
                    if (ec.Message.Contains("Operation cancelled by user.") ||
                        ec.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ec);
                    throw;
                }
                finally
                {
                    // Only a context fetched without a transaction name is disposed here. One
                    // fetched for a named transaction is left open.
                    if (String.IsNullOrEmpty(tranName))
                    {
                        await dbcontext.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        #endregion

        #region GetAllNotSent

        /// <summary>
        /// Collects receptions whose ServerStatus is New or Edited and that are not temporary, each
        /// fully loaded through GetAsync.
        /// </summary>
        public async Task<List<ReceptionBusiness>> GetAllNotSentAsync(CancellationToken token,
            string tranName)
        {
            var dbcontext = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName).ConfigureAwait(false));
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    var ret = new List<ReceptionBusiness>();

                    var res = await dbcontext.Receptions.Where(e =>
                        (e.ServerStatus == ServerStatusForClient.Edited ||
                         e.ServerStatus == ServerStatusForClient.New) && !e.IsTemp).ToListAsync(token).ConfigureAwait(false);
                    if (res?.Count > 0)
                    {
                        foreach (var reception in res)
                        {
                            if (reception != null)
                            {
                                // Each match is loaded again through GetAsync with no order and
                                // EnSystem.Executer. That costs one more load per reception, and
                                // the loads run one after another.
                                ret.Add(await GetAsync(reception.Guid, null, EnSystem.Executer, token, tranName).ConfigureAwait(false));
                            }
                        }
                    }
                    return ret;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ec)
                {
                    if (ec.Message.Contains("Operation cancelled by user.") ||
                        ec.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ec);
                    throw;
                }
                finally
                {

                    // As in the other readers, the context is disposed only when it was not
                    // fetched for a named transaction.
                    if (String.IsNullOrEmpty(tranName))
                    {
                        await dbcontext.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        #endregion
        #region GetReport

        public async Task<ReceptionReportBusiness> GetReportAsync(Guid guid, CancellationToken token,
            string tranName)
        {
            var dbcontext = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName).ConfigureAwait(false));
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    // A cancelled token or a disposed repository yields null instead of an
                    // exception, so callers must handle a null result.
                    if (token.IsCancellationRequested || _isDisposed)
                    {
                        return null;
                    }
                    var result = await dbcontext.Receptions.FirstOrDefaultAsync(x => x.Guid == guid, token).ConfigureAwait(false);

                    if (result == null) return null;

                    // The entity is mapped into a new ReceptionReportBusiness bound to
                    // ContextGuid. A missing guid gives null before any mapping is done.
                    return await MapFromDatabaseToReport.MapAsync(ContextGuid, result,
                        new ReceptionReportBusiness(ContextGuid), tranName, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ec)
                {
                    if (ec.Message.Contains("Operation cancelled by user.") ||
                        ec.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(ec);
                    throw;
                }
                finally
                {

                    if (String.IsNullOrEmpty(tranName))
                    {
                        await dbcontext.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Calling this twice is harmless because of _isDisposed. Each child is disposed and then
        /// nulled. An exception is logged and swallowed, which skips the children after it, and
        /// since the flag is already set a second call will not retry them.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (_isDisposed) return;
                _isDisposed = true;

                _receptionCheckRepo?.Dispose();
                _receptionCheckRepo = null;

                _receptionEnteghalRepo?.Dispose();
                _receptionEnteghalRepo = null;

                _receptionHavaleRepo?.Dispose();
                _receptionHavaleRepo = null;

                _receptionNaghRepo?.Dispose();
                _receptionNaghRepo = null;

                _relationShipRepo?.Dispose();
                _relationShipRepo = null;

                dbContext?.Dispose();
                dbContext = null;
            }
            catch (Exception ec)
            {
                WebErrorLog.Instance.StartLog(ec);
            }
        }
        #endregion
        #region methodFromIProcessCaching

        /// <summary>
        /// Adapter that passes every argument through to GetAsync unchanged.
        /// </summary>
        public Task<ReceptionBusiness> GetFromDbAsync(Guid guid, OrderBusiness order, EnSystem system,
            CancellationToken token,
            string tranName)
        {
            return GetAsync(guid, order, system, token, tranName);
        }

        #endregion

        /// <summary>
        /// Loads without an order and with EnSystem.Unknown.
        /// </summary>
        public Task<ReceptionBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            return GetAsync(guid, null, EnSystem.Unknown, token, tranName);
        }

        /// <summary>
        /// Returns each Source value that appears on any reception once. Unlike the other readers
        /// it has no monitor and does no cancellation mapping: every exception, including a cancel,
        /// is logged and rethrown.
        /// </summary>
        public async Task<List<ENSource>> GetAllExistingSourceAsync(CancellationToken token, string tranName)
        {
            var dbcontext = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName).ConfigureAwait(false));
            try
            {
                return await dbcontext.Receptions.Select(q => q.Source).Distinct().ToListAsync(token).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
                throw;
            }
            finally
            {
                if (String.IsNullOrEmpty(tranName))
                {
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
            }


        }

        #region ChangeStatusId

        /// <summary>
        /// Errors here are returned inside the result instead of thrown. The change is only staged,
        /// so a transaction name is required.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> ChangeStatusIdAsync(Guid guid, int statusId, CancellationToken token, string tranName)
        {
            if (String.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                var res = new ReturnedSaveFuncInfo();
                try
                {
                    var dbcontext = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName).ConfigureAwait(false));

                    // FindAsync returns an entity the context already tracks without querying. It
                    // is not given the token.
                    var ent = await dbcontext.Receptions.FindAsync(guid).ConfigureAwait(false);
                    if (ent == null)
                    {
                        return res;
                    }
                    // An int outside the short range wraps in the default unchecked context. For
                    // example, 70000 is stored as 4464 (70000 − 65536).
                    ent.StatusId = (short)statusId;
                    // Modified takes local time from DateTime.Now.
                    ent.Modified = DateTime.Now;
                    // Setting Edited makes GetAllNotSentAsync pick this reception up again, unless
                    // it is temporary.
                    ent.ServerStatus = ServerStatusForClient.Edited;
                    dbcontext.Update(ent);
                }
                catch (ThreadAbortException) { throw; }
                catch (Exception e)
                {
                    WebErrorLog.Instance.StartLog(e);
                    res.AddReturnedValue(e);
                }
                return res;
            }
        }
        #endregion
    }
}
