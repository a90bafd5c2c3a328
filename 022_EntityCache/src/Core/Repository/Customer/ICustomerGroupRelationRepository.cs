/*
 * Contract for CustomerGroupRelationBusiness rows, built on
 * INoGuidRepository<CustomerGroupRelationBusiness>, which declares no members of its own.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Customers;
using EntityCache.Core;
using PacketParser.BusinessLayer;

namespace EntityCache.Core.Repository.Customer
{
    public interface ICustomerGroupRelationRepository : INoGuidRepository<CustomerGroupRelationBusiness>
    {
    }
}
