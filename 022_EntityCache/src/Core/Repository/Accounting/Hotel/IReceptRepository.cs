/*
 * Repository contract for ReciptBusiness that adds a next-number query and a filtered report
 * query.
 */
using PacketParser.BusinessLayer;
using EntityCache.Business.Accounting.Hotel;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser.Filters.Hotel;
using EntityCache.Business.Accounting.Hotel.ReportsT;

namespace EntityCache.Core.Repository.Accounting.Hotel
{
    public interface IReceptRepository : IRepository<ReciptBusiness>
    {

        Task<int> GetNextNumberRecipt(string tranName);


        /// <summary>
        /// Returns ReceptReportBusiness rows rather than ReciptBusiness entities.
        /// </summary>
        Task<IEnumerable<ReceptReportBusiness>> GetAllAsync(ReceptFilter filter, string tranName);
    }
}
