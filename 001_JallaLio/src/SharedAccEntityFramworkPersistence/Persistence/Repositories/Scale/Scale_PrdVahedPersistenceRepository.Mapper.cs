/*
 * Maps Scale_PrdVahed records in both directions between the persistence entity and
 * Scale_PrdVahedBusiness for its repository. Each MapAsync copies only Guid, Name, Status and
 * Description into a supplied object or a new one, and returns a completed task. Any other members
 * of a reused destination keep their previous values. Cancellation passes through, a failure whose
 * message holds the user-cancel text becomes an OperationCanceledException, and other exceptions
 * are logged and rethrown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Scale;
using EntityCache.Core.IRepository;
using EntityCache.Core.INoGuidRepository;
using EntityCache.Core.Repository.Scale;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Scale;
using SharedAccEntityFramworkPersistence.Core;
using JallaLio.Persistence;
using JallaLio.Core;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Scale
{
    internal partial class Scale_PrdVahedPersistenceRepository : PersistenceRepository<
        Scale_PrdVahedBusiness, SharedAccEntityFramworkPersistence.Entities.Scale.Scale_PrdVahed>,
        IScale_PrdVahedRepository
    {
        #region mapping model
        private class mapper : 
            IItemAsyncMapper<SharedAccEntityFramworkPersistence.Entities.Scale.Scale_PrdVahed, Scale_PrdVahedBusiness>, // Entity To Service
            IItemAsyncMapper<Scale_PrdVahedBusiness, SharedAccEntityFramworkPersistence.Entities.Scale.Scale_PrdVahed> // Service To Entity
        {
            /// <summary>
            /// Business-to-entity direction. A null source gives a null result even when a
            /// destination was supplied.
            /// </summary>
            public Task<SharedAccEntityFramworkPersistence.Entities.Scale.Scale_PrdVahed> MapAsync(string contextGuid, Scale_PrdVahedBusiness source,
                SharedAccEntityFramworkPersistence.Entities.Scale.Scale_PrdVahed destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    destination ??= new SharedAccEntityFramworkPersistence.Entities.Scale.Scale_PrdVahed();
                    destination.Guid = source.Guid;
                    destination.Name = source.Name;
                    destination.Status = source.Status;
                    destination.Description = source.Description;
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception exp)
                {
                    // Message matching converts a cancellation that arrived as an ordinary
                    // exception. The replacement is thrown without logging and without the
                    // original exception attached.
                    if (exp.Message.Contains("Operation cancelled by user."))
                        throw new OperationCanceledException();


                    WebErrorLog.Instance.StartLog(exp, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Entity-to-business direction. A newly created business object receives contextGuid
            /// through its constructor, whereas a supplied one keeps its own context.
            /// </summary>
            public Task<Scale_PrdVahedBusiness> MapAsync(string contextGuid, SharedAccEntityFramworkPersistence.Entities.Scale.Scale_PrdVahed source,
                Scale_PrdVahedBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source is null)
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
                catch (OperationCanceledException) { throw; }
                catch (Exception exp)
                {
                    if (exp.Message.Contains("Operation cancelled by user."))
                        throw new OperationCanceledException();


                    // Any other failure is logged through WebErrorLog and rethrown, keeping the
                    // original stack trace.
                    WebErrorLog.Instance.StartLog(exp, "");
                    throw;
                }
                // Only reached when all four fields were copied without an exception.
                return Task.FromResult(destination);
            }
        }
        #endregion

    }
}
