using EntityCache.Business;

namespace EntityCache.Core.Repository
{
    /// <summary>
    /// Repository of customer addresses: the Guid-based base contract, with no queries of its own.
    /// </summary>
    public interface ICustomerAddressRepository : IRepository<CustomerAddressBusiness>
    {
    }
}
