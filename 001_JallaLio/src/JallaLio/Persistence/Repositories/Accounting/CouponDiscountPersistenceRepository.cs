/*
 * Reads coupon discount data through stored procedures and turns the rows into coupon guids,
 * report records or usage records. Every public method follows one pattern: get a context for the
 * named transaction, run one procedure, collect the results, and map two known error messages to
 * OperationCanceledException. Other errors are logged and rethrown, and the context is disposed
 * only when no transaction name was supplied. GetAllAsync builds its rows with LoadData and
 * filters them in memory, while GetAllUagesAsync builds its rows with LoadDataUsages. A reading
 * loop that sees disposal or cancellation returns null rather than a partial list.
 */
using JallaLio.Model;
using EntityCache.Business.Accounting.DiscountCoupon;
using EntityCache.Business.Accounting.DiscountCoupon.Reports;
using PacketParser.Entities;
using PacketParser.Filters.CouponDiscount;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.DiscountCoupon;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    /// <summary>
    /// Forwards the ContextHolder to the base class. Each method then asks the inherited dbContext
    /// member for a context per call instead of keeping one open.
    /// </summary>
    internal class CouponDiscountPersistenceRepository : CouponDiscountPersistenceRepositoryBase
    {
        public CouponDiscountPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        public override async Task<IEnumerable<Guid>> GetAllOrderRelationAsync(Guid tafsilGuid, DateTime orderDate, decimal orderSum, int refId, Guid? specificCouponGuid, long mobile, CancellationToken token, string tranName)
        {

            // A non-empty tranName ties this context to an ongoing transaction that the caller
            // still owns. With an empty or null tranName, this method owns the context and
            // disposes it in the finally block.
            BaseModelContext dbContext = await this.dbContext.GetContextAsync(tranName).ConfigureAwaitFalse();
            try
            {
                List<Guid> coponList = new List<Guid>();
                List<SqlParameter> cmds = new List<SqlParameter>
                {
                    new SqlParameter("@TafsilGuid",tafsilGuid),
                    new SqlParameter("@OrderDate",orderDate),
                    new SqlParameter("@OrderTotalSum",orderSum),
                    new SqlParameter("@RefrenceId",refId),
                    new SqlParameter("@SanadPrintNumber",mobile),
                };

                // Null and Guid.Empty are treated alike. In either case no @SpecificCouponGuid
                // parameter is sent, so the procedure receives only the five fixed parameters.
                if((specificCouponGuid?? Guid.Empty)!= Guid.Empty)
                    cmds.Add(new SqlParameter("@SpecificCouponGuid", specificCouponGuid));

                using (DbDataReader dr = await dbContext.ExecuteReaderAsync("Acc_Coupon_SelectContainsForOrder", cmds,
                     tranName, token, CommandType.StoredProcedure).ConfigureAwaitFalse())
                    while (await dr.ReadAsync(token).ConfigureAwaitFalse())
                    {
                        // Checked before each row is used. Returning null here lets callers tell
                        // an aborted read apart from a real empty result, which is an empty list.
                        if (IsDisposed || token.IsCancellationRequested) return null;

                        // Rows whose CouponGuid is NULL are skipped, so the list can be shorter
                        // than the row count. Repeated guids are kept as they come.
                        if (dr["CouponGuid"] != DBNull.Value)
                        {
                            coponList.Add((Guid)dr["CouponGuid"]);
                        }
                    }
                return coponList;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // The match is on message text only. Both messages are rethrown as a new
                // OperationCanceledException, which carries no inner exception and is not logged.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }

                // The error is logged, then the bare throw rethrows the original exception with
                // its stack trace intact.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // Runs on every exit path, including the early null return and thrown exceptions.
                // A transaction's context stays open for later calls in that transaction.
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbContext.DisposeAsync().ConfigureAwaitFalse();
                }
            }
        }

        /// <summary>
        /// The procedure gets an empty parameter list, so every coupon row is loaded first and the
        /// filter is applied afterwards in memory. Example: ModeList holding one mode, AutoGenerate
        /// null and IsExpired false keeps only rows of that mode that are not expired, whatever
        /// their AutoGenerate value.
        /// </summary>
        public override async Task<IEnumerable<CouponDiscountReportBusiness>> GetAllAsync(CouponFilter filter, CancellationToken token, string tranName)
        {

            BaseModelContext dbContext = await this.dbContext.GetContextAsync(tranName).ConfigureAwaitFalse();
            try
            {
                List<CouponDiscountReportBusiness> list = new List<CouponDiscountReportBusiness>();

                using (DbDataReader dr = await dbContext.ExecuteReaderAsync("sp_Acc_Coupon_GetAll", new List<SqlParameter>{},
                   tranName, token, CommandType.StoredProcedure).ConfigureAwaitFalse())
                    while (await dr.ReadAsync(token).ConfigureAwaitFalse())
                    {
                        if (IsDisposed || token.IsCancellationRequested) return null;

                        list.Add(LoadData(dr));
                    }

                // When IsValid() is false, the whole unfiltered list is returned.
                if (filter.IsValid())
                {
                    // An empty ModeList places no limit on mode; it does not mean "match nothing".
                    // Each later criterion further narrows the list produced by the step before
                    // it.
                    if (filter.ModeList.Count()>0)
                    {
                        list = list.Where(q => filter.ModeList.Contains(q.Mode)).ToList();
                    }
                    // A null AutoGenerate leaves the list untouched, and the same holds for
                    // IsExpired below.
                    if (filter.AutoGenerate.HasValue)
                    {
                        list = list.Where(x => x.AutoGenerate == filter.AutoGenerate.Value).ToList();
                    }
                    if (filter.IsExpired.HasValue)
                    {
                        list = list.Where(x => x.IsExpired == filter.IsExpired.Value).ToList();
                    }
                }

                return list;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbContext.DisposeAsync().ConfigureAwaitFalse();
                }
            }
        }

        /// <summary>
        /// Runs sp_Acc_Coupon_GetBySchedule with a null parameter list and returns the non-NULL
        /// Guid column values. It returns null if disposal or cancellation is seen while reading.
        /// </summary>
        public override async Task<IEnumerable<Guid>> GetAllForScheduleAsync(CancellationToken token, string tranName)
        {

            BaseModelContext dbContext = await this.dbContext.GetContextAsync(tranName).ConfigureAwaitFalse();
            try
            {
                List<Guid> list = new List<Guid>();

                using (DbDataReader dr = await dbContext.ExecuteReaderAsync("sp_Acc_Coupon_GetBySchedule", null,
                   tranName, token, CommandType.StoredProcedure).ConfigureAwaitFalse())
                    while (await dr.ReadAsync(token).ConfigureAwaitFalse())
                    {
                        if (IsDisposed || token.IsCancellationRequested) return null;

                        if (dr["Guid"] != DBNull.Value)
                        {
                            list.Add((Guid)dr["Guid"]);
                        }
                    }

                return list;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbContext.DisposeAsync().ConfigureAwaitFalse();
                }
            }
        }

        /// <summary>
        /// Returns the single value that sp_Acc_Coupon_GetUsedCount produces for the coupon guid,
        /// converted to int by ExecuteScalarAsync&lt;int&gt;.
        /// </summary>
        public override async Task<int> GetUsedCountAsync(Guid guid, CancellationToken token, string tranName)
        {

            BaseModelContext dbContext = await this.dbContext.GetContextAsync(tranName).ConfigureAwaitFalse();
            try
            {
                // This is the only call without the CommandType argument, so how the name is run
                // depends on that parameter's default in ExecuteScalarAsync.
                return await dbContext.ExecuteScalarAsync<int>("sp_Acc_Coupon_GetUsedCount"
                    , new List<SqlParameter>
                      {
                          new SqlParameter("@Guid", guid)
                      }
                    , tranName, token).ConfigureAwaitFalse();
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbContext.DisposeAsync().ConfigureAwaitFalse();
                }
            }
        }

        /// <summary>
        /// Returns one usage record per row from sp_Acc_Coupon_GetUsages for the given coupon guid.
        /// The result may be null under the same early-stop rule as the other readers.
        /// </summary>
        public override async Task<IEnumerable<CouponDiscountUsagesBusiness>> GetAllUagesAsync(Guid guid, CancellationToken token, string tranName)
        {

            BaseModelContext dbContext = await this.dbContext.GetContextAsync(tranName).ConfigureAwaitFalse();
            try
            {
                List<CouponDiscountUsagesBusiness> list = new List<CouponDiscountUsagesBusiness>();
                using (DbDataReader dr = await dbContext.ExecuteReaderAsync("sp_Acc_Coupon_GetUsages"
                    , new List<SqlParameter>
                      {
                          new SqlParameter("@Guid", guid)
                      }
                    , tranName, token, CommandType.StoredProcedure).ConfigureAwaitFalse())
                    while (await dr.ReadAsync(token).ConfigureAwaitFalse())
                    {
                        if (IsDisposed || token.IsCancellationRequested) return null;

                        list.Add(LoadDataUsages(dr));
                    }
                return list;
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }

                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                {
                    await dbContext.DisposeAsync().ConfigureAwaitFalse();
                }
            }
        }

        /// <summary>
        /// Copies columns to properties by name. A NULL column leaves the property at whatever
        /// value the new record starts with. The casts unbox directly, so each column's SQL type
        /// must match exactly; an int property read from a bigint column, for example, throws
        /// InvalidCastException. That exception is logged here and rethrown, then logged again by
        /// the calling method's catch.
        /// </summary>
        private CouponDiscountReportBusiness LoadData(DbDataReader dr)
        {
            try
            {
                CouponDiscountReportBusiness record = new CouponDiscountReportBusiness();
                if (dr["Guid"] != DBNull.Value)
                {
                    record.Guid = (Guid)dr["Guid"];
                }
                if (dr["Status"] != DBNull.Value)
                {
                    record.Status = (Boolean)dr["Status"];
                }
                if (dr["Title"] != DBNull.Value)
                {
                    record.Title = dr["Title"].ToString();
                }

                if (dr["DateFrom"] != DBNull.Value)
                {
                    record.DateFrom = (DateTime)dr["DateFrom"];
                }
                if (dr["DateTo"] != DBNull.Value)
                {
                    record.DateTo = (DateTime)dr["DateTo"];
                }

                if (dr["UserName"] != DBNull.Value)
                {
                    record.UserName = dr["UserName"].ToString();
                }
                if (dr["CountCouponUseForUser"] != DBNull.Value)
                {
                    record.CountCouponUseForUser = (int)dr["CountCouponUseForUser"];
                }
                if (dr["CountCouponUse"] != DBNull.Value)
                {
                    record.CountCouponUse = (int)dr["CountCouponUse"];
                }
                if (dr["ServerStatus"] != DBNull.Value)
                {
                    // The boxed value is unboxed straight to the enum, which only works when the
                    // column's type matches the enum's underlying type.
                    record.ServerStatus = (ServerStatusForClient)dr["ServerStatus"];
                }
                if (dr["Type"] != DBNull.Value)
                {
                    record.Type = (EnCouponType)dr["Type"];
                }
                if (dr["Mode"] != DBNull.Value)
                {
                    record.Mode = (EnCouponMode)dr["Mode"];
                }
                // The UsesCount column fills the UsedCount property; the names differ.
                if (dr["UsesCount"] != DBNull.Value)
                {
                    record.UsedCount = (int)dr["UsesCount"];
                }
                if (dr["AutoGenerate"] != DBNull.Value)
                {
                    record.AutoGenerate = (Boolean)dr["AutoGenerate"];
                }
                return record;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Builds a usage record from the CouponGuid and TafsilGuid columns. A NULL column leaves
        /// that property at its starting value.
        /// </summary>
        private CouponDiscountUsagesBusiness LoadDataUsages(DbDataReader dr)
        {
            try
            {
                // The constructor takes ContextGuid from the inherited member.
                CouponDiscountUsagesBusiness record = new CouponDiscountUsagesBusiness(ContextGuid);
                if (dr["CouponGuid"] != DBNull.Value)
                {
                    record.CouponGuid = (Guid)dr["CouponGuid"];
                }
                if (dr["TafsilGuid"] != DBNull.Value)
                {
                    record.TafsilGuid = (Guid)dr["TafsilGuid"];
                }
                return record;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
    }
}
