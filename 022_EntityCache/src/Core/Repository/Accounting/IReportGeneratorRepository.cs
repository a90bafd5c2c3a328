/*
 * Repository for ReportGeneratorBusiness with one extra query that returns a List of records
 * matching a ReportGeneratorFilter.
 */
using EntityCache.Business.Accounting;
using PacketParser.Filters;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Accounting
{
    public interface IReportGeneratorRepository : IRepository<ReportGeneratorBusiness>, INoGuidRepository<ReportGeneratorBusiness>
    {
        Task<List<ReportGeneratorBusiness>> GetAllAsync(ReportGeneratorFilter filter, CancellationToken token, string tranName);
    }
}
