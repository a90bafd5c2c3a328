/*
 * Maps unit records between the database entity Scale_PrdVahed and the business object
 * Scale_PrdVahedBusiness for a repository built on PersistenceRepository. A single nested mapper,
 * returned by both MapFromDatabase and MapToDatabase, copies Guid, Name, Status and Description in
 * each direction. Dispose runs once and drops the mapper, after which both mapper properties
 * return null.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using JallaLio;
using JallaLio.Persistence;
using EntityCache.Business.Scale;
using EntityCache.Core.Repository.Scale;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Scale;
namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Scale
{
    internal class Scale_PrdVahedPersistenceRepository : PersistenceRepository<Scale_PrdVahedBusiness, Scale_PrdVahed>, IScale_PrdVahedRepository
    {
        /// <summary>
        /// One mapper object covers both conversions, because the nested class implements both
        /// interfaces.
        /// </summary>
        public override IItemAsyncMapper<Scale_PrdVahed, Scale_PrdVahedBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<Scale_PrdVahedBusiness, Scale_PrdVahed> MapToDatabase => Mapper;
        public override bool HasStatus => true;
        public override bool HasModified => true;
        /// <summary>
        /// Set to null by Dispose, so mapping must happen before the repository is disposed.
        /// </summary>
        private mapper Mapper { get; set; } = new();
        public Scale_PrdVahedPersistenceRepository(ContextHolder db) : base(db)
        {

        }
        public bool IsDisposed { get; private set; }
        public override void Dispose()
        {
            try
            {
                // Because the flag is set before base.Dispose, a later call stops here even if
                // base disposal threw.
                if (IsDisposed) return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // A failure during disposal is logged and not passed to the caller.
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        private class mapper : IItemAsyncMapper<Scale_PrdVahed, Scale_PrdVahedBusiness>,
           IItemAsyncMapper<Scale_PrdVahedBusiness, Scale_PrdVahed>
        {
            /// <summary>
            /// Business to database direction. With no destination, a new Scale_PrdVahed is
            /// created, and a given destination is overwritten in place and returned. The work is
            /// synchronous and is wrapped in a completed task.
            /// </summary>
            public Task<Scale_PrdVahed> MapAsync(string contextGuid, Scale_PrdVahedBusiness source, Scale_PrdVahed destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source returns null even when a destination was supplied, and that
                    // destination stays unchanged.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    destination ??= new Scale_PrdVahed();
                    // The four copied properties must stay the same as in the reverse method, so
                    // that a round trip keeps every field.
                    destination.Guid = source.Guid;
                    destination.Name = source.Name;
                    destination.Status = source.Status;
                    destination.Description = source.Description;
                }
                catch (OperationCanceledException ex)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // These message texts are turned into a plain OperationCanceledException, so
                    // callers handle them as cancellation and they are not logged.
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                         (ex.Message.Contains("Invalid operation. The connection is closed.")))
                    {
                        throw new OperationCanceledException();
                    }
                    // Any other error is logged and rethrown with its stack intact.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Database to business direction. A new business object is built with contextGuid when
            /// no destination is given.
            /// </summary>
            public Task<Scale_PrdVahedBusiness> MapAsync(string contextGuid, Scale_PrdVahed source, Scale_PrdVahedBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    destination ??= new Scale_PrdVahedBusiness(contextGuid);
                    destination.Guid = source.Guid;
                    destination.Name = source.Name;
                    destination.Status = source.Status;
                    destination.Description = source.Description;
                }
                catch (OperationCanceledException ex)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                         (ex.Message.Contains("Invalid operation. The connection is closed.")))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// List mapping hands this mapper and the optional target list to MapperUtilities for
            /// each element.
            /// </summary>
            public Task<List<Scale_PrdVahed>> MapListAsync(string contextGuid, IEnumerable<Scale_PrdVahedBusiness> source, List<Scale_PrdVahed> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<Scale_PrdVahedBusiness>> MapListAsync(string contextGuid, IEnumerable<Scale_PrdVahed> source, List<Scale_PrdVahedBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
