/*
 * Repository contract for ResidStatusBusiness records, adding nothing to the members inherited
 * from IRepository<ResidStatusBusiness>.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Core;
using PacketParser.BusinessLayer;

namespace EntityCache.Core.Repository.Accounting
{
    public interface IResidStatusRepository : IRepository<ResidStatusBusiness>
    {
    }
}
