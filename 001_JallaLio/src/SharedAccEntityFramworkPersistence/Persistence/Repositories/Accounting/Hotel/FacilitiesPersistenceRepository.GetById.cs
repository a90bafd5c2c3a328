/*
 * Looks up one Facilities row by its Name and returns it as a FacilitiesBusiness. It gets a
 * context for the given transaction name, queries the Facilities set and passes the first match,
 * or null, to MapFromDatabase. Two specific exception messages are turned into
 * OperationCanceledException. Any other error is logged and rethrown. The context is disposed
 * afterwards only when no transaction name is given, so a context that belongs to a caller's
 * transaction stays open.
 */
using JallaLio.Model;
using JallaLio.Persistence;
using EntityCache.Business.Accounting.Bill;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Bill;
using Microsoft.EntityFrameworkCore;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Hotel
{
    internal partial class FacilitiesPersistenceRepository 
    {
        #region GetAsync Id

        /// <summary>
        /// With no matching row the item is null, and the mapper then returns null instead of
        /// throwing.
        /// </summary>
        public async Task<FacilitiesBusiness> GetAsync(string name, CancellationToken token, string tranName)
        {
            BaseModelContext? db = await dbContext
                .GetContextAsync(tranName).ConfigureAwait(false);
            // The cast runs before the try, so if it fails, nothing is logged and the finally
            // block does not dispose the context.
            Acc_ModelContext modelContext = (Acc_ModelContext)db;
            using (new JaegerMonitor())
            {
                try
                {
                    // The query has no ordering, so if several rows share the name, which one
                    // comes back is not fixed.
                    var item = await (from x in modelContext.Set<SharedAccEntityFramworkPersistence.Entities.Accounting.Hotel.Facilities>()
                                      where
                                      x.Name == name
                                      select x).FirstOrDefaultAsync(token).ConfigureAwait(false);
                    return await MapFromDatabase
                        .MapAsync(ContextGuid, item, null, tranName, token).ConfigureAwait(false);
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is rethrown unchanged and is not logged.
                    throw;
                }
                catch (Exception exc)
                {
                    // These two messages are reported as cancellation and skip the error log.
                    if (exc.Message.Contains("Operation cancelled by user.") ||
                        exc.Message.Contains("Invalid operation. The connection is closed.")
                        )
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(exc);
                    throw;
                }
                finally
                {
                    // With a transaction name the context is shared with other calls in that
                    // transaction, so it is left open.
                    if (string.IsNullOrEmpty(tranName) == true)
                        await modelContext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        #endregion GetAsync Id

    }
}
