/*
 * Repository contract for SanadStatusLogBusiness records, adding nothing to the members inherited
 * from IRepository<SanadStatusLogBusiness>.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Factor;
using EntityCache.Core;
using PacketParser.BusinessLayer;

namespace EntityCache.Core.Repository.Accounting.Factor
{
    public interface ISanadStatusLogRepository : IRepository<SanadStatusLogBusiness>
    {
    }
}
