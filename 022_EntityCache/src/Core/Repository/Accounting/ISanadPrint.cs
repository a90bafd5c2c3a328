/*
 * Repository for SanadPrintBusiness whose extra GetAsync finds a record by a document Guid
 * together with its Document type.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.Entities;

namespace EntityCache.Core.Repository.Accounting
{
    public interface ISanadPrint : IRepository<SanadPrintBusiness>, INoGuidRepository<SanadPrintBusiness>
    {
        Task<SanadPrintBusiness> GetAsync(Guid asGuid,Document asType, CancellationToken token, string tranName);
    }
}
