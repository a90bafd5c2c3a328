/*
 * Reads product serial records from SQL Server through three stored procedures and one raw query,
 * and maps each reader row into business objects. Each public method gets a context for the given
 * transaction name from the inherited dbContext and casts it to Acc_ModelContext. It then runs a
 * reader, maps rows with one of three private loaders, and disposes the context in finally only
 * when no transaction name was given. The filtered GetAllAsync also queries the detail repository
 * once for each serial row, under the same transaction name. Exceptions whose message matches a
 * cancellation or closed-connection text become OperationCanceledException; all other exceptions
 * are logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Business.Products.ProductSerial;
using PacketParser.Entities;
using PacketParser.Filters;

namespace JallaLio.Persistence.Repositories.Accounting
{
    //------------------------
    internal class PrdSerialPersistanceRepository : PrdSerialPersistanceRepositoryBase
    {
        /// <summary>
        /// Built from the same ContextHolder as the base class and used only by the filtered
        /// GetAllAsync, to attach detail rows to each loaded serial.
        /// </summary>
        private PrdSerialDetailPersistenceRepository _detRepo;
        //------------------------
        public PrdSerialPersistanceRepository(ContextHolder db) : base(db) => _detRepo = new PrdSerialDetailPersistenceRepository(db);
        //------------------------
        public override async Task<IEnumerable<PrdSerialBusiness>> GetAllAsync(ProductSerialFilter filter,
            CancellationToken token, string tranName)
        {
            // The using declaration disposes the monitor when the method exits, after the finally
            // block, so it spans the whole call.
            using var _ = new JaegerMonitor();
            // The finally block disposes this context only when tranName is null or empty, so a
            // context obtained under a transaction name stays open for the rest of that
            // transaction.
            var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var cnt = (Acc_ModelContext)context;
            //------------------------
            try
            {
                var lst = new List<PrdSerialBusiness>();
                //------------------------
                var parameters = new List<SqlParameter>();
                // A null filter sends an empty parameter list to the procedure.
                if (filter != null)
                {
                    // Guid.Empty counts as unset, so a filter with an empty ProductGuid adds no
                    // @productGuid parameter; DetailGuid and DepotGuid below follow the same rule.
                    if ((filter?.ProductGuid ?? Guid.Empty) != Guid.Empty)
                        parameters.Add(new SqlParameter("@productGuid", filter.ProductGuid));
                    if (!string.IsNullOrEmpty(filter.Serial))
                        parameters.Add(new SqlParameter("@serial", filter.Serial));
                    // Document.None means no document-type filter; any other value is sent as its
                    // short number.
                    if (filter.AsType != Document.None)
                        parameters.Add(new SqlParameter("@asType", ((short)filter.AsType)));
                    if (filter.DateM.HasValue)
                        parameters.Add(new SqlParameter("@DateM", filter.DateM));
                    if ((filter?.DetailGuid ?? Guid.Empty) != Guid.Empty)
                        parameters.Add(new SqlParameter("@detailGuid", filter.DetailGuid));
                    if ((filter?.DepotGuid ?? Guid.Empty) != Guid.Empty)
                        parameters.Add(new SqlParameter("@DepotGuid",filter.DepotGuid));
                }
                //------------------------
                var dr = await cnt.ExecuteReaderAsync("sp_Acc_PrdSerial_GetAll", parameters, tranName, token,
                    CommandType.StoredProcedure).ConfigureAwait(false);
                // The token passed to ReadAsync means cancellation can also surface as an
                // exception here, besides the per-row check below.
                while (await dr.ReadAsync(token).ConfigureAwait(false))
                {
                    // Checked before each row is mapped; on disposal or cancellation the method
                    // returns null instead of a partial list, so callers must handle null as well
                    // as an empty list.
                    if (IsDisposed || token.IsCancellationRequested)
                        return null;
                    //------------------------
                    var itm = LoadData(dr, true);
                    if (itm == null)
                        continue;
                    // One detail query is awaited per serial row, in sequence and while this
                    // reader is still open, so N serials cost N + 1 round trips.
                    var det = await _detRepo.GetAllAsync(itm.Guid, token, tranName).ConfigureAwait(false);
                    // Only a non-null, non-empty detail list is attached to the item.
                    if(det!=null && det.Any())
                        itm.AddDetList(det, true);
                    lst.Add(itm);
                }
                // The IsMojod filter that follows runs in memory because this procedure gets no
                // IsMojod parameter; with IsMojod = true, only items whose column read as "1" or
                // "true" survive, and rows whose column was DBNull keep the property's default.
                dr.Close();
                //-------------------------------
                if (filter?.IsMojod != null)
                    lst = lst.Where(x => x.IsMojod == filter.IsMojod).ToList();
                return lst;
            }
            catch (OperationCanceledException)
            {
                // Rethrown as-is, so cancellations are never logged.
                throw;
            }

            catch (Exception exp)
            {
                // Matched on message text only; the replacement OperationCanceledException carries
                // no inner exception, and these errors are not logged.
                if (exp.Message.Contains("Operation cancelled by user.") ||
                    exp.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                else
                    WebErrorLog.Instance.StartLog(exp);

                // A bare throw keeps the original stack trace after WebErrorLog has recorded the
                // exception.
                throw;
            }
            finally
            {
                // Runs on success, on every exception and on the early null return, so an
                // untransacted context is disposed on every path.
                if (string.IsNullOrEmpty(tranName))
                    await cnt.DisposeAsync().ConfigureAwait(false);
            }
        }

        /// <summary>
        /// برای سرچ سریال در صفحه تاریخچه سریال ها فراخوانی می شود
        /// </summary>
        public override async Task<IEnumerable<PrdSerialDetailReportBusiness>> GetAllAsync(string serial,
            Guid? depotGuid, CancellationToken token, string tranName)
        {
            using var _ = new JaegerMonitor();
            var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var cnt = (Acc_ModelContext)context;
            //------------------------
            try
            {
                var lst = new List<PrdSerialDetailReportBusiness>();
                //------------------------
                List<SqlParameter> parameters = new() { new SqlParameter("@serial", serial)};
                // @serial is always added, while the depot filter is optional: a null or
                // Guid.Empty depotGuid omits @DepotGuid.
                if ((depotGuid ?? Guid.Empty) != Guid.Empty)
                {
                    parameters.Add(new SqlParameter("@DepotGuid", depotGuid));
                }
                // The rows come from a different procedure than the filtered overload and are
                // mapped by LoadDataViewMode.
                var dr = await cnt.ExecuteReaderAsync("sp_Acc_PrdSerial_GetAllGardesh", parameters, tranName, token,
                    CommandType.StoredProcedure).ConfigureAwait(false);
                // No IsDisposed or token check runs inside this loop, so unlike the filtered
                // overload this method returns a full list or throws; it never returns null.
                while (await dr.ReadAsync(token).ConfigureAwait(false))
                {
                    lst.Add(LoadDataViewMode(dr));
                }
                dr.Close();
                return lst;
            }
            catch (OperationCanceledException)
            {
                throw;
            }

            catch (Exception exp)
            {
                // Cancellation handling and logging are the same as in the filtered overload.
                if (exp.Message.Contains("Operation cancelled by user.") ||
                    exp.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                else
                    WebErrorLog.Instance.StartLog(exp);

                throw;
            }
            finally
            {
                // Disposed only when no transaction name was supplied.
                if (string.IsNullOrEmpty(tranName))
                    await cnt.DisposeAsync().ConfigureAwait(false);
            }
        }
        //------------------------
        public override async Task<IEnumerable<PrdSerialBusiness>> GetAllWithoutDetailAsync(CancellationToken token,
            string tranName)
        {
            using var _ = new JaegerMonitor();
            var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var cnt = (Acc_ModelContext)context;
            //------------------------
            try
            {
                // This method takes no filter, and the query sends no parameters.
                var lst = new List<PrdSerialBusiness>();
                //------------------------

                var sql = "select Acc_PrdSerial.* from Acc_PrdSerial left outer join "
                          + "Acc_PrdSerialDetail on Acc_PrdSerialDetail.MasterGuid=Acc_PrdSerial.Guid " +
                          "where Acc_PrdSerialDetail.Guid is null";
                // The left outer join keeps every serial, and the IS NULL test then keeps only
                // serials with no Acc_PrdSerialDetail row whose MasterGuid matches; the query is
                // plain text, so it runs with CommandType.Text and a null parameter list.
                var dr = await cnt
                    .ExecuteReaderAsync(sql, null, tranName, token, CommandType.Text, 300)
                    .ConfigureAwait(false);
                //-------------------------------
                while (await dr.ReadAsync(token).ConfigureAwait(false))
                    lst.Add(LoadData(dr, false));
                // Rows were mapped with checkIsMojod false, so the IsMojod column is never read
                // from this table select and IsMojod keeps its default on every item.
                dr.Close();
                return lst;
            }
            catch (OperationCanceledException)
            {
                throw;
            }

            catch (Exception exp)
            {
                // Written without an else, but the behaviour is the same: matching messages become
                // a cancellation, and every other exception is logged and rethrown.
                if (exp.Message.Contains("Operation cancelled by user.") ||
                    exp.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(exp);
                throw;
            }
            finally
            {
                // Same disposal rule as the other query methods.
                if (string.IsNullOrEmpty(tranName))
                    await cnt.DisposeAsync().ConfigureAwait(false);
            }
        }
        //------------------------
        public override async Task<IEnumerable<PrdSerialReportBusiness>> GetAllModelAsync(
            ProductSerialFilter filter, CancellationToken token, string tranName)
        {
            using var _ = new JaegerMonitor();
            var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            var cnt = (Acc_ModelContext)context;
            //------------------------
            try
            {
                var lst = new List<PrdSerialReportBusiness>();
                //------------------------
                var parameters = new List<SqlParameter>();
                // Unlike the filtered GetAllAsync, this method passes IsMojod to the procedure
                // instead of filtering in memory.
                if (filter != null)
                {
                    // A ProductGroupGuid that is null or Guid.Empty sends no @GroupGuid; the
                    // .Value reads in this block run only after their null checks.
                    if ((filter.ProductGroupGuid ?? Guid.Empty) != Guid.Empty)
                        parameters.Add(new SqlParameter("@GroupGuid", filter.ProductGroupGuid.Value));
                    if (filter.IsMojod != null)
                        parameters.Add(new SqlParameter("@IsMojod", filter.IsMojod.Value));
                    // The warranty start and end dates are independent, so either bound can be
                    // sent alone.
                    if (filter.GarrantyStartDate != null)
                        parameters.Add(new SqlParameter("@GarrantyStartDate", filter.GarrantyStartDate.Value));
                    if (filter.GarrantyEndDate != null)
                        parameters.Add(new SqlParameter("@GarrantyEndDate", filter.GarrantyEndDate.Value));
                }

                var dr = await cnt.ExecuteReaderAsync("sp_Acc_PrdSerial_GetAllModel", parameters, tranName, token,
                    CommandType.StoredProcedure).ConfigureAwait(false);
                while (await dr.ReadAsync(token).ConfigureAwait(false))
                {
                    // Like the filtered GetAllAsync, this method returns null on disposal or
                    // cancellation, not the rows read so far.
                    if (IsDisposed || token.IsCancellationRequested)
                        return null;
                    // LoadDataModel expects this procedure's wider result set, including the
                    // product, depot and server-status columns.
                    var itm = LoadDataModel(dr);
                    lst.Add(itm);
                }

                // The reader is closed before the list is returned; the finally block may then
                // dispose the context.
                dr.Close();
                return lst;
            }
            catch (OperationCanceledException)
            {
                throw;
            }

            catch (Exception exp)
            {
                if (exp.Message.Contains("Operation cancelled by user.") ||
                    exp.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                else
                    WebErrorLog.Instance.StartLog(exp);

                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await cnt.DisposeAsync().ConfigureAwait(false);
            }
        }
        //------------------------
        private PrdSerialBusiness LoadData(DbDataReader dr, bool checkIsMojod)
        {
            // Maps the row at the reader's current position. A DBNull column leaves its property
            // at whatever the constructor set, and asking for a column the result set lacks throws
            // IndexOutOfRangeException.
            try
            {
                // The item takes ContextGuid from the base class.
                var itm = new PrdSerialBusiness(ContextGuid);
                if (dr["Guid"] != DBNull.Value)
                    itm.Guid = (Guid)dr["Guid"];
                if (dr["Serial"] != DBNull.Value)
                    itm.Serial = dr["Serial"].ToString();
                if (dr["GarrantyCode"] != DBNull.Value)
                    itm.GarrantyCode = dr["GarrantyCode"].ToString();
                // Direct casts need exact column types: StartDate must be a datetime and Guid
                // columns uniqueidentifier, or an InvalidCastException is raised and handled by
                // the catch below.
                if (dr["StartDate"] != DBNull.Value)
                    itm.StartDate = (DateTime)dr["StartDate"];
                if (dr["EndDate"] != DBNull.Value)
                    itm.EndDate = (DateTime)dr["EndDate"];
                if (dr["ProductGuid"] != DBNull.Value)
                    itm.ProductGuid = (Guid)dr["ProductGuid"];
                if (dr["TechnicalInfo1"] != DBNull.Value)
                    itm.TechnicalInfo1 = dr["TechnicalInfo1"].ToString();
                if (dr["TechnicalInfo2"] != DBNull.Value)
                    itm.TechnicalInfo2 = dr["TechnicalInfo2"].ToString();
                if (dr["TechnicalInfo3"] != DBNull.Value)
                    itm.TechnicalInfo3 = dr["TechnicalInfo3"].ToString();
                // Returning early here keeps result sets without an IsMojod column, such as the
                // plain table select, from throwing.
                if (!checkIsMojod)
                    return itm;
                if (dr["IsMojod"] != DBNull.Value)
                {
                    var isMojod = dr["IsMojod"].ToString();
                    // The flag is compared as text so both bit and numeric columns work: a bit
                    // true gives "True", which lowers to "true"; an int 1 gives "1"; values such
                    // as 0, 2 or "False" all set false.
                    if (isMojod == "1" || isMojod.ToLower() == "true")
                        itm.IsMojod = true;
                    else
                        itm.IsMojod = false;
                }
                return itm;
            }
            catch (OperationCanceledException)
            {
                throw;
            }

            catch (Exception exp)
            {
                // An exception rethrown from here also reaches the calling method's catch, which
                // logs it again before rethrowing.
                if (exp.Message.Contains("Operation cancelled by user.") ||
                    exp.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                else
                    WebErrorLog.Instance.StartLog(exp);

                throw;
            }
        }
         /// <summary>
         /// Maps one row of the serial history result set, with order, depot and cashier columns
         /// alongside the serial fields.
         /// </summary>
         private PrdSerialDetailReportBusiness LoadDataViewMode(DbDataReader dr)
        {
            try
            {
                var itm = new PrdSerialDetailReportBusiness(ContextGuid);
                if (dr["Guid"] != DBNull.Value)
                    itm.Guid = (Guid)dr["Guid"];
                if (dr["Serial"] != DBNull.Value)
                    itm.Serial = dr["Serial"].ToString();
                // The GarrantyCode column is stored in the GuarrantyCode property.
                if (dr["GarrantyCode"] != DBNull.Value)
                    itm.GuarrantyCode = dr["GarrantyCode"].ToString();
                if (dr["StartDate"] != DBNull.Value)
                    itm.StartDate = (DateTime)dr["StartDate"];
                if (dr["EndDate"] != DBNull.Value)
                    itm.EndDate = (DateTime)dr["EndDate"];
                if (dr["ProductGuid"] != DBNull.Value)
                    itm.ProductGuid = (Guid)dr["ProductGuid"];
                if (dr["DetailGuid"] != DBNull.Value)
                    itm.DetailGuid = (Guid)dr["DetailGuid"];
                // Unboxing to Document succeeds only when the column's boxed type matches
                // Document's underlying integral type; any other type throws InvalidCastException.
                if (dr["AsType"] != DBNull.Value)
                    itm.AsType = (Document)dr["AsType"];
                // IsVorod must come back as a bit; a numeric column would fail this cast.
                if (dr["IsVorod"] != DBNull.Value)
                    itm.IsVorod = (bool)dr["IsVorod"];
                if (dr["OrderDate"] != DBNull.Value)
                    itm.OrderDate = (DateTime)dr["OrderDate"];
                if (dr["CashierGuid"] != DBNull.Value)
                    itm.CashierGuid = (Guid)dr["CashierGuid"];
                if (dr["OrderDescription"] != DBNull.Value)
                    itm.OrderDescription = dr["OrderDescription"].ToString();
                if (dr["OrderGuid"] != DBNull.Value)
                    itm.OrderGuid = (Guid)dr["OrderGuid"];
                if (dr["DepotGuid"] != DBNull.Value)
                    itm.DepotGuid = (Guid)dr["DepotGuid"];
                if (dr["DepotName"] != DBNull.Value)
                    itm.DepotName = dr["DepotName"].ToString();
                // Every column named above must exist in the result set, even if all its values
                // are null.
                return itm;
            }
            catch (OperationCanceledException)
            {
                throw;
            }

            catch (Exception exp)
            {
                // Mapping failures are handled the same way as in LoadData.
                if (exp.Message.Contains("Operation cancelled by user.") ||
                    exp.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                else
                    WebErrorLog.Instance.StartLog(exp);

                throw;
            }
        }
        //------------------------
        private PrdSerialReportBusiness LoadDataModel(DbDataReader dr)
        {
            try
            {
                // Unlike the other two loaders, this one creates its item without ContextGuid.
                var itm = new PrdSerialReportBusiness();
                if (dr["Guid"] != DBNull.Value)
                    itm.Guid = (Guid)dr["Guid"];
                //------------------------
                if (dr["Status"] != DBNull.Value)
                    itm.Status = (bool)dr["Status"];
                if (dr["ProductGuid"] != DBNull.Value)
                    itm.ProductGuid = (Guid)dr["ProductGuid"];
                if (dr["Serial"] != DBNull.Value)
                    itm.Serial = dr["Serial"].ToString();
                if (dr["GarrantyCode"] != DBNull.Value)
                    itm.GarrantyCode = dr["GarrantyCode"].ToString();
                if (dr["StartDate"] != DBNull.Value)
                    itm.StartDate = (DateTime)dr["StartDate"];
                if (dr["EndDate"] != DBNull.Value)
                    itm.EndDate = (DateTime)dr["EndDate"];
                //------------------------
                if (dr["ProductName"] != DBNull.Value)
                    itm.ProductName = dr["ProductName"].ToString();
                // ProductCode must be a bigint, because unboxing an int column to long throws;
                // ServerStatus below follows the same rule for its enum's underlying type.
                if (dr["ProductCode"] != DBNull.Value)
                    itm.ProductCode = (long)dr["ProductCode"];
                //-------------------------------
                if (dr["IsMojod"] != DBNull.Value)
                {
                    var isMojod = dr["IsMojod"].ToString();
                    // Uses the same text comparison as LoadData, so "1" and any casing of "true"
                    // map to true.
                    if (isMojod == "1" || isMojod.ToLower() == "true")
                        itm.IsMojod = true;
                    else
                        itm.IsMojod = false;
                }
                //------------------------
                if (dr["ServerStatus"] != DBNull.Value)
                    itm.ServerStatus = (ServerStatusForClient)dr["ServerStatus"];
                //------------------------
                if (dr["TechnicalInfo1"] != DBNull.Value)
                    itm.TechnicalInfo1 = dr["TechnicalInfo1"].ToString();
                if (dr["TechnicalInfo2"] != DBNull.Value)
                    itm.TechnicalInfo2 = dr["TechnicalInfo2"].ToString();
                if (dr["TechnicalInfo3"] != DBNull.Value)
                    itm.TechnicalInfo3 = dr["TechnicalInfo3"].ToString();
                //------------------------
                if (dr["DepotGuid"] != DBNull.Value)
                    itm.DepotGuid = (Guid)(dr["DepotGuid"]);
                // DepotGuid and DepotName come straight from the row with no lookup.
                if (dr["DepotName"] != DBNull.Value)
                    itm.DepotName = (dr["DepotName"].ToString());
                return itm;
            }
            catch (OperationCanceledException)
            {
                throw;
            }

            catch (Exception exp)
            {
                // Mapping errors are handled as elsewhere and logged again by GetAllModelAsync
                // when they propagate.
                if (exp.Message.Contains("Operation cancelled by user.") ||
                    exp.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                else
                    WebErrorLog.Instance.StartLog(exp);

                throw;
            }
        }
        //------------------------
    }
}
