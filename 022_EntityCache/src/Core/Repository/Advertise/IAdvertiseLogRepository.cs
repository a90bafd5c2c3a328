/*
 * Declares the advertisement log repository, used for lookups, counts and reports over
 * advertisement log entries. Most members take an AdvertiseType and a date range or a SIM card
 * number, and each takes a transaction name string. Only the search listing takes a cancellation
 * token. Counts come back as a single int or as a List of int. The other queries return
 * AdvertiseLogBusiness, AdvertiseLogViewModel or AdvCountReport rows.
 */
using EntityCache.Business.Advertise;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core.Repository;
using PacketParser.Entities.Interfaces.Advertise;
using PacketParser.Models.NoBisunessModels.Advertise;

namespace EntityCache.Core.Repository.Advertise
{
    public interface IAdvertiseLogRepository : IRepository<AdvertiseLogBusiness>
    {
        Task<AdvertiseLogBusiness> GetLastAdvAsync(string advName, string tranName);

        /// <summary>
        /// Takes a LINQ expression over IAdvertiseLog, an ordering function, an includes string and
        /// a take count, so the caller shapes the query directly rather than through a filter type.
        /// </summary>
        Task<List<AdvertiseLogBusiness>> GetAllSpecialAsync(Expression<Func<IAdvertiseLog, bool>> where, Func<IQueryable<IAdvertiseLog>, IOrderedQueryable<IAdvertiseLog>> orderby, string includes, int takeCount, string tranName);

        /// <summary>
        /// Returns an int count for one IP and type. It lacks the Async suffix even though it
        /// returns a Task.
        /// </summary>
        Task<int> GetAllAdvInDayFromIP(string ip, AdvertiseType type, string tranName);

        /// <summary>
        /// The state filter is a short, and this is the only member here that accepts a
        /// CancellationToken.
        /// </summary>
        Task<IEnumerable<AdvertiseLogBusiness>> GetAllAsync(string search, short state, AdvertiseType type, CancellationToken token, string tranName);

        Task<List<int>> GetAdvCountInSpecialMounthAsync(DateTime firstDate, DateTime secondDate, AdvertiseType type, string tranName);


        /// <summary>
        /// Takes the same arguments as the member above and also returns a List of int.
        /// </summary>
        Task<List<int>> GetPublishedAdvCountInSpecialMounthAsync(DateTime firstDate, DateTime secondDate, AdvertiseType type, string tranName);


        Task<AdvertiseLogBusiness> GetAsync(string url, string tranName);

        /// <summary>
        /// Takes a short tryCount beside the transaction name, as several removal and update
        /// members in sibling repositories do.
        /// </summary>
        Task<ReturnedSaveFuncInfo> RemoveRangeByDateAsync(short tryCount, string tranName);

        /// <summary>
        /// Returns view models rather than business entities. It filters by number, date range,
        /// AdvStatusCode and type.
        /// </summary>
        Task<IEnumerable<AdvertiseLogViewModel>> GetAllAsync(long number, DateTime d1, DateTime d2, AdvStatusCode statusCode, AdvertiseType type, string tranName);

        Task<IEnumerable<AdvertiseLogBusiness>> GetAllNotFullAsync(DateTime date1, DateTime date2, string tranName);

        Task<IEnumerable<AdvertiseLogBusiness>> GetAllEditNeedAsync(DateTime date1, DateTime date2, string tranName);

        Task<IEnumerable<AdvertiseLogBusiness>> GetAdvCountInMountAsync(DateTime date1, DateTime date2, long number, string tranName);

        Task<IEnumerable<AdvertiseLogBusiness>> GetPublishAdvCountInMountAsync(DateTime date1, DateTime date2, long number, string tranName);

        /// <summary>
        /// Month and date bounds arrive as strings here, unlike the DateTime ranges of the other
        /// date-based queries.
        /// </summary>
        Task<IEnumerable<AdvCountReport>> GetAllAdvCountReportAsync(string monthStart, string monthEnd, string dateSh, string ip, string tranName);

        Task<AdvertiseLogBusiness> GetLastSendAsync(long number, AdvertiseType type, string tranName);

        /// <summary>
        /// Takes a single date, not a range.
        /// </summary>
        Task<IEnumerable<AdvertiseLogBusiness>> GetAllByNextUseAsync(DateTime date1, string tranName);
    }
}
