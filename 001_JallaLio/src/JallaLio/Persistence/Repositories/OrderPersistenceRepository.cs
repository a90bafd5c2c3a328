/*
 * Reads and updates order records through a context that dbContext hands out per transaction name,
 * mostly by running stored procedures and mapping reader rows into report or view models. Each
 * method that obtains a context disposes it only when tranName is empty; otherwise the context
 * belongs to the caller's transaction and stays open. Query methods throw, turning two known error
 * messages into OperationCanceledException and logging other errors before rethrowing. Update
 * methods instead record cancellation or the exception on a ReturnedSaveFuncInfo. Attachment sums
 * take two steps: order Guids are saved with StimulQueryBusiness.SaveAsync, and its returned value
 * becomes the refId for reading per-order sums.
 */
using JallaLio.Entities;
using JallaLio.Model;
using EntityCache;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Global;
using EntityCache.Core.Repository.Accounting;
using Microsoft.EntityFrameworkCore;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Filters;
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
    internal partial class OrderPersistenceRepository : OrderPersistenceRepositoryBase
    {
        #region Public Constructors

        /// <summary>
        /// Keeps no state of its own; both dependencies go straight to the base constructor, and
        /// every method below reaches the database through dbContext.
        /// </summary>
        public OrderPersistenceRepository(ContextHolder context, ITableRelationShipRepository attachmentRepo) : base(context, attachmentRepo)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Get List of Last Customer Factors
        /// </summary>
        /// <param name="factorType">Factor type</param>
        /// <param name="token">Cancellation token</param>
        /// <param name="tranName">Transaction Name</param>
        /// <returns></returns>
        /// <exception cref="OperationCanceledException"></exception>
        public override async Task<IEnumerable<OrderReportBusiness>> GetAllCustomerLastTransactionAsync(Document? factorType, CancellationToken token, string tranName = "")
        {
            // The context is obtained before the try, so if GetContextAsync itself fails, the
            // error reaches the caller without message translation or logging, and the finally
            // block never runs.
            BaseModelContext context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var ret = new List<OrderReportBusiness>();
                // par stays null when factorType has no value, so the procedure is called with no
                // @factorType parameter at all rather than with a NULL one.
                List<SqlParameter> par = null;
                if (factorType.HasValue)
                {
                    par = new List<SqlParameter>
                    {
                         new SqlParameter("@factorType", (short) factorType.Value)
                    };
                }
                // The using declaration disposes the reader when the try block is left, which
                // happens before the finally block disposes the context, so the reader never
                // outlives its connection.
                using var dr = await context.ExecuteReaderAsync("sp_Customer_LastTransaction", par, tranName, token, CommandType.StoredProcedure).ConfigureAwait(false);
                while (await dr.ReadAsync(token).ConfigureAwait(false))
                {
                    // LoadDataAsync awaits several further lookups per row while this reader is
                    // still open, passing the same tranName, so a result of N rows costs N times
                    // those lookups.
                    ret.Add(await LoadDataAsync(dr, token, tranName).ConfigureAwait(false));
                }
                dr.Close();
                return ret;
            }
            catch (OperationCanceledException)
            {
                // Cancellation is rethrown unchanged and is never logged as an error.
                throw;
            }
            catch (Exception ex)
            {
                // Matching is by case-sensitive substring of the message text. For example, a
                // command aborted by the token with "Operation cancelled by user." surfaces as
                // OperationCanceledException and skips the log, just like a real cancellation.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                // Any other error is logged first, and the bare throw then rethrows it with its
                // original stack trace.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // With a non-empty tranName, the context belongs to that transaction; disposing it
                // here would end the caller's transaction early, so it is left open.
                if (string.IsNullOrEmpty(tranName))
                {
                    await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Get all not payed order
        /// </summary>
        /// <param name="orderDate">factor date</param>
        /// <param name="tafsilGuid">Tafsil Guid</param>
        /// <param name="orderGuid">Factor Guid</param>
        /// <param name="token">Cancellation token</param>
        /// <param name="tranName">Transaction Name</param>
        /// <returns></returns>
        /// <exception cref="OperationCanceledException"></exception>
        public override async Task<IEnumerable<OrderNotPayedViewModel>> GetAllOrderNotPayedAsync(DateTime orderDate, Guid tafsilGuid, Guid orderGuid, CancellationToken token, string tranName = "")
        {
            // res is declared outside the try because it is returned only after the finally block
            // has run.
            BaseModelContext context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var res = new List<OrderNotPayedViewModel>();
            try
            {
                // All three parameters are always sent, and Guid.Empty values are passed as they
                // are, unlike the optional parameters in GetAllCustomerLastTransactionAsync and
                // UpdateDateMoaserAsync.
                List<SqlParameter> par = new()
                {
                    new SqlParameter("@OrderDate", orderDate),
                    new SqlParameter("@TafsilGuid", tafsilGuid),
                    new SqlParameter("@OrderGuid", orderGuid)
                };
                using var dr = await context.ExecuteReaderAsync("sp_Acc_Order_GetAllNotPayed", par, tranName, token, CommandType.StoredProcedure).ConfigureAwait(false);
                while (await dr.ReadAsync(token).ConfigureAwait(false))
                {
                    // LoadDataNotPayed maps each row synchronously and makes no extra lookups,
                    // unlike LoadDataAsync.
                    res.Add(LoadDataNotPayed(dr));
                }
                dr.Close();
            }
            catch (OperationCanceledException)
            {
                throw;
            }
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
                    await context.DisposeAsync().ConfigureAwait(false);
                }
            }
            // This line is reached only on success, after the finally block has already disposed a
            // context that had no transaction name.
            return res;
        }

        /// <summary>
        /// Update factor and kardex lock status for all over the table
        /// </summary>
        /// <param name="value">new value</param>
        /// <param name="token">Cancellation token</param>
        /// <param name="tranName">Transaction Name</param>
        /// <returns></returns>
        public override async Task<ReturnedSaveFuncInfo> UpdateSanadAffectiveAsync(bool value, CancellationToken token, string tranName = "")
        {
            var res = new ReturnedSaveFuncInfo();
            // The context starts as null and is fetched inside the try, so a failure to obtain it
            // is recorded on res instead of escaping.
            BaseModelContext context = null;
            try
            {
                context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                // There is no WHERE clause, so every row in Acc_Order gets both SanadAffective and
                // KardexAffective set to the one @Value. For example, passing false sets both
                // flags to false on all orders.
                var sql = "update Acc_Order set SanadAffective=@Value , KardexAffective=@Value";
                List<SqlParameter> par = new()
                {
                    new SqlParameter("@Value", value)
                };
                // Failures and cancellation are recorded on the returned ReturnedSaveFuncInfo and
                // never thrown, so callers must inspect it.
                res.AddReturnedValue(await context.ExecuteNoneQueryAsync(sql, par, tranName, token, "", CommandType.Text).ConfigureAwait(false));
            }
            catch (OperationCanceledException)
            {
                // The cancellation is only flagged on res; nothing is thrown.
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // Unlike the query methods, this path does not check the message text, so a
                // command aborted with "Operation cancelled by user." is recorded as an ordinary
                // exception, not through AddErrorTokenIsCancelled.
                res.AddReturnedValue(ex);
            }
            finally
            {
                // The context != null check covers the case where GetContextAsync threw before
                // context was assigned.
                if (string.IsNullOrEmpty(tranName) && context != null)
                {
                    await context.DisposeAsync().ConfigureAwait(false);
                }
            }
            return res;
        }

        /// <summary>
        /// Update Factor Customer Full Name
        /// </summary>
        /// <param name="tafsilGuid">Tafsil Guid</param>
        /// <param name="name">full name</param>
        /// <param name="token">Cancellation token</param>
        /// <param name="tranName">Transaction Name</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public override async Task<ReturnedSaveFuncInfo> UpdateCustomerFullNameAsync(Guid tafsilGuid, string name, CancellationToken token, string tranName = "")
        {
            // This check sits before the try, so an empty or null tranName throws
            // ArgumentNullException to the caller instead of being recorded on res. An empty
            // string is treated the same as null.
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // The context is never disposed in this method, because the required tranName
                // means it always belongs to the caller's transaction.
                var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                List<SqlParameter> par = new()
                {
                    new SqlParameter("@TafsilGuid", tafsilGuid),
                    new SqlParameter("@Name", name)
                };
                res.AddReturnedValue(await context.ExecuteNoneQueryAsync("sp_Acc_Order_UpdateCustomerFullName", par, tranName, token, "", CommandType.StoredProcedure).ConfigureAwait(false));
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Get a List key value of OrderDetailSerial
        /// </summary>
        /// <param name="serial">serial</param>
        /// <param name="token">Cancellation token</param>
        /// <param name="tranName">Transaction Name</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="OperationCanceledException"></exception>
        public override async Task<IEnumerable<OrderDetailSerialModel>> GetAllDetailSerialAsync(string serial, CancellationToken token, string tranName = "")
        {
            // A null or empty serial throws before any context is obtained, so nothing needs
            // disposing on that path.
            if (string.IsNullOrEmpty(serial)) throw new ArgumentNullException(nameof(serial));
            BaseModelContext context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var list = new List<OrderDetailSerialModel>();
                List<SqlParameter> par = new()
                {
                    new SqlParameter("@Serial", serial)
                };
                // Each row is mapped by LoadOrderDetailSerial, and the filled list is returned
                // from inside the try, so it reaches the caller only after the finally block has
                // run.
                using var dr = await context.ExecuteReaderAsync("sp_OrderDetail_GetBySerial", par, tranName, token, CommandType.StoredProcedure).ConfigureAwait(false);
                while (await dr.ReadAsync(token).ConfigureAwait(false))
                {
                    list.Add(LoadOrderDetailSerial(dr));
                }
                dr.Close();
                return list;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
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
                    await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Update DateMoaser attribute with Date attribute
        /// </summary>
        /// <param name="guid">Order Guid</param>
        /// <param name="token">Cancellation token</param>
        /// <param name="tranName">Transaction Name</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public override async Task<ReturnedSaveFuncInfo> UpdateDateMoaserAsync(Guid? guid, CancellationToken token, string tranName = "")
        {
            // This method runs only inside a named transaction. It never disposes the context it
            // obtains, and an empty name throws before the try.
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                List<SqlParameter> par = null;
                // Both null and Guid.Empty leave par null. For example, guid = null becomes
                // Guid.Empty, the comparison is false, and the procedure runs with no @Guid
                // parameter.
                if ((guid ?? Guid.Empty) != Guid.Empty)
                {
                    par = new List<SqlParameter>
                    {
                            new SqlParameter("@Guid", guid)
                    };
                }
                // Success or failure is reported only through res. The context stays open for the
                // owning transaction.
                res.AddReturnedValue(await context.ExecuteNoneQueryAsync("Acc_Order_UpdateDateMoaser", par, tranName, token, "", CommandType.StoredProcedure).ConfigureAwait(false));
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Get all order
        /// </summary>
        /// <param name="filter">filter model</param>
        /// <param name="token">Cancellation token</param>
        /// <param name="tranName">Transaction Name</param>
        /// <returns></returns>
        /// <exception cref="OperationCanceledException"></exception>
        public override async Task<IEnumerable<OrderReportBusiness>> GetAllAsync(OrderFilter filter, CancellationToken token, string tranName = "")
        {
            // No context is obtained here: the base query and GetAttachmentSumAsync each manage
            // their own, so this method has no finally block.
            try
            {
                IEnumerable<OrderReportBusiness> orders = await base.GetAllAsync(filter, token, tranName).ConfigureAwait(false);
                // Both a null and an empty result return null rather than an empty sequence:
                // null?.Any() is null and an empty Any() is false, and both differ from true.
                // Callers must therefore handle null.
                if (orders?.Any() != true) return null;
                // The Guids of all returned orders are saved under ContextGuid, and the value on
                // the result is the reference id that GetAttachmentSumAsync reads by.
                var attachmentSum = await StimulQueryBusiness.SaveAsync(ContextGuid, orders.Select(q => q.Guid), token, tranName).ConfigureAwait(false);
                // If saving the Guids fails, the orders are still returned, only without
                // attachment sums, and the failure is not reported.
                if (attachmentSum.HasError) return orders;
                var attachments = await GetAttachmentSumAsync(attachmentSum.value, token, tranName).ConfigureAwait(false);
                // An empty sum result leaves every order's AttachmentSum as the base query set it.
                if (attachments is null || !attachments.Any()) return orders;
                foreach (var item in attachments)
                {
                    if (item is not null)
                    {
                        // SingleOrDefault requires the order Guids to be unique. A duplicate Guid
                        // throws InvalidOperationException, which the catch below logs and
                        // rethrows. Orders with no matching row keep their current AttachmentSum.
                        var order = orders.SingleOrDefault(q => q.Guid == item.Item1);
                        if (order != null) order.AttachmentSum = item.Item2;
                    }
                }
                return orders;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Update factor lock status
        /// </summary>
        /// <param name="factorType">filter by factor type</param>
        /// <param name="kardexAffective">new value</param>
        /// <param name="token">Cancellation token</param>
        /// <param name="tranName">Transaction Name</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        public override async Task<ReturnedSaveFuncInfo> UpdateKardexAffectiveAsync(Document factorType, bool kardexAffective, CancellationToken token, string tranName = "")
        {
            // Requires a named transaction, like UpdateCustomerFullNameAsync, and never disposes
            // the context.
            if (string.IsNullOrEmpty(tranName)) throw new ArgumentNullException(nameof(tranName));
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                // Only rows of the given FactorType are touched, and only KardexAffective changes.
                // UpdateSanadAffectiveAsync, by contrast, sets both flags on every row.
                var sql = "update Acc_Order set KardexAffective=@KardexAffective Where FactorType=@FactorType";
                List<SqlParameter> par = new()
                {
                    new SqlParameter("@KardexAffective", kardexAffective),
                    new SqlParameter("@FactorType", (short)factorType)
                };
                res.AddReturnedValue(await context.ExecuteNoneQueryAsync(sql, par, tranName, token, "", CommandType.Text).ConfigureAwait(false));
            }
            catch (OperationCanceledException)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Get Order Report
        /// </summary>
        /// <param name="guid">Order Guid</param>
        /// <param name="token">Cancellation token</param>
        /// <param name="tranName">Transaction Name</param>
        /// <returns></returns>
        /// <exception cref="OperationCanceledException"></exception>
        public override async Task<OrderReportBusiness> GetReportAsync(Guid guid, CancellationToken token, string tranName = "")
        {
            // The context is fetched and cast to Acc_ModelContext before the try. A context of
            // another type throws InvalidCastException to the caller without logging, and the
            // finally block never disposes it.
            BaseModelContext clsContext = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var context = (Acc_ModelContext)clsContext;
            // The monitor is disposed when this block exits, after the inner finally has already
            // disposed the context.
            using (JaegerMonitor j = new())
            {
                try
                {
                    // The order is read through the Entity Framework set, not through a procedure.
                    // A missing Guid returns null, and the finally block still disposes a context
                    // that had no transaction name.
                    var order = await context.Order.FirstOrDefaultAsync(x => x.Guid == guid, token).ConfigureAwait(false);
                    if (order is null) return null;
                    // Mapping runs before the attachment step, so if that step fails or finds
                    // nothing, the mapped report is still returned.
                    var ret = await MapFromDatabaseToReport.MapAsync(ContextGuid, order, token: token, tranName: tranName).ConfigureAwait(false);
                    // Only this one Guid is saved, so the sums read back concern a single order.
                    var attachmentSum = await StimulQueryBusiness.SaveAsync(ContextGuid, new List<Guid>() { guid }, token, tranName).ConfigureAwait(false);
                    if (attachmentSum.HasError) return ret;
                    var attachments = await GetAttachmentSumAsync(attachmentSum.value, token, tranName).ConfigureAwait(false);
                    if (attachments is null || !attachments.Any()) return ret;
                    foreach (var item in attachments)
                    {
                        if (item is not null)
                        {
                            // Item1 is not compared with guid. Every non-null row overwrites
                            // AttachmentSum, so if more than one row comes back, the last one
                            // wins.
                            ret.AttachmentSum = item.Item2;
                        }
                    }
                    return ret;
                }
                catch (ThreadAbortException)
                {
                    // ThreadAbortException is rethrown before the general catch, so it is neither
                    // logged nor translated.
                    throw;
                }
                catch (OperationCanceledException)
                {
                    throw;
                }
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
                        await context.DisposeAsync().ConfigureAwait(false);
                    }
                }
            }
        }

        /// <summary>
        /// Get sum of related invoice that has back sell with that
        /// </summary>
        /// <param name="orderGuid">Factor</param>
        /// <param name="token">Cancellation token</param>
        /// <param name="tranName">Transaction Name</param>
        /// <returns></returns>
        /// <exception cref="OperationCanceledException"></exception>
        public override async Task<decimal> GetRelatedBackSellSumAsync(Guid orderGuid, CancellationToken token, string tranName = "")
        {
            // The context is obtained before the try, as in the other query methods, so a failure
            // here is not logged.
            BaseModelContext context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var parameters = new List<SqlParameter>()
                {
                    new SqlParameter("@Guid", orderGuid)
                };
                // res starts at 0, so a procedure that returns no value yields 0.
                decimal res = 0;
                // The scalar is read as object so that a missing result can be checked for null
                // before parsing.
                var temp = await context.ExecuteScalarAsync<object>("sp_Acc_Order_GetRelatedBackSellSum", parameters, tranName, token, 30, "GetRelatedBackSellSumAsync", "OrderPersistenceRepository.cs", CommandType.StoredProcedure).ConfigureAwait(false);
                if (temp is not null)
                {
                    // The value goes through its string form into Utilities.ParseToDecimal, with 0
                    // as the second argument and the DigitAfterPoint setting from the cache entry
                    // for ContextGuid as the third.
                    res = Utilities.ParseToDecimal(temp.ToString(), 0, (int)ClsCache.GetCache(ContextGuid).MultiLanguageConfig.DigitAfterPoint);
                }
                return res;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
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
                    await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        #endregion Public Methods

        #region Private Methods

        /// <summary>
        /// Returns one (order Guid, sum) pair per row for the given refId. It obtains its own
        /// context with the caller's tranName, so when tranName is empty it opens and disposes a
        /// separate context from the caller's.
        /// </summary>
        private async Task<List<Tuple<Guid, decimal>>> GetAttachmentSumAsync(int refId, CancellationToken token, string tranName)
        {
            BaseModelContext context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<Tuple<Guid, decimal>> list = new();
                List<SqlParameter> par = new()
                {
                    new SqlParameter("@refId", refId)
                };
                using var dr = await context.ExecuteReaderAsync("sp_acc_order_GetAttachmentSum", par, tranName, token, CommandType.StoredProcedure).ConfigureAwait(false);
                while (await dr.ReadAsync(token).ConfigureAwait(false))
                {
                    // The token is checked once more per row, on top of ReadAsync, before the row
                    // is converted.
                    token.ThrowIfCancellationRequested();
                    // Both columns are unboxed directly, so Guid must be a non-null
                    // uniqueidentifier and AttachmentSum a non-null decimal. A NULL in either
                    // throws InvalidCastException, which is logged and rethrown.
                    Guid guid = (Guid)dr["Guid"];
                    decimal attachmentSum = (decimal)dr["AttachmentSum"];
                    list.Add(new Tuple<Guid, decimal>(guid, attachmentSum));
                }
                return list;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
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
                    await context.DisposeAsync().ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Load Data from data reader to OrderReportBusiness
        /// </summary>
        /// <param name="dr">dbDataReader</param>
        /// <param name="token">Cancellation token</param>
        /// <param name="tranName">Transaction Name</param>
        /// <returns></returns>
        private async Task<OrderReportBusiness> LoadDataAsync(DbDataReader dr, CancellationToken token, string tranName)
        {
            // Every column below is read by name, so the result set must contain all of them. The
            // reader's name indexer throws for a missing column, and that error is logged and
            // rethrown, losing the partly filled entity.
            var entity = new OrderReportBusiness(ContextGuid);
            try
            {
                #region Context

                // Each field follows the same rule: a DBNull leaves the property at its default,
                // and any other value is unboxed directly. The column's database type must
                // therefore match the cast exactly; for example, a decimal cast fails on a float
                // column.
                if (dr["ReceptionGuid"] != DBNull.Value)
                {
                    entity.ReceptionGuid = (Guid)dr["ReceptionGuid"];
                }
                if (dr["PardakhtGuid"] != DBNull.Value)
                {
                    entity.PardakhtGuid = (Guid)dr["PardakhtGuid"];
                }
                if (dr["AfterAccount"] != DBNull.Value)
                {
                    entity.AfterAccount = (decimal)dr["AfterAccount"];
                }
                if (dr["AghsatGuid"] != DBNull.Value)
                {
                    entity.AghsatGuid = (Guid)dr["AghsatGuid"];
                }
                if (dr["AndroidIme"] != DBNull.Value)
                {
                    entity.AndroidIme = dr["AndroidIme"].ToString();
                }
                if (dr["AndroidImeLong"] != DBNull.Value)
                {
                    entity.AndroidImeLong = (long)dr["AndroidImeLong"];
                }
                if (dr["Avarez"] != DBNull.Value)
                {
                    entity.Avarez = (decimal)dr["Avarez"];
                }
                if (dr["B1TafsilGuid"] != DBNull.Value)
                {
                    entity.B1TafsilGuid = (Guid)dr["B1TafsilGuid"];
                }
                if (dr["B2TafsilGuid"] != DBNull.Value)
                {
                    entity.B2TafsilGuid = (Guid)dr["B2TafsilGuid"];
                }
                if (dr["B3TafsilGuid"] != DBNull.Value)
                {
                    entity.B3TafsilGuid = (Guid)dr["B3TafsilGuid"];
                }
                if (dr["B4TafsilGuid"] != DBNull.Value)
                {
                    entity.B4TafsilGuid = (Guid)dr["B4TafsilGuid"];
                }
                if (dr["BarnameNo"] != DBNull.Value)
                {
                    entity.BarnameNo = dr["BarnameNo"].ToString();
                }
                if (dr["TransferDate"] != DBNull.Value)
                {
                    entity.TransferDate = (DateTime)dr["TransferDate"];
                }
                if (dr["BeforeAccount"] != DBNull.Value)
                {
                    entity.BeforeAccount = (decimal)dr["BeforeAccount"];
                }
                if (dr["CpuSerial"] != DBNull.Value)
                {
                    entity.CpuSerial = dr["CpuSerial"].ToString();
                }
                if (dr["Date"] != DBNull.Value)
                {
                    entity.Date = (DateTime)dr["Date"];
                }
                if (dr["DateSabt"] != DBNull.Value)
                {
                    entity.DateSabt = (DateTime)dr["DateSabt"];
                }
                if (dr["Description"] != DBNull.Value)
                {
                    entity.Description = dr["Description"].ToString();
                }
                if (dr["Discount"] != DBNull.Value)
                {
                    entity.Discount = (decimal)dr["Discount"];
                }
                if (dr["DiscountRows"] != DBNull.Value)
                {
                    entity.DiscountRows = (decimal)dr["DiscountRows"];
                }
                if (dr["FactorType"] != DBNull.Value)
                {
                    // Enum columns such as FactorType, SanadSt, PaymentMethod, ServerStatus and
                    // Source are unboxed straight into the enum, so the stored value's type must
                    // match the enum's underlying type.
                    entity.FactorType = (Document)dr["FactorType"];
                }
                if (dr["DailyFactorNo"] != DBNull.Value)
                {
                    // DailyFactorNo and PrintCount are unboxed as short, so the columns must be
                    // smallint. An int column would throw InvalidCastException.
                    entity.DailyFactorNo = (short)dr["DailyFactorNo"];
                }
                if (dr["HazineTafsilGuid1"] != DBNull.Value)
                {
                    entity.HazineTafsilGuid1 = (Guid)dr["HazineTafsilGuid1"];
                }
                if (dr["HazineTafsilGuid2"] != DBNull.Value)
                {
                    entity.HazineTafsilGuid2 = (Guid)dr["HazineTafsilGuid2"];
                }
                if (dr["HazineTafsilGuid3"] != DBNull.Value)
                {
                    entity.HazineTafsilGuid3 = (Guid)dr["HazineTafsilGuid3"];
                }
                if (dr["HazineTafsilGuid4"] != DBNull.Value)
                {
                    entity.HazineTafsilGuid4 = (Guid)dr["HazineTafsilGuid4"];
                }
                if (dr["HazineTafsilGuid5"] != DBNull.Value)
                {
                    entity.HazineTafsilGuid5 = (Guid)dr["HazineTafsilGuid5"];
                }
                if (dr["HazineMoeinGuid1"] != DBNull.Value)
                {
                    entity.HazineMoeinGuid1 = (Guid)dr["HazineMoeinGuid1"];
                }
                if (dr["HazineMoeinGuid2"] != DBNull.Value)
                {
                    entity.HazineMoeinGuid2 = (Guid)dr["HazineMoeinGuid2"];
                }
                if (dr["HazineMoeinGuid3"] != DBNull.Value)
                {
                    entity.HazineMoeinGuid3 = (Guid)dr["HazineMoeinGuid3"];
                }
                if (dr["HazineMoeinGuid4"] != DBNull.Value)
                {
                    entity.HazineMoeinGuid4 = (Guid)dr["HazineMoeinGuid4"];
                }
                if (dr["HazineMoeinGuid5"] != DBNull.Value)
                {
                    entity.HazineMoeinGuid5 = (Guid)dr["HazineMoeinGuid5"];
                }
                if (dr["HddSerial"] != DBNull.Value)
                {
                    entity.HddSerial = dr["HddSerial"].ToString();
                }
                if (dr["TafsilGuid"] != DBNull.Value)
                {
                    // The TafsilGuid column is not stored as a Guid. Instead, the full record is
                    // looked up with EnSystem.Cash and assigned to Tafsil, which costs one awaited
                    // call per row.
                    entity.Tafsil = await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Cash, (Guid)dr["TafsilGuid"], token, tranName).ConfigureAwait(false);
                }
                if (dr["MoeinGuid"] != DBNull.Value)
                {
                    entity.MoeinGuid = (Guid)dr["MoeinGuid"];
                }
                if (dr["Id2"] != DBNull.Value)
                {
                    entity.Id2 = (int)dr["Id2"];
                }
                if (dr["Ip"] != DBNull.Value)
                {
                    entity.Ip = dr["Ip"].ToString();
                }
                if (dr["Keraye"] != DBNull.Value)
                {
                    entity.Keraye = (decimal)dr["Keraye"];
                }
                if (dr["FareMoeinGuid"] != DBNull.Value)
                {
                    entity.FareMoeinGuid = (Guid)dr["FareMoeinGuid"];
                }
                if (dr["FareTafsilGuid"] != DBNull.Value)
                {
                    entity.FareTafsilGuid = (Guid)dr["FareTafsilGuid"];
                }
                if (dr["LkSerial"] != DBNull.Value)
                {
                    entity.LkSerial = dr["LkSerial"].ToString();
                }
                if (dr["PrintCount"] != DBNull.Value)
                {
                    entity.PrintCount = (short)dr["PrintCount"];
                }
                if (dr["PrintDate"] != DBNull.Value)
                {
                    entity.PrintDate = (DateTime)dr["PrintDate"];
                }
                if (dr["SanadNo"] != DBNull.Value)
                {
                    entity.SanadNo = (int)dr["SanadNo"];
                }
                if (dr["SanadSt"] != DBNull.Value)
                {
                    entity.SanadSt = (SanadSt)dr["SanadSt"];
                }
                if (dr["UserAccGuid"] != DBNull.Value)
                {
                    entity.UserAccGuid = (Guid)dr["UserAccGuid"];
                }
                if (dr["DeliveryId"] != DBNull.Value)
                {
                    entity.DeliveryId = (int)dr["DeliveryId"];
                }
                if (dr["DeliveryMessage"] != DBNull.Value)
                {
                    entity.DeliveryMessage = dr["DeliveryMessage"].ToString();
                }
                if (dr["DeliveryShortMessage"] != DBNull.Value)
                {
                    entity.DeliveryShortMessage = dr["DeliveryShortMessage"].ToString();
                }
                if (dr["DeliveryDate"] != DBNull.Value)
                {
                    entity.DeliveryDate = (DateTime)dr["DeliveryDate"];
                }
                if (dr["Guid"] != DBNull.Value)
                {
                    entity.Guid = (Guid)dr["Guid"];
                }
                if (dr["Modified"] != DBNull.Value)
                {
                    entity.Modified = (DateTime)dr["Modified"];
                }
                if (dr["PriceTypeGuid"] != DBNull.Value)
                {
                    entity.PriceTypeGuid = (Guid)dr["PriceTypeGuid"];
                }
                if (dr["IsTemp"] != DBNull.Value)
                {
                    entity.IsTemp = (bool)dr["IsTemp"];
                }
                if (dr["HostRefrenced"] != DBNull.Value)
                {
                    entity.HostRefrenced = dr["HostRefrenced"].ToString();
                }
                if (dr["B1MoeinGuid"] != DBNull.Value)
                {
                    entity.B1MoeinGuid = (Guid)dr["B1MoeinGuid"];
                }
                if (dr["B2MoeinGuid"] != DBNull.Value)
                {
                    entity.B2MoeinGuid = (Guid)dr["B2MoeinGuid"];
                }
                if (dr["B3MoeinGuid"] != DBNull.Value)
                {
                    entity.B3MoeinGuid = (Guid)dr["B3MoeinGuid"];
                }
                if (dr["B4MoeinGuid"] != DBNull.Value)
                {
                    entity.B4MoeinGuid = (Guid)dr["B4MoeinGuid"];
                }
                if (dr["AvarezTafsilGuid"] != DBNull.Value)
                {
                    entity.AvarezTafsilGuid = (Guid)dr["AvarezTafsilGuid"];
                }
                if (dr["AvarezMoeinGuid"] != DBNull.Value)
                {
                    entity.AvarezMoeinGuid = (Guid)dr["AvarezMoeinGuid"];
                }
                if (dr["TaxTafsilGuid"] != DBNull.Value)
                {
                    entity.TaxTafsilGuid = (Guid)dr["TaxTafsilGuid"];
                }
                if (dr["TaxMoeinGuid"] != DBNull.Value)
                {
                    entity.TaxMoeinGuid = (Guid)dr["TaxMoeinGuid"];
                }
                if (dr["CustName"] != DBNull.Value)
                {
                    entity.CustName = dr["CustName"].ToString();
                }
                if (dr["CustFamily"] != DBNull.Value)
                {
                    entity.CustFamily = dr["CustFamily"].ToString();
                }
                if (dr["CustMobile"] != DBNull.Value)
                {
                    entity.CustMobile = dr["CustMobile"].ToString();
                }
                if (dr["CustAddress"] != DBNull.Value)
                {
                    entity.CustAddress = dr["CustAddress"].ToString();
                }
                if (dr["CustZipCode"] != DBNull.Value)
                {
                    entity.CustZipCode = dr["CustZipCode"].ToString();
                }
                if (dr["CustTell"] != DBNull.Value)
                {
                    entity.CustTell = dr["CustTell"].ToString();
                }
                if (dr["PaymentMethod"] != DBNull.Value)
                {
                    entity.PaymentMethod = (PaymentMethod)dr["PaymentMethod"];
                }
                if (dr["ServerStatus"] != DBNull.Value)
                {
                    entity.ServerStatus = (ServerStatusForClient)dr["ServerStatus"];
                }
                if (dr["DeliveryStatus"] != DBNull.Value)
                {
                    entity.DeliveryStatus = (bool)dr["DeliveryStatus"];
                }
                if (dr["Source"] != DBNull.Value)
                {
                    entity.Source = (ENSource)dr["Source"];
                }
                if (dr["B1"] != DBNull.Value)
                {
                    entity.B1 = (decimal)dr["B1"];
                }
                if (dr["B2"] != DBNull.Value)
                {
                    entity.B2 = (decimal)dr["B2"];
                }
                if (dr["B3"] != DBNull.Value)
                {
                    entity.B3 = (decimal)dr["B3"];
                }
                if (dr["B4"] != DBNull.Value)
                {
                    entity.B4 = (decimal)dr["B4"];
                }
                if (dr["CustomerFullName"] != DBNull.Value)
                {
                    entity.CustomerFullName = dr["CustomerFullName"].ToString();
                }
                // This runs even when the Date column was NULL, converting whatever Date holds at
                // that point.
                entity.DateSh = PacketParser.Calendar.MiladiToCalture(entity.Date);

                #endregion Context

                #region Custom

                if (dr["Status"] != DBNull.Value)
                {
                    entity.Status = (bool)dr["Status"];
                }
                if (dr["Sum"] != DBNull.Value)
                {
                    entity.Sum = (decimal)dr["Sum"];
                }
                if (dr["SumKala"] != DBNull.Value)
                {
                    entity.SumKala = (decimal)dr["SumKala"];
                }
                if (dr["TasvieDay"] != DBNull.Value)
                {
                    entity.TasvieDay = (int)dr["TasvieDay"];
                }
                if (dr["Tax"] != DBNull.Value)
                {
                    entity.Tax = (decimal)dr["Tax"];
                }
                if (dr["TotalHazine"] != DBNull.Value)
                {
                    entity.TotalHazine = (decimal)dr["TotalHazine"];
                }
                if (dr["TotalHazine1"] != DBNull.Value)
                {
                    entity.TotalHazine1 = (decimal)dr["TotalHazine1"];
                }
                if (dr["TotalHazine2"] != DBNull.Value)
                {
                    entity.TotalHazine2 = (decimal)dr["TotalHazine2"];
                }
                if (dr["TotalHazine3"] != DBNull.Value)
                {
                    entity.TotalHazine3 = (decimal)dr["TotalHazine3"];
                }
                if (dr["TotalHazine4"] != DBNull.Value)
                {
                    entity.TotalHazine4 = (decimal)dr["TotalHazine4"];
                }
                if (dr["TotalHazine5"] != DBNull.Value)
                {
                    entity.TotalHazine5 = (decimal)dr["TotalHazine5"];
                }
                if (dr["TotalSum"] != DBNull.Value)
                {
                    entity.TotalSum = (decimal)dr["TotalSum"];
                }
                if (dr["SellerFactorNo"] != DBNull.Value)
                {
                    entity.SellerFactorNo = dr["SellerFactorNo"].ToString();
                }
                if (dr["ProductMoeinGuid"] != DBNull.Value)
                {
                    entity.ProductMoeinGuid = (Guid)dr["ProductMoeinGuid"];
                }
                if (dr["DiscountTafsilGuid"] != DBNull.Value)
                {
                    entity.DiscountTafsilGuid = (Guid)dr["DiscountTafsilGuid"];
                }
                if (dr["DiscountMoeinGuid"] != DBNull.Value)
                {
                    entity.DiscountMoeinGuid = (Guid)dr["DiscountMoeinGuid"];
                }
                if (dr["TafsilGroupGuid"] != DBNull.Value)
                {
                    entity.TafsilGroupGuid = (Guid)dr["TafsilGroupGuid"];
                }
                // The lookup uses entity.TafsilGuid, which this method never assigns from the
                // reader directly.
                var customer = await CusCompactBusiness.GetAsync(ContextGuid, EnSystem.Customer, entity.TafsilGuid, null, tranName, token).ConfigureAwait(false);
                // When no customer is found, the account falls back to 0 and the group to
                // Guid.Empty.
                entity.TafsilAccount = customer?.Account ?? 0;
                entity.CustomerGroupGuid = customer?.GroupGuid ?? Guid.Empty;
                // BazaryabFullName joins the names of up to four B tafsils, each looked up with
                // EnSystem.Customer. B1 to B3 are each followed by " - ", and B4 is not. For
                // example, if only B1 and B3 are set, with names N1 and N3, the result is "N1 - N3
                // - ".
                var customerFullName = "";
                // Both null and Guid.Empty skip a slot. A lookup that returns null still appends
                // the separator, with an empty name in front of it.
                if (entity.B1TafsilGuid != null && entity.B1TafsilGuid != Guid.Empty)
                {
                    customerFullName += (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Customer, entity.B1TafsilGuid.Value, token, tranName).ConfigureAwait(false))?.Name + " - ";
                }
                if (entity.B2TafsilGuid != null && entity.B2TafsilGuid != Guid.Empty)
                {
                    customerFullName += (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Customer, entity.B2TafsilGuid.Value, token, tranName).ConfigureAwait(false))?.Name + " - ";
                }
                if (entity.B3TafsilGuid != null && entity.B3TafsilGuid != Guid.Empty)
                {
                    customerFullName += (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Customer, entity.B3TafsilGuid.Value, token, tranName).ConfigureAwait(false))?.Name + " - ";
                }
                if (entity.B4TafsilGuid != null && entity.B4TafsilGuid != Guid.Empty)
                {
                    customerFullName += (await TafsilBusiness.GetAsync(ContextGuid, EnSystem.Customer, entity.B4TafsilGuid.Value, token, tranName).ConfigureAwait(false))?.Name;
                }
                entity.BazaryabFullName = customerFullName;

                #endregion Custom
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            // The entity is returned only when mapping finished; any failure leaves through the
            // catch blocks above.
            return entity;
        }

        /// <summary>
        /// Maps the four columns the not-paid procedure returns. The Date column is stored in
        /// DateSabt, and a NULL column leaves its property at its default.
        /// </summary>
        private OrderNotPayedViewModel LoadDataNotPayed(DbDataReader dr)
        {
            try
            {
                var entity = new OrderNotPayedViewModel();
                if (dr["Guid"] != DBNull.Value)
                {
                    entity.Guid = (Guid)dr["Guid"];
                }
                if (dr["Id2"] != DBNull.Value)
                {
                    entity.Id2 = (int)dr["Id2"];
                }
                if (dr["Date"] != DBNull.Value)
                {
                    entity.DateSabt = (DateTime)dr["Date"];
                }
                if (dr["TotalSum"] != DBNull.Value)
                {
                    entity.TotalSum = (decimal)dr["TotalSum"];
                }

                return entity;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }
        #endregion Private Methods
    }
}
