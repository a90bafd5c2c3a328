/*
 * Converts ReceptionChequeEntezami records between the business object and the persistence entity.
 * A null source maps to null in both directions. Otherwise the same ten fields are copied onto a
 * supplied or new destination: Modified, ChequeGuid, CashierGuid, Description, the debit and
 * credit Moein and Tafsil guids, SanadNo and ReceptionDateM. When reading into the business side,
 * the result is also marked Synced. Errors are handled the same way in both directions:
 * cancellations are rethrown, exceptions with a user-cancel message become
 * OperationCanceledException, and others are logged and rethrown.
 */
using EntityCache.Business.Accounting.Coding;
using EntityCache.Business.Accounting.Result;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting.Coding;
using EntityCache.Core.Repository.Accounting.Khazane.Reception;
using EntityCache.Core.Repository.Accounting.Result;
using EntityCache.Entities;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting;
using PacketParser.Mapping;
using PacketParser.Parsers;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Reception;
using SharedAccEntityFramworkPersistence.Persistence;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;


using JallaLio.Persistence;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Khazane.Reception
{
    internal class ReceptionChequeEntezamiPersistenceRepository : JallaLio.Persistence.PersistenceNoGuidRepository<ReceptionChequeEntezamiBusiness, SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Reception.ReceptionChequeEntezami>, IReceptionChequeEntezamiRepository
    {
        #region Mapping
        private class mapper : IItemAsyncMapper<ReceptionChequeEntezamiBusiness, SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Reception.ReceptionChequeEntezami>,
                               IItemAsyncMapper<SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Reception.ReceptionChequeEntezami, ReceptionChequeEntezamiBusiness>
        {
            /// <summary>
            /// Business to entity. It completes synchronously and returns a finished task.
            /// </summary>
            public Task<SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Reception.ReceptionChequeEntezami> MapAsync(string contextGuid, ReceptionChequeEntezamiBusiness source, SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Reception.ReceptionChequeEntezami destination = default(SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Reception.ReceptionChequeEntezami), string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        // The destination passed in is ignored and null is returned.
                        return Task.FromResult<SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Reception.ReceptionChequeEntezami>(destination);
                    }
                    if (destination == null)
                    {
                        destination = new SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Reception.ReceptionChequeEntezami();
                    }
                    // Only these ten properties are written; a reused entity keeps its remaining
                    // values.
                    destination.Modified = source.Modified;
                    destination.ChequeGuid = source.ChequeGuid;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Description = source.Description;
                    destination.DebitMoeinGuid = source.DebitMoeinGuid;
                    destination.DebitTafsilGuid = source.DebitTafsilGuid;
                    destination.CreditMoeinGuid = source.CreditMoeinGuid;
                    destination.CreditTafsilGuid = source.CreditTafsilGuid;
                    // SanadNo and ReceptionDateM are copied without any change or validation.
                    destination.SanadNo = source.SanadNo;
                    destination.ReceptionDateM = source.ReceptionDateM;
                }
                catch (OperationCanceledException)
                {
                    // Cancellations leave the method unlogged and unchanged.
                    throw;
                }
                catch (Exception exp)
                {
                    // An error identified as a user cancellation only by this message text is
                    // rethrown as a new OperationCanceledException, and its original details are
                    // dropped.
                    if (exp.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    else
                    {
                        WebErrorLog.Instance.StartLog(exp);
                    }
                    // Anything else is logged and rethrown, keeping its stack trace.
                    throw;
                }

                // Reached only after a successful copy, because every catch path ends in a throw.
                return Task.FromResult<SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Reception.ReceptionChequeEntezami>(destination);
            }

            /// <summary>
            /// Entity to business, with the same field list as the write direction.
            /// </summary>
            public Task<ReceptionChequeEntezamiBusiness> MapAsync(string contextGuid, SharedAccEntityFramworkPersistence.Entities.Accounting.Khazane.Reception.ReceptionChequeEntezami source, ReceptionChequeEntezamiBusiness destination = default(ReceptionChequeEntezamiBusiness), string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult<ReceptionChequeEntezamiBusiness>(destination);
                    }
                    if (destination == null)
                    {
                        // ContextGuid is set only through this constructor. A business object the
                        // caller supplies keeps its existing context, because the mapper never
                        // assigns ContextGuid itself.
                        destination = new ReceptionChequeEntezamiBusiness(contextGuid);
                    }
                    // Each field is copied directly, with no conversion of empty guids or dates.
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
                    // This runs last, so the caller always receives Synced, even on a reused
                    // object that previously had another change status.
                    destination.ChangeStatus = EntityChangeSt.Synced;
                }
                catch (OperationCanceledException)
                {
                    // Cancellation passes through here too.
                    throw;
                }
                catch (Exception exp)
                {
                    // The same message check as in the write direction converts such failures into
                    // a cancellation.
                    if (exp.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    else
                    {
                        // Only errors that are not cancellations reach the log.
                        WebErrorLog.Instance.StartLog(exp);
                    }
                    throw;
                }
                // Returns the caller's object, or the newly created one, once it is fully filled.
                return Task.FromResult<ReceptionChequeEntezamiBusiness>(destination);
            }
        }
        #endregion
    }
}
