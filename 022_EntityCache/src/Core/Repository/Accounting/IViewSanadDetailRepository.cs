/*
 * Declares queries over ViewSanadDetailBusiness on top of the sync and IEditableDelivery
 * contracts. It covers tafsil conflicts, rows for a start and end date, details by sanad number, a
 * sanad number by Guid, and a count for a lastDate.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Core.Repository.Accounting
{
    public interface IViewSanadDetailRepository:ISyncRepository<ViewSanadDetailBusiness>,IEditableDelivery
    {
        /// <summary>
        /// Both parameters are optional, so this can be called with no arguments.
        /// </summary>
        Task<IEnumerable<ViewSanadDetailBusiness>> GetAllTafsilConflictAsync(CancellationToken token = default, string tranName = "");
        Task<IEnumerable<ViewSanadDetailBusiness>> GetAllSanadOutOfFinancialPeriodAsync(DateTime startDate,DateTime endDate,CancellationToken token,
            string tranName);

        Task<IEnumerable<ViewSanadDetailBusiness>> GetAllAsync(int sanadNo,CancellationToken token,string tranName);
        Task<int> GetSanadNoAsync(Guid guid,CancellationToken token,string tranName);
        Task<int> GetFutureSanadCountAsync(DateTime lastDate,CancellationToken token,string tranName);
    }
}
