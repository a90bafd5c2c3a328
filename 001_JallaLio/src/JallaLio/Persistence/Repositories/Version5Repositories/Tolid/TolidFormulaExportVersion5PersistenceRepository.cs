/*
 * Deletes and reads the formula export rows that belong to one master record in the accounting
 * database. Both public methods get a context for the given transaction name, run a stored
 * procedure keyed by the master Guid, and dispose the context only when no transaction name is
 * given, so a context tied to a caller's transaction stays open. RemoveAsync reports failure
 * inside its ReturnedSaveFuncInfo, while GetAllAsync logs and rethrows. GetAllAsync passes each
 * reader row to LoadDataAsync, which maps the columns and awaits the product lookup.
 */
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Tolid;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Version5Repositories.Tolid
{
    partial class TolidFormulaExportVersion5PersistenceRepository : ITolidFormulaExportRepository
    {
        public ContextHolder DatabaseContext { get; private set; }
        private string ContextGuid;
        public TolidFormulaExportVersion5PersistenceRepository(ContextHolder dbContext)
        {
            DatabaseContext = dbContext;
            // Each TolidFormulaExportBusiness built by LoadDataAsync is created with this Guid.
            ContextGuid = dbContext.Context.Guid;
        }
        public void Dispose()
        {
        }

        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid masterGuid, System.Threading.CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo result = new ReturnedSaveFuncInfo();
            Acc_ModelContext db = (Acc_ModelContext)await DatabaseContext.GetContextAsync(tranName);
            try
            {

                List<SqlParameter> p = new List<SqlParameter> {
                        new SqlParameter("MasterGuid", masterGuid) };


                // The result of ExecuteNoneQueryAsync for the delete procedure is stored in the
                // result as a value.
                result.AddReturnedValue(await db.ExecuteNoneQueryAsync("sp_Tolid_Formula_Export_DeleteRow", p, tranName, token), ReturnedState.Value);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // The exception is recorded in the result instead of being thrown, so callers must
                // inspect the returned info to detect a failed delete.
                result.AddReturnedValue(ex);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await db.DisposeAsync();
            }

            return result;
        }

        public async Task<List<TolidFormulaExportBusiness>> GetAllAsync(Guid masterGuid, System.Threading.CancellationToken token, string tranName)
        {
            List<TolidFormulaExportBusiness> result = new List<TolidFormulaExportBusiness>();
            Acc_ModelContext db = (Acc_ModelContext)await DatabaseContext.GetContextAsync(tranName);
            try
            {
                List<SqlParameter> p = new List<SqlParameter> { new SqlParameter("@MasterGuid", masterGuid) };
                using (DbDataReader dr = await db.ExecuteReaderAsync("sp_Tolid_Formula_Export_SelectRowsByMaster", p, tranName, token, System.Data.CommandType.StoredProcedure))
                {

                    // Each LoadDataAsync call is awaited before ReadAsync moves on, since it reads
                    // from the current row.
                    while (await dr.ReadAsync(token))
                    {
                        result.Add(await LoadDataAsync(dr, token, tranName));


                    }

                    dr.Close();
                }
            }
            catch (Exception ex)
            {
                // Unlike RemoveAsync, a read failure is logged and rethrown.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName)) await db.DisposeAsync();
            }

            return result;

        }

        private async Task<TolidFormulaExportBusiness> LoadDataAsync(DbDataReader dr, System.Threading.CancellationToken token, string tranName)
        {
            TolidFormulaExportBusiness item = new TolidFormulaExportBusiness(ContextGuid);
            try
            {
                // Columns holding DBNull are skipped, so the matching properties keep the values
                // set by the constructor.
                if (dr["Guid"] != DBNull.Value) item.Guid = (Guid)dr["Guid"];
                if (dr["MasterGuid"] != DBNull.Value) item.MasterGuid = (Guid)dr["MasterGuid"];
                // A boxed double can only be unboxed as double, so the value is unboxed to Double
                // first and then converted, because a direct (decimal) unbox would throw
                // InvalidCastException.
                if (dr["Quantity"] != DBNull.Value) item.Quantity = (decimal)(Double)dr["Quantity"];
                if (dr["Description"] != DBNull.Value) item.Description = dr["Description"].ToString();

                // The product is resolved under the same transaction name and token as the
                // enclosing read.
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
