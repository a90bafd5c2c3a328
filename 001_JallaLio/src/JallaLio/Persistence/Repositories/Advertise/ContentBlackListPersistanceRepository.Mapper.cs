/*
 * Maps content blacklist records between ContentBlackListBusiness and the stored ContentBlackList
 * entity, in both directions. Only the guid, the modification stamp and the Words value cross
 * over, and the business side also receives the context guid. Each call completes synchronously
 * and returns a finished task, logging and rethrowing any exception.
 */
using JallaLio.Entities.Advertise;
using EntityCache.Business.Advertise;
using EntityCache.Core.Repository.Advertise;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Advertise
{
    /// <summary>
    /// Blacklist repository on the generic persistence base, with the business type as its first
    /// type argument and the entity as its second.
    /// </summary>
    class ContentBlackListPersistanceRepository : PersistenceRepository<ContentBlackListBusiness, ContentBlackList>, IContentBlackListRepository
    {
        class mapper : IItemAsyncMapper<ContentBlackListBusiness, ContentBlackList>,
            IItemAsyncMapper<ContentBlackList, ContentBlackListBusiness>
        {

            /// <summary>
            /// Entity direction: Words is assigned as it stands, with no filtering or normalization
            /// here.
            /// </summary>
            public Task<ContentBlackList> MapAsync(string contextGuid, ContentBlackListBusiness source, ContentBlackList destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        // Null in, null out: a caller-supplied destination is not cleared, only
                        // not returned.
                        destination = null;
                    }
                    else
                    {
                        if (destination == null)
                            destination = new ContentBlackList();
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Words = source.Words;

                    }

                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Business direction: both the constructor and the later ContextGuid assignment carry
            /// contextGuid, and the assignment is what covers a reused destination.
            /// </summary>
            public Task<ContentBlackListBusiness> MapAsync(string contextGuid, ContentBlackList source, ContentBlackListBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                    }
                    else
                    {
                        if (destination == null)
                            destination = new ContentBlackListBusiness(contextGuid);
                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Modified = source.Modified;
                        destination.Words = source.Words;

                    }

                }
                catch (Exception ex)
                {
                    // The exception is logged, then rethrown with the original stack trace intact.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }
        }
    }
}
