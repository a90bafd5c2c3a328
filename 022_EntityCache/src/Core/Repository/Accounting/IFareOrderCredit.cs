using EntityCache.Business.Accounting;

namespace EntityCache.Core.Repository.Accounting
{
    /// <summary>
    /// Store for FareOrderCreditBusiness rows (the repository keeps the entity's interface name).
    /// </summary>
    public interface IFareOrderCredit : IRepository<FareOrderCreditBusiness>
    {
    }
}
