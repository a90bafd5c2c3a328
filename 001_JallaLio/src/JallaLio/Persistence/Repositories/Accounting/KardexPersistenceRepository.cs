/*
 * Runs the Kardex stored procedures and one Kardex query for the accounting model. Three methods
 * recompute stored rows (ProgressRemAsync, FillAsync, SaveAsync); the rest read report rows that
 * the private Load methods turn into models, column by column. Every public method gets its
 * context from dbContext.GetContextAsync under the caller's transaction name and casts it to
 * Acc_ModelContext; most dispose it in a finally block only when that name is null or empty, so a
 * transaction's context is left to its owner. The write methods record cancellation and other
 * failures in a ReturnedSaveFuncInfo, while the readers log and rethrow them. In every method, an
 * exception whose message contains one of two fixed texts is rethrown as
 * OperationCanceledException.
 */
using JallaLio.AssistanceClasses;
using Locks = JallaLio.AssistanceClasses.Locks;
using JallaLio.Entities.Accounting;
using JallaLio.Entities.Global;
using JallaLio.Model;
using EntityCache;
using EntityCache.Business.Accounting;
using EntityCache.Business.Global;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.Access;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Records.Kardex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Products;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal partial class KardexPersistenceRepository : KardexPersistenceRepositoryBase
    {
        /// <summary>
        /// Only forwards the context holder to the base constructor.
        /// </summary>
        internal KardexPersistenceRepository(ContextHolder context) : base(context)
        {
        }
        /// <summary>
        /// Recomputes stored Kardex values for one product in one depot by running
        /// sp_acc_kardex_UpdatePrdocustWithOneDepot, passing the rounding digits from the
        /// per-ContextGuid cache. The outcome comes back in a ReturnedSaveFuncInfo: the procedure's
        /// result on success, an exception entry on failure, or a cancelled entry when the token
        /// fires. Apart from the guard below and the context lookup, only the two message-matched
        /// errors escape as exceptions.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> ProgressRemAsync(Guid prdGuid, Guid dptGuid, CancellationToken token, string tranName)
        {
            // The transaction name is mandatory here: a null or empty name throws a plain
            // Exception before any context is fetched, so this method only ever works on a context
            // that belongs to the caller's transaction.
            if (string.IsNullOrEmpty(tranName))
            {
                throw new Exception("tranName is null or empty!!");
            }
            // Both the fetch and the cast sit outside the try, so a failing lookup, or a context
            // that is not an Acc_ModelContext, reaches the caller directly, unlogged and not
            // recorded in the result object.
            BaseModelContext context = await dbContext.GetContextAsync(tranName);
            Acc_ModelContext dbcontext = (Acc_ModelContext)context;
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                // ret collects the procedure result or the error of this call; for every failure
                // except the message-matched ones, it is the only signal the caller gets.
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                try
                {
                    // GetCache is keyed by ContextGuid and is read without null checks, so a
                    // missing cache or MultiLanguageConfig raises inside the try and is logged and
                    // recorded like any other failure.
                    ClsCache cache = ClsCache.GetCache(ContextGuid);
                    List<SqlParameter> sqlParameters = new List<SqlParameter>()
                    {
                        new SqlParameter("@PrdGuid",prdGuid),
                        new SqlParameter("@DptGuid",dptGuid),
                        new SqlParameter("@DigitForRound",cache.MultiLanguageConfig.DigitForRound),
                        new SqlParameter("@DigitAfterPoint",cache.MultiLanguageConfig.DigitAfterPoint),
                    };

                    // An explicit timeout of 300000 is passed rather than one of the shared
                    // timeout constants, and whatever ExecuteNoneQueryAsync returns is merged into
                    // ret.
                    ret.AddReturnedValue(await dbcontext.ExecuteNoneQueryAsync("sp_acc_kardex_UpdatePrdocustWithOneDepot", sqlParameters, tranName, token, timeout: 300000));
                }
                catch (OperationCanceledException)
                {
                    // A cancelled token is reported as data, not thrown, so callers must inspect
                    // ret to learn that the update did not finish.
                    ret.AddErrorTokenIsCancelled();
                }
                catch (Exception ex)
                {
                    // An exception whose message carries either text is treated as cancellation.
                    // Because the new OperationCanceledException is thrown from inside a catch
                    // clause, the sibling handler above never sees it, and it propagates to the
                    // caller without being logged or recorded in ret.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    // The log entry carries a ready-to-run exec line with both GUIDs, whether the
                    // context was null or already disposed, the transaction name and the inner
                    // exception's message, so the failing call can be repeated by hand against the
                    // database.
                    WebErrorLog.Instance.StartLog(ex, $"exec sp_acc_kardex_UpdatePrdocustWithOneDepot @PrdGuid='{prdGuid}',@DptGuid='{dptGuid}'\r\n" +
                        $"ContextIsNull:{context == null}\r\n" +
                        $"contextIsDisposed:{context?.IsDisposed ?? true}\r\n" +
                        $"tranName:" + tranName + "\r\ninnerException:" + ex?.InnerException?.Message);
                    // The exception is stored in the result rather than rethrown, matching how the
                    // cancelled case is reported.
                    ret.AddReturnedValue(ex);
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await dbcontext.DisposeAsync();
                    }
                }
                return ret;
            }
        }
        /// <summary>
        /// Runs sp_Acc_Kardex_FillAll, optionally narrowed by sanad GUID, sanad type and a new
        /// date. Calls made without a transaction name hold KardexRefreshSemaphore for their whole
        /// run and dispose their own context; calls inside a transaction skip the semaphore and
        /// leave the context to its owner. Results, failures and cancellation come back in the
        /// ReturnedSaveFuncInfo, except message-matched errors, which are rethrown as
        /// OperationCanceledException.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> FillAsync(Guid? sanadGuid, Document? sanadType, DateTime? newDate, CancellationToken token, string tranName)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {

                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                // Declared before the try so the finally can reach it; it stays null if the wait
                // or the context fetch throws, which is why the dispose below is guarded.
                Acc_ModelContext context = null;
                try
                {
                    // Untransacted fills are serialized across callers through the shared
                    // semaphore. The wait is not given the token, so a queued call keeps waiting
                    // even after cancellation is requested.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await Locks.KardexRefreshSemaphore.WaitAsync();
                    }

                    // TimeoutNoLimit is requested for the context, while the command itself gets
                    // the filling timeout constant passed below.
                    BaseModelContext baseContext =
                        await dbContext.GetContextAsync(tranName, SqlCommandSingletonBusiness.TimeoutNoLimit);
                    context = (Acc_ModelContext)baseContext;
                    // Parameters are added only for arguments that are set; with all three
                    // arguments null, the procedure runs with an empty parameter list.
                    List<SqlParameter> sqlParameters = new List<SqlParameter>();
                    if (sanadGuid != null)
                        sqlParameters.Add(new SqlParameter("@SanadGuid", sanadGuid));

                    if (sanadType != null)
                        sqlParameters.Add(new SqlParameter("@SanadType", (short)sanadType.Value));

                    if (newDate != null)
                        sqlParameters.Add(new SqlParameter("@newDate", newDate));

                    // The command type is given explicitly as StoredProcedure, and the long
                    // filling timeout governs this single call.
                    ret.AddReturnedValue(await context.ExecuteNoneQueryAsync("sp_Acc_Kardex_FillAll", sqlParameters, tranName, token, commandType: CommandType.StoredProcedure, timeout: Constants.Data_Command_TimeOut_LongTimeAsFilling));

                }
                catch (OperationCanceledException)
                {
                    ret.AddErrorTokenIsCancelled();
                }
                catch (Exception ex)
                {
                    // The message-matched rethrow still passes through the finally, so an
                    // untransacted call still disposes its context and releases the semaphore on
                    // that path.
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }
                finally
                {
                    // Cleanup uses the same condition as the wait above, so a release happens only
                    // on the path that waited. The context is disposed before the semaphore is
                    // released, so the next queued fill starts only after this call's context is
                    // gone.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        if (context != null)
                            await context.DisposeAsync();
                        Locks.KardexRefreshSemaphore?.Release();
                    }
                }

                return ret;
            }
        }
        /// <summary>
        /// Stores one Kardex row built from the business item, then runs sp_Acc_Kardex_Update for
        /// that row's product, depot and date. Both steps use the caller's transaction, and this
        /// method never disposes the context, so commit, rollback and disposal stay with the
        /// transaction's owner. Both results are merged into the returned ReturnedSaveFuncInfo; an
        /// exception in the first step skips the second, because control jumps straight to the
        /// catch.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(KardexBusiness item, CancellationToken token, string tranName)
        {
            // An empty name is rejected as well, with ArgumentNullException naming tranName.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));

            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
                Acc_ModelContext dbcontext = null;
                try
                {
                    // Unlike the read methods, the lookup and the cast are inside the try, so a
                    // failure there is logged and recorded in ret instead of escaping.
                    BaseModelContext baseContext =
                        await dbContext.GetContextAsync(tranName, SqlCommandSingletonBusiness.TimeoutLong);
                    dbcontext = (Acc_ModelContext)baseContext;
                    Kardex temp = await MapToDatabase.MapAsync(ContextGuid, item, null,tranName, token);
                    // Whatever value the mapping produced, every row saved through this method is
                    // stored with Invalidated set to true.
                    temp.Invalidated = true;
                    // Product, depot, date and detail GUID are passed along with the entity; the
                    // update procedure below receives the first three of them.
                    ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(temp, temp.ProductGuid, temp.DepotGuid, temp.DateM, temp.DetailGuid));
                    List<SqlParameter> sqlParameters = new List<SqlParameter>()
                    {
                        new SqlParameter("@prdGuid",temp.ProductGuid),
                        new SqlParameter("@depotGuid",temp.DepotGuid),
                        new SqlParameter("@dateM",temp.DateM),
                    };
                    // Runs after the add-or-update on the same transaction, so the procedure works
                    // on data that already includes the row just written. Only product, depot and
                    // date are passed to it.
                    ret.AddReturnedValue(await dbcontext.ExecuteNoneQueryAsync("sp_Acc_Kardex_Update", sqlParameters, tranName, token));
                }
                catch (OperationCanceledException)
                {
                    ret.AddErrorTokenIsCancelled();
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    ret.AddReturnedValue(ex);
                }

                return ret;
            }
        }
        /// <summary>
        /// Builds the Kardex summary view. It reads sp_Acc_Kardex_Sum rows between two dates, with
        /// the NoghteSegaresh and GardeshManfi switches and an optional KardexAffective filter, and
        /// maps each row with LoadDataModel. It then hands the list and the still-open context to
        /// GenerateListKardexViewModelAsync and returns that method's result. Failures are logged
        /// and rethrown.
        /// </summary>
        public override async Task<List<KardexViewModel>> GetAllViewModelAsync(CancellationToken token, DateTime? date1, DateTime? date2, bool GardeshManfi, bool NoghteSegaresh, bool? kardexAffective, string tranName)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                // Fetched before the try, so a failing lookup or cast reaches the caller without
                // being logged; every read method below fetches its context the same way.
                BaseModelContext baseContext =
                    await dbContext.GetContextAsync(tranName, SqlCommandSingletonBusiness.TimeoutLong);
                Acc_ModelContext context = (Acc_ModelContext)baseContext;

                try
                {
                    List<KardexViewModel> list = new List<KardexViewModel>();
                    // Open bounds are replaced by fixed dates. With date1 null and date2 set, the
                    // range runs from 1900-01-01 to date2; with both null, it runs from 1900-01-01
                    // to 2099-01-01.
                    if (date1 == null)
                    {
                        date1 = new DateTime(1900, 1, 1);
                    }
                    if (date2 == null)
                    {
                        date2 = new DateTime(2099, 1, 1);
                    }
                    List<clsKardexAccess> accList = new List<clsKardexAccess>();
                    CashierBusiness currCashier =
                        await CashierBusiness.GetCurrentCashierAsync(ContextGuid, token);
                    // Falls back to 3 when the cache or its MultiLanguageConfig is missing, so
                    // this report does not fail on a missing cache the way the methods that read
                    // the cache directly do.
                    short digitForRound = ClsCache.GetCache(ContextGuid)?.MultiLanguageConfig?.DigitForRound ?? 3;
                    if (currCashier != null)
                    {
                        UserAccBusiness user = await currCashier.GetUserAsync(token, tranName);
                        if (user != null)
                        {
                            accList = user?.UserAccess.KardexAccessList;
                        }
                    }

                    // Both switches and both dates are always sent, so after the defaulting above
                    // the procedure always gets a closed date range.
                    List<SqlParameter> sqlParameters = new List<SqlParameter>()
                    {
                        new SqlParameter("@NoghteSefaresh",NoghteSegaresh),
                        new SqlParameter("@GardeshManfi",GardeshManfi),
                        new SqlParameter("@Date1",date1),
                        new SqlParameter("@Date2",date2),
                    };
                    // A null kardexAffective means no filter, so the parameter is left out
                    // entirely rather than sent as null; the other readers treat this argument the
                    // same way.
                    if (kardexAffective != null)
                    {
                        sqlParameters.Add(new SqlParameter("@KardexAffective", kardexAffective.Value));
                    }
                    using (DbDataReader dr = await context.ExecuteReaderAsync("sp_Acc_Kardex_Sum", sqlParameters, tranName,
                          token, commandType: CommandType.StoredProcedure, timeOut: SqlCommandSingletonBusiness.Data_Command_TimeOut_Normal))
                    {
                        while (await dr.ReadAsync(token))
                        {
                            // Adds an explicit cancellation check for every row, on top of the
                            // token handed to ReadAsync.
                            token.ThrowIfCancellationRequested();
                            // Each row becomes a KardexViewModel built with the rounding digit
                            // chosen above.
                            list.Add(LoadDataModel(dr, digitForRound));
                        }
                        // The reader is closed before the same context is passed on, so no command
                        // the next step issues runs while this reader is still open on that
                        // connection.
                        dr.Close();
                        // The caller receives the output of GenerateListKardexViewModelAsync, not
                        // the raw rows. Because the return is awaited inside the try, the finally
                        // disposes the context only after that step has finished with it.
                        return await GenerateListKardexViewModelAsync(context, list, token, tranName);
                    }
                }
                catch (OperationCanceledException)
                {
                    // Cancellation passes through untouched and unlogged, as in every read method
                    // here.
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    // Other failures are logged and then rethrown with their original stack, so
                    // the caller sees the real exception type.
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    // Only a context obtained without a transaction name belongs to this call; a
                    // transaction's context must stay open for the later work in that transaction.
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync();
                    }
                }
            }
        }
        /// <summary>
        /// Reads the sp_KardexCustomer_GardeshBetween rows for the two dates into
        /// KardexCustomerModel objects through LoadKardexCustomer. It sends the rounding digits
        /// from the cache and an optional KardexAffective filter. Unlike GetAllViewModelAsync, the
        /// dates here are not nullable and get no defaults.
        /// </summary>
        public override async Task<List<KardexCustomerModel>> GetAllCustomerGardeshBetweenAsync(CancellationToken token, DateTime date1, DateTime date2, bool? kardexAffective, string tranName)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                List<KardexCustomerModel> list = new List<KardexCustomerModel>();
                BaseModelContext baseContext =
                await dbContext.GetContextAsync(tranName, SqlCommandSingletonBusiness.TimeoutLong);
                Acc_ModelContext context = (Acc_ModelContext)baseContext;

                try
                {
                    // The cache is read without null checks, so a missing cache or
                    // MultiLanguageConfig throws here and is logged and rethrown;
                    // GetAllGardeshProductAsync reads the cache the same way.
                    ClsCache cash = ClsCache.GetCache(ContextGuid);
                    List<SqlParameter> sqlParameters = new List<SqlParameter>()
                    {
                        new SqlParameter("@Date1",date1),
                        new SqlParameter("@Date2",date2),
                        new SqlParameter("@DigitForRound",cash.MultiLanguageConfig.DigitForRound),
                        new SqlParameter("@DigitAfterPoint",cash.MultiLanguageConfig.DigitAfterPoint)
                    };
                    if (kardexAffective != null)
                    {
                        sqlParameters.Add(new SqlParameter("@KardexAffective", kardexAffective.Value));
                    }

                    using (DbDataReader dr = await context.ExecuteReaderAsync("sp_KardexCustomer_GardeshBetween", sqlParameters, tranName,
                        token,
                        commandType: CommandType.StoredProcedure,
                        timeOut: SqlCommandSingletonBusiness.Data_Command_TimeOut_Normal))
                    {
                        while (await dr.ReadAsync(token))
                        {
                            token.ThrowIfCancellationRequested();
                            list.Add(LoadKardexCustomer(dr));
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
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync();
                    }
                }
                // Returned after the finally, so a call without a transaction name hands back a
                // fully read list whose context is already disposed.
                return list;
            }
        }
        /// <summary>
        /// Runs sp_Kardex_GetAllTajmieeProduct with parameters built from a TajmieeProductFilter
        /// and maps the rows through LoadKardexTajmieProduct. Range bounds and the type are always
        /// sent, and every other criterion is added only when it carries a value. Two list criteria
        /// are first stored through StimulQueryBusiness.SaveAsync, so the procedure receives only a
        /// reference id for each. If either store reports an error, the method returns an empty
        /// list without running the report.
        /// </summary>
        public override async Task<List<KardexTajmieReportBusiness>> GetAllTajmieProductAsync(CancellationToken token, TajmieeProductFilter filter, string tranName)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                List<KardexTajmieReportBusiness> list = new List<KardexTajmieReportBusiness>();

                BaseModelContext baseContext =
                    await dbContext.GetContextAsync(tranName, SqlCommandSingletonBusiness.TimeoutLong);
                Acc_ModelContext context = (Acc_ModelContext)baseContext;
                try
                {
                    // These fifteen values go as the filter holds them, with no defaulting; the
                    // enum Type is sent as its short value.
                    List<SqlParameter> sqlParameters = new List<SqlParameter>()
                    {
                        new SqlParameter("@discount1",filter.Discount1)
                        ,new SqlParameter("@discount2",filter.Discount2)
                        ,new SqlParameter("@sum1",filter.Sum1)
                        ,new SqlParameter("@sum2",filter.Sum2)
                        ,new SqlParameter("@price1",filter.Price1)
                        ,new SqlParameter("@price2",filter.Price2)
                        ,new SqlParameter("@visitorPrice1",filter.VisitorPrice1)
                        ,new SqlParameter("@visitorPrice2",filter.VisitorPrice2)
                        ,new SqlParameter("@number1",filter.Number1)
                        ,new SqlParameter("@number2",filter.Number2)
                        ,new SqlParameter("@tax1",filter.Tax1)
                        ,new SqlParameter("@tax2",filter.Tax2)
                        ,new SqlParameter("@avarez1",filter.Avarez1)
                        ,new SqlParameter("@avarez2",filter.Avarez2)
                        ,new SqlParameter("@Type",(short)filter.Type)
                    };
                    // Open date bounds are omitted here instead of replaced with fixed dates as in
                    // GetAllViewModelAsync.
                    if (filter.Date1 != null)
                        sqlParameters.Add(new SqlParameter("@Date1", filter.Date1));
                    if (filter.Date2 != null)
                        sqlParameters.Add(new SqlParameter("@Date2", filter.Date2));
                    // An empty string and "%%" both count as no description filter; a null value
                    // passes both comparisons and is still added as a parameter.
                    if (filter.RowDescription != "" && filter.RowDescription != "%%")
                        sqlParameters.Add(new SqlParameter("@rowDesc", filter.RowDescription));
                    if (filter.Description != "" && filter.Description != "%%")
                        sqlParameters.Add(new SqlParameter("@desc", filter.Description));
                    // For each optional GUID criterion, both null and Guid.Empty mean no filter,
                    // so only a real id narrows the report.
                    if (filter.CashierGuid != null && filter.CashierGuid != Guid.Empty)
                        sqlParameters.Add(new SqlParameter("@cashierGuid", filter.CashierGuid));
                    if (filter.TafsilGuid != null && filter.TafsilGuid != Guid.Empty)
                        sqlParameters.Add(new SqlParameter("@tafsilGuid", filter.TafsilGuid));
                    if (filter.CustomerSelectedListGuid != null && filter.CustomerSelectedListGuid != Guid.Empty)
                        sqlParameters.Add(new SqlParameter("@selectedCusListGuid", filter.CustomerSelectedListGuid));
                    if (filter.ProductSelectedListGuid != null && filter.ProductSelectedListGuid != Guid.Empty)
                        sqlParameters.Add(new SqlParameter("@selectedPrdListGuid", filter.ProductSelectedListGuid));
                    if (filter.CustomerGroupGuid != null && filter.CustomerGroupGuid != Guid.Empty)
                        sqlParameters.Add(new SqlParameter("@cusGroupGuid", filter.CustomerGroupGuid));
                    if (filter.VisitorGuid != null && filter.VisitorGuid != Guid.Empty)
                        sqlParameters.Add(new SqlParameter("@visitorGuid", filter.VisitorGuid));
                    // The selected numbers are stored first, and only the returned reference id
                    // goes to the procedure. A failed store ends the method with the still-empty
                    // list, so the caller gets no rows and no exception.
                    if (filter.SelectedNumbers?.Any() == true)
                    {
                        var refId = await StimulQueryBusiness.SaveAsync(ContextGuid, filter.SelectedNumbers, token, tranName);

                        if (refId.HasError) { return list; }

                        sqlParameters.Add(new SqlParameter("@refId", refId.value));

                        // Pending changes on this context are saved right after the
                        // selected-numbers store and before the report query runs.
                        await context.SaveChangesAsync(token);
                    }
                    if (filter.KardexAffective != null)
                    {
                        sqlParameters.Add(new SqlParameter("@KardexAffective", filter.KardexAffective.Value));
                    }
                    if (filter.DepotGuid != null && filter.DepotGuid != Guid.Empty)
                    {
                        sqlParameters.Add(new SqlParameter("@DepotGuid", filter.DepotGuid.Value));
                    }

                    // Product groups are stored the same way and also end the method with an empty
                    // list on error, even when the selected-numbers store before it has already
                    // succeeded and been saved.
                    if (filter?.ProductGroupGuidList?.Any() == true)
                    {
                        var PrdGroupRefId = await StimulQueryBusiness.SaveAsync(ContextGuid, filter.ProductGroupGuidList, token, tranName);

                        if (PrdGroupRefId.HasError) { return list; }

                        sqlParameters.Add(new SqlParameter("@PrdGroupRefId", PrdGroupRefId.value));
                    }

                    using (DbDataReader dr = await context.ExecuteReaderAsync("sp_Kardex_GetAllTajmieeProduct", sqlParameters, tranName, token, commandType: CommandType.StoredProcedure
                        , timeOut: Constants.Data_Command_TimeOut_Normal))
                    {
                        while (await dr.ReadAsync(token))
                        {
                            token.ThrowIfCancellationRequested();
                            list.Add(LoadKardexTajmieProduct(dr));
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync();
                    }
                }

                // The early returns above also pass through the finally, so the context is
                // disposed on those paths as well when no transaction name was given.
                return list;
            }
        }
        /// <summary>
        /// Reads sp_Kardex_RPT_GardeshBetween rows for the two dates, with rounding digits from the
        /// cache and an optional KardexAffective filter, and maps each row through
        /// LoadKardexGaedeshProduct. The read loop relies only on the token passed to ReadAsync,
        /// with no extra check per row.
        /// </summary>
        public override async Task<List<KardexTajmieReportBusiness>> GetAllGardeshProductAsync(DateTime date1, DateTime date2, bool? kardexAffective,
            CancellationToken token, string tranName)
        {

            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                List<KardexTajmieReportBusiness> list = new List<KardexTajmieReportBusiness>();
                BaseModelContext baseContext =
                    await dbContext.GetContextAsync(tranName, SqlCommandSingletonBusiness.TimeoutLong);
                Acc_ModelContext context = (Acc_ModelContext)baseContext;

                try
                {

                    ClsCache cache = ClsCache.GetCache(ContextGuid);
                    List<SqlParameter> sqlParameters = new List<SqlParameter>()
                    {
                        new SqlParameter("@Date1",date1)
                        ,new SqlParameter("@Date2",date2)
                        ,new SqlParameter("@DigitForRound",cache.MultiLanguageConfig.DigitForRound)
                        ,new SqlParameter("@DigitAfterPoint",cache.MultiLanguageConfig.DigitAfterPoint)
                    };
                    if (kardexAffective != null)
                    {
                        sqlParameters.Add(new SqlParameter("@KardexAffective", kardexAffective.Value));
                    }
                    using (DbDataReader dr = await context.ExecuteReaderAsync("sp_Kardex_RPT_GardeshBetween", sqlParameters, tranName,
                       token,
                       commandType: CommandType.StoredProcedure
                        , timeOut: SqlCommandSingletonBusiness.Data_Command_TimeOut_Normal))
                    {
                        while (await dr.ReadAsync(token))
                        {
                            list.Add(LoadKardexGaedeshProduct(dr));
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync();
                    }
                }

                return list;
            }
        }
        /// <summary>
        /// Reads sp_Acc_Order_GetSellMoghayerat with a null parameter list and maps each row
        /// through LoadDataOrderMoghayerat. Failures are logged and rethrown as in the other
        /// readers.
        /// </summary>
        public override async Task<List<OrderMoghayeratModel>> GetAllOrderMoghayeratAsync(CancellationToken token, string tranName)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                List<OrderMoghayeratModel> list = new List<OrderMoghayeratModel>();
                BaseModelContext baseContext =
                    await dbContext.GetContextAsync(tranName, SqlCommandSingletonBusiness.TimeoutLong);
                Acc_ModelContext context = (Acc_ModelContext)baseContext;

                try
                {

                    using (DbDataReader dr = await context.ExecuteReaderAsync("sp_Acc_Order_GetSellMoghayerat", null, tranName: tranName, token: token, commandType: CommandType.StoredProcedure
                        , timeOut: Constants.Data_Command_TimeOut_Normal))
                    {
                        while (await dr.ReadAsync(token))
                        {
                            list.Add(LoadDataOrderMoghayerat(dr));
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync();
                    }
                }

                return list;
            }
        }


        /// <summary>
        /// Returns the RemUnitPrice of the latest Kardex row for a product, or 0 when no row
        /// matches. The rows can be limited to those dated strictly before Date, to one depot and
        /// to one KardexAffective value. For rows dated the 1st, 5th and 10th with Date on the
        /// 10th, the strict comparison excludes the 10th and the price of the 5th is returned; with
        /// Date null, the 10th row's price is returned. The query gives rows that share the latest
        /// DateM no further ordering.
        /// </summary>
        public override async Task<decimal> LastVorodPriceAvgAsync(Guid prdGuid, DateTime? Date, Guid? depotGuid, bool? kardexAffective, CancellationToken token, string tranName)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                BaseModelContext baseContext =
                    await dbContext.GetContextAsync(tranName, SqlCommandSingletonBusiness.TimeoutLong);
                Acc_ModelContext context = (Acc_ModelContext)baseContext;
                try
                {
                    // Each null filter argument turns its clause into true, so one expression
                    // covers every combination of filters. FirstOrDefault here is the synchronous
                    // operator, so the token does not reach this query.
                    return context.Kardex.OrderByDescending(p => p.DateM).FirstOrDefault(x => x.ProductGuid == prdGuid && (Date == null || x.DateM < Date.Value) && (depotGuid == null || x.DepotGuid == depotGuid.Value) && (kardexAffective == null || x.KardexAffective == kardexAffective.Value))?.RemUnitPrice ?? 0;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();
                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync();
                    }
                }
            }
        }
        /// <summary>
        /// Returns the single value of sp_Kardex_GetPrdAmount for a product, depot and date, with
        /// an optional KardexAffective filter, or 0 when the scalar comes back null. Unlike the
        /// other readers, it runs without a JaegerMonitor block.
        /// </summary>
        public override async Task<double> GetPrdAmountAsync(Guid prdGuid, Guid depotGuid, DateTime date, bool? kardexAffective, CancellationToken token, string tranName)
        {
            double res = 0;
            BaseModelContext baseContext =
                     await dbContext.GetContextAsync(tranName, SqlCommandSingletonBusiness.TimeoutLong);
            Acc_ModelContext context = (Acc_ModelContext)baseContext;

            try
            {
                List<SqlParameter> sqlParameters = new List<SqlParameter>()
            {
                new SqlParameter("@prdGuid",prdGuid),
                new SqlParameter("@depotGuid",depotGuid),
                new SqlParameter("@date",date)
            };
                if (kardexAffective != null)
                {
                    sqlParameters.Add(new SqlParameter("@KardexAffective", kardexAffective.Value));
                }
                // Called without a commandType argument, so ExecuteScalarAsync's own default
                // applies; the Normal timeout is used.
                var resObject = await context.ExecuteScalarAsync<object>("sp_Kardex_GetPrdAmount", sqlParameters, tranName, token, timeout: SqlCommandSingletonBusiness.Data_Command_TimeOut_Normal);
                if (resObject != null)
                {
                    // The unboxing cast needs the scalar to be a boxed double; any other runtime
                    // type throws InvalidCastException, which is logged and rethrown.
                    res = (double)resObject;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }

            return res;
        }
        /// <summary>
        /// Reads sp_Kardex_LinkSellToBackSell rows for one tafsil, product and date, maps them
        /// through LoadDataLinkedModel and keeps only rows whose RemainQuantity is above zero. For
        /// rows with 0, 2.5 and -1 remaining, only the 2.5 row is returned.
        /// </summary>
        public override async Task<IEnumerable<KardexLinkedOrder>> GetAllLinkSellAsync(Guid tafsilGuid, Guid productGuid, DateTime dateM, CancellationToken token, string tranName)
        {
            using (JaegerMonitor monitor = new JaegerMonitor())
            {
                BaseModelContext baseContext =
                    await dbContext.GetContextAsync(tranName, SqlCommandSingletonBusiness.TimeoutLong);
                Acc_ModelContext context = (Acc_ModelContext)baseContext;
                try
                {
                    List<KardexLinkedOrder> list = new List<KardexLinkedOrder>();
                    List<SqlParameter> sqlParameters = new List<SqlParameter>()
                {
                    new SqlParameter("@TafsilGuid",tafsilGuid),
                    new SqlParameter("@ProductGuid",productGuid),
                    new SqlParameter("@DateM",dateM),
                };
                    using (DbDataReader dr = await context.ExecuteReaderAsync("sp_Kardex_LinkSellToBackSell", sqlParameters, tranName, token, commandType: CommandType.StoredProcedure
                        , timeOut: SqlCommandSingletonBusiness.Data_Command_TimeOut_Normal))
                    {
                        while (await dr.ReadAsync(token))
                        {
                            token.ThrowIfCancellationRequested();
                            list.Add(LoadDataLinkedModel(dr));
                        }
                    }

                    // The Where is lazy, but it runs over a list already filled in memory, so
                    // enumerating the result after the finally has disposed the context still
                    // works.
                    return list?.Where(q => q.RemainQuantity > 0);
                }

                catch (OperationCanceledException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                        throw new OperationCanceledException();

                    WebErrorLog.Instance.StartLog(ex);
                    throw;
                }
                finally
                {
                    if (string.IsNullOrEmpty(tranName))
                    {
                        await context.DisposeAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Reads sp_Acc_Kardex_Conflict rows for one MaliYearSanadType, maps them through
        /// LoadDataConflictRecord and returns them ordered by DateM. It uses the LongTime timeout
        /// and no JaegerMonitor block. When cancellation is requested or IsDisposed is true during
        /// the read, it returns null instead of a list or an exception.
        /// </summary>
        public override async Task<IEnumerable<KardexConflictRecord>> GetAllConflictsAsync(MaliYearSanadType sanadType, CancellationToken token, string tranName)
        {
            BaseModelContext baseContext =
                    await dbContext.GetContextAsync(tranName, SqlCommandSingletonBusiness.TimeoutLong);
            Acc_ModelContext context = (Acc_ModelContext)baseContext;
            try
            {
                List<KardexConflictRecord> list = new List<KardexConflictRecord>();
                List<SqlParameter> sqlParameters = new List<SqlParameter>()
                {
                    new SqlParameter("@MaliYearSanadType",(short)sanadType),
                };
                using (DbDataReader dr = await context.ExecuteReaderAsync("sp_Acc_Kardex_Conflict", sqlParameters, tranName, token, commandType: CommandType.StoredProcedure
                    , timeOut: SqlCommandSingletonBusiness.Data_Command_TimeOut_LongTime))
                {
                    while (await dr.ReadAsync(token))
                    {
                        // Checked before each row is added. A cancelled token or IsDisposed drops
                        // the rows read so far and yields null, so callers must handle a null
                        // result as well as an empty one.
                        if (token.IsCancellationRequested == true || IsDisposed == true) return null;
                        list.Add(LoadDataConflictRecord(dr));
                    }
                    // OrderBy is deferred but runs over the in-memory list, so ordering still
                    // works after the context is disposed. Because OrderBy is stable, rows with
                    // equal DateM keep the order in which the procedure returned them.
                    return list?.OrderBy(q => q.DateM);
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Maps one sp_Acc_Order_GetSellMoghayerat row. Each column is copied only when it is not
        /// DBNull, so missing values leave the model's own defaults. The casts to decimal, int,
        /// DateTime and Guid require the column to hold exactly that boxed type; a mismatch throws
        /// InvalidCastException.
        /// </summary>
        private OrderMoghayeratModel LoadDataOrderMoghayerat(DbDataReader dr)
        {
            OrderMoghayeratModel model = new OrderMoghayeratModel();
            try
            {

                if (dr["ProductName"] != DBNull.Value)
                    model.ProductName = dr["ProductName"].ToString();

                if (dr["TafsilName"] != DBNull.Value)
                    model.TafsilName = dr["TafsilName"].ToString();

                if (dr["SellSum"] != DBNull.Value)
                    model.SellSum = (decimal)dr["SellSum"];

                if (dr["SellCount"] != DBNull.Value)
                    model.SellCount = (int)dr["SellCount"];

                // The quantity goes through its string form and ParseToDecimal rather than a cast,
                // so its column's numeric type is not tied to decimal; BackSellQuantity below is
                // read the same way.
                if (dr["SellQuantity"] != DBNull.Value)
                    model.SellQuantity = dr["SellQuantity"].ToString().ParseToDecimal(0, 0);

                if (dr["FirstSellDate"] != DBNull.Value)
                    model.FirstSellDate = (DateTime)dr["FirstSellDate"];

                if (dr["LastSellDate"] != DBNull.Value)
                    model.LastSellDate = (DateTime)dr["LastSellDate"];

                if (dr["BackSellSum"] != DBNull.Value)
                    model.BackSellSum = (decimal)dr["BackSellSum"];

                if (dr["BackSellCount"] != DBNull.Value)
                    model.BackSellCount = (int)dr["BackSellCount"];

                if (dr["BackSellQuantity"] != DBNull.Value)
                    model.BackSellQuantity = dr["BackSellQuantity"].ToString().ParseToDecimal(0, 0);

                if (dr["FirstBackSell"] != DBNull.Value)
                    model.FirstBackSell = (DateTime)dr["FirstBackSell"];

                if (dr["LastBackSell"] != DBNull.Value)
                    model.LastBackSell = (DateTime)dr["LastBackSell"];

                if (dr["TafsilGuid"] != DBNull.Value)
                    model.TafsilGuid = (Guid)dr["TafsilGuid"];

                return model;

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // A failure on any column aborts the whole row. The exception is logged here and,
                // once rethrown, logged again by the calling read method's own catch. The other
                // loaders handle errors in the same way.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        /// <summary>
        /// Maps one sp_Kardex_RPT_GardeshBetween row. The row carries four groups of the same
        /// measures: SD_ columns, DD_ columns, ED_ columns and unprefixed columns. SD_ and ED_
        /// values keep their prefixes on the model, and unprefixed values go to Rem_ properties.
        /// The buy, sell, back, Tolid and Zayeat DD_ values land on the unprefixed properties that
        /// LoadKardexTajmieProduct also fills, such as BuyQt, SellSum and ZayeatSum.
        /// </summary>
        private KardexTajmieReportBusiness LoadKardexGaedeshProduct(DbDataReader dr)
        {
            KardexTajmieReportBusiness model = new KardexTajmieReportBusiness(ContextGuid);
            try
            {

                if (dr["PRDGuid"] != DBNull.Value)
                    model.ProductGuid = (Guid)dr["PRDGuid"];

                if (dr["DPTGuid"] != DBNull.Value)
                    model.DepotGuid = (Guid)dr["DPTGuid"];

                if (dr["SD_Debit"] != DBNull.Value)
                    model.SD_Debit = (decimal)dr["SD_Debit"];

                if (dr["SD_Credit"] != DBNull.Value)
                    model.SD_Credit = (decimal)dr["SD_Credit"];

                if (dr["SD_Sood"] != DBNull.Value)
                    model.SD_Sood = (decimal)dr["SD_Sood"];

                // Quantities are read through their string form and ParseToDouble, while amounts
                // are unboxed straight to decimal, so only the amount columns must arrive as exact
                // decimals; every group follows this split.
                if (dr["SD_VorodQT"] != DBNull.Value)
                    model.SD_VorodQT = dr["SD_VorodQT"].ToString().ParseToDouble();

                if (dr["SD_KhorojQT"] != DBNull.Value)
                    model.SD_KhorojQT = dr["SD_KhorojQT"].ToString().ParseToDouble();

                if (dr["SD_BuyQT"] != DBNull.Value)
                    model.SD_BuyQT = dr["SD_BuyQT"].ToString().ParseToDouble();

                if (dr["SD_BuyPrice"] != DBNull.Value)
                    model.SD_BuyPrice = (decimal)dr["SD_BuyPrice"];

                if (dr["SD_SellQT"] != DBNull.Value)
                    model.SD_SellQT = dr["SD_SellQT"].ToString().ParseToDouble();

                if (dr["SD_SellSum"] != DBNull.Value)
                    model.SD_SellSum = (decimal)dr["SD_SellSum"];

                if (dr["SD_BBuyQT"] != DBNull.Value)
                    model.SD_BBuyQT = dr["SD_BBuyQT"].ToString().ParseToDouble();

                if (dr["SD_BBuySum"] != DBNull.Value)
                    model.SD_BBuySum = (decimal)dr["SD_BBuySum"];

                if (dr["SD_BSellQT"] != DBNull.Value)
                    model.SD_BSellQT = dr["SD_BSellQT"].ToString().ParseToDouble();

                if (dr["SD_BSellSum"] != DBNull.Value)
                    model.SD_BSellSum = (decimal)dr["SD_BSellSum"];

                if (dr["SD_Tolid_in_QT"] != DBNull.Value)
                    model.SD_Tolid_in_QT = dr["SD_Tolid_in_QT"].ToString().ParseToDouble();

                if (dr["SD_Tolid_in_Sum"] != DBNull.Value)
                    model.SD_Tolid_in_Sum = (decimal)dr["SD_Tolid_in_Sum"];

                if (dr["SD_Tolid_Out_QT"] != DBNull.Value)
                    model.SD_Tolid_Out_QT = dr["SD_Tolid_Out_QT"].ToString().ParseToDouble();

                if (dr["SD_Tolid_Out_Sum"] != DBNull.Value)
                    model.SD_Tolid_Out_Sum = (decimal)dr["SD_Tolid_Out_Sum"];

                if (dr["SD_Zayeat_QT"] != DBNull.Value)
                    model.SD_Zayeat_QT = dr["SD_Zayeat_QT"].ToString().ParseToDouble();

                if (dr["SD_Zayeat_Sum"] != DBNull.Value)
                    model.SD_Zayeat_Sum = (decimal)dr["SD_Zayeat_Sum"];

                if (dr["SD_Discount_Credit"] != DBNull.Value)
                    model.SD_Discount_Credit = (decimal)dr["SD_Discount_Credit"];

                if (dr["SD_Discount_Debit"] != DBNull.Value)
                    model.SD_Discount_Debit = (decimal)dr["SD_Discount_Debit"];

                if (dr["SD_Keraye_Credit"] != DBNull.Value)
                    model.SD_Keraye_Credit = (decimal)dr["SD_Keraye_Credit"];

                if (dr["SD_Keraye_Debit"] != DBNull.Value)
                    model.SD_Keraye_Debit = (decimal)dr["SD_Keraye_Debit"];

                if (dr["SD_Bazaryab_Credit"] != DBNull.Value)
                    model.SD_Bazaryab_Credit = (decimal)dr["SD_Bazaryab_Credit"];

                if (dr["SD_BazaryabDebit"] != DBNull.Value)
                    model.SD_BazaryabDebit = (decimal)dr["SD_BazaryabDebit"];

                // Debit, credit, Sood, Vorod and Khoroj values of the DD_ group, and its discount,
                // Keraye and Bazaryab values further down, keep the DD_ prefix on the model,
                // unlike the DD_ columns from BuyQT to Zayeat_Sum.
                if (dr["DD_Debit"] != DBNull.Value)
                    model.DD_Debit = (decimal)dr["DD_Debit"];

                if (dr["DD_Credit"] != DBNull.Value)
                    model.DD_Credit = (decimal)dr["DD_Credit"];

                if (dr["DD_Sood"] != DBNull.Value)
                    model.DD_Sood = (decimal)dr["DD_Sood"];

                if (dr["DD_VorodQT"] != DBNull.Value)
                    model.DD_VorodQT = dr["DD_VorodQT"].ToString().ParseToDouble();

                if (dr["DD_KhorojQT"] != DBNull.Value)
                    model.DD_KhorojQT = dr["DD_KhorojQT"].ToString().ParseToDouble();

                // From here to DD_Zayeat_Sum, DD_ columns fill unprefixed properties; DD_BuyPrice
                // becomes BuySum, and the Tolid in and out columns become TolidVorod and
                // TolidKhoroj values.
                if (dr["DD_BuyQT"] != DBNull.Value)
                    model.BuyQt = dr["DD_BuyQT"].ToString().ParseToDouble();

                if (dr["DD_BuyPrice"] != DBNull.Value)
                    model.BuySum = (decimal)dr["DD_BuyPrice"];

                if (dr["DD_SellQT"] != DBNull.Value)
                    model.SellQt = dr["DD_SellQT"].ToString().ParseToDouble();

                if (dr["DD_SellSum"] != DBNull.Value)
                    model.SellSum = (decimal)dr["DD_SellSum"];

                if (dr["DD_BBuyQT"] != DBNull.Value)
                    model.BackBuyQt = dr["DD_BBuyQT"].ToString().ParseToDouble();

                if (dr["DD_BBuySum"] != DBNull.Value)
                    model.BackBuySum = (decimal)dr["DD_BBuySum"];

                if (dr["DD_BSellQT"] != DBNull.Value)
                    model.BackSellQt = dr["DD_BSellQT"].ToString().ParseToDouble();

                if (dr["DD_BSellSum"] != DBNull.Value)
                    model.BackSellSum = (decimal)dr["DD_BSellSum"];

                if (dr["DD_Tolid_in_QT"] != DBNull.Value)
                    model.TolidVorodQt = dr["DD_Tolid_in_QT"].ToString().ParseToDouble();

                if (dr["DD_Tolid_in_Sum"] != DBNull.Value)
                    model.TolidVorodSum = (decimal)dr["DD_Tolid_in_Sum"];

                if (dr["DD_Tolid_Out_QT"] != DBNull.Value)
                    model.TolidKhorojQt = dr["DD_Tolid_Out_QT"].ToString().ParseToDouble();

                if (dr["DD_Tolid_Out_Sum"] != DBNull.Value)
                    model.TolidKhorojSum = (decimal)dr["DD_Tolid_Out_Sum"];

                if (dr["DD_Zayeat_QT"] != DBNull.Value)
                    model.ZayeatQt = dr["DD_Zayeat_QT"].ToString().ParseToDouble();

                if (dr["DD_Zayeat_Sum"] != DBNull.Value)
                    model.ZayeatSum = (decimal)dr["DD_Zayeat_Sum"];

                if (dr["DD_Discount_Credit"] != DBNull.Value)
                    model.DD_Discount_Credit = (decimal)dr["DD_Discount_Credit"];

                if (dr["DD_Discount_Debit"] != DBNull.Value)
                    model.DD_Discount_Debit = (decimal)dr["DD_Discount_Debit"];

                if (dr["DD_Keraye_Credit"] != DBNull.Value)
                    model.DD_Keraye_Credit = (decimal)dr["DD_Keraye_Credit"];

                if (dr["DD_Keraye_Debit"] != DBNull.Value)
                    model.DD_Keraye_Debit = (decimal)dr["DD_Keraye_Debit"];

                if (dr["DD_Bazaryab_Credit"] != DBNull.Value)
                    model.DD_Bazaryab_Credit = (decimal)dr["DD_Bazaryab_Credit"];

                if (dr["DD_BazaryabDebit"] != DBNull.Value)
                    model.DD_BazaryabDebit = (decimal)dr["DD_BazaryabDebit"];


                if (dr["ED_Debit"] != DBNull.Value)
                    model.ED_Debit = (decimal)dr["ED_Debit"];

                if (dr["ED_Credit"] != DBNull.Value)
                    model.ED_Credit = (decimal)dr["ED_Credit"];

                if (dr["ED_Sood"] != DBNull.Value)
                    model.ED_Sood = (decimal)dr["ED_Sood"];

                if (dr["ED_VorodQT"] != DBNull.Value)
                    model.ED_VorodQT = dr["ED_VorodQT"].ToString().ParseToDouble();

                if (dr["ED_KhorojQT"] != DBNull.Value)
                    model.ED_KhorojQT = dr["ED_KhorojQT"].ToString().ParseToDouble();

                if (dr["ED_BuyQT"] != DBNull.Value)
                    model.ED_BuyQT = dr["ED_BuyQT"].ToString().ParseToDouble();

                if (dr["ED_BuyPrice"] != DBNull.Value)
                    model.ED_BuyPrice = (decimal)dr["ED_BuyPrice"];

                if (dr["ED_SellQT"] != DBNull.Value)
                    model.ED_SellQT = dr["ED_SellQT"].ToString().ParseToDouble();

                if (dr["ED_SellSum"] != DBNull.Value)
                    model.ED_SellSum = (decimal)dr["ED_SellSum"];

                if (dr["ED_BBuyQT"] != DBNull.Value)
                    model.ED_BBuyQT = dr["ED_BBuyQT"].ToString().ParseToDouble();

                if (dr["ED_BBuySum"] != DBNull.Value)
                    model.ED_BBuySum = (decimal)dr["ED_BBuySum"];

                if (dr["ED_BSellQT"] != DBNull.Value)
                    model.ED_BSellQT = dr["ED_BSellQT"].ToString().ParseToDouble();

                if (dr["ED_BSellSum"] != DBNull.Value)
                    model.ED_BSellSum = (decimal)dr["ED_BSellSum"];

                if (dr["ED_Tolid_in_QT"] != DBNull.Value)
                    model.ED_Tolid_in_QT = dr["ED_Tolid_in_QT"].ToString().ParseToDouble();

                if (dr["ED_Tolid_in_Sum"] != DBNull.Value)
                    model.ED_Tolid_in_Sum = (decimal)dr["ED_Tolid_in_Sum"];

                if (dr["ED_Tolid_Out_QT"] != DBNull.Value)
                    model.ED_Tolid_Out_QT = dr["ED_Tolid_Out_QT"].ToString().ParseToDouble();

                if (dr["ED_Tolid_Out_Sum"] != DBNull.Value)
                    model.ED_Tolid_Out_Sum = (decimal)dr["ED_Tolid_Out_Sum"];

                if (dr["ED_Zayeat_QT"] != DBNull.Value)
                    model.ED_Zayeat_QT = dr["ED_Zayeat_QT"].ToString().ParseToDouble();

                if (dr["ED_Zayeat_Sum"] != DBNull.Value)
                    model.ED_Zayeat_Sum = (decimal)dr["ED_Zayeat_Sum"];

                if (dr["ED_Discount_Credit"] != DBNull.Value)
                    model.ED_Discount_Credit = (decimal)dr["ED_Discount_Credit"];

                if (dr["ED_Discount_Debit"] != DBNull.Value)
                    model.ED_Discount_Debit = (decimal)dr["ED_Discount_Debit"];

                if (dr["ED_Keraye_Credit"] != DBNull.Value)
                    model.ED_Keraye_Credit = (decimal)dr["ED_Keraye_Credit"];

                if (dr["ED_Keraye_Debit"] != DBNull.Value)
                    model.ED_Keraye_Debit = (decimal)dr["ED_Keraye_Debit"];

                if (dr["ED_Bazaryab_Credit"] != DBNull.Value)
                    model.ED_Bazaryab_Credit = (decimal)dr["ED_Bazaryab_Credit"];

                if (dr["ED_BazaryabDebit"] != DBNull.Value)
                    model.ED_BazaryabDebit = (decimal)dr["ED_BazaryabDebit"];


                // The unprefixed columns fill the Rem_ properties with the same names; Debit, for
                // example, becomes Rem_Debit.
                if (dr["Debit"] != DBNull.Value)
                    model.Rem_Debit = (decimal)dr["Debit"];

                if (dr["Credit"] != DBNull.Value)
                    model.Rem_Credit = (decimal)dr["Credit"];

                if (dr["Sood"] != DBNull.Value)
                    model.Rem_Sood = (decimal)dr["Sood"];

                if (dr["VorodQT"] != DBNull.Value)
                    model.Rem_VorodQT = dr["VorodQT"].ToString().ParseToDouble();

                if (dr["KhorojQT"] != DBNull.Value)
                    model.Rem_KhorojQT = dr["KhorojQT"].ToString().ParseToDouble();

                if (dr["BuyQT"] != DBNull.Value)
                    model.Rem_BuyQT = dr["BuyQT"].ToString().ParseToDouble();

                if (dr["BuyPrice"] != DBNull.Value)
                    model.Rem_BuyPrice = (decimal)dr["BuyPrice"];

                if (dr["SellQT"] != DBNull.Value)
                    model.Rem_SellQT = dr["SellQT"].ToString().ParseToDouble();

                if (dr["SellSum"] != DBNull.Value)
                    model.Rem_SellSum = (decimal)dr["SellSum"];

                if (dr["BBuyQT"] != DBNull.Value)
                    model.Rem_BBuyQT = dr["BBuyQT"].ToString().ParseToDouble();

                if (dr["BBuySum"] != DBNull.Value)
                    model.Rem_BBuySum = (decimal)dr["BBuySum"];

                if (dr["BSellQT"] != DBNull.Value)
                    model.Rem_BSellQT = dr["BSellQT"].ToString().ParseToDouble();

                if (dr["BSellSum"] != DBNull.Value)
                    model.Rem_BSellSum = (decimal)dr["BSellSum"];

                if (dr["Tolid_in_QT"] != DBNull.Value)
                    model.Rem_Tolid_in_QT = dr["Tolid_in_QT"].ToString().ParseToDouble();

                if (dr["Tolid_in_Sum"] != DBNull.Value)
                    model.Rem_Tolid_in_Sum = (decimal)dr["Tolid_in_Sum"];

                if (dr["Tolid_Out_QT"] != DBNull.Value)
                    model.Rem_Tolid_Out_QT = dr["Tolid_Out_QT"].ToString().ParseToDouble();

                if (dr["Tolid_Out_Sum"] != DBNull.Value)
                    model.Rem_Tolid_Out_Sum = (decimal)dr["Tolid_Out_Sum"];

                if (dr["Zayeat_QT"] != DBNull.Value)
                    model.Rem_Zayeat_QT = dr["Zayeat_QT"].ToString().ParseToDouble();

                if (dr["Zayeat_Sum"] != DBNull.Value)
                    model.Rem_Zayeat_Sum = (decimal)dr["Zayeat_Sum"];

                if (dr["Discount_Credit"] != DBNull.Value)
                    model.Rem_Discount_Credit = (decimal)dr["Discount_Credit"];

                if (dr["Discount_Debit"] != DBNull.Value)
                    model.Rem_Discount_Debit = (decimal)dr["Discount_Debit"];

                if (dr["Keraye_Credit"] != DBNull.Value)
                    model.Rem_Keraye_Credit = (decimal)dr["Keraye_Credit"];

                if (dr["Keraye_Debit"] != DBNull.Value)
                    model.Rem_Keraye_Debit = (decimal)dr["Keraye_Debit"];

                if (dr["Bazaryab_Credit"] != DBNull.Value)
                    model.Rem_Bazaryab_Credit = (decimal)dr["Bazaryab_Credit"];

                if (dr["BazaryabDebit"] != DBNull.Value)
                    model.Rem_BazaryabDebit = (decimal)dr["BazaryabDebit"];

                // Descriptive text comes last; the Code column fills ProductCode.
                if (dr["ProductName"] != DBNull.Value)
                    model.ProductName = dr["ProductName"].ToString();

                if (dr["Code"] != DBNull.Value)
                    model.ProductCode = dr["Code"].ToString();

                if (dr["GroupName"] != DBNull.Value)
                    model.GroupName = dr["GroupName"].ToString();

                if (dr["VahedName"] != DBNull.Value)
                    model.VahedName = dr["VahedName"].ToString();

                if (dr["DepotName"] != DBNull.Value)
                    model.DepotName = dr["DepotName"].ToString();

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return model;
        }
        /// <summary>
        /// Maps one sp_Kardex_GetAllTajmieeProduct row. Every Count column is stored as a double
        /// parsed from its string form. Most go to a Qt property (SellCount to SellQt, BuyCount to
        /// BuyQt), while PishFactor, Amani and PreBuy keep a Count property. Sums, percentages and
        /// V2Qt to V4Qt are unboxed straight to decimal.
        /// </summary>
        private KardexTajmieReportBusiness LoadKardexTajmieProduct(DbDataReader dr)
        {
            KardexTajmieReportBusiness model = new KardexTajmieReportBusiness(ContextGuid);
            try
            {
                if (dr["ProductGuid"] != DBNull.Value)
                    model.ProductGuid = (Guid)dr["ProductGuid"];
                if (dr["DepotGuid"] != DBNull.Value)
                    model.DepotGuid = (Guid)dr["DepotGuid"];
                if (dr["SellSum"] != DBNull.Value)
                    model.SellSum = (decimal)dr["SellSum"];
                if (dr["SellCount"] != DBNull.Value)
                    model.SellQt = dr["SellCount"].ToString().ParseToDouble();
                if (dr["BackSellSum"] != DBNull.Value)
                    model.BackSellSum = (decimal)dr["BackSellSum"];
                if (dr["BackSellCount"] != DBNull.Value)
                    model.BackSellQt = dr["BackSellCount"].ToString().ParseToDouble();
                if (dr["BuySum"] != DBNull.Value)
                    model.BuySum = (decimal)dr["BuySum"];
                if (dr["BuyCount"] != DBNull.Value)
                    model.BuyQt = dr["BuyCount"].ToString().ParseToDouble();
                if (dr["BackBuySum"] != DBNull.Value)
                    model.BackBuySum = (decimal)dr["BackBuySum"];
                if (dr["BackBuyCount"] != DBNull.Value)
                    model.BackBuyQt = dr["BackBuyCount"].ToString().ParseToDouble();
                if (dr["BackSellZian"] != DBNull.Value)
                    model.BackSellZian = (decimal)dr["BackSellZian"];
                if (dr["SellSood"] != DBNull.Value)
                    model.SellSood = (decimal)dr["SellSood"];
                if (dr["ZayeatSum"] != DBNull.Value)
                    model.ZayeatSum = (decimal)dr["ZayeatSum"];
                if (dr["ZayeatCount"] != DBNull.Value)
                    model.ZayeatQt = dr["ZayeatCount"].ToString().ParseToDouble();
                if (dr["TolidVorodSum"] != DBNull.Value)
                    model.TolidVorodSum = (decimal)dr["TolidVorodSum"];
                if (dr["TolidVorodCount"] != DBNull.Value)
                    model.TolidVorodQt = dr["TolidVorodCount"].ToString().ParseToDouble();
                if (dr["TolidKhorojSum"] != DBNull.Value)
                    model.TolidKhorojSum = (decimal)dr["TolidKhorojSum"];
                if (dr["TolidKhorojCount"] != DBNull.Value)
                    model.TolidKhorojQt = dr["TolidKhorojCount"].ToString().ParseToDouble();
                if (dr["PishFactorSum"] != DBNull.Value)
                    model.PishFactorSum = (decimal)dr["PishFactorSum"];
                if (dr["PishFactorCount"] != DBNull.Value)
                    model.PishFactorCount = dr["PishFactorCount"].ToString().ParseToDouble();
                // The T1 to T8 columns fill TechnicalInfo1 to TechnicalInfo8 as plain text.
                if (dr["T1"] != DBNull.Value)
                    model.TechnicalInfo1 = dr["T1"].ToString();
                if (dr["T2"] != DBNull.Value)
                    model.TechnicalInfo2 = dr["T2"].ToString();
                if (dr["T3"] != DBNull.Value)
                    model.TechnicalInfo3 = dr["T3"].ToString();
                if (dr["T4"] != DBNull.Value)
                    model.TechnicalInfo4 = dr["T4"].ToString();
                if (dr["T5"] != DBNull.Value)
                    model.TechnicalInfo5 = dr["T5"].ToString();
                if (dr["T6"] != DBNull.Value)
                    model.TechnicalInfo6 = dr["T6"].ToString();
                if (dr["T7"] != DBNull.Value)
                    model.TechnicalInfo7 = dr["T7"].ToString();
                if (dr["T8"] != DBNull.Value)
                    model.TechnicalInfo8 = dr["T8"].ToString();
                if (dr["Code"] != DBNull.Value)
                    model.ProductCode = dr["Code"].ToString();
                if (dr["ProductName"] != DBNull.Value)
                    model.ProductName = dr["ProductName"].ToString();
                if (dr["VahedName"] != DBNull.Value)
                    model.VahedName = dr["VahedName"].ToString();
                if (dr["GroupName"] != DBNull.Value)
                    model.GroupName = dr["GroupName"].ToString();
                if (dr["AmaniVorodSum"] != DBNull.Value)
                    model.AmaniVorodSum = (decimal)dr["AmaniVorodSum"];
                if (dr["AmaniVorodCount"] != DBNull.Value)
                    model.AmaniVorodCount = dr["AmaniVorodCount"].ToString().ParseToDouble();
                if (dr["AmaniKhorojSum"] != DBNull.Value)
                    model.AmaniKhorojSum = (decimal)dr["AmaniKhorojSum"];
                if (dr["AmaniKhorojCount"] != DBNull.Value)
                    model.AmaniKhorojCount = dr["AmaniKhorojCount"].ToString().ParseToDouble();
                if (dr["PreBuySum"] != DBNull.Value)
                    model.PreBuySum = (decimal)dr["PreBuySum"];
                if (dr["PreBuyCount"] != DBNull.Value)
                    model.PreBuyCount = dr["PreBuyCount"].ToString().ParseToDouble();
                if (dr["DepotName"] != DBNull.Value)
                    model.DepotName = dr["DepotName"].ToString();
                // Amount alone goes through ParseToDecimal rather than a decimal cast, so its
                // column type is not tied to decimal.
                if (dr["Amount"] != DBNull.Value)
                    model.Amount = dr["Amount"].ToString().ParseToDecimal(0, 3);
                if (dr["BPercent1"] != DBNull.Value)
                    model.BPercent1 = (decimal)dr["BPercent1"];
                if (dr["BPercent2"] != DBNull.Value)
                    model.BPercent2 = (decimal)dr["BPercent2"];
                if (dr["BPercent3"] != DBNull.Value)
                    model.BPercent3 = (decimal)dr["BPercent3"];
                if (dr["BPercent4"] != DBNull.Value)
                    model.BPercent4 = (decimal)dr["BPercent4"];
                if (dr["DiscountPercent"] != DBNull.Value)
                    model.DiscountPercent = (decimal)dr["DiscountPercent"];
                if (dr["V2Qt"] != DBNull.Value)
                    model.V2Qt = (decimal)dr["V2Qt"];
                if (dr["V3Qt"] != DBNull.Value)
                    model.V3Qt = (decimal)dr["V3Qt"];
                if (dr["V4Qt"] != DBNull.Value)
                    model.V4Qt = (decimal)dr["V4Qt"];
                if (dr["V2Guid"] != DBNull.Value)
                    model.V2Guid = (Guid)dr["V2Guid"];
                if (dr["V3Guid"] != DBNull.Value)
                    model.V3Guid = (Guid)dr["V3Guid"];
                if (dr["V4Guid"] != DBNull.Value)
                    model.V4Guid = (Guid)dr["V4Guid"];
                if (dr["V2Name"] != DBNull.Value)
                    model.V2Name = dr["V2Name"].ToString();
                if (dr["V3Name"] != DBNull.Value)
                    model.V3Name = dr["V3Name"].ToString();
                if (dr["V4Name"] != DBNull.Value)
                    model.V4Name = dr["V4Name"].ToString();
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return model;
        }
        /// <summary>
        /// Maps one sp_KardexCustomer_GardeshBetween row. SD_, DD_ and ED_ columns become Pre,
        /// Between and After properties, and unprefixed columns fill the plain ones; SD_BuyPrice,
        /// for example, fills PreBuySum, and BuyPrice fills BuySum. Unlike the product loaders,
        /// this one unboxes quantities straight to double, so those columns must arrive as double,
        /// and Code must arrive as a long.
        /// </summary>
        private KardexCustomerModel LoadKardexCustomer(DbDataReader dr)
        {
            KardexCustomerModel model = new KardexCustomerModel();
            try
            {
                if (dr["TafsilGuid"] != DBNull.Value)
                    model.TafsilGuid = (Guid)dr["TafsilGuid"];

                if (dr["Code"] != DBNull.Value)
                    model.TafsilCode = (long)dr["Code"];

                if (dr["Name"] != DBNull.Value)
                    model.TafsilName = dr["Name"].ToString();

                if (dr["GuidGroup"] != DBNull.Value)
                    model.GroupGuid = (Guid)dr["GuidGroup"];

                if (dr["SD_Debit"] != DBNull.Value)
                    model.PreDebit = (decimal)dr["SD_Debit"];

                if (dr["SD_Credit"] != DBNull.Value)
                    model.PreCredit = (decimal)dr["SD_Credit"];

                if (dr["SD_Sood"] != DBNull.Value)
                    model.PreSood = (decimal)dr["SD_Sood"];

                if (dr["SD_VorodQT"] != DBNull.Value)
                    model.PreVorodQt = (double)dr["SD_VorodQT"];

                if (dr["SD_KhorojQT"] != DBNull.Value)
                    model.PreKhorojQt = (double)dr["SD_KhorojQT"];

                if (dr["SD_BuyQT"] != DBNull.Value)
                    model.PreBuyQt = (double)dr["SD_BuyQT"];

                if (dr["SD_BuyPrice"] != DBNull.Value)
                    model.PreBuySum = (decimal)dr["SD_BuyPrice"];

                if (dr["SD_SellQT"] != DBNull.Value)
                    model.PreSellQt = (double)dr["SD_SellQT"];

                if (dr["SD_SellSum"] != DBNull.Value)
                    model.PreSellSum = (decimal)dr["SD_SellSum"];

                if (dr["SD_BBuyQT"] != DBNull.Value)
                    model.PreBackBuyQt = (double)dr["SD_BBuyQT"];

                if (dr["SD_BBuySum"] != DBNull.Value)
                    model.PreBackBuySum = (decimal)dr["SD_BBuySum"];

                if (dr["SD_BSellQT"] != DBNull.Value)
                    model.PreBackSellQt = (double)dr["SD_BSellQT"];

                if (dr["SD_BSellSum"] != DBNull.Value)
                    model.PreBackSellSum = (decimal)dr["SD_BSellSum"];

                if (dr["DD_Debit"] != DBNull.Value)
                    model.BetweenDebit = (decimal)dr["DD_Debit"];

                if (dr["DD_Credit"] != DBNull.Value)
                    model.BetweenCredit = (decimal)dr["DD_Credit"];

                if (dr["DD_Sood"] != DBNull.Value)
                    model.BetweenSood = (decimal)dr["DD_Sood"];

                if (dr["DD_VorodQT"] != DBNull.Value)
                    model.BetweenVorodQt = (double)dr["DD_VorodQT"];

                if (dr["DD_KhorojQT"] != DBNull.Value)
                    model.BetweenKhorojQt = (double)dr["DD_KhorojQT"];

                if (dr["DD_BuyQT"] != DBNull.Value)
                    model.BetweenBuyQt = (double)dr["DD_BuyQT"];

                if (dr["DD_BuyPrice"] != DBNull.Value)
                    model.BetweenBuySum = (decimal)dr["DD_BuyPrice"];

                if (dr["DD_SellQT"] != DBNull.Value)
                    model.BetweenSellQt = (double)dr["DD_SellQT"];

                if (dr["DD_SellSum"] != DBNull.Value)
                    model.BetweenSellSum = (decimal)dr["DD_SellSum"];

                if (dr["DD_BBuyQT"] != DBNull.Value)
                    model.BetweenBackBuyQt = (double)dr["DD_BBuyQT"];

                if (dr["DD_BBuySum"] != DBNull.Value)
                    model.BetweenBackBuySum = (decimal)dr["DD_BBuySum"];

                if (dr["DD_BSellQT"] != DBNull.Value)
                    model.BetweenBackSellQt = (double)dr["DD_BSellQT"];

                if (dr["DD_BSellSum"] != DBNull.Value)
                    model.BetweenBackSellSum = (decimal)dr["DD_BSellSum"];

                if (dr["ED_Debit"] != DBNull.Value)
                    model.AfterDebit = (decimal)dr["ED_Debit"];

                if (dr["ED_Credit"] != DBNull.Value)
                    model.AfterCredit = (decimal)dr["ED_Credit"];

                if (dr["ED_Sood"] != DBNull.Value)
                    model.AfterSood = (decimal)dr["ED_Sood"];

                if (dr["ED_VorodQT"] != DBNull.Value)
                    model.AfterVorodQt = (double)dr["ED_VorodQT"];

                if (dr["ED_KhorojQT"] != DBNull.Value)
                    model.AfterKhorojQt = (double)dr["ED_KhorojQT"];

                if (dr["ED_BuyQT"] != DBNull.Value)
                    model.AfterBuyQt = (double)dr["ED_BuyQT"];

                if (dr["ED_BuyPrice"] != DBNull.Value)
                    model.AfterBuySum = (decimal)dr["ED_BuyPrice"];

                if (dr["ED_SellQT"] != DBNull.Value)
                    model.AfterSellQt = (double)dr["ED_SellQT"];

                if (dr["ED_SellSum"] != DBNull.Value)
                    model.AfterSellSum = (decimal)dr["ED_SellSum"];

                if (dr["ED_BBuyQT"] != DBNull.Value)
                    model.AfterBackBuyQt = (double)dr["ED_BBuyQT"];

                if (dr["ED_BBuySum"] != DBNull.Value)
                    model.AfterBackBuySum = (decimal)dr["ED_BBuySum"];

                if (dr["ED_BSellQT"] != DBNull.Value)
                    model.AfterBackSellQt = (double)dr["ED_BSellQT"];

                if (dr["ED_BSellSum"] != DBNull.Value)
                    model.AfterBackSellSum = (decimal)dr["ED_BSellSum"];

                if (dr["Debit"] != DBNull.Value)
                    model.Debit = (decimal)dr["Debit"];

                if (dr["Credit"] != DBNull.Value)
                    model.Credit = (decimal)dr["Credit"];

                if (dr["Sood"] != DBNull.Value)
                    model.Sood = (decimal)dr["Sood"];

                if (dr["VorodQT"] != DBNull.Value)
                    model.VorodQt = (double)dr["VorodQT"];

                if (dr["KhorojQT"] != DBNull.Value)
                    model.KhorojQt = (double)dr["KhorojQT"];

                // RemQT has no SD_, DD_ or ED_ counterpart in this mapping; only the unprefixed
                // group carries it.
                if (dr["RemQT"] != DBNull.Value)
                    model.RemQt = (double)dr["RemQT"];

                if (dr["BuyQT"] != DBNull.Value)
                    model.BuyQt = (double)dr["BuyQT"];

                if (dr["BuyPrice"] != DBNull.Value)
                    model.BuySum = (decimal)dr["BuyPrice"];

                if (dr["SellQT"] != DBNull.Value)
                    model.SellQt = (double)dr["SellQT"];

                if (dr["SellSum"] != DBNull.Value)
                    model.SellSum = (decimal)dr["SellSum"];

                if (dr["BBuyQT"] != DBNull.Value)
                    model.BackBuyQt = (double)dr["BBuyQT"];

                if (dr["BBuySum"] != DBNull.Value)
                    model.BackBuySum = (decimal)dr["BBuySum"];

                if (dr["BSellQT"] != DBNull.Value)
                    model.BackSellQt = (double)dr["BSellQT"];

                if (dr["BSellSum"] != DBNull.Value)
                    model.BackSellSum = (decimal)dr["BSellSum"];
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return model;
        }
        /// <summary>
        /// Maps one sp_Acc_Kardex_Sum row into a KardexViewModel created with the caller's rounding
        /// digit. The columns form Pre, Between and After groups of the same measures, plus
        /// product, depot and unit data, three extra unit triples, eight Sell values and three Buy
        /// values. Each column is copied only when it is not DBNull.
        /// </summary>
        private KardexViewModel LoadDataModel(DbDataReader dr, short digitForRound)
        {
            try
            {
                KardexViewModel resModel = new KardexViewModel(digitForRound);
                if (dr["ProductGuid"] != DBNull.Value)
                    resModel.ProductGuid = (Guid)dr["ProductGuid"];
                if (dr["DepotGuid"] != DBNull.Value)
                    resModel.DepotGuid = (Guid)dr["DepotGuid"];
                if (dr["PrdName"] != DBNull.Value)
                    resModel.ProductName = dr["PrdName"].ToString();

                if (dr["PrdCode"] != DBNull.Value)
                    resModel.ProductCode = dr["PrdCode"].ToString();

                // OrderPoint is unboxed as decimal first and then converted, because a boxed
                // decimal cannot be unboxed straight to double.
                if (dr["OrderPoint"] != DBNull.Value)
                    resModel.ProductOrderPoint = (double)(decimal)dr["OrderPoint"];

                if (dr["DepotName"] != DBNull.Value)
                    resModel.DepotName = dr["DepotName"].ToString();

                if (dr["VahedName"] != DBNull.Value)
                    resModel.ProductVahedName = dr["VahedName"].ToString();

                // Quantity columns in all three groups are unboxed directly as double, and prices
                // and sums as decimal, so the procedure's column types must match exactly.
                if (dr["PreVorodQt"] != DBNull.Value)
                    resModel.PreVorrodQt = (double)dr["PreVorodQt"];

                if (dr["PreKhorojQt"] != DBNull.Value)
                    resModel.PreKhoroojQt = (double)dr["PreKhorojQt"];

                if (dr["PreRemUnitPrice"] != DBNull.Value)
                    resModel.PreRemUnitPrice = (decimal)dr["PreRemUnitPrice"];

                if (dr["PreDiscount"] != DBNull.Value)
                    resModel.PreDiscount = (decimal)dr["PreDiscount"];

                if (dr["PreTotalSood"] != DBNull.Value)
                    resModel.PreTotalSood = (decimal)dr["PreTotalSood"];

                if (dr["PreRemTotalPrice"] != DBNull.Value)
                    resModel.PreRemTotalPrice = (decimal)dr["PreRemTotalPrice"];

                if (dr["PreVisitorPrice"] != DBNull.Value)
                    resModel.PreVisitorPrice = (decimal)dr["PreVisitorPrice"];

                if (dr["PreDate"] != DBNull.Value)
                    resModel.PreDate = (DateTime)dr["PreDate"];

                if (dr["PreVorodSum"] != DBNull.Value)
                    resModel.PreVorrodSum = (decimal)dr["PreVorodSum"];

                if (dr["PreKhorojSum"] != DBNull.Value)
                    resModel.PreKhorojSum = (decimal)dr["PreKhorojSum"];

                if (dr["BetweenVorodQt"] != DBNull.Value)
                    resModel.BetweenVorrodQt = (double)dr["BetweenVorodQt"];

                if (dr["BetweenKhorojQt"] != DBNull.Value)
                    resModel.BetweenKhoroojQt = (double)dr["BetweenKhorojQt"];

                if (dr["BetweenRemUnitPrice"] != DBNull.Value)
                    resModel.BetweenRemUnitPrice = (decimal)dr["BetweenRemUnitPrice"];

                if (dr["BetweenDiscount"] != DBNull.Value)
                    resModel.BetweenDiscount = (decimal)dr["BetweenDiscount"];

                if (dr["BetweenTotalSood"] != DBNull.Value)
                    resModel.BetweenTotalSood = (decimal)dr["BetweenTotalSood"];

                if (dr["BetweenRemTotalPrice"] != DBNull.Value)
                    resModel.BetweenRemTotalPrice = (decimal)dr["BetweenRemTotalPrice"];

                if (dr["BetweenVisitorPrice"] != DBNull.Value)
                    resModel.BetweenVisitorPrice = (decimal)dr["BetweenVisitorPrice"];

                if (dr["BetweenDate"] != DBNull.Value)
                    resModel.BetweenDate = (DateTime)dr["BetweenDate"];

                if (dr["BetweenVorodSum"] != DBNull.Value)
                    resModel.BetweenVorrodSum = (decimal)dr["BetweenVorodSum"];

                if (dr["BetweenKhorojSum"] != DBNull.Value)
                    resModel.BetweenKhorojSum = (decimal)dr["BetweenKhorojSum"];

                if (dr["AfterVorodQt"] != DBNull.Value)
                    resModel.AfterVorrodQt = (double)dr["AfterVorodQt"];

                if (dr["AfterKhorojQt"] != DBNull.Value)
                    resModel.AfterKhoroojQt = (double)dr["AfterKhorojQt"];

                if (dr["AfterRemUnitPrice"] != DBNull.Value)
                    resModel.AfterRemUnitPrice = (decimal)dr["AfterRemUnitPrice"];

                if (dr["AfterDiscount"] != DBNull.Value)
                    resModel.AfterDiscount = (decimal)dr["AfterDiscount"];

                if (dr["AfterTotalSood"] != DBNull.Value)
                    resModel.AfterTotalSood = (decimal)dr["AfterTotalSood"];

                if (dr["AfterRemTotalPrice"] != DBNull.Value)
                    resModel.AfterRemTotalPrice = (decimal)dr["AfterRemTotalPrice"];

                if (dr["AfterVisitorPrice"] != DBNull.Value)
                    resModel.AfterVisitorPrice = (decimal)dr["AfterVisitorPrice"];

                if (dr["AfterDate"] != DBNull.Value)
                    resModel.AfterDate = (DateTime)dr["AfterDate"];

                if (dr["AfterVorodSum"] != DBNull.Value)
                    resModel.AfterVorrodSum = (decimal)dr["AfterVorodSum"];

                if (dr["AfterKhorojSum"] != DBNull.Value)
                    resModel.AfterKhorojSum = (decimal)dr["AfterKhorojSum"];


                // SanadType is unboxed straight to Document, which works only when the column's
                // boxed type matches the enum's underlying type. LoadDataLinkedModel and
                // LoadDataConflictRecord convert the same column in different ways.
                if (dr["SanadType"] != DBNull.Value)
                    resModel.AsType = (PacketParser.Entities.Document)dr["SanadType"];

                if (dr["V2Guid"] != DBNull.Value)
                    resModel.ProductV2Guid = (Guid)dr["V2Guid"];

                if (dr["V2Qt"] != DBNull.Value)
                    resModel.ProductV2Qt = (decimal)dr["V2Qt"];

                if (dr["V2Name"] != DBNull.Value)
                    resModel.ProductV2Name = dr["V2Name"].ToString();

                if (dr["V3Guid"] != DBNull.Value)
                    resModel.ProductV3Guid = (Guid)dr["V3Guid"];

                if (dr["V3Qt"] != DBNull.Value)
                    resModel.ProductV3Qt = (decimal)dr["V3Qt"];

                if (dr["V3Name"] != DBNull.Value)
                    resModel.ProductV3Name = dr["V3Name"].ToString();

                if (dr["V4Guid"] != DBNull.Value)
                    resModel.ProductV4Guid = (Guid)dr["V4Guid"];

                if (dr["V4Qt"] != DBNull.Value)
                    resModel.ProductV4Qt = (decimal)dr["V4Qt"];

                if (dr["V4Name"] != DBNull.Value)
                    resModel.ProductV4Name = dr["V4Name"].ToString();

                if (dr["Sell1"] != DBNull.Value)
                    resModel.Sell1 = (decimal)dr["Sell1"];

                if (dr["Sell2"] != DBNull.Value)
                    resModel.Sell2 = (decimal)dr["Sell2"];

                if (dr["Sell3"] != DBNull.Value)
                    resModel.Sell3 = (decimal)dr["Sell3"];

                if (dr["Sell4"] != DBNull.Value)
                    resModel.Sell4 = (decimal)dr["Sell4"];

                if (dr["Sell5"] != DBNull.Value)
                    resModel.Sell5 = (decimal)dr["Sell5"];

                if (dr["Sell6"] != DBNull.Value)
                    resModel.Sell6 = (decimal)dr["Sell6"];

                if (dr["Sell7"] != DBNull.Value)
                    resModel.Sell7 = (decimal)dr["Sell7"];

                if (dr["Sell8"] != DBNull.Value)
                    resModel.Sell8 = (decimal)dr["Sell8"];

                if (dr["Buy1"] != DBNull.Value)
                    resModel.Buy1 = (decimal)dr["Buy1"];

                if (dr["Buy2"] != DBNull.Value)
                    resModel.Buy2 = (decimal)dr["Buy2"];

                if (dr["Buy3"] != DBNull.Value)
                    resModel.Buy3 = (decimal)dr["Buy3"];
                // ProductType must arrive as an int; it is unboxed as int and then converted to
                // EnProductType.
                if (dr["ProductType"] != DBNull.Value)
                    resModel.ProductType = (EnProductType)(int)dr["ProductType"];

                return resModel;

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        /// <summary>
        /// Maps one sp_Kardex_LinkSellToBackSell row into a KardexLinkedOrder. KhorojQT, UnitPrice
        /// and RemTotalPrice fill the sell quantity, unit price and total price, while SanadGuid
        /// and SanadType become the order's GUID and type.
        /// </summary>
        private KardexLinkedOrder LoadDataLinkedModel(DbDataReader dr)
        {
            try
            {
                KardexLinkedOrder model = new KardexLinkedOrder();

                if (dr["ID2"] != DBNull.Value)
                    model.Id2 = dr["ID2"].ToString();

                if (dr["DateM"] != DBNull.Value)
                    model.DateM = (DateTime)dr["DateM"];

                if (dr["Description"] != DBNull.Value)
                    model.Description = dr["Description"].ToString();

                if (dr["KhorojQT"] != DBNull.Value)
                    model.SellQuantity = (decimal)dr["KhorojQT"];

                if (dr["UnitPrice"] != DBNull.Value)
                    model.SellUnitPrice = (decimal)dr["UnitPrice"];

                if (dr["RemTotalPrice"] != DBNull.Value)
                    model.SellTotalPrice = (decimal)dr["RemTotalPrice"];

                if (dr["DetailGuid"] != DBNull.Value)
                    model.DetailGuid = (Guid)dr["DetailGuid"];

                if (dr["SanadGuid"] != DBNull.Value)
                    model.OrderGuid = (Guid)dr["SanadGuid"];

                // SanadType is unboxed as short, widened to int and cast to Document, so this
                // column must arrive as a short; a number matching no enum member is kept as is.
                if (dr["SanadType"] != DBNull.Value)
                    model.OrderType = (Document)(int)(short)dr["SanadType"];

                if (dr["ProductGuid"] != DBNull.Value)
                    model.ProductGuid = (Guid)dr["ProductGuid"];

                if (dr["BackSellQuantity"] != DBNull.Value)
                    model.BackSellQuantity = (decimal)dr["BackSellQuantity"];

                // GetAllLinkSellAsync filters on this value. A DBNull here leaves the model's
                // default in place, and that default then decides whether the row survives the
                // filter.
                if (dr["RemainQuantity"] != DBNull.Value)
                    model.RemainQuantity = (decimal)dr["RemainQuantity"];

                if (dr["V2Guid"] != DBNull.Value)
                    model.V2Guid = (Guid)dr["V2Guid"];

                if (dr["V2Qt"] != DBNull.Value)
                    model.V2Quantity = (decimal)dr["V2Qt"];

                if (dr["Avarez"] != DBNull.Value)
                    model.Avarez = (decimal)dr["Avarez"];

                if (dr["Discount"] != DBNull.Value)
                    model.Discount = (decimal)dr["Discount"];

                if (dr["Tax"] != DBNull.Value)
                    model.Tax = (decimal)dr["Tax"];

                return model;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        /// <summary>
        /// Maps one sp_Acc_Kardex_Conflict row into a KardexConflictRecord that carries two unit
        /// prices for the same row: RemUnitPrice_trust as TrustUnitPrice and RemUnitPrice_Current
        /// as CurrentUnitPrice.
        /// </summary>
        private KardexConflictRecord LoadDataConflictRecord(DbDataReader dr)
        {
            try
            {
                KardexConflictRecord model = new KardexConflictRecord();
                if (dr["ProductName"] != DBNull.Value)
                    model.ProductName = dr["ProductName"].ToString();

                if (dr["ProductCode"] != DBNull.Value)
                    model.ProductCode = dr["ProductCode"].ToString();

                // Convert.ToInt32 accepts any numeric column type, so this loader, unlike the
                // other two that read SanadType, does not depend on how the column is stored.
                if (dr["SanadType"] != DBNull.Value)
                    model.SanadType = (Document)Convert.ToInt32(dr["SanadType"]);

                if (dr["SanadGuid"] != DBNull.Value)
                    model.SanadGuid = (Guid)dr["SanadGuid"];

                // ID2 is read as text and parsed to an int, whereas LoadDataLinkedModel keeps the
                // same column as a string.
                if (dr["ID2"] != DBNull.Value)
                    model.Id2 = dr["ID2"].ToString().ParseToInt();

                if (dr["DateM"] != DBNull.Value)
                    model.DateM = (DateTime)dr["DateM"];

                if (dr["RemUnitPrice_trust"] != DBNull.Value)
                    model.TrustUnitPrice = (decimal)dr["RemUnitPrice_trust"];

                if (dr["RemUnitPrice_Current"] != DBNull.Value)
                    model.CurrentUnitPrice = (decimal)dr["RemUnitPrice_Current"];

                if (dr["ProductGuid"] != DBNull.Value)
                    model.ProductGuid = (Guid)dr["ProductGuid"];

                if (dr["DepotGuid"] != DBNull.Value)
                    model.DepotGuid = (Guid)dr["DepotGuid"];

                return model;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
    }
}
