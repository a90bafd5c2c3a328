/*
 * Maps product group records between the database entity Scale_PrdGroup and the business object
 * Scale_PrdGroupBusiness for a repository built on PersistenceRepository. One nested mapper serves
 * both MapFromDatabase and MapToDatabase, and each direction copies Name, Status, Description and
 * Guid. Null input maps to null, and known cancellation messages are turned into
 * OperationCanceledException.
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
    internal class Scale_PrdGroupPersistenceRepository : PersistenceRepository<Scale_PrdGroupBusiness, Scale_PrdGroup>, IScale_PrdGroupRepository
    {
        /// <summary>
        /// Both properties hand back the one mapper instance, so clearing it in Dispose disables
        /// mapping in both directions.
        /// </summary>
        public override IItemAsyncMapper<Scale_PrdGroup, Scale_PrdGroupBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<Scale_PrdGroupBusiness, Scale_PrdGroup> MapToDatabase => Mapper;
        public override bool HasStatus => true;
        public override bool HasModified => true;
        public bool IsDisposed { get; private set; }
        private mapper Mapper { get; set; } = new();
        public Scale_PrdGroupPersistenceRepository(ContextHolder db) : base(db)
        {

        }
        public override void Dispose()
        {
            try
            {
                // IsDisposed is set before base.Dispose, so a second call returns at once even if
                // the first base disposal failed.
                if (IsDisposed) return;
                IsDisposed = true;
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                // Disposal errors are logged and not rethrown.
                WebErrorLog.Instance.StartLog(ex);
            }
        }
        private class mapper : IItemAsyncMapper<Scale_PrdGroup, Scale_PrdGroupBusiness>,
           IItemAsyncMapper<Scale_PrdGroupBusiness, Scale_PrdGroup>
        {
            /// <summary>
            /// Database to business direction. For example, a Scale_PrdGroup with a null
            /// destination yields a new Scale_PrdGroupBusiness(contextGuid) holding the same Name,
            /// Status, Description and Guid. A passed destination is filled in place and returned
            /// instead.
            /// </summary>
            public Task<Scale_PrdGroupBusiness> MapAsync(string contextGuid, Scale_PrdGroup source, Scale_PrdGroupBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source returns null and ignores any destination passed in.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    destination ??= new Scale_PrdGroupBusiness(contextGuid);
                    // These four assignments must match those in the reverse method, or a field
                    // will not survive a round trip.
                    destination.Name = source.Name;
                    destination.Status = source.Status;
                    destination.Description = source.Description;
                    destination.Guid = source.Guid;
                }
                catch (OperationCanceledException ex)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Either message text is turned into a new OperationCanceledException, so it
                    // is treated as a cancellation and skips logging.
                    if (ex.Message.Contains("Operation cancelled by user.") ||
                         (ex.Message.Contains("Invalid operation. The connection is closed.")))
                    {
                        throw new OperationCanceledException();
                    }
                    // Any other failure is logged and then rethrown unchanged.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Business to database direction. The entity is created without a context guid when no
            /// destination is given.
            /// </summary>
            public Task<Scale_PrdGroup> MapAsync(string contextGuid, Scale_PrdGroupBusiness source, Scale_PrdGroup destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    destination ??= new Scale_PrdGroup();
                    destination.Name = source.Name;
                    destination.Status = source.Status;
                    destination.Description = source.Description;
                    destination.Guid = source.Guid;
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
            /// List mapping in either direction passes this mapper to MapperUtilities, which
            /// applies it to each element.
            /// </summary>
            public Task<List<Scale_PrdGroupBusiness>> MapListAsync(string contextGuid, IEnumerable<Scale_PrdGroup> source, List<Scale_PrdGroupBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<Scale_PrdGroup>> MapListAsync(string contextGuid, IEnumerable<Scale_PrdGroupBusiness> source, List<Scale_PrdGroup> destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
