/*
 * Repository contract for CardBusiness records, with nothing added to the members of
 * IRepository<CardBusiness>.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Global;
using EntityCache.Core;
using PacketParser.BusinessLayer;

namespace EntityCache.Core.Repository.Global
{
    public interface ICardRepository : IRepository<CardBusiness>
    {
    }
}
