namespace JallaLio.Persistence.Repositories.Advertise
{
    using System;
    using EntityCache.Business;
    using EntityCache.Business.Advertise;
    using EntityCache.Core;
    using PacketParser.Mapping;
    using PacketParser.Entities;
    using PacketParser.SharedConfig;
    using Microsoft.EntityFrameworkCore;
    using PacketParser.Sql;
    using System.Collections.Generic;
    using PacketParser.BusinessLayer;
    using System.Threading.Tasks;
    using EntityCache.Core.Repository.Advertise;
    using JallaLio.Model;
    using System.Linq;
    using System.Threading;
    using JallaLio.Entities.Advertise;
    using Microsoft.Data.SqlClient;

    internal class VisitorAdvPersistanceRepository : PersistenceRepository<VisitorAdvBusiness, VisitorAdv>, IVisitorAdvRepository
    {

        /// <summary>
        /// نگاشت کننده
        ///  mapper to map VisitorAdvBusiness <> VisitorAdv
        /// </summary>
        private mapper Mapper { get; set; } = new();

        internal VisitorAdvPersistanceRepository(ContextHolder db) : base(db)
        {
        }
        public override bool HasStatus => true;

        public override bool HasModified => true;

        /// <summary>
        /// Removes every visitor-advert link of one visitor inside a named transaction. Errors are
        /// logged and returned in the result instead of thrown, so callers must check the result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveByVisitorGuidAsync(Guid visitorGuid, short tryCount, string tranName)
        {
            // A transaction name is required so that the read and the delete share one context and
            // the read context is not disposed before the delete.
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }
            var ret = new ReturnedSaveFuncInfo();
            using var mo1 = new JaegerMonitor();
            try
            {
                var lst = (await GetAllAsync(visitorGuid, tranName));
                // No matching rows gives an empty key list, which is passed to the delete as it
                // is.
                await DeleteRangeAsync(lst.Select(q => q.Guid), tryCount, tranName: tranName);
            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, "");
                ret.AddReturnedValue(exp);
            }
            return ret;
        }

        /// <summary>
        /// Returns all links for one visitor. With no transaction name the context is opened and
        /// disposed within this call.
        /// </summary>
        public async Task<IEnumerable<VisitorAdvBusiness>> GetAllAsync(Guid visitorGuid, string tranName)
        {
            var db = (Adv_ModelContext)await dbContext.GetContextAsync(tranName);
            using var mo1 = new JaegerMonitor();
            try
            {
                try
                {
                    // The filter runs in the database and the rows are loaded before mapping, so
                    // the context can be disposed safely in finally.
                    var cmdText = db.VisitorAdv?
                        .Where(q => q.VisitorGuid == visitorGuid)
                        .ToList();

                    return await MapFromDatabase.MapListAsync(ContextGuid, cmdText);
                }
                catch (Exception exp)
                {
                    Serilog.Log.Error(exp, "");
                    throw;
                }
            }
            finally
            {
                // Only a context opened for this call is disposed; a context named by a
                // transaction stays open for its owner.
                if (string.IsNullOrEmpty(tranName))
                {
                    await db.DisposeAsync();
                }
            }
        }


        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Dispose is idempotent; the mapper is cleared first, so no mapping can follow disposal.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }
                IsDisposed = true;

                Mapper = null;
                base.Dispose();
            }
            catch (Exception exp)
            {
                Serilog.Log.Error(exp, "");
                throw;
            }
        }

        /// <summary>
        /// تبدیل از پایگاه داده
        /// Convert from Database
        /// </summary>
        public override IItemAsyncMapper<VisitorAdv, VisitorAdvBusiness> MapFromDatabase => Mapper;

        /// <summary>
        /// تبدیل به پایگاه داده
        /// Convert to Database
        /// </summary>
        public override IItemAsyncMapper<VisitorAdvBusiness, VisitorAdv> MapToDatabase => Mapper;

        /// <summary>
        /// Synchronous mapping is not provided and always throws.
        /// </summary>
        public override IItemMapper<VisitorAdv, VisitorAdvBusiness> MapFromDatabaseNoneAsync => throw new NotSupportedException();

        /// <summary>
        /// نگاشت کننده
        /// mapper
        /// </summary>
        private class mapper : IItemAsyncMapper<VisitorAdvBusiness, VisitorAdv>, IItemAsyncMapper<VisitorAdv, VisitorAdvBusiness>
        {
            /// <summary>
            /// نگاشت آیتم در حافظه به آیتم در پایگاه داده
            /// map item in memory to item in database
            /// </summary>
            /// <param name="contextGuid">شناسه تراکنش فعال بین برنامه و پایگاه داده یا ای پی آی</param>
            /// <param name="source">اطلاعات ماخذ</param>
            /// <param name="destination">داده های مقصد</param>
            /// <param name="tranName">نام تراکنش</param>
            public Task<VisitorAdv> MapAsync(string contextGuid, VisitorAdvBusiness source, VisitorAdv destination = null, string tranName = "", CancellationToken token = default)
            {
                using var mo = new JaegerMonitor();
                try
                {
                    // A null source yields a null result, not an exception.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    destination ??= new VisitorAdv();

                    // Guid, Modified, VisitorGuid and AdvGuid are the only fields carried across;
                    // others on a reused destination are left as they are.
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.VisitorGuid = source.VisitorGuid;
                    destination.AdvGuid = source.AdvGuid;
                }
                catch (Exception exp)
                {
                    Serilog.Log.Error(exp, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// نگاشت آیتم در پایگاه داده به آیتم در حافظه
            /// map item in database to item in memory
            /// </summary>
            /// <param name="contextGuid">شناسه تراکنش فعال بین برنامه و پایگاه داده یا ای پی آی</param>
            /// <param name="source">اطلاعات ماخذ</param>
            /// <param name="destination">داده های مقصد</param>
            /// <param name="tranName">نام تراکنش</param>
            public Task<VisitorAdvBusiness> MapAsync(string contextGuid, VisitorAdv source, VisitorAdvBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using var mo = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    destination ??= new VisitorAdvBusiness(contextGuid);

                    // The current ContextGuid overwrites the one on a reused destination, binding
                    // it to this call's context.
                    destination.ContextGuid = contextGuid;

                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.VisitorGuid = source.VisitorGuid;
                    destination.AdvGuid = source.AdvGuid;
                }
                catch (Exception exp)
                {
                    Serilog.Log.Error(exp, "");
                    throw;
                }
                return Task.FromResult(destination);
            }

            /// <summary>
            /// نگاشت حافظه به پایگاه دادهف نگاشت لیست بیزنس به موجودیت
            /// map memory to db map list business to entities
            /// </summary>
            /// <param name="contextGuid">شناسه تراکنش فعال بین برنامه و پایگاه داده یا ای پی آی</param>
            /// <param name="source">اطلاعات ماخذ</param>
            /// <param name="destination">داده های مقصد</param>
            /// <param name="tranName">نام تراکنش</param>
            public Task<List<VisitorAdv>> MapListAsync(string contextGuid, IEnumerable<VisitorAdvBusiness> source, List<VisitorAdv>? destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            /// <summary>
            /// نگاشت پایگاه داده به حافظه، نگاشت لیست موجودیت به بیزنس
            /// map db to memory map list entities to business
            /// </summary>
            /// <param name="contextGuid">شناسه تراکنش فعال بین برنامه و پایگاه داده یا ای پی آی</param>
            /// <param name="source">اطلاعات ماخذ</param>
            /// <param name="destination">داده های مقصد</param>
            /// <param name="tranName">نام تراکنش</param>
            public Task<List<VisitorAdvBusiness>> MapListAsync(string contextGuid, IEnumerable<VisitorAdv> source, List<VisitorAdvBusiness>? destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
