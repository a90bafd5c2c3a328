/*
 * Maps detail rows between the persistence entity and the business object, using a private mapper
 * nested in the master repository. Both overloads copy Guid, Modified, Status, AsGuid, AsType,
 * Description and MasterGuid, either into a new object or over the destination the caller passes,
 * and return the result as a completed task. The return sits inside the try, so every assignment
 * is covered by the shared handler. That handler lets cancellations through, converts a matching
 * cancellation message and logs other errors before rethrowing.
 */
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Core.Repository.Accounting;
using PacketParser.Entities;
using PacketParser.Entities.Enums;
using PacketParser.Mapping;
using SharedAccEntityFramworkPersistence.Entities.Accounting.TTMSObject;
using System;
using System.Linq;

using System.Threading.Tasks;
using EntityCache.Business.Accounting.TTMS;
using EntityCache.Core.Repository.Accounting.TTMS;

 
namespace SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.TTMS
{    
    internal class TTMSDetailPersistenceRepository : JallaLio.Persistence.PersistenceMasterRepository<TTMSDetBusiness, TTMSDetail>, ITTMSDetailBusiness
    {
        #region Class Mapper 
        /// <summary>
        /// Both directions are implemented on one type, and the compiler selects the overload from
        /// the source and destination types.
        /// </summary>
        private class mapper : IItemAsyncMapper<TTMSDetBusiness, TTMSDetail>, IItemAsyncMapper<TTMSDetail, TTMSDetBusiness>
        {            
            /// <summary>
            /// Business to entity direction. An entity passed in is updated in place, with only the
            /// seven listed members changed.
            /// </summary>
            public Task<TTMSDetail> MapAsync(string contextGuid, TTMSDetBusiness source, TTMSDetail destination = null, string tranName = "", System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
            {
                try
                {
                    // A null source gives a completed task holding null, not an exception.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new TTMSDetail();
                    }
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.AsGuid = source.AsGuid;
                    destination.AsType = source.AsType;
                    destination.Description = source.Description;
                    destination.MasterGuid = source.MasterGuid;
                    
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // This is an ordinal, case-sensitive substring check. A message like "Load
                    // stopped: Operation cancelled by user." becomes a plain
                    // OperationCanceledException, losing the original message and stack.
                    if (ex.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    // The error is logged first and then rethrown with throw; to preserve the
                    // original stack trace.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
            }

            /// <summary>
            /// Entity to business direction. A new object gets contextGuid from its constructor,
            /// while an object the caller supplies keeps its existing context because no assignment
            /// follows.
            /// </summary>
            public Task<TTMSDetBusiness> MapAsync(string contextGuid, TTMSDetail source, TTMSDetBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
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
                        destination = new TTMSDetBusiness(contextGuid);
                    }
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.AsGuid = source.AsGuid;
                    destination.AsType = source.AsType;
                    destination.Description = source.Description;
                    destination.MasterGuid = source.MasterGuid;
                    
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
