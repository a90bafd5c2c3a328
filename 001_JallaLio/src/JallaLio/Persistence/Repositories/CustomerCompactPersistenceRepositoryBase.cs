/*
 * Reads customer records as compact business objects, mapping database rows back through the
 * mappers assigned to the MapFromDatabase properties. Query methods get a context from dbContext
 * by transaction name and run inside a JaegerMonitor scope. They dispose that context in finally
 * only when no transaction name was given. Errors whose message reports a user cancel or a closed
 * connection become OperationCanceledException, and other errors are logged and rethrown. The
 * shorter Get and GetAllAsync overloads forward to wider overloads, passing null or 0 for the
 * filters they leave unused.
 */
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Core;
using EntityCache.Core.Repository;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities;

namespace JallaLio.Persistence.Repositories
{
    public partial class CustomerCompactPersistenceRepositoryBase : PersistenceCompactRepository<CusCompactBusiness, Customer>,
          ICustomerCompactRepository
    {
        /// <summary>
        /// Set on the first Dispose call, so later calls return at once instead of clearing the
        /// mappers and disposing the base again.
        /// </summary>
        private bool _isDisposed;
        public IItemAsyncMapper<CusCompactBusiness, Customer> MapToDatabase { get; set; }
        /// <summary>
        /// Both read mappers default to a new mapper instance, while MapToDatabase has no default
        /// and stays null until it is assigned.
        /// </summary>
        public override IItemMapper<Customer, CusCompactBusiness> MapFromDatabase_nonAsync { get; set; } = new mapper();
        public override IItemAsyncMapper<Customer, CusCompactBusiness> MapFromDatabase { get; set; } = new mapper();
        public CustomerCompactPersistenceRepositoryBase(ContextHolder db) : base(db)
        {
        }
        public override void Dispose()
        {
            // A failure while disposing is logged instead of being passed to the caller.
            try
            {
                if (_isDisposed)
                    return;
                _isDisposed = true;
                MapFromDatabase = null;
                MapToDatabase = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        /// <summary>
        /// Forwards name, family and the guid list with status fixed to true, and passes 0 or null
        /// for the remaining filters.
        /// </summary>
        public Task<List<CusCompactBusiness>> GetAllAsync(string name, string family, List<Guid> lstMoeinGuid, string tranName, CancellationToken token)
        {
            return GetAllAsync(tranName, true, name, family, 0, null, lstMoeinGuid, null, token);
        }
        public async Task<IEnumerable<Guid>> GetAllNotSentAsync(CancellationToken token, string tranName)
        {
            using (var jaegerMon = new JaegerMonitor())
            {
                // Declared outside try so that finally can dispose it; it stays null if getting
                // the context fails, which the null check in finally handles.
                BaseModelContext dbLocal = null;
                try
                {
                    dbLocal = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                    var res = dbLocal.Set<Customer>().Include(p => p.Tafsil).Where(x => x.ServerStatus != (ServerStatusForClient)2 && x.ServerStatus != (ServerStatusForClient)5 && x.ServerStatus != (ServerStatusForClient)1);
                    // Any runs as its own query first, so no matches gives null rather than an
                    // empty list; otherwise the guids come back in random order, because each row
                    // is sorted by a fresh Guid.
                    return !(res?.Any() ?? false) ? null : await res.Select(p => p.Guid).OrderBy(x => Guid.NewGuid()).ToListAsync(token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Turning these driver messages into OperationCanceledException lets callers
                    // handle them like token cancellation.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // A context fetched without a transaction name belongs to this call and is
                    // disposed here, while a named transaction's context stays open for its owner.
                    if (string.IsNullOrEmpty(tranName) && dbLocal != null)
                        await dbLocal.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        public async Task<int> CountWithThisTitleAsync(Guid titleGuid, CancellationToken token, string tranName)
        {
            using (var jaegerMon = new JaegerMonitor())
            {
                // The cast exposes the Customers set, and this fetch sits outside try, so a
                // failure here is neither logged nor translated.
                var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    // Counts only customers with the given title whose Status is true; for
                    // example, three matching rows with one inactive give 2.
                    return db.Customers.Count(x => x.TitleGuid == titleGuid && x.Status);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await db.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Passes the caller's status and guid list through with no name or family filter.
        /// </summary>
        public Task<List<CusCompactBusiness>> GetAllAsync(List<Guid> moeinGuids, bool? status, CancellationToken token, string tranName)
        {
            return GetAllAsync(tranName, status, null, null, 0, null, moeinGuids, null, token);
        }
        public override Task<List<CusCompactBusiness>> GetAllAsync(bool? status, CancellationToken token, string tranName)
        {
            return GetAllAsync(tranName, status, null, null, 0, null, null, null, token);
        }
        public override Task<CusCompactBusiness> GetAsync(Guid guid, CancellationToken token, string tranName)
        {
            return GetAsync(guid, null, token, tranName);
        }
        public override CusCompactBusiness Get(Guid guid, CancellationToken token, string tranName)
        {
            return Get(guid, null, token, tranName);
        }
    }
}
