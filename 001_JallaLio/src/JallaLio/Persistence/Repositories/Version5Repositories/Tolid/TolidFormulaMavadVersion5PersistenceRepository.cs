/*
 * Lists and deletes the material lines (`TolidFormulaMavadBusiness`) that belong to one master
 * record, through stored procedures. Each public method gets a `BaseModelContext` from the shared
 * `ContextHolder` by transaction name. It disposes the context in its `finally` block only when
 * the name is null or empty, leaving a named transaction's context open for its owner.
 * `GetAllAsync` streams rows from the reader and maps each one through `LoadDataAsync`, which
 * resolves product and depot references with awaited setters. `RemoveAsync` reports errors in its
 * returned info, whereas reads log and rethrow them.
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
    partial class TolidFormulaMavadVersion5PersistenceRepository :
            ITolidFormulaMavadRepository
    {
        /// <summary>
        /// Copied from the context at construction and given to every item `LoadDataAsync` creates.
        /// </summary>
        string ContextGuid;

        #region Ctor & Dispose


        public ContextHolder DatabaseContext { get; private set; }
        public TolidFormulaMavadVersion5PersistenceRepository(ContextHolder dbContext)
        {
            DatabaseContext = dbContext;
            ContextGuid = dbContext.Context.Guid;
        }
        /// <summary>
        /// Holds no resources of its own; each call disposes its own context when it owns it.
        /// </summary>
        public void Dispose()
        {

        }
        #endregion




        /// <summary>
        /// Deletes all material lines under `masterGuid` with a single stored-procedure call.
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
                saveRes = await dbContext.ExecuteNoneQueryAsync("sp_Tolid_Formula_Mavad_DeleteRow", parameters, tranName, token).ConfigureAwait(false);
                // Success or failure from the procedure is folded into `res` for the caller to
                // inspect.
                res.AddReturnedValue(saveRes);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // The exception is logged and recorded in the result rather than propagated.
                res.AddReturnedValue(ex);
            }
            finally
            {
                // Dispose only a context this call owns; a named transaction keeps using it
                // afterwards.
                if (String.IsNullOrEmpty(tranName))
                    await dbContext.DisposeAsync().ConfigureAwait(false);
            }
            return res;
        }




        /// <summary>
        /// Yields an empty list when the master has no lines; errors are logged and rethrown, never
        /// returned as a partial list.
        /// </summary>
        public async Task<List<TolidFormulaMavadBusiness>> GetAllAsync(Guid masterGuid, CancellationToken token,
     String tranName)
        {
            List<TolidFormulaMavadBusiness> list = new List<TolidFormulaMavadBusiness>();
            BaseModelContext dbContext = await DatabaseContext.GetContextAsync(tranName, 60 * 1000).ConfigureAwait(false);

            try
            {
                List<SqlParameter> parameters = new List<SqlParameter>();
                parameters.Add(new SqlParameter("@MasterGuid", masterGuid));


                using (DbDataReader dr = await dbContext.ExecuteReaderAsync("sp_Tolid_Formula_Mavad_SelectRowsByMaster", parameters,
                    tranName, token, commandType: CommandType.StoredProcedure).ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                        list.Add(await LoadDataAsync(dr, tranName).ConfigureAwait(false));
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
        /// Maps the current row; a `DBNull` column skips its assignment and leaves the property at
        /// its default.
        /// </summary>
        async Task<TolidFormulaMavadBusiness> LoadDataAsync(DbDataReader dr, string tranName, CancellationToken token = default)
        {
            TolidFormulaMavadBusiness item = new TolidFormulaMavadBusiness(ContextGuid);

            try
            {
                if (dr["Guid"] != DBNull.Value)
                    item.Guid = (Guid)dr["Guid"];

                if (dr["MasterGuid"] != DBNull.Value)
                    item.MasterGuid = (Guid)dr["MasterGuid"];

                // The value is boxed as a double, so it is unboxed to double first and then
                // converted; unboxing it straight to decimal would throw an
                // `InvalidCastException`.
                if (dr["Quantity"] != DBNull.Value)
                    item.Quantity = (decimal)(double)dr["Quantity"];

                // Any non-null value is turned into text with `ToString`.
                if (dr["Description"] != DBNull.Value)
                    item.Description = dr["Description"].ToString();

                // Product and depot are set through async setters given the transaction name, so
                // any lookups they do can share the caller's transaction.
                if (dr["ProductGuid"] != DBNull.Value)
                    await item.SetProductGuid((Guid)dr["ProductGuid"], EnSystem.EnAccounting, tranName).ConfigureAwait(false);

                if (dr["DepotGuid"] != DBNull.Value)
                    await item.SetDepotGuid((Guid)dr["DepotGuid"], EnSystem.EnAccounting, tranName).ConfigureAwait(false);

                //زیر محصول
                if (dr["VGuid"] != DBNull.Value)
                    item.V2Guid = (Guid?)(dr["VGuid"]);

                // The serial is kept as text, whatever the column's type.
                if (dr["Serial"] != DBNull.Value)
                    item.Serial = dr["Serial"].ToString();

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
