/*
 * Lists and deletes the cost rows (`TolidFormulaHazineBusiness`) that belong to one master record,
 * through stored procedures. Each public method gets a `BaseModelContext` from the shared
 * `ContextHolder` by transaction name. It disposes that context at the end only when the name is
 * null or empty, so calls inside a named transaction leave the context to whoever owns it.
 * `GetAllAsync` runs the reader and hands each row to `LoadDataAsync` for mapping. `RemoveAsync`
 * reports failures inside its result, while reads log and rethrow them.
 */
using JallaLio.Model;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Tolid;
using EntityCache.Core;
using EntityCache.Core.Repository.Accounting.Tolid;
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
    partial class TolidFormulaHazineVersion5PersistenceRepository :
        ITolidFormulaHazineRepository
    {
        /// <summary>
        /// Taken from the context at construction and passed to every item built by
        /// `LoadDataAsync`.
        /// </summary>
        string ContextGuid;

        #region Ctor & Dispose
        public ContextHolder DatabaseContext { get; private set; }
        public TolidFormulaHazineVersion5PersistenceRepository(ContextHolder dbContext)
        {
            DatabaseContext = dbContext;
            ContextGuid = dbContext.Context.Guid;
        }
        /// <summary>
        /// Releases nothing, because contexts are obtained and disposed per call, not held by the
        /// repository.
        /// </summary>
        public void Dispose()
        {

        }
        #endregion


        /// <summary>
        /// Deletes every row under `masterGuid` in one stored-procedure call.
        /// </summary>
        public async Task<ReturnedSaveFuncInfo> RemoveAsync(Guid masterGuid,
            CancellationToken token, String tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            BaseModelContext dbContext =
                await DatabaseContext.GetContextAsync(tranName, 60 * 1000).ConfigureAwait(false);

            try
            {
                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(new SqlParameter("MasterGuid", masterGuid));

                ReturnedSaveFuncInfoWithValue<object> saveRes;
                // The procedure's outcome is merged into `res`, so callers check the returned info
                // rather than catching exceptions.
                saveRes = await dbContext.ExecuteNoneQueryAsync("sp_Tolid_Formula_Hazine_DeleteRow", parameters, tranName, token).ConfigureAwait(false);
                res.AddReturnedValue(saveRes);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // Failures are logged and then recorded in the result instead of thrown.
                res.AddReturnedValue(ex);
            }
            finally
            {
                // An empty `tranName` means this call owns the context; with a name, the context
                // stays open for the rest of the transaction.
                if (String.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync().ConfigureAwait(false);
            }
            return res;
        }





        /// <summary>
        /// Returns an empty list when no rows match; any failure is logged and rethrown, and no
        /// partial list is returned.
        /// </summary>
        public async Task<List<TolidFormulaHazineBusiness>> GetAllAsync(Guid masterGuid, CancellationToken token,
     String tranName)
        {
            List<TolidFormulaHazineBusiness> list = new List<TolidFormulaHazineBusiness>();
            BaseModelContext dbContext = await DatabaseContext.GetContextAsync(tranName, 60 * 1000).ConfigureAwait(false);

            try
            {
                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(new SqlParameter("@MasterGuid", masterGuid));


                using (DbDataReader dr = await dbContext.ExecuteReaderAsync("sp_Tolid_Formula_Hazine_SelectRowsByMaster", parameters,
                    tranName, token, commandType: CommandType.StoredProcedure).ConfigureAwait(false))
                    {
                        // Each row is mapped fully, including its awaited account lookups, before
                        // the reader advances.
                        while (await dr.ReadAsync(token).ConfigureAwait(false))
                        list.Add(await LoadDataAsync(dr, tranName, token: token).ConfigureAwait(false));
                    dr.Close();
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                if (String.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync().ConfigureAwait(false);
            }
            return list;
        }


        /// <summary>
        /// Builds one item from the reader's current row; a column holding `DBNull` leaves that
        /// property at its default.
        /// </summary>
        async Task<TolidFormulaHazineBusiness> LoadDataAsync(DbDataReader dr, string tranName, CancellationToken token)
        {
            TolidFormulaHazineBusiness item = new TolidFormulaHazineBusiness(ContextGuid);

            try
            {
                if (dr["Guid"] != DBNull.Value)
                    item.Guid = (Guid)dr["Guid"];

                if (dr["MasterGuid"] != DBNull.Value)
                    item.MasterGuid = (Guid)dr["MasterGuid"];

                // Unboxing needs the column to come back as decimal exactly, or the cast throws.
                if (dr["Price"] != DBNull.Value)
                    item.Price = (decimal)dr["Price"];

                // Account references go through async setters that take the transaction name,
                // rather than direct assignment.
                if (dr["TafsilGuid"] != DBNull.Value)
                    await item.SetTafsilGuidAsync(EnSystem.EnAccounting, (Guid)dr["TafsilGuid"], tranName, token).ConfigureAwait(false);

                if (dr["MoeinGuid"] != DBNull.Value)
                    await item.SetMoeinGuidAsync(EnSystem.EnAccounting, (Guid)dr["MoeinGuid"], tranName, token).ConfigureAwait(false);

                // Converts the stored value to `HazineType`; the unbox succeeds only if the
                // column's type matches the enum's underlying type.
                if (dr["Type"] != DBNull.Value)
                    item.Type = (HazineType)dr["Type"];

                return item;
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

    }
}
