/*
 * Declares the Tolid summary repository. Beyond IRepository it offers a filtered report listing,
 * the next number, and the detail rows for one master at a given date.
 */
using EntityCache.Business.Accounting.Tolid.Summary;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core.Repository;

namespace EntityCache.Core.Repository.Accounting.Tolid
{
    public interface ITolidSummaryRepository : IRepository<TolidSummaryBusiness>
    {
        /// <summary>
        /// Returns TolidSummaryReportBusiness rows, not the summary entity itself.
        /// </summary>
        Task<IEnumerable<TolidSummaryReportBusiness>> GetAllAsync(TolidSummaryFilter filter, CancellationToken token, string tranName);


        Task<int> NextNumberAsync(CancellationToken token, string tranName);


        /// <summary>
        /// This GetAllAsync overload returns detail rows as a List and needs both the master object
        /// and a DateTime.
        /// </summary>
        Task<List<TolidSummaryDetailBusiness>> GetAllAsync(TolidSummaryBusiness master, DateTime dateM, CancellationToken token, string tranName);
    }
}
