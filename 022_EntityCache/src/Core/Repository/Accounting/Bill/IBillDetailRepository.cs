using EntityCache.Business.Accounting.Bill;

namespace EntityCache.Core.Repository.Accounting.Bill
{
    /// <summary>
    /// Detail rows of a bill, saved, read and removed by their bill's Guid.
    /// </summary>
    public interface IBillDetailRepository : IPersistenceMasterRepository<BillDetailBusiness>
    {
    }
}
