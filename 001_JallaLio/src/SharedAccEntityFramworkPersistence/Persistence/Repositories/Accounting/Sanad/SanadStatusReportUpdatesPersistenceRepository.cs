/*
 * Maps status report update records between the persistence entity and its business object, using
 * a private mapper nested in the synchronizing repository. Both overloads copy sixteen members,
 * including the Guid and AsGuid identifiers, AsType, Description, Status and StatusId,
 * CashierGuid, Ordinal, DateM and the server and delivery fields. Each returns a completed task
 * because nothing is awaited, and the business side is also bound to the caller's contextGuid.
 * Failures follow one pattern in both directions: cancellations pass through, a specific
 * cancellation message is turned into one, and anything else is logged before the original
 * exception is rethrown.
 */
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Core.Repository.Accounting;
using PacketParser.Entities;
using PacketParser.Entities.Enums;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.Sanad;
using System;
using System.Linq;

using System.Threading.Tasks;

 
namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Sanad
{    
    internal class SanadStatusReportUpdatesPersistenceRepository : JallaLio.Persistence.PersistenceSyncRepository<SanadStatusReportUpdatesBusiness, SanadStatusReportUpdates>, ISanadStatusReportUpdatesRepository
    {
        #region Class Mapper 
        /// <summary>
        /// One type implements both directions, so the repository can read and write with a single
        /// instance, and the overloads are resolved by parameter types.
        /// </summary>
        private class mapper : IItemAsyncMapper<SanadStatusReportUpdatesBusiness, SanadStatusReportUpdates>, IItemAsyncMapper<SanadStatusReportUpdates, SanadStatusReportUpdatesBusiness>
        {            
            /// <summary>
            /// Business to entity direction. It copies into a new entity or overwrites the sixteen
            /// members of the one supplied, leaving any other members unchanged.
            /// </summary>
            public Task<SanadStatusReportUpdates> MapAsync(string contextGuid, SanadStatusReportUpdatesBusiness source, SanadStatusReportUpdates destination = null, string tranName = "", System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
            {
                try
                {
                    // A null source gives a completed task containing null, so callers must handle
                    // that case rather than expect an exception.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new SanadStatusReportUpdates();
                    }
                    destination.Guid = source.Guid;
                    destination.AsGuid = source.AsGuid;
                    destination.Modified = source.Modified;
                    destination.AsType = source.AsType;
                    destination.Description = source.Description;
                    destination.Status = source.Status;
                    destination.StatusId = source.StatusId;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Ordinal = source.Ordinal;
                    destination.DateM = source.DateM;
                    destination.ServerStatus = source.ServerStatus;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    
	                // The return sits inside the try, so a failure during any of the assignments
	                // above reaches the handlers below.
	                return Task.FromResult(destination);
	            }
                catch (OperationCanceledException)
                {
                    // This catch comes before the general one, as C# requires, so real
                    // cancellations leave unchanged and unlogged.
                    throw;
                }
                catch (Exception ex)
                {
                    // This is an ordinal, case-sensitive substring match: "Query failed: Operation
                    // cancelled by user." is converted, but "operation cancelled by user" is not.
                    // The converted exception carries neither the original message nor its stack.
                    if (ex.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    // The error is logged and then rethrown with a bare throw, so callers see the
                    // original exception and stack trace.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            public Task<SanadStatusReportUpdatesBusiness> MapAsync(string contextGuid, SanadStatusReportUpdates source, SanadStatusReportUpdatesBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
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
                        destination = new SanadStatusReportUpdatesBusiness(contextGuid);
                    }
                    // This is set even when the caller supplied the destination, so a reused
                    // business object is moved to this contextGuid before its fields are
                    // overwritten.
                    destination.ContextGuid = contextGuid;
                    
                    destination.Guid = source.Guid;
                    destination.AsGuid = source.AsGuid;
                    destination.Modified = source.Modified;
                    destination.AsType = source.AsType;
                    destination.Description = source.Description;
                    destination.Status = source.Status;
                    destination.StatusId = source.StatusId;
                    destination.CashierGuid = source.CashierGuid;
                    destination.Ordinal = source.Ordinal;
                    destination.DateM = source.DateM;
                    destination.ServerStatus = source.ServerStatus;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    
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
