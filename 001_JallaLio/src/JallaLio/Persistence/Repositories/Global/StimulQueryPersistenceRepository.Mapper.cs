/*
 * Converts between StimulQueryBusiness objects and stored StimulQuery entities in both directions,
 * copying Guid, RefrencedId, Order, Id and SecondKey. The two overloads treat the timestamps
 * differently. Going to the entity, Modified and Date are set to the current local time, and the
 * business values are ignored. Going back to the business object, the stored Modified and Date are
 * copied as they are. Each overload fills the destination given, or a new object, and returns a
 * completed task. Cancellations are rethrown, and other errors are logged and rethrown.
 */
using EntityCache.Business.Global;
using EntityCache.Core.Repository.Global;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Global
{

    class StimulQueryPersistenceRepository : PersistenceRepository<StimulQueryBusiness, Entities.Global.StimulQuery>, IStimulQueryRepository
    {

        class mapper : IItemAsyncMapper<StimulQueryBusiness, Entities.Global.StimulQuery>, IItemAsyncMapper<Entities.Global.StimulQuery, StimulQueryBusiness>
        {

            public Task<JallaLio.Entities.Global.StimulQuery> MapAsync(string contextGuid, StimulQueryBusiness source, JallaLio.Entities.Global.StimulQuery destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source gives a completed task holding null, and the passed
                    // destination is discarded.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new Entities.Global.StimulQuery();

                    destination.Guid = source.Guid;
                    // This stamps the mapping time instead of copying source.Modified. For
                    // example, a business object whose Modified is a week old still produces an
                    // entity stamped with the current time.
                    destination.Modified = DateTime.Now;
                    destination.RefrencedId = source.RefrencedId;
                    destination.Order = source.Order;
                    // DateTime.Now is read a second time here, so Date can differ slightly from
                    // Modified.
                    destination.Date = DateTime.Now;
                    destination.Id = source.Id;
                    destination.SecondKey = source.SecondKey;


                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // A message containing this phrase is rethrown as a new
                    // OperationCanceledException. The original is not logged.
                    if (ex.Message.Contains("Operation cancelled by user."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            public Task<StimulQueryBusiness> MapAsync(string contextGuid, Entities.Global.StimulQuery source, StimulQueryBusiness destination = null, string tranName = "", CancellationToken token = default)
            {

                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new StimulQueryBusiness(contextGuid);

                    destination.Guid = source.Guid;
                    // Unlike the opposite direction, the stored timestamps are copied here, so
                    // reading an entity back keeps the times recorded when it was mapped.
                    destination.Modified = source.Modified;
                    destination.RefrencedId = source.RefrencedId;
                    destination.Order = source.Order;
                    destination.Date = source.Date;
                    destination.Id = source.Id;
                    destination.SecondKey = source.SecondKey;


                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }
        }
    }
}
