/*
 * Converts between the `Post` database entity and the `PostBusiness` object in both directions. A
 * private two-way mapper is plugged into the base `PersistenceRepository` through
 * `MapFromDatabase` and `MapToDatabase`, which both return the same `Mapper` instance. Single
 * items are copied field by field. List conversions hand that same mapper to `MapperUtilities`.
 * After `Dispose`, `Mapper` is null, so both mapping properties then return null.
 */
using JallaLio.Persistence;
using JallaLio;
using EntityCache.Business.Global;
using EntityCache.Cache.Repository.Global;
using PacketParser.Mapping;
using Serilog;
using SharedAccEntityFramworkPersistence.Entities.Global;
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Threading;
using EntityCache.Core;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Global
{
    internal class PostPersistenceRepository :
         PersistenceRepository<PostBusiness, Post>, IPostRepository
    {
        /// <summary>
        /// Guards `Dispose`, so a second call returns before touching the mapper or disposing the
        /// base again.
        /// </summary>
        private bool _isDisposed;
        private mapper Mapper { get; set; } = new mapper();
        public override IItemAsyncMapper<Post, PostBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<PostBusiness, Post> MapToDatabase => Mapper;
        /// <summary>
        /// Both map directions copy `Status` and `Modified`, in line with these two flags being
        /// true.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

        public PostPersistenceRepository(ContextHolder db) : base(db) { }

        public override void Dispose()
        {
            try
            {
                // The flag is set before `base.Dispose` runs, so if the base throws, later calls
                // still return at once instead of retrying.
                if (_isDisposed) return;
                _isDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Exceptions are logged with an empty message and swallowed, so `Dispose` never
                // throws to its caller.
                Log.Error(ex, "");
            }
        }

        private class mapper :
         IItemAsyncMapper<Post, PostBusiness>,
        IItemAsyncMapper<PostBusiness, Post>
        {
            public Task<PostBusiness> MapAsync(string contextGuid, Post source, PostBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source yields a completed task holding null, even when a destination
                    // object was passed in.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // A supplied destination is updated in place and returned, so the caller keeps
                    // the same object; only a null one is replaced by a new instance.
                    if (destination == null)
                        destination = new PostBusiness(contextGuid);


                    // `ContextGuid` is overwritten on reused destinations too, so the object
                    // always carries the context of this call.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;

                    destination.Startdate=source.Startdate;
                    destination.Status=source.Status;
                    destination.EndDate=source.EndDate;
                    destination.Title=source.Title;
                    destination.Type=source.Type;
                    destination.Modified=source.Modified;
                    destination.Link=source.Link;
                    destination.Image=source.Image;
                }
                catch (Exception ex)
                {
                    // On failure the partly filled destination is still returned in a completed
                    // task, so callers never see a faulted task from this method.
                    Log.Error(ex, "");
                }
                return Task.FromResult(destination);
            }

            public Task<Post> MapAsync(string contextGuid, PostBusiness source, Post destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // The entity gets no context value; only the data fields below travel to the
                    // database side.
                    if (destination == null)
                        destination = new Post();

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
                catch (Exception ex)
                {
                    // As in the other direction, errors are logged and the partial result is
                    // returned instead of thrown.
                    Log.Error(ex, "");
                }
                return Task.FromResult(destination);
            }

            public Task<List<PostBusiness>> MapListAsync(string contextGuid, IEnumerable<Post> source, List<PostBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Passes this mapper as the per-item converter, so every list element goes through
                // the single-item `MapAsync` above.
                return MapperUtilities.MapListAsync<Post, PostBusiness>(source, contextGuid, this, destination, tranName, 20);
            }

            public Task<List<Post>> MapListAsync(string contextGuid, IEnumerable<PostBusiness> source, List<Post> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync<PostBusiness, Post>(source, contextGuid, this, destination, tranName, 20);
            }
        }
    }
}
