/*
 * Repository contract for RasGiriBusiness records, which names the type in full and adds no
 * members to IRepository.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Transactions;
using EntityCache.Business;
using EntityCache.Core;
using PacketParser.BusinessLayer;

namespace EntityCache.Core.Repository
{
    public interface IRasGiriRepository : IRepository<EntityCache.Business.RasGiriBusiness>
    {
    }
}
