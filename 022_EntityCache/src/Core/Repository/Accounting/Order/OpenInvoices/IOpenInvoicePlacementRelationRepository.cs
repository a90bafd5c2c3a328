using EntityCache.Business.OrderDepot.OpenInvoices;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Accounting.Order.OpenInvoices
{
    /// <summary>
    /// The placement rows of an open invoice; they are saved with their invoice and read back into it.
    /// </summary>
    public interface IOpenInvoicePlacementRelationRepository : INoGuidRepository<OpenInvoicePlacementRelationBusiness>, IDisposable
    {
        /// <summary>
        /// Loads the invoice's placement rows into the invoice given.
        /// </summary>
        Task GetAllAsync(OpenInvoiceBusiness master, CancellationToken token, string tranName);
    }
}
