/*
 * Copies relations that link a placement Guid to an order Guid into the caller's context. Unlike
 * the invoice relations, this pair carries no ordinal. The list method runs sequences through the
 * item mapper via MapperUtilities.MapListAsync.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.OrderDepot.OpenInvoices;
using PacketParser.Entities;
using PacketParser.Mapping;

namespace EntityCache.Mapping.BusinessMappers.OrderDepot
{
    public class PlacementOrderRelationMapper : IItemAsyncMapper<PlacementOrderRelationBusiness, PlacementOrderRelationBusiness>
    {
        #region IItemAsyncMapper<PlacementOrderRelationBusiness, PlacementOrderRelationBusiness> Members

        /// <summary>
        /// The class keeps no instance state, so one shared instance is enough.
        /// </summary>
        public static PlacementOrderRelationMapper Instance { get; private set; } = new PlacementOrderRelationMapper();
        public Task<PlacementOrderRelationBusiness> MapAsync(string contextGuid, PlacementOrderRelationBusiness source, PlacementOrderRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a null result, and any passed destination stays unmodified.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new PlacementOrderRelationBusiness(contextGuid);
                // Setting the context again covers a destination built for another context.
                destination.ContextGuid = contextGuid;
                // Only the two link Guids are copied; nothing else on the destination is touched.
                destination.PlacementGuid = source.PlacementGuid;
                destination.OrderGuid = source.OrderGuid;
                return Task.FromResult(destination);
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); throw; }
        }

        #endregion

        public Task<List<PlacementOrderRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<PlacementOrderRelationBusiness> source, List<PlacementOrderRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Each element goes through MapAsync above.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
