/*
 * Maps an invoice-to-placement link between OpenInvoicePlacementRelationBusiness and the stored
 * OpenInvoicePlacementRelation, copying InvoiceGuid, PlacementGuid and Ordinal in both directions.
 * The mapping is synchronous and each overload returns an already completed task. A destination
 * passed in is updated in place and returned, a missing one is created, and a null source produces
 * null. An OperationCanceledException is rethrown unchanged, and an exception whose message holds
 * the cancellation text is replaced by a new OperationCanceledException. Any other exception is
 * logged with WebErrorLog and rethrown. Only the business direction uses contextGuid.
 */
using PacketParser.Entities;
using PacketParser.Mapping;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities;
using EntityCache.Business;
using EntityCache.Core;
using JallaLio.Persistence.Core;
using ClientHubStandard.Services;
using EntityCache.Core.Repository.Accounting.Order.OpenInvoices;
using EntityCache.Business.OrderDepot.OpenInvoices;

namespace JallaLio.Persistence.Repositories
{
    internal class OpenInvoicePlacementRelationPersistanceRepository : PersistenceNoGuidRepository<EntityCache.Business.OrderDepot.OpenInvoices.OpenInvoicePlacementRelationBusiness, OpenInvoicePlacementRelation>, IOpenInvoicePlacementRelationRepository
    {
        /// <summary>
        /// Overloads are selected by the source type, and each direction writes only the fields
        /// listed in its body.
        /// </summary>
        private class mapper :
            IItemAsyncMapper<OpenInvoicePlacementRelationBusiness, OpenInvoicePlacementRelation>,
            IItemAsyncMapper<OpenInvoicePlacementRelation, OpenInvoicePlacementRelationBusiness>
        {

            public Task<OpenInvoicePlacementRelation>
            MapAsync(string contextGuid,
                OpenInvoicePlacementRelationBusiness source,
                OpenInvoicePlacementRelation destination = null,
                string tranName = "",
                CancellationToken token = default(CancellationToken)
                )
            {
                try
                {
                    // A null source returns a task holding null without touching a destination
                    // supplied by the caller.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new OpenInvoicePlacementRelation();
                    }
                    // Only the two linked keys and Ordinal are written, so a reused entity keeps
                    // any other values it already held.
                    destination.InvoiceGuid = source.InvoiceGuid;
                    destination.PlacementGuid = source.PlacementGuid;
                    destination.Ordinal = source.Ordinal;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // The message check turns a matching failure into a plain
                    // OperationCanceledException, so the original exception and its stack are not
                    // carried along.
                    if (ex.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<OpenInvoicePlacementRelationBusiness>
            MapAsync(string contextGuid,
                OpenInvoicePlacementRelation source,
                OpenInvoicePlacementRelationBusiness destination = null,
                string tranName = "",
                CancellationToken token = default(CancellationToken)
                )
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
                        // A new business object receives contextGuid through its constructor, and
                        // the assignment below rebinds a reused object to the same context.
                        destination = new OpenInvoicePlacementRelationBusiness(contextGuid);
                    }
                    destination.ContextGuid = contextGuid;
                    destination.InvoiceGuid = source.InvoiceGuid;
                    destination.PlacementGuid = source.PlacementGuid;
                    // Ordinal passes through unchanged, so the link's order survives a load and
                    // save round trip.
                    destination.Ordinal = source.Ordinal;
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
                    // Logging happens before the rethrow, so each failure that is not a
                    // cancellation is recorded once here.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }
        }
    }
}
