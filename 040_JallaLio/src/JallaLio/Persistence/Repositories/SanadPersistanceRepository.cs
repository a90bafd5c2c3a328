/*
 * Reads and writes accounting documents (SanadBusiness headers and their Sanad_DetBusiness rows)
 * and produces ledger reports, all by calling stored procedures on a context obtained from
 * dbContext.GetContextAsync(tranName). A public method builds a SqlParameter list, runs a reader,
 * scalar or non-query call, and maps each row through one of the private Load* helpers at the
 * bottom of the class. Methods returning ReturnedSaveFuncInfo log an exception and store it in the
 * result, while the others log and rethrow. A method that opens a context disposes it in finally
 * only when tranName is null or empty. Turnover reports fan out one GetReportAsync call per
 * account on thread-pool tasks, capped by maxParalelThreads, and merge the rows as the tasks
 * finish.
 */
using JallaLio.AssistanceClasses;
using JallaLio.Model;
using JallaLio.Persistence.Repositories.Accounting;
using JallaLio.Persistence.Repositories.Accounting.Sanad;
using JallaLio.Properties;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Business.Global;
using EntityCache.Mapping;
using EntityCache.Mapping.BusinessMappers.Sanad;
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Events;
using PacketParser.Filters;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    internal class SanadPersistanceRepository : SanadPersistanceRepositoryBase
    {
        /// <summary>
        /// Built in the constructor from the same ContextHolder that the base repository receives.
        /// </summary>
        private ViewSanadDetailCoverPersistenceRepository _coverRepo;

        /// <summary>
        /// The holder goes to the base class. The dbContext, ContextGuid, IsDisposed and
        /// _autoArticles members used throughout are not declared here and come through that base.
        /// </summary>
        public SanadPersistanceRepository(ContextHolder db) : base(db)
        {
            _coverRepo = new ViewSanadDetailCoverPersistenceRepository(db);
        }

        /// <summary>
        /// Errors are logged and returned inside ReturnedSaveFuncInfo, not thrown. The context is
        /// disposed here only when no transaction name is given.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> ChangeSanadNoAsync(List<int> oldSanadNo, int newSanadNo, string description, DateTime date, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            // The context is acquired before the try block so that finally can reach it. When
            // tranName is set, the context is left open after the call instead of being disposed.
            var c = await dbContext.GetContextAsync(tranName);
            try
            {
                // The old numbers are not sent as a list. StimulQueryBusiness.SaveAsync stores
                // them and returns an id, and only that id reaches the procedure as @refId. A null
                // result or a null value gives refId 0.
                var refId = (await StimulQueryBusiness.SaveAsync(ContextGuid, oldSanadNo, default))?.value ?? 0;
                List<SqlParameter> sqp = new List<SqlParameter>
                {
                    new SqlParameter("@refId", refId),
                    new SqlParameter("@SanadNO", newSanadNo),
                    new SqlParameter("@Description", description),
                    new SqlParameter("@DateM", date)
                };
                // The current cashier's Guid travels with every renumbering. If
                // GetCurrentCashierAsync returns null, reading .Guid throws, and that exception is
                // caught below and ends up inside res like any other failure.
                var cashierBus = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                sqp.Add(new SqlParameter("@CashierGuid", cashierBus.Guid));

                // The non-query result is added to res. On success, that returned value is all the
                // caller receives.
                res.AddReturnedValue(await c.ExecuteNoneQueryAsync("sp_Sanad_ChangeSanadNO", sqp, tranName, token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

                // The exception is stored in res rather than rethrown, so a caller that never
                // inspects res will not notice the failure.
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync();
                }
            }

            return res;
        }
        public override async Task<ReturnedSaveFuncInfo> ChangeSanadStatusAsync(string sansdNos, PacketParser.Entities.SanadSt st, short tryCount, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            var c = await dbContext.GetContextAsync(tranName);
            try
            {
                // sansdNos is passed through as one string in @SanadNOs. This method does not
                // split or validate it, so the procedure receives exactly what the caller built.
                List<SqlParameter> sqp = new List<SqlParameter> {
                        new SqlParameter("@SanadNOs", sansdNos),
                        new SqlParameter("@ST", st)
                    };

                // As in ChangeSanadNoAsync, failures are logged and returned inside res. The
                // context is disposed in finally only when tranName is empty.
                res.AddReturnedValue(await c.ExecuteNoneQueryAsync("SP_Change_SanadST", sqp, tranName, token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

                res.AddReturnedValue(ex);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync();
                }
            }

            return res;
        }

        public override async Task<bool> CheckGhestAsync(Guid sanadGuid, CancellationToken token, string tranName)
        {
            var c = await dbContext.GetContextAsync(tranName);
            try
            {
                List<SqlParameter> sqp = new List<SqlParameter> {
                    new SqlParameter("@SanadGuid", sanadGuid)
                };

                // The scalar is read as object so that a missing row can be told apart from a
                // value. A null result means "no match" and yields false.
                var value = await c.ExecuteScalarAsync<object>("sp_Sanad_CheckGhest", sqp, tranName, token);
                if (value == null)
                {
                    return false;
                }
                
                // The value goes through ToString and ParseToInt, so any numeric column type
                // works. For example, a scalar of 3 gives true, and 0 gives false.
                return value.ToString().ParseToInt() > 0;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync();
                }
            }
        }

        public override async Task<int> CountOfAutoSanadWithDiffrentDateAsync(int sanadNo, DateTime dateM, Guid asGuid1, short asType1, Guid asGuid2, short asType2, CancellationToken token, string tranName)
        {
            int res = 0;
            var c = await dbContext.GetContextAsync(tranName);
            try
            {
                // Dates before 1900-01-01, including default(DateTime), return 0 without calling
                // the procedure. Because the return sits inside try, finally still runs and
                // disposes a context that has no transaction name.
                if (dateM < new DateTime(1900, 1, 1))
                {
                    return res;
                }

                List<SqlParameter> sqp = new List<SqlParameter> {
                    new SqlParameter("@SanadNO", sanadNo),
                    new SqlParameter("@DateM", dateM),
                    new SqlParameter("@AsGuid1", asGuid1),
                    new SqlParameter("@ASType1", asType1),
                    new SqlParameter("@AsGuid2", asGuid2),
                    new SqlParameter("@ASType2", asType2)
                };

                // All six values are sent as given. The two AsGuid/ASType pairs let the procedure
                // compare against two source documents at once.
                var value = await c.ExecuteScalarAsync<object>("sp_Sanad_CountOFAutoSanadWithDiffrentDate", sqp, tranName, token);
                if (value == null)
                {
                    // A null scalar leaves res at 0. Otherwise the value is parsed through its
                    // string form, so "5" gives 5.
                    return res;
                }

                res = value.ToString().ParseToInt();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync();
                }
            }

            return res;
        }

        public override async Task<IEnumerable<EntityCache.Business.Accounting.SanadReportBusiness>> GetAllAsync(SanadFilter filter, CancellationToken token, string tranName)
        {
            List<EntityCache.Business.Accounting.SanadReportBusiness> ret = new List<EntityCache.Business.Accounting.SanadReportBusiness>();
            var c = await dbContext.GetContextAsync(tranName);
            try
            {
                int refId = 0;
                // The reference id is built only when NumberList has at least one entry. A null or
                // empty list leaves refId at 0, and 0 is what @RefrencedId receives.
                if (filter?.NumberList?.Any() ?? false)
                {
                    refId = (await StimulQueryBusiness.SaveAsync(ContextGuid, filter.NumberList, token, tranName))?.value ?? 0;
                }

                #region Params
                // The range and text bounds are always sent, whatever their values. The optional
                // Guid, date and status filters below are added to the list only when they are
                // set.
                List<SqlParameter> sqp = new List<SqlParameter>
                    {
                        new SqlParameter("@Number_1", filter.NumberFrom),
                        new SqlParameter("@Number_2",filter.NumberTo),
                        new SqlParameter("@Sum1", filter.SumFrom),
                        new SqlParameter("@Sum2", filter.SumTo),
                        new SqlParameter("@Description", filter.Description),
                        new SqlParameter("@Debit_Min", filter.DebitFrom),
                        new SqlParameter("@Debit_Max", filter.DebitTo),
                        new SqlParameter("@Credit_Min", filter.CreditFrom),
                        new SqlParameter("@Credit_Max", filter.CreditTo),
                        new SqlParameter("@RowDescription",filter.RowDescription),
                        new SqlParameter("@HesabCode1", filter.MoeinCodeFrom),
                        new SqlParameter("@HesabCode2", filter.MoeinCodeTo),
                        new SqlParameter("@HesabFullCode1", filter.TafsilCodeFrom),
                        new SqlParameter("@HesabFullCode2", filter.TafsilCodeTo),
                        new SqlParameter("@RefrencedId", refId)
                    };

                // Both a null and Guid.Empty count as "not set", so an empty Guid never reaches
                // the procedure as a cashier filter. The Moein and Tafsil checks below follow the
                // same rule.
                if (filter.CashierGuid != null &&
                             filter.CashierGuid != Guid.Empty)
                {
                    sqp.Add(new SqlParameter("@cashierGuid", filter.CashierGuid));
                }


                if (filter.MoeinGuid != null &&
                             filter.MoeinGuid != Guid.Empty)
                {
                    sqp.Add(new SqlParameter("@MoeinGuid", filter.MoeinGuid));
                }

                if (filter.TafsilGuid != null &&
                             filter.TafsilGuid != Guid.Empty)
                {
                    sqp.Add(new SqlParameter("@tafsilGuid", filter.TafsilGuid));
                }

                // The dates are checked only for null. A DateFrom of any value, even
                // DateTime.MinValue, is sent as @Date1.
                if (filter.DateFrom != null)
                {
                    sqp.Add(new SqlParameter("@Date1", filter.DateFrom));
                }

                if (filter.DateTo != null)
                {
                    sqp.Add(new SqlParameter("@Date2", filter.DateTo));
                }

                if (filter.SanadStatus != null)
                {
                    sqp.Add(new SqlParameter("@SanadST", filter.SanadStatus));
                }
                #endregion

                // The rows come back in the procedure's order and are mapped one by one through
                // LoadSanadReportBusiness. No sorting or deduplication happens here.
                using (var dr = await c.ExecuteReaderAsync("sp_Sanad_Auto_Filter", sqp, tranName, token))
                {
                    #region while
                    while (await dr.ReadAsync())
                    {
                        ret.Add(LoadSanadReportBusiness(dr, token));
                    }
                    dr.Close();
                    #endregion

                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync();
                }
            }
            return ret;
        }

        public override async Task<List<SanadDetReportBusiness>> GetAllGardeshSanadAsync(ENHesabLevel level, DateTime? date1, DateTime? date2, long? code1, long? code2, long? codeMoein, Guid? kolGuid, string tranName, int? maxCount, short maxParalelThreads, CancellationToken token)
        {
            List<SanadDetReportBusiness> ret = new List<SanadDetReportBusiness>();

            // The monitor is disposed when this using block ends, so it spans the whole dispatch,
            // including every parallel per-account query.
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    // Only the three listed levels do anything. Any other ENHesabLevel value
                    // leaves ret as the empty list. code1/code2 are read as Kol, Moein or Tafsil
                    // codes depending on the branch, kolGuid is used only for Moein, and codeMoein
                    // only for Tafsil.
                    switch (level)
                    {
                        case ENHesabLevel.Kol:
                            ret = await GetKolGardeshAsync(code1, code2, date1, date2, maxCount, maxParalelThreads, tranName, token);
                            break;
                        case ENHesabLevel.Moein:
                            ret = await GetMoeinGardeshAsync(code1, code2, date1, date2, kolGuid, maxCount, maxParalelThreads, tranName, token);
                            break;
                        case ENHesabLevel.Tafsil:
                            ret = await GetTafsilGardeshAsync(code1, code2, codeMoein, date1, date2, maxCount, maxParalelThreads, tranName, token);
                            break;
                    }

                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
            }

            return ret;

        }

        private async Task<List<SanadDetReportBusiness>> GetKolGardeshAsync(long? kolCode1, long? kolCode2, DateTime? date1, DateTime? date2, int? maxCount, short maxParalelThreads, string tranName, CancellationToken token)
        {
            List<SanadDetReportBusiness> ret = new List<SanadDetReportBusiness>();
            try
            {
                List<Guid> kolGuidList = new List<Guid>();
                // Every Kol account whose code lies between kolCode1 and kolCode2 is fetched, and
                // each one's Guid becomes one report query.
                List<KolBusiness> kolList = (await KolBusiness.GetAllBetweenCodesAsync(ContextGuid, kolCode1, kolCode2, token)).ToList();
                if ((kolList).Count > 0)
                {
                    kolGuidList.AddRange(kolList.Select(q => q.Guid));
                }

                var tasks = new List<Task<List<SanadDetReportBusiness>>>();
                foreach (var kolGuid in kolGuidList)
                {
                    // Each account runs GetReportAsync on its own thread-pool task. Each call
                    // opens its own context through GetContextAsync, and the closure captures the
                    // loop variable kolGuid for that iteration.
                    tasks.Add(Task.Run(() => GetReportAsync(null, null, kolGuid, date1, date2, maxCount, tranName, token)));
                    // Throttling works like this. A new task is added first and the count is
                    // checked afterwards, so at most maxParalelThreads + 1 queries are in flight.
                    // With maxParalelThreads 2, the third task makes the count 3, and the loop
                    // waits for any one task to finish before starting the fourth. With 0, each
                    // task is awaited before the next starts.
                    if (tasks.Count > maxParalelThreads)
                    {
                        var task = await Task.WhenAny(tasks);
                        tasks.Remove(task);
                        // Awaiting the finished task either yields its rows or rethrows its
                        // exception, which the catch below logs. The rows join ret in completion
                        // order, not account order.
                        var lst = await task;
                        lock (ret)
                        {
                            ret.AddRange(lst);
                        }
                    }
                }

                // The tasks still pending after the loop are drained one at a time with WhenAny,
                // so the slower accounts are merged last.
                while (tasks.Any())
                {
                    var task = await Task.WhenAny(tasks);
                    tasks.Remove(task);
                    var by = await task;
                    lock (ret)
                    {
                        ret.AddRange(by);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return ret;
        }

        private async Task<List<SanadDetReportBusiness>> GetMoeinGardeshAsync(long? moeinCode1, long? moeinCode2, DateTime? date1, DateTime? date2, Guid? kolGuid, int? maxCount, short maxParalelThreads, string tranName, CancellationToken token)
        {
            List<SanadDetReportBusiness> ret = new List<SanadDetReportBusiness>();
            try
            {
                List<Guid> moeinGuidList = new List<Guid>();
                // Moein accounts are selected by code range first. A kolGuid, when given, then
                // narrows that list in memory.
                List<MoeinBusiness> moeinList = (await MoeinBusiness.GetAllBetweenCodesAsync(ContextGuid, moeinCode1, moeinCode2, token))?.ToList();
                if ((moeinList).Count > 0)
                {
                    // A null kolGuid or Guid.Empty applies no Kol restriction. Otherwise only
                    // Moein accounts whose KolGuid matches are kept.
                    if (kolGuid.HasValue && kolGuid != Guid.Empty)
                    {
                        moeinList = moeinList?.Where(q => q.KolGuid == kolGuid).ToList();
                    }
                    moeinGuidList.AddRange(moeinList?.Select(q => q.Guid));
                }

                var tasks = new List<Task<List<SanadDetReportBusiness>>>();
                foreach (var moeinGuid in moeinGuidList)
                {
                    // The Moein Guid is the only account filter passed to GetReportAsync. The
                    // Tafsil and Kol filters stay null for this level.
                    tasks.Add(Task.Run(() => GetReportAsync(null, moeinGuid, null, date1, date2, maxCount, tranName, token)));
                    // This uses the same throttle as the Kol branch: at most maxParalelThreads + 1
                    // concurrent queries, with results merged as each one finishes.
                    if (tasks.Count > maxParalelThreads)
                    {
                        Task<List<SanadDetReportBusiness>> task = await Task.WhenAny(tasks);
                        tasks.Remove(task);
                        ret.AddRange(await task);
                    }
                }

                while (tasks.Any())
                {
                    Task<List<SanadDetReportBusiness>> task = await Task.WhenAny(tasks);
                    tasks.Remove(task);
                    ret.AddRange(await task);
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return ret;
        }

        private async Task<List<SanadDetReportBusiness>> GetTafsilGardeshAsync(long? tafsilCode1, long? tafsilCode2, long? moeinCode, DateTime? date1, DateTime? date2, int? maxCount, short maxParalelThreads, string tranName, CancellationToken token)
        {
            List<SanadDetReportBusiness> ret = new List<SanadDetReportBusiness>();
            try
            {
                List<Guid> tafsilGuidList = new List<Guid>();
                // Tafsil accounts of the EnSystem.AccDoc system are selected with StartCode and
                // EndCode taken from the two bounds. A null or empty result leaves tafsilGuidList
                // empty, and no queries run.
                var tafsilList = await TafsilBusiness.GetAllAsync(ContextGuid, EnSystem.AccDoc, new TafsilFilter() { StartCode = tafsilCode1, EndCode = tafsilCode2 }, token);
                if (tafsilList != null && tafsilList.Any())
                {
                    tafsilGuidList.AddRange(tafsilList.Select(q => q.Guid));
                }

                Guid? moeinGuid = null;
                // A null or zero moeinCode sends no Moein restriction. A code that GetAsync cannot
                // resolve also leaves moeinGuid null, so it has the same effect.
                if (moeinCode.HasValue && moeinCode != 0)
                {
                    MoeinBusiness moein = await MoeinBusiness.GetAsync(ContextGuid, (long)moeinCode, token);
                    moeinGuid = moein?.Guid;
                }


                var tasks = new List<Task<List<SanadDetReportBusiness>>>();
                foreach (var tafsilGuid in tafsilGuidList)
                {
                    // Every Tafsil query carries the same optional Moein Guid, which restricts
                    // each Tafsil's turnover to that single Moein when it is resolved.
                    tasks.Add(Task.Run(() => GetReportAsync(tafsilGuid, moeinGuid, null, date1, date2, maxCount, tranName, token)));
                    // This is the same bounded fan-out as the other levels. When the count goes
                    // past maxParalelThreads, the loop waits for one query and merges its rows
                    // before adding more.
                    if (tasks.Count > maxParalelThreads)
                    {
                        Task<List<SanadDetReportBusiness>> task = await Task.WhenAny(tasks);
                        tasks.Remove(task);
                        ret.AddRange(await task);
                    }
                }

                while (tasks.Any())
                {
                    Task<List<SanadDetReportBusiness>> task = await Task.WhenAny(tasks);
                    tasks.Remove(task);
                    ret.AddRange(await task);
                }

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return ret;
        }

        private async Task<List<SanadDetReportBusiness>> GetReportAsync(Guid? tafsilGuid, Guid? moeinGuid, Guid? kolGuid, DateTime? date1, DateTime? date2, int? maxCount, string tranName, CancellationToken token)
        {
            List<SanadDetReportBusiness> ret = new List<SanadDetReportBusiness>();
            var c = await dbContext.GetContextAsync(tranName);
            try
            {
                List<SqlParameter> sqp = new List<SqlParameter>();
                if (tafsilGuid.HasValue)
                {
                    sqp.Add(new SqlParameter("@TafsilGuid", tafsilGuid));
                }

                if (moeinGuid.HasValue)
                {
                    sqp.Add(new SqlParameter("@MoeinGuid", moeinGuid));
                }

                if (kolGuid.HasValue)
                {
                    sqp.Add(new SqlParameter("@KolGuid", kolGuid));
                }

                if (date1.HasValue)
                {
                    sqp.Add(new SqlParameter("@Date1", date1));
                }

                if (date2.HasValue)
                {
                    sqp.Add(new SqlParameter("@Date2", date2));
                }

                if (maxCount.HasValue)
                {
                    sqp.Add(new SqlParameter("@MaxCount", maxCount));
                }

                using (var dr = await c.ExecuteReaderAsync("sp_GardeshTafsil_GetAllFromWebVeiw", sqp, tranName, token))
                {
                    // The index restarts at 1 on every call. When the Kol, Moein or Tafsil
                    // branches merge several calls, RowIndex is unique only within one account's
                    // block of rows.
                    int index = 0;
                    while (await dr.ReadAsync(token))
                    {
                        // The token is checked on every row as well as in ReadAsync, so a long
                        // result set stops promptly. The resulting OperationCanceledException
                        // passes through without being logged.
                        token.ThrowIfCancellationRequested();
                        // The requested account Guids are handed to LoadDataReport as fallbacks.
                        // They fill MoeinGuid, TafsilGuid or KolGuid only when the row itself left
                        // that field empty.
                        ret.Add(LoadDataReport(ContextGuid, dr, ++index, kolGuid, moeinGuid, tafsilGuid, false, token));
                    }
                    dr.Close();

                }

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync();
                }
            }

            return ret;
        }


        public override async Task<List<SanadDetReportBusiness>> GetAllRoznameSanadDetAsync(DateTime date1, DateTime date2, string tranName, CancellationToken token)
        {
            List<SanadDetReportBusiness> ret = new List<SanadDetReportBusiness>();

            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                var c = await dbContext.GetContextAsync(tranName);
                try
                {
                    List<SqlParameter> sqp = new List<SqlParameter> {
                                new SqlParameter("@D1", date1),
                                new SqlParameter("@D2", date2),
                            };
                    // Every row between @D1 and @D2 is returned and mapped without fallback
                    // account Guids. Because isFromGardesh is false, the account comes from the
                    // row's debit-side or credit-side columns.
                    using (var dr = await c.ExecuteReaderAsync("sp_VRozname_SelectByDate", sqp, tranName, token))
                    {
                        int index = 0;
                        while (await dr.ReadAsync())
                        {
                            ret.Add(LoadDataReport(ContextGuid, dr, ++index, null, null, null, false, token));
                        }
                        dr.Close();

                    }

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await c.DisposeAsync();
                    }
                }
            }

            return ret;
        }

        public override async Task<List<SanadDetRoznameKolBusiness>> GetAllSanadDetRoznameKolAsync(DateTime date1, DateTime date2, string tranName, CancellationToken token)
        {
            var ret = new List<SanadDetRoznameKolBusiness>();
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                var c = await dbContext.GetContextAsync(tranName);
                try
                {
                    List<SqlParameter> sqp = new List<SqlParameter>
                    {
                        new SqlParameter("@Date1", date1),
                        new SqlParameter("@Date2", date2),
                    };
                    // This reader maps through LoadDataRoznameKol with isLoadSanadType true, so
                    // the result set must contain a SanadType column.
                    using (var dr = await c.ExecuteReaderAsync("sp_RoznameKOL_TajmieeByDate", sqp, tranName, token))
                    {
                        while (await dr.ReadAsync())
                        {
                            token.ThrowIfCancellationRequested();

                            ret.Add(LoadDataRoznameKol(ContextGuid, dr, true));
                        }
                        dr.Close();
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await c.DisposeAsync();
                    }
                }
            }
            return ret;
        }

        public override async Task<SanadBusiness> GetAsync(Guid SanadGuid, Document SanadType, bool LoadDets, CancellationToken token, string tranName)
        {
            SanadBusiness item = null;
            var c = await dbContext.GetContextAsync(tranName);
            try
            {
                List<SqlParameter> sqp = new List<SqlParameter> {
                        new SqlParameter("@AsGuid", SanadGuid),
                        new SqlParameter("@AsType", (short)SanadType),
                    };
                // The first query reads the detail rows of one source document, identified by
                // AsGuid and AsType, with AsType sent as a short.
                using (var dr = await c.ExecuteReaderAsync("sp_Acc_ViewSanadDetail_GetByGuidType", sqp, tranName, token))
                {
                    List<Sanad_DetBusiness> DetList = new List<Sanad_DetBusiness>();
                    Guid cashierGuid = Guid.Empty;
                    DateTime? date = null;
                    int sanadNo = 0;
                    int ordinal = 0;

                    #region while
                    while (await dr.ReadAsync())
                    {
                        // The cashier and the date are taken from the first row that has a
                        // non-null value for each. Later rows do not overwrite them.
                        if (dr["CashierGuid"] != DBNull.Value && cashierGuid == Guid.Empty)
                            cashierGuid = (Guid)dr["CashierGuid"];

                        if (dr["DateM"] != DBNull.Value && date == null)
                        {
                            date = (DateTime)dr["DateM"];
                        }

                        // Ordinals start at 0 and follow the reader's row order. Each row's
                        // account Guids are resolved through the async setters in
                        // LoadDataVSanadDetail.
                        DetList.Add(await LoadDataVSanadDetail(dr, SanadGuid, SanadType, ordinal++, token, tranName));

                        // Unlike the cashier and date, sanadNo is overwritten by every row that
                        // has one, so the last non-null SanadNO wins.
                        if (dr["SanadNO"] != DBNull.Value)
                        {
                            sanadNo = (int)dr["SanadNO"];
                        }

                    }

                    dr.Close();
                    #endregion

                    // No detail rows means no header, and null is returned. finally still runs and
                    // disposes a context that has no transaction name.
                    if (DetList.Count <= 0) return item;
                    Sanad_DetBusiness det = DetList.FirstOrDefault();

                    // The second query looks up the header by the sanadNo gathered above, on the
                    // same context and transaction.
                    sqp = new List<SqlParameter> {
                        new SqlParameter("@SanadNO", sanadNo),
                    };
                    using (var Sanaddr = await c.ExecuteReaderAsync("sp_Acc_Sanad_SelectRow_SanadNO", sqp, tranName, token))
                    {
                        if (await Sanaddr.ReadAsync())
                        {
                            // isLoadDets is false, so the header's rows are not fetched a second
                            // time. They come from DetList below.
                            item = await LoadDataAsync(Sanaddr, false, token, tranName);
                        }
                        Sanaddr.Close();
                        // This fallback header is built when no header row exists. It gets a fresh
                        // Guid, takes its description from the first detail's RowDesc and its user
                        // from the cashier Guid. date.Value requires at least one detail row with
                        // a non-null DateM.
                        if (item == null)
                        {
                            item = new SanadBusiness(ContextGuid, sanadNo)
                            {
                                Guid = Guid.NewGuid(),
                                Description = det?.RowDesc,
                                Status = true,
                                Modified = DateTime.Now,
                                DateM = date.Value,
                                UserGuid = cashierGuid
                            };
                            // A fallback header with a real number is marked Fake, and one with
                            // number 0 is marked New. For example, sanadNo 1520 gives Fake, and
                            // sanadNo 0 gives New.
                            if (sanadNo != 0)
                            {
                                item.ChangeStatus = EntityChangeSt.Fake;
                            }
                            else
                            {
                                item.ChangeStatus = EntityChangeSt.New;
                            }
                            item.SanadNo = sanadNo;
                        }

                        // The detail rows collected from the first reader are mapped through
                        // SanadDetMapper and attached to whichever header was chosen, the stored
                        // one or the fallback.
                        await item.AddRangeToListSanadAsync(await SanadDetMapper.Instance.MapListAsync(ContextGuid, DetList, new List<Sanad_DetBusiness>(), tranName, token), EnSystem.AccDoc, false, token);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync();
                }
            }
            return item;
        }

        public override async Task<decimal> GetBeforeAccountAsync(Guid tafsilGuid, Guid asGuid, Document asType, CancellationToken token, string tranName)
        {
            decimal res = default;
            var c = await dbContext.GetContextAsync(tranName);
            try
            {
                List<SqlParameter> sqp = new List<SqlParameter>
                {
                    new SqlParameter("@TafsilGuid", tafsilGuid),
                    new SqlParameter("@AsGuid", asGuid),
                    new SqlParameter("@AsType", (short)asType)
                };

                // This returns the balance for one Tafsil before the given source document. The
                // document type is sent as a short.
                var value = await c.ExecuteScalarAsync<object>("sp_GetBeforeAccount", sqp, tranName, token);

                // A null scalar leaves the result at 0. Otherwise the value is parsed from its
                // string form, so "1250.50" gives 1250.50m.
                if (value != null)
                {
                    res = value.ToString().ParseToDecimal();
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync();
                }
            }

            return res;
        }

        public override async Task<List<PacketParser.BusinessLayer.Models.MoeinTafsilReportModel>> GetMoein2TafsilsRptAsync(DateTime date1, DateTime date2, Guid moeinGuid, string tranName, CancellationToken token)
        {
            List<PacketParser.BusinessLayer.Models.MoeinTafsilReportModel> list = new List<PacketParser.BusinessLayer.Models.MoeinTafsilReportModel>();
            var c = await dbContext.GetContextAsync(tranName);
            try
            {
                List<SqlParameter> sqp = new List<SqlParameter> {
                        new SqlParameter("@Date1", date1),
                        new SqlParameter("@Date2", date2),
                        new SqlParameter("@MoeinGuid", moeinGuid)
                    };

                // Rows are mapped by LoadDataMoeinTafsilReport, the same helper used by the
                // Tafsil2Moeins and Tajmie reports, so all three procedures must return the same
                // column names.
                using (var dr = await c.ExecuteReaderAsync("SP_RPT_Moein2Tafsils", sqp, tranName, token))
                {

                    while (await dr.ReadAsync())
                    {
                        token.ThrowIfCancellationRequested();
                        list.Add(LoadDataMoeinTafsilReport(dr));
                    }
                    dr.Close();

                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync();
                }
            }

            return list;
        }

        public override async Task<List<SanadDetReportBusiness>> GetMoeinTafsilGardeshAsync(DateTime d1, DateTime d2, Guid tafsilGuid, string moeinCode1, string moeinCode2, string tranName, CancellationToken token)
        {
            List<SanadDetReportBusiness> ret = new List<SanadDetReportBusiness>();

            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                var c = await dbContext.GetContextAsync(tranName);
                try
                {
                    List<SqlParameter> sqp = new List<SqlParameter> {
                                new SqlParameter("@Date1", d1),
                                new SqlParameter("@Date2", d2),
                                new SqlParameter("@TafsilGuid", tafsilGuid),
                                new SqlParameter("@CodeMoein1", moeinCode1),
                                new SqlParameter("@CodeMoein2", moeinCode2),
                            };
                    // The Moein bounds travel as strings, while the Tafsil is fixed by Guid.
                    using (var dr = await c.ExecuteReaderAsync("sp_HesabTafsilMoeins_FillAll_New", sqp, tranName, token))
                    {
                        int index = 0;
                        while (await dr.ReadAsync())
                        {
                            // isFromGardesh is true here, so the row's own MoeinGuid, TafsilGuid
                            // and AsGuid columns override the debit-side or credit-side choice.
                            // The requested tafsilGuid is only a fallback.
                            ret.Add(LoadDataReport(ContextGuid, dr, ++index, null, null, tafsilGuid, true, token));
                        }
                        dr.Close();
                    }

                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await c.DisposeAsync();
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Builds one carry-forward voucher from the per-account balances. It returns null when the
        /// procedure yields no rows. The reader here is disposed by a using statement.
        /// </summary>
        public override async Task<SanadBusiness> GetStaticEkhtetamieSanadAsync(ContextHolder dbContext, CancellationToken token, string tranName)
        {
            // The dbContext parameter hides the field of the same name. This method therefore
            // opens its context, and takes the context Guid for new documents, from the holder
            // passed in rather than from the repository's own.
            SanadBusiness ret = null;
            // c starts as null outside try so that finally can reach it. It is cast to
            // Acc_ModelContext.
            Acc_ModelContext c = null;
            try
            {
                c = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                string source = ClsCache.GetCache(dbContext.Context.Guid).Source;

                // The procedure takes no parameters. The one using statement wraps the whole while
                // loop, so the reader closes when reading ends or an exception leaves the loop.
                using (var dr = await c.ExecuteReaderAsync("Sanad_BastaneMovaghatAndEkhtetamie", null, tranName, token))
                while (await dr.ReadAsync())
                {
                    if (ret == null)
                    {
                        // The header is generated with SanadType.CarryForward on the first row
                        // only. Every later row adds to that same header.
                        ret = await SanadBusiness.GenerateNewWithDefaultsAsync(dbContext.Context.Guid, "", null, default, tranName, SanadType.CarryForward);
                    }

                    // ret.NextOrdinal numbers each new detail, and AddToListSanadAsync both
                    // attaches it to the header and returns the instance that is filled in below.
                    Sanad_DetBusiness det = await ret.AddToListSanadAsync(new Sanad_DetBusiness(dbContext.Context.Guid, EnSystem.AccDoc, ret.Guid, Document.AccSanad, ret.NextOrdinal()), EnSystem.AccDoc, token);
                    var acc = (decimal)dr["Account"];

                    // The sign of Account picks the side. For example, 800 becomes Debit 800, and
                    // -250 becomes Credit 250. A zero balance sets neither side but still leaves
                    // the line in the document, unlike the temporary-account methods below, which
                    // skip zero rows.
                    if (acc > 0)
                    {
                        det.Debit = acc;
                        det.Credit = 0;
                    }
                    else if (acc < 0)
                    {
                        det.Debit = 0;
                        det.Credit = -acc;
                    }

                    // MoeinGuid is cast without a DBNull check, so every row must carry one.
                    // TafsilGuid is optional and set only when present.
                    await det.SetMoeinGuidAsync((Guid)dr["MoeinGuid"], token, tranName);

                    if (dr["TafsilGuid"] != DBNull.Value)
                    {
                        await det.SetTafsilGuidAsync((Guid)dr["TafsilGuid"], tranName, token);
                    }

                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync();
                }
            }
            return ret;
        }

        public override async Task<List<Sanad_DetBusiness>> GetStaticSanadTempAsync(ContextHolder dbContext, CancellationToken token, string tranName)
        {
            var res = new List<Sanad_DetBusiness>();
            var c = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                // The four HesabTypeGuids group Guids are saved through StimulQueryBusiness. Only
                // the returned reference id is sent to the procedure.
                var groupsIds = new List<Guid>()
                {
                    ParentDefaults.HesabTypeGuids.Darayi,
                    ParentDefaults.HesabTypeGuids.Bedehi,
                    ParentDefaults.HesabTypeGuids.Sarmaye,
                    ParentDefaults.HesabTypeGuids.HesabHayeEntezami,
                };
                var refid = await StimulQueryBusiness.SaveAsync(dbContext.Context.Guid, groupsIds, token, tranName);
                // A failed save becomes an exception here, so the procedure is never called with a
                // missing id. The exception is logged and rethrown below.
                refid.throwExceptionIfError();

                List<SqlParameter> sqp = new List<SqlParameter> {
                    new SqlParameter("@TypeGuidsRefrencedId", refid.value),
                };

                var ordinal = 0;
                // This using statement also wraps only the while loop, and the reader is released
                // when the loop ends.
                using (var dr = await c.ExecuteReaderAsync("SP_Transfer_SanadBastaneMovaghat", sqp, tranName, token))
                while (await dr.ReadAsync())
                {
                    // Each detail is created with Guid.Empty as the owning document Guid, so the
                    // lines returned here are not tied to any header.
                    Sanad_DetBusiness det = new Sanad_DetBusiness(dbContext.Context.Guid, EnSystem.AccDoc, Guid.Empty, Document.AccSanad, ordinal++);

                    var sumDebit = (decimal)dr["SumDebit"];
                    // The difference is credit minus debit. A negative value becomes a credit and a
                    // positive one a debit, the side opposite the balance, and zero rows are skipped
                    // without adding a line, although the ordinal has already advanced.
                    var sum = (decimal)dr["SumCredit"] - sumDebit;

                    if (sum < 0)
                    {
                        det.Credit = (-sum);
                    }
                    else if (sum > 0)
                    {
                        det.Debit = sum;
                    }
                    else
                    {
                        continue;
                    }

                    // MoeinGuid is read without a null check, so the procedure must return one on
                    // every row. TafsilGuid is applied only when present.
                    await det.SetMoeinGuidAsync((Guid)dr["MoeinGuid"], token, tranName);

                    if (dr["TafsilGuid"] != DBNull.Value)
                    {
                        await det.SetTafsilGuidAsync((Guid)dr["TafsilGuid"], tranName, token);
                    }

                    res.Add(det);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync();
                }
            }

            return res;
        }

        public override async Task<List<PacketParser.BusinessLayer.Models.MoeinTafsilReportModel>> GetTafsil2MoeinsRptAsync(DateTime date1, DateTime date2, Guid tafsilGuid, string tranName, CancellationToken token)
        {
            List<PacketParser.BusinessLayer.Models.MoeinTafsilReportModel> list = new List<PacketParser.BusinessLayer.Models.MoeinTafsilReportModel>();
            var c = await dbContext.GetContextAsync(tranName);
            try
            {
                List<SqlParameter> sqp = new List<SqlParameter> {
                        new SqlParameter("@Date1", date1),
                        new SqlParameter("@Date2", date2),
                        new SqlParameter("@TafsilGuid", tafsilGuid)
                    };

                // The mapping matches GetMoein2TafsilsRptAsync, but the report is fixed to one
                // Tafsil Guid instead of one Moein Guid.
                using (var dr = await c.ExecuteReaderAsync("SP_RPT_Tafsil2Moeins", sqp, tranName, token))
                {

                    while (await dr.ReadAsync())
                    {
                        token.ThrowIfCancellationRequested();
                        list.Add(LoadDataMoeinTafsilReport(dr));
                    }
                    dr.Close();
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync();
                }
            }

            return list;
        }

        public override async Task<List<PacketParser.BusinessLayer.Models.MoeinTafsilReportModel>> GetTafsilTajmeeReportAsync(DateTime date1, DateTime date2, string moeinCode1, string moeinCode2, string tafsilCode1, string tafsilCode2, CancellationToken token, string tranName)
        {
            var list = new List<PacketParser.BusinessLayer.Models.MoeinTafsilReportModel>();
            var c = await dbContext.GetContextAsync(tranName);
            try
            {
                // All four code bounds are sent as strings, and the order of the list does not
                // matter because parameters are matched by name.
                List<SqlParameter> sqp = new List<SqlParameter> {
                        new SqlParameter("@date1", date1),
                        new SqlParameter("@Date2", date2),
                        new SqlParameter("@CodeTafsil1", tafsilCode1),
                        new SqlParameter("@CodeTafsil2", tafsilCode2),
                        new SqlParameter("@CodeMoein1", moeinCode1),
                        new SqlParameter("@CodeMoein2", moeinCode2)
                    };

                using (var dr = await c.ExecuteReaderAsync("SP_RPT_TajmieTafsili", sqp, tranName, token))
                {

                    // Unlike the Moein2Tafsils and Tafsil2Moeins reports, this loop does not check
                    // the token per row. The token reaches only ExecuteReaderAsync.
                    while (await dr.ReadAsync())

                    {
                        list.Add(LoadDataMoeinTafsilReport(dr));
                    }
                    dr.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync();
                }
            }

            return list;
        }

        public override async Task<List<SanadDetRoznameKolBusiness>> GetTestTarazNameAsync(DateTime date, string tranName, CancellationToken token)
        {
            var list = new List<SanadDetRoznameKolBusiness>();

            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                var c = await dbContext.GetContextAsync(tranName);
                try
                {
                    List<SqlParameter> sqp = new List<SqlParameter>
                    {
                        new SqlParameter("@Date", date)
                    };
                    // A single date is sent. isLoadSanadType is false, so dr["SanadType"] is never
                    // touched, and this result set may lack that column.
                    using (var dr = await c.ExecuteReaderAsync("sp_Hesab_Select_AzTaraz", sqp, tranName, token))
                    {
                        while (await dr.ReadAsync())
                        {
                            token.ThrowIfCancellationRequested();
                            list.Add(LoadDataRoznameKol(ContextGuid, dr, false));
                        }
                        dr.Close();
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await c.DisposeAsync();
                    }
                }
            }

            return list;
        }

        public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid asGuid, Document asType, short tryCount, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            var c = await dbContext.GetContextAsync(tranName);
            try
            {
                // Every detail row belonging to one source document is removed by its AsGuid and
                // AsType pair.
                List<SqlParameter> sqp = new List<SqlParameter> {
                        new SqlParameter("@AsGuid", asGuid),
                        new SqlParameter("@AsType", asType),
                    };

                // As with the other write methods, the non-query result or the caught exception
                // comes back inside res, and nothing is thrown to the caller.
                res.AddReturnedValue(await c.ExecuteNoneQueryAsync("sp_Acc_Sanad_DeleteRowsByAsGuid_AsType", sqp, tranName, token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");

                res.AddReturnedValue(ex);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync();
                }
            }

            return res;
        }

        public override async Task<ReturnedSaveFuncInfo> SanadSortAsync(CancellationToken token, string tranName)
        {
            // This is the only method here that passes a second argument, 600000, to
            // GetContextAsync. The context is also obtained before res is created.
            var c = await dbContext.GetContextAsync(tranName, 600000);
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // The procedure runs with no parameters, so it acts on every stored document at
                // once.
                res.AddReturnedValue(await c.ExecuteNoneQueryAsync("SP_Sanad_Sort", null, tranName, token));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync();
                }
            }

            return res;
        }

        public override async Task<int> UpdateVSanadDetailAsync(short mode, Guid asGuid, int sanadNo, int oldSanadNo, string oldDateSh, Guid cashierGuid, short tryCount, CancellationToken token, string tranName)
        {
            int res = 0;
            var c = await dbContext.GetContextAsync(tranName);
            try
            {
                List<SqlParameter> sqp = new List<SqlParameter> {
                        new SqlParameter("@ModifiedMode", mode),
                        new SqlParameter("@Guid", asGuid),
                        new SqlParameter("@SanadNO", sanadNo),
                        new SqlParameter("@OLDSanadNO", oldSanadNo),
                        new SqlParameter("@cashierGuid", cashierGuid),
                        new SqlParameter("@OLDDateSH", oldDateSh),
                    };

                // An extra 1800 is passed to ExecuteScalarAsync, unlike the other scalar calls.
                // The scalar is unboxed directly with (int), so the procedure must return an int.
                // A null result leaves res at 0.
                var newRowNo = await c.ExecuteScalarAsync<object>("SP_Acc_Sanad_Update_50_Manual", sqp, tranName, token, 1800);
                if (newRowNo != null)
                {
                    res = (int)newRowNo;
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    c?.DisposeAsync();
                }
            }
            return res;
        }

        /// <summary>
        /// Column names are read in upper case here (SANADNO, SANADST and so on). Every optional
        /// column is guarded by a DBNull check, so a null only leaves that property at its default.
        /// </summary>
        private SanadReportBusiness LoadSanadReportBusiness(System.Data.Common.DbDataReader dr, CancellationToken token)
        {
            var item = new SanadReportBusiness(ContextGuid);
            try
            {
                if (dr["SANADNO"] != DBNull.Value)
                {
                    item.SanadNo = (int)dr["SANADNO"];
                }
                if (dr["SANADST"] != DBNull.Value)
                {
                    item.SanadSt = (SanadSt)dr["SANADST"];
                }
                if (dr["SANADID"] != DBNull.Value)
                {
                    item.SanadId = (int)dr["SANADID"];
                }
                if (dr["SANADTYPE"] != DBNull.Value)
                {
                    // The SANADTYPE code is mapped by hand. 1, 2, 3, 4, 6 and 7 have their own
                    // cases, while 5, any unlisted code and a null column all fall back to
                    // Movaghat. For example, 6 gives CarryForward, and 5 gives Movaghat.
                    switch ((short)dr["SANADTYPE"])
                    {
                        case 1: item.SanadType = SanadType.Eftetahiye; break;
                        case 2: item.SanadType = SanadType.Movaghat; break;
                        case 3: item.SanadType = SanadType.ClosingTrial; break;
                        case 4: item.SanadType = SanadType.ClosingReal; break;
                        case 6: item.SanadType = SanadType.CarryForward; break;
                        case 7: item.SanadType = SanadType.ToCurrentPeriod; break;
                        default: item.SanadType = SanadType.Movaghat; break;
                    }
                }
                else
                {
                    item.SanadType = SanadType.Movaghat;
                }
                if (dr["DATEM"] != DBNull.Value)
                {
                    item.DateM = (DateTime)dr["DATEM"];
                }
                if (dr["DESCRIPTION"] != DBNull.Value)
                {
                    item.Description = dr["DESCRIPTION"].ToString();
                }
                if (dr["CashierGuid"] != DBNull.Value)
                {
                    item.UserGuid = (Guid)dr["CashierGuid"];
                }

                if (dr["SUM"] != DBNull.Value)
                {
                    item.Sum = (decimal)dr["SUM"];
                }

                if (dr["DateSH"] != DBNull.Value)
                {
                    item.DateSh = dr["DateSH"].ToString();
                }

                // Every report row starts unchecked, whatever the database holds.
                item.IsChecked = false;

                if (dr["Mode"] != DBNull.Value)
                {
                    // The cast chain unboxes Mode as an int, narrows it to short, then converts it
                    // to SanadMode, so the column must come back as an int. For example, a stored
                    // 2 becomes (SanadMode)2.
                    item.Mode = (SanadMode)(short)(int)dr["Mode"];
                }

                if (dr["StatusId"] != DBNull.Value)
                {
                    // StatusId is unboxed directly as a short, so the procedure must return
                    // smallint for it.
                    item.StatusId = (short)dr["StatusId"];
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return item;
        }

        /// <summary>
        /// contextGuid is the context key for the new item. isLoadSanadType decides whether the
        /// SanadType column is read at all, which lets result sets without that column share this
        /// mapper.
        /// </summary>
        private SanadDetRoznameKolBusiness LoadDataRoznameKol(string contextGuid, System.Data.Common.DbDataReader dr, bool isLoadSanadType)
        {
            var item = new SanadDetRoznameKolBusiness(contextGuid);
            try
            {

                if (dr["KolName"] != DBNull.Value)
                {
                    item.KolName = dr["KolName"].ToString();
                }
                if (dr["CodeKol"] != DBNull.Value)
                {
                    // CodeKol is parsed through its string form, so the numeric column type does
                    // not matter.
                    item.CodeKol = dr["CodeKol"].ToString().ParseToLong();
                }
                if (dr["Debit"] != DBNull.Value)
                {
                    item.Debit = (decimal)dr["Debit"];
                }
                if (dr["Credit"] != DBNull.Value)
                {
                    item.Credit = (decimal)dr["Credit"];
                }
                if (dr["DateM"] != DBNull.Value)
                {
                    item.DateM = (DateTime)dr["DateM"];
                }
                if (isLoadSanadType)
                {
                    if (dr["SanadType"] != DBNull.Value)
                    {
                        // As with Mode above, the value is unboxed as an int and narrowed to short
                        // before becoming a SanadType.
                        item.SanadType = (SanadType)(short)(int)dr["SanadType"];
                    }
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return item;
        }

        /// <summary>
        /// Three groups of debit, credit and count columns (_FD, _TD, _ED) are copied one-to-one,
        /// along with the Moein and Tafsil identity and balance columns. Missing values stay at
        /// their defaults.
        /// </summary>
        private PacketParser.BusinessLayer.Models.MoeinTafsilReportModel LoadDataMoeinTafsilReport(System.Data.Common.DbDataReader dr)
        {
            var item = new PacketParser.BusinessLayer.Models.MoeinTafsilReportModel();
            try
            {
                if (dr["MoeinGuid"] != DBNull.Value)
                {
                    item.MoeinGuid = (Guid)dr["MoeinGuid"];
                }
                if (dr["TafsilGuid"] != DBNull.Value)
                {
                    item.TafsilGuid = (Guid)dr["TafsilGuid"];
                }
                if (dr["Debit_FD"] != DBNull.Value)
                {
                    item.Debit_FD = (decimal)dr["Debit_FD"];
                }
                if (dr["Credit_FD"] != DBNull.Value)
                {
                    item.Credit_FD = (decimal)dr["Credit_FD"];
                }
                if (dr["Count_FD"] != DBNull.Value)
                {
                    // Counts are parsed from strings and accept any integer column type. The
                    // amounts use direct (decimal) unboxing and require decimal columns.
                    item.Count_FD = dr["Count_FD"].ToString().ParseToInt();
                }
                if (dr["Debit_TD"] != DBNull.Value)
                {
                    item.Debit_TD = (decimal)dr["Debit_TD"];
                }
                if (dr["Credit_TD"] != DBNull.Value)
                {
                    item.Credit_TD = (decimal)dr["Credit_TD"];
                }
                if (dr["Count_TD"] != DBNull.Value)
                {
                    item.Count_TD = dr["Count_TD"].ToString().ParseToInt();
                }
                if (dr["Debit_ED"] != DBNull.Value)
                {
                    item.Debit_ED = (decimal)dr["Debit_ED"];
                }
                if (dr["Credit_ED"] != DBNull.Value)
                {
                    item.Credit_ED = (decimal)dr["Credit_ED"];
                }
                if (dr["Count_ED"] != DBNull.Value)
                {
                    item.Count_ED = dr["Count_ED"].ToString().ParseToInt();
                }
                if (dr["Moein_Code"] != DBNull.Value)
                {
                    // Both codes are unboxed as long, so the procedures must return bigint for
                    // Moein_Code and Tafsil_Code.
                    item.MoeinCode = (long)dr["Moein_Code"];
                }
                if (dr["Moein_Name"] != DBNull.Value)
                {
                    item.MoeinName = dr["Moein_Name"].ToString();
                }
                if (dr["Moein_Account"] != DBNull.Value)
                {
                    item.MoeinAccount = (decimal)dr["Moein_Account"];
                }
                if (dr["Tafsil_Code"] != DBNull.Value)
                {
                    item.TafsilCode = (long)dr["Tafsil_Code"];
                }
                if (dr["Tafsil_Name"] != DBNull.Value)
                {
                    item.TafsilName = dr["Tafsil_Name"].ToString();
                }
                if (dr["Tafsil_Account"] != DBNull.Value)
                {
                    item.TafsilAccount = (decimal)dr["Tafsil_Account"];
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }

            return item;
        }

        private SanadDetReportBusiness LoadDataReport(string contextGuid, System.Data.Common.DbDataReader dr, int index, Guid? kolGuid, Guid? moeinGuid, Guid? tafsilGuid, bool isFromGardesh, CancellationToken token)
        {
            var item = new SanadDetReportBusiness(contextGuid);
            try
            {
                // The token is checked before mapping, so GetReportAsync and the other callers can
                // stop between rows.
                token.ThrowIfCancellationRequested();
                item.RowIndex = index;
                // Each report row gets a fresh random Guid, so two loads of the same data produce
                // different Guid values.
                item.Guid = Guid.NewGuid();

                if (dr["AsGuid"] != DBNull.Value)
                {
                    item.AsGuid = (Guid)dr["AsGuid"];
                }
                if (dr["AsType"] != DBNull.Value)
                {
                    // AsType is parsed from its string form into a short, so the column may be any
                    // integer type.
                    item.AsType = dr["AsType"].ToString().ParseToShort();
                }
                if (dr["Credit"] != DBNull.Value)
                {
                    item.Credit = (decimal)dr["Credit"];
                }
                if (dr["Debit"] != DBNull.Value)
                {
                    item.Debit = (decimal)dr["Debit"];
                }
                if (dr["Date"] != DBNull.Value)
                {
                    // The stored date is converted with Calendar.MiladiToShamsi and kept only as
                    // DateSh. The DateTime itself is not stored on the item.
                    item.DateSh = Calendar.MiladiToShamsi((DateTime)dr["Date"]);
                }
                if (dr["DecimalGuid"] != DBNull.Value)
                {
                    item.DecimalGuid = (Guid)dr["DecimalGuid"];
                }
                if (dr["SanadDesc"] != DBNull.Value)
                {
                    item.Description = dr["SanadDesc"].ToString();
                }
                if (dr["Qt"] != DBNull.Value)
                {
                    item.Qt = dr["Qt"].ToString().ParseTofloat();
                }
                // Only positive numbers are kept. A SanadNo of 0 or less leaves SanadNo at its
                // default. The column must be an int for the cast to succeed.
                if (dr["SanadNo"] != DBNull.Value && (int)dr["SanadNo"] > 0)
                {
                    item.SanadNo = dr["SanadNo"].ToString();
                }

                if (dr["CashierGuid"] != DBNull.Value)
                {
                    item.UserGuid = (Guid)dr["CashierGuid"];
                }

                // Credit has already been read at this point, and its value picks which side's
                // account columns apply. For example, Credit 500 takes CreditTafsilGuid and
                // CreditMoeinGuid, while a row with Credit 0 takes the debit-side columns, even if
                // Debit is also 0.
                if (item.Credit > 0)
                {
                    if (dr["CreditTafsilGuid"] != DBNull.Value)
                    {
                        item.TafsilGuid = (Guid)dr["CreditTafsilGuid"];
                    }
                    if (dr["CreditMoeinGuid"] != DBNull.Value)
                    {
                        item.MoeinGuid = (Guid)dr["CreditMoeinGuid"];
                    }
                }
                else
                {
                    if (dr["DebitTafsilGuid"] != DBNull.Value)
                    {
                        item.TafsilGuid = (Guid)dr["DebitTafsilGuid"];
                    }
                    if (dr["DebitMoeinGuid"] != DBNull.Value)
                    {
                        item.MoeinGuid = (Guid)dr["DebitMoeinGuid"];
                    }
                }

                // For the Moein-to-Tafsil turnover, the row's own MoeinGuid, TafsilGuid and AsGuid
                // replace whatever the side selection set above. Each replacement happens only
                // when that column is non-null.
                if (isFromGardesh)
                {
                    if (dr["MoeinGuid"] != DBNull.Value)
                    {
                        item.MoeinGuid = (Guid)dr["MoeinGuid"];
                    }
                    if (dr["TafsilGuid"] != DBNull.Value)
                    {
                        item.TafsilGuid = (Guid)dr["TafsilGuid"];
                    }
                    if (dr["AsGuid"] != DBNull.Value)
                    {
                        item.AsGuid = (Guid)dr["AsGuid"];
                    }
                }

                // The caller's Guids fill only fields still empty at this point. Nothing above
                // assigns KolGuid, so it comes only from the kolGuid argument.
                if (item.KolGuid == Guid.Empty && kolGuid != null)
                {
                    item.KolGuid = kolGuid.Value;
                }
                if (item.MoeinGuid == Guid.Empty && moeinGuid != null)
                {
                    item.MoeinGuid = moeinGuid.Value;
                }
                if (item.TafsilGuid == Guid.Empty && tafsilGuid != null)
                {
                    item.TafsilGuid = tafsilGuid.Value;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return item;
        }


        private async Task<SanadBusiness> LoadDataAsync(System.Data.Common.DbDataReader dr, bool isLoadDets, CancellationToken token, string tranName = "")
        {
            SanadBusiness item = null;
            try
            {
                // SanadNo is unboxed as an int before the DBNull check below, so a null column
                // would fail here. A number of 0 or less is replaced by the next id from
                // SanadBusiness.NextIdAsync. For example, a stored 0 gets a freshly issued number.
                int? sanadNo = (int)dr["SanadNo"];
                if (!sanadNo.HasValue || sanadNo <= 0)
                {
                    sanadNo = await SanadBusiness.NextIdAsync(ContextGuid, token, tranName);
                }

                item = new SanadBusiness(ContextGuid, sanadNo.Value);

                if (dr["SanadNo"] != DBNull.Value)
                {
                    item.SanadNo = sanadNo.Value;
                }
                if (dr["SanadST"] != DBNull.Value)
                {
                    item.SanadSt = (SanadSt)dr["SanadST"];
                }
                if (dr["DateM"] != DBNull.Value)
                {
                    item.DateM = (DateTime)dr["DateM"];
                }
                if (dr["Description"] != DBNull.Value)
                {
                    item.Description = dr["Description"].ToString();
                }
                if (dr["GUID"] != DBNull.Value)
                {
                    item.Guid = (Guid)dr["GUID"];
                }

                if (dr["UserGuid"] != DBNull.Value)
                {
                    item.UserGuid = (Guid)dr["UserGuid"];
                }

                if (dr["SanadType"] != DBNull.Value)
                {
                    item.SanadType = (SanadType)(Int16)dr["SanadType"];
                }
                // A header loaded here is always marked Fake, whatever values were read.
                item.ChangeStatus = EntityChangeSt.Fake;

                // This branch fetches details through _autoArticles using the header's number.
                // GetAsync passes false, so in this class the details come from the view rows
                // instead.
                if (isLoadDets)
                {
                    var result = item.GetSanadNoAsync(token, tranName);
                    var rows = await _autoArticles.GetAllSanadDetailsAsync(await result, token, tranName);

                    await item.AddRangeToListSanadAsync(await SanadDetMapper.Instance.MapListAsync(ContextGuid, rows,
                        new List<Sanad_DetBusiness>()
                        , tranName, token), EnSystem.AccDoc, false, token);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return item;
        }

        private async Task<Sanad_DetBusiness> LoadDataVSanadDetail(System.Data.Common.DbDataReader dr, Guid asGuid, Document asType, int ordinal, CancellationToken token, string tranName)
        {
            // The owning document Guid, its type and the ordinal all come from the caller, and the
            // row supplies only amounts, description and accounts.
            var item = new Sanad_DetBusiness(ContextGuid, EnSystem.AccDoc, asGuid, asType, ordinal);
            try
            {
                if (dr["Description"] != DBNull.Value)
                {
                    item.RowDesc = dr["Description"].ToString();
                }
                if (dr["Debit"] != DBNull.Value)
                {
                    item.Debit = (decimal)dr["Debit"];
                }
                if (dr["Credit"] != DBNull.Value)
                {
                    item.Credit = (decimal)dr["Credit"];
                }
                if (dr["GUID"] != DBNull.Value)
                {
                    item.Guid = (Guid)dr["GUID"];
                }
                if (dr["QT"] != DBNull.Value)
                {
                    // QT is parsed as a decimal from its string form, while Debit and Credit
                    // require decimal columns.
                    item.Qt = dr["QT"].ToString().ParseToDecimal();
                }
                if (dr["DecimalGuid"] != DBNull.Value)
                {
                    item.DecimalGuid = (Guid)dr["DecimalGuid"];
                }
                // The account setters are awaited one after another, Moein first, then each Tafsil
                // slot. Each one is applied only when its column is non-null.
                if (dr["MoeinGuid"] != DBNull.Value)
                {
                    await item.SetMoeinGuidAsync((Guid)dr["MoeinGuid"], token, tranName);
                }
                if (dr["TafsilGuid"] != DBNull.Value)
                {
                    await item.SetTafsilGuidAsync((Guid)dr["TafsilGuid"], tranName, token);
                }
                if (dr["TafsilGuid2"] != DBNull.Value)
                {
                    await item.SetTafsil2GuidAsync((Guid)dr["TafsilGuid2"], tranName, token);
                }
                if (dr["TafsilGuid3"] != DBNull.Value)
                {
                    await item.SetTafsil3GuidAsync((Guid)dr["TafsilGuid3"], tranName, token);
                }
                if (dr["TafsilGuid4"] != DBNull.Value)
                {
                    await item.SetTafsil4GuidAsync((Guid)dr["TafsilGuid4"], tranName, token);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            return item;
        }

        public override async Task<DateTime?> GetSanadBargashtDateAsync(decimal price, Guid debitTafsilGuid, Guid creditTafsilGuid, int sanadNo, CancellationToken token, string tranName)
        {
            DateTime? res = null;
            var c = await dbContext.GetContextAsync(tranName);
            try
            {
                // The lookup runs only if a VSanadDetail object is listed on the connection's
                // server. When nothing is found, the method returns null without calling the
                // procedure.
                var tbls = await SqlServerTableInformation.GetAllAsync(ContextGuid.GetSqlConnectionString(), "VSanadDetail");

                if (tbls == null || !tbls.Any())
                {
                    return null;
                }

                // The embedded GetBargashtDate script resource is run through RunScript with save
                // enabled before the procedure call. Any reported error ends the method with null,
                // and finally still disposes the context.
                var sr = (await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(ContextGuid), "GetBargashDate", save: true, source: ENSource.PacketParserLib, scriptContent: Resources.GetBargashtDate, sqlServerConnectionString: ContextGuid.GetSqlConnectionString()));
                if (sr.HasError)
                {
                    return null;
                }

                // Only the price and the two Tafsil Guids are sent to the procedure.
                List<SqlParameter> sqp = new List<SqlParameter> {
                        new SqlParameter("@Price", price),
                        new SqlParameter("@DebitTafsilGuid", debitTafsilGuid),
                        new SqlParameter("@CreditTafsilGuid", creditTafsilGuid)
                    };

                var realID = await c.ExecuteScalarAsync<object>("sp_ViewSanadDetail_GetBargashtDate", sqp, tranName, token);

                // A null scalar, or one whose text is empty, yields null. Any other value is
                // unboxed as a DateTime and must be one.
                if (realID != null && !string.IsNullOrEmpty(realID.ToString()))
                {
                    res = (DateTime)realID;
                }
                else
                {
                    res = null;
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync();
                }
            }

            return res;
        }

        public override async Task<List<Sanad_DetBusiness>> GetSanadTemporaryAsync(CancellationToken token, string tranName)
        {
            var res = new List<Sanad_DetBusiness>();
            var c = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                // Like GetStaticSanadTempAsync, this saves the four HesabTypeGuids group Guids and
                // passes their reference id. A failed save throws before the procedure runs.
                var groupsIds = new List<Guid>()
                {
                    ParentDefaults.HesabTypeGuids.Darayi,
                    ParentDefaults.HesabTypeGuids.Bedehi,
                    ParentDefaults.HesabTypeGuids.Sarmaye,
                    ParentDefaults.HesabTypeGuids.HesabHayeEntezami,
                };
                var refid = await StimulQueryBusiness.SaveAsync(dbContext.Context.Guid, groupsIds, token, tranName);
                refid.throwExceptionIfError();

                List<SqlParameter> sqp = new List<SqlParameter> {
                    new SqlParameter("@TypeGuidsRefrencedId", refid.value),
                };

                // This uses a different procedure from GetStaticSanadTempAsync but applies the
                // same sign rule to each row.
                using (var dr = await c.ExecuteReaderAsync("SP_Transfer_SanadCloseTemporaryAccounts", sqp, tranName, token))
                {
                    var ordinal = 0;
                    while (await dr.ReadAsync())
                    {
                        Sanad_DetBusiness det = new Sanad_DetBusiness(dbContext.Context.Guid, EnSystem.AccDoc, Guid.Empty, Document.AccSanad, ordinal++);

                        var sumDebit = (decimal)dr["SumDebit"];
                        // This uses the same rule as GetStaticSanadTempAsync. For example,
                        // SumCredit 100 and SumDebit 400 give -300, which becomes Credit 300.
                        // Equal sums give no line, although the ordinal has already advanced.
                        var sum = (decimal)dr["SumCredit"] - sumDebit;

                        if (sum < 0)
                        {
                            det.Credit = (-sum);
                        }
                        else if (sum > 0)
                        {
                            det.Debit = sum;
                        }
                        else
                        {
                            continue;
                        }

                        await det.SetMoeinGuidAsync((Guid)dr["MoeinGuid"], token, tranName);

                        if (dr["TafsilGuid"] != DBNull.Value)
                        {
                            await det.SetTafsilGuidAsync((Guid)dr["TafsilGuid"], tranName, token);
                        }

                        res.Add(det);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync();
                }
            }

            return res;
        }

        public override async Task<List<Sanad_DetBusiness>> GetSanadBardashtAsync(CancellationToken token, string tranName)
        {
            var res = new List<Sanad_DetBusiness>();
            var c = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                // This calls the same procedure as GetSanadTemporaryAsync but passes no parameter
                // list, so no type-Guid reference id is sent. Row mapping and the sign rule are
                // identical.
                using (var dr = await c.ExecuteReaderAsync("SP_Transfer_SanadCloseTemporaryAccounts", null, tranName, token))
                {
                    var ordinal = 0;
                    while (await dr.ReadAsync())
                    {
                        Sanad_DetBusiness det = new Sanad_DetBusiness(dbContext.Context.Guid, EnSystem.AccDoc, Guid.Empty, Document.AccSanad, ordinal++);

                        var sumDebit = (decimal)dr["SumDebit"];
                        // A positive difference becomes a debit line and a negative one a credit
                        // line. Zero rows are skipped, which leaves gaps in the ordinal sequence.
                        var sum = (decimal)dr["SumCredit"] - sumDebit;

                        if (sum < 0)
                        {
                            det.Credit = (-sum);
                        }
                        else if (sum > 0)
                        {
                            det.Debit = sum;
                        }
                        else
                        {
                            continue;
                        }

                        await det.SetMoeinGuidAsync((Guid)dr["MoeinGuid"], token, tranName);

                        if (dr["TafsilGuid"] != DBNull.Value)
                        {
                            await det.SetTafsilGuidAsync((Guid)dr["TafsilGuid"], tranName, token);
                        }

                        res.Add(det);
                    }
                }

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;

            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync();
                }
            }

            return res;
        }

        public override async Task<IEnumerable<SanadGhestViewModel>> GetAllSanadGhestAsync(Guid sanadGuid, CancellationToken token, string tranName)
        {
            var sanadGhestViewModels = new List<SanadGhestViewModel>();
            var c = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);

            try
            {
                List<SqlParameter> sqp = new List<SqlParameter> {
                            new SqlParameter("@SanadGuid",sanadGuid),
                        };
                // The procedure lists the Tafsil-level summary for one SanadGuid, one view model
                // per row.
                using (var dr = await c.ExecuteReaderAsync("sp_Sanad_Ghest_TopGrid", sqp, tranName, token))
                {
                    while (await dr.ReadAsync())
                    {
                        // On cancellation, or once the repository reports IsDisposed, the method
                        // returns null instead of a partial list. finally still disposes the
                        // context.
                        if (token.IsCancellationRequested || IsDisposed) return null;
                        sanadGhestViewModels.Add(LoadDataSanadGhest(dr));
                    }

                    dr.Close();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync();
                }
            }

            return sanadGhestViewModels;
        }

        private SanadGhestViewModel LoadDataSanadGhest(System.Data.Common.DbDataReader dr)
        {
            try
            {
                // The Guid, Code and Name columns fill the Tafsil fields. Code must be a bigint
                // and AghsatCount an int, and the sums are unboxed as decimal.
                var item = new SanadGhestViewModel();
                if (dr["Guid"] != DBNull.Value)
                {
                    item.TafsilGuid = (Guid)dr["Guid"];
                }
                if (dr["Code"] != DBNull.Value)
                {
                    item.TafsilCode = (long)dr["Code"];
                }
                if (dr["Name"] != DBNull.Value)
                {
                    item.TafsilName = dr["Name"].ToString();
                }
                if (dr["AghsatCount"] != DBNull.Value)
                {
                    item.AghsatCount = (int)dr["AghsatCount"];
                }
                if (dr["TotalAghsatSum"] != DBNull.Value)
                {
                    item.TotalAghsatSum = (decimal)dr["TotalAghsatSum"];
                }
                if (dr["SanadCreditSum"] != DBNull.Value)
                {
                    item.SanadCreditSum = (decimal)dr["SanadCreditSum"];
                }
                if (dr["SanadDebitSum"] != DBNull.Value)
                {
                    item.SanadDebitSum = (decimal)dr["SanadDebitSum"];
                }

                return item;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
