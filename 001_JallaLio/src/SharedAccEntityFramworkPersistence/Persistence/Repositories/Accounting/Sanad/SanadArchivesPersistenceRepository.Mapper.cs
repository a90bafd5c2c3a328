/*
 * Maps archive records between the persistence entity and the business object, using a private
 * mapper nested in the synchronizing repository. Each direction copies the same fourteen members,
 * from Guid and Modified through Price, Status, Description and Data to the server and delivery
 * fields, and returns the result inside an already completed task. The result is returned from
 * inside the try, so any exception raised while a member is read or assigned goes through the
 * shared handler. That handler passes cancellations on, converts a matching cancellation message
 * and logs everything else before rethrowing.
 */
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Core.Repository.Accounting.Sanad;
using PacketParser.Entities;
using PacketParser.Entities.Enums;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Sanad;
using System;
using System.Linq;

using System.Threading.Tasks;

 
namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Sanad
{    
    internal class SanadArchivesPersistenceRepository : JallaLio.Persistence.PersistenceSyncRepository<SanadArchivesBusiness, SanadArchives>, ISanadArchivesRepository
    {
        #region Class Mapper 
        /// <summary>
        /// Both directions live on one type, and the compiler picks the overload from the source
        /// and destination types.
        /// </summary>
        private class mapper : IItemAsyncMapper<SanadArchivesBusiness, SanadArchives>, IItemAsyncMapper<SanadArchives, SanadArchivesBusiness>
        {            
            /// <summary>
            /// Business to entity direction. Reusing a destination overwrites exactly the fourteen
            /// copied members and leaves the rest as they were.
            /// </summary>
            public Task<SanadArchives> MapAsync(string contextGuid, SanadArchivesBusiness source, SanadArchives destination = null, string tranName = "", System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
            {
                try
                {
                    // A null source returns early with a completed task carrying null.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new SanadArchives();
                    }
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.AsType = source.AsType;
                    destination.AsGuid = source.AsGuid;
                    destination.Price = source.Price;
                    destination.Status = source.Status;
                    destination.Description = source.Description;
                    destination.Data = source.Data;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    
	                // Returning here, inside the try, keeps the whole copy under the error
	                // handling below.
	                return Task.FromResult(destination);
	            }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // The match is an ordinal, case-sensitive substring test. A message such as
                    // "Save aborted: Operation cancelled by user." becomes an
                    // OperationCanceledException, which drops the original message and stack.
                    if (ex.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    // Other failures are logged first and then rethrown with throw; so the
                    // original stack trace survives.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            /// <summary>
            /// Entity to business direction. Here contextGuid reaches the business object only
            /// through the constructor, so a destination supplied by the caller keeps whatever
            /// context it already had.
            /// </summary>
            public Task<SanadArchivesBusiness> MapAsync(string contextGuid, SanadArchives source, SanadArchivesBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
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
                        destination = new SanadArchivesBusiness(contextGuid);
                    }
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.AsType = source.AsType;
                    destination.AsGuid = source.AsGuid;
                    destination.Price = source.Price;
                    destination.Status = source.Status;
                    destination.Description = source.Description;
                    destination.Data = source.Data;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    
	                return Task.FromResult(destination);
	            }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }       
        }
        #endregion
    }
}
