/*
 * Reads product serial records and their report rows from the accounting database through stored
 * procedures and one inline query, and maps each result row into business objects. Each public
 * method takes a context from the shared ContextHolder using the transaction name, reads every
 * row, closes the reader, and logs then rethrows any error. The context is disposed only when no
 * transaction name was given. The filtered read can narrow the rows twice in memory after the
 * database call: first by IsMojod, then by warehouse, using one awaited depot lookup per serial
 * detail.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting;
using PacketParser.Entities;
using PacketParser.Filters;
using JallaLio.Model;
using System.Data.SqlClient;
using Microsoft.EntityFrameworkCore;
using Serilog;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class PrdSerialPersistanceRepository : PrdSerialPersistanceRepositoryBase
    {
        /// <summary>
        /// Built from the same ContextHolder as this repository, so it shares that context source.
        /// </summary>
        private PrdSerialDetailPersistenceRepository _detRepo;
        public PrdSerialPersistanceRepository(ContextHolder db)
            : base(db)
        {
            _detRepo = new PrdSerialDetailPersistenceRepository(db);
        }
        /// <summary>
        /// Returns serials that match the filter; with a null filter the procedure gets no
        /// parameters and every returned row is kept.
        /// </summary>
        public override async Task<IEnumerable<PrdSerialBusiness>> GetAllAsync(ProductSerialFilter filter, CancellationToken token, string tranName)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            // The context is tied to tranName, so work done here joins that named transaction when
            // one is given.
            var dbContext = ((Acc_ModelContext)await this.dbContext.GetContextAsync(tranName));
            try
            {
                List<PrdSerialBusiness> result = new List<PrdSerialBusiness>();

                List<SqlParameter> sqlParameters = new List<SqlParameter>();

                // Only set values become parameters. For example, a filter with a ProductGuid and
                // an empty Serial sends only @productGuid.
                if (filter != null)
                {
                    if (filter.ProductGuid != Guid.Empty)
                    {
                        sqlParameters.Add(new SqlParameter("@productGuid", filter.ProductGuid));
                    }

                    if (!string.IsNullOrEmpty(filter.Serial))
                    {
                        sqlParameters.Add(new SqlParameter("@serial", filter.Serial));
                    }
                    if (filter.AsType != PacketParser.Entities.Document.None)
                        sqlParameters.Add(new SqlParameter("@asType", (short)filter.AsType));
                    if (filter.DetailGuid != Guid.Empty)
                        sqlParameters.Add(new SqlParameter("@detailGuid", filter.DetailGuid));
                }

                var dr = await dbContext.ExecuteReaderAsync("sp_Acc_PrdSerial_GetAll", sqlParameters, tranName, token: token);
                while (await dr.ReadAsync())
                {
                    // Passing true makes LoadData also read the IsMojod column.
                    result.Add(LoadData(dr, true));
                }
                dr.Close();
                // IsMojod is filtered in memory, after every row has been read. A filter value of
                // true keeps only rows whose column was read as true.
                if (filter?.IsMojod != null)
                {
                    result = result.Where(x => x.IsMojod == filter.IsMojod).ToList();
                }
                // No warehouse in the filter, including a null filter, means no depot step, and
                // the result is returned as it stands.
                if (filter?.DepotGuid == null || filter.DepotGuid == Guid.Empty)
                    return result;
                List<PrdSerialBusiness> naferaz = new List<PrdSerialBusiness>();
                foreach (var prdSerial in result)
                {
                    if (prdSerial == null)
                        continue;
                    // A serial is added once, at the first of its details that matches the
                    // warehouse, and the rest of its details are skipped. Each detail costs one
                    // awaited lookup, so time grows with the total number of details.
                    foreach (var det in prdSerial.DetList)
                    {
                        // Detail types outside the two branches below keep Guid.Empty, which can
                        // never equal the non-empty DepotGuid, so such details never make a serial
                        // match.
                        Guid guid = Guid.Empty;
                        if (det.AsType == Document.PoseshAnbarDet)
                        {
                            guid = await PrdAnbarGardaniDetBusiness.GetDepotGuidAsync(ContextGuid, det.DetailGuid, token, tranName);
                        }
                        else if (det.AsType == Document.Order || det.AsType == Document.OrderTaskid || det.AsType == Document.Bill || det.AsType == Document.BillBargasht)
                        {
                            guid = await OrderDetailBusiness.GetDepotGuidAsync(ContextGuid, det.DetailGuid, token, tranName);
                        }
                        if (guid == filter.DepotGuid)
                        {
                            naferaz.Add(prdSerial);
                            break;
                        }
                    }
                }
                return naferaz;
            }
            catch (Exception ex)
            {
                // The message template is empty; the bare throw rethrows with the original stack
                // trace.
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                // A named transaction's context is left open; only a context taken without a name
                // is disposed here.
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync();
            }
        }
        /// <summary>
        /// Returns the report rows that sp_Acc_PrdSerial_GetAllGardesh gives for one serial value.
        /// </summary>
        public async override Task<IEnumerable<PrdSerialReportBusiness>> GetAllAsync(string serial, CancellationToken token, string tranName)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            var dbContext = ((Acc_ModelContext)await this.dbContext.GetContextAsync(tranName));
            try
            {
                List<PrdSerialReportBusiness> result = new List<PrdSerialReportBusiness>();
                List<SqlParameter> sqlParameters = new List<SqlParameter>()
                {
                    new SqlParameter("@serial",serial),
                };
                var dr = await dbContext.ExecuteReaderAsync("sp_Acc_PrdSerial_GetAllGardesh", sqlParameters, tranName, token: token);
                while (await dr.ReadAsync())
                {
                    result.Add(LoadDataViewMode(dr));
                }
                dr.Close();
                return result;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync();
            }
        }
        /// <summary>
        /// Returns serials that have no detail rows: the left outer join leaves
        /// Acc_PrdSerialDetail.Guid null only where no detail's MasterGuid matches.
        /// </summary>
        public async override Task<IEnumerable<PrdSerialBusiness>> GetAllWithoutDetailAsync(CancellationToken token, string tranName)
        {
            using JaegerMonitor monitor = new JaegerMonitor();
            var dbContext = ((Acc_ModelContext)await this.dbContext.GetContextAsync(tranName));
            try
            {
                List<PrdSerialBusiness> result = new List<PrdSerialBusiness>();
                string sql = "select Acc_PrdSerial.* from Acc_PrdSerial left outer join Acc_PrdSerialDetail on Acc_PrdSerialDetail.MasterGuid=Acc_PrdSerial.Guid where Acc_PrdSerialDetail.Guid is null";
                // Runs the query as text rather than as a stored procedure name, with no
                // parameters.
                var dr = await dbContext.ExecuteReaderAsync(sql, null, tranName, token, CommandType.Text, 300);
                while (await dr.ReadAsync())
                {
                    // False skips IsMojod, so these objects keep its default value.
                    result.Add(LoadData(dr, false));
                }
                dr.Close();
                return result;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync();
            }
        }
        /// <summary>
        /// Maps one reader row; every column that is DBNull leaves the matching property at its
        /// default.
        /// </summary>
        PrdSerialBusiness LoadData(DbDataReader dr, bool checkIsMojod)
        {
            try
            {
                PrdSerialBusiness prdSerial = new PrdSerialBusiness(ContextGuid);

                if (dr["Guid"] != DBNull.Value)
                {
                    prdSerial.Guid = (Guid)dr["Guid"];
                }
                if (dr["Serial"] != DBNull.Value)
                {
                    prdSerial.Serial = dr["Serial"].ToString();
                }
                if (dr["GarrantyCode"] != DBNull.Value)
                {
                    prdSerial.GarrantyCode = dr["GarrantyCode"].ToString();
                }
                if (dr["StartDate"] != DBNull.Value)
                {
                    prdSerial.StartDate = (DateTime?)dr["StartDate"];
                }
                if (dr["EndDate"] != DBNull.Value)
                {
                    prdSerial.EndDate = (DateTime?)dr["EndDate"];
                }
                if (dr["ProductGuid"] != DBNull.Value)
                {
                    prdSerial.ProductGuid = (Guid)dr["ProductGuid"];
                }
                // Callers of the inline query pass false, so IsMojod is never read for that
                // query's rows.
                if (checkIsMojod == false)
                {
                    return prdSerial;
                }
                if (dr["IsMojod"] != DBNull.Value)
                {
                    // The value is compared as text, so a bit column read as "True" and a numeric
                    // 1 both become true, while any other non-null text, such as "0" or "False",
                    // becomes false.
                    var mojod = dr["IsMojod"].ToString();
                    if (mojod == "1" || mojod.ToLower() == "true")
                    {
                        prdSerial.IsMojod = true;
                    }
                    else
                    {
                        prdSerial.IsMojod = false;
                    }
                }
                return prdSerial;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
        /// <summary>
        /// Maps one report row, copying the serial columns and the columns that
        /// sp_Acc_PrdSerial_GetAllGardesh adds for the detail and the order.
        /// </summary>
        PrdSerialReportBusiness LoadDataViewMode(DbDataReader dr)
        {
            try
            {
                PrdSerialReportBusiness prdSerial = new PrdSerialReportBusiness(ContextGuid);

                if (dr["Guid"] != DBNull.Value)
                {
                    prdSerial.Guid = (Guid)dr["Guid"];
                }
                if (dr["Serial"] != DBNull.Value)
                {
                    prdSerial.Serial = dr["Serial"].ToString();
                }
                if (dr["GarrantyCode"] != DBNull.Value)
                {
                    // The column GarrantyCode is stored in the property GuarrantyCode.
                    prdSerial.GuarrantyCode = dr["GarrantyCode"].ToString();
                }
                if (dr["StartDate"] != DBNull.Value)
                {
                    prdSerial.StartDate = (DateTime?)dr["StartDate"];
                }
                if (dr["EndDate"] != DBNull.Value)
                {
                    prdSerial.EndDate = (DateTime?)dr["EndDate"];
                }
                if (dr["ProductGuid"] != DBNull.Value)
                {
                    prdSerial.ProductGuid = (Guid)dr["ProductGuid"];
                }

                if (dr["DetailGuid"] != DBNull.Value)
                {
                    prdSerial.DetailGuid = (Guid)dr["DetailGuid"];
                }
                if (dr["AsType"] != DBNull.Value)
                {
                    // The value is converted to the Document enum by a direct cast, with no range
                    // check.
                    prdSerial.AsType = (Document)dr["AsType"];

                }
                if (dr["IsVorod"] != DBNull.Value)
                {
                    prdSerial.IsVorod = (bool)dr["IsVorod"];

                }
                if (dr["OrderDate"] != DBNull.Value)
                {
                    // OrderDate is cast to a non-nullable DateTime, unlike StartDate and EndDate
                    // above.
                    prdSerial.OrderDate = (DateTime)dr["OrderDate"];
                }
                if (dr["CashierGuid"] != DBNull.Value)
                {
                    prdSerial.CashierGuid = (Guid)dr["CashierGuid"];
                }

                if (dr["OrderDescription"] != DBNull.Value)
                {
                    prdSerial.OrderDescription = dr["OrderDescription"].ToString();
                }
                if (dr["OrderGuid"] != DBNull.Value)
                {
                    prdSerial.OrderGuid = (Guid?)dr["OrderGuid"];
                }
                
               
                return prdSerial;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }
    }
}
