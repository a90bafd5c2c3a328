/*
 * Reads and writes the Tafsil account table in SQLite for a sync repository base class, converting
 * between TafsilBusiness objects and Tafsil rows. Reads start from Query, which injects the
 * repository's ContextGuid as a constant column. Rows are materialized into a nested
 * TafsilBusiness subclass that sqlite-net can construct. Writes map business objects to rows with
 * the nested mapper, then wait on the shared Locks.DbSemaphore before changing the database;
 * failed writes retry after one-second delays and report errors through ReturnedSaveFuncInfo. Most
 * methods throw ObjectDisposedException once Dispose has run, and most reads log failures and
 * return null or zero instead of throwing.
 */
using EntityCache.Business.Accounting;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Entities.Accounting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;

using Serilog;

using SQLite;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Persistence.Repository.Accounting
{
    partial class TafsilPersistanceRepository : PersistenceSyncRepository<TafsilBusiness, Tafsil>, ITafsilRepository
        {
        /// <summary>
        /// Holds the connection given to the constructor; SaveRangeAsync runs its transaction on
        /// it. Dispose sets it to null, which is why SaveRangeAsync checks IsDisposed before
        /// reaching it.
        /// </summary>
        private SQLiteAsyncConnection connectionAync;

        /// <summary>
        /// Both flags are overridden to true for the base repository; Query does select both a
        /// Status and a Modified column.
        /// </summary>
        public override bool HasStatus => true;
        public override bool HasModified => true;

        /// <summary>
        /// Each read appends its own " where ..." clause to this text. ContextGuid is written in as
        /// a literal so every materialized row carries this repository's context. GardeshHesab and
        /// SumAghsat are not in the column list, so rows read through Query leave them unset;
        /// GetGardeshHesabAsync uses SELECT * for that reason.
        /// </summary>
        private string Query => "SELECT '" + ContextGuid + "' AS ContextGuid,[Guid],[Name],[Code],[Status],[Description],[System],[ServerStatus],[DeliveryDate],[DeliveryId],[DeliveryMessage],[DeliveryShortMessage],[HostRefrenced],[TafsilGroupGuid],[HType] ,[Account],[DateM],[SerializedData],[Modified] FROM Tafsil";

        /// <summary>
        /// Returns a copy of the GardeshHesab bytes of the first row with this Guid. It returns
        /// null when there is no row, when the column is null, or when the query throws, since the
        /// error is only logged.
        /// </summary>
        public async Task<byte[]> GetGardeshHesabAsync(Guid guid, string tranName)
            {
            if(this.IsDisposed)
                {
                throw new ObjectDisposedException(GetType().Name);
                }

            // The using scope disposes the monitor on every exit path, including the early returns
            // from the catch block.
            using(var monitor = new JaegerMonitor())
                {
                try
                    {
                    var query = $"SELECT * FROM {nameof(Tafsil)} where Guid='{guid}'";
                    // sqlite-net needs a type with a parameterless constructor to build rows, so
                    // results come back as the nested subclass, which also exposes GardeshHesab as
                    // a byte array for the blob column.
                    var response = await this.AsyncConnection.QueryAsync<TafsilBusinessWithEmptyConstructor>(query);
                    return response?.FirstOrDefault()?.GardeshHesab?.ToArray();
                    }
                catch(Exception ex)
                    {
                    Log.Error(ex, "");
                    return null;
                    }
                }
            }

        private mapper Mapper { get; set; } = new mapper();

        /// <summary>
        /// Keeps its own reference to the connection, alongside the one passed to the base, for the
        /// transaction in SaveRangeAsync.
        /// </summary>
        public TafsilPersistanceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {
            if(this.IsDisposed)
                {
                throw new ObjectDisposedException(GetType().Name);
                }

            connectionAync = asyncConnection;
        }

        /// <summary>
        /// Both the Guid and the HType must match. The result is the first row returned, or null
        /// when nothing matches or the query fails.
        /// </summary>
        public async Task<TafsilBusiness> GetAsync(Guid hesabGuid, HesabType hesabtype, string traName)
        {
            if(this.IsDisposed)
                {
                throw new ObjectDisposedException(GetType().Name);
                }

            using(var monitor = new JaegerMonitor())
                {
                try
                    {
                    // The enum is formatted into the text with its default string conversion,
                    // while GetAllAsync compares HType with the numeric value.
                    var query = $"{Query} where Guid='{hesabGuid}' and HType='{hesabtype}'";
                    var response = await this.AsyncConnection.QueryAsync<TafsilBusinessWithEmptyConstructor>(query);
                    return response?.FirstOrDefault();
                    }
                catch(Exception ex)
                    {
                    Log.Error(ex, "");
                    return null;
                    }
                }
            }

        /// <summary>
        /// The query has no ORDER BY, so if several rows share a code, which one FirstOrDefault
        /// returns depends on the order SQLite yields them in. Errors are logged and give null.
        /// </summary>
        public async Task<TafsilBusiness> GetAsync(long tafsilCode, string traName)
        {
            if(IsDisposed)
                {
                throw new ObjectDisposedException(GetType().Name);
                }

            using(var monitor = new JaegerMonitor())
                {
                try
                    {
                    var query = $"{Query} where Code='{tafsilCode}'";
                    var response = await this.AsyncConnection.QueryAsync<TafsilBusinessWithEmptyConstructor>(query);
                    return response?.FirstOrDefault();
                    }
                catch(Exception ex)
                    {
                    Log.Error(ex, "");
                    return null;
                    }
                }
            }

        /// <summary>
        /// List overload; it always saves with updateAccount true.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(List<TafsilBusiness> lstHesabsListTafsil, short tryCount, string tranName)
        {
            return await this.SaveRangeAsync(lstHesabsListTafsil, updateAccount: true, tryCount: tryCount, tranName: tranName);
        }

        /// <summary>
        /// Maps every item to a Tafsil row before taking the semaphore, so mapping does not hold
        /// the database lock. It then writes every row in one transaction with InsertOrReplace, so
        /// a row whose primary key already exists is overwritten rather than duplicated. The local
        /// line value records how far the attempt got for the error log: 0 while mapping, 2 after
        /// mapping, 3 once the semaphore is held, 4 after the insert loop.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(IEnumerable<TafsilBusiness> lstHesabsListTafsil, bool updateAccount, short tryCount, string tranName)
        {
            int line = 0;
            if(this.IsDisposed)
                {
                throw new ObjectDisposedException(GetType().Name);
                }

            using(var monitor = new JaegerMonitor())
                {
                try
                    {
                    // Passing a null destination makes the mapper build a new list.
                    var temps = await this.MapToDatabase.MapListAsync(ContextGuid, lstHesabsListTafsil, destination: null, tranName);
                    line = 2;
                    // The wait sits outside the inner try, so Release in the finally runs only
                    // after the semaphore was actually acquired.
                    await Locks.DbSemaphore.WaitAsync();
                    line = 3;
                    try
                        {
                        // sqlite-net rolls back the transaction if the lambda throws, so a failed
                        // insert leaves none of this batch's rows written.
                        await this.connectionAync.RunInTransactionAsync((SQLiteConnection tran) =>
                        {

                            foreach(EntityCache.Entities.Accounting.Tafsil t in temps)
                                {
                                    tran.InsertOrReplace(t);
                                }
                            // The lambda captures the local variable, so this update is visible to
                            // the catch block's log message.
                            line = 4;
                        });

                        }
                    finally
                        {
                        Locks.DbSemaphore.Release();
                        }
                    // An empty ReturnedSaveFuncInfo signals success.
                    return new ReturnedSaveFuncInfo();
                    }
                catch(Exception ex)
                    {
                    // On failure the call retries after one second with tryCount reduced by one,
                    // so tryCount 3 gives at most four attempts. The retry goes through the
                    // two-argument overload, which always passes updateAccount true, and its
                    // result is returned; the last failed attempt logs and returns its exception.
                    if(tryCount > 0)
                        {
                        await Task.Delay(1000);
                        // Each retry restarts the whole method: it maps the list again and waits
                        // on the semaphore again, which the failed attempt released in its finally
                        // block.
                        return await SaveRangeAsync(lstHesabsListTafsil, tryCount: (short)(--tryCount), tranName: tranName);
                        }
                    // The logged marker shows which step failed; a marker of 3 means the
                    // transaction itself threw.
                    Log.Error(ex, String.Format("The Line Of Error Has :{0} && Is Dispose :{1}", line, IsDisposed));
                    return new ReturnedSaveFuncInfo(ex: ex);
                    }
                }
            }

        /// <summary>
        /// Each bound is passed twice as positional parameters: once for the null test and once for
        /// the comparison. A null bound drops that side of the range. For example, code1 = 100 and
        /// code2 = null gives Code &gt;= 100 only, and two nulls return every row. The rows are
        /// sorted in memory by Name and then Code, and a failure gives null.
        /// </summary>
        public async Task<IEnumerable<TafsilBusiness>> GetAllBetweenCodesAsync(long? code1, long? code2, string tranName)
        {
            if(IsDisposed)
                {
                throw new ObjectDisposedException(GetType().Name);
                }

            using(var monitor = new JaegerMonitor())
                {
                try
                    {
                    var query = $"{Query} where (? is null or Code>=?) and" +
                                 " (? is null or Code<=?)";
                    // The arguments follow the order of the four ? markers: code1, code1, code2,
                    // code2.
                    var response = (await this.AsyncConnection.QueryAsync<TafsilBusinessWithEmptyConstructor>(query, code1, code1, code2, code2))?.OrderBy(p => p.Name)?.ThenBy(p => p.Code)?.ToList();
                    return response;
                    }
                catch(Exception ex)
                    {
                    Log.Error(ex, "");
                    return null;
                    }
                }
            }

        /// <summary>
        /// Adds p0 to the stored balance inside one UPDATE, so SQLite does the addition rather than
        /// C# reading and rewriting the value. A negative p0 lowers it; for example, Account 500
        /// with p0 -120 becomes 380. If no row has this Guid, nothing changes and success is still
        /// returned.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateAccountAsync(Guid guid, decimal p0, short tryCount, string tranName)
        {
            if(IsDisposed)
                {
                throw new ObjectDisposedException(GetType().Name);
                }

            using(var monitor = new JaegerMonitor())
                {
                try
                    {
                    // The update runs while the shared semaphore is held, so other writers in this
                    // class that wait on it do not run at the same time.
                    await Locks.DbSemaphore.WaitAsync();
                    try
                        {
                        var query = $"Update Tafsil set Account=Account+? where Guid = '{guid}'";
                        // QueryAsync is used to run the UPDATE; its empty row list is discarded.
                        await this.AsyncConnection.QueryAsync<EntityCache.Entities.Accounting.Tafsil>(query, p0);
                        }
                    finally
                        {
                        Locks.DbSemaphore.Release();
                        }
                    return new ReturnedSaveFuncInfo();
                    }
                catch(Exception ex)
                    {
                    // Retries after one second with one fewer try and returns the retry's result;
                    // the original exception is returned only when no tries remain.
                    if(tryCount > 0)
                        {
                        await Task.Delay(1000);
                        return await UpdateAccountAsync(guid, p0: p0, tryCount: (short)(--tryCount), tranName: tranName);
                        }

                    Log.Error(ex, "");
                    return new ReturnedSaveFuncInfo(ex: ex);
                    }
                }
            }

        /// <summary>
        /// Both the type and the code must match; the first row or null is returned, and errors are
        /// logged and give null.
        /// </summary>
        public async Task<TafsilBusiness> GetByTypeAndCodeAsync(HesabType hesabType, long code, string traName)
        {
            if(IsDisposed)
                {
                throw new ObjectDisposedException(GetType().Name);
                }

            using(var monitor = new JaegerMonitor())
                {
                try
                    {
                    var query = $"{Query} where HType='{hesabType}' and Code='{code}'";
                    var response = await this.AsyncConnection.QueryAsync<TafsilBusinessWithEmptyConstructor>(query);
                    return response?.FirstOrDefault();
                    }
                catch(Exception ex)
                    {
                    Log.Error(ex, "");
                    return null;
                    }
                }
            }

        /// <summary>
        /// Loads every row of type Sandogh and sums Account in memory. Zero is returned both when
        /// there are no such rows and when the query fails, so callers cannot tell those cases
        /// apart.
        /// </summary>
        public async Task<decimal> GetSandoghsBalanceAsync(string traName)
        {
            if(IsDisposed)
                {
                throw new ObjectDisposedException(GetType().Name);
                }

            using(var monitor = new JaegerMonitor())
                {
                try
                    {
                    var query = $"{Query} where HType='{HesabType.Sandogh}'";
                    var response = await this.AsyncConnection.QueryAsync<TafsilBusinessWithEmptyConstructor>(query);
                    return response?.Sum(q => q.Account) ?? 0;
                    }
                catch(Exception ex)
                    {
                    Log.Error(ex, "");
                    return 0;
                    }
                }
            }

        /// <summary>
        /// Same as the Sandogh total but for rows of type Bank; both are TotalAccountAsync with a
        /// fixed type.
        /// </summary>
        public async Task<decimal> GetBanksBalanceAsync(string traName)
        {
            if(IsDisposed)
                {
                throw new ObjectDisposedException(GetType().Name);
                }

            using(var monitor = new JaegerMonitor())
                {
                try
                    {
                    var query = $"{Query} where HType='{HesabType.Bank}'";
                    var response = await this.AsyncConnection.QueryAsync<TafsilBusinessWithEmptyConstructor>(query);
                    return response?.Sum(q => q.Account) ?? 0;
                    }
                catch(Exception ex)
                    {
                    Log.Error(ex, "");
                    return 0;
                    }
                }
            }

        /// <summary>
        /// Proposes the next code for a group: the group's highest existing Code plus one, or the
        /// group's CodeMin when the group has no rows yet, or 0 if the group record is also
        /// missing. For example, codes 1001, 1002 and 1005 give 1006, so gaps are not reused. On
        /// error, the exception is added to res and value is left as it was.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<long>> NextCodeInGroupAsync(Guid tfGuid, string tranName)
        {
            if(IsDisposed)
                {
                throw new ObjectDisposedException(GetType().Name);
                }

            using(var monitor = new JaegerMonitor())
                {
                var res = new ReturnedSaveFuncInfoWithValue<long>();
                try
                    {
                    // The group row is read on every call, although its CodeMin is used only when
                    // the group has no rows.
                    var tafsilL = await AsyncConnection.Table<TafsilGroup>().FirstOrDefaultAsync(x => x.Guid == tfGuid);
                    var query = $"{Query} where TafsilGroupGuid='{tfGuid}'";
                    var response = (await this.AsyncConnection.QueryAsync<TafsilBusinessWithEmptyConstructor>(query))?.OrderByDescending(x => x.Code)?.FirstOrDefault();
                    if(response != null)
                        {
                        res.value = response.Code + 1;
                        }
                    else
                        {
                        res.value = tafsilL?.CodeMin ?? 0;
                        }
                    }
                catch(Exception ex)
                    {
                    Log.Error(ex, "");
                    res.AddReturnedValue(ex);
                    }
                return res;
                }
            }


        /// <summary>
        /// Returns every row in the group in the order SQLite yields them, unsorted, copied into a
        /// new list; errors are logged and give null.
        /// </summary>
        public async Task<IEnumerable<TafsilBusiness>> GetAllByTafsilLevelAsync(Guid tfGuid, string traName)
        {
            if(IsDisposed)
                {
                throw new ObjectDisposedException(GetType().Name);
                }

            using(var monitor = new JaegerMonitor())
                {
                try
                    {
                    var query = $"{Query} where TafsilGroupGuid='{tfGuid}'";
                    var response = await this.AsyncConnection.QueryAsync<TafsilBusinessWithEmptyConstructor>(query);
                    return new List<TafsilBusiness>(response);
                    }
                catch(Exception ex)
                    {
                    Log.Error(ex, "");
                    return null;
                    }
                }
            }

        /// <summary>
        /// Sums Account in memory over all rows of the given type; no rows or a failed query both
        /// give zero.
        /// </summary>
        public async Task<decimal> TotalAccountAsync(HesabType type, string tranName)
        {
            if(IsDisposed)
                {
                throw new ObjectDisposedException(GetType().Name);
                }

            using(var monitor = new JaegerMonitor())
                {
                try
                    {
                    var query = $"{Query} where HType='{type}'";
                    var response = await this.AsyncConnection.QueryAsync<TafsilBusinessWithEmptyConstructor>(query);
                    return response?.Sum(q => q.Account) ?? 0;
                    }
                catch(Exception ex)
                    {
                    Log.Error(ex, "");
                    return 0;
                    }
                }
            }

        /// <summary>
        /// Builds the WHERE clause step by step. Each time a condition is added, the clause built
        /// so far is wrapped in parentheses and joined with AND. Status true or false adds Status=1
        /// or Status=0, and null adds no status filter. Tracing status true, type Bank with numeric
        /// value n, and search "ali reza" gives "((( Status=1) AND HType =n) AND  name LIKE ?) AND
        /// name LIKE ?" with arguments %ali% and %reza%. A row must therefore contain every search
        /// word.
        /// </summary>
        public async Task<IEnumerable<TafsilBusiness>> GetAllAsync(string search, CancellationToken token, HesabType? type, IEnumerable<Guid> TafsilLevelGuids, bool? status, string traName)
        {
            if(IsDisposed)
                {
                throw new ObjectDisposedException(GetType().Name);
                }

            using(var monitor = new JaegerMonitor())
                {
                try
                    {

                    // A null search becomes empty, so no name filter is added.
                    search = search?.FixString() ?? "";
                    var words = Text.SplitString(search, " /\\\r\n\t)(-_=+%$@*|><,`~'\".?؟،;:");
                    string temp = "";
                    string whereStatus = "";
                    var args = new List<object>();
                    if(status.HasValue && status.Value)
                        {
                        whereStatus = " Status=1";
                        }
                    else
                    if(status.HasValue && !status.Value)
                        {
                        whereStatus = " Status=0";
                        }
                    // GhostHType and None act like no type at all and add no HType condition.
                    if(type.HasValue && type != HesabType.GhostHType && type != HesabType.None)
                        {
                        if(!string.IsNullOrEmpty(whereStatus))
                            {
                            whereStatus = "(" + whereStatus + ") AND ";
                            }

                        whereStatus += $"HType ={(short)type}";
                        }
                    // Cancellation returns null instead of throwing, and the token is checked only
                    // up to the point where the query starts.
                    if(token.IsCancellationRequested)
                        {
                        return null;
                        }

                    if(!String.IsNullOrEmpty(search))
                        {
                        foreach(var item in words)
                            {
                            if(token.IsCancellationRequested)
                                {
                                return null;
                                }

                            var trimmed = item.Trim();
                            // Words of one character are skipped; for example "a b" adds no name
                            // condition.
                            if(!String.IsNullOrEmpty(trimmed) && trimmed.Length > 1)
                                {
                                if(token.IsCancellationRequested)
                                    {
                                    return null;
                                    }

                                if(!string.IsNullOrEmpty(whereStatus))
                                    {
                                    whereStatus = "(" + whereStatus + ") AND ";
                                    }

                                whereStatus = whereStatus + " name LIKE ?";
                                // Words are bound as parameters, and the % wildcards make each one
                                // match anywhere in the name.
                                args.Add("%" + item + "%");
                                }
                            }
                        }

                    temp = Query;
                    if(!string.IsNullOrEmpty(whereStatus))
                        {
                        temp = temp + " WHERE " + whereStatus;
                        }

                    if(token.IsCancellationRequested)
                        {
                        return null;
                        }
                    // args holds exactly one value per name LIKE marker, in the same order the
                    // markers were added.
                    var response = (await this.AsyncConnection.QueryAsync<TafsilBusinessWithEmptyConstructor>(temp, args.ToArray()))?.OrderBy(p => p.Name)?.ThenBy(p => p.Code)?.ToList();

                    return response;
                    }
                catch(OperationCanceledException)
                    {
                    throw;
                    }
                catch(Exception ex)
                    {
                    Log.Error(ex, $"IsDisposed:{IsDisposed}");
                    return null;
                    }
                }
            }
        /// <summary>
        /// Set only by Dispose; the guard at the start of most methods reads it.
        /// </summary>
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// A second call returns at once. The first call clears the connection field and the
        /// mapper, so MapFromDatabase and MapToDatabase return null afterwards, and then disposes
        /// the base. Any exception is logged rather than rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
                {
                if(IsDisposed)
                    {
                    return;
                    }

                IsDisposed = true;
                this.connectionAync = null;
                Mapper = null;
                base.Dispose();
                }
            catch(Exception ex)
                {
                Log.Error(ex, "");
                }
        }

        /// <summary>
        /// Loads every row through Table&lt;Tafsil&gt; and maps each Guid to its Account. TryAdd
        /// keeps the first value for a duplicate Guid. An empty table gives an empty dictionary,
        /// and a failure gives null.
        /// </summary>
        public async Task<ConcurrentDictionary<Guid, decimal>> GetAccountsAsync(string traName)
        {
            if(IsDisposed)
                {
                throw new ObjectDisposedException(GetType().Name);
                }

            using(var monitor = new JaegerMonitor())
                {
                var ret = new ConcurrentDictionary<Guid, decimal>();
                try
                    {
                    var allTbs = await this.AsyncConnection.Table<Tafsil>()?.ToListAsync();
                    if(allTbs != null && allTbs.Any())
                        {
                        foreach(var item in allTbs)
                            {
                            ret.TryAdd(item.Guid, item.Account);
                            }
                        }
                    return ret;
                    }
                catch(OperationCanceledException)
                    {
                    throw;
                    }
                catch(Exception ex)
                    {
                    Log.Error(ex, $"IsDisposed:{IsDisposed}");
                    return null;
                    }
                }
            }

        /// <summary>
        /// Always throws ArgumentException, so saving a single item must go through the overload
        /// that takes updateAccount.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(TafsilBusiness tafsil, short tryCount, string tranName)
        {
            throw new ArgumentException("please fill parameter updateAccount!");
        }

        /// <summary>
        /// If the incoming object has no GardeshHesab entries, it first loads the stored object for
        /// the same Guid through the base GetAsync and copies over whatever GardeshHesab that
        /// returns. A missing stored object leaves the value null. It then hands the object and
        /// tryCount to the base SaveAsync. Any exception, including one caused by a null tafsil, is
        /// added to the result rather than thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveAsync(TafsilBusiness tafsil, bool updateAccount, short tryCount, string tranName)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
                {
                if(!(tafsil.GardeshHesab?.Any() ?? false))
                    {
                    var oldTf = await base.GetAsync(tafsil.Guid, tranName);
                    tafsil.GardeshHesab = oldTf?.GardeshHesab?.ToList();
                    }

                ret.AddReturnedValue(await base.SaveAsync(tafsil, tryCount, tranName));
                }
            catch(Exception ex)
                {
                ret.AddReturnedValue(ex);
                Log.Error(ex, "");
                }

            return ret;

        }

        /// <summary>
        /// The same mapper object serves both directions through its two interface implementations.
        /// </summary>
        public override IItemAsyncMapper<EntityCache.Entities.Accounting.Tafsil, TafsilBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<TafsilBusiness, EntityCache.Entities.Accounting.Tafsil> MapToDatabase => Mapper;



        /// <summary>
        /// Copies the shared fields between TafsilBusiness and Tafsil. The database direction also
        /// writes GardeshHesab and SumAghsat. The business direction sets the context and marks the
        /// object as unchanged. In either direction, an exception is logged and the partly filled
        /// destination is returned.
        /// </summary>
        private class mapper : IItemAsyncMapper<TafsilBusiness, EntityCache.Entities.Accounting.Tafsil>,
                IItemAsyncMapper<EntityCache.Entities.Accounting.Tafsil, TafsilBusiness>
            {
            public async Task<EntityCache.Entities.Accounting.Tafsil> MapAsync(string contextGuid, TafsilBusiness source, EntityCache.Entities.Accounting.Tafsil destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                    {
                    // A null source gives null rather than an empty row.
                    if(source == null)
                        {
                        return null;
                        }

                    // A supplied destination is overwritten in place; otherwise a new row is
                    // created.
                    if(destination == null)
                        {
                        destination = new EntityCache.Entities.Accounting.Tafsil();
                        }

                    destination.Guid = source.Guid;
                    destination.Name = source.Name;
                    destination.Code = source.Code;
                    destination.Status = source.Status;
                    destination.Description = source.Description;
                    destination.System = source.System;
                    destination.TafsilGroupGuid = source.TafsilGroupGuid;
                    destination.HType = source.HType;
                    destination.Account = source.Account;
                    destination.SumAghsat = source.SumAghsat;
                    destination.DateM = source.DateM;
                    destination.Modified = source.Modified;

                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    // ToArray copies the list into a new array for the blob column; a null list
                    // stays null.
                    destination.GardeshHesab = source.GardeshHesab?.ToArray();
                    }
                catch(Exception ex)
                    {
                    Log.Error(ex, "");
                    }

                return destination;
            }

            public async Task<TafsilBusiness> MapAsync(string contextGuid, EntityCache.Entities.Accounting.Tafsil source, TafsilBusiness destination = null, string tranName = "", CancellationToken token = default)
            {
                try
                    {
                    if(source == null)
                        {
                        return null;
                        }

                    if(destination == null)
                        {
                        // ContextGuid is assigned again below, so a destination passed in by the
                        // caller also receives this context.
                        destination = new TafsilBusiness(contextGuid);
                        }

                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Name = source.Name;
                    destination.Code = source.Code;
                    destination.Status = source.Status;
                    destination.Description = source.Description;
                    destination.System = source.System;
                    destination.TafsilGroupGuid = source.TafsilGroupGuid;
                    destination.HType = source.HType;
                    destination.Account = source.Account;
                    destination.SumAghsat = source.SumAghsat;
                    destination.DateM = source.DateM;
                    destination.Modified = source.Modified;

                    destination.ServerStatus = source.ServerStatus;
                    destination.DeliveryId = source.DeliveryId;
                    destination.DeliveryMessage = source.DeliveryMessage;
                    destination.DeliveryShortMessage = source.DeliveryShortMessage;
                    destination.HostRefrenced = source.HostRefrenced;
                    destination.DeliveryDate = source.DeliveryDate;
                    // Marks the freshly loaded object as having no pending change.
                    destination.ChangeStatus = EntityChangeSt.None;
                    }
                catch(Exception ex)
                    {
                    Log.Error(ex, "");
                    }

                return destination;
            }

            /// <summary>
            /// Both list forms pass this mapper to MapperUtilities for each item; the token is not
            /// passed on.
            /// </summary>
            public Task<List<EntityCache.Entities.Accounting.Tafsil>> MapListAsync(string contextGuid, IEnumerable<TafsilBusiness> source, List<EntityCache.Entities.Accounting.Tafsil> destination = null, string tranName = "", CancellationToken token = default) => MapperUtilities.MapListAsync<TafsilBusiness, EntityCache.Entities.Accounting.Tafsil>(source, contextGuid, this, destination, tranName);
            public Task<List<TafsilBusiness>> MapListAsync(string contextGuid, IEnumerable<EntityCache.Entities.Accounting.Tafsil> source, List<TafsilBusiness> destination = null, string tranName = "", CancellationToken token = default) => MapperUtilities.MapListAsync<EntityCache.Entities.Accounting.Tafsil, TafsilBusiness>(source, contextGuid, this, destination, tranName);
        }

        /// <summary>
        /// Exists only so sqlite-net can construct query results. Its new GardeshHesab hides the
        /// base byte collection with a byte[] for the blob column: the getter returns a copy as an
        /// array, the setter stores a list, and null stays null in both directions.
        /// </summary>
        internal class TafsilBusinessWithEmptyConstructor : TafsilBusiness
        {
            public new byte[] GardeshHesab { get => base.GardeshHesab?.ToArray(); set => base.GardeshHesab = value?.ToList(); }
        }

        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<ConcurrentDictionary<Guid, decimal>> GetAccountsAsync(CancellationToken token, string traName = null) => GetAccountsAsync(traName);
        public Task<TafsilBusiness> GetAsync(long tafsilCode, CancellationToken token, string traName = null) => GetAsync(tafsilCode, traName);
        public Task<TafsilBusiness> GetByTypeAndCodeAsync(HesabType hesabType, long code, CancellationToken token, string traName = null) => GetByTypeAndCodeAsync(hesabType, code, traName);
        /// <summary>
        /// Goes to the four-argument SaveAsync, not the base override, which always throws.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> SaveAsync(TafsilBusiness tafsil, bool updateAccount, short tryCount, CancellationToken token, string tranName = null) => SaveAsync(tafsil, updateAccount, tryCount, tranName);
        public Task<decimal> TotalAccountAsync(HesabType type, CancellationToken token, string tranName = null) => TotalAccountAsync(type, tranName);
        public Task<ReturnedSaveFuncInfo> UpdateAccountAsync(Guid guid, decimal p0, short tryCount, CancellationToken token, string tranName = null) => UpdateAccountAsync(guid, p0, tryCount, tranName);

        /// <summary>
        /// Adds p0 to the stored instalment sum of the account in one statement, as UpdateAccountAsync does for the balance.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> UpdateSumAghsatAsync(Guid guid, decimal p0, short tryCount, CancellationToken token, string tranName = null)
        {
            try
            {
                await Locks.DbSemaphore.WaitAsync();
                try
                {
                    // Both values are bound as parameters. If no row has this Guid, nothing
                    // changes and success is still returned.
                    await this.AsyncConnection.ExecuteAsync("Update Tafsil set SumAghsat=SumAghsat+? where Guid = ?", p0, guid);
                }
                finally
                {
                    Locks.DbSemaphore.Release();
                }
                return new ReturnedSaveFuncInfo();
            }
            catch (Exception ex)
            {
                // Unlike the retries above, tryCount is decremented without changing the local,
                // but the count is the same: tryCount plus one attempts in all. The token is
                // passed to each retry but never checked.
                if (tryCount > 0)
                {
                    await Task.Delay(1000);
                    return await UpdateSumAghsatAsync(guid, p0, (short)(tryCount - 1), token, tranName);
                }
                Log.Error(ex, "");
                return new ReturnedSaveFuncInfo(ex: ex);
            }
        }

        }
    }
