/*
 * Master-keyed repository for PardakhtCheckShBusiness that adds filtered report queries and a
 * single lookup by Guid. It spells out PacketParser.BusinessLayer.ReturnedSaveFuncInfo in full
 * because this file imports only the Models namespace beneath it.
 */
using EntityCache.Business;
using PacketParser.Entities;
using PacketParser.Filters;
using EntityCache.Core;
using PacketParser.BusinessLayer.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;

namespace Core.Repository
{
    public interface IPardakhtCheckShRepository : IPersistenceMasterRepository<PardakhtCheckShBusiness>
    {
        /// <summary>
        /// The base GetAllAsync returns T, but this overload returns PardakhtCheckShReportBusiness
        /// rows for a cheque filter.
        /// </summary>
        Task<IEnumerable<PardakhtCheckShReportBusiness>> GetAllAsync(PardakhtChequeFilter filter, CancellationToken token, string tranName = null);
        Task<PardakhtCheckShBusiness> GetAsync(Guid guid, CancellationToken token, string tranName = null);
        Task<IEnumerable<BedehiTalabModel>> GetAllReportAsync(BedehiTalabReportFilter filter, CancellationToken token, string tranName = null);
        /// <summary>
        /// Rebuilds the report row of one cheque from its operations.
        /// </summary>
        Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> UpdateReportAsync(Guid chequeGuid, CancellationToken token, string tranName = null);
    }
}
