/*
 * Reads the TolidHazineBusiness rows that belong to one master Guid from a version 5 database.
 * GetAllAsync gets a context for the transaction name, runs a stored procedure with @MasterGuid
 * and maps each row through LoadDataAsync. It disposes the context only when no transaction name
 * was given.
 */
using JallaLio.Model;
using EntityCache.Business.Accounting.Tolid;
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
    internal partial class TolidHazineVersion5PersistenceRepository : ITolidHazineRepository
    {

        /*===========================================================*/
        private string ContextGuid;

        public ContextHolder DatabaseContext { get; private set; }

        public TolidHazineVersion5PersistenceRepository(ContextHolder dbContext)
        {
            DatabaseContext = dbContext;
            // The Guid is captured once with null-conditional access, so a null holder or Context
            // leaves it null instead of throwing here.
            ContextGuid = dbContext?.Context?.Guid;
        }


        /*===========================================================*/

        public void Dispose()
        {

        }

        /*===========================================================*/

        public async Task<List<TolidHazineBusiness>> GetAllAsync(Guid masterGuid, CancellationToken token, string tranName)
        {
            List<TolidHazineBusiness> list = new List<TolidHazineBusiness>();

            var _tt = await DatabaseContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // If the procedure returns no rows, the result is an empty list, not null.
                List<SqlParameter> parameters = new List<SqlParameter> { new SqlParameter("@MasterGuid", masterGuid), };
                using (var dr = await _tt.ExecuteReaderAsync("sp_Tolid_Hazine_SelectRowsByOrderID", parameters, tranName, token, CommandType.StoredProcedure).ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                        list.Add(await LoadDataAsync(dr, tranName, token).ConfigureAwait(false));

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
                // A named transaction's context is not disposed here. Only a context created for
                // this call alone is disposed.
                if (string.IsNullOrEmpty(tranName))
                    await _tt.DisposeAsync().ConfigureAwait(false);
            }

            return list;
        }

        /// <summary>
        /// Columns are copied only when they are not DBNull. The casts are unboxing casts, so they
        /// fail with InvalidCastException when the stored type differs. For example, Price must be
        /// decimal, and Type must hold the enum's underlying type.
        /// </summary>
        private async Task<TolidHazineBusiness> LoadDataAsync(DbDataReader dr, string tranName, CancellationToken token)
        {
            TolidHazineBusiness item = new TolidHazineBusiness(ContextGuid);

            try
            {

                if (dr["GUID"] != DBNull.Value)
                    item.Guid = (System.Guid)dr["GUID"];

                if (dr["Price"] != DBNull.Value)
                    item.Price = (decimal)dr["Price"];

                if (dr["Description"] != DBNull.Value)
                    item.Description = dr["Description"].ToString();

                if (dr["Type"] != DBNull.Value)
                    item.Type = (HazineType)dr["Type"];

                // Tafsil and Moein are set through async setters that receive the caller's
                // tranName and token, unlike the plain assignments above.
                if (dr["TafsilGuid"] != DBNull.Value)
                    await item.SetTafsilGuidAsync(EnSystem.Shop, (Guid)dr["TafsilGuid"], tranName, token).ConfigureAwait(false);

                if (dr["MoeinGuid"] != DBNull.Value)
                    await item.SetMoeinGuidAsync(EnSystem.Shop, (Guid)dr["MoeinGuid"], tranName, token).ConfigureAwait(false);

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
