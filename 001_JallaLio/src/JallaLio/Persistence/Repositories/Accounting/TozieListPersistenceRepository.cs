/*
 * Reads the accounting TozieList report from the sp_Acc_TozieList_GetAll stored procedure and
 * turns each result row into a TozieListRepostBusiness object. GetAllReportAsync gets a database
 * context for the given transaction name, sends only the date bounds that were supplied, and calls
 * LoadData once per row to copy the non-null columns onto a new item. Both methods handle errors
 * the same way: messages about user cancellation or a closed connection become
 * OperationCanceledException, and other failures are logged through WebErrorLog and rethrown.
 */
using EntityCache.Business.Accounting.TozieList;
using Newtonsoft.Json;
using PacketParser.Entities;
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
    #region TozieListRepository
    internal class TozieListPersistenceRepository : TozieLists.TozieListBasePersistenceRepository
    {
        public TozieListPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        /// <summary>
        /// Either date bound may be null, and a null bound is not sent, so the procedure's own
        /// parameter handling decides the range. Returns null instead of a partial list if the
        /// repository is disposed or the token is cancelled while rows are being read.
        /// </summary>
        public override async Task<IEnumerable<TozieListRepostBusiness>> GetAllReportAsync(DateTime? dateFrom, DateTime? dateTo, CancellationToken token, string tranName)
        {
            // When tranName is empty, the context serves this call alone and is disposed in the
            // finally block. When a name is given, the context is left undisposed.
            var c = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<TozieListRepostBusiness> list = new List<TozieListRepostBusiness>();
                List<SqlParameter> paramsCollection = new List<SqlParameter>();
                if (dateFrom.HasValue)
                {
                    paramsCollection.Add(new SqlParameter("@DateFrom", dateFrom.Value));
                }
                if (dateTo.HasValue)
                {
                    paramsCollection.Add(new SqlParameter("@DateTo", dateTo.Value));
                }
                // With neither date given, null is passed instead of an empty list. For example,
                // supplying only dateFrom yields the single parameter @DateFrom.
                if (paramsCollection == null || !paramsCollection.Any())
                {
                    paramsCollection = null;
                }

                var dr = await c.ExecuteReaderAsync("sp_Acc_TozieList_GetAll", paramsCollection, tranName, token, CommandType.StoredProcedure).ConfigureAwait(false);
                while (await dr.ReadAsync(token).ConfigureAwait(false))
                {
                    if (IsDisposed || token.IsCancellationRequested)
                        return null;
                    list.Add(LoadData(dr));
                }
                dr.Close();

                // Rows with a NULL Guid keep Guid.Empty from LoadData and are dropped here. The
                // filter is lazy and runs when the caller enumerates the result.
                return list?.Where(q => q.Guid != Guid.Empty);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception exp)
            {
                // Cancellation that arrives as an ordinary exception is recognised by its message
                // text and rethrown as OperationCanceledException. Callers then see one
                // cancellation type, and these cases are not logged.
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
                    await c.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Builds one item from the reader's current row. Each column is copied only when it is not
        /// DBNull, so a NULL leaves the property at whatever the constructor set. The direct casts
        /// require the columns to be exactly Guid, int, DateTime or decimal. A mismatch throws
        /// InvalidCastException, which is logged and rethrown.
        /// </summary>
        private TozieListRepostBusiness LoadData(DbDataReader dr)
        {
            try
            {
                TozieListRepostBusiness item = new TozieListRepostBusiness(ContextGuid);

                if (dr["Guid"] != DBNull.Value)
                    item.Guid = (Guid)dr["Guid"];

                if (dr["Number"] != DBNull.Value)
                    item.Number = (int)dr["Number"];

                if (dr["DateM"] != DBNull.Value)
                    item.DateM = (DateTime)dr["DateM"];

                if (dr["DriverName"] != DBNull.Value)
                {
                    item.DriverName = dr["DriverName"].ToString();
                }

                if (dr["DriverMobile1"] != DBNull.Value)
                {
                    item.DriverMobile1 = dr["DriverMobile1"].ToString();
                }

                if (dr["DriverMobile2"] != DBNull.Value)
                {
                    item.DriverMobile2 = dr["DriverMobile2"].ToString();
                }

                if (dr["CarNumber"] != DBNull.Value)
                {
                    item.CarNumber = dr["CarNumber"].ToString();
                }

                if (dr["Description"] != DBNull.Value)
                {
                    item.Description = dr["Description"].ToString();
                }

                if (dr["CashierGuid"] != DBNull.Value)
                    item.CashierGuid = (Guid)dr["CashierGuid"];

                if (dr["CashierName"] != DBNull.Value)
                {
                    item.CashierName = dr["CashierName"].ToString();
                }

                if (dr["SellCount"] != DBNull.Value)
                    item.SellCount = (int)dr["SellCount"];

                if (dr["SellSum"] != DBNull.Value)
                    item.SellSum = (decimal)dr["SellSum"];

                if (dr["BackSellCount"] != DBNull.Value)
                    item.BackSellCount = (int)dr["BackSellCount"];

                if (dr["BackSellSum"] != DBNull.Value)
                    item.BackSellSum = (decimal)dr["BackSellSum"];

                if (dr["ReceptionCount"] != DBNull.Value)
                    item.ReceptionCount = (int)dr["ReceptionCount"];

                if (dr["ReceptionSum"] != DBNull.Value)
                    item.ReceptionSum = (decimal)dr["ReceptionSum"];

                return item;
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
        }

    }
    #endregion
}
