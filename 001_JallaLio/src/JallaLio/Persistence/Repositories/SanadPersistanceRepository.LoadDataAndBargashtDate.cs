/*
 * Reads accounting voucher ("Sanad") rows into business objects, runs a manual voucher-update
 * stored procedure, and looks up a "Bargasht" date for a price and a debit/credit Tafsil pair.
 * LoadDataAsync copies the current reader row into a model and, when asked, also fetches and maps
 * its detail rows through _autoArticles. The two database methods take a context by tranName and
 * dispose it only when tranName is empty, so a caller-owned transaction keeps its context open.
 * All three methods handle errors the same way: a cancellation is rethrown, ADO messages for a
 * user cancel or a closed connection become OperationCanceledException, and any other error is
 * logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Threading.Tasks;
using JallaLio.AssistanceClasses;
using JallaLio.Model;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Sanad;
using EntityCache.Business.Core;
using EntityCache.Mapping.BusinessMappers.Sanad;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Accounting;

namespace JallaLio.Persistence.Repositories
{
    internal partial class SanadPersistanceRepository : SanadPersistanceRepositoryBase
    {
        protected async Task<EntityCache.Business.SanadBusiness> LoadDataAsync(System.Threading.CancellationToken token, System.Data.Common.DbDataReader dr, bool isLoadDets = false, string tranName = "")
        {
            try
            {
                // A positive SanadNo in the row becomes the model id; zero or a negative value
                // takes a fresh id from NextIdAsync instead. For example, a row with SanadNo 0
                // gets whatever NextIdAsync returns.
                int guid = (int)dr["SanadNo"] > 0 ? (int)dr["SanadNo"] : await EntityCache.Business.SanadBusiness.NextIdAsync(ContextGuid, token, tranName);

                var model = new EntityCache.Business.SanadBusiness(ContextGuid, guid);
                if (dr["SanadNo"] != DBNull.Value)
                    model.SanadNo = guid;
                if (dr["SanadST"] != DBNull.Value)
                    model.SanadSt = (SanadSt)dr["SanadST"];
                if (dr["DateM"] != DBNull.Value)
                    model.DateM = (DateTime)dr["DateM"];
                if (dr["Description"] != DBNull.Value)
                    model.Description = dr["Description"].ToString();
                if (dr["GUID"] != DBNull.Value)
                    model.Guid = (Guid)dr["GUID"];
                if (dr["UserGuid"] != DBNull.Value)
                    model.UserGuid = (Guid)dr["UserGuid"];
                // The boxed column value must be unboxed as Int16 before the enum cast, because C#
                // unboxing requires the exact stored type; a column of any other type would throw
                // InvalidCastException.
                if (dr["SanadType"] != DBNull.Value)
                    model.SanadType = (SanadType)(Int16)dr["SanadType"];

                // Every model built here is marked New, whether or not its row already held a
                // positive SanadNo.
                model.ChangeStatus = EntityChangeSt.New;

                if (isLoadDets)
                {

                    var autoArticles = _autoArticles;

                    // Detail rows are looked up by the number the model itself reports, then
                    // mapped into a new list and added to the model under the Accounting system.
                    var sanadNo = await model.GetSanadNoAsync(token, tranName);
                    var list = await autoArticles.GetAllSanadDetailsAsync(sanadNo, token, tranName);

                    autoArticles = null;


                    var lstDets = await SanadDetMapper.Instance.MapListAsync(ContextGuid, list, new List<Sanad_DetBusiness>(), tranName, token);
                    await model.AddRangeToListSanadAsync(lstDets, EnSystem.Accounting, token: token);
                }

                return model;

            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Message matching turns driver-level cancel and closed-connection errors into
                // OperationCanceledException, so callers see one kind of cancellation.
                if (ex.Message.Contains(ADOExceptions.OperationCancelledByUser) || ex.Message.Contains(ADOExceptions.InvalidOperationConnectionClosed)) throw new OperationCanceledException();
                else
                {
                    WebErrorLog.Instance.StartLog(ex); throw;
                }

            }
        }

        public async Task<int> UpdateVSanadDetailAsync(string tranName, short mode, Guid asGuid, int sanadNo, int oldSanadNo, Guid cashierGuid, string oldDateSh, System.Threading.CancellationToken token)
        {
            try
            {
                // With an empty tranName this context belongs to the call and is disposed in the
                // finally block; otherwise it is left to the caller's transaction.
                var _dbContext = await this.dbContext.GetContextAsync(tranName);
                try
                {
                    int result = 0;
                    List<SqlParameter> parametersSq = new List<SqlParameter>{
                        new SqlParameter($"@ModifiedMode",mode),
                        new SqlParameter($"@Guid",asGuid),
                        new SqlParameter($"@SanadNO",sanadNo),
                        new SqlParameter($"@OLDSanadNO",oldSanadNo),
                        new SqlParameter($"@cashierGuid",cashierGuid),
                        new SqlParameter($"@OLDDateSH",oldDateSh),

                    };

                    // The six parameters pass the mode together with both the new and the old
                    // voucher number and date, so the procedure can compare the old values with
                    // the new ones; the timeout here is 1800, far above the 30 used by the date
                    // lookup.
                    var res = await _dbContext.ExecuteScalarAsync<object>("SP_Acc_Sanad_Update_50_Manual", parametersSq, tranName, token, timeout: 1800, memberName: "UpdateVSanadDetailAsync");

                    // A null scalar leaves the result at 0; a non-null one must be a boxed int or
                    // the unbox throws.
                    if (res is not null)
                        result = (int)res;

                    return result;
                }
                finally { if (String.IsNullOrEmpty(tranName)) await _dbContext.DisposeAsync("UpdateVSanadDetailAsync"); }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains(ADOExceptions.OperationCancelledByUser) || ex.Message.Contains(ADOExceptions.InvalidOperationConnectionClosed)) throw new OperationCanceledException();
                else
                {
                    WebErrorLog.Instance.StartLog(ex); throw;
                }

            }
        }

        public async Task<DateTime?> GetSanadBargashtDateAsync(string tranName, System.Threading.CancellationToken token, decimal price, Guid debitTafsilGuid, Guid creditTafsilGuid)
        {
            try
            {
                JallaLio.Model.BaseModelContext _dbContext = await this.dbContext.GetContextAsync(tranName);
                try
                {
                    // When the table information lookup for VSanadDetail comes back null or empty,
                    // the method returns null and never runs the script or the procedure.
                    List<ISqlServerTableInformation> lst = await SqlServerTableInformation.GetAllAsync(ContextGuid.GetSqlConnectionString(), token, new string[] { "VSanadDetail" });
                    if (lst is null || !lst.Any()) return null;
                    // The embedded GetBargashtDate script runs on its own connection string with
                    // default as its token, so the caller's token cannot cancel this step; any
                    // script error makes the method return null.
                    var result = await RunScript.Instance.RunAsync(BackupSettingsRepo.GetInstance(this.ContextGuid), "GetBargashDate", true, ENSource.FromDB, Properties.Resources.GetBargashtDate, ContextGuid.GetSqlConnectionString(), 30, default);
                    if (result.HasError) return null;

                    List<SqlParameter> parametersSq = new List<SqlParameter>{
                        new SqlParameter($"@Price", price),
                        new SqlParameter($"@DebitTafsilGuid", debitTafsilGuid),
                        new SqlParameter($"@CreditTafsilGuid", creditTafsilGuid),
                        };

                    var res = await _dbContext.ExecuteScalarAsync<object>("sp_ViewSanadDetail_GetBargashtDate", parametersSq, tranName, token, 30);

                    // Both a null scalar and a value whose text is empty give null; any other
                    // value is unboxed as DateTime.
                    if (res is not null && !String.IsNullOrEmpty(res.ToString()))
                        return (DateTime)res;
                    else return null;
                }
                finally { if (String.IsNullOrEmpty(tranName)) await _dbContext.DisposeAsync(); }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains(ADOExceptions.OperationCancelledByUser) || ex.Message.Contains(ADOExceptions.InvalidOperationConnectionClosed)) throw new OperationCanceledException();
                else
                {
                    WebErrorLog.Instance.StartLog(ex); throw;
                }

            }
        }
    }
}
