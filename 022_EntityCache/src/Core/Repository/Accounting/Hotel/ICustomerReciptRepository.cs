/*
 * Repository contract for CustomerReciptBusiness items that have no Guid key, with an added lookup
 * that takes an optional recipt Guid.
 */
using EntityCache.Business.Accounting.Hotel;
using PacketParser.BusinessLayer;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Accounting.Hotel
{
    public interface ICustomerReciptRepository : INoGuidRepository<CustomerReciptBusiness>
    {
        Task<IEnumerable<CustomerReciptBusiness>> GetAllAsync(Guid? reciptGuid, string tranName);
    }
}
