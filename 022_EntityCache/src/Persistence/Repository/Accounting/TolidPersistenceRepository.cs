/*
 * Binds the Tolid repository contract to the shared SQLite persistence base and handles none of
 * its operations locally. Reading the flags or the mappers raises NotImplementedException. So do
 * the report, lookup and id methods, and the save-result, delivery, not-sent and voucher-number
 * setters. The cache members raise NotSupportedException instead, so a caller can tell the two
 * groups apart by exception type. GetFromDbAsync and NextId2Async have token overloads that drop
 * the token and forward to the forms that take a transaction name.
 */
using System.Threading;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Core.Repository.Accounting.Tolid;
using EntityCache.Entities;
using EntityCache.Filters;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using static PacketParser.Entities.WebErrorLog;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting
{
    internal class TolidPersistenceRepository : PersistenceRepository<TolidBusiness, Tolid>, ITolidRepository
    {
        /// <summary>
        /// Passes the connection and context to the base; the class sets no field of its own.
        /// </summary>
        public TolidPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
        }

        public override bool HasStatus => throw new NotImplementedException();

        public override bool HasModified => throw new NotImplementedException();

        public override IItemAsyncMapper<Tolid, TolidBusiness> MapFromDatabase => throw new NotImplementedException();

        public override IItemAsyncMapper<TolidBusiness, Tolid> MapToDatabase => throw new NotImplementedException();
        /// <summary>
        /// This overload takes only a transaction name; the date-range overload below is separate
        /// and does not forward here.
        /// </summary>
        public Task<IEnumerable<TolidReportBusiness>> GetAllReportAsync(string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<TolidBusiness> GetFromDbAsync(Guid guid, string tranName)
        {
            throw new NotImplementedException();
        }

        public Task<int> NextId2Async(string tranName)
        {
            throw new NotImplementedException();
        }
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<TolidBusiness> GetFromDbAsync(Guid guid, CancellationToken token, string tranName = null) => GetFromDbAsync(guid, tranName);
        /// <summary>
        /// The token is dropped when forwarding; the token-taking members below do not forward at
        /// all and throw directly.
        /// </summary>
        public Task<int> NextId2Async(CancellationToken token, string tranName = null) => NextId2Async(tranName);

        // Like the members above, the production voucher is not kept in this local store, so these throw too.
        public Task<IEnumerable<TolidReportBusiness>> GetAllReportAsync(DateTime? date1, DateTime? date2, CancellationToken token, string tranName) => throw new NotImplementedException();
        public Task<TolidReportBusiness> GetReportAsync(Guid guid, CancellationToken token, string tranName = null) => throw new NotImplementedException();
        public Task<ReturnedSaveFuncInfo> SetSaveResultAsync(PacketParser.EventArgs.SaveResponse item, CancellationToken token, short tryCount, string tranName = null) => throw new NotImplementedException();
        /// <summary>
        /// Here tryCount defaults to 10 and tranName to an empty string, unlike the null defaults
        /// of the neighbouring members; the call throws whatever the values are.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SetDeliveryAsync(WebDelivery del, CancellationToken token, short tryCount = 10, string tranName = "") => throw new NotImplementedException();
        public Task<List<TolidBusiness>> GetAllNotSentAsync(CancellationToken token, string tranName = null) => throw new NotImplementedException();
        public Task<ReturnedSaveFuncInfo> SetSanadNoAsync(Guid guid, int sanadNo, CancellationToken token, string tranName = null) => throw new NotImplementedException();
        // The persistence layer keeps no cache; as in the other persistence repositories these are not supported.
        public Task Add2CacheAsync(TolidBusiness item, CancellationToken token, string tranName = null) => throw new NotSupportedException();
        /// <summary>
        /// Like Add2CacheAsync, this and ClearCachedAsync raise NotSupportedException for any guid
        /// or token.
        /// </summary>
        public Task ClearCachedItemAsync(Guid guid, CancellationToken token, string tranName = null) => throw new NotSupportedException();
        public Task ClearCachedAsync(CancellationToken token, string tranName = null) => throw new NotSupportedException();

    }
}
