/*
 * Turns a stored ReceptionNaghd row into a ReceptionNaghdBusiness object for a context, either
 * filling a supplied object or creating one. Price and Ordinal go through SetPrice and SetOrdinal
 * with EnSystem.Acc; the other fields are assigned directly. Cancellation passes through, a
 * matching cancellation message becomes OperationCanceledException, and anything else is logged
 * and rethrown.
 */
using EntityCache.Business;
using EntityCache.Core.Repository.Accounting.Details;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting.Details
{
    internal class ReceptionNaghdPersistenceRepository :
          PersistenceMasterRepository<ReceptionNaghdBusiness, Entities.Details.ReceptionNaghd>,
          IReceptionNaghdRepository
    {
        private class mapper :
             IItemAsyncMapper<ReceptionNaghdBusiness, Entities.Details.ReceptionNaghd>,
            IItemAsyncMapper<Entities.Details.ReceptionNaghd, ReceptionNaghdBusiness>
        {
            /// <summary>
            /// Synchronous, so exceptions reach the caller directly rather than through the task.
            /// The token and tranName parameters are not read.
            /// </summary>
            public Task<ReceptionNaghdBusiness> MapAsync(string contextGuid, Entities.Details.ReceptionNaghd source, ReceptionNaghdBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source returns null and leaves any passed destination unchanged.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // The object cast forces a plain reference comparison, even if the business
                    // type defines its own == operator.
                    if ((object)destination == null)
                    {

                        destination = new ReceptionNaghdBusiness(contextGuid);
                    }
                    // ContextGuid is reassigned even on a reused destination, so the object
                    // follows the context of this call.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.DateM = source.DateM;
                    destination.Description = source.Description;
                    // Price is set through a method that also takes EnSystem.Acc, the same
                    // argument SetOrdinal receives below.
                    destination.SetPrice(EnSystem.Acc, source.Price);

                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.DecimalGuid = source.DecimalGuid;
                    destination.MasterGuid = source.MasterGuid;
                    destination.DateUtc = source.DateUtc;
                    destination.SetOrdinal(EnSystem.Acc, source.Ordinal);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    // Anything not treated as cancellation is logged and rethrown with its
                    // original stack.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                // This is reached only when the try block completes, because every catch path
                // rethrows.
                return Task.FromResult(destination);
            }


        }
    }
}
