/*
 * Reads accounting report data from SQL Server stored procedures and maps each row to a business
 * or report object: per-tafsil turnover rows, daily journal rows, daily journal rows grouped by
 * kol, one sanad with its detail rows, a prior balance, and a moein-by-tafsil report. Each method
 * that queries gets a context for tranName and disposes it only when tranName is empty.
 * GetAllRoznameSanadDetAsync sends one tafsil to GetReportAsync, or a tafsil code range to
 * GetTafsilGardeshAsync, which runs GetReportAsync per tafsil with a capped number of concurrent
 * tasks. Each try block turns errors whose message reads as a cancellation or a closed connection
 * into OperationCanceledException, and logs other errors before rethrowing them.
 */
using JallaLio.Model;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Mapping.BusinessMappers.Accounting;
using EntityCache.Mapping.BusinessMappers.Accounting.Coding;
using EntityCache.Mapping.BusinessMappers.Accounting.Sanad;
using EntityCache.Mapping.BusinessMappers.Sanad;
using PacketParser;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Filters;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories
{
    internal partial class SanadPersistanceRepository : SanadPersistanceRepositoryBase
    {
        /// <summary>
        /// Loads every tafsil whose code lies in the given range, then starts one GetReportAsync
        /// task per tafsil and merges their rows. It awaits a finished task whenever the running
        /// count exceeds maxParalelThreads, so up to maxParalelThreads + 1 queries run at once.
        /// With maxParalelThreads = 2, the third task is added, the count becomes 3 &gt; 2, and the
        /// loop waits for one task before starting the fourth. With 0, each query finishes before
        /// the next one starts.
        /// </summary>
        private async Task<List<SanadDetReportBusiness>> GetTafsilGardeshAsync(long? tafsilCode1, long? tafsilCode2, long? moeinCode, DateTime? date1, DateTime? date2, int? maxCount, short maxParalelThreads, string tranName, CancellationToken token)
        {
            var ret = new List<SanadDetReportBusiness>();
            try
            {
                List<Guid> tafsilGuidList = new List<Guid>();
                var res = await TafsilBusiness.GetAllAsync(ContextGuid, EnSystem.Acc, token: token, filter: new TafsilFilter() { StartCode = tafsilCode1, EndCode = tafsilCode2 }).ConfigureAwait(false);
                // A null or empty lookup leaves the list empty, so no report query runs and an
                // empty list is returned.
                if (res != null && res.Any())
                    tafsilGuidList.AddRange(res.Select(q => q.Guid));
                Guid? moeinGuid = null;
                // A moein code of 0 counts as no moein. An unknown code also leaves moeinGuid
                // null, and GetReportAsync then sends no @MoeinGuid parameter.
                if (moeinCode != null && moeinCode != 0)
                    moeinGuid = (await MoeinBusiness.GetAsync(ContextGuid, moeinCode.Value, token: token).ConfigureAwait(false))?.Guid;
                List<Task<List<SanadDetReportBusiness>>> tasks = new List<Task<List<SanadDetReportBusiness>>>();
                foreach (var tafsilGuid in tafsilGuidList)
                {
                    tasks.Add(GetReportAsync(tafsilGuid: tafsilGuid, moeinGuid: moeinGuid, kolGuid: null, date1: date1, date2: date2, maxCount: maxCount, tranName: tranName, token: token));
                    if (tasks.Count > maxParalelThreads)
                    {
                        var finishedTask = await Task.WhenAny(tasks).ConfigureAwait(false);
                        // The finished task is removed before the next WhenAny call, which would
                        // otherwise return it again at once.
                        tasks.Remove(finishedTask);
                        // Awaiting the finished task yields its rows, or rethrows its exception
                        // into the catch blocks below.
                        ret.AddRange(await finishedTask.ConfigureAwait(false));
                    }
                }

                // Drains the tasks still running. Rows are appended in the order tasks complete,
                // so the merged list is not grouped or sorted by tafsil code.
                while (tasks.Any())
                {
                    var finishedTask = await Task.WhenAny(tasks).ConfigureAwait(false);
                    tasks.Remove(finishedTask);
                    ret.AddRange(await finishedTask.ConfigureAwait(false));
                }
            }
            catch (OperationCanceledException ocex)
            { throw; }
            catch (Exception ex)
            {
                // The check compares against fixed English message text. A match is rethrown as a
                // new OperationCanceledException without the original exception.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                else
                    WebErrorLog.Instance.StartLog(ex, "");
                // A bare throw keeps the original stack trace after logging.
                throw;
            }

            return ret;
        }
        /// <summary>
        /// Runs sp_GardeshTafsil_GetAllFromWebVeiw for one tafsil and maps each row through
        /// LoadDataReportAsync. Only the arguments that are not null become SQL parameters, so any
        /// null filter is left out of the call completely.
        /// </summary>
        private async Task<List<SanadDetReportBusiness>> GetReportAsync(Guid? tafsilGuid, Guid? moeinGuid, Guid? kolGuid, DateTime? date1, DateTime? date2, int? maxCount, string tranName, CancellationToken token)
        {

            List<SanadDetReportBusiness> ret = new List<SanadDetReportBusiness>();
            BaseModelContext db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<SqlParameter> comParms = new List<SqlParameter>();
                if (tafsilGuid != null)
                    comParms.Add(new SqlParameter("@TafsilGuid", tafsilGuid));
                if (moeinGuid != null)
                    comParms.Add(new SqlParameter("@MoeinGuid", moeinGuid));
                if (kolGuid != null)
                    comParms.Add(new SqlParameter("@KolGuid", kolGuid));
                if (date1 != null)
                    comParms.Add(new SqlParameter("@Date1", date1));
                if (date2 != null)
                    comParms.Add(new SqlParameter("@Date2", date2));
                if (maxCount != null)
                    comParms.Add(new SqlParameter("@MaxCount", maxCount));

                using (var dr = await db.ExecuteReaderAsync("sp_GardeshTafsil_GetAllFromWebVeiw", comParms, tranName, token: token, commandType: CommandType.StoredProcedure).ConfigureAwait(false))
                {

                    int index = 0;
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        // The token is checked for every row as well as by ReadAsync, so a
                        // cancelled token stops a long result set between rows.
                        token.ThrowIfCancellationRequested();
                        // index starts at 1 and counts rows within this one query only, so
                        // indexes repeat across tafsils in the merged list.
                        ret.Add(await LoadDataReportAsync(ContextGuid, dr, index: ++index, kolGuid: kolGuid,
                            moeinGuid: moeinGuid, tafsilGuid: tafsilGuid, isFromGardesh: false, token: token).ConfigureAwait(false));

                    }
                    // The reader is closed before the finally block can dispose the context.
                    dr.Close();
                }
            }
            catch (OperationCanceledException ocex)
            { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                else
                    WebErrorLog.Instance.StartLog(ex, "");
                throw;
            }
            finally
            {
                // With a transaction name the context is left open, so work under that transaction
                // can still use it after this method returns.
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync().ConfigureAwait(false);
            }
            return ret;
        }



        #region RoznameSanadDet

        /// <summary>
        /// Chooses the query from the filter. If TafsilCode is null, the TafsilCodeFrom to
        /// TafsilCodeTo range goes to the parallel path. Otherwise only that tafsil is queried, and
        /// the range fields are ignored. For example, TafsilCode = 150 with From = 100 and To = 200
        /// queries only tafsil 150.
        /// </summary>
        public async override Task<List<SanadDetReportBusiness>> GetAllRoznameSanadDetAsync(RoznameFilter filter, string tranName, CancellationToken token)
        {
            List<SanadDetReportBusiness> ret = new List<SanadDetReportBusiness>();
            // This context is not used in this method and is released at once; the helpers open their own.
            BaseModelContext db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            if (string.IsNullOrEmpty(tranName))
                await db.DisposeAsync().ConfigureAwait(false);

            Guid? moeinGuid = null;
            // This moein lookup is used only by the single-tafsil branch. The range branch passes
            // MoeinCode on and looks it up again.
            if (filter.MoeinCode != null && filter.MoeinCode != 0)
                moeinGuid = (await MoeinBusiness.GetAsync(ContextGuid, filter.MoeinCode.Value, token: token))?.Guid;

            if (filter.TafsilCode == null)
            {
                // MaxParalellThreads from the filter becomes the concurrency cap described on
                // GetTafsilGardeshAsync.
                ret = await GetTafsilGardeshAsync(tafsilCode1: filter.TafsilCodeFrom, tafsilCode2: filter.TafsilCodeTo,
                              date1: filter.DateFrom, date2: filter.DateTo, maxCount: filter.MaxCount,
                              moeinCode: filter.MoeinCode,
                              maxParalelThreads: filter.MaxParalellThreads, tranName: tranName, token: token);
            }
            else
            {
                // The single tafsil is looked up by code within the accounting system before its
                // Guid is passed as the report filter.
                var tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Acc, filter.TafsilCode.Value, token: token);
                ret = await GetReportAsync(tafsilGuid: tafsil.Guid, moeinGuid: moeinGuid, kolGuid: null, date1: filter.DateFrom, date2: filter.DateTo,
                                maxCount: filter.MaxCount, tranName: tranName, token: token);
            }

            return ret;
        }
        #endregion
        /// <summary>
        /// Reads the rows of sp_RoznameKOL_TajmieeByDate for the date range. Both dates are always
        /// sent, and each row is mapped by LoadDataRoznameKol. The whole read runs inside a
        /// JaegerMonitor scope named after the method, and the scope ends after the context is
        /// handled.
        /// </summary>
        public override async Task<List<SanadDetRoznameKolBusiness>> GetAllSanadDetRoznameKolAsync(DateTime date1, DateTime date2, string tranName, CancellationToken token)
        {
            List<SanadDetRoznameKolBusiness> ret = new List<SanadDetRoznameKolBusiness>();
            using (new JaegerMonitor("GetAllSanadDetRoznameKolAsync"))
            {
                BaseModelContext db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                try
                {
                    List<SqlParameter> comParms = new List<SqlParameter>()
                    {
                    new SqlParameter("@Date1", date1),
                    new SqlParameter("@Date2", date2)
                    };

                    using (var dr = await db.ExecuteReaderAsync("sp_RoznameKOL_TajmieeByDate", comParms, tranName, token: token, commandType: CommandType.StoredProcedure).ConfigureAwait(false))
                    {
                        while (await dr.ReadAsync(token).ConfigureAwait(false))
                        {
                            // The token is checked for every row, as in the other readers.
                            token.ThrowIfCancellationRequested();
                            ret.Add(LoadDataRoznameKol(ContextGuid, dr, true));
                        }
                        dr.Close();
                    }
                }
                catch (OperationCanceledException ocex)
                { throw; }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    else
                        WebErrorLog.Instance.StartLog(ex, "");
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                        await db.DisposeAsync().ConfigureAwait(false);
                }
            }
            return ret;
        }

        #region Sarant
        /// <summary>
        /// Builds a sanad from its detail rows. The details are read by guid and type. The sanad
        /// number taken from them is used to load the header row. If no header exists, a new header
        /// is built from the detail values. The mapped details then replace the header's detail
        /// list.
        /// </summary>
        public async override Task<SanadBusiness> GetAsync(Guid SanadGuid, Document SanadType, bool LoadDets, CancellationToken token, string tranName)
        {

            SanadBusiness retItem = null;
            BaseModelContext db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {

                List<SqlParameter> comParms = new List<SqlParameter>()
                        {
                        new SqlParameter("@AsGuid", SanadGuid),
                       new SqlParameter("@AsType", (short)SanadType)
                        };



                using (var dr = await db.ExecuteReaderAsync("sp_Acc_ViewSanadDetail_GetByGuidType", comParms, tranName, token: token, commandType: CommandType.StoredProcedure).ConfigureAwait(false))
                {
                    List<Sanad_DetBusiness> DetList = new List<Sanad_DetBusiness>();
                    Guid cashierGuid = Guid.Empty;
                    DateTime? date = null;
                    int sanadNo = 0;
                    // Each detail row gets its position in the result set as its ordinal, counting
                    // from 0.
                    int ordinal = 0;
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        // Only the first non-null CashierGuid and DateM are kept; later rows
                        // cannot change them.
                        if (dr["CashierGuid"] != DBNull.Value && cashierGuid == Guid.Empty)
                            cashierGuid = (Guid)dr["CashierGuid"];
                        if (dr["DateM"] != DBNull.Value && date == null)
                            date = (DateTime)dr["DateM"];
                        DetList.Add(await LoadDataVSanadDetail(dr, SanadGuid, SanadType, ordinal++, token, tranName).ConfigureAwait(false));
                        // SanadNO is overwritten on every row that has one, so the last non-null
                        // value wins. Rows with 12, null and 12 give 12, and no non-null value
                        // leaves 0.
                        if (dr["SanadNO"] != DBNull.Value)
                            sanadNo = (int)dr["SanadNO"];
                    }

                    dr.Close();

                    // Without detail rows the method returns null and the header query never runs.
                    // The finally block still disposes the context.
                    if (DetList.Count <= 0)
                        return retItem;

                    var det = DetList.FirstOrDefault();
                    // The header is looked up by sanad number only, not by the guid passed in.
                    // When no row carried SanadNO, the lookup uses 0.
                    comParms = new List<SqlParameter>()
                        {
                        new SqlParameter("@SanadNO", sanadNo)

                        };

                    using (var Sanaddr = await db.ExecuteReaderAsync("sp_Acc_Sanad_SelectRow_SanadNO", comParms, tranName, token: token, commandType: CommandType.StoredProcedure).ConfigureAwait(false))
                    {
                        // Only the first header row is read; any further rows are ignored.
                        if (await Sanaddr.ReadAsync(token).ConfigureAwait(false))
                            retItem = await LoadDataAsync(token, Sanaddr, false, tranName).ConfigureAwait(false);
                        Sanaddr.Close();
                        if (retItem == null)
                        {
                            // With no header row, a header is made from the first detail's row
                            // description, the first date and the first cashier found, with a
                            // fresh Guid and Status true.
                            retItem = new SanadBusiness(ContextGuid, sanadNo)
                            {
                                Guid = Guid.NewGuid(),
                                Description = det?.RowDesc,
                                Status = true,
                                Modified = DateTime.Now,
                                DateM = date.Value,
                                UserGuid = cashierGuid
                            };
                            // A non-zero number is taken to mean the sanad already exists. For
                            // example, sanadNo 12 marks the header Edited, and 0 marks it New.
                            if (sanadNo != 0)
                                retItem.ChangeStatus = EntityChangeSt.Edited;
                            else
                                retItem.ChangeStatus = EntityChangeSt.New;
                            retItem.SanadNo = sanadNo;

                        }

                        // appendCurrentItems is false, so the mapped details replace any items the
                        // header already holds instead of being added to them.
                        await retItem.AddRangeToListSanadAsync(await SanadDetMapper.Instance.MapListAsync(ContextGuid, DetList, new List<Sanad_DetBusiness>(),
                            token: token, tranName: tranName).ConfigureAwait(false), PacketParser.Entities.EnSystem.Acc, appendCurrentItems: false, token: token).ConfigureAwait(false);
                    }
                }
            }
            catch (OperationCanceledException ocex)
            { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                else
                    WebErrorLog.Instance.StartLog(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync().ConfigureAwait(false);
            }
            return retItem;

        }
        #endregion

        /// <summary>
        /// Returns the value of sp_GetBeforeAccount for a tafsil relative to the given sanad guid
        /// and type. A null scalar gives 0.
        /// </summary>
        public async override Task<decimal> GetBeforeAccountAsync(Guid tafsilGuid, Guid asGuid, Document asType, CancellationToken token, string tranName)
        {
            decimal res = 0;
            BaseModelContext db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<SqlParameter> comParms = new List<SqlParameter>()
                {
                new SqlParameter("@TafsilGuid", tafsilGuid),
                new SqlParameter("@AsGuid", asGuid),
                    new SqlParameter("@AsType", (short)asType)
                };
                var ret = await db.ExecuteScalarAsync<object>("sp_GetBeforeAccount", comParms, tranName, token, cmdType: CommandType.StoredProcedure).ConfigureAwait(false);
                // The scalar is converted to a string and parsed with the DigitAfterPoint setting
                // from this context's cached language config.
                if (ret != null)
                    res = (ret.ToString()).ParseToDecimal(digitAfterPoint: ClsCache.GetCache(ContextGuid).MultiLanguageConfig.DigitAfterPoint);
            }
            catch (OperationCanceledException ocex)
            { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                else
                    WebErrorLog.Instance.StartLog(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync().ConfigureAwait(false);
            }
            return res;
        }


        /// <summary>
        /// Reads SP_RPT_Moein2Tafsils for one moein and date range. All three parameters are always
        /// sent, and each row becomes one MoeinTafsilReportModel through LoadDataMoeinTafsilReport.
        /// </summary>
        public override async Task<List<MoeinTafsilReportModel>> GetMoein2TafsilsRptAsync(DateTime date1, DateTime date2, Guid moeinGuid,
            string tranName, CancellationToken token)
        {
            List<MoeinTafsilReportModel> ret = new List<MoeinTafsilReportModel>();
            BaseModelContext db = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<SqlParameter> comParms = new List<SqlParameter>()
                {
                    new SqlParameter("@Date1", date1),
                    new SqlParameter("@Date2", date2),
                    new SqlParameter("@MoeinGuid", moeinGuid)
                };

                using (var dr = await db.ExecuteReaderAsync("SP_RPT_Moein2Tafsils", comParms, tranName, token: token, commandType: CommandType.StoredProcedure).ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        token.ThrowIfCancellationRequested();
                        ret.Add(LoadDataMoeinTafsilReport(dr));
                    }
                    dr.Close();
                }
            }
            catch (OperationCanceledException ocex)
            { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                else
                    WebErrorLog.Instance.StartLog(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync().ConfigureAwait(false);
            }
            return ret;
        }
    }
}
