/*
 * Declares the data-access contract for ReceptionCheckBusiness records on
 * IPersistenceMasterRepository. It provides NextPoshtNomreAsync for an int checkCount, a filtered
 * report list, lookups by Guid and by number, and a BedehiTalabModel report.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Filters;

namespace EntityCache.Core.Repository.Accounting.Details
{
    public interface IReceptionCheckRepository : IPersistenceMasterRepository<ReceptionCheckBusiness>
    {
        Task<string> NextPoshtNomreAsync(int checkCount,CancellationToken token,string tranName);
        Task<IEnumerable<ReceptionCheckReportBusiness>> GetAllAsync(ReceptionChequeFilter filter,CancellationToken token,string tranName);
        Task<ReceptionCheckBusiness> GetAsync(Guid guid,CancellationToken token, string tranName);
        Task<IEnumerable<BedehiTalabModel>> GetAllReportAsync(BedehiTalabReportFilter filter,CancellationToken token, string tranName);
        /// <summary>
        /// The status is a nullable ENUMCheck, and it sits between the token and tranName.
        /// </summary>
        Task<ReceptionCheckBusiness> GetAsync(string number,CancellationToken token,ENUMCheck? status,string tranName);
    }
}
