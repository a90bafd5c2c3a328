namespace JallaLio.Persistence.Repositories.Advertise
{
    using PacketParser;
    using PacketParser.Entities;
    using PacketParser.Sql;
    using EntityCache.Business;
    using EntityCache.Business.Advertise;
    using EntityCache.Core;
    using EntityCache.Core.Repository.Advertise;
    using PacketParser.Mapping;
    using Microsoft.EntityFrameworkCore;
    using PacketParser.SharedConfig;
    using Microsoft.Data.SqlClient;
    using PacketParser.BusinessLayer;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using JallaLio.Model;
    using JallaLio.Entities.Etl;
    using JallaLio.Entities.Advertise;

    /// <summary>
    /// Repository for blocked title words. Searches by word fragments and maps rows to and from the
    /// business type.
    /// </summary>
    internal class TitleBlackListPersistanceRepository : PersistenceRepository<TitleBlackListBusiness, TitleBlackList>, ITitleBlackListRepository
    {

        /// <summary>
        /// نگاشت کننده
        ///  mapper to map TitleBlackListBusiness <> TitleBlackList
        /// </summary>
        private mapper Mapper { get; set; } = new();

        public TitleBlackListPersistanceRepository(ContextHolder db) : base(db)
        {
        }
        public override bool HasStatus => true;

        public override bool HasModified => true;

        /// <summary>
        /// لیست تمام ردیف های جدول
        ///  return all row of table
        ///  مقدار برگورانده در ردیف های جستجو شده جستجو می شوند
        ///  all fildes are searched in search mode
        /// </summary>
        public async Task<List<TitleBlackListBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, string tranName)
        {
            var db = (Adv_ModelContext)await dbContext.GetContextAsync(tranName);
            using var mo1 = new JaegerMonitor();
            try
            {
                List<TitleBlackListBusiness> ret = null;
                try
                {
                    // The search text is normalised and cut into words on spaces, slashes,
                    // brackets, punctuation and Persian marks; a null search leaves spl null,
                    // which the loop below treats as no words.
                    var spl = search?.FixString()?.SplitString(" /\\\r\n\t)(-_=+%$#@*|><,`~'\".?؟،;:");

                    // Cancellation is checked only here and before the query runs, and it returns
                    // null instead of throwing, so callers must handle a null list as well as
                    // OperationCanceledException.
                    if (token.IsCancellationRequested)
                    {
                        return null;
                    }

                    var q = db.TitleBlackLists.AsQueryable();

                    // Empty pieces from consecutive separators are skipped, so they never add a
                    // "%%" filter that would match every row.
                    foreach (var word in spl ?? new List<string>())
                    {
                        if (!string.IsNullOrEmpty(word))
                        {
                            // Each word adds its own LIKE filter, so a row must contain every word
                            // somewhere in Words (AND, not OR). For example, "red car" matches
                            // only rows whose Words contain both "red" and "car", in any order and
                            // as any part of a word.
                            q = q.Where(p => EF.Functions.Like(p.Words, $"%{word}%"));
                        }
                    }

                    if (status != null)
                    {
                        // A null status returns rows of both states; a value keeps only rows with
                        // that exact status.
                        q = q.Where(p => p.Status == status.Value);
                    }

                    if (token.IsCancellationRequested)
                    {
                        return null;
                    }

                    // The query is built lazily and runs synchronously here through ToList; the
                    // token is not passed to the database call.
                    ret = await MapFromDatabase.MapListAsync(ContextGuid, q.ToList());
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception exp)
                {
                    Serilog.Log.Error(exp, "");
                    throw;
                }
                return ret;
            }
            finally
            {
                // A context obtained without a transaction name belongs to this call and is
                // disposed here; with a name it is shared by the transaction and left open for
                // later steps.
                if (string.IsNullOrEmpty(tranName))
                {
                    await db.DisposeAsync();
                }
            }
        }

        public bool IsDisposed { get; private set; }
        /// <summary>
        /// Dispose runs only once; later calls return at once. The mapper is released before the
        /// base dispose, so mapping through this repository afterwards is not possible.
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
        public override IItemAsyncMapper<TitleBlackList, TitleBlackListBusiness> MapFromDatabase => Mapper;

        /// <summary>
        /// تبدیل به پایگاه داده
        /// Convert to Database
        /// </summary>
        public override IItemAsyncMapper<TitleBlackListBusiness, TitleBlackList> MapToDatabase => Mapper;

        /// <summary>
        /// Only asynchronous mapping is provided; asking for the synchronous mapper always throws.
        /// </summary>
        public override IItemMapper<TitleBlackList, TitleBlackListBusiness> MapFromDatabaseNoneAsync => throw new NotSupportedException();

        /// <summary>
        /// نگاشت کننده
        /// mapper
        /// </summary>
        private class mapper : IItemAsyncMapper<TitleBlackListBusiness, TitleBlackList>, IItemAsyncMapper<TitleBlackList, TitleBlackListBusiness>
        {
            /// <summary>
            /// نگاشت آیتم در حافظه به آیتم در پایگاه داده
            /// map item in memory to item in database
            /// </summary>
            /// <param name="contextGuid">شناسه تراکنش فعال بین برنامه و پایگاه داده یا ای پی آی</param>
            /// <param name="source">اطلاعات ماخذ</param>
            /// <param name="destination">داده های مقصد</param>
            /// <param name="tranName">نام تراکنش</param>
            public Task<TitleBlackList> MapAsync(string contextGuid, TitleBlackListBusiness source, TitleBlackList destination = null, string tranName = "", CancellationToken token = default)
            {
                using var mo = new JaegerMonitor();
                try
                {
                    // A null source maps to null instead of throwing, so list mapping can pass
                    // nulls through.
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    destination ??= new TitleBlackList();

                    // Only Guid, Modified, Status and Words are copied; any other field on an existing
                    // destination keeps its value.
                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.Words = source.Words;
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
            public Task<TitleBlackListBusiness> MapAsync(string contextGuid, TitleBlackList source, TitleBlackListBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                using var mo = new JaegerMonitor();
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    destination ??= new TitleBlackListBusiness(contextGuid);

                    // ContextGuid is set even on a passed-in destination, so a reused object takes
                    // the context of the current call.
                    destination.ContextGuid = contextGuid;

                    destination.Guid = source.Guid;
                    destination.Status = source.Status;
                    destination.Modified = source.Modified;
                    destination.Words = source.Words;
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
            public Task<List<TitleBlackList>> MapListAsync(string contextGuid, IEnumerable<TitleBlackListBusiness> source, List<TitleBlackList> destination = null, string tranName = "", CancellationToken token = default)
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
            public Task<List<TitleBlackListBusiness>> MapListAsync(string contextGuid, IEnumerable<TitleBlackList> source, List<TitleBlackListBusiness>? destination = null, string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }
    }
}
