/*
 * Binds the checked-save repository contract to the shared SQLite persistence base, with no
 * storage logic of its own for this entity. Each overload that takes a CancellationToken passes
 * its other arguments to the overload of the same name without one, so a single body serves both
 * signatures. Reading HasStatus, HasModified or either mapper raises NotImplementedException, and
 * so do the three DeleteAsync bodies. GetAllAsync completes with null.
 */
using System.Threading;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Entities.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using static PacketParser.Entities.WebErrorLog;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting
{
    public class CheckedSavePersistanceRepository : PersistenceRepository<CheckedSaveBusiness, CheckedSave>, ICheckedSaveRepository
    {
        /// <summary>
        /// Hands the connection and context to the base and keeps nothing of its own.
        /// </summary>
        public CheckedSavePersistanceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
        }

        public override bool HasStatus => throw new NotImplementedException();

        public override bool HasModified => throw new NotImplementedException();

        public override IItemAsyncMapper<CheckedSave, CheckedSaveBusiness> MapFromDatabase => throw new NotImplementedException();

        public override IItemAsyncMapper<CheckedSaveBusiness, CheckedSave> MapToDatabase => throw new NotImplementedException();

        public Task<ReturnedSaveFuncInfo> DeleteAsync(checkedTablReportType reportType, Guid TafsilGuid, DateTime d1, DateTime d2, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> DeleteAsync(checkedTablReportType reportType, Guid hesabGuid, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<ReturnedSaveFuncInfo> DeleteAsync(checkedTablReportType reportType, Guid hesabGuid, Guid detailGuid, short tryCount, string tranName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Completes at once with a null sequence, not an empty one, whatever the report type,
        /// account or status filter is, so a caller must test for null before enumerating.
        /// </summary>
        public Task<IEnumerable<CheckedSaveBusiness>> GetAllAsync(checkedTablReportType reportType, Guid hesabGuid, bool? status, string tranName)
        {
            return Task.FromResult<IEnumerable<CheckedSaveBusiness>>(null);
        }
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<ReturnedSaveFuncInfo> DeleteAsync(checkedTablReportType reportType, Guid hesabGuid, CancellationToken token, string tranName = null) => DeleteAsync(reportType, hesabGuid, tranName);
        /// <summary>
        /// The token is accepted but not passed on, so cancelling it cannot stop the forwarded
        /// call; the same holds for each overload below.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> DeleteAsync(checkedTablReportType reportType, Guid TafsilGuid, DateTime d1, DateTime d2, CancellationToken token, string tranName = null) => DeleteAsync(reportType, TafsilGuid, d1, d2, tranName);
        public Task<ReturnedSaveFuncInfo> DeleteAsync(checkedTablReportType reportType, Guid hesabGuid, Guid detailGuid, short tryCount, CancellationToken token, string tranName = null) => DeleteAsync(reportType, hesabGuid, detailGuid, tryCount, tranName);
        public Task<IEnumerable<CheckedSaveBusiness>> GetAllAsync(checkedTablReportType reportType, Guid hesabGuid, bool? status, CancellationToken token, string tranName = null) => GetAllAsync(reportType, hesabGuid, status, tranName);

    }
}
