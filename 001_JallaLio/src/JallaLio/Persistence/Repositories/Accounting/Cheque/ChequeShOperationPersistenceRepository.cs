/*
 * Runs sp_ChequeSh_Instant for a given date and turns each returned row into a
 * ChequeShInstantModel holding the cheque guid, operation guid and new status. The context is
 * requested by transaction name and disposed only when that name is null or empty.
 * Cancellation-like errors become OperationCanceledException, while others are logged and
 * rethrown.
 */
using System;
using System.Threading;
using System.Data.Common;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Threading.Tasks;
using PacketParser.Entities;
using JallaLio.Model;
using PacketParser.BusinessLayer.Models;
using System.Numerics;
using System;
using System.Collections.Concurrent;

namespace JallaLio.Persistence.Repositories.Accounting.Cheque
{
    internal class ChequeShOperationPersistenceRepository : ChequeShOperationPersistenceRepositoryBase
    {
        public ChequeShOperationPersistenceRepository(ContextHolder db) : base(db)
        { }
   



        /// <summary>
        /// GetAll ChequeShInstantModel
        /// </summary>
        /// <param name="dateM"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public override async Task<List<ChequeShInstantModel>> GetAllChequeShInstantAsync(DateTime dateM, CancellationToken token, string tranName)
        {
            // This call is made before the try so the finally can dispose c, so an exception
            // thrown here is neither logged nor translated.
            var c = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var list = new List<ChequeShInstantModel>();
                var parameters = new List<SqlParameter>
                {
                    new SqlParameter("@DateM", dateM)
                };

                // @DateM is the only parameter, so which cheques come back is decided entirely
                // inside the procedure.
                using (DbDataReader dr = await c.ExecuteReaderAsync("sp_ChequeSh_Instant", parameters, tranName, token)
                    .ConfigureAwait(false))
                {
                    // The token is checked at each ReadAsync, and an empty result gives an empty
                    // list, not null.
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                        list.Add(LoadDataInstant(dr));

                    return list;
                }
            }

            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") ||
                         ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // Disposal happens only without a transaction name, so a named transaction's
                // context outlives this call.
                if (string.IsNullOrEmpty(tranName))
                    await c.DisposeAsync().ConfigureAwait(false);
            }
        }



        #region Load










        /// <summary>
        /// Load DataReader
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        private ChequeShInstantModel LoadDataInstant(DbDataReader dr)
        {
            try
            {
                var obj = new ChequeShInstantModel();

                // NewState is cast to ENCheckSHStatus without checking that the value is a defined
                // member, and a DBNull value leaves Status unset.
                if (dr["NewState"] != DBNull.Value)
                    obj.Status = (ENCheckSHStatus?)dr["NewState"];

                if (dr["OpGuid"] != DBNull.Value)
                    obj.OperationGuid = (Guid?)dr["OpGuid"];


                if (dr["Guid"] != DBNull.Value)
                    obj.ChequeGuid = (Guid)dr["Guid"];

                return obj;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Only these two exact message texts count as cancellation, and a match is
                // rethrown as a fresh OperationCanceledException without logging.
                if (ex.Message.Contains("Operation cancelled by user.") ||
                         ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        #endregion
    }
}
