/*
 * Stores posts and maps twelve post fields in both directions through one private mapper instance.
 * GetAllAsync returns only posts whose Status is true and whose Kind matches the request.
 * RemoveRangeAsync loads the posts whose Guid is in the given list and deletes them. Both methods
 * get their context from ContextHolder by transaction name. With an empty name they work on a
 * context they own and dispose in finally, and RemoveRangeAsync also saves before disposing.
 * HasStatus and HasModified are overridden to true.
 */
using PacketParser.BusinessLayer;
using System;
using EntityCache.Business.Global;
using EntityCache.Core.Repository.Global;
using PacketParser.Entities;
using JallaLio;
using JallaLio.Model;
using JallaLio.Persistence;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Global;
using EntityCache.Core;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using Microsoft.EntityFrameworkCore;
using System.Linq;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Global
{
    //=======================================================
    internal class PostPersistenceRepository :
        PersistenceRepository<PostBusiness, Post>,
        IPostRepository
    {
        #region RegionDispose
        //#####################
        public override void Dispose()
        {
            try
            {
                // This guard makes repeated Dispose calls return early, so base.Dispose runs once.
                if (_isDisposed == true)
                {
                    return;
                }

                _isDisposed = true;
                // Clearing Mapper makes both mapping properties return null after disposal.
                Mapper = null;

                base.Dispose();
            }
            catch (Exception ex)
            {
                // Errors during disposal are logged and not rethrown.
                WebErrorLog.Instance.StartLog(
                    ex,
                    "",
                    "Dispose");
            }
        }
        #endregion
        //#####################
        private bool _isDisposed;
        //#####################
        //===========
        internal PostPersistenceRepository(
            ContextHolder db) : base(db)
        {
        }
        public override bool HasStatus => true;
        public override bool HasModified => true;
        #region Conversion
        //#######
        public override IItemAsyncMapper<Post, PostBusiness> MapFromDatabase => Mapper;
        /// <summary>
        /// The same DataMapper instance serves both directions.
        /// </summary>
        public override IItemAsyncMapper<PostBusiness, Post> MapToDatabase => Mapper;
        //#####################
        DataMapper Mapper { get; set; } = new DataMapper();
        //=========
        private class DataMapper : IItemAsyncMapper<Post, PostBusiness>,
            IItemAsyncMapper<PostBusiness, Post>
        {
            /// <summary>
            /// This maps entity to business. A null source gives a completed task with null.
            /// </summary>
            public Task<PostBusiness> MapAsync(string contextGuid, Post source, PostBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        // This is for conversion nullability.
                        // We no longer wish to support such operation
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new PostBusiness(contextGuid);
                    }

                    // ContextGuid is overwritten even on a passed-in destination, so the object is
                    // bound to the current context.
                    destination.ContextGuid = contextGuid;
                    // The same twelve fields are copied in the reverse mapper below, so a new post
                    // field must be added to both methods or it is lost on a round trip.
                    destination.Startdate = source.Startdate;
                    destination.Status = source.Status;
                    destination.EndDate = source.EndDate;
                    destination.Guid = source.Guid;
                    destination.Image = source.Image;
                    destination.Link = source.Link;
                    destination.Type = source.Type;
                    destination.Title = source.Title;
                    destination.Modified = source.Modified;
                    destination.Kind = source.Kind;
                    destination.Ordinal = source.Ordinal;
                    destination.SlideDisplayDurationSeconds = source.SlideDisplayDurationSeconds;

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    // Cancellation is rethrown without logging. Other exceptions are logged and
                    // rethrown.
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(
                        ex,
                        "");
                    throw;
                }
            }

            /// <summary>
            /// This maps business to entity. The entity has no ContextGuid, so only the twelve data
            /// fields are set.
            /// </summary>
            public Task<Post> MapAsync(string contextGuid, PostBusiness source, Post destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                    {
                        destination = new Post();
                    }

                    destination.Startdate = source.Startdate;
                    destination.Status = source.Status;
                    destination.EndDate = source.EndDate;
                    destination.Guid = source.Guid;
                    destination.Image = source.Image;
                    destination.Link = source.Link;
                    destination.Type = source.Type;
                    destination.Title = source.Title;
                    destination.Modified = source.Modified;
                    destination.Kind = source.Kind;
                    destination.Ordinal = source.Ordinal;
                    destination.SlideDisplayDurationSeconds = source.SlideDisplayDurationSeconds;

                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(
                        ex,
                        "");
                    throw;
                }
            }

            public Task<List<PostBusiness>> MapListAsync(string contextGuid, IEnumerable<Post> source, List<PostBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                // The list mapping uses the same cap of 20, as maxParalelAsyncTasks, in both
                // directions.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, maxParalelAsyncTasks: 20);
            }

            public Task<List<Post>> MapListAsync(string contextGuid, IEnumerable<PostBusiness> source, List<Post> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName, maxParalelAsyncTasks: 20);
            }
        }
        //#####################
        #endregion
        #region GetAllAsync

        public async Task<List<PostBusiness>> GetAllAsync(EnPostKind kind, CancellationToken token, string tranName)
        {
            // The context is fetched before the try, so a failure here is neither logged nor
            // followed by disposal.
            BaseModelContext modelContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            Global_ModelContext dbcontext = ((Global_ModelContext)modelContext);

            try
            {
                //========
                var ol = await dbcontext.Post.Where(q=>q.Status && q.Kind == kind).ToListAsync(token).ConfigureAwait(false);
                // Unlike the delivery-status repository, no empty-list check is made here; the
                // mapper is called even when no posts match.
                return await MapFromDatabase.MapListAsync(ContextGuid, ol, tranName: tranName, token: token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(
                    ex,
                    "");
                throw;
            }
            finally
            {
                // A context obtained with an empty name is disposed here. A named one stays open
                // for its transaction.
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        #endregion
        #region RemoveRangeAsync
        /// <summary>
        /// There is no check on tranName. With a name, deletions are only marked in the shared
        /// context and happen when that transaction saves. With an empty name, they are saved here
        /// and the private context is disposed in finally.
        /// </summary>
        public async Task RemoveRangeAsync(List<Guid> guids, CancellationToken token, string tranName)
        {
            BaseModelContext modelContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);

            Global_ModelContext dbcontext = ((Global_ModelContext)modelContext);

            try
            {
                //========
                var ol = await dbcontext.Post.Where(q =>guids.Contains(q.Guid)).ToListAsync(token).ConfigureAwait(false);
                // Guids with no matching post are ignored. For example, for {a, b} where only a
                // exists, one row is removed and no error is raised.
                dbcontext.RemoveRange(ol);
                if (string.IsNullOrEmpty(tranName))
                    await dbcontext.SaveChangesAsync(token).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(
                    ex,
                    "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbcontext.DisposeAsync().ConfigureAwait(false);
                }
            }
        }
        #endregion
    }
}
