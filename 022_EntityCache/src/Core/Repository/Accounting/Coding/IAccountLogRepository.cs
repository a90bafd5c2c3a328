/*
 * Repository contract for AccountLogBusiness records, adding nothing to the members inherited from
 * IRepository<AccountLogBusiness>.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Core;
using PacketParser.BusinessLayer;

namespace EntityCache.Core.Repository.Accounting.Coding
{
    public interface IAccountLogRepository : IRepository<AccountLogBusiness>
    {
    }
}
