/*
 * Maps TafsilSelectedDetails rows to TafsilSelectedDetListBusiness objects and back. Both
 * directions copy Guid, Modified, HType, MasterGuid and Description. HGuid is assigned directly
 * when writing the entity. When building the business object, it goes through the awaited
 * SetHGuidAsync with EnSystem.Acc, the token and tranName. As a result, the business direction is
 * truly asynchronous, while the entity direction returns a completed task.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class TafsilSelectedDetListPersistenceRepository :
        PersistenceMasterRepository<TafsilSelectedDetListBusiness, Entities.Accounting.TafsilSelectedDetails>,
        ITafsilSelectedDetListRepository
    {
        private class mapper :
            IItemAsyncMapper<TafsilSelectedDetListBusiness, Entities.Accounting.TafsilSelectedDetails>,
            IItemAsyncMapper<Entities.Accounting.TafsilSelectedDetails, TafsilSelectedDetListBusiness>
        {
            /// <summary>
            /// Unlike the reverse overload, destination has no default value here, so callers must
            /// pass it explicitly, even if only as null. The method runs synchronously and throws
            /// to the caller directly.
            /// </summary>
            public Task<Entities.Accounting.TafsilSelectedDetails> MapAsync(string contextGuid, TafsilSelectedDetListBusiness source, Entities.Accounting.TafsilSelectedDetails destination, string tranName = "", CancellationToken token = default)
            {
                try
                {


                    // A null source returns null without touching a supplied destination.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if ((object)destination == null)
                    {
                        destination = new Entities.Accounting.TafsilSelectedDetails();

                    }


                    // No ContextGuid is copied into the entity, only the data fields below.
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.HGuid = source.HGuid;
                    destination.HType = source.HType;
                    destination.MasterGuid = source.MasterGuid;
                    destination.Description = source.Description;

                    return Task.FromResult(destination);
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
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }



            /// <summary>
            /// This is the only method here that uses token and tranName. Because it is async,
            /// exceptions, including the rethrown ones, surface through the returned task rather
            /// than at the call itself.
            /// </summary>
            public async Task<TafsilSelectedDetListBusiness> MapAsync(string contextGuid, Entities.Accounting.TafsilSelectedDetails source, TafsilSelectedDetListBusiness destination = default, string tranName = "", CancellationToken token = default)
            {
                try
                {

                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    // The object cast keeps this a reference comparison regardless of any
                    // overloaded == operator.
                    if ((object)destination == null)
                    {

                        destination = new TafsilSelectedDetListBusiness(contextGuid);
                    }
                    // Context, Guid and Modified are assigned before the awaited call.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    // The fields below are set only after this call completes. If it throws or is
                    // cancelled, a reused destination keeps its new Guid and Modified but its old
                    // HType, MasterGuid and Description.
                    await destination.SetHGuidAsync(source.HGuid, EnSystem.Acc, token, tranName);
                    destination.HType = source.HType;
                    destination.MasterGuid = source.MasterGuid;
                    destination.Description = source.Description;
                    return destination;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // A matching message is turned into a bare OperationCanceledException, so the
                    // caller sees cancellation instead of the original error.
                    if (ex.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    // Other failures are logged and rethrown unchanged.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
        }
    }
}
