using JallaLio.Entities;
using JallaLio.Model;

using EntityCache.Business;
using EntityCache.Core.Repository;

using Microsoft.EntityFrameworkCore;

using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;


namespace JallaLio.Persistence.Repositories
{
    public partial class CustomerCompactPersistenceRepositoryBase : PersistenceCompactRepository<CusCompactBusiness, Customer>,
       ICustomerCompactRepository
    {
    }
}
