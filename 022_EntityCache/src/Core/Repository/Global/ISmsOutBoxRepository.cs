/*
 * Repository contract for SmsOutBoxBusiness records, whose type comes from the Accounting.Payamak
 * namespace. It has no members beyond IRepository's.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Payamak;
using EntityCache.Core;
using PacketParser.BusinessLayer;

namespace EntityCache.Core.Repository.Global
{
    public interface ISmsOutBoxRepository : IRepository<SmsOutBoxBusiness>
    {
    }
}
