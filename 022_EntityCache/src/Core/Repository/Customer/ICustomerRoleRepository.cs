using EntityCache.Business.Customers;
using PacketParser.Entities.Interfaces;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository.Customer
{
    /// <summary>
    /// Repository contract for customer roles, with synchronisation and editable delivery.
    /// </summary>
    public interface ICustomerRoleRepository : ISyncRepository<CustomerRoleBusiness>, IEditableDelivery
    {
        /// <summary>
        /// Looks a role up by name instead of by Guid.
        /// </summary>
        Task<CustomerRoleBusiness> GetAsync(string name, CancellationToken token, string tranName);

        /// <summary>
        /// Rows of the role list with the price level name; a null status returns every role.
        /// </summary>
        Task<System.Collections.Generic.IEnumerable<EntityCache.Models.Accounting.CustomerRoleModel>> GetAllModelAsync(bool? status, CancellationToken token, string tranName);
    }
}
