/*
 * Looks up a single Tafsil row, either by name or by the pair of HesabType and code, and returns
 * it as a TafsilBusiness with Account set to the sum of its linked accounts. Both lookups follow
 * the same pattern: get a database context tied to an optional transaction name, run the query
 * inside a JaegerMonitor scope, and turn cancellation-like failures into
 * OperationCanceledException. Any other failure is logged before being rethrown. The context is
 * disposed only when the call created it outside a named transaction.
 */
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting.TafsilPersistanceRepo
{
    public abstract partial class TafsilPersistenceRepositoryBase : PersistenceSyncRepository<TafsilBusiness, JallaLio.Entities.Accounting.Tafsil>, ITafsilRepository
    {
        /// <summary>
        /// Returns null when no row has this exact name; if several rows share it, whichever row
        /// the database yields first is returned, since the query sets no ordering.
        /// </summary>
        public async Task<TafsilBusiness> GetAsync(string name, string tranName = null)
        {
            // The context is obtained before the monitor scope opens, so its acquisition is not
            // inside the JaegerMonitor block; passing tranName lets the call reuse the context
            // belonging to that transaction.
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000, "GetAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Coding\\TafsilPersistenceRepositoryBase.cs", 420).ConfigureAwait(false);
            using (new JaegerMonitor("GetAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Coding\\TafsilPersistenceRepositoryBase.cs", 60000))
                try
                {
                    // Account is computed in the query as the total of the Account values of all
                    // linked accounts, e.g. two linked rows of 150 and -50 give Account = 100.
                    return db.Tafsil
                            .Where(p => p.Name == name)
                            .Select(u => new TafsilBusinessWithEmptyConstructor
                            {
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
                                IsSpecial = u.IsSpecial,
                                Account = u.Accounts.Sum(q => q.Account),
                                Version = u.Version,
                            }).FirstOrDefault();
                }
                catch (OperationCanceledException)
                {
                    // Real cancellations pass straight through here so that the general handler
                    // below does not log them.
                    throw;
                }
                catch (Exception exp)
                {
                    // Some providers report cancellation or a closed connection as plain
                    // exceptions, so these two message texts are mapped to
                    // OperationCanceledException; the original exception is not kept as an inner
                    // exception.
                    if (exp.Message.Contains("Operation cancelled by user.") || exp.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    // The log call's task is discarded, so the rethrow below does not wait for
                    // logging to finish.
                    _ = WebErrorLog.Instance.StartLog(exp, "", "GetAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Coding\\TafsilPersistenceRepositoryBase.cs", 453);
                    // A bare throw keeps the original stack trace for callers.
                    throw;
                }
                finally
                {
                    // A context supplied under a transaction name is left open so that later calls
                    // in the same transaction can keep using it; only a context created for this
                    // call alone is disposed here.
                    if (string.IsNullOrEmpty(tranName))
                        await db.DisposeAsync("GetAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Coding\\TafsilPersistenceRepositoryBase.cs").ConfigureAwait(false);
                }
        }

        /// <summary>
        /// Matches on both HesabType and code; returns null when no row has that pair, and if
        /// several rows match, the first one the database returns wins.
        /// </summary>
        public async Task<TafsilBusiness> GetAsync(HesabType hesabType, long code, string tranName = null)
        {
            // Context acquisition, monitoring, error mapping and disposal work exactly as in the
            // name lookup above; only the filter differs.
            var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 60000, "GetAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Coding\\TafsilPersistenceRepositoryBase.cs", 430).ConfigureAwait(false);
            using (new JaegerMonitor("GetAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Coding\\TafsilPersistenceRepositoryBase.cs", 60000))
                try
                {
                    // The projection is the same as in the name lookup, so any new field must be
                    // added to both queries to keep the two results consistent.
                    return db.Tafsil
                            .Where(p => p.HType == hesabType && p.Code == code)
                            .Select(u => new TafsilBusinessWithEmptyConstructor
                            {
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
                                IsSpecial = u.IsSpecial,
                                Account = u.Accounts.Sum(q => q.Account),
                                Version = u.Version,
                            }).FirstOrDefault();
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception exp)
                {
                    // Same message-based mapping as the name lookup: these texts become
                    // OperationCanceledException instead of being logged.
                    if (exp.Message.Contains("Operation cancelled by user.") || exp.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    _ = WebErrorLog.Instance.StartLog(exp, "", "GetAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Coding\\TafsilPersistenceRepositoryBase.cs", 473);
                    throw;
                }
                finally
                {
                    // Disposal again depends on tranName being null or empty, so a caller that
                    // passes a transaction name remains responsible for that context.
                    if (string.IsNullOrEmpty(tranName))
                        await db.DisposeAsync("GetAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedAccEntityFramworkPersistence\\Persistence\\Repositories\\Accounting\\Coding\\TafsilPersistenceRepositoryBase.cs").ConfigureAwait(false);
                }
        }
    }
}
