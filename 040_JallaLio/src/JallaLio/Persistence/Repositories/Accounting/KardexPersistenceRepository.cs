/*
 * Reads and refreshes per-product, per-depot stock movement data, mostly through stored procedures
 * and once through a LINQ query, and turns the result rows into report models. Each public method
 * gets a context from dbContext.GetContextAsync(tranName), runs one command, and in its finally
 * block disposes that context only when tranName is empty; with a name the context is left open
 * for the caller. The write methods (ProgressRemAsync, FillAsync, SaveAsync) return failures
 * inside a ReturnedSaveFuncInfo, while the read methods log and rethrow. The private Load* methods
 * each turn the reader's current row into one model, skipping DBNull columns. FillAsync serializes
 * refreshes made without a transaction name through the shared KardexRefreshSemaphore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Entities.Accounting;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Business.Global;
using PacketParser;
using PacketParser.Access;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;
using System.Data.Common;
using System.Data.SqlClient;
using JallaLio.AssistanceClasses.Locks;
using EntityCache;
using PacketParser.BusinessLayer.Constants;

namespace JallaLio.Persistence.Repositories.Accounting
{
    /// <summary>
    /// Repository for stock-ledger rows and the reports built from them. It declares no fields of
    /// its own: dbContext, ContextGuid and KardexRefreshSemaphore all come from
    /// KardexPersistenceRepositoryBase. Every override below follows the same outline: get a
    /// context for tranName, send typed SqlParameters to a named procedure, map or collect the
    /// result, and release the context only when this method owns it, that is, when tranName is
    /// empty.
    /// </summary>
    internal class KardexPersistenceRepository : KardexPersistenceRepositoryBase
    {
        #region ctor

        /// <summary>
        /// The constructor adds nothing of its own. All the state used by the methods below is
        /// reached through members of the base class, which receives the context holder here.
        /// </summary>
        internal KardexPersistenceRepository(ContextHolder context) : base(context)
        {
        }

        #endregion

        #region override

        /// <summary>
        /// Runs sp_acc_kardex_UpdatePrdocustWithOneDepot for one product in one depot. A
        /// transaction name is mandatory. The procedure's result and any exception go into the
        /// returned ReturnedSaveFuncInfo, so callers must inspect that object instead of relying on
        /// try/catch.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> ProgressRemAsync(Guid prdGuid, Guid dptGuid, CancellationToken token, string tranName)
        {
            // The check runs before any context is requested or any monitoring starts. An empty
            // name therefore fails at once with a plain Exception, unlike SaveAsync, which throws
            // ArgumentNullException for the same case.
            if (string.IsNullOrEmpty(tranName))
            {
                throw new Exception("tranName is null or empty!!");
            }
            // This call sits outside the try block, so a failure to obtain the context propagates
            // straight to the caller instead of being collected in the returned object.
            Acc_ModelContext context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);

            using JaegerMonitor jm = new JaegerMonitor(
                methodName: nameof(ProgressRemAsync),
                filePath: @"Persistence\Repositories\Accounting\KardexPersistenceRepository.cs");

            // This object collects every outcome of the call. The caller gets it back even when
            // the procedure failed.
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // The Guids are sent as typed SqlParameter values rather than being spliced into
                // the command text. The exec string built in the log message below only mirrors
                // them for diagnostics.
                List<SqlParameter> prms = new List<SqlParameter>
                {
                    new SqlParameter("@PrdGuid", prdGuid),
                    new SqlParameter("@DptGuid", dptGuid)
                };

                // tranName is passed along with the command, the same name that selected the
                // context. The procedure's outcome is added to ret and not examined here.
                ret.AddReturnedValue(await context.ExecuteNoneQueryAsync("sp_acc_kardex_UpdatePrdocustWithOneDepot", prms, tranName, token));
            }
            catch (Exception exp)
            {
                Exception exp2 = exp;
                // The message rebuilds a runnable exec statement with both Guids, so the failing
                // call can be repeated by hand. It also records the context state:
                // context?.IsDisposed ?? true reports a null context as disposed, so a null
                // context logs ContextIsNull:True and contextIsDisposed:True.
                Log.Error(exp2,
                    $"exec sp_acc_kardex_UpdatePrdocustWithOneDepot @PrdGuid='{prdGuid}',@DptGuid='{dptGuid}'\r\n" +
                    $"ContextIsNull:{context == null}\r\n" +
                    $"contextIsDisposed:{context?.IsDisposed ?? true}\r\n" +
                    $"tranName:{tranName}\r\n" +
                    $"innerException:{exp?.InnerException?.Message}");

                // The exception is stored in ret instead of being rethrown, so the method still
                // returns normally after a database failure.
                ret.AddReturnedValue(exp);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync();
                }
            }
            return ret;
        }

        /// <summary>
        /// Runs sp_Acc_Kardex_FillAll, optionally narrowed by document Guid, document type and a
        /// new date. Without a transaction name the call owns its context and waits on
        /// KardexRefreshSemaphore, so such refreshes run one at a time. With a name it uses the
        /// caller's context and does not touch the semaphore. Errors are returned in the result,
        /// not thrown.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> FillAsync(Guid? sanadGuid, Document? sanadType,
            DateTime? newDate, CancellationToken token, string tranName)
        {
            using JaegerMonitor jm = new JaegerMonitor(
                methodName: nameof(FillAsync),
                filePath: @"Persistence\Repositories\Accounting\KardexPersistenceRepository.cs");

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            // The context starts as null so the finally block can tell whether one was ever
            // obtained. If the wait or GetContextAsync fails, only Release runs there.
            Acc_ModelContext context = null;

            try
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    // Only calls without a transaction name take the semaphore. The matching
                    // Release in finally is guarded by the same condition, so each wait is paired
                    // with exactly one release and calls inside a caller's transaction never block
                    // here.
                    await KardexRefreshSemaphore.WaitAsync();
                }

                // The second argument evaluates to 1,800,000. The other context requests in this
                // class pass no such value, so this refresh is given a much larger allowance than
                // the plain reads.
                context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName, 30 * 60 * 1000);
                List<SqlParameter> prms = new List<SqlParameter>();

                // Each optional filter is added only when it has a value. A missing filter is not
                // sent at all, rather than sent as NULL, so calling with all three null sends an
                // empty parameter list.
                if (sanadGuid.HasValue) prms.Add(new SqlParameter("@SanadGuid", sanadGuid));
                // The Document enum is converted to short before it is wrapped. ADO.NET infers
                // SqlDbType.SmallInt from an Int16 value, so the type goes over as a smallint.
                if (sanadType.HasValue) prms.Add(new SqlParameter("@SanadType", (short)sanadType.Value));
                if (newDate.HasValue) prms.Add(new SqlParameter("@newDate", newDate));

                // commandTimeout is 30 * 60 = 1800. If it is applied as an ADO.NET CommandTimeout,
                // which counts seconds, this gives the procedure thirty minutes.
                ret.AddReturnedValue(await context.ExecuteNoneQueryAsync("sp_Acc_Kardex_FillAll", prms, tranName, token, commandTimeout: 30 * 60));
            }
            catch (Exception exp)
            {
                // The exception is logged with an empty message and then stored in ret instead of
                // being thrown.
                Log.Error(exp, "");
                ret.AddReturnedValue(exp);
            }
            finally
            {
                // The disposal and the release share this condition with the wait above. The
                // context is disposed before the semaphore is released, so the next queued refresh
                // only starts once this context is gone.
                if (string.IsNullOrEmpty(tranName))
                {
                    if (context != null) await context.DisposeAsync();
                    KardexRefreshSemaphore.Release();
                }
            }
            return ret;
        }

        /// <summary>
        /// Writes one ledger row built from a KardexBusiness item, then runs sp_Acc_Kardex_Update
        /// for the same product, depot and date. It must run inside a named transaction and never
        /// disposes the context, which belongs to the caller.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> SaveAsync(KardexBusiness item, short TryCount, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                // A null or empty name is rejected before any work is done. Because of this, every
                // context this method uses belongs to an outer transaction.
                throw new ArgumentNullException(nameof(tranName));
            }
            using JaegerMonitor jm = new JaegerMonitor(
                methodName: nameof(SaveAsync),
                filePath: @"Persistence\Repositories\Accounting\KardexPersistenceRepository.cs");

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                // Unlike ProgressRemAsync, the context is requested inside the try block, so a
                // failure here is logged and returned in ret.
                Acc_ModelContext dbcontext = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);

                // MapToDatabase.MapAsync converts the business item into the database entity for
                // this repository's ContextGuid. The third argument is passed as null.
                Kardex temp = await MapToDatabase.MapAsync(this.ContextGuid, item, null, tranName, token);

                // Every row written through this method is stored with Invalidated set to true,
                // whatever value the mapped entity carried.
                temp.Invalidated = true;

                // The four values ProductGuid, DepotGuid, DateM and DetailGuid are passed as the
                // row's key values, in this order. Any change to the order or to the set of values
                // must match what AddOrUpdateAsync expects for Kardex.
                ret.AddReturnedValue(await dbcontext.AddOrUpdateAsync(temp,
                    new object[] { temp.ProductGuid, temp.DepotGuid, temp.DateM, temp.DetailGuid }));

                // The procedure receives the product, depot and date of the row just written, but
                // not its DetailGuid.
                List<SqlParameter> prms = new List<SqlParameter>
                {
                    new SqlParameter("@prdGuid", temp.ProductGuid),
                    new SqlParameter("@depotGuid", temp.DepotGuid),
                    new SqlParameter("@dateM", temp.DateM)
                };

                // This runs only after the upsert has completed without throwing, under the same
                // tranName. If the upsert throws, the procedure is skipped and ret holds the
                // exception. If both calls run, both outcomes are added to the same ret.
                ret.AddReturnedValue(await dbcontext.ExecuteNoneQueryAsync("sp_Acc_Kardex_Update", prms, tranName, token));
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                ret.AddReturnedValue(exp);
            }
            return ret;
        }

        /// <summary>
        /// Builds the stock summary rows from sp_Acc_Kardex_Sum for a date range. Each row is given
        /// the access entry that the current cashier's user has for the row's product group.
        /// Cancellation yields null instead of a partial list; any other error is logged and
        /// rethrown.
        /// </summary>
        public override async Task<List<KardexViewModel>> GetAllViewModelAsync(CancellationToken token,
            DateTime? date1,
            DateTime? date2, bool GardeshManfi, bool NoghteSegaresh, string tranName)
        {
            using JaegerMonitor jm = new JaegerMonitor(
                methodName: nameof(GetAllViewModelAsync),
                filePath: @"Persistence\Repositories\Accounting\KardexPersistenceRepository.cs");

            List<KardexViewModel> list = new List<KardexViewModel>();
            // The context is obtained before the try block, so an error here escapes without being
            // logged by this method.
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);

            try
            {
                // An open range is closed with fixed bounds: a null date1 becomes a date far in
                // the past and a null date2 a date far ahead. Passing (null, null) therefore asks
                // for effectively the whole ledger.
                if (!date1.HasValue) date1 = new DateTime(1900, 1, 1);
                if (!date2.HasValue) date2 = new DateTime(2099, 1, 1);

                // The access list starts empty. It stays empty when there is no current cashier or
                // the cashier has no user, and then every row gets a null access entry.
                List<clsKardexAccess> kardexAccessList = new List<clsKardexAccess>();
                CashierBusiness cashier = await CashierBusiness.GetCurrentCashierAsync(this.ContextGuid, token);
                if (cashier != null)
                {
                    UserAccBusiness user = await cashier.GetUserAsync(token, tranName);
                    if (user != null)
                    {
                        // The user's list is used directly. Every row looks up its product group
                        // in it.
                        kardexAccessList = user.UserAccess.KardexAccessList;
                    }
                }

                // NoghteSegaresh is sent under the name @NoghteSefaresh; the procedure parameter
                // name is what binds, not the C# name. Both bools go over as bit values.
                List<SqlParameter> prms = new List<SqlParameter>
                {
                    new SqlParameter("@NoghteSefaresh", NoghteSegaresh),
                    new SqlParameter("@GardeshManfi", GardeshManfi),
                    new SqlParameter("@Date1", date1),
                    new SqlParameter("@Date2", date2)
                };

                // The using block disposes the reader before the finally block disposes the
                // context.
                using (DbDataReader dr = await context.ExecuteReaderAsync("sp_Acc_Kardex_Sum", prms, tranName, token))
                {
                    while (await dr.ReadAsync())
                    {
                        // The token is checked once per row. Cancellation returns null and
                        // discards the rows already read, and the finally block still disposes an
                        // owned context. ReadAsync itself is called without the token here.
                        if (token.IsCancellationRequested)
                        {
                            return null;
                        }

                        // Each row becomes one model. A mapping error is rethrown by LoadDataModel
                        // and aborts the whole read.
                        list.Add(LoadDataModel(dr, kardexAccessList));
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation raised as an exception, for example from ExecuteReaderAsync, which
                // receives the token, also becomes a null result instead of an exception.
                list = null;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                // Any other failure is rethrown after logging, so callers see the original
                // exception.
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

       
        /// <summary>
        /// Returns one KardexCustomerModel per row of sp_KardexCustomer_GardeshBetween for a
        /// required date range. Errors, including cancellation raised as an exception, are logged
        /// and rethrown. A cancellation noticed between rows returns null.
        /// </summary>
        public override async Task<List<KardexCustomerModel>> GetAllCustomerGardeshBetweenAsync(CancellationToken token, DateTime date1, DateTime date2, string tranName)
        {
            using JaegerMonitor jm = new JaegerMonitor(
                methodName: nameof(GetAllCustomerGardeshBetweenAsync),
                filePath: @"Persistence\Repositories\Accounting\KardexPersistenceRepository.cs");

            List<KardexCustomerModel> list = new List<KardexCustomerModel>();

            // As in the other readers, the context is requested outside the try block, so a
            // failure to get it is not logged here.
            var context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
            try
            {
                List<SqlParameter> prms = new List<SqlParameter>
                {
                    new SqlParameter("@Date1", date1),
                    new SqlParameter("@Date2", date2)
                };

                using (DbDataReader dr =
                    await context.ExecuteReaderAsync("sp_KardexCustomer_GardeshBetween", prms, tranName, token))
                {
                    // ReadAsync receives the token here. Any OperationCanceledException it throws
                    // is not handled separately: it reaches the general catch, is logged and is
                    // rethrown, unlike GetAllViewModelAsync, which turns it into null.
                    while (await dr.ReadAsync(token))
                    {
                        // A cancellation seen between rows returns null, not the rows already
                        // collected.
                        if (token.IsCancellationRequested)
                        {
                            return null;
                        }
                        list.Add(LoadKardexCustomer(dr));
                    }
                    // The reader is closed explicitly and then disposed again at the end of the
                    // using block.
                    dr.Close();
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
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

        /// <summary>
        /// Runs sp_Kardex_GetAllTajmieeProduct with a filter built from a TajmieeProductFilter and
        /// maps each row into a KardexTajmieReportBusiness. Optional filters are sent only when
        /// set, and a list of selected numbers is first stored separately and referred to by id.
        /// </summary>
        public override async Task<List<KardexTajmieReportBusiness>> GetAllTajmieProductAsync(CancellationToken token, TajmieeProductFilter filter, string tranName)
        {
            using JaegerMonitor jm = new JaegerMonitor(
                methodName: nameof(GetAllTajmieProductAsync),
                filePath: @"Persistence\Repositories\Accounting\KardexPersistenceRepository.cs");

            List<KardexTajmieReportBusiness> list = new List<KardexTajmieReportBusiness>();

            // The context is not cast here, because only the reader and dispose calls of the
            // returned object are used.
            var context = await dbContext.GetContextAsync(tranName);
            try
            {
                // The fourteen range bounds and Type are always sent, even when the filter leaves
                // them at their defaults. Type is converted to short.
                List<SqlParameter> @params = new List<SqlParameter>
                {
                    new SqlParameter("@discount1", filter.Discount1),
                    new SqlParameter("@discount2", filter.Discount2),
                    new SqlParameter("@sum1", filter.Sum1),
                    new SqlParameter("@sum2", filter.Sum2),
                    new SqlParameter("@price1", filter.Price1),
                    new SqlParameter("@price2", filter.Price2),
                    new SqlParameter("@visitorPrice1", filter.VisitorPrice1),
                    new SqlParameter("@visitorPrice2", filter.VisitorPrice2),
                    new SqlParameter("@number1", filter.Number1),
                    new SqlParameter("@number2", filter.Number2),
                    new SqlParameter("@tax1", filter.Tax1),
                    new SqlParameter("@tax2", filter.Tax2),
                    new SqlParameter("@avarez1", filter.Avarez1),
                    new SqlParameter("@avarez2", filter.Avarez2),
                    new SqlParameter("@Type", (short)filter.Type)
                };

                // The dates are added only when they are present.
                if (filter.Date1 != null) @params.Add(new SqlParameter("@Date1", filter.Date1));
                if (filter.Date2 != null) @params.Add(new SqlParameter("@Date2", filter.Date2));
                // The string "%%" is treated as no filter, the same as null or empty. Any other
                // text is sent exactly as given; no wildcards are added here.
                if (!string.IsNullOrEmpty(filter.RowDescription) && filter.RowDescription != "%%") @params.Add(new SqlParameter("@rowDesc", filter.RowDescription));
                if (!string.IsNullOrEmpty(filter.Description) && filter.Description != "%%") @params.Add(new SqlParameter("@desc", filter.Description));

                // For each of the six Guid filters, both null and Guid.Empty mean no filter. An
                // empty Guid can therefore never be used to select anything. Each filter is added
                // on its own, independently of the others.
                if (filter.CashierGuid != null && filter.CashierGuid != Guid.Empty)
                    @params.Add(new SqlParameter("@cashierGuid", filter.CashierGuid));
                if (filter.TafsilGuid != null && filter.TafsilGuid != Guid.Empty)
                    @params.Add(new SqlParameter("@tafsilGuid", filter.TafsilGuid));

                if (filter.CustomerSelectedListGuid != null && filter.CustomerSelectedListGuid != Guid.Empty)
                    @params.Add(new SqlParameter("@selectedCusListGuid", filter.CustomerSelectedListGuid));

                if (filter.ProductSelectedListGuid != null && filter.ProductSelectedListGuid != Guid.Empty)
                    @params.Add(new SqlParameter("@selectedPrdListGuid", filter.ProductSelectedListGuid));

                if (filter.ProductGroupGuid != null && filter.ProductGroupGuid != Guid.Empty)
                    @params.Add(new SqlParameter("@prdGroupGuid", filter.ProductGroupGuid));

                if (filter.CustomerGroupGuid != null && filter.CustomerGroupGuid != Guid.Empty)
                    @params.Add(new SqlParameter("@cusGroupGuid", filter.CustomerGroupGuid));

                if (filter.VisitorGuid != null && filter.VisitorGuid != Guid.Empty)
                    @params.Add(new SqlParameter("@visitorGuid", filter.VisitorGuid));

                // A non-empty list of selected numbers is not sent directly. It is saved first
                // under the same tranName, and the value returned by that save goes to the
                // procedure as @refId.
                if (filter.SelectedNumbers != null && filter.SelectedNumbers.Count > 0)
                {
                    // The cache's Source is read and the result discarded, so only the effect of
                    // the getter matters here.
                    _ = EntityCache.ClsCache.GetCache(ContextGuid).Source;
                    var t = await StimulQueryBusiness.SaveAsync(this.ContextGuid, filter.SelectedNumbers, token, tranName);
                    // If saving the numbers fails, the report procedure never runs and the caller
                    // receives the still-empty list, which looks the same as a report with no
                    // rows. The finally block still disposes an owned context.
                    if (t.HasError) return list;
                    @params.Add(new SqlParameter("@refId", t.value));
                }

                using (DbDataReader dr =
                    await context.ExecuteReaderAsync("sp_Kardex_GetAllTajmieeProduct", @params, tranName, token))
                {
                    while (await dr.ReadAsync(token))
                    {
                        // Same rule as the other readers: a cancellation noticed between rows
                        // returns null instead of a partial list.
                        if (token.IsCancellationRequested)
                        {
                            return null;
                        }

                        list.Add(LoadKardexTajmieProduct(dr));
                    }
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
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

        /// <summary>
        /// Runs sp_Kardex_RPT_GardeshBetween for a required date range and maps each row with
        /// LoadKardexGaedeshProduct into the same report type that GetAllTajmieProductAsync
        /// returns.
        /// </summary>
        public override async Task<List<KardexTajmieReportBusiness>> GetAllGardeshProductAsync(DateTime date1, DateTime date2, CancellationToken token, string tranName)
        {
            using JaegerMonitor jm = new JaegerMonitor(
                methodName: nameof(GetAllGardeshProductAsync),
                filePath: @"Persistence\Repositories\Accounting\KardexPersistenceRepository.cs");

            List<KardexTajmieReportBusiness> list = new List<KardexTajmieReportBusiness>();

            var context = await dbContext.GetContextAsync(tranName);
            try
            {
                List<SqlParameter> @params = new List<SqlParameter>
                {
                    new SqlParameter("@Date1", date1),
                    new SqlParameter("@Date2", date2)
                };

                using (DbDataReader dr =
                    await context.ExecuteReaderAsync("sp_Kardex_RPT_GardeshBetween", @params, tranName, token))
                {
                    // This loop has no per-row token check, and ReadAsync gets no token. Once rows
                    // start arriving, every row is read; the token only reaches
                    // ExecuteReaderAsync.
                    while (await dr.ReadAsync())
                    {

                        list.Add(LoadKardexGaedeshProduct(dr));
                    }
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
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

        #endregion

        #region Private Method

        /// <summary>
        /// Maps the reader's current row into a KardexViewModel and gives it the access entry for
        /// the row's product group. Columns are looked up by name, so any column missing from the
        /// procedure's result makes the indexer throw. Every failure is logged and rethrown, which
        /// ends the caller's read loop.
        /// </summary>
        private KardexViewModel LoadDataModel(DbDataReader dr, List<clsKardexAccess> accessList)
        {
            try
            {
                // When the group column is NULL the Guid stays Guid.Empty. That value is also used
                // for the access lookup, so an access entry keyed by Guid.Empty would match rows
                // without a group.
                Guid groupGuid = Guid.Empty;
                if (dr["ProductGroupGuid"] != DBNull.Value)
                {
                    groupGuid = (Guid)dr["ProductGroupGuid"];
                }

                // FirstOrDefault picks the first entry whose Guid matches. When the list is null
                // (through ?.) or has no match, the constructor receives null. If the list holds
                // duplicates, the first one wins.
                KardexViewModel model = new KardexViewModel(accessList?.FirstOrDefault(q => q.Guid == groupGuid))
                {
                    ProductGroupGuid = groupGuid
                };
                // Each column is copied only when it is not DBNull; otherwise the property keeps
                // the value set by the constructor. The casts are unboxing casts, so the column's
                // CLR type must match exactly: (Guid) needs uniqueidentifier, (decimal) needs
                // decimal or money, and (double) needs float. An int OrderPoint column, for
                // example, would throw InvalidCastException.
                if (dr["ProductGuid"] != DBNull.Value)
                {
                    model.ProductGuid = (Guid)dr["ProductGuid"];
                }
                if (dr["DepotGuid"] != DBNull.Value)
                {
                    model.DepotGuid = (Guid)dr["DepotGuid"];
                }
                if (dr["PrdName"] != DBNull.Value)
                {
                    model.ProductName = dr["PrdName"].ToString();
                }
                if (dr["PrdCode"] != DBNull.Value)
                {
                    model.ProductCode = dr["PrdCode"].ToString();
                }
                if (dr["OrderPoint"] != DBNull.Value)
                {
                    model.ProductOrderPoint = (decimal)dr["OrderPoint"];
                }
                if (dr["DepotName"] != DBNull.Value)
                {
                    model.DepotName = dr["DepotName"].ToString();
                }
                if (dr["VahedName"] != DBNull.Value)
                {
                    model.ProductVahedName = dr["VahedName"].ToString();
                }
                // Quantity columns are unboxed as double and price and sum columns as decimal.
                // Some property names differ from their columns: PreVorodQt goes to PreVorrodQt
                // and PreKhorojQt to PreKhoroojQt, so renaming either side needs both names
                // checked.
                if (dr["PreVorodQt"] != DBNull.Value)
                {
                    model.PreVorrodQt = (double)dr["PreVorodQt"];
                }
                if (dr["PreKhorojQt"] != DBNull.Value)
                {
                    model.PreKhoroojQt = (double)dr["PreKhorojQt"];
                }
                if (dr["PreRemUnitPrice"] != DBNull.Value)
                {
                    model.PreRemUnitPrice = (decimal)dr["PreRemUnitPrice"];
                }
                if (dr["PreDiscount"] != DBNull.Value)
                {
                    model.PreDiscount = (decimal)dr["PreDiscount"];
                }
                if (dr["PreTotalSood"] != DBNull.Value)
                {
                    model.PreTotalSood = (decimal)dr["PreTotalSood"];
                }
                if (dr["PreRemTotalPrice"] != DBNull.Value)
                {
                    model.PreRemTotalPrice = (decimal)dr["PreRemTotalPrice"];
                }
                if (dr["PreVisitorPrice"] != DBNull.Value)
                {
                    model.PreVisitorPrice = (decimal)dr["PreVisitorPrice"];
                }
                if (dr["PreDate"] != DBNull.Value)
                {
                    model.PreDate = (DateTime)dr["PreDate"];
                }
                if (dr["PreVorodSum"] != DBNull.Value)
                {
                    model.PreVorrodSum = (decimal)dr["PreVorodSum"];
                }
                if (dr["PreKhorojSum"] != DBNull.Value)
                {
                    model.PreKhorojSum = (decimal)dr["PreKhorojSum"];
                }
                // The Between columns repeat the Pre layout field for field, with the same type
                // rules and the same renamed properties.
                if (dr["BetweenVorodQt"] != DBNull.Value)
                {
                    model.BetweenVorrodQt = (double)dr["BetweenVorodQt"];
                }
                if (dr["BetweenKhorojQt"] != DBNull.Value)
                {
                    model.BetweenKhoroojQt = (double)dr["BetweenKhorojQt"];
                }
                if (dr["BetweenRemUnitPrice"] != DBNull.Value)
                {
                    model.BetweenRemUnitPrice = (decimal)dr["BetweenRemUnitPrice"];
                }
                if (dr["BetweenDiscount"] != DBNull.Value)
                {
                    model.BetweenDiscount = (decimal)dr["BetweenDiscount"];
                }
                if (dr["BetweenTotalSood"] != DBNull.Value)
                {
                    model.BetweenTotalSood = (decimal)dr["BetweenTotalSood"];
                }
                if (dr["BetweenRemTotalPrice"] != DBNull.Value)
                {
                    model.BetweenRemTotalPrice = (decimal)dr["BetweenRemTotalPrice"];
                }
                if (dr["BetweenVisitorPrice"] != DBNull.Value)
                {
                    model.BetweenVisitorPrice = (decimal)dr["BetweenVisitorPrice"];
                }
                if (dr["BetweenDate"] != DBNull.Value)
                {
                    model.BetweenDate = (DateTime)dr["BetweenDate"];
                }
                if (dr["BetweenVorodSum"] != DBNull.Value)
                {
                    model.BetweenVorrodSum = (decimal)dr["BetweenVorodSum"];
                }
                if (dr["BetweenKhorojSum"] != DBNull.Value)
                {
                    model.BetweenKhorojSum = (decimal)dr["BetweenKhorojSum"];
                }
                // The After columns follow the same layout as Pre and Between.
                if (dr["AfterVorodQt"] != DBNull.Value)
                {
                    model.AfterVorrodQt = (double)dr["AfterVorodQt"];
                }
                if (dr["AfterKhorojQt"] != DBNull.Value)
                {
                    model.AfterKhoroojQt = (double)dr["AfterKhorojQt"];
                }
                if (dr["AfterRemUnitPrice"] != DBNull.Value)
                {
                    model.AfterRemUnitPrice = (decimal)dr["AfterRemUnitPrice"];
                }
                if (dr["AfterDiscount"] != DBNull.Value)
                {
                    model.AfterDiscount = (decimal)dr["AfterDiscount"];
                }
                if (dr["AfterTotalSood"] != DBNull.Value)
                {
                    model.AfterTotalSood = (decimal)dr["AfterTotalSood"];
                }
                if (dr["AfterRemTotalPrice"] != DBNull.Value)
                {
                    model.AfterRemTotalPrice = (decimal)dr["AfterRemTotalPrice"];
                }
                if (dr["AfterVisitorPrice"] != DBNull.Value)
                {
                    model.AfterVisitorPrice = (decimal)dr["AfterVisitorPrice"];
                }
                if (dr["AfterDate"] != DBNull.Value)
                {
                    model.AfterDate = (DateTime)dr["AfterDate"];
                }

                if (dr["AfterVorodSum"] != DBNull.Value)
                {
                    model.AfterVorrodSum = (decimal)dr["AfterVorodSum"];
                }
                if (dr["AfterKhorojSum"] != DBNull.Value)
                {
                    model.AfterKhorojSum = (decimal)dr["AfterKhorojSum"];
                }
                // Unboxing to an enum only succeeds when the boxed value has the enum's underlying
                // type. The SanadType column's type therefore has to match whatever type Document
                // is declared over, or the cast throws.
                if (dr["SanadType"] != DBNull.Value)
                {
                    model.AsType = (Document)dr["SanadType"];
                }

                // V2, V3 and V4 each bring a Guid, a quantity and a name, each checked on its own,
                // so a row can carry a name without a Guid. These quantities are unboxed as
                // decimal, unlike the double Qt columns above.
                if (dr["V2Guid"] != DBNull.Value)
                {
                    model.ProductV2Guid = (Guid)dr["V2Guid"];
                }
                if (dr["V2Qt"] != DBNull.Value)
                {
                    model.ProductV2Qt = (decimal)dr["V2Qt"];
                }
                if (dr["V2Name"] != DBNull.Value)
                {
                    model.ProductV2Name = dr["V2Name"].ToString();
                }
                if (dr["V3Guid"] != DBNull.Value)
                {
                    model.ProductV3Guid = (Guid)dr["V3Guid"];
                }
                if (dr["V3Qt"] != DBNull.Value)
                {
                    model.ProductV3Qt = (decimal)dr["V3Qt"];
                }
                if (dr["V3Name"] != DBNull.Value)
                {
                    model.ProductV3Name = dr["V3Name"].ToString();
                }
                if (dr["V4Guid"] != DBNull.Value)
                {
                    model.ProductV4Guid = (Guid)dr["V4Guid"];
                }
                if (dr["V4Qt"] != DBNull.Value)
                {
                    model.ProductV4Qt = (decimal)dr["V4Qt"];
                }
                if (dr["V4Name"] != DBNull.Value)
                {
                    model.ProductV4Name = dr["V4Name"].ToString();
                }
                return model;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
        }

        /// <summary>
        /// Maps one row of the customer turnover result. The SD_, DD_ and ED_ prefixed columns go
        /// to the Pre, Between and After properties, and the unprefixed columns go to unprefixed
        /// properties. The model is created before the try block; any mapping error is logged and
        /// rethrown.
        /// </summary>
        private KardexCustomerModel LoadKardexCustomer(DbDataReader dr)
        {
            KardexCustomerModel Model = new KardexCustomerModel();
            try
            {
                if (dr["TafsilGuid"] != DBNull.Value)
                {
                    Model.TafsilGuid = (Guid)dr["TafsilGuid"];
                }

                if (dr["Code"] != DBNull.Value)
                {
                    // Code is unboxed as long, so the column must be bigint; an int column would
                    // throw InvalidCastException.
                    Model.TafsilCode = (long)dr["Code"];
                }

                if (dr["Name"] != DBNull.Value)
                {
                    Model.TafsilName = dr["Name"].ToString();
                }

                if (dr["GuidGroup"] != DBNull.Value)
                {
                    Model.GroupGuid = (Guid)dr["GuidGroup"];
                }

                // Amounts are unboxed as decimal and quantities as double. The price columns
                // change name on the way: SD_BuyPrice fills PreBuySum, and the same holds for the
                // DD_, ED_ and unprefixed BuyPrice columns.
                if (dr["SD_Debit"] != DBNull.Value)
                {
                    Model.PreDebit = (decimal)dr["SD_Debit"];
                }

                if (dr["SD_Credit"] != DBNull.Value)
                {
                    Model.PreCredit = (decimal)dr["SD_Credit"];
                }

                if (dr["SD_Sood"] != DBNull.Value)
                {
                    Model.PreSood = (decimal)dr["SD_Sood"];
                }

                if (dr["SD_VorodQT"] != DBNull.Value)
                {
                    Model.PreVorodQt = (double)dr["SD_VorodQT"];
                }

                if (dr["SD_KhorojQT"] != DBNull.Value)
                {
                    Model.PreKhorojQt = (double)dr["SD_KhorojQT"];
                }

                if (dr["SD_BuyQT"] != DBNull.Value)
                {
                    Model.PreBuyQt = (double)dr["SD_BuyQT"];
                }

                if (dr["SD_BuyPrice"] != DBNull.Value)
                {
                    Model.PreBuySum = (decimal)dr["SD_BuyPrice"];
                }

                if (dr["SD_SellQT"] != DBNull.Value)
                {
                    Model.PreSellQt = (double)dr["SD_SellQT"];
                }

                if (dr["SD_SellSum"] != DBNull.Value)
                {
                    Model.PreSellSum = (decimal)dr["SD_SellSum"];
                }

                if (dr["SD_BBuyQT"] != DBNull.Value)
                {
                    Model.PreBackBuyQt = (double)dr["SD_BBuyQT"];
                }

                if (dr["SD_BBuySum"] != DBNull.Value)
                {
                    Model.PreBackBuySum = (decimal)dr["SD_BBuySum"];
                }

                if (dr["SD_BSellQT"] != DBNull.Value)
                {
                    Model.PreBackSellQt = (double)dr["SD_BSellQT"];
                }

                if (dr["SD_BSellSum"] != DBNull.Value)
                {
                    Model.PreBackSellSum = (decimal)dr["SD_BSellSum"];
                }

                if (dr["DD_Debit"] != DBNull.Value)
                {
                    Model.BetweenDebit = (decimal)dr["DD_Debit"];
                }

                if (dr["DD_Credit"] != DBNull.Value)
                {
                    Model.BetweenCredit = (decimal)dr["DD_Credit"];
                }

                if (dr["DD_Sood"] != DBNull.Value)
                {
                    Model.BetweenSood = (decimal)dr["DD_Sood"];
                }

                if (dr["DD_VorodQT"] != DBNull.Value)
                {
                    Model.BetweenVorodQt = (double)dr["DD_VorodQT"];
                }

                if (dr["DD_KhorojQT"] != DBNull.Value)
                {
                    Model.BetweenKhorojQt = (double)dr["DD_KhorojQT"];
                }

                if (dr["DD_BuyQT"] != DBNull.Value)
                {
                    Model.BetweenBuyQt = (double)dr["DD_BuyQT"];
                }

                if (dr["DD_BuyPrice"] != DBNull.Value)
                {
                    Model.BetweenBuySum = (decimal)dr["DD_BuyPrice"];
                }

                if (dr["DD_SellQT"] != DBNull.Value)
                {
                    Model.BetweenSellQt = (double)dr["DD_SellQT"];
                }

                if (dr["DD_SellSum"] != DBNull.Value)
                {
                    Model.BetweenSellSum = (decimal)dr["DD_SellSum"];
                }

                if (dr["DD_BBuyQT"] != DBNull.Value)
                {
                    Model.BetweenBackBuyQt = (double)dr["DD_BBuyQT"];
                }

                if (dr["DD_BBuySum"] != DBNull.Value)
                {
                    Model.BetweenBackBuySum = (decimal)dr["DD_BBuySum"];
                }

                if (dr["DD_BSellQT"] != DBNull.Value)
                {
                    Model.BetweenBackSellQt = (double)dr["DD_BSellQT"];
                }

                if (dr["DD_BSellSum"] != DBNull.Value)
                {
                    Model.BetweenBackSellSum = (decimal)dr["DD_BSellSum"];
                }

                if (dr["ED_Debit"] != DBNull.Value)
                {
                    Model.AfterDebit = (decimal)dr["ED_Debit"];
                }

                if (dr["ED_Credit"] != DBNull.Value)
                {
                    Model.AfterCredit = (decimal)dr["ED_Credit"];
                }

                if (dr["ED_Sood"] != DBNull.Value)
                {
                    Model.AfterSood = (decimal)dr["ED_Sood"];
                }

                if (dr["ED_VorodQT"] != DBNull.Value)
                {
                    Model.AfterVorodQt = (double)dr["ED_VorodQT"];
                }

                if (dr["ED_KhorojQT"] != DBNull.Value)
                {
                    Model.AfterKhorojQt = (double)dr["ED_KhorojQT"];
                }

                if (dr["ED_BuyQT"] != DBNull.Value)
                {
                    Model.AfterBuyQt = (double)dr["ED_BuyQT"];
                }

                if (dr["ED_BuyPrice"] != DBNull.Value)
                {
                    Model.AfterBuySum = (decimal)dr["ED_BuyPrice"];
                }

                if (dr["ED_SellQT"] != DBNull.Value)
                {
                    Model.AfterSellQt = (double)dr["ED_SellQT"];
                }

                if (dr["ED_SellSum"] != DBNull.Value)
                {
                    Model.AfterSellSum = (decimal)dr["ED_SellSum"];
                }

                if (dr["ED_BBuyQT"] != DBNull.Value)
                {
                    Model.AfterBackBuyQt = (double)dr["ED_BBuyQT"];
                }

                if (dr["ED_BBuySum"] != DBNull.Value)
                {
                    Model.AfterBackBuySum = (decimal)dr["ED_BBuySum"];
                }

                if (dr["ED_BSellQT"] != DBNull.Value)
                {
                    Model.AfterBackSellQt = (double)dr["ED_BSellQT"];
                }

                if (dr["ED_BSellSum"] != DBNull.Value)
                {
                    Model.AfterBackSellSum = (decimal)dr["ED_BSellSum"];
                }

                // The unprefixed columns fill the unprefixed properties. RemQT only exists in this
                // group and has no SD_, DD_ or ED_ counterpart.
                if (dr["Debit"] != DBNull.Value)
                {
                    Model.Debit = (decimal)dr["Debit"];
                }

                if (dr["Credit"] != DBNull.Value)
                {
                    Model.Credit = (decimal)dr["Credit"];
                }

                if (dr["Sood"] != DBNull.Value)
                {
                    Model.Sood = (decimal)dr["Sood"];
                }

                if (dr["VorodQT"] != DBNull.Value)
                {
                    Model.VorodQt = (double)dr["VorodQT"];
                }

                if (dr["KhorojQT"] != DBNull.Value)
                {
                    Model.KhorojQt = (double)dr["KhorojQT"];
                }

                if (dr["RemQT"] != DBNull.Value)
                {
                    Model.RemQt = (double)dr["RemQT"];
                }

                if (dr["BuyQT"] != DBNull.Value)
                {
                    Model.BuyQt = (double)dr["BuyQT"];
                }

                if (dr["BuyPrice"] != DBNull.Value)
                {
                    Model.BuySum = (decimal)dr["BuyPrice"];
                }

                if (dr["SellQT"] != DBNull.Value)
                {
                    Model.SellQt = (double)dr["SellQT"];
                }

                if (dr["SellSum"] != DBNull.Value)
                {
                    Model.SellSum = (decimal)dr["SellSum"];
                }

                if (dr["BBuyQT"] != DBNull.Value)
                {
                    Model.BackBuyQt = (double)dr["BBuyQT"];
                }

                if (dr["BBuySum"] != DBNull.Value)
                {
                    Model.BackBuySum = (decimal)dr["BBuySum"];
                }

                if (dr["BSellQT"] != DBNull.Value)
                {
                    Model.BackSellQt = (double)dr["BSellQT"];
                }

                if (dr["BSellSum"] != DBNull.Value)
                {
                    Model.BackSellSum = (decimal)dr["BSellSum"];
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
            return Model;
        }

        /// <summary>
        /// Maps one row of the collective product report into a model bound to this repository's
        /// ContextGuid. Sums are unboxed as decimal, but every count column goes through ToString
        /// and Utilities.ParseToDouble, so a count does not have to be a float column. For example,
        /// an int SellCount of 12 reaches the parser as the string "12".
        /// </summary>
        private KardexTajmieReportBusiness LoadKardexTajmieProduct(DbDataReader dr)
        {
            KardexTajmieReportBusiness Model =
                new KardexTajmieReportBusiness(ContextGuid);
            try
            {
                // ProductGuid and DepotGuid identify the row and are copied only when present.
                if (dr["ProductGuid"] != DBNull.Value)
                {
                    Model.ProductGuid = (Guid)dr["ProductGuid"];
                }

                if (dr["DepotGuid"] != DBNull.Value)
                {
                    Model.DepotGuid = (Guid)dr["DepotGuid"];
                }

                if (dr["SellSum"] != DBNull.Value)
                {
                    Model.SellSum = (decimal)dr["SellSum"];
                }

                if (dr["SellCount"] != DBNull.Value)
                {
                    // Count columns are parsed from their text form instead of being unboxed. The
                    // type of a count column can therefore change without breaking this cast, as
                    // long as Utilities.ParseToDouble accepts its text.
                    Model.SellQt = Utilities.ParseToDouble(dr["SellCount"].ToString());
                }

                if (dr["BackSellSum"] != DBNull.Value)
                {
                    Model.BackSellSum = (decimal)dr["BackSellSum"];
                }

                if (dr["BackSellCount"] != DBNull.Value)
                {
                    Model.BackSellQt = Utilities.ParseToDouble(dr["BackSellCount"].ToString());
                }

                if (dr["BuySum"] != DBNull.Value)
                {
                    Model.BuySum = (decimal)dr["BuySum"];
                }

                if (dr["BuyCount"] != DBNull.Value)
                {
                    Model.BuyQt = Utilities.ParseToDouble(dr["BuyCount"].ToString());
                }

                if (dr["BackBuySum"] != DBNull.Value)
                {
                    Model.BackBuySum = (decimal)dr["BackBuySum"];
                }

                if (dr["BackBuyCount"] != DBNull.Value)
                {
                    Model.BackBuyQt = Utilities.ParseToDouble(dr["BackBuyCount"].ToString());
                }

                // BackSellZian and SellSood are single amounts with no count partner, and are
                // unboxed as decimal.
                if (dr["BackSellZian"] != DBNull.Value)
                {
                    Model.BackSellZian = (decimal)dr["BackSellZian"];
                }

                if (dr["SellSood"] != DBNull.Value)
                {
                    Model.SellSood = (decimal)dr["SellSood"];
                }

                if (dr["ZayeatSum"] != DBNull.Value)
                {
                    Model.ZayeatSum = (decimal)dr["ZayeatSum"];
                }

                if (dr["ZayeatCount"] != DBNull.Value)
                {
                    Model.ZayeatQt = Utilities.ParseToDouble(dr["ZayeatCount"].ToString());
                }

                if (dr["TolidVorodSum"] != DBNull.Value)
                {
                    Model.TolidVorodSum = (decimal)dr["TolidVorodSum"];
                }

                if (dr["TolidVorodCount"] != DBNull.Value)
                {
                    Model.TolidVorodQt = Utilities.ParseToDouble(dr["TolidVorodCount"].ToString());
                }

                if (dr["TolidKhorojSum"] != DBNull.Value)
                {
                    Model.TolidKhorojSum = (decimal)dr["TolidKhorojSum"];
                }

                if (dr["TolidKhorojCount"] != DBNull.Value)
                {
                    Model.TolidKhorojQt = Utilities.ParseToDouble(dr["TolidKhorojCount"].ToString());
                }

                if (dr["PishFactorSum"] != DBNull.Value)
                {
                    Model.PishFactorSum = (decimal)dr["PishFactorSum"];
                }

                if (dr["PishFactorCount"] != DBNull.Value)
                {
                    // PishFactorCount is named Count rather than Qt, but it is parsed in the same
                    // way as the other counts.
                    Model.PishFactorCount = Utilities.ParseToDouble(dr["PishFactorCount"].ToString());
                }

                // T1 to T8 go to TechnicalInfo1 to TechnicalInfo8 through ToString, so each column
                // may be of any type.
                if (dr["T1"] != DBNull.Value)
                {
                    Model.TechnicalInfo1 = dr["T1"].ToString();
                }

                if (dr["T2"] != DBNull.Value)
                {
                    Model.TechnicalInfo2 = dr["T2"].ToString();
                }

                if (dr["T3"] != DBNull.Value)
                {
                    Model.TechnicalInfo3 = dr["T3"].ToString();
                }

                if (dr["T4"] != DBNull.Value)
                {
                    Model.TechnicalInfo4 = dr["T4"].ToString();
                }

                if (dr["T5"] != DBNull.Value)
                {
                    Model.TechnicalInfo5 = dr["T5"].ToString();
                }

                if (dr["T6"] != DBNull.Value)
                {
                    Model.TechnicalInfo6 = dr["T6"].ToString();
                }

                if (dr["T7"] != DBNull.Value)
                {
                    Model.TechnicalInfo7 = dr["T7"].ToString();
                }

                if (dr["T8"] != DBNull.Value)
                {
                    Model.TechnicalInfo8 = dr["T8"].ToString();
                }
                // The Amani and PreBuy pairs follow the same rule: sums unboxed as decimal, counts
                // parsed from text.
                if (dr["AmaniVorodSum"] != DBNull.Value)
                {
                    Model.AmaniVorodSum = (decimal)dr["AmaniVorodSum"];
                }

                if (dr["AmaniVorodCount"] != DBNull.Value)
                {
                    Model.AmaniVorodCount = Utilities.ParseToDouble(dr["AmaniVorodCount"].ToString());
                }

                if (dr["AmaniKhorojSum"] != DBNull.Value)
                {
                    Model.AmaniKhorojSum = (decimal)dr["AmaniKhorojSum"];
                }

                if (dr["AmaniKhorojCount"] != DBNull.Value)
                {
                    Model.AmaniKhorojCount = Utilities.ParseToDouble(dr["AmaniKhorojCount"].ToString());
                }

                if (dr["PreBuySum"] != DBNull.Value)
                {
                    Model.PreBuySum = (decimal)dr["PreBuySum"];
                }

                if (dr["PreBuyCount"] != DBNull.Value)
                {
                    Model.PreBuyCount = Utilities.ParseToDouble(dr["PreBuyCount"].ToString());
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
            return Model;
        }

        /// <summary>
        /// Maps one row of sp_Kardex_RPT_GardeshBetween, keyed by PRDGuid and DPTGuid. SD_ and ED_
        /// columns go to same-named properties, and unprefixed columns go to Rem_ properties. Most
        /// DD_ quantities and amounts fill the plain properties that LoadKardexTajmieProduct also
        /// fills. Quantities are parsed from text and amounts unboxed as decimal; errors are logged
        /// and rethrown.
        /// </summary>
        private KardexTajmieReportBusiness LoadKardexGaedeshProduct(DbDataReader dr)
        {
            KardexTajmieReportBusiness Model =
                new KardexTajmieReportBusiness(ContextGuid);
            try
            {
                if (dr["PRDGuid"] != DBNull.Value)
                {
                    Model.ProductGuid = (Guid)dr["PRDGuid"];
                }

                if (dr["DPTGuid"] != DBNull.Value)
                {
                    Model.DepotGuid = (Guid)dr["DPTGuid"];
                }

                if (dr["SD_Debit"] != DBNull.Value)
                {
                    Model.SD_Debit = (decimal)dr["SD_Debit"];
                }

                if (dr["SD_Credit"] != DBNull.Value)
                {
                    Model.SD_Credit = (decimal)dr["SD_Credit"];
                }

                if (dr["SD_Sood"] != DBNull.Value)
                {
                    Model.SD_Sood = (decimal)dr["SD_Sood"];
                }

                if (dr["SD_VorodQT"] != DBNull.Value)
                {
                    // Every quantity (QT) column in this row is parsed from its text form; every
                    // amount column is unboxed as decimal.
                    Model.SD_VorodQT = Utilities.ParseToDouble(dr["SD_VorodQT"].ToString());
                }

                if (dr["SD_KhorojQT"] != DBNull.Value)
                {
                    Model.SD_KhorojQT = Utilities.ParseToDouble(dr["SD_KhorojQT"].ToString());
                }

                if (dr["SD_BuyQT"] != DBNull.Value)
                {
                    Model.SD_BuyQT = Utilities.ParseToDouble(dr["SD_BuyQT"].ToString());
                }

                if (dr["SD_BuyPrice"] != DBNull.Value)
                {
                    Model.SD_BuyPrice = (decimal)dr["SD_BuyPrice"];
                }

                if (dr["SD_SellQT"] != DBNull.Value)
                {
                    Model.SD_SellQT = Utilities.ParseToDouble(dr["SD_SellQT"].ToString());
                }

                if (dr["SD_SellSum"] != DBNull.Value)
                {
                    Model.SD_SellSum = (decimal)dr["SD_SellSum"];
                }

                if (dr["SD_BBuyQT"] != DBNull.Value)
                {
                    Model.SD_BBuyQT = Utilities.ParseToDouble(dr["SD_BBuyQT"].ToString());
                }

                if (dr["SD_BBuySum"] != DBNull.Value)
                {
                    Model.SD_BBuySum = (decimal)dr["SD_BBuySum"];
                }

                if (dr["SD_BSellQT"] != DBNull.Value)
                {
                    Model.SD_BSellQT = Utilities.ParseToDouble(dr["SD_BSellQT"].ToString());
                }

                if (dr["SD_BSellSum"] != DBNull.Value)
                {
                    Model.SD_BSellSum = (decimal)dr["SD_BSellSum"];
                }

                // The Tolid_in, Tolid_Out and Zayeat pairs each bring a quantity and a sum, with
                // the same split between parsed and unboxed values.
                if (dr["SD_Tolid_in_QT"] != DBNull.Value)
                {
                    Model.SD_Tolid_in_QT = Utilities.ParseToDouble(dr["SD_Tolid_in_QT"].ToString());
                }

                if (dr["SD_Tolid_in_Sum"] != DBNull.Value)
                {
                    Model.SD_Tolid_in_Sum = (decimal)dr["SD_Tolid_in_Sum"];
                }

                if (dr["SD_Tolid_Out_QT"] != DBNull.Value)
                {
                    Model.SD_Tolid_Out_QT = Utilities.ParseToDouble(dr["SD_Tolid_Out_QT"].ToString());
                }

                if (dr["SD_Tolid_Out_Sum"] != DBNull.Value)
                {
                    Model.SD_Tolid_Out_Sum = (decimal)dr["SD_Tolid_Out_Sum"];
                }

                if (dr["SD_Zayeat_QT"] != DBNull.Value)
                {
                    Model.SD_Zayeat_QT = Utilities.ParseToDouble(dr["SD_Zayeat_QT"].ToString());
                }

                if (dr["SD_Zayeat_Sum"] != DBNull.Value)
                {
                    Model.SD_Zayeat_Sum = (decimal)dr["SD_Zayeat_Sum"];
                }

                if (dr["SD_Discount_Credit"] != DBNull.Value)
                {
                    Model.SD_Discount_Credit = (decimal)dr["SD_Discount_Credit"];
                }

                if (dr["SD_Discount_Debit"] != DBNull.Value)
                {
                    Model.SD_Discount_Debit = (decimal)dr["SD_Discount_Debit"];
                }

                if (dr["SD_Keraye_Credit"] != DBNull.Value)
                {
                    Model.SD_Keraye_Credit = (decimal)dr["SD_Keraye_Credit"];
                }

                if (dr["SD_Keraye_Debit"] != DBNull.Value)
                {
                    Model.SD_Keraye_Debit = (decimal)dr["SD_Keraye_Debit"];
                }

                if (dr["SD_Bazaryab_Credit"] != DBNull.Value)
                {
                    Model.SD_Bazaryab_Credit = (decimal)dr["SD_Bazaryab_Credit"];
                }

                // The column and the property are both spelled SD_BazaryabDebit, with no
                // underscore before Debit. The DD_, ED_ and unprefixed groups repeat that
                // spelling, so each must be matched exactly.
                if (dr["SD_BazaryabDebit"] != DBNull.Value)
                {
                    Model.SD_BazaryabDebit = (decimal)dr["SD_BazaryabDebit"];
                }

                // DD_Debit, DD_Credit, DD_Sood, DD_VorodQT and DD_KhorojQT keep DD_ properties of
                // their own.
                if (dr["DD_Debit"] != DBNull.Value)
                {
                    Model.DD_Debit = (decimal)dr["DD_Debit"];
                }

                if (dr["DD_Credit"] != DBNull.Value)
                {
                    Model.DD_Credit = (decimal)dr["DD_Credit"];
                }

                if (dr["DD_Sood"] != DBNull.Value)
                {
                    Model.DD_Sood = (decimal)dr["DD_Sood"];
                }

                if (dr["DD_VorodQT"] != DBNull.Value)
                {
                    Model.DD_VorodQT = Utilities.ParseToDouble(dr["DD_VorodQT"].ToString());
                }

                if (dr["DD_KhorojQT"] != DBNull.Value)
                {
                    Model.DD_KhorojQT = Utilities.ParseToDouble(dr["DD_KhorojQT"].ToString());
                }

                // From DD_BuyQT through DD_Zayeat_Sum the values go into unprefixed properties:
                // BuyQt, BuySum, SellQt, SellSum, the BackBuy and BackSell pairs, TolidVorod (from
                // Tolid_in), TolidKhoroj (from Tolid_Out) and Zayeat. These are the same
                // properties LoadKardexTajmieProduct fills, so a consumer reading BuyQt gets the
                // DD_ value from this report.
                if (dr["DD_BuyQT"] != DBNull.Value)
                {
                    Model.BuyQt = Utilities.ParseToDouble(dr["DD_BuyQT"].ToString());
                }

                if (dr["DD_BuyPrice"] != DBNull.Value)
                {
                    Model.BuySum = (decimal)dr["DD_BuyPrice"];
                }

                if (dr["DD_SellQT"] != DBNull.Value)
                {
                    Model.SellQt = Utilities.ParseToDouble(dr["DD_SellQT"].ToString());
                }

                if (dr["DD_SellSum"] != DBNull.Value)
                {
                    Model.SellSum = (decimal)dr["DD_SellSum"];
                }

                if (dr["DD_BBuyQT"] != DBNull.Value)
                {
                    Model.BackBuyQt = Utilities.ParseToDouble(dr["DD_BBuyQT"].ToString());
                }

                if (dr["DD_BBuySum"] != DBNull.Value)
                {
                    Model.BackBuySum = (decimal)dr["DD_BBuySum"];
                }

                if (dr["DD_BSellQT"] != DBNull.Value)
                {
                    Model.BackSellQt = Utilities.ParseToDouble(dr["DD_BSellQT"].ToString());
                }

                if (dr["DD_BSellSum"] != DBNull.Value)
                {
                    Model.BackSellSum = (decimal)dr["DD_BSellSum"];
                }

                if (dr["DD_Tolid_in_QT"] != DBNull.Value)
                {
                    Model.TolidVorodQt = Utilities.ParseToDouble(dr["DD_Tolid_in_QT"].ToString());
                }

                if (dr["DD_Tolid_in_Sum"] != DBNull.Value)
                {
                    Model.TolidVorodSum = (decimal)dr["DD_Tolid_in_Sum"];
                }

                if (dr["DD_Tolid_Out_QT"] != DBNull.Value)
                {
                    Model.TolidKhorojQt = Utilities.ParseToDouble(dr["DD_Tolid_Out_QT"].ToString());
                }

                if (dr["DD_Tolid_Out_Sum"] != DBNull.Value)
                {
                    Model.TolidKhorojSum = (decimal)dr["DD_Tolid_Out_Sum"];
                }

                if (dr["DD_Zayeat_QT"] != DBNull.Value)
                {
                    Model.ZayeatQt = Utilities.ParseToDouble(dr["DD_Zayeat_QT"].ToString());
                }

                if (dr["DD_Zayeat_Sum"] != DBNull.Value)
                {
                    Model.ZayeatSum = (decimal)dr["DD_Zayeat_Sum"];
                }

                // The discount, Keraye and Bazaryab DD_ columns return to DD_ named properties.
                if (dr["DD_Discount_Credit"] != DBNull.Value)
                {
                    Model.DD_Discount_Credit = (decimal)dr["DD_Discount_Credit"];
                }

                if (dr["DD_Discount_Debit"] != DBNull.Value)
                {
                    Model.DD_Discount_Debit = (decimal)dr["DD_Discount_Debit"];
                }

                if (dr["DD_Keraye_Credit"] != DBNull.Value)
                {
                    Model.DD_Keraye_Credit = (decimal)dr["DD_Keraye_Credit"];
                }

                if (dr["DD_Keraye_Debit"] != DBNull.Value)
                {
                    Model.DD_Keraye_Debit = (decimal)dr["DD_Keraye_Debit"];
                }

                if (dr["DD_Bazaryab_Credit"] != DBNull.Value)
                {
                    Model.DD_Bazaryab_Credit = (decimal)dr["DD_Bazaryab_Credit"];
                }

                if (dr["DD_BazaryabDebit"] != DBNull.Value)
                {
                    Model.DD_BazaryabDebit = (decimal)dr["DD_BazaryabDebit"];
                }
                // The ED_ columns each go to the ED_ property of the same name.
                if (dr["ED_Debit"] != DBNull.Value)
                {
                    Model.ED_Debit = (decimal)dr["ED_Debit"];
                }

                if (dr["ED_Credit"] != DBNull.Value)
                {
                    Model.ED_Credit = (decimal)dr["ED_Credit"];
                }

                if (dr["ED_Sood"] != DBNull.Value)
                {
                    Model.ED_Sood = (decimal)dr["ED_Sood"];
                }

                if (dr["ED_VorodQT"] != DBNull.Value)
                {
                    Model.ED_VorodQT = Utilities.ParseToDouble(dr["ED_VorodQT"].ToString());
                }

                if (dr["ED_KhorojQT"] != DBNull.Value)
                {
                    Model.ED_KhorojQT = Utilities.ParseToDouble(dr["ED_KhorojQT"].ToString());
                }

                if (dr["ED_BuyQT"] != DBNull.Value)
                {
                    Model.ED_BuyQT = Utilities.ParseToDouble(dr["ED_BuyQT"].ToString());
                }

                if (dr["ED_BuyPrice"] != DBNull.Value)
                {
                    Model.ED_BuyPrice = (decimal)dr["ED_BuyPrice"];
                }

                if (dr["ED_SellQT"] != DBNull.Value)
                {
                    Model.ED_SellQT = Utilities.ParseToDouble(dr["ED_SellQT"].ToString());
                }

                if (dr["ED_SellSum"] != DBNull.Value)
                {
                    Model.ED_SellSum = (decimal)dr["ED_SellSum"];
                }

                if (dr["ED_BBuyQT"] != DBNull.Value)
                {
                    Model.ED_BBuyQT = Utilities.ParseToDouble(dr["ED_BBuyQT"].ToString());
                }

                if (dr["ED_BBuySum"] != DBNull.Value)
                {
                    Model.ED_BBuySum = (decimal)dr["ED_BBuySum"];
                }

                if (dr["ED_BSellQT"] != DBNull.Value)
                {
                    Model.ED_BSellQT = Utilities.ParseToDouble(dr["ED_BSellQT"].ToString());
                }

                if (dr["ED_BSellSum"] != DBNull.Value)
                {
                    Model.ED_BSellSum = (decimal)dr["ED_BSellSum"];
                }

                if (dr["ED_Tolid_in_QT"] != DBNull.Value)
                {
                    Model.ED_Tolid_in_QT = Utilities.ParseToDouble(dr["ED_Tolid_in_QT"].ToString());
                }

                if (dr["ED_Tolid_in_Sum"] != DBNull.Value)
                {
                    Model.ED_Tolid_in_Sum = (decimal)dr["ED_Tolid_in_Sum"];
                }

                if (dr["ED_Tolid_Out_QT"] != DBNull.Value)
                {
                    Model.ED_Tolid_Out_QT = Utilities.ParseToDouble(dr["ED_Tolid_Out_QT"].ToString());
                }

                if (dr["ED_Tolid_Out_Sum"] != DBNull.Value)
                {
                    Model.ED_Tolid_Out_Sum = (decimal)dr["ED_Tolid_Out_Sum"];
                }

                if (dr["ED_Zayeat_QT"] != DBNull.Value)
                {
                    Model.ED_Zayeat_QT = Utilities.ParseToDouble(dr["ED_Zayeat_QT"].ToString());
                }

                if (dr["ED_Zayeat_Sum"] != DBNull.Value)
                {
                    Model.ED_Zayeat_Sum = (decimal)dr["ED_Zayeat_Sum"];
                }

                if (dr["ED_Discount_Credit"] != DBNull.Value)
                {
                    Model.ED_Discount_Credit = (decimal)dr["ED_Discount_Credit"];
                }

                if (dr["ED_Discount_Debit"] != DBNull.Value)
                {
                    Model.ED_Discount_Debit = (decimal)dr["ED_Discount_Debit"];
                }

                if (dr["ED_Keraye_Credit"] != DBNull.Value)
                {
                    Model.ED_Keraye_Credit = (decimal)dr["ED_Keraye_Credit"];
                }

                if (dr["ED_Keraye_Debit"] != DBNull.Value)
                {
                    Model.ED_Keraye_Debit = (decimal)dr["ED_Keraye_Debit"];
                }

                if (dr["ED_Bazaryab_Credit"] != DBNull.Value)
                {
                    Model.ED_Bazaryab_Credit = (decimal)dr["ED_Bazaryab_Credit"];
                }

                if (dr["ED_BazaryabDebit"] != DBNull.Value)
                {
                    Model.ED_BazaryabDebit = (decimal)dr["ED_BazaryabDebit"];
                }
                // The unprefixed columns go to Rem_ properties: Debit to Rem_Debit, BuyPrice to
                // Rem_BuyPrice, and so on through BazaryabDebit.
                if (dr["Debit"] != DBNull.Value)
                {
                    Model.Rem_Debit = (decimal)dr["Debit"];
                }

                if (dr["Credit"] != DBNull.Value)
                {
                    Model.Rem_Credit = (decimal)dr["Credit"];
                }

                if (dr["Sood"] != DBNull.Value)
                {
                    Model.Rem_Sood = (decimal)dr["Sood"];
                }

                if (dr["VorodQT"] != DBNull.Value)
                {
                    Model.Rem_VorodQT = Utilities.ParseToDouble(dr["VorodQT"].ToString());
                }

                if (dr["KhorojQT"] != DBNull.Value)
                {
                    Model.Rem_KhorojQT = Utilities.ParseToDouble(dr["KhorojQT"].ToString());
                }

                if (dr["BuyQT"] != DBNull.Value)
                {
                    Model.Rem_BuyQT = Utilities.ParseToDouble(dr["BuyQT"].ToString());
                }

                if (dr["BuyPrice"] != DBNull.Value)
                {
                    Model.Rem_BuyPrice = (decimal)dr["BuyPrice"];
                }

                if (dr["SellQT"] != DBNull.Value)
                {
                    Model.Rem_SellQT = Utilities.ParseToDouble(dr["SellQT"].ToString());
                }

                if (dr["SellSum"] != DBNull.Value)
                {
                    Model.Rem_SellSum = (decimal)dr["SellSum"];
                }

                if (dr["BBuyQT"] != DBNull.Value)
                {
                    Model.Rem_BBuyQT = Utilities.ParseToDouble(dr["BBuyQT"].ToString());
                }

                if (dr["BBuySum"] != DBNull.Value)
                {
                    Model.Rem_BBuySum = (decimal)dr["BBuySum"];
                }

                if (dr["BSellQT"] != DBNull.Value)
                {
                    Model.Rem_BSellQT = Utilities.ParseToDouble(dr["BSellQT"].ToString());
                }

                if (dr["BSellSum"] != DBNull.Value)
                {
                    Model.Rem_BSellSum = (decimal)dr["BSellSum"];
                }

                if (dr["Tolid_in_QT"] != DBNull.Value)
                {
                    Model.Rem_Tolid_in_QT = Utilities.ParseToDouble(dr["Tolid_in_QT"].ToString());
                }

                if (dr["Tolid_in_Sum"] != DBNull.Value)
                {
                    Model.Rem_Tolid_in_Sum = (decimal)dr["Tolid_in_Sum"];
                }

                if (dr["Tolid_Out_QT"] != DBNull.Value)
                {
                    Model.Rem_Tolid_Out_QT = Utilities.ParseToDouble(dr["Tolid_Out_QT"].ToString());
                }

                if (dr["Tolid_Out_Sum"] != DBNull.Value)
                {
                    Model.Rem_Tolid_Out_Sum = (decimal)dr["Tolid_Out_Sum"];
                }

                if (dr["Zayeat_QT"] != DBNull.Value)
                {
                    Model.Rem_Zayeat_QT = Utilities.ParseToDouble(dr["Zayeat_QT"].ToString());
                }

                if (dr["Zayeat_Sum"] != DBNull.Value)
                {
                    Model.Rem_Zayeat_Sum = (decimal)dr["Zayeat_Sum"];
                }

                if (dr["Discount_Credit"] != DBNull.Value)
                {
                    Model.Rem_Discount_Credit = (decimal)dr["Discount_Credit"];
                }

                if (dr["Discount_Debit"] != DBNull.Value)
                {
                    Model.Rem_Discount_Debit = (decimal)dr["Discount_Debit"];
                }

                if (dr["Keraye_Credit"] != DBNull.Value)
                {
                    Model.Rem_Keraye_Credit = (decimal)dr["Keraye_Credit"];
                }

                if (dr["Keraye_Debit"] != DBNull.Value)
                {
                    Model.Rem_Keraye_Debit = (decimal)dr["Keraye_Debit"];
                }

                if (dr["Bazaryab_Credit"] != DBNull.Value)
                {
                    Model.Rem_Bazaryab_Credit = (decimal)dr["Bazaryab_Credit"];
                }

                if (dr["BazaryabDebit"] != DBNull.Value)
                {
                    Model.Rem_BazaryabDebit = (decimal)dr["BazaryabDebit"];
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
            return Model;
        }

        #endregion

        /// <summary>
        /// Returns one OrderMoghayeratModel per row of sp_Acc_Order_GetSellMoghayerat. No filter is
        /// sent and the loop does not check the token between rows. Errors are logged and rethrown,
        /// and an owned context is disposed in finally.
        /// </summary>
        public override async Task<List<OrderMoghayeratModel>> GetAllOrderMoghayeratAsync(CancellationToken token, string tranName)
        {
            using JaegerMonitor jm = new JaegerMonitor(
                methodName: nameof(GetAllOrderMoghayeratAsync),
                filePath: @"Persistence\Repositories\Accounting\KardexPersistenceRepository.cs");

            List<OrderMoghayeratModel> list = new List<OrderMoghayeratModel>();
            var context = await dbContext.GetContextAsync(tranName);
            try
            {
                // The procedure takes no arguments here, so null is passed as the parameter list.
                using (DbDataReader dr = await context.ExecuteReaderAsync("sp_Acc_Order_GetSellMoghayerat", null, tranName, token))
                {
                    while (await dr.ReadAsync())
                    {
                        list.Add(LoadDataOrderMoghayerat(dr));
                    }
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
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

        /// <summary>
        /// Maps one row into an OrderMoghayeratModel. SellCount and BackSellCount are unboxed as
        /// int, so those columns must be int, and a bigint would throw. The quantity columns are
        /// instead parsed from their text with Utilities.ParseToDecimal. Dates are unboxed as
        /// DateTime, and a NULL column leaves its property at the default.
        /// </summary>
        private OrderMoghayeratModel LoadDataOrderMoghayerat(DbDataReader dr)
        {
            OrderMoghayeratModel Model = new OrderMoghayeratModel();
            try
            {
                if (dr["ProductName"] != DBNull.Value)
                {
                    Model.ProductName = dr["ProductName"].ToString();
                }
                if (dr["TafsilName"] != DBNull.Value)
                {
                    Model.TafsilName = dr["TafsilName"].ToString();
                }
                if (dr["SellSum"] != DBNull.Value)
                {
                    Model.SellSum = (decimal)dr["SellSum"];
                }
                if (dr["SellCount"] != DBNull.Value)
                {
                    Model.SellCount = (int)dr["SellCount"];
                }
                if (dr["SellQuantity"] != DBNull.Value)
                {
                    Model.SellQuantity = Utilities.ParseToDecimal(dr["SellQuantity"].ToString());
                }
                if (dr["FirstSellDate"] != DBNull.Value)
                {
                    Model.FirstSellDate = (DateTime)dr["FirstSellDate"];
                }
                if (dr["LastSellDate"] != DBNull.Value)
                {
                    Model.LastSellDate = (DateTime)dr["LastSellDate"];
                }

                if (dr["BackSellSum"] != DBNull.Value)
                {
                    Model.BackSellSum = (decimal)dr["BackSellSum"];
                }
                if (dr["BackSellCount"] != DBNull.Value)
                {
                    Model.BackSellCount = (int)dr["BackSellCount"];
                }
                if (dr["BackSellQuantity"] != DBNull.Value)
                {
                    Model.BackSellQuantity = Utilities.ParseToDecimal(dr["BackSellQuantity"].ToString());
                }
                if (dr["FirstBackSell"] != DBNull.Value)
                {
                    Model.FirstBackSell = (DateTime)dr["FirstBackSell"];
                }
                if (dr["LastBackSell"] != DBNull.Value)
                {
                    Model.LastBackSell = (DateTime)dr["LastBackSell"];
                }
                if (dr["TafsilGuid"] != DBNull.Value)
                {
                    Model.TafsilGuid = (Guid)dr["TafsilGuid"];
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
                throw;
            }
            return Model;
        }

        /// <summary>
        /// Returns the RemUnitPrice of the most recent ledger row for a product, optionally limited
        /// to rows before a date and to one depot. It returns 0 when no row matches. Errors are
        /// logged and rethrown.
        /// </summary>
        public override async Task<decimal> LastVorodPriceAvgAsync(Guid prdGuid, DateTime? Date, Guid? depotGuid,
            CancellationToken token, string tranName)
        {
            using JaegerMonitor jm = new JaegerMonitor(
                methodName: nameof(LastVorodPriceAvgAsync),
                filePath: @"Persistence\Repositories\Accounting\KardexPersistenceRepository.cs");

            // The context starts as null and is assigned inside the try block.
            Acc_ModelContext context = null;
            try
            {
                context = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                // Rows are ordered newest DateM first and the first match wins. With rows on day
                // 10 (RemUnitPrice 100) and day 20 (120), Date = day 20 returns 100, because the
                // comparison is strictly less than, while a null Date returns 120. A null
                // depotGuid searches every depot. Which of several rows sharing one DateM wins is
                // not fixed by this ordering.
                return context.Kardex.OrderByDescending(p => p.DateM)
                    .FirstOrDefault(x =>
                        x.ProductGuid == prdGuid && (Date == null || x.DateM < Date.Value) &&
                        (depotGuid == null || x.DepotGuid == depotGuid.Value))?.RemUnitPrice ?? 0;
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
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
        /// Returns the scalar that sp_Kardex_GetPrdAmount gives for a product, depot and date, or 0
        /// when the result is null. Errors are logged and rethrown, and an owned context is
        /// disposed in finally.
        /// </summary>
        public override async Task<double> GetPrdAmountAsync(Guid prdGuid, Guid depotGuid, DateTime date, CancellationToken token, string tranName)
        {
            // This constant is only the fallback return value for a null result.
            const double res = 0;

            var context = await dbContext.GetContextAsync(tranName);
            try
            {
                List<SqlParameter> prms = new List<SqlParameter>
                {
                    new SqlParameter("@prdGuid", prdGuid),
                    new SqlParameter("@depotGuid", depotGuid),
                    new SqlParameter("@date", date)
                };

                // The scalar is fetched as a plain object, so its database type passes through
                // unchanged to the cast below.
                var result = await context.ExecuteScalarAsync<object>("sp_Kardex_GetPrdAmount", prms, tranName, token);
                if (result != null)
                {
                    // Any non-null result is unboxed directly as double, so the procedure must
                    // return a float-typed value; a decimal or int scalar would throw
                    // InvalidCastException.
                    return (double)result;
                }
            }
            catch (Exception exp)
            {
                Log.Error(exp, "");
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
    }
}
