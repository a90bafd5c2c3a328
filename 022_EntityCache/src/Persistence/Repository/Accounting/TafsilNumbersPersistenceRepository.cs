/*
 * Reads and deletes TafsilNumbers rows over a SQLite async connection and converts them to and
 * from TafsilNumberBusiness objects. Every query and delete first checks the disposed flag, runs
 * inside a JaegerMonitor scope, and filters the table by a guid, a number or a non-empty title.
 * Query rows are converted through MapFromDatabase, which returns the nested mapper. Reads log any
 * exception and return null. Deletes wait one second and call themselves again while tryCount is
 * above zero, then return a ReturnedSaveFuncInfo built from the exception. The CancellationToken
 * forms at the end forward to these methods without passing the token.
 */
using System.Threading;
#region ProjectImport

using EntityCache.Business.Accounting;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Entities.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Mapping;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

#endregion ProjectImport

namespace EntityCache.Persistence.Repository.Accounting
{
    public class TafsilNumbersPersistenceRepository : PersistenceNoGuidRepository<TafsilNumberBusiness, TafsilNumbers>, ITafsilNumberRepository
    {
        #region private

        /// <summary>
        /// Set once in the constructor and cleared in Dispose; every method checks IsDisposed
        /// before using it.
        /// </summary>
        private SQLiteAsyncConnection connectionAync;

        #region // Mapper //

        /// <summary>
        /// One instance handles both mapping directions, since MapFromDatabase and MapToDatabase
        /// both return it; Dispose sets it to null.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        #endregion // Mapper //

        #endregion private

        #region Constructor

        public TafsilNumbersPersistenceRepository(SQLiteAsyncConnection asyncConnection, WebContextHolder context) : base(asyncConnection, context)
        {

            // Reads this class's own IsDisposed, which hides the base member, not the base class
            // flag.
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }


            connectionAync = asyncConnection;
        }

        #endregion Constructor

        #region Methods

        public async Task<List<TafsilNumberBusiness>> GetAllAsync(Guid tafsilGuid, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }


            using (new JaegerMonitor(nameof(GetAllAsync)))
            {
                try
                {
                    // sqlite-net turns the lambda into a SQL WHERE clause, so only rows with this
                    // TafsilGuid are loaded. The mapped objects carry this repository's
                    // ContextGuid.
                    var actLST = await connectionAync.Table<TafsilNumbers>().Where(x => x.TafsilGuid == tafsilGuid).ToListAsync();
                    return await MapFromDatabase.MapListAsync(ContextGuid, actLST);



                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    // Null marks a failure, while an empty list means no rows matched, so callers
                    // must check for null.
                    return null;
                }

            }
        }

        public async Task<List<TafsilNumberBusiness>> GetInfoAsync(long number, bool? status, string tranName)
        {

            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }


            using (new JaegerMonitor(nameof(GetInfoAsync)))
            {
                try
                {
                    // Matches OriginalNumber only and can return several rows if more than one
                    // tafsil shares the number.
                    var lst = await connectionAync.Table<TafsilNumbers>().Where(p => p.OriginalNumber == number).ToListAsync();

                    return await MapFromDatabase.MapListAsync(ContextGuid, lst);


                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);


                    return null;
                }
            }
        }

        public async Task<List<string>> GetTitleListAsync(string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }


            using (new JaegerMonitor(nameof(GetTitleListAsync)))
            {
                try
                {
                    // Rows with a null or empty Title are dropped in the query, so they never
                    // appear in the list.
                    var lst = await connectionAync.Table<TafsilNumbers>()?.Where(q => !string.IsNullOrEmpty(q.Title))?.ToListAsync();

                    // Each title appears once: rows titled A, A and B give a two-item list.
                    var titleLIST = lst?.Select(q => q.Title)?.Distinct()?.ToList();

                    return titleLIST;
                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);


                    return null;
                }
            }
        }

        public async Task<List<TafsilNumberBusiness>> GetInfoByCalcNumberAsync(long number, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }


            using (new JaegerMonitor(nameof(GetInfoByCalcNumberAsync)))
            {
                try
                {
                    // Same as GetInfoAsync, but it matches the CalcedNumber column rather than
                    // OriginalNumber.
                    var lst = await connectionAync.Table<TafsilNumbers>().Where(p => p.CalcedNumber == number).ToListAsync();
                    return await MapFromDatabase.MapListAsync(ContextGuid, lst);


                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);


                    return null;
                }
            }
        }

        public async Task<ReturnedSaveFuncInfo> RemoveAsync(List<Guid> tafsilGuids, short tryCount, string tranName)
        {
            // Records how far the try block got, so the log shows whether the failure came from
            // the deletes (1) or after them (2).
            int line = 0;

            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            using (new JaegerMonitor(nameof(RemoveAsync)))
            {
                try
                {
                    line = 1;

                    // Each guid gets its own DELETE, with no transaction. If a later guid fails,
                    // the earlier ones stay deleted, and the retry deletes zero rows for them. An
                    // empty list deletes nothing and returns success. A null list throws inside
                    // the try and goes through the retry path like any other failure.
                    foreach (var tfGuid in tafsilGuids)
                        await connectionAync.Table<TafsilNumbers>().DeleteAsync(q => q.TafsilGuid == tfGuid);

                    line = 2;


                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"line:{line}");


                    // With tryCount 2 and every attempt failing, the method runs three times,
                    // waiting a second after each failure. The call with 0 returns the error
                    // result. The prefix decrement passes the reduced count into the recursive
                    // call.
                    if (tryCount > 0)
                    {
                        await Task.Delay(1000);
                        // The retry's result is returned to the caller.
                        return await RemoveAsync(tafsilGuids, --tryCount, tranName);
                    }
                    

                    // The final failure is logged twice: once with the line marker and once here
                    // without it.
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return new ReturnedSaveFuncInfo(ex);
                }

                // A fresh instance is returned when the delete succeeded.
                return new ReturnedSaveFuncInfo();


            }
        }

        /// <summary>
        /// Removes every row of one tafsil, with the same retry and logging pattern as the list
        /// overload.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid tafsilGuid, short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            int line = 0;

            using (new JaegerMonitor(nameof(RemoveAsync)))
            {
                try
                {
                    line = 1;

                    await connectionAync.Table<TafsilNumbers>().DeleteAsync(p => p.TafsilGuid == tafsilGuid);

                    line = 2;

                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex, $"line:{line}");


                    if (tryCount > 0)
                    {
                        await Task.Delay(1000);
                        return await RemoveAsync(tafsilGuid, --tryCount, tranName);
                    }
                    

                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return new ReturnedSaveFuncInfo(ex);
                }

                return new ReturnedSaveFuncInfo();


            }
        }

        /// <summary>
        /// Deletes only the rows that match both the guid and OriginalNumber. This overload has no
        /// line marker and does not log the attempts that get retried.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid tafsilGuid, long Number, short tryCount, string tranName)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }


            using (new JaegerMonitor(nameof(RemoveAsync)))
            {
                try
                {
                    await connectionAync.Table<TafsilNumbers>().DeleteAsync(p => p.TafsilGuid == tafsilGuid && p.OriginalNumber == Number);

                }
                catch (Exception ex)
                {
                    // This overload logs only the last failed attempt, whose exception is then
                    // returned to the caller in the result.
                    if (tryCount > 0)
                    {
                        await Task.Delay(1000);
                        return await RemoveAsync(tafsilGuid, Number, --tryCount, tranName);
                    }
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                    return new ReturnedSaveFuncInfo(ex);
                }

                return new ReturnedSaveFuncInfo();


            }
        }

        #endregion Methods

        #region Disposable

        // To detect redundant calls
        public new bool IsDisposed { get; private set; }


        /// <summary>
        /// Calling it again does nothing, because the flag is set before anything is released. An
        /// exception from the base Dispose is logged, not rethrown.
        /// </summary>
        public override void Dispose()
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }

                // Setting the flag first makes every later method call throw
                // ObjectDisposedException instead of reaching the null connection.
                IsDisposed = true;

                //dispose except Base!
                connectionAync = null;
                Mapper = null;


                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
        }



        #endregion Disposable


        #region private class
        /// <summary>
        /// Both properties return the same mapper object, which the interface casts expose in
        /// opposite directions; after Dispose they return null.
        /// </summary>
        public override IItemAsyncMapper<TafsilNumbers, TafsilNumberBusiness> MapFromDatabase => Mapper;
        public override IItemAsyncMapper<TafsilNumberBusiness, TafsilNumbers> MapToDatabase => Mapper;

        /// <summary>
        /// Copies the same five fields in each direction: TafsilGuid, OriginalNumber, CalcedNumber,
        /// Prefix and Title.
        /// </summary>
        private class mapper : IItemAsyncMapper<TafsilNumberBusiness, TafsilNumbers>,
            IItemAsyncMapper<TafsilNumbers, TafsilNumberBusiness>
        {
            /// <summary>
            /// A null source yields null even if a destination was supplied. Otherwise the given
            /// destination is filled in place or a new entity is created. An exception is logged,
            /// and the destination is returned filled up to the failing field.
            /// </summary>
            public async Task<TafsilNumbers> MapAsync(string contextGuid, TafsilNumberBusiness source,
                TafsilNumbers destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                try
                {
                    if (source == null)
                        return destination = null;

                    if (destination == null)
                        destination = new TafsilNumbers();
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.OriginalNumber = source.OriginalNumber;
                    destination.CalcedNumber = source.CalcedNumber;
                    destination.Prefix = source.Prefix;
                    destination.Title = source.Title;

                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }

            /// <summary>
            /// Mirrors the entity mapping but also stamps the caller's contextGuid onto the
            /// business object.
            /// </summary>
            public async Task<TafsilNumberBusiness> MapAsync(string contextGuid, TafsilNumbers source,
                TafsilNumberBusiness destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {

                try
                {
                    if (source == null)
                        return destination = null;

                    if (destination == null)
                        destination = new TafsilNumberBusiness(contextGuid);

                    // Set even when a destination was passed in, so a reused business object takes
                    // on the new context.
                    destination.ContextGuid = contextGuid;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.OriginalNumber = source.OriginalNumber;
                    destination.CalcedNumber = source.CalcedNumber;
                    destination.Prefix = source.Prefix;
                    destination.Title = source.Title;


                }
                catch (Exception ex)
                {
                    WebErrorLog.ErrorLogInstance.StartLog(ex);
                }

                return destination;
            }


            public Task<List<TafsilNumbers>> MapListAsync(string contextGuid, IEnumerable<TafsilNumberBusiness> source, List<TafsilNumbers> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                // Hands the list and this mapper to MapperUtilities, which picks the per-item
                // overload by the source element type. The token is not passed on.
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }

            public Task<List<TafsilNumberBusiness>> MapListAsync(string contextGuid, IEnumerable<TafsilNumbers> source, List<TafsilNumberBusiness> destination = null, string tranName = "", System.Threading.CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);

            }


        }
        #endregion

        // The repository contract takes a CancellationToken; these forms hand each call to the
        // method of the same name that takes only the transaction name.
        public Task<List<TafsilNumberBusiness>> GetAllAsync(Guid tafsilGuid, CancellationToken token, string tranName = null) => GetAllAsync(tafsilGuid, tranName);
        /// <summary>
        /// The status argument is passed through but does not change the query, which filters only
        /// on OriginalNumber.
        /// </summary>
        public Task<List<TafsilNumberBusiness>> GetInfoAsync(long number, bool? status, CancellationToken token, string tranName = null) => GetInfoAsync(number, status, tranName);
        public Task<List<TafsilNumberBusiness>> GetInfoByCalcNumberAsync(long number, CancellationToken token, string tranName = null) => GetInfoByCalcNumberAsync(number, tranName);
        public Task<List<string>> GetTitleListAsync(CancellationToken token, string tranName = null) => GetTitleListAsync(tranName);
        /// <summary>
        /// The tryCount is passed through unchanged, so the retry rules of the string-only overload
        /// apply.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid tafsilGuid, long Number, short tryCount, CancellationToken token, string tranName = null) => RemoveAsync(tafsilGuid, Number, tryCount, tranName);
        public Task<ReturnedSaveFuncInfo> RemoveAsync(Guid tafsilGuid, short tryCount, CancellationToken token, string tranName = null) => RemoveAsync(tafsilGuid, tryCount, tranName);
        /// <summary>
        /// Forwards the list as is, so a null or empty list behaves as it does in the list overload
        /// of RemoveAsync.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> RemoveAsync(List<Guid> tafsilGuids, short tryCount, CancellationToken token, string tranName = null) => RemoveAsync(tafsilGuids, tryCount, tranName);

    }
}
