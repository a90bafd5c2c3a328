/*
 * Maps an invoice-to-order link between OpenInvoiceOrderRelationBusiness and the stored
 * OpenInvoiceOrderRelation, copying InvoiceGuid, OrderGuid and Ordinal in both directions. Each
 * overload completes synchronously and returns a finished task. It reuses a destination passed in
 * or creates one, and returns null for a null source. Failures follow one path:
 * OperationCanceledException passes through, an exception with the cancellation text in its
 * message is turned into a new OperationCanceledException, and others are logged through
 * WebErrorLog and rethrown. The repository derives from PersistenceNoGuidRepository, and neither
 * direction copies a Guid for the relation itself, only the two linked keys and the ordinal.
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
    internal class OpenInvoiceOrderRelationPersistanceRepository : PersistenceNoGuidRepository<EntityCache.Business.OrderDepot.OpenInvoices.OpenInvoiceOrderRelationBusiness, OpenInvoiceOrderRelation>, IOpenInvoiceOrderRelationRepository
    {
        /// <summary>
        /// The source type picks the overload, so one instance serves both the save direction and
        /// the load direction.
        /// </summary>
        private class mapper :
            IItemAsyncMapper<OpenInvoiceOrderRelationBusiness, OpenInvoiceOrderRelation>,
            IItemAsyncMapper<OpenInvoiceOrderRelation, OpenInvoiceOrderRelationBusiness>
        {

            public Task<OpenInvoiceOrderRelation>
            MapAsync(string contextGuid,
                OpenInvoiceOrderRelationBusiness source,
                OpenInvoiceOrderRelation destination = null,
                string tranName = "",
                CancellationToken token = default(CancellationToken)
                )
            {
                try
                {
                    // A null source gives a task holding null, and any destination passed in is
                    // not modified.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }
                    if (destination == null)
                    {
                        destination = new OpenInvoiceOrderRelation();
                    }
                    // The entity direction ignores contextGuid and writes only these three fields,
                    // so any other state on a reused destination stays as it was.
                    destination.InvoiceGuid = source.InvoiceGuid;
                    destination.OrderGuid = source.OrderGuid;
                    destination.Ordinal = source.Ordinal;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    // Cancellation is recognised by message text alone, and the replacement
                    // exception does not keep the original as its inner exception.
                    if (ex.Message.Contains("Operation cancelled by user."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }

            public Task<OpenInvoiceOrderRelationBusiness>
            MapAsync(string contextGuid,
                OpenInvoiceOrderRelation source,
                OpenInvoiceOrderRelationBusiness destination = null,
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
                        // ContextGuid goes to the constructor for new objects and is assigned
                        // again below, so a reused business object is also bound to the current
                        // context.
                        destination = new OpenInvoiceOrderRelationBusiness(contextGuid);
                    }
                    destination.ContextGuid = contextGuid;
                    destination.InvoiceGuid = source.InvoiceGuid;
                    destination.OrderGuid = source.OrderGuid;
                    // Ordinal is copied unchanged in both directions, so a round trip keeps the
                    // link's position among the invoice's orders.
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
                    // Errors that are not cancellations are logged before being rethrown with
                    // their original stack.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                return Task.FromResult(destination);
            }
        }
    }
}
