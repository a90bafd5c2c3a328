/*
 * Converts a stored AghsatM_Group entity into an AghsatM_GroupBusiness object for the sync
 * repository, copying amounts, counts, status, accounting Guids and delivery details field by
 * field. The nested mapper declares both mapping directions, and the overload shown goes from
 * entity to business object. It returns a completed task, reuses a destination passed in or
 * creates one bound to contextGuid, and returns null for a null source. Cancellation passes
 * through, a message carrying the cancellation text becomes an OperationCanceledException, and
 * other errors are logged via WebErrorLog and rethrown.
 */
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities;
using JallaLio.Entities.Accounting.Aghsat;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Core;
using JallaLio.Persistence.Core;
using ClientHubStandard.Services;
using EntityCache.Core.Repository.Accounting.Aghsat;

namespace JallaLio.Persistence.Repository.Accounting.Aghsat
{
    internal class AghsatM_GroupPersistanceRepository :
        PersistenceSyncRepository<AghsatM_GroupBusiness, AghsatM_Group>,
        IAghsatM_GroupRepository
    {
        private class mapper :
            IItemAsyncMapper<AghsatM_GroupBusiness, AghsatM_Group>,
            IItemAsyncMapper<AghsatM_Group, AghsatM_GroupBusiness>
        {

            public Task<AghsatM_GroupBusiness>
            MapAsync(string contextGuid,
                AghsatM_Group source,
                AghsatM_GroupBusiness destination = null,
                string tranName = "",
                CancellationToken token = default(CancellationToken)
                )
            {
                try
                {
                    // A null source yields a task holding null, and a destination passed in is
                    // left unchanged.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        // ContextGuid goes to the constructor here and is assigned again on the
                        // next line, so a reused destination is also tied to the caller's context.
                        destination = new AghsatM_GroupBusiness(contextGuid);
                    }
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Sum = source.Sum;
                    destination.Count = source.Count;
                    destination.Modified = source.Modified;
                    destination.Status = source.Status;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.CashierGuid = source.CashierGuid;
                    destination.SanadNo = source.SanadNo;
                    destination.ProfitSum = source.ProfitSum;
                    // Server status and the delivery fields are copied as stored, with no
                    // conversion or check.
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.CreditMoeinGuid = source.CreditMoeinGuid;
                    destination.CreditTafsilGuid = source.CreditTafsilGuid;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // The check matches on message text only, and the new exception drops the
                    // original as its inner exception.
                    if (ex.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }
        }
    }
}
