/*
 * Contract for TozieListDetailBusiness rows, built on
 * IPersistenceMasterRepository<TozieListDetailBusiness>, with no members beyond those it inherits.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.TozieList;
using EntityCache.Core;
using PacketParser.BusinessLayer;

namespace EntityCache.Core.Repository.Accounting.TozieList
{
    public interface ITozieListDetailRepository : IPersistenceMasterRepository<TozieListDetailBusiness>
    {
    }
}
