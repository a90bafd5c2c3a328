/*
 * Repository contract for PrdGroupSelectedListBusiness records. It takes all its members from
 * IRepository<PrdGroupSelectedListBusiness> and declares none of its own.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Selection.ProductGroup;
using EntityCache.Core;
using PacketParser.BusinessLayer;

namespace EntityCache.Core.Repository.Accounting.Selection.ProductGroup
{
    public interface IPrdGroupSelectedListRepository : IRepository<PrdGroupSelectedListBusiness>
    {
    }
}
