/*
 * Reads and writes GardeshTafsil rows against SQL Server, using raw ADO.NET commands on a fresh
 * SqlConnection built from ContextGuid and stored-procedure calls through a context fetched by
 * transaction name. The read paths run a stored procedure or an ad-hoc SUM query. Each data-reader
 * row then goes through LoadDataFromDataReaderAsync, which resolves the row's product, picks the
 * debit- or credit-side account columns and builds a GardeshTafsilBusiness. The write paths insert
 * or remove VSanadDetail rows and delete by tafsil Guid, collecting errors in a
 * ReturnedSaveFuncInfo instead of throwing. Methods that take a context from dbContext dispose it
 * themselves only when tranName is empty. A nested mapper converts between the entity and business
 * types in both directions, and Dispose clears it.
 */
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Filters;
using PacketParser.Entities.Interfaces;
using PacketParser.Mapping;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Products;
using EntityCache.Core.Repository;
using JallaLio.Entities;
using GardeshTafsil = JallaLio.Entities.GardeshTafsil;

namespace JallaLio.Persistence.Repositories.Version5Repositories
{
    /// <summary>
    /// Repository for GardeshTafsil entities and GardeshTafsilBusiness objects. Its reads use
    /// either a new SqlConnection or the context from dbContext, and GetLastTransactionAsync checks
    /// IsDisposed so it can stop early once this instance has been disposed.
    /// </summary>
    internal class GardeshTafsil_ViewPersistenceRepository : PersistenceRepository<GardeshTafsilBusiness, JallaLio.Entities.GardeshTafsil>,
                                               IGardeshTafsilRepository
    {

        #region constructor
        /// <summary>
        /// The ContextHolder is passed unchanged to the base constructor; no other setup happens
        /// here.
        /// </summary>
        public GardeshTafsil_ViewPersistenceRepository(ContextHolder db) : base(db) { }

        #endregion

        #region overrides......................................
        public override bool HasStatus => true;
        public override bool HasModified => true;
        /// <summary>
        /// Set once by Dispose and never reset; GetLastTransactionAsync reads it and returns null
        /// instead of reading from a disposed repository.
        /// </summary>
        public bool IsDisposed { get; private set; }

        /// <summary>
        /// Both mapping directions return the same nested mapper instance, which implements both
        /// interfaces. After Dispose sets Mapper to null, this property and MapToDatabase return
        /// null.
        /// </summary>
        public override PacketParser.Mapping.IItemAsyncMapper<GardeshTafsil, GardeshTafsilBusiness> MapFromDatabase => Mapper;

        public override PacketParser.Mapping.IItemAsyncMapper<GardeshTafsilBusiness, GardeshTafsil> MapToDatabase => Mapper;

        #endregion

        #region method...........................................
        /// <summary>
        /// Runs sp_GardeshTafsil_GetAllFromWebVeiw with only the filter values that are set. Every
        /// returned row becomes a business object with its Sood and IsEnteghalHesab columns read,
        /// numbered from 1 in read order. Cancellation is rethrown untouched; any other failure is
        /// logged with the stage reached and the filter as JSON, then rethrown.
        /// </summary>
        public async Task<IEnumerable<GardeshTafsilBusiness>> GetAllAsync(GardeshTafsiliFilter filter,
                                                                                    EnSystem system,
                                                                                    string tranName, CancellationToken token)
        {
            var res = new List<GardeshTafsilBusiness>();
            // tripId records how far the method got, and the error log prints it as
            // #Line_{tripId}. A failure during OpenAsync logs #Line_10, and one while rows are
            // being read logs #Line_13.
            using var monitor = new JaegerMonitor( "GetAllAsync"); int tripId = 0;
            // The stopwatch feeds the Debug message in finally, which runs on success and failure
            // alike.
            var  sw=System.Diagnostics.Stopwatch.StartNew();
            try
            {
                // Empty Guids are dropped first so they are never sent as a filter; [Guid.Empty,
                // A, B] becomes [A, B]. The null-conditional keeps a null list null, and the Any
                // check below handles that case.
                filter.MoeinGuids=filter.MoeinGuids?.Where(q => q !=Guid.Empty).ToList();
                // Each call opens its own connection from the context's connection string, instead
                // of the dbContext used by the write methods.
                using var cn = new SqlConnection(this.ContextGuid.GetSqlConnectionString());
                using var cmd = new SqlCommand("sp_GardeshTafsil_GetAllFromWebVeiw", cn) { CommandType = CommandType.StoredProcedure };
                // A filter left out here is not added to the command at all, so the procedure gets
                // no value for that parameter.
                if (filter.TafsilGuid != null)
                { cmd.Parameters.AddWithValue("@TafsilGuid", filter.TafsilGuid); }

                // Only the first moein Guid is passed; with [A, B] the procedure receives
                // @MoeinGuid = A.
                if (filter.MoeinGuids?.Any() == true)
                { cmd.Parameters.AddWithValue("@MoeinGuid", filter.MoeinGuids.FirstOrDefault()); }

                if (filter.KolGuid != null)
                { cmd.Parameters.AddWithValue("@KolGuid", filter.KolGuid); }
                tripId =6;
                if (filter.Date1.HasValue)
                { cmd.Parameters.AddWithValue("@Date1", filter.Date1); }

                if (filter.Date2.HasValue)
                {  cmd.Parameters.AddWithValue("@Date2", filter.Date2); }

                // A null MaxCount is sent as 999999, so the procedure always gets a row limit.
                cmd.Parameters.AddWithValue("@MaxCount", filter.MaxCount ?? 999999);
                // IsLoadSood is sent whether it is true or false.
                cmd.Parameters.AddWithValue("@UpdateSood", filter.IsLoadSood);

                // The remaining Guid filters are sent only when they are non-null and non-empty,
                // because null and Guid.Empty both end up compared with Guid.Empty. .Value cannot
                // throw inside these blocks because null has already been ruled out.
                if ((filter.CashierGuid?? Guid .Empty) !=  Guid.Empty)
                {  cmd.Parameters.AddWithValue("@CashierGuid", filter.CashierGuid.Value); }

                if ((filter.TafsilGuid2 ?? Guid .Empty) !=  Guid.Empty)
                {cmd.Parameters.AddWithValue("@TafsilGuid2", filter.TafsilGuid2.Value);}

                if ((filter.TafsilGuid3 ?? Guid .Empty) !=  Guid.Empty   )
                {  cmd.Parameters.AddWithValue("@TafsilGuid3", filter.TafsilGuid3.Value); }

                if ((filter.TafsilGuid4 ?? Guid .Empty) !=  Guid.Empty  )
                {  cmd.Parameters.AddWithValue("@TafsilGuid4", filter.TafsilGuid4.Value); }
                tripId = 10;
                cmd.CommandTimeout = 3 * 60 * 1000;
                await cn.OpenAsync(token).ConfigureAwait(false);
                tripId = 11;
                using var dr = await cmd.ExecuteReaderAsync(token).ConfigureAwait(false);
                tripId = 12;
                int index = 0;
                tripId = 13;
                // Each row is converted before the next one is read. LoadDataFromDataReaderAsync
                // awaits a product lookup and a business factory, so a large result costs those
                // calls once per row.
                while (await dr.ReadAsync(token).ConfigureAwait(false))
                {
                    // Checked again for each row so that cancellation stops the loop before that
                    // row's lookups start.
                    token.ThrowIfCancellationRequested();
                    // The two true arguments turn on reading the Sood and IsEnteghalHesab columns,
                    // so this procedure's result set must contain them. IsLoadTafsilName is
                    // forwarded to the business factory.
                    var item = await LoadDataFromDataReaderAsync(system, dr,
                                                                 true, true, filter.IsLoadTafsilName, token, tranName
                                                                       ).ConfigureAwait(false);
                    // RowIndex is 1-based: the first row read gets 1.
                    item.RowIndex = ++index;
                    res.Add(item);
                }
                tripId = 14;
                dr.Close();
                tripId = 15;
                cn.Close();
                return res;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception s)
            {
                s.HandleSqlUserCancelledException();
                // The log entry carries the last stage reached and the whole filter serialized as
                // JSON. The bare throw then rethrows the original exception with its stack trace.
                WebErrorLog.Instance.StartLog(s, $"#Line_{tripId} filter:{filter.ToStringJson()}");
                throw;
            }
            finally
            {
                // Written only if LogCache has a UiLogger entry. After a failure, res holds just
                // the rows read before the error, so the logged count shows partial progress.
                LogCache.Instance.Value.Get("UiLogger")?.Debug(string.Format("GardeshTafsilViewPersistenceRepository.GetAllAsync finiehsed on {0}(ms) records({1})rows"
                                                   , sw.ElapsedMilliseconds, res?.Count ?? 0));
            }
        }


        /// <summary>
        /// Reads rows from sp_GetGardeshTafsil_FromWebView for several tafsil and moein Guids at
        /// once, sending each list as one comma-joined string. Rows are loaded without Sood,
        /// IsEnteghalHesab or tafsil names and numbered from 1.
        /// </summary>
        public async Task<IEnumerable<GardeshTafsilBusiness>> GetAllFromVSanadDetAsync(List<Guid> listTafsilGuid,
                                                                                    EnSystem system, int top,
                                                                                    DateTime? date1,
                                                                                    DateTime? date2,
                                                                                    List<Guid> listMoeinGuid,
                                                                                    Guid? kolGuid,
                                                                                    bool? status,
                                                                                    string tranName,
                                                                                    CancellationToken token)
        {
            var res = new List<GardeshTafsilBusiness>();
            using var monitor = new JaegerMonitor( "GetAllFromVSanadDetAsync");
            try
            {
                // With no tafsil Guids there is no query: an empty list comes back without
                // touching the database.
                if (listTafsilGuid == null || listTafsilGuid.Count <= 0) {
                    return new List<GardeshTafsilBusiness>();
                }

                // A null moein list is replaced so the join below can run; an empty list is sent
                // as an empty string.
                if (listMoeinGuid == null || listMoeinGuid.Count <= 0) {
                    listMoeinGuid = new List<Guid>();
                }
                // Guids are joined in their default string form, so two Guids A and B give "A,B".
                var tafsilGuids = string.Join(",", listTafsilGuid);
                var moeinGuids = listMoeinGuid.Count > 0 ? string.Join(",", listMoeinGuid) : "";

                using var cn = new SqlConnection(this.ContextGuid.GetSqlConnectionString());
                using var cmd = new SqlCommand("sp_GetGardeshTafsil_FromWebView", cn) { CommandType = CommandType.StoredProcedure };
                cmd.Parameters.AddWithValue("@ListTafsilGuid", tafsilGuids);
                cmd.Parameters.AddWithValue("@ListMoeinGuid", moeinGuids);
                cmd.Parameters.AddWithValue("@Date1", date1);
                cmd.Parameters.AddWithValue("@Date2", date2);
                cmd.Parameters.AddWithValue("@Top", top);

                // This 60-second token limits only OpenAsync; executing the command and reading
                // rows use the caller's token.
                CancellationTokenSource tokenSource = new CancellationTokenSource(60000);
                var token1 = tokenSource.Token;
                await cn.OpenAsync(token1).ConfigureAwait(false);
                using var dr = await cmd.ExecuteReaderAsync(token).ConfigureAwait(false);
                int index = 0;
                while (await dr.ReadAsync(token).ConfigureAwait(false))
                {
                    token.ThrowIfCancellationRequested();
                    var item = await LoadDataFromDataReaderAsync(system, dr, false, false, false, token, tranName
                                                               ).ConfigureAwait(false);
                    item.RowIndex = ++index;
                    res.Add(item);
                }
                cn.Close();
                return res;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception s)
            {
                // Logged with an empty message and rethrown, while cancellation, caught above,
                // skips logging.
                WebErrorLog.Instance.StartLog(s, "");
                throw;
            }


        }

        /// <summary>
        /// Forwards every argument except tryCount to the overload below.
        /// </summary>
        public Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> kolGuid, IEnumerable<Guid> moeinGuid, IEnumerable<Guid?> tafsilGuid, short tryCount, string tranName, CancellationToken token) => DeleteRangeAsync(kolGuid, moeinGuid, tafsilGuid, tranName, token);
        /// <summary>
        /// Deletes GardeshTafsil rows one tafsil Guid at a time through
        /// sp_Acc_GardeshTafsil_DeleteByTafsilGuid on the context for tranName. Errors and
        /// cancellation go into the returned ReturnedSaveFuncInfo instead of being thrown. The
        /// exception is the ArgumentNullException for a missing tranName, which is thrown before
        /// anything runs.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> DeleteRangeAsync(IEnumerable<Guid> kolGuid, IEnumerable<Guid> moeinGuid, IEnumerable<Guid?> tafsilGuid, string tranName, CancellationToken token)
        {
            // A transaction name is required here, so this method never disposes the context it
            // fetches.
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException(nameof(tranName));
            }

            using var monitor = new JaegerMonitor("DeleteRangeAsync");
            var ret = new ReturnedSaveFuncInfo();
            // The cast sits outside the try, so a context of another type throws
            // InvalidCastException to the caller instead of being recorded in the result.
            var dbcontext =
                (Acc_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // A null or empty tafsil list returns the empty result without running SQL.
                if (tafsilGuid == null || !tafsilGuid.Any())
                {
                    return ret;
                }

                foreach (var g in tafsilGuid)
                {
                    // Checked before each Guid. Cancelling keeps the deletions already executed
                    // and reports the cancellation in the result.
                    if (token.IsCancellationRequested)
                    {
                        return ret.AddErrorTokenIsCancelled();
                    }
                    // Null entries are skipped rather than sent.
                    if (g == null) { continue; }
                    // ExecuteSqlRawAsync fills {0} from the object list as a SQL parameter; it is
                    // not string formatting.
                    await dbcontext.Database.ExecuteSqlRawAsync("EXECUTE sp_Acc_GardeshTafsil_DeleteByTafsilGuid {0}",
                    new List<object>() { g }).ConfigureAwait(false);
                }
            }
            catch (OperationCanceledException ex)
            {
                // A cancellation is recorded in the result without being logged, unlike other
                // exceptions.
                ret.AddReturnedValue(ex);

            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Inserts one VSanadDetail row for each detail line of sanadMaster through
        /// sp_VSanadDetail_Insert and adds each call's outcome to the result. A null master, or one
        /// without detail lines, returns an empty result.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> SaveRangeAsync(SanadBusiness sanadMaster, string tranName, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();
            var dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                if (sanadMaster == null)
                {
                    return res;
                }

                if (sanadMaster.ListSanad_Det?.Any() != true)
                {
                    return res;
                }

                foreach (var item in sanadMaster.ListSanad_Det)
                {
                    // The document number is fetched only once: after the first TashkilatGhabz
                    // line raises SanadNo above 0, later lines reuse it. Lines of other types keep
                    // whatever SanadNo the master already has, even 0.
                    if (item.AsType == Document.TashkilatGhabz && sanadMaster.SanadNo <= 0)
                    {
                        sanadMaster.SanadNo = await sanadMaster.GetSanadNoAsync(token, tranName).ConfigureAwait(false);
                    }
                   
                    
                    // Both @desc and @rowDesc get the line's RowDesc. Date, number, status and the
                    // cashier (UserGuid) come from the master, so every line of one save shares
                    // them.
                    var param = new List<SqlParameter>() {
                                            new SqlParameter("@date", sanadMaster.DateM),
                                            new SqlParameter("@desc", item.RowDesc),
                                            new SqlParameter("@asType", (short)item.AsType),
                                            new SqlParameter("@debit", item.Debit),
                                            new SqlParameter("@credit", item.Credit),
                                            new SqlParameter("@sanadNo", sanadMaster.SanadNo),
                                            new SqlParameter("@sanadSt", (short)sanadMaster.SanadSt),
                                            new SqlParameter("@guid", item.Guid),
                                            new SqlParameter("@qt", item.Qt),
                                            new SqlParameter("@rowDesc", item.RowDesc),
                                            new SqlParameter("@moeinGuid", item.MoeinGuid),
                                            new SqlParameter("@cashierGuid", sanadMaster.UserGuid)
                                            };
                    // DecimalGuid and TafsilGuid are sent only when they are set and non-empty;
                    // otherwise they are left out of the call.
                    if (item.DecimalGuid != null && item.DecimalGuid != Guid.Empty)
                    {
                        param.Add(new SqlParameter("@decimalGuid", item.DecimalGuid));
                    }

                    if (item.TafsilGuid != null && item.TafsilGuid != Guid.Empty)
                    {
                        param.Add(new SqlParameter("@tafsilGuid", item.TafsilGuid));
                    }

                    // A line with an empty AsGuid throws, and the general catch below logs and
                    // records it. Lines inserted before that one are not undone by this method.
                    if (item.AsGuid == Guid.Empty)
                    {
                        throw new ArgumentException("asGuid is not valid!");
                    }

                    param.Add(new SqlParameter("@asGuid", item.AsGuid));
                    res.AddReturnedValue(await dbcontext.ExecuteNoneQueryAsync("sp_VSanadDetail_Insert",
                                                                                parameters: param,
                                                                                tranName: tranName, token: token
                                                                            ).ConfigureAwait(false));

                    // Cancellation is checked after each insert, so a cancelled save stops between
                    // lines and is reported through AddErrorTokenIsCancelled instead of being
                    // thrown.
                    token.ThrowIfCancellationRequested();
                }

            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, $"sp_VSanadDetail_Insert ");
                res.AddReturnedValue(ex);
            }
            finally
            {
                // The context is disposed here only when no transaction name was given; a context
                // fetched by name is left open.
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbcontext.DisposeAsync("SaveRangeAsync").ConfigureAwait(false);
                }
            }
            return res;
        }

        /// <summary>
        /// Returns the net balance SUM(DEBIT - CREDIT) over the VSanadDet_Web rows matching the
        /// given filters, counting NULL amounts as 0. Rows (100, 0) and (0, 30) give 70.
        /// </summary>
        public async Task<decimal> GardeshBallanceAsync(Guid? tafsilGuid, Guid? moeinGuid, DateTime? date1,
                                                        DateTime? date2, string tranName, CancellationToken token)
        {
            using var monitor = new JaegerMonitor("GardeshBallanceAsync"); var res = decimal.Zero;
            try
            {
                using var cn = new SqlConnection(this.ContextGuid.GetSqlConnectionString());
                using var cmd = new SqlCommand { Connection = cn };
                // Where adds its parameters to this command's collection while it builds the text,
                // so the SQL and its parameter values always come from the same call.
                cmd.CommandText = $"SELECT SUM(ISNULL(DEBIT, 0) - ISNULL(CREDIT, 0)) From VSanadDet_Web Where {Where(cmd.Parameters, tafsilGuid, moeinGuid, date1, date2)}";
                await cn.OpenAsync(token).ConfigureAwait(false);
                var scaler = await cmd.ExecuteScalarAsync(token).ConfigureAwait(false);
                // With no matching rows SUM yields NULL, which arrives as DBNull. Its ToString is
                // empty, so the result stays 0.
                if (!string.IsNullOrEmpty(scaler.ToString()))
                {
                    res = Utilities.ParseToDecimal(scaler.ToString());
                }

                cn.Close();
                return res;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Removes the VSanadDetail rows of one source document, identified by its AsGuid and
        /// AsType, in a single sp_VSanadDetail_RemoveRange call. Failures and cancellation are
        /// reported in the result, not thrown.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAutoArticlesAsync(Document asType, Guid asGuid, string tranName, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            var dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var param = new List<SqlParameter>()
                {
                        new SqlParameter("@AsGuid", asGuid),
                        new SqlParameter("@AsType",(short)asType)
                };
                ret.AddReturnedValue(await dbcontext.ExecuteNoneQueryAsync("sp_VSanadDetail_RemoveRange", parameters: param,
                                                                                      tranName: tranName,
                                                                                      token: token
                                                                         ).ConfigureAwait(false));
                // Checked after the call, so a cancellation is reported even when the procedure
                // has already finished.
                token.ThrowIfCancellationRequested();
            }
            catch (OperationCanceledException)
            {
                ret.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                ret.AddReturnedValue(ex);
                WebErrorLog.Instance.StartLog(ex);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbcontext.DisposeAsync("RemoveAutoArticlesAsync").ConfigureAwait(false);
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns the single row from sp_GardeshTafsil_GetLastTransactionFromWebVeiw for the
        /// tafsil as a business object. It returns null when no row comes back, when the repository
        /// is disposed, or when cancellation was requested before or after the query.
        /// </summary>
        public async Task<GardeshTafsilBusiness> GetLastTransactionAsync(Guid tafsilGuid, EnSystem system, string tranName, CancellationToken token)
        {
            using var monitor = new JaegerMonitor("GetLastTransactionAsync");
            var dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var param = new List<SqlParameter>() {
                                                        new SqlParameter("@TafsilGuid", tafsilGuid),
                                                                     };
                // These early returns give null instead of throwing, so a caller cannot tell them
                // apart from an empty result.
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return null;
                }
                using var dr = await dbcontext.ExecuteReaderAsync( "sp_GardeshTafsil_GetLastTransactionFromWebVeiw",
                                                                                                 parameters: param,
                                                                                               tranName: tranName, token: token
                                                                      ).ConfigureAwait(false);
                if (IsDisposed || token.IsCancellationRequested)
                {
                    return null;
                }
                GardeshTafsilBusiness data = null;
                // Only the first row is read; any further rows are ignored.
                if (await dr.ReadAsync(token).ConfigureAwait(false))
                {
                    token.ThrowIfCancellationRequested();
                    data = await LoadDataFromDataReaderAsync(system, dr, false,
                                                             false, false,
                                                             token, tranName
                                                                  ).ConfigureAwait(false);
                }
                dr.Close();
                return data;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Microsoft.Data.SqlClient.SqlException ex)//Microsoft.Data.SqlClient
            {
                ex.HandleSqlUserCancelledException();
                WebErrorLog.Instance.StartLog(ex, "SqlException");
                throw;
            }
            catch (SqlException ex)
            {
                ex.HandleSqlUserCancelledException();
                WebErrorLog.Instance.StartLog(ex, "SqlException");
                throw;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "other exception");
                throw;
            }
            finally
            {
                // Follows the same rule as SaveRangeAsync: only a context fetched without a
                // transaction name is disposed. This also runs after the early null returns.
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbcontext.DisposeAsync("GetLastTransactionAsync").ConfigureAwait(false);
                }
            }
        }

        #endregion

        #region private method...................................
        private string Where(SqlParameterCollection parameters, Guid? tafsilGuid, Guid? moeinGuid, DateTime? d1, DateTime? d2)
        {
            string where = "";
            using var monitor = new JaegerMonitor("Where");
            try
            {
                if (tafsilGuid != null)
                {
                    where = where + "((DEBIT>0 and DebitTafsilGuid=@TafsilGuid) or (CREDIT > 0 and CreditTafsilGuid = @TafsilGuid))";
                    parameters.AddWithValue("@TafsilGuid", tafsilGuid.Value);
                }

                if (moeinGuid != null)
                {
                    // The separator is added only when a clause already precedes it, so the text
                    // never starts with And.
                    if (where != "")
                    {
                        where = where + " And ";
                    }

                    where = where + "((DEBIT>0 and DebitMoeinGuid=@MoeinGuid) or (CREDIT > 0 and CreditMoeinGuid = @MoeinGuid))";
                    parameters.AddWithValue("@MoeinGuid", moeinGuid.Value);
                }

                if (d1 != null)
                {
                    if (where != "")
                    {
                        where = where + " And ";
                    }

                    where = where + "DATE>=@Date1";
                    parameters.AddWithValue("@Date1", d1.Value);
                }

                if (d2 != null)
                {
                    if (where != "")
                    {
                        where = where + " And ";
                    }

                    where = where + "DATE<=@Date2";
                    parameters.AddWithValue("@Date2", d2.Value);
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
                throw;
            }
            return where;
        }

        /// <summary>
        /// Turns the current reader row into a GardeshTafsilBusiness. It reads the source-document
        /// Guid and type and the product Guid first, because the product lookup and the business
        /// factory need them. It then copies each remaining column that is not DBNull. The flags
        /// turn on Sood, IsEnteghalHesab and tafsil-name loading. Columns read without a flag must
        /// exist in every result set passed here, or the reader's indexer throws.
        /// </summary>
        private async Task<GardeshTafsilBusiness>
             LoadDataFromDataReaderAsync(EnSystem system, DbDataReader dr,
                                                bool isLoadSood, bool loadIsEnteghalHesab, bool isLoadTafsil,
                                                CancellationToken token, string tranName)
        {
            // asType is not reassigned below, so RealAccount is multiplied by -1: a column value
            // of 250 is stored as -250.
            int asType = -1;
            try
            {
                var productGuid = Guid.Empty;
                Guid? asGuid = null;
                short asTipe = 0;
                if (dr["ASGuid"] != DBNull.Value) { asGuid = (Guid?)dr["ASGuid"]; }

                // ASTYPE arrives as int and is narrowed to short; when it is NULL, asTipe stays 0.
                if (dr["ASTYPE"] != DBNull.Value) { asTipe = (short)(int)dr["ASTYPE"]; }
                if (dr["ASGuid"] != DBNull.Value) { asGuid = (Guid?)dr["ASGuid"]; }
                // A NULL ProductGuid leaves Guid.Empty, which is still passed to the product
                // lookup.
                if (dr["ProductGuid"] != DBNull.Value)
                { productGuid = (Guid)dr["ProductGuid"]; }

                // The product is fetched for every row, and always for EnSystem.Acc; the system
                // argument goes only to the factory.
                var p = await ProductMicroBusiness.GetAsync(this.ContextGuid, productGuid, EnSystem.Acc,
                                                           token, tranName).ConfigureAwait(false);
                var item = await GardeshTafsilBusiness.FactoryAsync(ContextGuid, system, p, asGuid, asTipe,
                                                                    isLoadTafsil, tranName, token).ConfigureAwait(false);
                // AsType and AsGuid are set again after the factory, so the row's own values
                // replace anything the factory assigned.
                item.AsType = asTipe;
                item.AsGuid = asGuid;
                // A NULL DATE becomes DateTime.MinValue only when AsType is 0 or less; otherwise
                // the date the factory set is kept.
                if (dr["DATE"] != DBNull.Value) { item.Date = (DateTime)dr["DATE"]; }
                else if (item.AsType <= 0) { item.Date = DateTime.MinValue; }

                // Amounts are parsed from their text form with the DigitAfterPoint setting from
                // this context's cache; the quantities further down pass 3 in that place instead.
                if ((dr["DEBIT"]) != DBNull.Value)
                { item.Debit = Utilities.ParseToDecimal(dr["DEBIT"].ToString(), 0, ClsCache.GetCache(this.ContextGuid).MultiLanguageConfig.DigitAfterPoint); }

                if (dr["CREDIT"] != DBNull.Value)
                { item.Credit = Utilities.ParseToDecimal(dr["CREDIT"].ToString(), 0, ClsCache.GetCache(this.ContextGuid).MultiLanguageConfig.DigitAfterPoint); }

                // Debit decides the side. With Debit > 0 the tafsil and moein come from the Debit*
                // columns; otherwise, when Debit is 0, negative or NULL, they come from the
                // Credit* columns. For DEBIT 0 and CREDIT 500, the credit-side Guids are used.
                if (item.Debit > 0)
                {
                    var asTypeStr = dr["ASTYPE"];
                    if (dr["DebitTafsilGuid"] != DBNull.Value)
                    { item.TafsilGuid = (Guid?)dr["DebitTafsilGuid"]; }

                    if (dr["DebitMoeinGuid"] != DBNull.Value)
                    { item.MoeinGuid = (Guid)dr["DebitMoeinGuid"]; }
                }
                else
                {
                    if (dr["CreditTafsilGuid"] != DBNull.Value)
                    { item.TafsilGuid = (Guid?)dr["CreditTafsilGuid"]; }

                    if (dr["CreditMoeinGuid"] != DBNull.Value)
                    { item.MoeinGuid = (Guid)dr["CreditMoeinGuid"]; }
                }

                if (dr["CashierGuid"] != DBNull.Value)
                { item.UGuid = (Guid)dr["CashierGuid"]; }

                if (dr["SANADNO"] != DBNull.Value)
                { item.SanadNO = (int)dr["SANADNO"]; }

                if (dr["SANADST"] != DBNull.Value)
                { item.SanadSt = dr["SANADST"].ToString().ParseToInt(); }

                if (dr["ID2"] != DBNull.Value)
                { item.Id2 = (int)dr["ID2"]; }

                // QT and QT2 are parsed through decimal and stored as float.
                if (dr["QT"] != DBNull.Value)
                { item.QT = (float)Utilities.ParseToDecimal(dr["QT"].ToString(), 0, 3); }

                if (dr["Price"] != DBNull.Value)
                { item.Price = (decimal)dr["Price"]; }

                if (dr["QT2"] != DBNull.Value)
                { item.QT2 = (float)Utilities.ParseToDecimal(dr["QT2"].ToString(), 0, 3); }

                if (dr["RDiscount"] != DBNull.Value)
                { item.Discount = (decimal)dr["RDiscount"]; }


                if (dr["RBazaryab"] != DBNull.Value)
                { item.Bazaryab = (decimal)dr["RBazaryab"]; }

                if (dr["Serial"] != DBNull.Value)
                { item.Serial = dr["Serial"].ToString(); }

                if (dr["SanadDesc"] != DBNull.Value)
                { item.SanadDesc = dr["SanadDesc"].ToString(); }

                if (dr["RDesc"] != DBNull.Value)
                { item.RowDesc = dr["RDesc"].ToString(); }

                if (dr["DepotGuid"] != DBNull.Value)
                { item.DepotGuid = (Guid?)dr["DepotGuid"]; }

                if (dr["VahedGuid"] != DBNull.Value)
                { item.VGuid = (Guid?)dr["VahedGuid"]; }

                if (dr["DateMoaser"] != DBNull.Value)
                { item.DateMoaser = (DateTime)dr["DateMoaser"]; }

                if (dr["DecimalGuid"] != DBNull.Value)
                { item.DecimalGuid = (Guid?)dr["DecimalGuid"]; }

                if (dr["DecimalPrice"] != DBNull.Value)
                {
                    item.DecimalPrice = Utilities.ParseToDecimal(dr["DecimalPrice"].ToString(), 0, ClsCache.GetCache(this.ContextGuid).MultiLanguageConfig.DigitAfterPoint);
                }

                if (dr["DecimalQT"] != DBNull.Value)
                {
                    item.DecimalQt = (double)Utilities.ParseToDecimal(dr["DecimalQT"].ToString(), 0, 3);
                }

                if (dr["DetailGuid"] != DBNull.Value)
                { item.DetailGuid = (Guid)dr["DetailGuid"]; }

                // These columns are read only when asked for, so a result set without
                // IsEnteghalHesab or Sood works when the matching flag is false.
                if (loadIsEnteghalHesab && dr["IsEnteghalHesab"] != DBNull.Value)
                { item.IsEnteghalHesab = (bool)dr["IsEnteghalHesab"]; }

                if (isLoadSood && dr["Sood"] != DBNull.Value)
                { item.Sood = (decimal)dr["Sood"]; }

                if (dr["RealAccount"] != DBNull.Value)
                { item.RealAccount = (decimal?)dr["RealAccount"] * asType; }

                return item;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex, "");
                throw;
            }
        }

        /// <summary>
        /// Lists the VSanadDetail rows of one document number, read from
        /// sp_VSanadDetail_SelectRow_SanadNO, as WebSanad_Det objects. Errors are logged and
        /// rethrown, and the context is disposed only when tranName is empty.
        /// </summary>
        public async Task<List<WebSanad_Det>> GetAllSanadDetailsAsync(int sanadNo, string tranName, CancellationToken token)
        {
            var res = new List<WebSanad_Det>();
            var dbcontext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var param = new List<SqlParameter>()
                {
                        new SqlParameter("@SanadNo", sanadNo)
                };
                using var dr = await dbcontext.ExecuteReaderAsync( "sp_VSanadDetail_SelectRow_SanadNO",
                                                                                             parameters: param,
                                                                                           tranName: tranName
                                                                    ).ConfigureAwait(false);
                while (await dr.ReadAsync(token).ConfigureAwait(false))
                {
                    res.Add(LoadDetails(dr));
                }
                dr.Close();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbcontext.DisposeAsync("GetAllSanadDetailsAsync").ConfigureAwait(false);
                }
            }
            return res;

        }
        /// <summary>
        /// Copies one reader row into a WebSanad_Det and leaves a field at its default when the
        /// column is NULL. ASType and SanadST arrive as int and are narrowed to short before the
        /// enum cast, and QT arrives as double.
        /// </summary>
        private WebSanad_Det LoadDetails(DbDataReader dr)
        {
            var sd = new WebSanad_Det();
            try
            {
                if (dr["Date"] != DBNull.Value)
                { sd.DateM = (DateTime)dr["Date"]; }

                if (dr["Description"] != DBNull.Value)
                { sd.Description = dr["Description"].ToString(); }

                if (dr["Debit"] != DBNull.Value)
                { sd.Debit = (decimal)dr["Debit"]; }

                if (dr["Credit"] != DBNull.Value)
                { sd.Credit = (decimal)dr["Credit"]; }

                if (dr["SanadNO"] != DBNull.Value)
                { sd.SanadNo = (int)dr["SanadNO"]; }

                if (dr["SanadST"] != DBNull.Value)
                { sd.SanadST = (SanadSt)(short)(int)dr["SanadST"]; }

                if (dr["GUID"] != DBNull.Value)
                { sd.Guid = (Guid)dr["GUID"]; }

                if (dr["QT"] != DBNull.Value)
                { sd.Qt = (decimal)(double)dr["QT"]; }

                if (dr["RowDesc"] != DBNull.Value)
                { sd.RowDesc = dr["RowDesc"].ToString(); }

                if (dr["MoeinGuid"] != DBNull.Value)
                { sd.MoeinGuid = (Guid)dr["MoeinGuid"]; }

                if (dr["TafsilGuid"] != DBNull.Value)
                { sd.TafsilGuid = (Guid?)dr["TafsilGuid"]; }

                if (dr["CashierGuid"] != DBNull.Value)
                { sd.CashierGuid = (Guid)dr["CashierGuid"]; }

                if (dr["AsGuid"] != DBNull.Value)
                { sd.AsGuid = (Guid)dr["AsGuid"]; }
                // SanadGuid is set from the row's own GUID, so the two hold the same value, also
                // when GUID is NULL.
                sd.SanadGuid = sd.Guid;

                if (dr["ASType"] != DBNull.Value)
                { sd.AsType = (Document)(short)(int)dr["ASType"]; }
            }
            catch (Exception ex)
            {
                 WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return sd;
        }
        #endregion

        #region IDisposable Support.............................
        /// <summary>
        /// Runs its body once: a second call returns at the IsDisposed check. Clearing Mapper makes
        /// MapFromDatabase and MapToDatabase return null afterwards. Any exception, including one
        /// from base.Dispose, is logged and swallowed.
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
               Mapper=null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        #endregion
        #region mapper
        /// <summary>
        /// Created with the repository and shared by both mapping directions.
        /// </summary>
        private mapper Mapper { get; set; } = new mapper();

        /// <summary>
        /// Converter with no fields of its own, between the GardeshTafsil entity and
        /// GardeshTafsilBusiness. Each MapAsync fills the supplied destination or creates a new
        /// one, and returns null for a null source.
        /// </summary>
        private class mapper : IItemAsyncMapper<GardeshTafsilBusiness, GardeshTafsil>,
                                          IItemAsyncMapper<GardeshTafsil, GardeshTafsilBusiness>

        {

            #region MapAsync
            /// <summary>
            /// Business to entity: completes synchronously and returns an already finished task.
            /// PrdGuid comes from GetPrdGuid rather than from a property, and RowIndex is not
            /// copied in this direction.
            /// </summary>
            public Task<JallaLio.Entities.GardeshTafsil>
                    MapAsync(string contextGuid, GardeshTafsilBusiness source,
                             GardeshTafsil destination = null, string tranName = "",
                             CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor( "MapAsync");
                try
                {

                    if (source == null)
                    {
                        destination = null;
                        return Task.FromResult(destination);
                    }

                    if (destination == null)
                    {
                        destination = new GardeshTafsil();
                    }
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Date = source.Date;
                    destination.DepotGuid = source.DepotGuid;
                    destination.Description = source.Description;
                    destination.AsGuid = source.AsGuid;
                    destination.AsType = source.AsType;
                    destination.EnAsType = source.EnAsType;
                    destination.AsTypeEnum = source.AsTypeEnum;

                    destination.Debit = source.Debit;
                    destination.Credit = source.Credit;
                    destination.SanadNO = source.SanadNO;
                    destination.SanadSt = source.SanadSt;
                    destination.Serial = source.Serial;
                    destination.Price = source.Price;
                    destination.Discount = source.Discount;
                    destination.DiscountPercent = source.DiscountPercent;
                    destination.Id2 = source.Id2;

                    // The float-to-decimal casts throw OverflowException for NaN, infinity or
                    // values beyond the decimal range; the catch below logs that exception and
                    // rethrows it.
                    destination.QT = (decimal)source.QT;
                    destination.QT2 = (decimal)source.QT2;
                    destination.Bazaryab = source.Bazaryab;
                    destination.VGuid = source.VGuid;
                    destination.PrdGuid = source.GetPrdGuid();
                    destination.SanadDesc = source.SanadDesc;
                    destination.DateMoaser = source.DateMoaser;
                    destination.Rem = source.Rem;
                    destination.DecimalGuid = source.DecimalGuid;
                    destination.RowDesc = source.RowDesc;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.KolGuid = source.KolGuid;
                    destination.UGuid = source.UGuid;
                    destination.DecimalPrice = source.DecimalPrice;
                    destination.DecimalQt = (decimal)source.DecimalQt;
                    return Task.FromResult(destination);
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex, "");
                    throw;
                }

            }

            /// <summary>
            /// Entity to business: the product is loaded only for a non-empty PrdGuid. When no
            /// destination is supplied, the factory builds one for EnSystem.Acc with tafsil loading
            /// on. p is fetched before the destination check but is used only when the factory
            /// runs.
            /// </summary>
            public async Task<GardeshTafsilBusiness>
                MapAsync(string contextGuid, GardeshTafsil source,
                                  GardeshTafsilBusiness destination = null, string tranName = "",
                                  CancellationToken token = default)
            {
                using var monitor = new JaegerMonitor( "MapAsync");
                try
                {
                    if (source == null)
                    {
                        destination = null;
                        return destination;
                    }
                    ProductMicroBusiness p = null;
                    if ((source.PrdGuid ?? Guid.Empty) != Guid.Empty)
                    {
                        p = await ProductMicroBusiness.GetAsync(contextGuid, source.PrdGuid.Value, EnSystem.Acc,
                                                             token, tranName).ConfigureAwait(false);
                    }

                    if (destination == null)
                    {
                        destination = await GardeshTafsilBusiness.FactoryAsync(contextGuid, EnSystem.Acc, p, source.AsGuid, source.AsType,
                                                                           true, tranName, token).ConfigureAwait(false);
                    }
                    // ContextGuid is set on the result even when the caller supplied the
                    // destination.
                    destination.ContextGuid = contextGuid;
                    destination.Guid = source.Guid;
                    destination.Modified = source.Modified;
                    destination.Date = source.Date;
                    destination.DepotGuid = source.DepotGuid;
                    destination.Description = source.Description;
                    destination.AsGuid = source.AsGuid;
                    destination.AsType = source.AsType;
                    destination.EnAsType = source.EnAsType;
                    destination.AsTypeEnum = source.AsTypeEnum;
                    destination.Debit = source.Debit;
                    destination.Credit = source.Credit;
                    destination.SanadNO = source.SanadNO;
                    destination.SanadSt = source.SanadSt;
                    destination.Serial = source.Serial;
                    destination.Price = source.Price;
                    destination.Discount = source.Discount;
                    destination.Id2 = source.Id2;
                    // Decimal quantities are narrowed to float and double here, so precision
                    // beyond those types is lost in this direction.
                    destination.QT = (float)source.QT;
                    destination.QT2 = (float)source.QT2;
                    destination.Bazaryab = source.Bazaryab;
                    destination.VGuid = source.VGuid;
                    destination.SanadDesc = source.SanadDesc;
                    destination.DateMoaser = source.DateMoaser;
                    destination.Rem = source.Rem;
                    destination.DecimalGuid = source.DecimalGuid;
                    destination.RowDesc = source.RowDesc;
                    destination.TafsilGuid = source.TafsilGuid;
                    destination.MoeinGuid = source.MoeinGuid;
                    destination.KolGuid = source.KolGuid;
                    destination.UGuid = source.UGuid;
                    destination.DecimalPrice = source.DecimalPrice;
                    destination.DecimalQt = (double)source.DecimalQt;
                    destination.DecimalQt = (double)source.DecimalQt;
                    // RowIndex is carried over in this direction only.
                    destination.RowIndex = source.RowIndex;
                    return destination;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }

            }

            /// <summary>
            /// Both list overloads hand the work to MapperUtilities.MapListAsync with this instance
            /// as the mapper and pass along the destination list and tranName.
            /// </summary>
            public Task<List<GardeshTafsil>>
                   MapListAsync(string contextGuid, IEnumerable<GardeshTafsilBusiness> source,
                                                        List<GardeshTafsil> destination = null,
                                string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
            public Task<List<GardeshTafsilBusiness>>
                MapListAsync(string contextGuid, IEnumerable<GardeshTafsil> source,
                                List<GardeshTafsilBusiness> destination = null,
                                string tranName = "", CancellationToken token = default)
            {
                return MapperUtilities.MapListAsync(source, contextGuid, this, destination, tranName);
            }
            #endregion

        }
        #endregion
    }
}
