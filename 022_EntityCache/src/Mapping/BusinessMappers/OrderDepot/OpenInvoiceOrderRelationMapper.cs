/*
 * Copies relations that link an invoice Guid to an order Guid with an ordinal, and puts each copy
 * into the caller's context. A single item mapper copies the fields, and the list method runs
 * sequences through it via MapperUtilities.MapListAsync.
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
    public class OpenInvoiceOrderRelationMapper : IItemAsyncMapper<OpenInvoiceOrderRelationBusiness, OpenInvoiceOrderRelationBusiness>
    {
        #region IItemAsyncMapper<OpenInvoiceOrderRelationBusiness,OpenInvoiceOrderRelationBusiness> Members
        /// <summary>
        /// The class keeps no instance state, so one shared instance is enough.
        /// </summary>
        public static OpenInvoiceOrderRelationMapper Instance { get; private set; } = new OpenInvoiceOrderRelationMapper();

        public Task<OpenInvoiceOrderRelationBusiness> MapAsync(string contextGuid, OpenInvoiceOrderRelationBusiness source, OpenInvoiceOrderRelationBusiness destination = null, string tranName = "", CancellationToken token = default)
        {
            try
            {
                // A null source gives a null result and leaves any passed destination unmodified.
                if (source == null)
                {
                    destination = null;
                    return Task.FromResult(destination);
                }

                if (destination == null)
                    destination = new OpenInvoiceOrderRelationBusiness(contextGuid);
                // The context is set again here because a caller-supplied destination may have
                // been built for a different context.
                destination.ContextGuid = contextGuid;
                // The invoice Guid, the order Guid and Ordinal are copied as they stand. No other
                // member of the destination is changed.
                destination.InvoiceGuid = source.InvoiceGuid;
                destination.OrderGuid = source.OrderGuid;
                destination.Ordinal = source.Ordinal;
                return Task.FromResult(destination);
            }
            catch (Exception ex) { WebErrorLog.Instance.StartLog(ex); throw; }
        }
        #endregion

        public Task<List<OpenInvoiceOrderRelationBusiness>> MapListAsync(string contextGuid, IEnumerable<OpenInvoiceOrderRelationBusiness> source, List<OpenInvoiceOrderRelationBusiness> destination = null, string tranName = "", CancellationToken token = default)
        {
            // Each element goes through MapAsync above.
            return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
        }
    }
}
