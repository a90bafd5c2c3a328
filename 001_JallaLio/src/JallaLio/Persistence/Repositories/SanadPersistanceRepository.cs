/*
 * Runs sanad operations against the database, mostly through stored procedures on a context taken
 * from dbContext, and collects gardesh report rows at the kol, moein or tafsil level. Every method
 * that takes a context disposes it only when tranName is empty, so inside a named transaction the
 * caller keeps ownership of the context. The two change methods log failures and fold them into
 * the returned ReturnedSaveFuncInfo, while the read methods rethrow. The report methods start one
 * GetReportAsync per account guid, cap how many run at once, and merge the results.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Global;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;
using JallaLio.Persistence.Repositories.Accounting.Sanad;

namespace JallaLio.Persistence.Repositories
{
    partial class SanadPersistanceRepository : SanadPersistanceRepositoryBase
    {
        ViewSanadDetailCoverPersistenceRepository _coverRepo;

        public SanadPersistanceRepository(ContextHolder db) : base(db)
        {
            // The cover repository is built from the same ContextHolder that is passed to the base
            // class.
            _coverRepo = new ViewSanadDetailCoverPersistenceRepository(db);
        }

        /// <summary>
        /// Returns a ReturnedSaveFuncInfo instead of throwing, so callers must inspect it to detect
        /// failure.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> ChangeSanadNoAsync(List<int> oldSanadNo, int newSanadNo, string description, DateTime date, CancellationToken token, string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            BaseModelContext context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // The old sanad numbers are first saved through StimulQueryBusiness, and the
                // returned value becomes the @refId passed to the procedure; a null result gives a
                // refId of 0.
                var queryRes = await StimulQueryBusiness.SaveAsync(ContextGuid, oldSanadNo, token, tranName).ConfigureAwait(false);
                var refId = queryRes?.value ?? 0;
                // Flushes pending changes on this context before the stored procedure is called on
                // it.
                await context.SaveChangesAsync(token).ConfigureAwait(false);
                List<SqlParameter> parameters = new List<SqlParameter>()
                {
                    new SqlParameter("@refId", refId),
                new SqlParameter("@SanadNO", newSanadNo),
                    new SqlParameter("@Description", description),
                    new SqlParameter("@DateM", date)
                };
                // If this returns null, reading Guid throws, and the catch below records that
                // exception in res.
                var currCash = await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token).ConfigureAwait(false);
                parameters.Add(new SqlParameter("@CashierGuid", currCash.Guid));

                res.AddReturnedValue(await context.ExecuteNoneQueryAsync("sp_Sanad_ChangeSanadNO", parameters, tranName, token,
                    commandType: CommandType.StoredProcedure).ConfigureAwait(false));
            }
            catch (Exception exc)
            {
                // The exception is logged and also added to res, so the method completes normally
                // even on failure.
                WebErrorLog.Instance.StartLog(exc);
                res.AddReturnedValue(exc);
            }
            finally
            {
                // With a tranName the context belongs to an outer transaction and must stay open
                // for later calls in it.
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync().ConfigureAwait(false);
                }
            }
            return res;

        }

        /// <summary>
        /// sansdNos is passed to SP_Change_SanadST as a single string, and the procedure decides
        /// how it is split.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> ChangeSanadStatusAsync(string sansdNos, SanadSt st, CancellationToken token, string tranName = "")
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();

            BaseModelContext context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<SqlParameter> parameters = new List<SqlParameter>()
                {
                    new SqlParameter("@SanadNOs", sansdNos),
                    new SqlParameter("@ST", st)
                };
                res.AddReturnedValue(await context.ExecuteNoneQueryAsync("SP_Change_SanadST", parameters, tranName, token,
                       commandType: CommandType.StoredProcedure).ConfigureAwait(false));
            }
            catch (Exception exc)
            {
                WebErrorLog.Instance.StartLog(exc);
                res.AddReturnedValue(exc);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync().ConfigureAwait(false);
                }
            }
            return res;
        }

        /// <summary>
        /// Returns true only when the procedure yields a value that parses to more than zero; for
        /// example, a result of 3 gives true, 0 gives false, and no row gives false.
        /// </summary>
        public override async Task<bool> CheckGhestAsync(Guid sanadGuid, CancellationToken token, string tranName = "")
        {
            BaseModelContext context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<SqlParameter> parameters = new List<SqlParameter>()
                {
                    new SqlParameter("@SanadGuid", sanadGuid)
                };
                var exresult = await context.ExecuteScalarAsync<object>("sp_Sanad_CheckGhest", parameters, tranName, token,
                   cmdType: CommandType.StoredProcedure).ConfigureAwait(false);
                if (exresult == null)
                {
                    return false;
                }
                return Utilities.ParseToInt(exresult.ToString()) > 0;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exc)
            {
                // Errors whose text shows a user cancel or a closed connection are turned into
                // OperationCanceledException without being logged, so callers handle them like an
                // ordinary cancel.
                if (exc.Message.Contains("Operation cancelled by user.") || exc.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(exc);
                throw;
            }

            finally
            {
                // This still runs on the early return and on every rethrow, so a context the
                // method opened itself is disposed on all paths.
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        public override async Task<int> CountOfAutoSanadWithDiffrentDateAsync(int sanadNo, DateTime dateM, Guid asGuid1, short asType1, Guid asGuid2, short asType2, CancellationToken token, string tranName = "")
        {
            int res = 0;
            BaseModelContext context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {


                // Dates before 1900-01-01, including a default DateTime, return 0 without calling
                // the procedure; the finally block below still disposes the context.
                if (dateM < new DateTime(1900, 1, 1))
                {
                    return res;
                }
                List<SqlParameter> parameters = new List<SqlParameter>()
                {
                    new SqlParameter("@SanadNO", sanadNo),
                    new SqlParameter("@DateM", dateM),
                    new SqlParameter("@AsGuid1", asGuid1),
                    new SqlParameter("@ASType1", asType1),
                    new SqlParameter("@AsGuid2", asGuid2),
                    new SqlParameter("@ASType2", asType2)
                };
                var exresult = await context.ExecuteScalarAsync<object>("sp_Sanad_CountOFAutoSanadWithDiffrentDate", parameters, tranName, token,
                   cmdType: CommandType.StoredProcedure).ConfigureAwait(false);
                // A missing scalar leaves the count at 0.
                if (exresult == null)
                {
                    return res;
                }
                res = Utilities.ParseToInt(exresult.ToString());
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exc)
            {
                if (exc.Message.Contains("Operation cancelled by user.") || exc.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(exc);
                throw;
            }

            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync().ConfigureAwait(false);
                }
            }
            return res;
        }


        /// <summary>
        /// code1 and code2 bound the account codes at whichever level is chosen. codeMoein is
        /// passed only for tafsil, and kolGuid only for moein. A level that matches no case returns
        /// an empty list.
        /// </summary>
        public override async Task<List<SanadDetReportBusiness>> GetAllGardeshSanadAsync(ENHesabLevel level, DateTime? date1, DateTime? date2, long? code1, long? code2, long? codeMoein, Guid? kolGuid, string tranName = "", int? maxCount = null, short maxParalelThreads = 3, CancellationToken token = default)
        {
            List<SanadDetReportBusiness> res = new List<SanadDetReportBusiness>();
            // The monitor wraps the whole call and is disposed when the method leaves, whether it
            // returns or throws.
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                try
                {
                    switch (level)
                    {
                        case ENHesabLevel.Kol:
                            {
                                res = await GetKolGardeshAsync(code1, code2, date1, date2, maxCount, maxParalelThreads, tranName, token).ConfigureAwait(false);
                                break;
                            }
                        case ENHesabLevel.Moein:
                            {
                                res = await GetMoeinGardeshAsync(code1, code2, date1, date2, kolGuid, maxCount, maxParalelThreads, tranName, token).ConfigureAwait(false);
                                break;
                            }
                        case ENHesabLevel.Tafsil:
                            {
                                res = await GetTafsilGardeshAsync(code1, code2, codeMoein, date1, date2, maxCount, maxParalelThreads, tranName, token).ConfigureAwait(false);
                                break;
                            }
                    }
                    // The helpers add rows in the order their queries finish, not in account
                    // order, so the list is sorted here by DateM and then by RowIndex descending.
                    return res?.OrderBy(q => q.DateM).ThenByDescending(q => q.RowIndex).ToList();
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception exc)
                {
                    if (exc.Message.Contains("Operation cancelled by user.") || exc.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }
                    WebErrorLog.Instance.StartLog(exc);
                    throw;
                }
            }
        }

        /// <summary>
        /// Runs one report per kol whose code lies between kolCode1 and kolCode2. If none match, no
        /// query is started and an empty list is returned.
        /// </summary>
        private async Task<List<SanadDetReportBusiness>> GetKolGardeshAsync(long? kolCode1, long? kolCode2, DateTime? date1, DateTime? date2, int? maxCount, short maxParalelThreads, string tranName = "", CancellationToken token = default)
        {
            var res = new List<SanadDetReportBusiness>();
            try
            {
                List<Guid> guidList = new List<Guid>();
                var kols = (await KolBusiness.GetAllBetweenCodesAsync(ContextGuid, kolCode1, kolCode2, token).ConfigureAwait(false)).ToList();
                if (kols.Count > 0)
                {
                    guidList.AddRange(kols.Select(q => q.Guid));
                }
                List<System.Threading.Tasks.Task<List<SanadDetReportBusiness>>> tasks = new List<System.Threading.Tasks.Task<List<SanadDetReportBusiness>>>();
                foreach (var q in guidList)
                {

                    // The kol guid goes in the third argument of GetReportAsync, and the first two
                    // are left null.
                    tasks.Add(GetReportAsync(null, null, q, date1, date2, maxCount, tranName, token));
                    // The limit is checked after each add, so up to maxParalelThreads + 1 queries
                    // can be running at once. For example, with 3 the fourth add makes the count
                    // 4, one task is awaited and removed, and 3 remain before the next add.
                    if (tasks.Count > maxParalelThreads)
                    {
                        var finished = await Task.WhenAny(tasks).ConfigureAwait(false);
                        tasks.Remove(finished);
                        // The task has already completed, so this await returns its rows at once.
                        // If the task failed, this rethrows its exception into the catch below.
                        var currRes = await finished.ConfigureAwait(false);
                        res.AddRange(currRes);
                    }
                }
                /// و برای تسک های باقی مانده بایستی صبر کرد تا جواب آن ها برسند
                while (tasks.Any())
                {
                    // Tasks are drained in the order they complete, and each one's rows are
                    // appended as it finishes.
                    var finished = await Task.WhenAny(tasks).ConfigureAwait(false);
                    tasks.Remove(finished);
                    var currRes = await finished.ConfigureAwait(false);
                    res.AddRange(currRes);
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exc)
            {
                if (exc.Message.Contains("Operation cancelled by user.") || exc.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(exc);
                throw;
            }
            return res;
        }

        /// <summary>
        /// Runs one report per moein whose code lies between moeinCode1 and moeinCode2, optionally
        /// limited to a single kol.
        /// </summary>
        private async Task<List<SanadDetReportBusiness>> GetMoeinGardeshAsync(long? moeinCode1, long? moeinCode2, DateTime? date1, DateTime? date2, Guid? kolGuid, int? maxCount, short maxParalelThreads, string tranName = "", CancellationToken token = default)
        {
            var res = new List<SanadDetReportBusiness>();
            try
            {
                List<Guid> guidList = new List<Guid>();
                var moeins = (await MoeinBusiness.GetAllBetweenCodesAsync(ContextGuid, moeinCode1, moeinCode2, token).ConfigureAwait(false))?.ToList();
                if (moeins.Count > 0)
                {
                    // The kol filter applies only when kolGuid has a non-empty value. If it
                    // removes every moein, no query runs and the result is empty.
                    if (kolGuid.HasValue && kolGuid != Guid.Empty)
                    {
                        moeins = moeins?.Where(q => q.KolGuid == kolGuid)?.ToList();
                    }
                    guidList.AddRange(moeins?.Select(q => q.Guid));
                }
                List<System.Threading.Tasks.Task<List<SanadDetReportBusiness>>> tasks = new List<System.Threading.Tasks.Task<List<SanadDetReportBusiness>>>();
                foreach (var q in guidList)
                {

                    // The moein guid goes in the second argument of GetReportAsync, and the first
                    // and third are left null.
                    tasks.Add(GetReportAsync(null, q, null, date1, date2, maxCount, tranName, token));

                    /// در صورتی که تعداد کوئری های موازی بیشتر از یک آستانه خاص باشد
                    /// منتظر ماندن برای یکی از آن ها 
                    if (tasks.Count > maxParalelThreads)
                    {
                        // This uses the same throttle as the kol path, with the same limit of
                        // maxParalelThreads + 1 running queries.
                        var finished = await Task.WhenAny(tasks).ConfigureAwait(false);
                        tasks.Remove(finished);
                        var currRes = await finished.ConfigureAwait(false);
                        res.AddRange(currRes);
                    }
                }
                /// و برای تسک های باقی مانده بایستی صبر کرد تا جواب آن ها برسند
                while (tasks.Any())
                {
                    // Whatever is still running after the loop is collected here, in completion
                    // order.
                    var finished = await Task.WhenAny(tasks).ConfigureAwait(false);
                    tasks.Remove(finished);
                    var currRes = await finished.ConfigureAwait(false);
                    res.AddRange(currRes);
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exc)
            {
                // This uses the same cancel mapping as the other methods: matching messages become
                // OperationCanceledException, and other errors are logged and rethrown.
                if (exc.Message.Contains("Operation cancelled by user.") || exc.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(exc);
                throw;
            }
            return res;
        }
    }
}
