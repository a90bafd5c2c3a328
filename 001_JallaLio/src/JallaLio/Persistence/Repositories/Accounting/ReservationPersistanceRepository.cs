/*
 * Queries reservations through sp_Reservation_GetAll, optionally narrowed by a ReservationFilter,
 * and turns each row into a ReservationReportBusiness. GetAllModelAsync turns each filter field
 * that is set into a named SqlParameter, reads the result rows and passes each one to LoadData.
 * Both methods turn the two cancel messages into OperationCanceledException and log other errors
 * before rethrowing. The context is disposed only when no transaction name is given.
 */
using EntityCache.Business.Accounting.Reservation;
using PacketParser.Entities;
using PacketParser.Filters.Hotel;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.ReservationClass;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    class ReservationPersistanceRepository : ReservationBasePersistanceRepository
    {

        #region -- Constructor -- 
        public ReservationPersistanceRepository(ContextHolder db) : base(db) { }
        #endregion

        /// <summary>
        /// Returns null if the repository is disposed or the token is cancelled between rows.
        /// Otherwise it returns the mapped list, which is empty when no rows match.
        /// </summary>
        public override async Task<IEnumerable<ReservationReportBusiness>> GetAllModelAsync(ReservationFilter filter, CancellationToken token, string tranName)
        {
            var useConnection = await dbContext.GetContextAsync(tranName, 60000);
            try
            {
                List<ReservationReportBusiness> list = new List<ReservationReportBusiness>();

                // A null filter sends null parameters, so the procedure runs with no arguments. A
                // filter with nothing set sends an empty list.
                List<SqlParameter> parameters = null;
                if (filter != null)
                {
                    parameters = new List<SqlParameter>();
                    if (filter.Status.HasValue)
                        parameters.Add(new SqlParameter("@Status", filter.Status.Value));
                    if (filter.DateFrom.HasValue)
                        parameters.Add(new SqlParameter("@DateFrom", filter.DateFrom.Value));
                    if (filter.DateTo.HasValue)
                        parameters.Add(new SqlParameter("@DateTo", filter.DateTo.Value));
                    if (filter.TafsilGuid.HasValue)
                        parameters.Add(new SqlParameter("@TafsilGuid", filter.TafsilGuid.Value));
                    if (filter.CashierGuid.HasValue)
                        parameters.Add(new SqlParameter("@CashierGuid", filter.CashierGuid.Value));
                    // Nullable fields are sent only when they have a value, while the number
                    // bounds are sent only when non-zero, so 0 can never be passed as a bound.
                    // Example: Status set and NumberTo 50 sends only @Status and @NumberTo.
                    if (filter.NumberFrom != 0)
                        parameters.Add(new SqlParameter("@NumberFrom", filter.NumberFrom));
                    if (filter.NumberTo != 0)
                        parameters.Add(new SqlParameter("@NumberTo", filter.NumberTo));
                }


                using (DbDataReader dr = await useConnection.ExecuteReaderAsync("sp_Reservation_GetAll", parameters, tranName,
               token, CommandType.StoredProcedure))
                {
                    while (await dr.ReadAsync(token))
                    {
                        if (IsDisposed || token.IsCancellationRequested)
                        {
                            return null;
                        }
                        list.Add(LoadData(dr));
                    }
                    return list;
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Cancel and closed-connection provider messages become OperationCanceledException
                // without logging; any other exception is logged and rethrown with its stack.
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
                    await useConnection.DisposeAsync();
                }
            }
        }

        /// <summary>
        /// Columns holding DBNull leave defaults on the item. OrderGuid and ReceptionGuid are
        /// nullable, so they stay null for DBNull rather than becoming Guid.Empty. Number is
        /// unboxed straight to int, so a column of any other numeric type throws
        /// InvalidCastException, which is logged and rethrown.
        /// </summary>
        private ReservationReportBusiness LoadData(DbDataReader dr)
        {
            try
            {
                ReservationReportBusiness item = new ReservationReportBusiness();

                if (dr["Guid"] != DBNull.Value) item.Guid = (Guid)dr["Guid"];
                if (dr["CashierGuid"] != DBNull.Value) item.CashierGuid = (Guid)dr["CashierGuid"];
                if (dr["CashierName"] != DBNull.Value) item.CashierName = dr["CashierName"].ToString();
                if (dr["DateM"] != DBNull.Value) item.DateM = (DateTime)dr["DateM"];
                if (dr["Description"] != DBNull.Value) item.Description = dr["Description"].ToString();
                if (dr["OrderGuid"] != DBNull.Value) item.OrderGuid = (Guid?)dr["OrderGuid"];
                if (dr["ReceptionGuid"] != DBNull.Value) item.ReceptionGuid = (Guid?)dr["ReceptionGuid"];
                if (dr["OrderSum"] != DBNull.Value) item.OrderSum = (decimal)dr["OrderSum"];
                if (dr["ReceptionSum"] != DBNull.Value) item.ReceptionSum = (decimal)dr["ReceptionSum"];
                if (dr["TafsilGuid"] != DBNull.Value) item.TafsilGuid = (Guid)dr["TafsilGuid"];
                if (dr["TafsilName"] != DBNull.Value) item.TafsilName = dr["TafsilName"].ToString();
                if (dr["Number"] != DBNull.Value) item.Number = (int)dr["Number"];

                return item;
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
    }
}
