/*
 * Runs accounting report and maintenance stored procedures and turns their rows into business
 * objects, report models or a ReturnedSaveFuncInfo. Every method gets a context for the given
 * transaction name and, in its finally block, disposes it only when that name is null or empty, so
 * a context held by a named transaction stays open for later calls. The report and sanad-building
 * methods share one error path: OperationCanceledException passes through, messages about user
 * cancellation or a closed connection become a new OperationCanceledException, and other errors
 * are logged and rethrown. RemoveAsync and SanadSortAsync log errors and return them inside the
 * result instead of throwing.
 */
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Business.Global;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    internal partial class SanadPersistanceRepository : SanadPersistanceRepositoryBase
    {
        #region overrides
        /// <summary>
        /// Reads rows for one tafsil, a date range and a moein code range, and converts each with
        /// LoadDataReportAsync. Only the tafsil guid is passed there; the two other guid arguments
        /// are null and the flag is true.
        /// </summary>
        public override async Task<List<SanadDetReportBusiness>> GetMoeinTafsilGardeshAsync(DateTime d1, DateTime d2, Guid tafsilGuid, string moeinCode1, string moeinCode2, string tranName, CancellationToken token)
        {
            List<SanadDetReportBusiness> ret = new List<SanadDetReportBusiness>();
            // The monitor's using block encloses the try/finally, so it is disposed only after the
            // context cleanup has run.
            using (var x = new JaegerMonitor())
            {
                // The context is requested with tranName so the read can run inside a caller's
                // transaction; the finally block below disposes it only when no transaction name
                // is given.
                BaseModelContext c = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    List<SqlParameter> p = new List<SqlParameter>
                {
                    new SqlParameter("@Date1", d1),
                    new SqlParameter("@Date2", d2),
                    new SqlParameter("@TafsilGuid",tafsilGuid),
                    new SqlParameter("@CodeMoein1",moeinCode1),
                    new SqlParameter("@CodeMoein2",moeinCode2),
                };
                    using (DbDataReader dr = await c.ExecuteReaderAsync("sp_HesabTafsilMoeins_FillAll_New", p, tranName, token, CommandType.StoredProcedure).ConfigureAwait(false))
                    {

                        // rowIndx is pre-incremented before each call, so the first row is
                        // numbered 1 and the third row 3.
                        int rowIndx = 0;
                        while (await dr.ReadAsync(token).ConfigureAwait(false))
                        {
                            ret.Add(await LoadDataReportAsync(ContextGuid, dr, ++rowIndx, new Guid?(), new Guid?(), new Guid?(tafsilGuid), true, token).ConfigureAwait(false));
                        }
                        dr.Close();
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception exp)
                {
                    // This is a substring match on the message text. Provider errors whose message
                    // contains either phrase surface as OperationCanceledException, giving callers
                    // a single cancellation type to handle.
                    if (exp.Message.Contains("Operation cancelled by user.") || exp.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    // Any other error is logged and then rethrown with `throw`, which keeps the
                    // original stack trace.
                    WebErrorLog.Instance.StartLog(exp);
                    throw;
                }
                finally
                {
                    // When a transaction name is given, the context belongs to that transaction
                    // and is left open for further calls in it.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await c.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
            return ret;
        }
        /// <summary>
        /// Builds one Ekhtetamiye sanad from the rows of Sanad_BastaneMovaghatAndEkhtetamie, adding
        /// one detail line per row. The dbContext parameter hides the class field, so the context
        /// and the context guid both come from the caller's holder.
        /// </summary>
        public override async Task<SanadBusiness> GetStaticEkhtetamieSanadAsync(ContextHolder dbContext, CancellationToken token, string tranName)
        {
            SanadBusiness ret = null;
            Acc_ModelContext c = null;
            try
            {
                // The cast requires an Acc_ModelContext. A context of any other type throws
                // InvalidCastException, which the catch below logs and rethrows.
                c = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName).ConfigureAwait(false));
                _ = EntityCache.ClsCache.GetCache(dbContext.Context.Guid).Source;
                using DbDataReader dr = await c.ExecuteReaderAsync("Sanad_BastaneMovaghatAndEkhtetamie", null, tranName, token, CommandType.StoredProcedure).ConfigureAwait(false);
                while (await dr.ReadAsync(token).ConfigureAwait(false))
                {
                    // The sanad is created on the first row only. If the procedure returns no
                    // rows, ret stays null and the method returns null. Creation is passed a
                    // default token, not token.
                    ret = ret ?? await SanadBusiness.GenerateNewWithDefaultsAsync(dbContext.Context.Guid, "", default(CancellationToken), tranName, SanadType.Ekhtetamiye).ConfigureAwait(false);
                    // Each row appends a new detail line that takes the sanad's next ordinal, so
                    // lines follow the reader's order.
                    var det = await ret.AddToListSanadAsync(new Sanad_DetBusiness(dbContext.Context.Guid, EnSystem.Global, ret.Guid, Document.Hesab, ret.NextOrdinal()), EnSystem.Global, token).ConfigureAwait(false);
                    // The sign of Account picks the side: 500 gives Debit 500 and Credit 0, and
                    // -500 gives Debit 0 and Credit 500. Zero sets neither amount, but the line is
                    // still added to the sanad.
                    decimal account = (decimal)dr["Account"];
                    if (account > 0)
                    {
                        det.Debit = account;
                        det.Credit = 0;
                    }
                    else if (account < 0)
                    {
                        det.Debit = 0;
                        det.Credit = -1 * account;
                    }
                    // MoeinGuid is cast directly and must be present. TafsilGuid is set only when
                    // the column is not DBNull.
                    await det.SetMoeinGuidAsync((Guid)dr["MoeinGuid"], token, tranName).ConfigureAwait(false);
                    if (dr["TafsilGuid"] != DBNull.Value)
                    {
                        await det.SetTafsilGuidAsync((Guid?)((Guid)dr["TafsilGuid"]), tranName, token).ConfigureAwait(false);
                    };
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exp)
            {
                if (exp.Message.Contains("Operation cancelled by user.") || exp.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }

                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync().ConfigureAwait(false);
                }
            }
            return ret;
        }
        /// <summary>
        /// Builds standalone detail lines that close the balances returned by
        /// SP_Transfer_SanadBastaneMovaghat for four account types. The lines carry Guid.Empty as
        /// their sanad guid and are returned without a parent sanad.
        /// </summary>
        public override async Task<List<Sanad_DetBusiness>> GetStaticSanadTempAsync(ContextHolder dbContext, CancellationToken token, string tranName)
        {
            List<Sanad_DetBusiness> ret = new List<Sanad_DetBusiness>();
            // This context is obtained outside the try, so a failure here bypasses the logging and
            // cancellation mapping below.
            var context = (Acc_ModelContext)(await dbContext.GetContextAsync(tranName).ConfigureAwait(false));
            try
            {
                var typeGuids = new List<Guid>
                {
                    ParentDefaults.HesabTypeGuids.Darayi,
                    ParentDefaults.HesabTypeGuids.Bedehi,
                    ParentDefaults.HesabTypeGuids.Sarmaye,
                    ParentDefaults.HesabTypeGuids.HesabHayeEntezami
                };
                // The four type guids are saved through StimulQueryBusiness, and the value it
                // returns becomes the @TypeGuidsRefrencedId parameter. throwExceptionIfError turns
                // a failed save into an exception, which the catch handles.
                var saveListGuidResult = await StimulQueryBusiness.SaveAsync(ContextGuid, typeGuids, token, tranName).ConfigureAwait(false);
                saveListGuidResult.throwExceptionIfError();
                // Changes pending on this context are written before the procedure runs.
                await context.SaveChangesAsync(token).ConfigureAwait(false);
                List<SqlParameter> p = new List<SqlParameter>
                {
                    new SqlParameter("@TypeGuidsRefrencedId", saveListGuidResult.value)
                };
                using DbDataReader dr = await context.ExecuteReaderAsync("SP_Transfer_SanadBastaneMovaghat", p, tranName, token, CommandType.StoredProcedure).ConfigureAwait(false);
                // ordinal is post-incremented before a row can be skipped, so numbering starts at
                // 0 and can have gaps. If the second of three rows is balanced, the kept lines get
                // ordinals 0 and 2.
                int ordinal = 0;
                while (await dr.ReadAsync(token).ConfigureAwait(false))
                {
                    var det = new Sanad_DetBusiness(dbContext.Context.Guid, EnSystem.Global, Guid.Empty, Document.Hesab, ordinal++);
                    decimal SumDebit = (decimal)dr["SumDebit"];
                    // deltaDebit is credit minus debit, and the line is posted on the opposite
                    // side to close the balance. For example, SumDebit 700 and SumCredit 400 give
                    // a delta of -300, which becomes Credit 300. SumDebit 400 and SumCredit 700
                    // give Debit 300.
                    decimal deltaDebit = (decimal)dr["SumCredit"] - SumDebit;
                    if (deltaDebit < 0)
                    {
                        det.Credit = -deltaDebit;
                    }
                    else if (deltaDebit > 0)
                    {
                        det.Debit = deltaDebit;
                    }
                    else
                    {
                        // A balanced row is skipped before any moein or tafsil lookup, so it
                        // produces no line.
                        continue;
                    }
                    // The moein and optional tafsil are set in the same way as in
                    // GetStaticEkhtetamieSanadAsync.
                    await det.SetMoeinGuidAsync((Guid)dr["MoeinGuid"], token, tranName).ConfigureAwait(false);
                    if (dr["TafsilGuid"] != DBNull.Value)
                    {
                        await det.SetTafsilGuidAsync((Guid?)((Guid)dr["TafsilGuid"]), tranName, token).ConfigureAwait(false);
                    };
                    ret.Add(det);
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exp)
            {
                if (exp.Message.Contains("Operation cancelled by user.") || exp.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }

                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync().ConfigureAwait(false);
                }
            }

            return ret;
        }
        /// <summary>
        /// Reads SP_RPT_Tafsil2Moeins rows for one tafsil and a date range, and maps each row with
        /// LoadDataMoeinTafsilReport.
        /// </summary>
        public override async Task<List<MoeinTafsilReportModel>> GetTafsil2MoeinsRptAsync(DateTime date1, DateTime date2, Guid tafsilGuid, string tranName, CancellationToken token)
        {
            List<MoeinTafsilReportModel> res = new List<MoeinTafsilReportModel>();
            BaseModelContext c = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<SqlParameter> p = new List<SqlParameter>
                {
                    new SqlParameter("@Date1", date1),
                    new SqlParameter("@Date2", date2),
                    new SqlParameter("@TafsilGuid",tafsilGuid)
                };
                using (var dr = await c.ExecuteReaderAsync("SP_RPT_Tafsil2Moeins", p, tranName, token, CommandType.StoredProcedure).ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        // This checks cancellation between rows, in addition to the token passed
                        // to ReadAsync.
                        token.ThrowIfCancellationRequested();
                        res.Add(LoadDataMoeinTafsilReport(dr));
                    }
                    dr.Close();
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exp)
            {
                if (exp.Message.Contains("Operation cancelled by user.") || exp.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }

                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync().ConfigureAwait(false);
                }
            }
            return res;
        }
        /// <summary>
        /// Maps SP_RPT_TajmieTafsili rows, filtered by a date range and by moein and tafsil code
        /// ranges, with the same LoadDataMoeinTafsilReport. Cancellation between rows relies only
        /// on ReadAsync.
        /// </summary>
        public override async Task<List<MoeinTafsilReportModel>> GetTafsilTajmeeReportAsync(DateTime date1, DateTime date2, string moeinCode1, string moeinCode2, string tafsilCode1, string tafsilCode2, CancellationToken token, string tranName)
        {
            List<MoeinTafsilReportModel> res = new List<MoeinTafsilReportModel>();
            BaseModelContext c = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<SqlParameter> p = new List<SqlParameter>
                {
                    new SqlParameter("@date1", date1),
                    new SqlParameter("@Date2", date2),
                    new SqlParameter("@CodeTafsil1", tafsilCode1),
                    new SqlParameter("@CodeTafsil2", tafsilCode2),

                    new SqlParameter("@CodeMoein1", moeinCode1),
                    new SqlParameter("@CodeMoein2", moeinCode2)
                };
                using (var dr = await c.ExecuteReaderAsync("SP_RPT_TajmieTafsili", p, tranName, token, CommandType.StoredProcedure).ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        res.Add(LoadDataMoeinTafsilReport(dr));
                    }
                    dr.Close();
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exp)
            {
                if (exp.Message.Contains("Operation cancelled by user.") || exp.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }

                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await c.DisposeAsync().ConfigureAwait(false);
                }
            }
            return res;
        }
        /// <summary>
        /// Reads sp_Hesab_Select_AzTaraz rows for a single date and maps each with
        /// LoadDataRoznameKol, passing false. The monitor and the cleanup are arranged as in
        /// GetMoeinTafsilGardeshAsync.
        /// </summary>
        public override async Task<List<SanadDetRoznameKolBusiness>> GetTestTarazNameAsync(DateTime date, string tranName, CancellationToken token)
        {
            List<SanadDetRoznameKolBusiness> ret = new List<SanadDetRoznameKolBusiness>();
            using (var x = new JaegerMonitor())
            {
                BaseModelContext c = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    List<SqlParameter> p = new List<SqlParameter>
                {
                    new SqlParameter("@Date", date),
                };
                    using (DbDataReader dr = await c.ExecuteReaderAsync("sp_Hesab_Select_AzTaraz", p, tranName, token, CommandType.StoredProcedure).ConfigureAwait(false))
                    {

                        while (await dr.ReadAsync(token).ConfigureAwait(false))
                        {
                            // This explicit check lets a cancellation requested during mapping
                            // stop the loop before the next row is added.
                            token.ThrowIfCancellationRequested();
                            ret.Add(LoadDataRoznameKol(ContextGuid, dr, false));
                        }
                        dr.Close();

                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception exp)
                {
                    if (exp.Message.Contains("Operation cancelled by user.") || exp.Message.Contains("Invalid operation. The connection is closed."))
                    {
                        throw new OperationCanceledException();
                    }

                    WebErrorLog.Instance.StartLog(exp);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await c.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Deletes the rows matching asGuid and asType through
        /// sp_Acc_Sanad_DeleteRowsByAsGuid_AsType and returns the procedure's result in a
        /// ReturnedSaveFuncInfo.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid asGuid, Document asType, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            // The context is obtained before the try, so a failure to get it throws to the caller
            // instead of being recorded in res.
            var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<SqlParameter> p = new List<SqlParameter>
                {
                    new SqlParameter("@AsGuid", asGuid),
                    new SqlParameter("@AsType", asType),
                };
                res.AddReturnedValue(await context.ExecuteNoneQueryAsync("sp_Acc_Sanad_DeleteRowsByAsGuid_AsType", p, tranName, token, "", CommandType.StoredProcedure).ConfigureAwait(false));
            }
            catch (Exception exp)
            {
                // No cancellation mapping is done here. Every exception, including
                // OperationCanceledException, is logged and added to res, and the method returns
                // normally.
                WebErrorLog.Instance.StartLog(exp);
                res.AddReturnedValue(exp);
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
        /// Runs SP_Sanad_Sort with no parameters and reports its outcome through
        /// ReturnedSaveFuncInfo, not through exceptions.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SanadSortAsync(CancellationToken token, string tranName)
        {
            // Unlike the other methods, this one passes an extra argument, 600000, to
            // GetContextAsync. The context is obtained outside the try, so a failure here
            // propagates to the caller.
            var context = await dbContext.GetContextAsync(tranName, 600000).ConfigureAwait(false);
            var res = new ReturnedSaveFuncInfo();
            try
            {
                res.AddReturnedValue(await context.ExecuteNoneQueryAsync("SP_Sanad_Sort", null, tranName, token, "", CommandType.StoredProcedure).ConfigureAwait(false));
            }
            catch (Exception exp)
            {
                // Errors are logged and stored in res, so callers must check the returned info to
                // learn whether the sort succeeded.
                WebErrorLog.Instance.StartLog(exp);
                res.AddReturnedValue(exp);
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
        #endregion
    }
}
