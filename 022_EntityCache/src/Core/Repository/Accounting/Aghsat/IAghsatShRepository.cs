/*
 * Declares the data-access contract for AghsatShBusiness records on top of the sync and
 * IEditableDelivery contracts. It covers next id2, filtered and single lookups, a BedehiTalabModel
 * report and a dated summary. Each member is asynchronous and takes a CancellationToken and a
 * tranName string.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting.Aghsat;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using PacketParser.Filters.Khazane;

namespace EntityCache.Core.Repository.Accounting.Aghsat
{
    public interface IAghsatShRepository:ISyncRepository<AghsatShBusiness>,IEditableDelivery
    {
        Task<int> NextId2Async(CancellationToken token,string tranName);
        Task<IEnumerable<AghsatShBusiness>> GetAllAsync(AghsatShFilter filter,CancellationToken token,string tranName);
        Task<AghsatShBusiness> GetAsync(int id2,CancellationToken token,string tranName);
        Task<IEnumerable<BedehiTalabModel>> GetAllReportAsync(BedehiTalabReportFilter filter, CancellationToken token, string tranName);

        /// <summary>
        /// Either date bound may be null, and the summary comes back as a List of
        /// AghsatSHSummaryViewModel.
        /// </summary>
        Task<List<AghsatSHSummaryViewModel>> GetSummaryAsync(Nullable<DateTime> date1,Nullable<DateTime> date2,CancellationToken token,
            string tranName);
    }
}
