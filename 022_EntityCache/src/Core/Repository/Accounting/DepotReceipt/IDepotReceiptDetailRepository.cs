using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.DepotReceipt;

namespace EntityCache.Core.Repository.Accounting.DepotReceipt
{
    /// <summary>
    /// The lines of a depot receipt: saved and removed by the receipt's Guid, and loaded into the receipt
    /// itself (as IOrderDetailRepository does for invoices).
    /// </summary>
    public interface IDepotReceiptDetailRepository : IPersistenceMasterRepository<DepotReceiptDetailBusiness>
    {
        Task GetAllAsync(DepotReceiptBusiness master, CancellationToken token, string tranName);
    }
}
