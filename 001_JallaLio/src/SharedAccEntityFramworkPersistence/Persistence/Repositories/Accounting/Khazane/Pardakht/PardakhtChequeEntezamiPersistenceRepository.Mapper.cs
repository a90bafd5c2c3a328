/*
 * Converts PardakhtChequeEntezami records between the business object and the persistence entity.
 * Both directions copy the same ten fields onto a supplied destination or a new one: Modified,
 * ChequeGuid, CashierGuid, Description, the debit and credit Moein and Tafsil guids, SanadNo and
 * PardakhtDateM. Both return null for a null source. Only the entity-to-business direction marks
 * its result Synced. Both share one error scheme: OperationCanceledException passes through,
 * exceptions carrying a user-cancel message become OperationCanceledException, and anything else
 * is logged and rethrown.
 */
using EntityCache.Business.Accounting.Khazane.Pardakht;
using EntityCache.Business.Accounting.Result;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting.Khazane.Pardakht;
using EntityCache.Core.Repository.Accounting.Result;
using EntityCache.Entities;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Pardakht;
using SharedAccEntityFramworkPersistence.Persistence;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;


using JallaLio.Persistence;
using EntityCache.Business.Accounting.Coding;
using PacketParser.Parsers;
using EntityCache.Core.Repository.Accounting.Coding;
using PacketParser.Entities.Interfaces.Accounting;
using System.Threading;
using Microsoft.EntityFrameworkCore.Storage;




namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Khazane.Pardakht
{
    internal class PardakhtChequeEntezamiPersistenceRepository : JallaLio.Persistence.PersistenceNoGuidRepository<PardakhtChequeEntezamiBusiness, SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Pardakht.PardakhtChequeEntezami>, IPardakhtChequeEntezamiRepository
    {
        #region Mapping
        private class mapper : IItemAsyncMapper<PardakhtChequeEntezamiBusiness, SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Pardakht.PardakhtChequeEntezami>,
                               IItemAsyncMapper<SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Pardakht.PardakhtChequeEntezami, PardakhtChequeEntezamiBusiness>
        {
            /// <summary>
            /// Business to entity, done synchronously. No Guid field of its own is copied, and a
            /// supplied entity keeps any property not assigned below.
            /// </summary>
            public Task<SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Pardakht.PardakhtChequeEntezami> MapAsync(string contextGuid, PardakhtChequeEntezamiBusiness source, SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Pardakht.PardakhtChequeEntezami destination = default(SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Pardakht.PardakhtChequeEntezami), string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        // Null is returned even if a destination was passed, and that destination
                        // is left unchanged.
                        destination = null;
                        return Task.FromResult<SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Pardakht.PardakhtChequeEntezami>(destination);
                    }
                    if (destination == null)
                    {
                        destination = new SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Pardakht.PardakhtChequeEntezami();
                    }
                    // The assignments are plain copies. CashierGuid in particular is passed
                    // through without turning Guid.Empty into null.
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
                catch (OperationCanceledException)
                {
                    // A cancellation is rethrown as is and never logged.
                    throw;
                }
                catch (Exception exp)
                {
                    // An exception whose message contains this text is treated as a cancellation.
                    // A new OperationCanceledException replaces it, and the original details are
                    // lost.
                    if (exp.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    else
                    {
                        WebErrorLog.Instance.StartLog(exp);
                    }
                    // All other errors are logged before being rethrown, and the bare throw keeps
                    // their stack trace.
                    throw;
                }
                // This is reached only when the copy completed, since every catch path throws.
                return Task.FromResult<SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Pardakht.PardakhtChequeEntezami>(destination);
            }

            /// <summary>
            /// Entity to business, with the same synchronous copy wrapped in a completed task.
            /// </summary>
            public Task<PardakhtChequeEntezamiBusiness> MapAsync(string contextGuid, SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Pardakht.PardakhtChequeEntezami source, PardakhtChequeEntezamiBusiness destination = default(PardakhtChequeEntezamiBusiness), string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult<PardakhtChequeEntezamiBusiness>(destination);
                    }
                    if (destination == null)
                    {
                        // ContextGuid reaches the business object only through this constructor,
                        // so a supplied destination keeps whatever context it already had.
                        destination = new PardakhtChequeEntezamiBusiness(contextGuid);
                    }
                    // These are the same ten fields as the write direction, in the same order.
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
                    // This is set after every field is copied, so any earlier change status on a
                    // reused business object is replaced by Synced.
                    destination.ChangeStatus = EntityChangeSt.Synced;
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is handled exactly as in the write direction.
                    throw;
                }
                catch (Exception exp)
                {
                    if (exp.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    else
                    {
                        // Errors that are not cancellations are logged here and then rethrown.
                        WebErrorLog.Instance.StartLog(exp);
                    }
                    throw;
                }
                // Returns the filled business object once no exception occurred.
                return Task.FromResult<PardakhtChequeEntezamiBusiness>(destination);
            }
        }
        #endregion
    }
}
