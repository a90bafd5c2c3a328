/*
 * Declares the data-access contract for CallingLogBusiness records on top of the sync and
 * IEditableDelivery contracts. It provides lookups by Guid, uuid and filter, count-limited lists,
 * and a generic search over expressions. Every member takes a CancellationToken and a tranName
 * string.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Crm;
using EntityCache.Business.Crm.Report;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Accounting.Crm;
using PacketParser.Filters.Crm;

namespace EntityCache.Core.Repository.Accounting.Crm
{
    public interface ICallingLogRepository : ISyncRepository<CallingLogBusiness>,IEditableDelivery
    {
        Task<CallingLogBusiness> GetLast(Guid coGuid,CancellationToken token, string tranName);
        Task<CallingLogBusiness> GetFromDatabaseAsync(Guid guid,CancellationToken token,string tranName);
        Task<List<CallingLogBusiness>> GetAllNotSentAsync(int count,CancellationToken token, string tranName);
        Task<List<CallingLogBusiness>> GetLastRecordsByTime(int count,CancellationToken token, string tranName);
        /// <summary>
        /// The predicate and the ordering key are expressions over ICallingLog, not
        /// CallingLogBusiness. TKey is the type of the orderby expression's result.
        /// </summary>
        Task<List<CallingLogBusiness>> SearchAsync<TKey>(Expression<Func<ICallingLog,bool>> predicate, Expression<Func<ICallingLog,TKey>> orderby,int takeCount,bool descending, CancellationToken token, string tranName);
        /// <summary>
        /// Mind the argument order: token sits between tafsilName and the dates, and tranName comes
        /// before the last argument, tafsilGuid. maxCount is an Int16, and type and tafsilGuid are
        /// nullable.
        /// </summary>
        Task<IEnumerable<CallingLogBusiness>> GetAllAsync(Int64 number, string tafsilName, CancellationToken token, DateTime startDate, DateTime endDate, Int16 maxCount,EnumNotification? type,string tranName,Guid? tafsilGuid);
        Task<CallingLogBusiness> GetAsync(string uuid,CancellationToken token,string tranName);
        /// <summary>
        /// Returns CallingLogReportBusiness items, not CallingLogBusiness as the other GetAllAsync
        /// overload does.
        /// </summary>
        Task<IEnumerable<CallingLogReportBusiness>> GetAllAsync(CallingLogFilter filter,CancellationToken token,string tranName);
    }
}
