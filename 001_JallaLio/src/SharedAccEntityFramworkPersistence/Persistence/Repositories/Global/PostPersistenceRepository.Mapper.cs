/*
 * Maps posts in both directions between the Post persistence entity and PostBusiness for the
 * repository. Each MapAsync fills a supplied object or a new one with the same nine data fields
 * and returns a completed task. Errors are handled differently from the other mappers here: they
 * are logged and not rethrown, so the caller receives the destination as far as it was filled.
 * Cancellation gets no special handling.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Global;
using EntityCache.Cache.Repository.Global;
using EntityCache.Core.INoGuidRepository;
using PacketParser.Entities.Pager;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Global;
using SharedAccEntityFramworkPersistence.Core;
using JallaLio.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using JallaLio.Core;
using EntityCache.Core.IRepository;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Global
{
    internal partial class PostPersistenceRepository : PersistenceRepository<
        PostBusiness, SharedAccEntityFramworkPersistence.Entities.Global.Post>,
        IPostRepository
    {
        #region mapping model
        private class mapper : 
            IItemAsyncMapper<SharedAccEntityFramworkPersistence.Entities.Global.Post, PostBusiness>, // Entity To Service
            IItemAsyncMapper<PostBusiness, SharedAccEntityFramworkPersistence.Entities.Global.Post> // Service To Entity
        {
            /// <summary>
            /// Entity-to-business direction. The business object is also tagged with contextGuid
            /// explicitly, so even a reused destination ends up in the calling context.
            /// </summary>
            public Task<PostBusiness> MapAsync(string contextGuid, SharedAccEntityFramworkPersistence.Entities.Global.Post source,
                PostBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    destination ??= new PostBusiness(contextGuid);
                    // Needed for the reuse case, because the constructor above only runs when no
                    // destination was supplied.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Startdate = source.Startdate;
                    destination.Status = source.Status;
                    destination.EndDate = source.EndDate;
                    destination.Title = source.Title;
                    destination.Type = source.Type;
                    destination.Modified = source.Modified;
                    destination.Link = source.Link;
                    destination.Image = source.Image;
                }
                catch (Exception exp)
                {
                    // Logging takes the place of rethrowing. For example, if the Title copy threw,
                    // the returned object would hold ContextGuid, Guid, Startdate, Status and
                    // EndDate but none of the later fields.
                    WebErrorLog.Instance.StartLog(exp, "");
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Business-to-entity direction. No context value is set on the entity; only the nine
            /// data fields are copied.
            /// </summary>
            public Task<SharedAccEntityFramworkPersistence.Entities.Global.Post> MapAsync(string contextGuid, PostBusiness source,
                SharedAccEntityFramworkPersistence.Entities.Global.Post destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    destination ??= new SharedAccEntityFramworkPersistence.Entities.Global.Post();
                    destination.Startdate = source.Startdate;
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.EndDate = source.EndDate;
                    destination.Title = source.Title;
                    destination.Type = source.Type;
                    destination.Modified = source.Modified;
                    destination.Link = source.Link;
                    destination.Image = source.Image;
                }
                catch (Exception exp)
                {
                    WebErrorLog.Instance.StartLog(exp, "");
                }
                // Returned whether or not the copy succeeded, so a non-null result does not prove
                // every field was set.
                return Task.FromResult(destination);
            }
        }
        #endregion

    }
}
