/*
 * Repository contract for MenuBusiness records, adding nothing to the members inherited from
 * IRepository<MenuBusiness>.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Global;
using EntityCache.Core;
using PacketParser.BusinessLayer;

namespace EntityCache.Core.Repository.Global
{
    public interface IMenuRepository : IRepository<MenuBusiness>
    {
    }
}
