/*
 * Reads cheque states as of a given date from the sp_ChequeSh_Instant stored procedure and maps
 * each row to a ChequeShInstantModel. It uses the same context lifecycle as the cheque reads
 * above: the context is disposed only when no transaction name is given. Any failure is logged and
 * rethrown unchanged.
 */
using JallaLio.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Core;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Accounting.Cheque;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Cheque;
using PacketParser;
namespace JallaLio.Persistence.Repositories.Accounting.Cheque
{
    internal class ChequeShOperationPersistenceRepository : ChequeShOperationPersistenceRepositoryBase
    {
        public ChequeShOperationPersistenceRepository(ContextHolder db) : base(db)
        {
        }
        #region Public

        #region Get


        /// <summary>
        /// Returns an empty list when the procedure yields no rows. The using block closes the
        /// reader first, and then the finally block may dispose the context.
        /// </summary>
        public async override Task<List<ChequeShInstantModel>> GetAllChequeShInstantAsync(DateTime dateM, CancellationToken token, string tranName)
        {
            var c = await dbContext.GetContextAsync(tranName, 60000, nameof(GetAllChequeShInstantAsync));
            try
            {
                var res = new List<ChequeShInstantModel>();
                var lst = new List<SqlParameter>() { new SqlParameter("@DateM", dateM) };
                using (var dr = await c.ExecuteReaderAsync(@"sp_ChequeSh_Instant", lst, tranName, token, CommandType.StoredProcedure, 30, nameof(GetAllChequeShInstantAsync)))
                {
                    while (await dr.ReadAsync())
                    {
                        res.Add(LoadDataInstant(dr));
                    }
                    return res;
                }
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await c.DisposeAsync(nameof(GetAllChequeShInstantAsync));
            }
        }
        #endregion

        #endregion

        #region Private

        /// <summary>
        /// DBNull columns are skipped, so those properties keep their defaults. NewState is unboxed
        /// straight to ENCheckSHStatus. That requires the column value to have the enum's
        /// underlying type, and it does not check that the number names a defined member.
        /// </summary>
        private ChequeShInstantModel LoadDataInstant(System.Data.Common.DbDataReader dr)
        {
            try
            {
                var instance = new ChequeShInstantModel();
                if (dr["NewState"] != DBNull.Value)
                {
                    instance.Status = (ENCheckSHStatus)dr["NewState"];
                }
                if (dr["OpGuid"] != DBNull.Value)
                {
                    instance.OperationGuid = (Guid)dr["OpGuid"];
                }
                if (dr["Guid"] != DBNull.Value)
                {
                    instance.ChequeGuid = (Guid)dr["Guid"];
                }

                return instance;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }
        }

        #endregion
    }
}
