/*
 * Contract for SanadArchivesBusiness records, built on ISyncRepository<SanadArchivesBusiness>. It
 * declares no members beyond those it inherits from that base.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Core;
using PacketParser.BusinessLayer;

namespace EntityCache.Core.Repository.Accounting.Sanad
{
    public interface ISanadArchivesRepository : ISyncRepository<SanadArchivesBusiness>
    {
    }
}
