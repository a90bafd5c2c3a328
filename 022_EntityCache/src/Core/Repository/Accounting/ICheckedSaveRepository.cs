/*
 * Extends IRepository<CheckedSaveBusiness>, not the sync contract, with a read and three deletes
 * that each take a checkedTablReportType first.
 */
using EntityCache.Business;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Core.Repository.Accounting
{
    public interface ICheckedSaveRepository : IRepository<CheckedSaveBusiness>
    {
        Task<IEnumerable<CheckedSaveBusiness>> GetAllAsync(checkedTablReportType reportType, Guid hesabGuid, bool? status, CancellationToken token, string tranName = "");
        /// <summary>
        /// The DeleteAsync overloads differ in what follows the first Guid: two DateTimes, nothing,
        /// or a second Guid plus a short tryCount. For example, DeleteAsync(type, g, token) binds
        /// the second overload and DeleteAsync(type, g, d, 3, token) binds the third.
        /// </summary>
        Task<ReturnedSaveFuncInfo> DeleteAsync(checkedTablReportType reportType, Guid TafsilGuid, DateTime d1, DateTime d2, CancellationToken token, string tranName = "");
        Task<ReturnedSaveFuncInfo> DeleteAsync(checkedTablReportType reportType, Guid hesabGuid, CancellationToken token, string tranName = "");
        Task<ReturnedSaveFuncInfo> DeleteAsync(checkedTablReportType reportType, Guid hesabGuid, Guid detailGuid, short tryCount, CancellationToken token, string tranName = "");
    }
}
