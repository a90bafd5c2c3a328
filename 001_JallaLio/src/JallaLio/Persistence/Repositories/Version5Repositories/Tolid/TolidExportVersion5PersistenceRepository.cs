/*
 * Reads the export rows that belong to one master record from the accounting database and turns
 * each row into a TolidExportBusiness. GetAllAsync gets a context for the given transaction name,
 * runs the select procedure and hands each row of the open reader to LoadDataAsync, which awaits a
 * product lookup before the next row is read. The context is disposed only when no transaction
 * name is given, so a context tied to a caller's transaction stays open.
 */
using JallaLio.Model;
using JallaLio.Persistence.Repositories.Accounting;
using EntityCache.Business;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Core;
using EntityCache.Core.Repository;
using EntityCache.Core.Repository.Accounting.Tolid;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Tolid
{
    internal partial class TolidExportVersion5PersistenceRepository : ITolidExportRepository
    {
        public ContextHolder DatabaseContext { get; private set; }
        private PrdSerialPersistanceRepository _serialRepo;
        private string ContextGuid;

        public TolidExportVersion5PersistenceRepository(ContextHolder dbContext, PrdSerialPersistanceRepository serial)
        {
            DatabaseContext = dbContext;
            // Null when either dbContext or its Context is null, and every item built by
            // LoadDataAsync receives this value.
            ContextGuid = dbContext?.Context?.Guid;
            _serialRepo = serial;
        }

        public void Dispose()
        {
        }

        public async Task<List<TolidExportBusiness>> GetAllAsync(Guid masterGuid, System.Threading.CancellationToken token, string tranName)
        {
            List<TolidExportBusiness> result = new List<TolidExportBusiness>();

            // With a non-empty tranName this context belongs to the caller's transaction, which is
            // why the finally block leaves it open.
            Acc_ModelContext db = (Acc_ModelContext)await DatabaseContext.GetContextAsync(tranName);
            try
            {


                List<SqlParameter> p = new List<SqlParameter> { new SqlParameter("@MasterGuid", masterGuid) };
                using (DbDataReader dr = await db.ExecuteReaderAsync("sp_Tolid_Export_SelectRowsByOrderID", p, tranName, token, System.Data.CommandType.StoredProcedure))
                {

                    // LoadDataAsync reads from the current row, so each load is awaited before
                    // ReadAsync advances the reader.
                    while (await dr.ReadAsync(token))
                    {
                        result.Add(await LoadDataAsync(dr, token, tranName));


                    }

                    dr.Close();
                }
            }
            catch (Exception ex)
            {
                // Failures are logged and rethrown, so the caller never receives a partly filled
                // list.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await db.DisposeAsync();
            }

            return result;

        }

        private async Task<TolidExportBusiness> LoadDataAsync(DbDataReader dr, System.Threading.CancellationToken token, string tranName)
        {
            TolidExportBusiness item = new TolidExportBusiness(ContextGuid);
            try
            {
                // A column holding DBNull is skipped, leaving the property at whatever the
                // TolidExportBusiness constructor set.
                if (dr["GUID"] != DBNull.Value) item.Guid = (Guid)dr["GUID"];
                // Quantity is read through its string form and parsed with a zero fallback and the
                // argument 3, rather than unboxed directly like Price.
                if (dr["Quantity"] != DBNull.Value) item.Quantity = Utilities.ParseToDecimal(dr["Quantity"].ToString(), decimal.Zero, 3);
                if (dr["Price"] != DBNull.Value) item.Price = (decimal)dr["Price"];
                if (dr["Serial"] != DBNull.Value) item.Serial = dr["Serial"].ToString();
                if (dr["Description"] != DBNull.Value) item.Description = dr["Description"].ToString();
                // The pattern match guards against a null ToString result, and a non-null string
                // goes through ParseToDecimal with its default arguments.
                if (dr["V2QT"] != DBNull.Value) item.V2Qt = dr["V2QT"]?.ToString() is string v2Qt ? Utilities.ParseToDecimal(v2Qt) : (decimal?)null;
                if (dr["V2Price"] != DBNull.Value) item.V2Price = (decimal?)dr["V2Price"];


                // The product is resolved through the business layer within the same
                // transaction name and token; the depot is kept by its Guid and looked up when read.
                if (dr["ProductGuid"] != DBNull.Value) await item.SetProductGuidAsync((Guid)dr["ProductGuid"], EnSystem.Accounting, token, tranName);
                if (dr["DepotGuid"] != DBNull.Value) item.DepotGuid = (Guid)dr["DepotGuid"];
                if (dr["VGuid"] != DBNull.Value) item.V2Guid = (Guid?)dr["VGuid"];
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return item;
        }
    }
}
