/*
 * Stores and reads Kol rows in a SQLite database through an async SQLite-net connection. Each read
 * query adds the repository's ContextGuid as a literal column, so rows come back as
 * KolBusinessWithEmptyConstructor objects already tied to their context. Writes first pass through
 * the nested mapper, which turns KolBusiness objects into Kol rows. A transaction then inserts or
 * replaces each row while the shared Locks.DbSemaphore is held. The save and account-update paths
 * retry themselves after a one-second pause until tryCount runs out, while the read methods log
 * failures and return null or 0 instead of throwing. Most methods check IsDisposed first, and
 * Dispose clears the mapper.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Entities.Accounting;
using Newtonsoft.Json;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting
{
    internal partial class KolPersistanceRepository : PersistenceSyncRepository<KolBusiness, Kol>, IKolRepository
    {
        /// <summary>
        /// Kept for the RunInTransactionAsync calls in the write methods; reads go through the
        /// AsyncConnection property instead.
        /// </summary>
        private SQLiteAsyncConnection connectionAync;

        public override bool HasStatus => true;

        public override bool HasModified => true;

        /// <summary>
        /// ContextGuid is spliced in as a quoted literal, so every row carries this repository's
        /// context in its ContextGuid column; callers append a where clause to this text.
        /// </summary>
        string Query => @"SELECT '" + ContextGuid + @"' AS ContextGuid,[Guid],[Name],[GroupGuid],[Mahiat],[Code],[Status],[Description],[System],[Account],[ServerStatus],[DeliveryDate],[DeliveryId],[DeliveryMessage],[DeliveryShortMessage],[HostRefrenced],[DateM],[Modified],[GardeshHesab]  FROM Kol";
        /// <summary>
        /// Used only to read the Moein rows that point to a Kol through KolGuid; those rows are
        /// read as MoeinPersistanceRepository.MoeinBusinessWithEmptyConstructor.
        /// </summary>
        string MoeinQuery => @"SELECT '" + ContextGuid + @"' AS ContextGuid,[Guid],[Name],[KolGuid],[Code],[Status],[Description],[Mahiat],[System],[Peygiri],[Tedadi],[Account],[DateM],[Modified],[ServerStatus],[DeliveryDate],[DeliveryId],[DeliveryMessage],[DeliveryShortMessage],[HostRefrenced],[GardeshHesab]  FROM Moein";

        /// <summary>
        /// One mapper instance serves as both MapFromDatabase and MapToDatabase; Dispose sets it to
        /// null.
        /// </summary>
        KolPersistanceRepository.mapper Mapper { get; set; } = new mapper();

        public KolPersistanceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            this.connectionAync = asyncConnection;
        }
        public async Task<KolBusiness> GetAsync(int codeKol, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            using var monitor = new JaegerMonitor();
            try
            {
                if (IsDisposed)
                    throw new ObjectDisposedException(GetType().Name);
                // The code is a positional parameter; if several rows share it only the first
                // returned is used, and no match gives null.
                var query = $@"{Query} where code=?";
                var data = await AsyncConnection.QueryAsync<KolBusinessWithEmptyConstructor>(query, codeKol);
                return data?.FirstOrDefault();
            }
            catch (Exception ex)
            {
                // Failures are logged and fall through to the null below, so callers cannot tell a
                // missing row from an error.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            return null;
        }
        public async Task<int> CountChilderenNotZeroAsync(Guid guid, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    var query = $@"{MoeinQuery} where KolGuid=?";
                        // The count covers every Moein row whose KolGuid equals the guid's string
                        // form; a null result or any error gives 0.
                        return (await AsyncConnection.QueryAsync<MoeinPersistanceRepository.MoeinBusinessWithEmptyConstructor>(query, guid.ToString()))?.Count ?? 0;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return 0;
            }
        }

        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(List<KolBusiness> lstHesabsListKol, bool updateAccount, short tryCount, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            using var monitor = new JaegerMonitor();
            try
            {
                var bindings = lstHesabsListKol?.ToList();
                // Mapping runs before the semaphore is taken, so the lock covers only the database
                // write.
                var temps = await MapToDatabase.MapListAsync(ContextGuid, bindings);
                await Locks.DbSemaphore.WaitAsync();
                try
                {
                    // All rows go in one transaction, so an exception part way through rolls back
                    // the whole batch; InsertOrReplace overwrites an existing row with the same
                    // primary key.
                    await connectionAync.RunInTransactionAsync(tran =>
                    {
                        foreach (var item in temps)
                        {
                            tran.InsertOrReplace(item);
                        }
                    });
                }
                finally
                {
                    // Released in finally before the outer catch runs, so a retry from that catch
                    // can take the semaphore again without this call still holding it.
                    Locks.DbSemaphore.Release();
                }
                var returnValue = new ReturnedSaveFuncInfo();
                return returnValue;
            }
            catch (Exception ex)
            {
                
                // With tryCount left, the save is attempted again after one second, each time with
                // one fewer try, and the retry's result is returned; the last failed attempt
                // logs its exception and returns it to the caller.
                if (tryCount > 0)
                {
                    await Task.Delay(1000);
                    return await SaveRangeAsync(lstHesabsListKol, (short)(tryCount - 1), tranName);
                }
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return new ReturnedSaveFuncInfo(ex);
            }
        }
        public async Task<IEnumerable<KolBusiness>> GetAllAsync(string search, CancellationToken token, bool? status, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            using var monitor = new JaegerMonitor();
            try
            {
                // The text is normalized and split on spaces, slashes, brackets, punctuation and
                // the Arabic question mark and comma.
                search = search.FixString().Trim();
                string[] words = search.Split(" /\\\r\n\t)(-_=+%$#@*|><`~'\":.?؟،".ToCharArray());
                string whereParam = "";
                string inKey = "";
                // Cancellation is reported by returning null rather than throwing; the check
                // repeats before the loop, for each word and before the query.
                if (token.IsCancellationRequested)
                    return null;
                foreach (string word in words)
                {
                    if (token.IsCancellationRequested)
                        return null;
                    string key = word.Trim();
                    if (!string.IsNullOrEmpty(key))
                    {
                        if (key.Length > 1)
                        {
                            if (token.IsCancellationRequested)
                                return null;
                        }
                        else
                            continue;
                    }
                    else
                        continue;
                }
                // Both branches run the plain Query with no where clause, returning all rows of
                // the Kol table.
                if (string.IsNullOrEmpty(inKey))
                {
                    var querynResult = this.Query;
                   return await this.AsyncConnection.QueryAsync<KolBusinessWithEmptyConstructor>(querynResult);
                }
                else
                {
                    if (token.IsCancellationRequested)
                        return null;
                    var querynResult = this.Query;
                    if (token.IsCancellationRequested)
                        return null;
                    return await this.AsyncConnection.QueryAsync<KolBusinessWithEmptyConstructor>(querynResult);
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation exceptions pass through unlogged; any other failure is logged and
                // gives null.
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                return null;
            }
        }
        public async Task<int> NextCodeInGroupAsync(Guid groupGuid, int startCode, int endCode, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            using var monitor = new JaegerMonitor();
            try
            {
                // GroupGuid is matched against the guid's string form.
                var query = $@"{Query} where GroupGuid=?";
                var data = await AsyncConnection.QueryAsync<KolBusinessWithEmptyConstructor>(query, groupGuid.ToString());
                // This returns one more than the highest code within startCode..endCode, or
                // startCode when that range has no rows.
                var codes = data.Select(p => p.Code).Where(c => c >= startCode && c <= endCode).ToList();
                // Example: codes 101, 103 and 250 with range 100..199 leave 101 and 103 in codes,
                // giving 104; with only 250 the result is 100.
                return codes.Count == 0 ? startCode : codes.Max() + 1;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }

            // Reached only after a logged failure, so a 0 here signals an error, which callers
            // must tell apart from a startCode of 0.
            return 0;
        }

        public Task<ReturnedSaveFuncInfo> SaveAsync(KolBusiness kol, bool updateAccount, short tryCount, string tranName)
        {
           // updateAccount is not passed on; only kol, tryCount and tranName reach the base save.
           return base.SaveAsync(kol, tryCount, tranName);
        }

	public async Task<ReturnedSaveFuncInfo> UpdateAccountAsync(EnSystem system, Guid guid, decimal p0, short tryCount, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            using var monitor = new JaegerMonitor();
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // The semaphore is held across the read, the addition and the write, so two
                // updates that both take it cannot read the same old Account and lose one
                // addition.
                await Locks.DbSemaphore.WaitAsync();
                try
                {
                    // This is the Guid overload of GetAsync, not GetAsync(int, string) in this
                    // file.
                    var ret = await GetAsync(guid, tranName);
                    if (ret == null)
                    {
                        // A missing row is recorded as an error on res and returned without a
                        // retry, since no exception is thrown; the finally still releases the
                        // semaphore.
                        res.AddError(system, $"حساب کل با کلید {guid} یافت نشد", nameof(ret));
                        return res;
                    }
                    // Example: an Account of 500 with p0 of -120 is written back as 380; p0 may be
                    // negative.
                    ret.Account += p0;

                    await connectionAync.RunInTransactionAsync(tran =>
                    {
                        tran.InsertOrReplace(ret);
                    });
                }
                finally
                {
                    Locks.DbSemaphore.Release();
                }
            }
            catch (Exception ex)
            {
                
                // A retry re-reads the row before adding p0 again and waits one second first.
                // tryCount falls by one on each attempt, and the retry's result is returned.
                if (tryCount > 0)
                {
                    await Task.Delay(1000);
                    return await UpdateAccountAsync(system, guid, p0, (short)(tryCount - 1), tranName);
                }
                WebErrorLog.ErrorLogInstance.StartLog(ex);
                // After the last try fails, the exception is attached to res, which is returned
                // below.
                res.AddReturnedValue(ex);
            }
            return res;
        }

        public async Task<IEnumerable<KolBusiness>> GetAllBetweenCodesAsync(long? code1, long? code2, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            using var monitor = new JaegerMonitor();
            try
            {
                // Each bound is supplied twice because every ? is positional: the first test lets
                // a null bound match every row, the second applies it. With code1 null and code2
                // 50, every row with Code at most 50 is returned.
                var query = $@"{Query} where (? is null or Code>=?) and"
                    + @" (? is null or Code<=?)";
                return await AsyncConnection.QueryAsync<KolBusinessWithEmptyConstructor>(query, code1, code1, code2, code2);
            }
            catch (OperationCanceledException)
            {
                // Cancellation passes through unlogged; any other failure is logged and gives
                // null.
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return null;
        }
        public async Task<byte[]> GetGardeshHesabAsync(Guid guid, string tranName)
        {
            if (IsDisposed)
                throw new ObjectDisposedException(GetType().Name);
            using var monitor = new JaegerMonitor();
            try
            {
                // This reads all columns rather than through the Kol column list. Only the stored
                // turnover bytes are returned, or null if the row is absent or the read fails.
                var query = @"SELECT * FROM [Kol] where Guid=?";
                var data = await AsyncConnection.QueryAsync<KolBusinessWithEmptyConstructor>(query, guid.ToString());
                return data?.FirstOrDefault()?.GardeshHesab;
            }
            catch (Exception ex)
            {
                // Failures here go to Serilog with an empty message instead of WebErrorLog.
                Serilog.Log.Error(ex, "");
            }
            return null;
        }

        public bool IsDisposed { get; private set; }

        public override void Dispose()
        {
            try
            {
                // Repeated calls return at once; the flag is set before base.Dispose, so it stays
                // set even if that throws, and such an exception is only logged.
                if (IsDisposed)
                    return;
                IsDisposed = true;
                // After this, MapFromDatabase and MapToDatabase return null.
                Mapper = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }

        public override IItemAsyncMapper<Kol, KolBusiness> MapFromDatabase => Mapper;

        public override IItemAsyncMapper<KolBusiness, Kol> MapToDatabase => Mapper;
        /// <summary>
        /// Copies field by field between KolBusiness and Kol in both directions. The MapAsync
        /// methods contain no await, so they finish synchronously. A null source maps to null, and
        /// an exception is logged and returns whatever part of the destination was already filled.
        /// </summary>
        class mapper : IItemAsyncMapper<KolBusiness, Kol>, IItemAsyncMapper<Kol, KolBusiness>
        {

            public async Task<Kol> MapAsync(string contextGuid, KolBusiness source, Kol destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    // A supplied destination is updated in place and returned; otherwise a new Kol
                    // is made.
                    if (destination == null)
                        destination = new Kol();
                    
                    destination.Guid = source.Guid;
                    destination.Name = source.Name;
                    destination.GroupGuid = source.GroupGuid;
                    destination.Mahiat = source.Mahiat;
                    destination.Code = source.Code;
                    destination.Status = source.Status;
                    destination.Description = source.Description;
                    destination.System = source.System;
                    destination.Account = source.Account;
                    destination.DateM = source.DateM;
                    destination.Modified = source.Modified;

                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;

                    destination.GardeshHesab = source.GardeshHesab;

                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }
            public async Task<KolBusiness> MapAsync(string contextGuid, Kol source, KolBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }

                    // ContextGuid is set even on a supplied destination, so the result always
                    // carries the caller's context.
                    if (destination == null)
                        destination = new KolBusiness(contextGuid);
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Name = source.Name;
                    // The group is set through SetGroupGuid with EnSystem.Other rather than by
                    // plain assignment.
                    destination.SetGroupGuid(EnSystem.Other, source.GroupGuid);
                    destination.Mahiat = source.Mahiat;
                    destination.Code = source.Code;
                    destination.Status = source.Status;
                    destination.Description = source.Description;
                    destination.System = source.System;
                    destination.Account = source.Account;
                    destination.DateM = source.DateM;
                    destination.Modified = source.Modified;

                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    destination.GardeshHesab = source.GardeshHesab;

                    // Marked unchanged, since the object was just filled from its stored row.
                    destination.ChangeStatus = EntityChangeSt.None;

                
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }

            public Task<List<Kol>> MapListAsync(string contextGuid, IEnumerable<KolBusiness> source, List<Kol> destination = null, string tranName = "", CancellationToken token = default)
            {
                // The list extension maps each item with this same mapper; the cancellation token
                // is not passed on.
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }

            public Task<List<KolBusiness>> MapListAsync(string contextGuid, IEnumerable<Kol> source, List<KolBusiness> destination = null, string tranName = "", CancellationToken token = default)
            {
                return source.MapListAsync(contextGuid, this, destination, tranName);
            }
        }
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<int> CountChilderenNotZeroAsync(Guid guid, CancellationToken token, string tranName = null) => CountChilderenNotZeroAsync(guid, tranName);
        public Task<IEnumerable<KolBusiness>> GetAllBetweenCodesAsync(long? code1, long? code2, CancellationToken token, string tranName = null) => GetAllBetweenCodesAsync(code1, code2, tranName);
        public Task<KolBusiness> GetAsync(int codeKol, CancellationToken token, string tranName = null) => GetAsync(codeKol, tranName);
        public Task<byte[]> GetGardeshHesabAsync(Guid guid, CancellationToken token, string tranName = null) => GetGardeshHesabAsync(guid, tranName);
        public Task<int> NextCodeInGroupAsync(Guid groupGuid, int startCode, int endCode, CancellationToken token, string tranName = null) => NextCodeInGroupAsync(groupGuid, startCode, endCode, tranName);
        public Task<ReturnedSaveFuncInfo> SaveAsync(KolBusiness kol, bool updateAccount, short tryCount, CancellationToken token, string tranName = null) => SaveAsync(kol, updateAccount, tryCount, tranName);
        public Task<ReturnedSaveFuncInfo> SaveRangeAsync(List<KolBusiness> lstHesabsListKol, bool updateAccount, short tryCount, CancellationToken token, string tranName = null) => SaveRangeAsync(lstHesabsListKol, updateAccount, tryCount, tranName);


        /// <summary>
        /// The row type SQLite-net fills from the Kol queries, which needs a constructor without
        /// arguments; the context comes from the ContextGuid column of each query.
        /// </summary>
        internal class KolBusinessWithEmptyConstructor : KolBusiness
        {
            public KolBusinessWithEmptyConstructor() : base(Guid.Empty.ToString())
            {
            }
        }
    }
}
