/*
 * Fetches a filtered list of ResidCompactBusiness records through sp_Acc_Resid_GetAllCompact.
 * GetAllCompactAsync turns the optional ResidFilter into SQL parameters. Before doing so, it saves
 * any selected statuses through StimulQueryBusiness to get a reference id that is passed to the
 * procedure. LoadData then maps each row. Reading stops with a null result if the repository is
 * disposed or the token is cancelled. Contexts opened without a transaction name are disposed at
 * the end, and failures are logged and rethrown.
 */
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Business.Global;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Global;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Data.SqlClient;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting;
using Acc_ModelContext = JallaLio.Model.Acc_ModelContext;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class ResidPersistenceRepository : BaseResidPersistenceRepository
    {
        public override async Task<IEnumerable<ResidCompactBusiness>> GetAllCompactAsync(ResidFilter filter, CancellationToken token, string tranName)
        {
            var context = await dbContext.GetContextAsync(tranName);

            try
            {
                var res = new List<ResidCompactBusiness>();

                // Parameters are added only for the filter parts that are set, so a null filter
                // runs the procedure with an empty parameter list.
                var para = new List<SqlParameter>();
                if (filter?.DateFrom != null)
                    para.Add(new SqlParameter("@DateFrom", filter.DateFrom.Value));
                if (filter?.DateTo != null)
                    para.Add(new SqlParameter("@DateTo", filter.DateTo.Value));
                // The status list is not sent directly. It is saved first, and only the returned
                // reference id goes to the procedure as @RefId. An empty list adds nothing, just
                // like a missing status filter.
                if (filter?.SelectedStatus?.Any() == true)
                {
                    var refId = await StimulQueryBusiness.SaveAsync(ContextGuid, filter.SelectedStatus, token);
                    // This runs before the reader is opened, so a failed save never reaches the
                    // stored procedure call.
                    refId.throwExceptionIfError();
                    para.Add(new SqlParameter("@RefId", refId.value));
                }
                // Because of the using declaration, the reader is disposed when the try block
                // exits, including on the early null return. That happens before the finally block
                // disposes the context.
                using var dr = await context.ExecuteReaderAsync("sp_Acc_Resid_GetAllCompact", para, tranName, token, CommandType.StoredProcedure);

                while (await dr.ReadAsync())
                {
                    // Checked on every row so a long read can be abandoned. Callers then get null,
                    // not a partial list, and must tell that apart from an empty result.
                    if (IsDisposed || token.IsCancellationRequested)
                    {
                        return null;
                    }
                    res.Add(LoadData(dr));
                }

                return res;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
            finally
            {
                // Only a context created outside a named transaction is disposed. A transaction's
                // context stays open for the caller's later steps.
                if (string.IsNullOrEmpty(tranName))
                    await context.DisposeAsync();
            }

        }



        public ResidPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        private ResidCompactBusiness LoadData(System.Data.Common.DbDataReader dr)
        {
            try
            {
                // Each column is copied only when it is not DBNull. The casts are direct, so the
                // column types must match exactly. ID2 must arrive as long (SQL bigint), StatusId
                // as short (smallint), and the amount columns as decimal. Any other type throws
                // InvalidCastException, which is logged and rethrown.
                var res = new ResidCompactBusiness(ContextGuid);

                if (dr["Guid"] != DBNull.Value)
                    res.Guid = (Guid)dr["Guid"];

                if (dr["Modified"] != DBNull.Value)
                    res.Modified = (DateTime)dr["Modified"];


                if (dr["ID2"] != DBNull.Value)
                    res.ID2 = (long)dr["ID2"];

                if (dr["DateM"] != DBNull.Value)
                    res.DateM = (DateTime)dr["DateM"];


                if (dr["Description"] != DBNull.Value)
                    res.Description = dr["Description"].ToString();


                if (dr["Date1"] != DBNull.Value)
                    res.Date1 = (DateTime)dr["Date1"];

                if (dr["Date2"] != DBNull.Value)
                    res.Date2 = (DateTime)dr["Date2"];

                if (dr["GuidVahed"] != DBNull.Value)
                    res.GuidVahed = (Guid)dr["GuidVahed"];

                if (dr["VahedName"] != DBNull.Value)
                    res.VahedName = dr["VahedName"].ToString();

                if (dr["Price"] != DBNull.Value)
                    res.Price = (decimal)dr["Price"];

                if (dr["Qt"] != DBNull.Value)
                    res.Qt = (decimal)dr["Qt"];

                if (dr["Beyane"] != DBNull.Value)
                    res.Beyane = (decimal)dr["Beyane"];

                if (dr["Mandeh"] != DBNull.Value)
                    res.Mandeh = (decimal)dr["Mandeh"];

                if (dr["PrdModel"] != DBNull.Value)
                    res.PrdModel = dr["PrdModel"].ToString();

                if (dr["PrdColor"] != DBNull.Value)
                    res.PrdColor = dr["PrdColor"].ToString();


                if (dr["PrdSerial"] != DBNull.Value)
                    res.PrdSerial = dr["PrdSerial"].ToString();

                if (dr["TafsilGuid"] != DBNull.Value)
                    res.TafsilGuid = (Guid)dr["TafsilGuid"];
                
                if (dr["TafsilName"] != DBNull.Value)
                    res.TafsilName = dr["TafsilName"].ToString();

                if (dr["Problems"] != DBNull.Value)
                    res.Problems = dr["Problems"].ToString();

                if (dr["Darkhast"] != DBNull.Value)
                    res.Darkhast = dr["Darkhast"].ToString();

                if (dr["PrdName"] != DBNull.Value)
                    res.PrdName = dr["PrdName"].ToString();

                if (dr["StateDisplay"] != DBNull.Value)
                    res.StateDisplay = dr["StateDisplay"].ToString();

                if (dr["StatusId"] != DBNull.Value)
                    res.StatusId = (short)dr["StatusId"];

                if (dr["CashierGuid"] != DBNull.Value)
                    res.CashierGuid = (Guid)dr["CashierGuid"];
                if (dr["ReceptionGuid"] != DBNull.Value)
                    res.ReceptionGuid = (Guid)dr["ReceptionGuid"];

                if (dr["OrderGuid"] != DBNull.Value)
                    res.OrderGuid = (Guid)dr["OrderGuid"];

                if (dr["PrdGroupGuid"] != DBNull.Value)
                    res.PrdGroupGuid = (Guid)dr["PrdGroupGuid"];

                // The StatusGuid column fills SanadStatusReportGuid. This is the only column here
                // whose property name differs from the column name.
                if (dr["StatusGuid"] != DBNull.Value)
                    res.SanadStatusReportGuid = (Guid)dr["StatusGuid"];

                if (dr["Reserve"] != DBNull.Value)
                    res.Reserve = dr["Reserve"].ToString();
                return res;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
                throw;
            }
        }
    }
}
