/*
 * Declares the repository contract for AghsatM_GroupBusiness rows. It inherits every member from
 * IRepository and adds none.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Core;
using PacketParser.BusinessLayer;

namespace EntityCache.Core.Repository.Accounting.Aghsat
{
    public interface IAghsatM_GroupRepository : IRepository<AghsatM_GroupBusiness>
    {
    }
}
