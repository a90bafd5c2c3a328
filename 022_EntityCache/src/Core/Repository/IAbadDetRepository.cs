/*
 * Contract for AbadDetBusiness rows from the OrderDepot namespace, built on
 * IPersistenceMasterRepository, with no members of its own.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.OrderDepot;
using EntityCache.Core;
using PacketParser.BusinessLayer;

namespace EntityCache.Core.Repository
{
    public interface IAbadDetRepository : IPersistenceMasterRepository<AbadDetBusiness>
    {
    }
}
