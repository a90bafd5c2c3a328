/*
 * Repository contract for CategoryGroupBusiness records, adding nothing to the members inherited
 * from IRepository<CategoryGroupBusiness>.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Advertise;
using EntityCache.Core;
using PacketParser.BusinessLayer;

namespace EntityCache.Core.Repository.Advertise
{
    public interface ICategoryGroupRepository : IRepository<CategoryGroupBusiness>
    {
    }
}
