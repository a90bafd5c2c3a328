using EntityCache.Business.Accounting.TTMS;

namespace EntityCache.Core.Repository.Accounting.TTMS
{
    /// <summary>
    /// Detail lines of a tax-tracking batch, saved, read and removed by their batch's Guid.
    /// </summary>
    public interface ITTMSDetailBusiness : IPersistenceMasterRepository<TTMSDetBusiness>
    {
    }
}
