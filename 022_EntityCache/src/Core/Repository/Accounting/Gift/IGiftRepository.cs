/*
 * Contract for GiftBusiness records, built on ISyncRepository<GiftBusiness>, and declaring no
 * members beyond those it inherits.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Gift;
using EntityCache.Core;
using PacketParser.BusinessLayer;

namespace EntityCache.Core.Repository.Accounting.Gift
{
    public interface IGiftRepository : ISyncRepository<GiftBusiness>
    {
    }
}
