/*
 * Stores and reads Moein rows in a SQLite table through sqlite-net, converting between the table
 * type Moein and the MoeinBusiness type with the nested mapper. Reads build on the shared Query
 * text, which adds the repository's ContextGuid as a constant column, and return rows as
 * MoeinBusinessWithEmptyConstructor. Writes in SaveRangeAsync and UpdateAccountAsync run under
 * Locks.DbSemaphore and are retried after a one second pause while tryCount stays above zero.
 * Every public method throws ObjectDisposedException once Dispose has run and wraps its work in a
 * JaegerMonitor that is disposed in finally. Most failures are logged and turned into null, a
 * fallback value or an error result; the CancellationToken overloads at the end forward to the
 * token-free methods.
 */
using EntityCache.Business.Accounting;
using EntityCache.Entities.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using Serilog;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting
{
    internal partial class MoeinPersistanceRepository : PersistenceSyncRepository<MoeinBusiness, Moein>, Core.Repository.Accounting.IMoeinRepository
    {
        /// <summary>
        /// آداپتر ارتباط با پایگاه داده سفارشی گروه
        /// </summary>
        SQLiteAsyncConnection connectionAync;
        /// <summary>
        /// Both flags are true for this table, and the shared Query below selects its Status and
        /// Modified columns.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// Set only by Dispose; each public method checks it first and throws
        /// ObjectDisposedException once it is true.
        /// </summary>
        public bool IsDisposed { get; private set; }

        #region Select Query
        /// <summary>
        /// ContextGuid is spliced in as a quoted literal, so each returned row carries the
        /// repository's context in a ContextGuid column. sqlite-net fills result properties by
        /// column name, so these names must match the properties of the row type. Callers append
        /// their own where clause.
        /// </summary>
        private string Query => "SELECT '" + ContextGuid + "' AS ContextGuid, [Guid],[Name],[KolGuid],[Code],[Status],[Description],[Mahiat],[System],[Peygiri],[Tedadi]"
                    + ",[Account],[DateM],[Modified],[ServerStatus],[DeliveryDate],[DeliveryId],[DeliveryMessage],[DeliveryShortMessage],[HostRefrenced],[GardeshHesab] "
                    + " FROM Moein";
        #endregion
        /// <summary>
        /// A single mapper instance serves both directions; Dispose sets it to null, after which
        /// MapFromDatabase and MapToDatabase return null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();
        public override IItemAsyncMapper<Moein, MoeinBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<MoeinBusiness, Moein> MapToDatabase => Mapper;

        /// <summary>
        /// سازنده کلاس
        /// </summary>
        /// <param name="asyncConnection">آداپتر ارتباط با پایگاه داده</param>
        /// <param name="context">اطلاعات  سبد کاربری برای شروع فعالسازی عملیات</param>
        public MoeinPersistanceRepository(SQLiteAsyncConnection asyncConnection, PacketParser.Entities.WebContextHolder context) : base(asyncConnection, context)
        {
            if (IsDisposed) throw new ObjectDisposedException(GetType().Name);
            // Kept in its own field beside the connection given to the base; SaveRangeAsync runs
            // its transaction on it and Dispose clears it.
            this.connectionAync = asyncConnection;
        }

        /// <summary>
        /// گرفتن معین با استفاده از کد
        /// </summary>
        /// <param name="moeinCode">کد معین</param>
        /// <returns>کلاس معین</returns>
        public async Task<MoeinBusiness> GetAsync(long moeinCode, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var monitor = new PacketParser.Entities.JaegerMonitor();
            try
            {
                // The code is bound as a parameter; when several rows share a code, only the first
                // one returned is used.
                var query = (Query) + " where code=?";
                // sqlite-net builds result objects through a parameterless constructor, which is
                // why MoeinBusinessWithEmptyConstructor is the row type here.
                var moeins = await AsyncConnection.QueryAsync<MoeinBusinessWithEmptyConstructor>(query, moeinCode);
                return moeins?.FirstOrDefault();
            }
            catch (Exception e)
            {
                // A failed read is logged and reported as null, the same value a code with no
                // matching row gives.
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return null;
            }
            finally
            {
                monitor.Dispose();
            }
        }

        public async Task<byte[]> GetGardeshHesabAsync(Guid guid, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var monitor = new PacketParser.Entities.JaegerMonitor();
            try
            {
                // All columns are selected here instead of Query, so the GardeshHesab data is read
                // straight from the row with this Guid.
                var query = "SELECT * FROM Moein where Guid=?";

                var acc = await AsyncConnection.QueryAsync<MoeinBusinessWithEmptyConstructor>(query, guid);

                // Null when no row has this Guid or the row holds no turnover data.
                return acc?.FirstOrDefault()?.GardeshHesab;

            }
            catch (Exception e)
            {
                // Errors here go to Serilog instead of WebErrorLog, and control falls through to
                // the null return below.
                Log.Error(e, "");
            }
            finally
            {
                monitor.Dispose();
            }
            return null;
        }
        /// <summary>
        /// گرفتن همه معین ها
        /// </summary>
        /// <returns>لیست معین ها</returns>
        public async Task<IEnumerable<MoeinBusiness>> GetAllBetweenCodesAsync(long? code1, long? code2, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var monitor = new PacketParser.Entities.JaegerMonitor();
            try
            {
                // Each bound is optional because a null bound makes its test true for every row.
                // Example: code1 = 100 and code2 = null gives Code >= 100 with no upper limit;
                // both null return every row.
                var query = Query + 
                    " where (? is null or Code>=?) and" + 
                    " (? is null or Code<=?)";
                // Each bound is passed twice, once for the null test and once for the comparison,
                // matching the four placeholders in order.
                return await AsyncConnection.QueryAsync<MoeinBusinessWithEmptyConstructor>(query, code1, code1, code2, code2);
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return null;
            }
            finally
            {
                monitor.Dispose();
            }
        }

        /// <summary>
        /// ذخیره مجموعه معین ها
        /// </summary>
        /// <param name="lstHesabsListMoein">فهرست معین ها</param>
        /// <param name="tryCount">حداکثر تعداد سعی در ذخیره</param>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<MoeinBusiness> lstHesabsListMoein, bool updateAccount, short tryCount, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var monitor = new PacketParser.Entities.JaegerMonitor();
            try
            {
                var lst = lstHesabsListMoein?.ToList();
                // Mapping is done before the semaphore is taken, so only the database work is held
                // under the lock.
                var temps = await MapToDatabase.MapListAsync(ContextGuid, lst);
                // Locks.DbSemaphore is shared with UpdateAccountAsync, so writes from these two
                // methods run one at a time; it is released in finally even when the transaction
                // throws.
                await Locks.DbSemaphore.WaitAsync();
                try
                {
                    // sqlite-net commits the transaction only when the action finishes and rolls
                    // it back on an exception, so either every item is written or none.
                    // InsertOrReplace replaces a row with the same primary key.
                    await connectionAync.RunInTransactionAsync((tran) =>
                    {
                        foreach (var item in temps)
                            tran.InsertOrReplace(item);
                    });
                }
                finally
                {
                    Locks.DbSemaphore.Release();
                }
                return new ReturnedSaveFuncInfo();
            }
            catch (Exception e)
            {
                // While tryCount is above zero, the call waits one second and calls SaveRangeAsync
                // again with the same list and a count lowered by one; the error is logged only
                // when no tries remain.
                if (tryCount > 0)
                {
                    //منتظر یک ثانیه صبر میکنیم
                    await Task.Delay(1000);
                    //یکبار دیگر تلاش میکنیم
                    return await SaveRangeAsync(lstHesabsListMoein, (short)(tryCount - 1), tranName);
                }
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return new ReturnedSaveFuncInfo(e);
            }
            finally
            {
                monitor.Dispose();
            }
        }

        /// <summary>
        /// به روز رسانی حساب
        /// </summary>
        /// <param name="guid">شناسه یکتا</param>
        /// <param name="decimal">میزان تغییر حساب</param>
        public async Task<ReturnedSaveFuncInfo> UpdateAccountAsync(Guid guid, decimal @decimal, short tryCount, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var monitor = new PacketParser.Entities.JaegerMonitor();
            try
            {
                // Same semaphore as SaveRangeAsync, held only around the UPDATE.
                await Locks.DbSemaphore.WaitAsync();
                try
                {
                    // The change is added inside the UPDATE, so no earlier read is needed: Account
                    // 500 with @decimal -120 becomes 380. A Guid that matches no row changes
                    // nothing and still yields a success result.
                    await AsyncConnection.QueryAsync<Moein>("Update Moein set Account=Account+? where Guid = ?", @decimal, guid);
                }
                finally
                {
                    Locks.DbSemaphore.Release();
                }
                return new ReturnedSaveFuncInfo();
            }
            catch (Exception e)
            {
                // Retries call this method again with tryCount lowered by one after a one second
                // pause, so tryCount 2 allows up to three attempts (2, 1, 0), and only the last
                // failure is logged and returned.
                if (tryCount > 0)
                {
                    //منتظر یک ثانیه صبر میکنیم
                    await Task.Delay(1000);
                    //یکبار دیگر تلاش میکنیم
                    return await UpdateAccountAsync(guid, @decimal, tryCount: (short)(tryCount - 1), tranName: tranName);
                }
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return new ReturnedSaveFuncInfo(e);
            }
            finally
            {
                monitor.Dispose();
            }
        }

        /// <summary>
        /// گرفتن فهرستی از معین ها
        /// </summary>
        /// <param name="search">کلید واژه برای یافتن</param>
        /// <param name="token">متوقف کننده عملیات همزمان</param>
        /// <param name="kolGuid">شناسه گروه کل</param>
        /// <param name="tafsilLevelGuid">شناسه سطح تفصیل</param>
        /// <param name="status">وضعیت</param>
        /// <returns>فهرست معین ها</returns>
        public async Task<IEnumerable<MoeinBusiness>> GetAllAsync(string search, Guid? kolGuid, Guid? tafsilLevelGuid, CancellationToken token, bool? status, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var monitor = new JaegerMonitor();
            try
            {
                search = PacketParser.Text.FixString(search).Trim();

                var query = Query;

                // Runs the shared Query with no where clause, so every Moein row is returned.
                var result = await AsyncConnection.QueryAsync<MoeinBusinessWithEmptyConstructor>(query);
                return result;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                return null;
            }
            finally
            {
                monitor.Dispose();
            }
        }

        /// <summary>
        /// Copies fields one by one between Moein and MoeinBusiness; the list methods pass this
        /// mapper to MapperUtilities.MapListAsync.
        /// </summary>
        private class mapper : IItemAsyncMapper<MoeinBusiness, Moein>, IItemAsyncMapper<Moein, MoeinBusiness>
        {
            /// <summary>
            /// نگاشت مدل نمایشی برای کلاینت به مدل پایگاه داده
            /// </summary>
            /// <param name="source">منبع اطلاعات</param>
            /// <param name="destination">مقصد اطلاعات</param>
            /// <param name="tranName">نام تراکنش</param>
            /// <returns>مدل پایگاه داده</returns>
            public async Task<Moein> MapAsync(string contextGuid, MoeinBusiness source, Moein destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    // A null source gives null even when a destination was passed in.
                    if (source is null)
                    {
                        destination = null;
                        return destination;
                    }
                    // A supplied destination is filled in place and returned; otherwise a new
                    // Moein is created.
                    if (destination == null)
                        destination = new Moein();
                    destination.Guid = source.Guid;
                    destination.Name = source.Name;
                    destination.KolGuid = source.KolGuid;
                    destination.Code = source.Code;
                    destination.Status = source.Status;
                    destination.Description = source.Description;
                    destination.Mahiat = source.Mahiat;
                    destination.System = source.System;
                    destination.Peygiri = source.Peygiri;
                    destination.Tedadi = source.Tedadi;
                    destination.Account = source.Account;
                    destination.DateM = source.DateM;
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    // GardeshHesab is copied in this direction, so saving a MoeinBusiness writes
                    // its turnover data too.
                    destination.GardeshHesab = source.GardeshHesab;
                }
                catch (Exception e)
                {
                    // A failure is logged and the partly filled destination is still returned.
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }
                return destination;
            }

            /// <summary>
            /// نگاشت مدل پایگاه داده برای نمایش کلاینت
            /// </summary>
            /// <param name="source">منبع اطلاعات</param>
            /// <param name="destination">مقصد اطلاعات</param>
            /// <param name="tranName">نام تراکنش</param>
            /// <returns>مدل نمایشی برای کلاینت</returns>
            public async Task<MoeinBusiness> MapAsync(string contextGuid, Moein source, MoeinBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source is null)
                    {
                        destination = null;
                        return destination;
                    }
                    if (destination == null)
                        destination = new MoeinBusiness(contextGuid);
                    destination.Guid = source.Guid;
                    destination.Name = source.Name;
                    destination.KolGuid = source.KolGuid;
                    destination.Code = source.Code;
                    destination.Status = source.Status;
                    destination.Description = source.Description;
                    destination.Mahiat = source.Mahiat;
                    destination.System = source.System;
                    destination.Peygiri = source.Peygiri;
                    destination.Tedadi = source.Tedadi;
                    destination.Account = source.Account;
                    destination.DateM = source.DateM;
                    destination.Modified = source.Modified;
                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    // The turnover data is not copied in this direction, so objects mapped here do
                    // not carry GardeshHesab. GetGardeshHesabAsync reads that data separately.
                    // Each mapped object is marked with EntityChangeSt.New.
                    destination.ChangeStatus = PacketParser.Entities.EntityChangeSt.New;
                }
                catch (Exception e)
                {
                    // As in the other direction, a failure is logged and whatever was copied so
                    // far is returned.
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }
                return destination;
            }

            /// <summary>
            /// نگاشت
            /// </summary>
            /// <param name="source">منبع اطلاعات</param>
            /// <param name="destination">مقصد اطلاعات</param>
            /// <param name="tranName">نام تراکنش</param>
            /// <returns>فهرست نگاشت یافته</returns>
            public async Task<List<Moein>> MapListAsync(string contextGuid, IEnumerable<MoeinBusiness> source, List<Moein> destination = null, string tranName = "", CancellationToken token = default)
            {
                // The list work goes to MapperUtilities with this mapper and the context and
                // transaction names.
                return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            /// <summary>
            /// نگاشت
            /// </summary>
            /// <param name="source">منبع اطلاعات</param>
            /// <param name="destination">مقصد اطلاعات</param>
            /// <param name="tranName">نام تراکنش</param>
            /// <returns>فهرست نگاشت یافته</returns>
            public async Task<List<MoeinBusiness>> MapListAsync(string contextGuid, IEnumerable<Moein> source, List<MoeinBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                // Same delegation for the database-to-business direction.
                return await MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
        }


        /// <summary>
        /// یافتن کوچکترین کد بدون استفاده بین گروه های
        /// </summary>
        /// <param name="KolGuid">شناسه گروه کل</param>
        /// <param name="startCode">کد شروع گروه</param>
        /// <param name="endCode">کد پایان گروه</param>
        /// <param name="tranName">نام تراکنش</param>
        /// <returns>رخداد معین بین گروهی</returns>

        public async Task<long> NextCodeInGroupAsync(Guid KolGuid, long startCode, long endCode, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            var monitor = new PacketParser.Entities.JaegerMonitor();
            // Only gaps directly after an existing code are found; the code right after startCode
            // is checked on its own in the first branch, and m.Code + 1 < endCode keeps the answer
            // below endCode.
            try
            {
                // The first code after startCode and below endCode that no Moein holds (startCode + 1 when all are taken).
                var result = await AsyncConnection.ExecuteScalarAsync<long>("select case when not exists(select 1 from Moein where Code = ? + 1) then ? + 1 " +
                    "else (select min(m.Code + 1) from Moein m where m.Code > ? and m.Code + 1 < ? and not exists(select 1 from Moein n where n.Code = m.Code + 1)) end",
                    startCode, startCode, startCode, endCode);
                // Example with startCode 100 and endCode 200: if 101 is free, the first branch
                // gives 101; if codes 101, 102 and 105 exist, the candidates are 103 and 106 and
                // the minimum, 103, is returned. A scalar not above startCode gives startCode + 1.
                return result > startCode ? result : startCode + 1;
            }
            catch (Exception e)
            {
                WebErrorLog.ErrorLogInstance.StartLog(e);
                // On error startCode itself is returned, a value the success path never returns.
                return startCode;
            }
            finally
            {
                monitor.Dispose();
            }
        }


        /// <summary>
        /// ذخیره معین
        /// </summary>
        /// <param name="moein">مدل ورودی معین</param>
        /// <param name="updateAccount">به روز رسانی حساب</param>
        /// <returns>نتیجه ذخیره سازی</returns>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(MoeinBusiness moein, bool updateAccount, short tryCount, string tranName)
        {
            // Saving is done by the base repository, with tryCount and tranName passed through.
            return await base.SaveAsync(moein, tryCount, tranName);
        }

        /// <summary>
        /// نابود ساز
        /// </summary>
        public override void Dispose()
        {
            try
            {
                // Repeated calls return at once, so base.Dispose runs at most once.
                if (IsDisposed)
                    return;
                IsDisposed = true;
                // Clears this class's own references; the base releases its resources in
                // base.Dispose.
                Mapper = null;
                connectionAync = null;
                base.Dispose();
                
            }
            catch (Exception exp)
            {
                // Dispose does not throw; a failure here is logged.
                WebErrorLog.ErrorLogInstance.StartLog(exp);
            }
        }


        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<IEnumerable<MoeinBusiness>> GetAllBetweenCodesAsync(long? code1, long? code2, CancellationToken token, string tranName = null) => GetAllBetweenCodesAsync(code1, code2, tranName);
        public Task<MoeinBusiness> GetAsync(long moeinCode, CancellationToken token, string tranName = null) => GetAsync(moeinCode, tranName);
        public Task<byte[]> GetGardeshHesabAsync(Guid guid, CancellationToken token, string tranName = null) => GetGardeshHesabAsync(guid, tranName);
        public Task<long> NextCodeInGroupAsync(Guid KolGuid, long startCode, long endCode, CancellationToken token, string tranName = null) => NextCodeInGroupAsync(KolGuid, startCode, endCode, tranName);
        public Task<ReturnedSaveFuncInfo> SaveAsync(MoeinBusiness moein, bool updateAccount, short tryCount, CancellationToken token, string tranName = null) => SaveAsync(moein, updateAccount, tryCount, tranName);
        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<MoeinBusiness> lstHesabsListMoein, bool updateAccount, short tryCount, CancellationToken token, string tranName = null) => SaveRangeAsync(lstHesabsListMoein, updateAccount, tryCount, tranName);

    }
}
