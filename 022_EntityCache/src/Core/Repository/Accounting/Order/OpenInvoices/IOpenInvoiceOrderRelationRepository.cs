using EntityCache.Business.OrderDepot.OpenInvoices;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Accounting.Order.OpenInvoices
{
    /// <summary>
    /// The order rows of an open invoice; they are saved with their invoice and read back into it.
    /// </summary>
    public interface IOpenInvoiceOrderRelationRepository : INoGuidRepository<OpenInvoiceOrderRelationBusiness>, IDisposable
    {
        /// <summary>
        /// Loads the invoice's order rows into the invoice given.
        /// </summary>
        Task GetAllAsync(OpenInvoiceBusiness master, CancellationToken token, string tranName);
    }
}
