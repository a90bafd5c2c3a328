/*
 * Declares the repository contract for OpenInvoiceBusiness records. It joins the shared repository
 * contracts, disposal and editable delivery, and adds three asynchronous lookups.
 */
using EntityCache.Business.OrderDepot.OpenInvoices;
using PacketParser.Entities.Interfaces;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Accounting.Order.OpenInvoices
{
    public interface IOpenInvoiceRepository:IRepository<OpenInvoiceBusiness>,INoGuidRepository<OpenInvoiceBusiness>,IDisposable, IEditableDelivery
    {
        Task<int> GetNextNumberAsync(CancellationToken token,string tranName=null);
        /// <summary>
        /// Takes an int id2 and yields a Guid, so callers holding only the int form can reach
        /// Guid-keyed members.
        /// </summary>
        Task<Guid> Id2ToGuidAsync(int id2, CancellationToken token, string tranName = null);
        Task<OpenInvoiceBusiness> GetByOrderGuidAsync(Guid orderGuid, CancellationToken token, string tranName = null);
    }
}
