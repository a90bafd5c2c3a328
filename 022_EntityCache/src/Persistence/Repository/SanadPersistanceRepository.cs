/*
 * Stores Sanad rows in SQLite and turns them into SanadBusiness objects with their Sanad_Det
 * detail rows attached; the detail rows are read and written by a detail repository built on the
 * same connection and context. Reads find the row by number, Guid or a matching detail row, map it
 * with the nested mapper, then load the details by the mapped object's number. Saves map back to a
 * row and, while holding Locks.DbSemaphore, replace that row and all of its detail rows. The try
 * blocks log failures through WebErrorLog and return null, 0, Temp or a failed
 * ReturnedSaveFuncInfo instead of throwing. Save and remove retry after a one-second pause while
 * tryCount is above zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Cheque;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Entities;
using EntityCache.Filters;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using System.Threading.Tasks.Dataflow;
using EntityCache.Repository;

    namespace EntityCache.Persistence.Repository
    {
        internal partial class SanadPersistanceRepository : PersistenceRepository<SanadBusiness, Sanad>, ISanadRepository
        {

            #region Getter & Setter

            /// <summary>
            /// Both flags are true because the mapper carries Status and Modified across in both
            /// directions, so Sanad rows hold these values.
            /// </summary>
            public override bool HasStatus => true;
            public override bool HasModified => true;

            /// <summary>
            /// This is the same connection that is handed to the base class. The reads below query
            /// through the inherited AsyncConnection.
            /// </summary>
            SQLiteAsyncConnection connectionAync;
            /// <summary>
            /// The detail repository is created over the same connection and context. Detail writes
            /// therefore go through the connection that holds the row they belong to.
            /// </summary>
            Sanad_DetPersistanceRepository detRepo;
            /// <summary>
            /// A single mapper instance serves both the from-database and to-database directions.
            /// Dispose sets it to null, after which MapFromDatabase and MapToDatabase return null.
            /// </summary>
            private mapper Mapper { get; set; } = new mapper();
            #endregion


            #region Constructor

            public SanadPersistanceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }
                connectionAync = asyncConnection;
                // The detail repository is created once here and reused by every read, save and
                // remove below, so it lives as long as this repository.
                detRepo = new Sanad_DetPersistanceRepository(asyncConnection, context);
            }

            #endregion

            #region getAllAsync

            /// <summary>
            /// Loads the first row whose number matches and maps it. Its details are then loaded
            /// using the number read back from the mapped object, not the sanadNo argument. Any
            /// failure along the way is logged and turns into a null result.
            /// </summary>
            public async Task<SanadBusiness> GetAsync(int sanadNo, string tranName)
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                // The monitor is scoped with using, so it is disposed whether the method returns
                // normally or through the catch.
                using (new JaegerMonitor())
                {
                    try
                    {
                        var d = await AsyncConnection.Table<Sanad>().Where(p => p.SanadNo == sanadNo).FirstOrDefaultAsync();

                        var ret = await MapFromDatabase.MapAsync(ContextGuid, d, tranName: tranName);

                        // Details are attached after the row is mapped because they are fetched by
                        // the row's number. They are passed with EnSystem.Accounting and false to
                        // the business object's add-range call.
                        await ret.AddRangeToListSanadAsync(await detRepo.GetAllAsync(await ret.GetSanadNoAsync(), tranName), EnSystem.Accounting, false);

                        return ret;
                    }
                    catch (Exception e)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(e);
                        return null;
                    }

                }
            }

            #endregion

            #region getAllAsync(guid)

            /// <summary>
            /// Same flow as the number-based overload, but the row is looked up by its Guid. The
            /// mapped object's number is then used to load the details.
            /// </summary>
            public async Task<SanadBusiness> GetAsync(Guid guid, string tranName)
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                using (new JaegerMonitor())
                {
                    try
                    {
                        var d = await AsyncConnection.Table<Sanad>().FirstOrDefaultAsync(p => p.Guid == guid);

                        var ret = await MapFromDatabase.MapAsync(ContextGuid, d, tranName: tranName);
                        // When no row has this Guid, the mapper returns null. This check keeps the
                        // detail load from running on a null object, so the caller simply gets
                        // null back.
                        if (ret != null)
                            await ret.AddRangeToListSanadAsync(await detRepo.GetAllAsync(await ret.GetSanadNoAsync(), tranName), EnSystem.Accounting, false);

                        return ret;
                    }
                    catch (Exception e)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(e);
                        return null;
                    }

                }
            }

            #endregion

            #region GetSanadStAsync

            /// <summary>
            /// Reads only the status column of the first row with this number; no mapping or detail
            /// loading takes place. When no row matches, or the query throws, the result is
            /// SanadSt.Temp.
            /// </summary>
            public async Task<SanadSt> GetSanadStBySanadNoAsync(int SanadNO, string tranName)
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                using (new JaegerMonitor())
                {
                    try
                    {
                        return (await AsyncConnection.Table<Sanad>().FirstOrDefaultAsync(p => p.SanadNo == SanadNO))?.SanadSt ?? SanadSt.Temp;
                    }
                    catch (Exception e)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(e);
                        return SanadSt.Temp;
                    }

                }
            }

            #endregion

            #region SaveAsync

            /// <summary>
            /// Writes the row and rebuilds its details in one locked section. On an exception it
            /// retries after one second with tryCount reduced by one. For example, tryCount 2 gives
            /// at most three attempts, and only the last failure is logged and returned.
            /// </summary>
            public async Task<ReturnedSaveFuncInfo> SaveAsync(SanadBusiness item, short tryCount, string tranName)
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }
                using (new JaegerMonitor())
                {
                    try
                    {
                        // A Guid is assigned before mapping, so the stored row and the detail
                        // removal below both use the same non-empty key.
                        if (item.Guid == Guid.Empty)
                            item.Guid = Guid.NewGuid();

                        // The mapper catches its own exceptions and logs them itself. A mapping
                        // failure therefore does not reach the retry logic; the partly filled row
                        // is what gets written.
                        var res = await MapToDatabase.MapAsync(ContextGuid, item, tranName: tranName);

                        try
                        {
                            // The semaphore is released in the finally block, so it is already
                            // free before a retry calls SaveAsync again. Without that, the
                            // recursive call would wait on a semaphore held by its own caller.
                            await Locks.DbSemaphore.WaitAsync();
                            await AsyncConnection.InsertOrReplaceAsync(res);
                            // Existing details for this Guid are removed before the current list
                            // is saved. This makes the stored details match ListSanad_Det exactly,
                            // so lines dropped from the business object do not linger in the
                            // database.
                            await detRepo.RemoveAsync(item.Guid, tryCount, tranName);
                            // ToList takes a snapshot of the detail collection at this point and
                            // passes that snapshot to the range save.
                            await detRepo.SaveRangeAsync(item.ListSanad_Det.ToList(), tryCount, tranName);
                        }
                        finally
                        {
                            Locks.DbSemaphore.Release();
                        }

                        return new ReturnedSaveFuncInfo();
                    }
                    catch (Exception ex)
                    {
                        if (tryCount > 0)
                        {
                            await Task.Delay(1000);
                            // The pre-decrement passes tryCount minus one into the retry. The
                            // recursion stops once it reaches zero, and that call then logs and
                            // returns the error.
                            return await SaveAsync(item, --tryCount, tranName);
                        }

                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                        return new ReturnedSaveFuncInfo(ex);
                    }
                }
            }
            #endregion

            #region NextId

            /// <summary>
            /// Computes the next number as the highest stored number plus one, after loading every
            /// row. For example, stored numbers 3 and 7 give 8, and an empty table gives 0 + 1 = 1.
            /// Any other failure returns 0.
            /// </summary>
            public async Task<int> NextIdAsync(string traName)
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }
                using (new JaegerMonitor())
                {
                    try
                    {
                        var lst = await AsyncConnection.Table<Sanad>().ToListAsync();
                        // The cast to int? makes Max return null on an empty list instead of
                        // throwing. The ?? 0 then turns that null into a starting point of zero.
                        return (Enumerable.Max(lst, p => (int?)p.GetSanadNo()) ?? 0) + 1;
                    }
                    catch (ThreadAbortException)
                    {
                        // ThreadAbortException is rethrown rather than logged, so thread aborts
                        // are not converted into a 0 result.
                        throw;
                    }
                    catch (Exception e)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(e);
                        return 0;
                    }
                }
            }

            #endregion

            #region RemoveAsync

            /// <summary>
            /// Deletes a row and its details by Guid under the same lock and retry scheme as
            /// SaveAsync, with one-second pauses and tryCount counting down to zero.
            /// </summary>
            public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid item, short tryCount, string tranName)
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }
                using (new JaegerMonitor())
                {
                    try
                    {
                        await Locks.DbSemaphore.WaitAsync();
                        try
                        {
                            // Details are removed before the row itself. If detail removal throws,
                            // the row stays in place, and a retry repeats both steps in the same
                            // order.
                            await detRepo.RemoveAsync(item, tryCount, tranName);

                            // DeleteAsync with a predicate removes every row with this Guid, not
                            // only the first one.
                            await AsyncConnection.Table<Sanad>().DeleteAsync(p => p.Guid == item);
                        }
                        finally
                        {
                            Locks.DbSemaphore.Release();
                        }

                        return new ReturnedSaveFuncInfo();
                    }
                    catch (Exception ex)
                    {
                        if (tryCount > 0)
                        {
                            await Task.Delay(1000);
                            return await RemoveAsync(item, --tryCount, tranName);
                        }

                        WebErrorLog.ErrorLogInstance.StartLog(ex);
                        return new ReturnedSaveFuncInfo(ex);
                    }
                }
            }


            #endregion


            #region GetSanadNoByGuidAsync

            /// <summary>
            /// Returns the number of the first row with this Guid. Any exception on the way is
            /// logged and turns into 0.
            /// </summary>
            public async Task<int> GetSanadNoByGuidAsync(Guid Guid, string tranName)
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }
                using (new JaegerMonitor())
                {
                    Sanad lst = null;
                    try
                    {
                        lst = await AsyncConnection.Table<Sanad>().Where(p => p.Guid == Guid)?.FirstOrDefaultAsync();

                        return lst.GetSanadNo();
                    }
                    catch (Exception e)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(e);
                        return 0;
                    }
                }
            }
            #endregion

            #region GetFromDbAsync

            /// <summary>
            /// Always reads from the database through GetAsync(Guid, string), including the detail
            /// loading that method performs.
            /// </summary>
            public Task<SanadBusiness> GetFromDbAsync(Guid guid, string traName)
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }
                return GetAsync(guid, traName);
            }

            public async Task<SanadBusiness> GetFromDbAsync(Guid sanadGuid, Document sanadType, string tranName)
            {
                return null;
            }
            #endregion

            #region GetSanadStByGuidType
            /// <summary>
            /// Goes through the detail-based lookup below and reads only the status from the
            /// result. When nothing is found or the load fails, the result is SanadSt.Temp.
            /// </summary>
            public async Task<SanadSt> GetSanadStByGuidTypeAsync(Guid SanadGuid, Document SanadType, string traName)
            {
                return (await GetAsync(SanadGuid, SanadType, false, traName))?.SanadSt ?? SanadSt.Temp;
            }

            #endregion

            #region GetAsync

            /// <summary>
            /// Finds the first detail row whose AsGuid and AsType match, then loads the full object
            /// by that detail's SanadNo. When no detail row matches, the number 0 is passed on.
            /// </summary>
            public async Task<SanadBusiness> GetAsync(Guid SanadGuid, Document SanadType, bool LoadDets, string traName)
            {
                if (IsDisposed)
                {
                    throw new ObjectDisposedException(GetType().Name);
                }

                // This query is outside any try block, so a database exception here reaches the
                // caller. By contrast, the GetAsync call below logs its own failures and returns
                // null.
                var sDet = await AsyncConnection.Table<Sanad_Det>()
                    .Where(p => p.AsGuid == SanadGuid && p.AsType == SanadType).FirstOrDefaultAsync();
                return await GetAsync(sDet?.SanadNo ?? 0, traName);
            }
            #endregion

            public Task<ReturnedSaveFuncInfo> SaveAsync(SanadBusiness item, int oldSanadNo, string tranName, params Tuple<Document, Guid>[] autoSanadItemsForSave) => Task.FromResult(new ReturnedSaveFuncInfo());

            public Task<decimal> GetBeforeAccountAsync(Guid tafsilGuid, Guid asGuid, Document asType, string tranName) => Task.FromResult(0m);

            public Task<decimal> GetTafsilAccountBeforeDocumentAsync(Guid tafsilGuid, DateTime sanadDate, IEnumerable<Tuple<Guid, Document>> excludeDocuments, int? beforeSanadNo, string tranName) => Task.FromResult(0m);

            public Task<Dictionary<Guid, decimal>> GetCustomerAccountsUntilDateAsync(DateTime untilDate, string tranName) => Task.FromResult(new Dictionary<Guid, decimal>());


            #region Mapper

            /// <summary>
            /// Both mapper properties return the same private instance. They resolve to null once
            /// Dispose has run.
            /// </summary>
            public override IItemAsyncMapper<Sanad, SanadBusiness> MapFromDatabase => Mapper;
            public override IItemAsyncMapper<SanadBusiness, Sanad> MapToDatabase => Mapper;

            /// <summary>
            /// Copies the same set of fields between SanadBusiness and Sanad in each direction. The
            /// number is moved through the SetSanadNo and GetSanadNo methods rather than through a
            /// property.
            /// </summary>
            private class mapper : IItemAsyncMapper<SanadBusiness, Sanad>, IItemAsyncMapper<Sanad, SanadBusiness>
            {
                /// <summary>
                /// A null source returns null even when a destination object was passed in. When a
                /// destination is given, it is filled in place and returned.
                /// </summary>
                public async Task<Sanad> MapAsync(string contextGuid, SanadBusiness source, Sanad destination = null, string tranName = "", CancellationToken token = default)
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return destination;
                        }

                        if (destination == null)
                            destination = new Sanad();

                        // مقادیر یکسان را تخصیص می دهیم                    
                        destination.Sum = source.Sum;
                        destination.Guid = source.Guid;
                        destination.Status = source.Status;
                        destination.Modified = source.Modified;
                        destination.DateM = source.DateM;
                        destination.Description = source.Description;
                        // The number is read with the business object's async getter before it is
                        // stored on the row.
                        destination.SetSanadNo(await source.GetSanadNoAsync());
                        destination.SanadSt = source.SanadSt;
                        destination.UserGuid = source.UserGuid;
                        destination.IsTemp = source.IsTemp;

                    }
                    catch (Exception e)
                    {
                        WebErrorLog.ErrorLogInstance.StartLog(e);
                    }
                    return destination;
                }

                /// <summary>
                /// A business object built from a row gets the caller's contextGuid. Its
                /// ChangeStatus is set to None, so a freshly loaded object starts out as unchanged.
                /// </summary>
                public async Task<SanadBusiness> MapAsync(string contextGuid, Sanad source, SanadBusiness destination = null, string tranName = "", CancellationToken token = default)
                {
                    try
                    {
                        if (source == null)
                        {
                            destination = null;
                            return destination;
                        }

                        // The constructor receives the contextGuid as well, and the next
                        // assignment sets the same value again on objects passed in by the caller.
                        if (destination == null)
                            destination = new SanadBusiness(contextGuid);

                        // مقادیر یکسان را تخصیص می دهیم                    
                        destination.ContextGuid = contextGuid;
                        destination.Guid = source.Guid;
                        destination.Status = source.Status;
                        destination.Modified = source.Modified;
                        destination.DateM = source.DateM;
                        destination.Description = source.Description;
                        destination.SetSanadNo(source.GetSanadNo());
                        destination.SanadSt = source.SanadSt;
                        destination.UserGuid = source.UserGuid;
                        destination.IsTemp = source.IsTemp;
                        destination.ChangeStatus = EntityChangeSt.None;
                    }
                    catch (Exception e)
                    {
                        // Exceptions are logged and swallowed here, so the caller gets back
                        // whatever fields were filled before the failure.
                        WebErrorLog.ErrorLogInstance.StartLog(e);
                    }
                    return destination;
                }

                public Task<List<Sanad>> MapListAsync(string contextGuid, IEnumerable<SanadBusiness> source, List<Sanad> destination = null, string tranName = "", CancellationToken token = default)
                {
                    // List mapping hands each item to this mapper through MapperUtilities, passing
                    // the destination list and transaction name along.
                    return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
                }

                public Task<List<SanadBusiness>> MapListAsync(string contextGuid, IEnumerable<Sanad> source, List<SanadBusiness> destination = null, string tranName = "", CancellationToken token = default)
                {
                    // This is the same delegation as the other list method, in the
                    // database-to-business direction.
                    return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
                }
            }

            #endregion

            #region Dispose

            /// <summary>
            /// The data-access methods check this flag first and throw ObjectDisposedException once
            /// it has been set.
            /// </summary>
            public bool IsDisposed { get; private set; }

            /// <summary>
            /// A second Dispose call returns at once because of the flag. Exceptions thrown while
            /// disposing are logged and not rethrown.
            /// </summary>
            public override void Dispose()
            {
                try
                {
                    if (IsDisposed)
                    {
                        return;
                    }

                    // The flag is set before base.Dispose runs, so any call made during teardown
                    // sees the repository as already disposed.
                    IsDisposed = true;

                    // Clearing the mapper makes MapFromDatabase and MapToDatabase return null from
                    // this point on.
                    Mapper = null;
                    
                    base.Dispose();
                }
                catch (Exception e)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(e);
                }
            }
            #endregion

            #region Notimplemented


            public Task<int> UpdateVSanadDetailAsync(short mode, int id, int sanadNo, int oldSanadNo, string oldDateSh, Guid cashierGuid, short tryCount, string tranName)
            {
                throw new NotImplementedException();
            }

            public Task<ReturnedSaveFuncInfo> SanadSortAsync(string tranName)
            {
                throw new NotImplementedException();
            }

            public Task<bool> IsVSanadDetailAsync(int SanadNo, string tranName)
            {
                throw new NotImplementedException();
            }

            public Task<IEnumerable<SanadReportBusiness>> GetAllAsync(SanadFilter filter, string tranName)
            {
                throw new NotImplementedException();
            }
            
            public Task<List<SanadDetReportBusiness>> GetAllRoznameSanadDetAsync(DateTime date1, DateTime date2, string tranName, CancellationToken token)
            {
                throw new NotImplementedException();
            }

            public Task<List<SanadDetReportBusiness>> GetAllRoznameSanadDetAsync(PacketParser.Filters.RoznameFilter filter, string tranName, CancellationToken token)
            {
                throw new NotImplementedException();
            }

            public Task<List<SanadDetRoznameKolBusiness>> GetAllSanadDetRoznameKolAsync(EnDaftarRoznameReportType type, DateTime date1, DateTime date2, string tranName, CancellationToken token)
            {
                throw new NotImplementedException();
            }
            public Task<List<MoeinTafsilReportModel>> GetMoein2TafsilsRptAsync(DateTime date1, DateTime date2, Guid moeinGuid, string tranName, CancellationToken token)
            {
                throw new NotImplementedException();
            }

            public Task<List<MoeinTafsilReportModel>> GetTafsil2MoeinsRptAsync(DateTime date1, DateTime date2, Guid tafsilGuid, string tranName, CancellationToken token)
            {
                throw new NotImplementedException();
            }

            public Task<List<SanadDetRoznameKolBusiness>> GetTestTarazNameAsync(DateTime date, string tranName, CancellationToken token)
            {
                throw new NotImplementedException();
            }

            public Task<List<SanadDetReportBusiness>> GetAllGardeshSanadAsync(ENHesabLevel level, DateTime? date1, DateTime? date2, long? code1, long? code2, long? codeMoein, Guid? kolGuid, string tranName, int? maxCount, short maxParalelThreads, CancellationToken token)
            {
                throw new NotImplementedException();
            }

            public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid asGuid, Document asType, short tryCount, string tranName)
            {
                return new ReturnedSaveFuncInfo();
            }

            public Task<List<MoeinTafsilReportModel>> GetTafsilTajmeeReportAsync(DateTime date1, DateTime date2, string moeinCode1, string moeinCode2, string tafsilCode1, string tafsilCode2, string tranName)
            {
                throw new NotImplementedException();
            }
            public Task<List<SanadDetReportBusiness>> GetMoeinTafsilGardeshAsync(DateTime d1, DateTime d2, Guid tafsilGuid, string moeinCode1, string moeinCode2, string tranName, CancellationToken token)
            {
                throw new NotImplementedException();
            }

            public Task<Guid> AsId_To_AsGuidAsync(int asId, Document asType, string tranName)
            {
                throw new NotImplementedException();
            }

            public Task<ReturnedSaveFuncInfo> ChangeSanadNoAsync(List<int> oldSanadNo, int newSanadNo, string description, DateTime date, string tranName)
            {
                throw new NotImplementedException();
            }

            public Task<ReturnedSaveFuncInfo> ChangeSanadStatusAsync(string sansdNos, SanadSt st, short tryCount, string tranName)
            {
                throw new NotImplementedException();
            }

            public Task<int> CountOfAutoSanadWithDiffrentDateAsync(int sanadNo, DateTime dateM, int asId1, short asType1, int asId2, short asType2, string tranName)
            {
                throw new NotImplementedException();
            }

            public Task<int> CountOfSanadAsync(string tranName)
            {
                throw new NotImplementedException();
            }

            public Task<bool> CheckGhestAsync(Guid sanadGuid, string tranName)
            {
                throw new NotImplementedException();
            }

            public Task<List<BedehiTalabReportBusiness>> GetAllBedehiTalabAsync(BedehiTalabFilter filter, string tranName)
            {
                return null;
            }

            #endregion
        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<Guid> AsId_To_AsGuidAsync(int asId, Document asType, CancellationToken token, string tranName = null) => AsId_To_AsGuidAsync(asId, asType, tranName);
        /// <summary>
        /// Like the forms around it, this passes every argument except the token to the overload
        /// that takes only the transaction name.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> ChangeSanadNoAsync(List<int> oldSanadNo, int newSanadNo, string description, DateTime date, CancellationToken token, string tranName = null) => ChangeSanadNoAsync(oldSanadNo, newSanadNo, description, date, tranName);
        public Task<ReturnedSaveFuncInfo> ChangeSanadStatusAsync(string sansdNos, SanadSt st, short tryCount, CancellationToken token, string tranName = null) => ChangeSanadStatusAsync(sansdNos, st, tryCount, tranName);
        public Task<bool> CheckGhestAsync(Guid sanadGuid, CancellationToken token, string tranName = null) => CheckGhestAsync(sanadGuid, tranName);
        public Task<IEnumerable<SanadReportBusiness>> GetAllAsync(SanadFilter filter, CancellationToken token, string tranName = null) => GetAllAsync(filter, tranName);
        /// <summary>
        /// LoadDets is forwarded as given to the Guid-and-Document lookup.
        /// </summary>
        public Task<SanadBusiness> GetAsync(Guid SanadGuid, Document SanadType, bool LoadDets, CancellationToken token, string traName = null) => GetAsync(SanadGuid, SanadType, LoadDets, traName);
        /// <summary>
        /// This lookup by number goes through the same path as GetAsync(int, string), including
        /// detail loading and a null result on failure.
        /// </summary>
        public Task<SanadBusiness> GetAsync(int sanadNo, CancellationToken token, string tranName = null) => GetAsync(sanadNo, tranName);
        public Task<decimal> GetBeforeAccountAsync(Guid tafsilGuid, Guid asGuid, Document asType, CancellationToken token, string tranName = null) => GetBeforeAccountAsync(tafsilGuid, asGuid, asType, tranName);
        public Task<SanadBusiness> GetFromDbAsync(Guid sanadGuid, Document sanadType, CancellationToken token, string tranName = null) => GetFromDbAsync(sanadGuid, sanadType, tranName);
        /// <summary>
        /// A result of 0 comes back when the Guid lookup throws.
        /// </summary>
        public Task<int> GetSanadNoByGuidAsync(Guid Guid, CancellationToken token, string tranName = null) => GetSanadNoByGuidAsync(Guid, tranName);
        /// <summary>
        /// Missing rows come back as SanadSt.Temp, the same as the token-free form.
        /// </summary>
        public Task<SanadSt> GetSanadStByGuidTypeAsync(Guid SanadGuid, Document SanadType, CancellationToken token, string traName = null) => GetSanadStByGuidTypeAsync(SanadGuid, SanadType, traName);
        /// <summary>
        /// Failures come back as SanadSt.Temp through the token-free form.
        /// </summary>
        public Task<SanadSt> GetSanadStBySanadNoAsync(int SanadNO, CancellationToken token, string tranName = null) => GetSanadStBySanadNoAsync(SanadNO, tranName);
        public Task<List<MoeinTafsilReportModel>> GetTafsilTajmeeReportAsync(DateTime date1, DateTime date2, string moeinCode1, string moeinCode2, string tafsilCode1, string tafsilCode2, CancellationToken token, string tranName = null) => GetTafsilTajmeeReportAsync(date1, date2, moeinCode1, moeinCode2, tafsilCode1, tafsilCode2, tranName);
        public Task<bool> IsVSanadDetailAsync(int SanadNo, CancellationToken token, string tranName = null) => IsVSanadDetailAsync(SanadNo, tranName);
        /// <summary>
        /// The token-free form returns highest number plus one, or 0 after a logged failure.
        /// </summary>
        public Task<int> NextIdAsync(CancellationToken token, string traName = null) => NextIdAsync(traName);
        /// <summary>
        /// This hands the call to the Guid-and-Document removal overload, not to the Guid-only
        /// RemoveAsync that deletes rows.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid asGuid, Document asType, short tryCount, CancellationToken token, string tranName = null) => RemoveAsync(asGuid, asType, tryCount, tranName);
        public Task<ReturnedSaveFuncInfo> SanadSortAsync(CancellationToken token, string tranName = null) => SanadSortAsync(tranName);
        /// <summary>
        /// Loads the full object, details included, by number and returns its Guid. Guid.Empty
        /// comes back when no row matches or the load fails and GetAsync returns null.
        /// </summary>
        public async Task<Guid> GetGuidBySanadNoAsync(int sanadNo, CancellationToken token, string tranName = "") => (await GetAsync(sanadNo, tranName))?.Guid ?? Guid.Empty;

        }
    }
