/*
 * Loads a single Tafsil row, either by Guid or by numeric code, and projects it into a
 * TafsilBusiness object. Both lookups follow the same path: get a context for the transaction
 * name, run the query inside a JaegerMonitor scope, and map the row's columns onto the business
 * object. Account is filled with the sum of the Account values of the row's related Accounts.
 * Cancellation-like driver errors are rethrown as OperationCanceledException, other errors are
 * logged and rethrown, and the context is disposed only when no transaction name was passed.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Coding;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting.TafsilPersistanceRepo
{
    public abstract partial class TafsilPersistenceRepositoryBase : PersistenceSyncRepository<TafsilBusiness, Tafsil>, ITafsilRepository
    {
        /// <summary>
        /// Returns null when no row has this Guid, because FirstOrDefaultAsync yields the default
        /// for a reference type.
        /// </summary>
        public async Task<TafsilBusiness> GetAsync(Guid hesabGuid, string tranName, CancellationToken token)
        {
            // With a non-empty tranName the context belongs to an ongoing transaction and stays
            // open for the caller. With a null or empty tranName this call owns the context and
            // must dispose it in finally.
            Acc_ModelContext model1 = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (JaegerMonitor jaegerMonitor = new JaegerMonitor())
                try
                {
                    // ChangeStatus is set to None so the loaded object starts unmodified, and
                    // ContextGuid comes from this repository rather than from the row. The Account
                    // sum is part of the projection, so it is computed within the same query.
                    return await model1.Tafsil.Where<Tafsil>((p => p.Guid == hesabGuid)).Select((u => new TafsilBusinessWithEmptyConstructor()
                    {
                        ChangeStatus = EntityChangeSt.None,
                        ContextGuid = ContextGuid,
                        Status = u.Status,
                        Guid = u.Guid,
                        DeliveryMessage = u.DeliveryMessage,
                        DeliveryShortMessage = u.DeliveryShortMessage,
                        Code = u.Code,
                        DateM = u.DateM,
                        DeliveryDate = u.DeliveryDate,
                        DeliveryId = u.DeliveryId,
                        Description = u.Description,
                        HType = u.HType,
                        HostRefrenced = u.HostRefrenced,
                        Modified = u.Modified,
                        Name = u.Name,
                        SerializedData = u.SerializedData,
                        ServerStatus = u.ServerStatus,
                        System = u.System,
                        TafsilGroupGuid = u.TafsilGroupGuid,
                        Account = u.Accounts.Sum<AccountClass>((q => q.Account)),
                        IsSpecial = u.IsSpecial,
                        Version = u.Version
                    })).FirstOrDefaultAsync(token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // These two message texts are turned into OperationCanceledException, so
                    // callers treat them like token cancellation. They are not logged.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    // Any other failure is logged with the method name, and then the original
                    // exception is rethrown with its stack intact.
                    WebErrorLog.Instance.StartLog(ex, "", nameof(GetAsync));
                    throw;
                }
                finally
                {
                    // This disposes only a context the method created itself. Disposing a
                    // transaction's context here would break later calls in that transaction.
                    if (string.IsNullOrEmpty(tranName))
                        await model1.DisposeAsync().ConfigureAwait(false);
                }
        }

        /// <summary>
        /// Works the same way as the Guid lookup but filters on Code. It returns the first matching
        /// row, or null when none matches.
        /// </summary>
        public async Task<TafsilBusiness> GetAsync(long tafsilCode, string tranName, CancellationToken token)
        {
            Acc_ModelContext model1 = (Acc_ModelContext)await this.dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            using (JaegerMonitor jaegerMonitor = new JaegerMonitor())
                try
                {
                    return await model1.Tafsil.Where<Tafsil>((p => p.Code == tafsilCode)).Select((u => new TafsilBusinessWithEmptyConstructor()
                    {
                        ChangeStatus = EntityChangeSt.None,
                        ContextGuid = ContextGuid,
                        Status = u.Status,
                        Guid = u.Guid,
                        DeliveryMessage = u.DeliveryMessage,
                        DeliveryShortMessage = u.DeliveryShortMessage,
                        Code = u.Code,
                        DateM = u.DateM,
                        DeliveryDate = u.DeliveryDate,
                        DeliveryId = u.DeliveryId,
                        Description = u.Description,
                        HType = u.HType,
                        HostRefrenced = u.HostRefrenced,
                        Modified = u.Modified,
                        Name = u.Name,
                        SerializedData = u.SerializedData,
                        ServerStatus = u.ServerStatus,
                        System = u.System,
                        TafsilGroupGuid = u.TafsilGroupGuid,
                        Account = u.Accounts.Sum<AccountClass>((q => q.Account)),
                        IsSpecial = u.IsSpecial,
                        Version = u.Version
                    })).FirstOrDefaultAsync(token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    // Token cancellation passes through unchanged, so it never reaches the logging
                    // branch below.
                    throw;
                }
                catch (Exception ex)
                {
                    // This uses the same message-based translation as the Guid lookup, so both
                    // overloads report a dropped connection as cancellation.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex, "", nameof(GetAsync));
                    throw;
                }
                finally
                {
                    // The ownership rule is the same as above: the context is disposed only when
                    // tranName is null or empty.
                    if (string.IsNullOrEmpty(tranName))
                        await model1.DisposeAsync().ConfigureAwait(false);
                }
        }
    }
}
