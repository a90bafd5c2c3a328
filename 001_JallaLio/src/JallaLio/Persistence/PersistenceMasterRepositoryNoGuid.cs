/*
 * Repository for tables whose rows are keyed only by master Guid: RemoveAsync and GetAllAsync both
 * select every U row whose MasterGuid equals the given Guid. RemoveAsync needs a named transaction
 * and only marks the matching rows as deleted in the context opened under that name. It makes no
 * SaveChanges call, so the delete is sent only when that context is later saved. GetAllAsync maps
 * rows to T through MapFromDatabase and disposes the context itself only when no transaction name
 * is given. SaveAsync is left to subclasses.
 */
using JallaLio.Model;
using EntityCache.Core;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence
{
    /// <summary>
    /// Primay Key is (MasterGuid)
    /// </summary>
    /// <typeparam name="T">The clase requested</typeparam>
    /// <typeparam name="U">The database class</typeparam>
    public abstract class PersistenceMasterRepositoryNoGuid<T,U> : PersistenceMasterRepositoryBase<T, U>, IPersistenceMasterRepository<T> where T : class, IHasContext 
                                                                                                                          where U : class ,IHasMasterGuid, new()
    {
        #region public Functions

        public PersistenceMasterRepositoryNoGuid(ContextHolder dbContext) : base(dbContext)
        {
            this.dbContext = dbContext;
        }

        public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid masterGuid, CancellationToken token, string tranName)
        {
            /// Only use this baby with named Transaction
            //it is vital to provide transaction to this class
            if (string.IsNullOrEmpty(tranName))
            {
                // An empty name is rejected the same way as null, with ArgumentNullException.
                throw new ArgumentNullException(nameof(tranName));
            }
            using (var jaeger = new JaegerMonitor())
            {
                var returnValues = new ReturnedSaveFuncInfo();
                try
                {
                    BaseModelContext db = await dbContext.GetContextAsync(tranName, 10000 * 6, nameof(RemoveAsync)).ConfigureAwait(false);
                    var itemsToRemove = await db.Set<U>().Where(x => x.MasterGuid == masterGuid).ToListAsync(cancellationToken: token).ConfigureAwait(false);
                    // When no row matches, nothing is marked and an empty result is returned.
                    if (itemsToRemove != null && itemsToRemove.Any())
                    {
                        db.Set<U>().RemoveRange(itemsToRemove);
                    }
                }
                catch (System.Threading.ThreadAbortException)
                {

                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    // Errors here are recorded in the result rather than thrown, so callers must
                    // inspect it. A cancelled token also ends up here, whereas GetAllAsync
                    // rethrows cancellation.
                    returnValues.AddReturnedValue(ex);
                }
                return returnValues;
            }
        }
        #endregion

        #region Private Functions

        public override async Task<List<T>> GetAllAsync(Guid masterGuid, CancellationToken token, string tranName)
        {
            // The context is opened before the try, so a failure here is neither logged nor
            // converted, and the finally block does not run.
            var db = await dbContext.GetContextAsync(tranName, 10000* 6, "GetAllAsync").ConfigureAwait(false);
            using (var jaeger = new JaegerMonitor())
            {
                try
                {
                    var items2Return = await db.Set<U>().Where(x => x.MasterGuid == masterGuid).ToListAsync(token).ConfigureAwait(false);
                    return await MapFromDatabase.MapListAsync(ContextGuid, items2Return, null, tranName, token).ConfigureAwait(false);
                }
                catch (System.Threading.ThreadAbortException)
                {

                    throw;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Errors with these messages are turned into OperationCanceledException
                    // without being logged, so callers see them as cancellation.
                    if(ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // Without a transaction name, this call disposes the context it opened. With a
                    // name, the context stays open for the transaction's other work.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await db.DisposeAsync().ConfigureAwait(false);
                    }
                }               
            }
        }

        #endregion
    }
}
