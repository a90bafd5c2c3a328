using EntityCache.Business.Accounting.Hotel;

namespace EntityCache.Core.Repository.Accounting.Hotel
{
    /// <summary>
    /// Detail rows of a hotel receipt, saved, read and removed by their receipt's Guid.
    /// </summary>
    public interface IReceiptDetailRepository : IPersistenceMasterRepository<ReceiptDetailBusiness>
    {
    }
}
