/*
 * Declares the TTMS repository: the IRepository members for TTMSBusiness plus one query returning
 * TTMSReportBusiness rows rather than the entity type.
 */
using System.Collections.Generic;
using PacketParser.Entities;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.TTMS;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository.Accounting.TTMS
{
    public interface ITTMSRepository : IRepository<TTMSBusiness>
    {
        Task<IEnumerable<TTMSReportBusiness>> GetAllReportAsync(CancellationToken token, string tranName);
    }
}
