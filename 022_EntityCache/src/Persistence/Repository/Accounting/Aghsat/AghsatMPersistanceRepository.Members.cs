/*
 * Reads instalment rows (AghsatM) for the repository: the next Id2, lookups by Id2 and by plan
 * group, counts per account, unpaid and filtered lists, overdue instalments with penalties, and
 * per-day and received/not-received totals. The list and lookup methods throw
 * ObjectDisposedException once the repository is disposed. They read rows through AsyncConnection
 * and turn them into business objects with MapFromDatabase under ContextGuid. Some filters run
 * inside the SQLite query and others in memory after ToListAsync. The last three methods build
 * report models in memory instead of using the mapper.
 */
using EntityCache.Business.Accounting.Aghsat;
using EntityCache.Entities.Accounting.Aghsat;
using PacketParser.Entities;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Customer = EntityCache.Entities.Customer;

namespace EntityCache.Persistence.Repository.Accounting.Aghsat
{
    /// <summary>
    /// Members of the newer IAghsatMRepository contract, over the same AghsatM table.
    /// </summary>
    public partial class AghsatMPersistanceRepository
    {
        /// <summary>
        /// The highest stored Id2 plus one (1 for an empty table).
        /// </summary>
        public async Task<int> NextId2Async(CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // Only the row with the largest Id2 is fetched. With no rows the null-conditional
            // gives 0, so an empty table yields 1, and a table whose top Id2 is 41 yields 42.
            return ((await AsyncConnection.Table<AghsatM>().OrderByDescending(x => x.Id2).Take(1).FirstOrDefaultAsync())?.Id2 ?? 0) + 1;
        }

        public async Task<AghsatMBusiness> GetAsync(int id2, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // When no row has this Id2, FirstOrDefaultAsync gives null and the mapper is not
            // called, so the caller receives null.
            var row = await AsyncConnection.Table<AghsatM>().FirstOrDefaultAsync(x => x.Id2 == id2);
            return row == null ? null : await MapFromDatabase.MapAsync(ContextGuid, row, null, tranName, token);
        }

        /// <summary>
        /// The first instalment of a plan (its group), by due date.
        /// </summary>
        public async Task<AghsatMBusiness> GetByGroupGuidAsync(Guid groupGuid, CancellationToken token, string tranName)
            => (await GetAllByGroupGuidAsync(groupGuid, token, tranName))?.FirstOrDefault();

        public async Task<IEnumerable<AghsatMBusiness>> GetAllByGroupGuidAsync(Guid groupGuid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // The group filter runs in SQLite, but the ordering is done in memory: by due date,
            // then by Id2 so instalments due on the same day keep a fixed order.
            // GetByGroupGuidAsync takes the first element of this order as the plan's earliest
            // instalment.
            var rows = await AsyncConnection.Table<AghsatM>().Where(x => x.GuidGroup == groupGuid).ToListAsync();
            return await MapFromDatabase.MapListAsync(ContextGuid, rows.OrderBy(q => q.DateSarResid).ThenBy(q => q.Id2), null, tranName, token);
        }

        public Task<int> GetCountByHGuidAsync(Guid tafsilGuid, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // Counts every row of the account whatever its Status or reception. The query task is
            // returned directly, without an await.
            return AsyncConnection.Table<AghsatM>().Where(x => x.TafsilGuid == tafsilGuid).CountAsync();
        }

        /// <summary>
        /// Active instalments not received yet, of one account and/or account type.
        /// </summary>
        public async Task<List<AghsatMBusiness>> GetAllNotPayedAsync(Guid? hGuid, HesabType? hesabType, CancellationToken token, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // Unpaid means active (Status true) with no linked reception.
            var query = AsyncConnection.Table<AghsatM>().Where(x => x.Status && x.ReceptionGuid == null);
            // The account and account-type conditions are added only when their arguments have
            // values. With both null, every unpaid row of the table is returned.
            if (hGuid.HasValue)
            {
                var h = hGuid.Value;
                query = query.Where(x => x.TafsilGuid == h);
            }
            if (hesabType.HasValue)
            {
                var type = hesabType.Value;
                query = query.Where(x => x.HType == type);
            }
            var rows = await query.ToListAsync();
            // Sorted only by due date, with no Id2 tie-breaker.
            return await MapFromDatabase.MapListAsync(ContextGuid, rows.OrderBy(q => q.DateSarResid), null, tranName, token);
        }

        /// <summary>
        /// Instalments narrowed by account(s), plan, customers' group, reception, payment type,
        /// due-date range and state (received: has a reception, not received: none, removed:
        /// Status false).
        /// </summary>
        public async Task<IEnumerable<AghsatMBusiness>> GetAllAsync(CancellationToken token, AghsatMFilter filter, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            // A null filter is replaced by a new one, so the checks below read its default values
            // instead of failing on null.
            filter ??= new AghsatMFilter();
            // The whole table is loaded. Every condition after this is a deferred in-memory Where
            // that only runs when the mapper enumerates the rows.
            IEnumerable<AghsatM> rows = await AsyncConnection.Table<AghsatM>().ToListAsync();
            // An unset value and Guid.Empty both skip this condition, so Guid.Empty cannot be used
            // to select rows.
            if ((filter.TafsilGuid ?? Guid.Empty) != Guid.Empty)
                rows = rows.Where(q => q.TafsilGuid == filter.TafsilGuid.Value);
            // This list condition is applied on top of the single-account one above, so when both
            // are set a row must match both.
            if (filter.TafsilGuidList?.Count > 0)
                rows = rows.Where(q => filter.TafsilGuidList.Contains(q.TafsilGuid));
            if ((filter.GroupGuid ?? Guid.Empty) != Guid.Empty)
                rows = rows.Where(q => q.GuidGroup == filter.GroupGuid.Value);
            if ((filter.ReceptionGuid ?? Guid.Empty) != Guid.Empty)
                rows = rows.Where(q => q.ReceptionGuid == filter.ReceptionGuid.Value);
            // A PardakhtType of 0 applies no payment-type condition.
            if (filter.PardakhtType != 0)
                rows = rows.Where(q => q.TypePardakht == filter.PardakhtType);
            if (filter.DateFrom.HasValue)
                rows = rows.Where(q => q.DateSarResid >= filter.DateFrom.Value);
            if (filter.DateTo.HasValue)
                rows = rows.Where(q => q.DateSarResid <= filter.DateTo.Value);
            // Any Status value other than these three cases leaves the rows unfiltered by state.
            switch (filter.Status)
            {
                case EnAghsatMStatus.Recieved:
                    rows = rows.Where(q => q.Status && q.ReceptionGuid != null);
                    break;
                case EnAghsatMStatus.NotRecieved:
                    rows = rows.Where(q => q.Status && q.ReceptionGuid == null);
                    break;
                case EnAghsatMStatus.Removed:
                    rows = rows.Where(q => !q.Status);
                    break;
            }
            if ((filter.CusGroupGuid ?? Guid.Empty) != Guid.Empty)
            {
                var cusGroup = filter.CusGroupGuid.Value;
                // The customers of the group are read in a second query and their Guids are kept
                // in a HashSet. Each instalment's TafsilGuid is then checked against them. A group
                // with no customers leaves no rows.
                var inGroup = new HashSet<Guid>((await AsyncConnection.Table<Customer>().Where(x => x.GroupGuid == cusGroup).ToListAsync()).Select(q => q.Guid));
                rows = rows.Where(q => inGroup.Contains(q.TafsilGuid));
            }
            return await MapFromDatabase.MapListAsync(ContextGuid, rows.OrderBy(q => q.DateSarResid).ThenBy(q => q.Id2), null, tranName, token);
        }

        /// <summary>
        /// Unpaid instalments already due on config.DateM (for one account when TafsilGuid is set).
        /// A delay of MaxDelayDayCount days or less is within grace and left out unless
        /// IsLoadAllPenalties; the penalty is PenaltyPercent of the instalment.
        /// </summary>
        public async Task<IEnumerable<AghsatMDelayModel>> GetAllDelayedInstallmentsAsync(PacketParser.Filters.Configs.AghsatMDelayedConfig config, CancellationToken token, string tranName)
        {
            // A null config is replaced by a default one, so DateM and the other settings come
            // from its defaults.
            config = config ?? new PacketParser.Filters.Configs.AghsatMDelayedConfig();
            var date = config.DateM;
            // Only rows due strictly before DateM are loaded, so an instalment due on that day is
            // not late yet.
            var rows = await AsyncConnection.Table<AghsatM>().Where(q => q.DateSarResid < date).ToListAsync();
            // Guid.Empty stands for "every account".
            var tafsilGuid = config.TafsilGuid ?? Guid.Empty;
            // A row counts as unpaid when ReceptionGuid is null or Guid.Empty; Status is not
            // checked. The delay is counted in whole calendar days with the times dropped: due on
            // the 1st with DateM on the 11th gives 10 days. With MaxDelayDayCount 10 that row is
            // left out, while 11 days is kept. The penalty is Price × PenaltyPercent / 100,
            // rounded to whole units with Math.Round's default to-even midpoint rule. For example,
            // 1,250,000 at 2 gives 25,000.
            return rows.Where(q => (q.ReceptionGuid ?? Guid.Empty) == Guid.Empty && (tafsilGuid == Guid.Empty || q.TafsilGuid == tafsilGuid))
                .Select(q => new { Row = q, Days = (int)(date.Date - q.DateSarResid.Date).TotalDays })
                .Where(q => config.IsLoadAllPenalties || q.Days > config.MaxDelayDayCount)
                .Select(q => new AghsatMDelayModel
                {
                    Guid = q.Row.Guid,
                    DateSarresidM = q.Row.DateSarResid,
                    EltezamStartDateM = q.Row.DateSarResid,
                    DelayDayCount = q.Days,
                    TafsilGuid = q.Row.TafsilGuid,
                    TafsilName = q.Row.FullName,
                    MoeinGuid = q.Row.MoeinGuid,
                    Id2 = q.Row.Id2,
                    Description = q.Row.Description,
                    Price = q.Row.Price,
                    PenaltyPrice = Math.Round(q.Row.Price * config.PenaltyPercent / 100, 0)
                }).ToList();
        }

        /// <summary>
        /// Count and sum of the instalments per due day (shamsi), due between the filter's dates.
        /// </summary>
        public async Task<IEnumerable<PacketParser.BusinessLayer.Models.BedehiTalabModel>> GetAllReportAsync(BedehiTalabReportFilter filter, CancellationToken token, string tranName)
        {
            // A null filter leaves both date bounds off, so the whole table is grouped.
            var query = AsyncConnection.Table<AghsatM>();
            if (filter?.DateFrom != null) { var d1 = filter.DateFrom.Value; query = query.Where(q => q.DateSarResid >= d1); }
            if (filter?.DateTo != null) { var d2 = filter.DateTo.Value; query = query.Where(q => q.DateSarResid <= d2); }
            // The rows are sorted by due date in SQLite. GroupBy keeps the order in which keys
            // first appear, so the groups come out in date order.
            var rows = await query.OrderBy(q => q.DateSarResid).ToListAsync();
            // The time is dropped before the Calendar.MiladiToShamsi conversion, so every row of
            // one day shares a key.
            return rows.GroupBy(q => PacketParser.Calendar.MiladiToShamsi(q.DateSarResid.Date))
                .Select(g => new PacketParser.BusinessLayer.Models.BedehiTalabModel { DateSh = g.Key, Count = g.Count(), Sum = g.Sum(p => p.Price) }).ToList();
        }

        /// <summary>
        /// Count and sum of the instalments due between the dates, split into received (a receipt is
        /// linked) and not received.
        /// </summary>
        public async Task<IEnumerable<PacketParser.BusinessLayer.Models.AghsatMSummaryViewModel>> GetSummaryAsync(DateTime? date1, DateTime? date2, CancellationToken token, string tranName)
        {
            var query = AsyncConnection.Table<AghsatM>();
            if (date1.HasValue) { var d1 = date1.Value; query = query.Where(q => q.DateSarResid >= d1); }
            if (date2.HasValue) { var d2 = date2.Value; query = query.Where(q => q.DateSarResid <= d2); }
            var rows = await query.ToListAsync();
            // A row is NotRecieved when ReceptionGuid is null or Guid.Empty, and Recieved
            // otherwise; Status is ignored. There are at most two entries, and a state with no
            // rows has none.
            return rows.GroupBy(q => (q.ReceptionGuid ?? Guid.Empty) == Guid.Empty ? EnAghsatMStatus.NotRecieved : EnAghsatMStatus.Recieved)
                .Select(g => new PacketParser.BusinessLayer.Models.AghsatMSummaryViewModel { Status = g.Key, Count = g.Count(), Sum = g.Sum(p => p.Price) }).ToList();
        }
    }
}
