/*
 * Reads compact Resid records that match a filter by calling the sp_Acc_Resid_GetAllCompact stored
 * procedure and mapping each result row into a ResidCompactBusiness. GetAllCompactAsync builds the
 * SQL parameters from the filter and, when statuses are selected, first saves them through
 * StimulQueryBusiness so the procedure gets them as a reference id. It then streams the rows
 * through LoadData. Both methods turn two driver error messages into OperationCanceledException,
 * and log and rethrow every other exception. The context is disposed here only when no transaction
 * name is given.
 */
#nullable enable
using JallaLio.Persistence.Repository;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using PacketParser.Filters;
using EntityCache.Business.Global;

namespace JallaLio.Persistence.Repositories.Accounting
{
    class ResidPersistenceRepository : BaseResidPersistenceRepository
    {
        public ResidPersistenceRepository(ContextHolder db) : base(db) { }

        public override async Task<IEnumerable<ResidCompactBusiness>> GetAllCompactAsync(ResidFilter filter, CancellationToken token, string tranName)
        {
            // The same tranName is passed to every call below, so the status save, the
            // SaveChangesAsync call and the reader all run under it.
            var context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                List<ResidCompactBusiness> list = new List<ResidCompactBusiness>();

                // @Status is always sent, while the date bounds and @RefId are added only when
                // set, so a filter with just Status sends one parameter.
                List<SqlParameter> parameters = new List<SqlParameter>()
                {
                    new SqlParameter("@Status", filter.Status)
                };

                if (filter?.DateFrom != null)
                    parameters.Add(new SqlParameter("@DateFrom", filter.DateFrom.Value));
                if (filter?.DateTo != null)
                    parameters.Add(new SqlParameter("@DateTo", filter.DateTo.Value));
                // A null or empty SelectedStatus skips this block, so nothing is saved and no
                // @RefId is sent.
                if (filter?.SelectedStatus?.Any() == true)
                {
                    // The selected statuses are saved first and the returned value becomes @RefId;
                    // an error result throws before the parameter is added.
                    var ret = await StimulQueryBusiness.SaveAsync(ContextGuid, filter.SelectedStatus, token, tranName).ConfigureAwait(false);
                    ret.throwExceptionIfError();
                    parameters.Add(new SqlParameter("@RefId", ret.value));
                    // This runs before the reader opens, so the saved statuses are written through
                    // this context before the stored procedure executes.
                    await context.SaveChangesAsync(token).ConfigureAwait(false);
                }


                var drProperties = await context.ExecuteReaderAsync(
                    "sp_Acc_Resid_GetAllCompact", parameters, tranName, token).ConfigureAwait(false);

                using (drProperties)
                    while (await drProperties.ReadAsync(token).ConfigureAwait(false))
                    {
                        // If the repository is disposed or the token is cancelled mid-read, the
                        // method returns null rather than the partial list or an exception, so
                        // callers must handle a null result.
                        if (IsDisposed || token.IsCancellationRequested)
                            return null;

                        list.Add(LoadData(drProperties));
                    }

                return list;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Driver messages for a user cancel or a closed connection are raised as
                // cancellation, so callers see the same exception type as on the token path; only
                // other errors reach the log.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // Only a context obtained without a transaction name is disposed; with a name the
                // context is left open after this call.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync().ConfigureAwait(false);
            }

        }

        /// <summary>
        /// Maps the current reader row. Each column is checked for DBNull, so a null leaves the
        /// property at whatever the constructor set. The casts unbox directly, so the stored type
        /// must match exactly: StatusId must arrive as a short, and an int would throw
        /// InvalidCastException, which is logged and rethrown. A missing column name also throws
        /// from the indexer.
        /// </summary>
        ResidCompactBusiness LoadData(System.Data.Common.DbDataReader dr)
        {
            try
            {
                ResidCompactBusiness _item = new ResidCompactBusiness(ContextGuid);

                if (dr["Guid"] != DBNull.Value)
                    _item.Guid = (Guid)dr["Guid"];
                if (dr["Modified"] != DBNull.Value)
                    _item.Modified = (DateTime)dr["Modified"];
                if (dr["ID2"] != DBNull.Value)
                    _item.ID2 = (long)dr["ID2"];
                if (dr["DateM"] != DBNull.Value)
                    _item.DateM = (DateTime)dr["DateM"];
                if (dr["Description"] != DBNull.Value)
                    _item.Description = dr["Description"].ToString();
                if (dr["Date1"] != DBNull.Value)
                    _item.Date1 = (DateTime)dr["Date1"];
                if (dr["Date2"] != DBNull.Value)
                    _item.Date2 = (DateTime)dr["Date2"];

                if (dr["GuidVahed"] != DBNull.Value)
                    _item.GuidVahed = (Guid)dr["GuidVahed"];
                if (dr["VahedName"] != DBNull.Value)
                    _item.VahedName = dr["VahedName"].ToString();
                if (dr["Price"] != DBNull.Value)
                    _item.Price = (decimal)dr["Price"];
                if (dr["Qt"] != DBNull.Value)
                    _item.Qt = (decimal)dr["Qt"];
                if (dr["Beyane"] != DBNull.Value)
                    _item.Beyane = (decimal)dr["Beyane"];
                if (dr["Mandeh"] != DBNull.Value)
                    _item.Mandeh = (decimal)dr["Mandeh"];

                if (dr["PrdModel"] != DBNull.Value)
                    _item.PrdModel = dr["PrdModel"].ToString();
                if (dr["PrdColor"] != DBNull.Value)
                    _item.PrdColor = dr["PrdColor"].ToString();
                if (dr["PrdSerial"] != DBNull.Value)
                    _item.PrdSerial = dr["PrdSerial"].ToString();

                if (dr["TafsilGuid"] != DBNull.Value)
                    _item.TafsilGuid = (Guid)dr["TafsilGuid"];
                if (dr["TafsilName"] != DBNull.Value)
                    _item.TafsilName = dr["TafsilName"].ToString();

                if (dr["Problems"] != DBNull.Value)
                    _item.Problems = dr["Problems"].ToString();
                if (dr["Darkhast"] != DBNull.Value)
                    _item.Darkhast = dr["Darkhast"].ToString();

                if (dr["PrdName"] != DBNull.Value)
                    _item.PrdName = dr["PrdName"].ToString();
                if (dr["StateDisplay"] != DBNull.Value)
                    _item.StateDisplay = dr["StateDisplay"].ToString();

                if (dr["StatusId"] != DBNull.Value)
                    _item.StatusId = (short)dr["StatusId"];
                if (dr["CashierGuid"] != DBNull.Value)
                    _item.CashierGuid = (Guid)dr["CashierGuid"];
                if (dr["ReceptionGuid"] != DBNull.Value)
                    _item.ReceptionGuid = (Guid)dr["ReceptionGuid"];
                if (dr["OrderGuid"] != DBNull.Value)
                    _item.OrderGuid = (Guid)dr["OrderGuid"];
                // The StatusGuid column is stored in SanadStatusReportGuid, not in a property of
                // the same name.
                if (dr["StatusGuid"] != DBNull.Value)
                    _item.SanadStatusReportGuid = (Guid)dr["StatusGuid"];

                if (dr["Reserve"] != DBNull.Value)
                    _item.Reserve = dr["Reserve"].ToString();

                // The PrdGuid column is stored in ProductGuid.
                if (dr["PrdGuid"] != DBNull.Value)
                    _item.ProductGuid = (Guid)dr["PrdGuid"];


                // Status must come back as a boolean value to unbox here.
                if (dr["Status"] != DBNull.Value)
                    _item.Status = (Boolean)dr["Status"];

                return _item;
            }
            catch (OperationCanceledException)
            {

                throw;
            }
            catch (Exception ex)
            {
                // This is the same translation as in GetAllCompactAsync, so a connection that
                // closes while a row is being mapped also comes out as cancellation.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

    }
}
