/*
 * Maps IntroductionMethod records in both directions between the persistence entity and
 * IntroductionMethodBusiness for the sync repository. The two MapAsync overloads copy the same ten
 * fields into a caller-supplied object or a new one, and finish synchronously with a completed
 * task. Unlike the customer role mapping, string values are copied as they are, so nulls pass
 * through unchanged in either direction. Errors follow one rule in both: cancellation passes
 * through, a message containing the user-cancel text becomes an OperationCanceledException, and
 * other failures are logged and rethrown.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Global;
using EntityCache.Core.Repository.Global;
using PacketParser.Entities;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Global;
using SharedAccEntityFramworkPersistence.Core;
using JallaLio.Persistence;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using JallaLio.Core;
using EntityCache.Core.INoGuidRepository;
using EntityCache.Core.IRepository;
using EntityCache.Core.Repository;
using PacketParser.Entities.Interfaces;

namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Global
{
    internal partial class IntroductionMethodPersistenceRepository : PersistenceSyncRepository<
        IntroductionMethodBusiness, SharedAccEntityFramworkPersistence.Entities.Global.IntroductionMethod>,
        IIntroductionMethodRepository
    {
        #region mapping model
        private class mapper : 
            IItemAsyncMapper<IntroductionMethodBusiness, SharedAccEntityFramworkPersistence.Entities.Global.IntroductionMethod>, // Service To Entity
            IItemAsyncMapper<SharedAccEntityFramworkPersistence.Entities.Global.IntroductionMethod, IntroductionMethodBusiness> // Entity To Service
        {
            /// <summary>
            /// Business-to-entity direction. The result is returned after the try block, so the
            /// only early exit is the null-source case.
            /// </summary>
            public Task<SharedAccEntityFramworkPersistence.Entities.Global.IntroductionMethod> MapAsync(string contextGuid, IntroductionMethodBusiness source,
                SharedAccEntityFramworkPersistence.Entities.Global.IntroductionMethod destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source returns null and discards any destination passed in.
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    // Reusing a supplied entity updates it in place, and members not listed below
                    // keep their previous values.
                    destination ??= new SharedAccEntityFramworkPersistence.Entities.Global.IntroductionMethod();
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.Status = source.Status;
                    destination.ServerStatus = source.ServerStatus;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception exp)
                {
                    // A failure reported only through its message text is turned into an
                    // OperationCanceledException, so callers can handle it like any other
                    // cancellation. It is not logged.
                    if (exp.Message.Contains("Operation cancelled by user."))
                        throw new OperationCanceledException();


                    WebErrorLog.Instance.StartLog(exp, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// Entity-to-business direction. A newly created business object takes contextGuid
            /// through its constructor, while a supplied one stays in its existing context.
            /// </summary>
            public Task<IntroductionMethodBusiness> MapAsync(string contextGuid, SharedAccEntityFramworkPersistence.Entities.Global.IntroductionMethod source,
                IntroductionMethodBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    destination ??= new IntroductionMethodBusiness(contextGuid);
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Name = source.Name;
                    destination.Status = source.Status;
                    destination.ServerStatus = source.ServerStatus;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                }
                catch (OperationCanceledException) { throw; }
                catch (Exception exp)
                {
                    if (exp.Message.Contains("Operation cancelled by user."))
                        throw new OperationCanceledException();


                    // Other failures are logged through WebErrorLog and rethrown with their
                    // original stack trace.
                    WebErrorLog.Instance.StartLog(exp, "");
                    throw;
                }
                // Reached only when every assignment finishes without an exception.
                return Task.FromResult(destination);
            }
        }
        #endregion

    }
}
