/*
 * Copies relations that link an invoice Guid to a placement Guid with an ordinal, and puts each
 * copy into the caller's context. The item mapper copies these fields onto a new or supplied
 * object, and the list method sends sequences through it via MapperUtilities.MapListAsync.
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
    public class OpenInvoicePlacementRelationMapper : IItemAsyncMapper<OpenInvoicePlacementRelationBusiness, OpenInvoicePlacementRelationBusiness>
    {
        #region IItemAsyncMapper<OpenInvoicePlacementRelationBusiness, OpenInvoicePlacementRelationBusiness> Members


        /// <summary>
        /// The class keeps no instance state, so this single shared instance can be reused.
        /// </summary>
        public static OpenInvoicePlacementRelationMapper Instance { get; private set; } = new OpenInvoicePlacementRelationMapper();

        public Task<OpenInvoicePlacementRelationBusiness> MapAsync(string contextGuid, OpenInvoicePlacementRelationBusiness source, OpenInvoicePlacementRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source always gives a null result, whatever destination was passed.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new OpenInvoicePlacementRelationBusiness(contextGuid);
                // ContextGuid is set even on a supplied destination, so the result always belongs
                // to the caller's context.
                destination.ContextGuid = contextGuid;
                // Only these two link Guids and Ordinal are copied, so a copy keeps its position
                // in the invoice's ordering.
                destination.InvoiceGuid = source.InvoiceGuid;
                destination.PlacementGuid = source.PlacementGuid;
                destination.Ordinal = source.Ordinal;
                return Task.FromResult(destination);
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); throw; }
        }

        #endregion

        public Task<List<OpenInvoicePlacementRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<OpenInvoicePlacementRelationBusiness> source, List<OpenInvoicePlacementRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Each element goes through MapAsync above.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
