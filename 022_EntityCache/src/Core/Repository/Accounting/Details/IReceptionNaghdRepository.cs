/*
 * Contract for ReceptionNaghdBusiness rows, built on
 * IPersistenceMasterRepository<ReceptionNaghdBusiness>, with no members beyond those it inherits.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Core;
using PacketParser.BusinessLayer;

namespace EntityCache.Core.Repository.Accounting.Details
{
    public interface IReceptionNaghdRepository : IPersistenceMasterRepository<ReceptionNaghdBusiness>
    {
    }
}
