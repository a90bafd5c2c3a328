/*
 * Persists product group selection detail lists by converting between the business object and its
 * database row in both directions. The base repository reaches the conversion through
 * MapFromDatabase and MapToDatabase, and both return the one private mapper instance. Each
 * single-item map reuses a destination the caller supplies or creates a new one, and a null source
 * gives a null result. Dispose runs its body once, and after it both map properties return null.
 */
using JallaLio;
using JallaLio.Persistence;
using EntityCache.Core;
using EntityCache.Business.Accounting.Selection.ProductGroup;
using EntityCache.Core.Repository.Accounting.Selection.ProductGroup;
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using MasterGuidFor = EntityCache.Business.Accounting.Selection.ProductGroup.PrdGroupSelectedDetListBusiness;
using Table = SharedAccEntityFramworkPersistence.Entities.Accounting.Selection.ProductGroup.ProductGroupSelectedDetails;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Selection.ProductGroup
{
    internal class PrdGroupSelectedDetListPersistenceRepository : PersistenceMasterRepository<MasterGuidFor, Table>, IPrdGroupSelectedDetListRepository
    {
        /// <summary>
        /// Makes Dispose do its work only once, because a repeat call returns before touching
        /// Mapper or the base class.
        /// </summary>
        private bool _isDisposed = false;
        /// <summary>
        /// One instance implements both mapping directions, so both properties below return the
        /// same object.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        public PrdGroupSelectedDetListPersistenceRepository(ContextHolder dbContext) : base(dbContext)
        {


        }

        public override IItemAsyncMapper<Table, MasterGuidFor> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<MasterGuidFor, Table> MapToDatabase => Mapper;

        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                    return;

                _isDisposed = true;
                // From here on MapFromDatabase and MapToDatabase return null.
                Mapper = null;

                base.Dispose();
            }
            catch (Exception e)
            {
                // A failure during disposal is logged and not rethrown, so Dispose does not throw
                // to its caller.
                WebErrorLog.Instance.StartLog(e);
            }
        }

        private class mapper : IItemAsyncMapper<MasterGuidFor, Table>, IItemAsyncMapper<Table, MasterGuidFor>
        {

            /// <summary>
            /// Business-to-row direction. It does no awaiting and wraps its result in a completed
            /// task.
            /// </summary>
            public Task<Table> MapAsync(string contextGuid, MasterGuidFor source, Table destination = null,
                 string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    // A null source gives a null row rather than an empty one, even if the caller
                    // supplied a destination.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                        destination = new Table();

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    // The group guid is read through a method here, while the reverse direction
                    // sets it with the awaited SetGroupGuid.
                    destination.GroupGuid = source.GetGroupGuid();
                    destination.MasterGuid = source.MasterGuid;
                    // A null Description is stored as an empty string, but the reverse mapping
                    // copies the stored value unchanged.
                    destination.Description = source.Description ?? "";

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    // Only these two message texts become OperationCanceledException, which is
                    // thrown without logging. Any other error is logged and then rethrown.
                    if (e.Message.Contains("Operation cancelled by user.") ||
                        e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }

                return Task.FromResult(destination);
            }


            /// <summary>
            /// Row-to-business direction. It is async because setting the group guid must be
            /// awaited.
            /// </summary>
            public async Task<MasterGuidFor> MapAsync(string contextGuid, Table source, MasterGuidFor destination = null,
                string tranName = "", CancellationToken token = default(CancellationToken))
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    if (destination == null)
                        destination = new MasterGuidFor(contextGuid);

                    // This is set again even when the caller supplied the destination, so a reused
                    // object takes the current context.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    // ConfigureAwait(false) lets the rest of the method continue without the
                    // captured synchronization context.
                    await destination.SetGroupGuid(source.GroupGuid).ConfigureAwait(false);
                    destination.MasterGuid = source.MasterGuid;
                    destination.Description = source.Description;

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception e)
                {
                    if (e.Message.Contains("Operation cancelled by user.") ||
                        e.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(e);
                    throw;
                }

                return destination;
            }



            public Task<List<Table>> MapListAsync(string contextGuid, IEnumerable<MasterGuidFor> source, List<Table> destination = null,
                string tranName = "", CancellationToken token = default(CancellationToken))
            {
                // List mapping passes this mapper to MapperUtilities, along with the context,
                // destination list and transaction name.
                return MapperUtilities.MapListAsync<MasterGuidFor, Table>(source, contextGuid, this, destination, tranName, 20);
            }


            public Task<List<MasterGuidFor>> MapListAsync(string contextGuid, IEnumerable<Table> source,
                List<MasterGuidFor> destination = null, string tranName = "", CancellationToken token = default(CancellationToken))
            {
                return MapperUtilities.MapListAsync<Table, MasterGuidFor>(source, contextGuid, this, destination, tranName, 20);
            }



        }
    }
}
