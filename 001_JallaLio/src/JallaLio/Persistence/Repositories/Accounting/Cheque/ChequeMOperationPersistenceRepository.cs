/*
 * Runs two cheque stored procedures through a shared context and turns each returned row into a
 * model. GetAllAvalDoreMoghyerat sends two Moein guids to sp_Moghayerat_ChequeAdore and maps rows
 * with LoadData. GetAllChequeMInstantAsync sends a date to sp_ChequeM_Instant and maps rows with
 * LoadDataInstant. Both ask for a context by transaction name and dispose it only when that name
 * is null or empty. Errors whose message looks like a cancellation become
 * OperationCanceledException; any other error is logged and rethrown.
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
    /// <summary>
    /// The ContextHolder given to the constructor goes to the base constructor, and the methods get
    /// contexts through the inherited dbContext.
    /// </summary>
    internal class ChequeMOperationPersistenceRepository : ChequeMOperationPersistenceRepositoryBase
    {
        public ChequeMOperationPersistenceRepository(ContextHolder db) : base(db)
        { }
   

        /// <summary>
        /// Get All MoghayeratChequeAvalDoreModel
        /// </summary>
        /// <param name="chequeMojodGuid"></param>
        /// <param name="chequeVagozarGuid"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public override async Task<List<MoghayeratChequeAvalDoreModel>> GetAllAvalDoreMoghyerat(Guid chequeMojodGuid, Guid chequeVagozarGuid, CancellationToken token, string tranName)
        {
           // This call sits outside the try so the finally can use c, so a failure here escapes
           // without logging or cancellation translation.
           var c = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var list = new List<MoghayeratChequeAvalDoreModel>();
                // The binding is by name: chequeVagozarGuid feeds @MoeinGuid_Vagozar and
                // chequeMojodGuid feeds @MoeinGuid_Mojod, so swapping the two arguments at a call
                // site would quietly query the other accounts.
                var parameters = new List<SqlParameter>
                {
                    new SqlParameter("@MoeinGuid_Vagozar", chequeVagozarGuid),
                    new SqlParameter("@MoeinGuid_Mojod", chequeMojodGuid)
                };

                using (DbDataReader dr = await c.ExecuteReaderAsync("sp_Moghayerat_ChequeAdore", parameters, tranName, token)
                    .ConfigureAwait(false))
                {
                    // The token is checked at every ReadAsync, and each row is mapped at once; a
                    // procedure returning no rows yields an empty list, never null.
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                        list.Add(LoadData(dr));

                    // The reader is closed before returning, and the using block still disposes it
                    // afterwards.
                    dr.Close();
                    return list;
                }
            }

            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Only these two exact message texts are recognized, and a match is rethrown as a
                // fresh OperationCanceledException with no inner exception and no log entry.
                if (ex.Message.Contains("Operation cancelled by user.") ||
                         ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                // Every other error is logged and then rethrown with `throw;`, which keeps the
                // original stack trace.
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            finally
            {
                // A context obtained under a transaction name is left open here, so it stays
                // usable by later calls in that transaction.
                if (string.IsNullOrEmpty(tranName))
                    await c.DisposeAsync().ConfigureAwait(false);
            }
        }




        /// <summary>
        /// GetAll ChequeMInstantModel
        /// </summary>
        /// <param name="dateM"></param>
        /// <param name="token"></param>
        /// <param name="tranName"></param>
        /// <returns></returns>
        public override async Task<List<ChequeMInstantModel>> GetAllChequeMInstantAsync(DateTime dateM, CancellationToken token, string tranName)
        {
            var c = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                var list = new List<ChequeMInstantModel>();
                var parameters = new List<SqlParameter>
                {
                    new SqlParameter("@DateM", dateM)
                };

                // dateM is the only input to sp_ChequeM_Instant, so all filtering by date happens
                // inside the procedure.
                using (DbDataReader dr = await c.ExecuteReaderAsync("sp_ChequeM_Instant", parameters, tranName, token)
                    .ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                        list.Add(LoadDataInstant(dr));

                    // The using block disposes the reader as the list is returned.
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
        private MoghayeratChequeAvalDoreModel LoadData(DbDataReader dr)
        {
            try
            {
                // Each column is tested against DBNull first, so a NULL leaves that property as
                // the new model set it instead of throwing on the cast.
                var obj = new MoghayeratChequeAvalDoreModel();

                if (dr["MoeinGuid"] != DBNull.Value)
                    obj.MoeinGuid = (Guid)dr["MoeinGuid"];

                if (dr["TafsilGuid"] != DBNull.Value)
                    obj.TafsilGuid = (Guid?)dr["TafsilGuid"];

                if (dr["MoeinName"] != DBNull.Value)
                    obj.MoeinName = dr["MoeinName"].ToString();

                
                if (dr["TafsilName"] != DBNull.Value)
                    obj.TafsilName = dr["TafsilName"].ToString();

                // Column SumAvalDoreFormCheque feeds property SumAvalDoreFromCheque, and the cast
                // only works if the provider returns the value as decimal.
                if (dr["SumAvalDoreFormCheque"] != DBNull.Value)
                    obj.SumAvalDoreFromCheque = (decimal)dr["SumAvalDoreFormCheque"];

                if (dr["SumAvalDoreFromSanad"] != DBNull.Value)
                    obj.SumAvalDoreFromSanad = (decimal)dr["SumAvalDoreFromSanad"];
                return obj;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // An error while mapping one row ends the whole read, because it also passes
                // through the catch of the calling method.
                if (ex.Message.Contains("Operation cancelled by user.") ||
                         ex.Message.Contains("Invalid operation. The connection is closed."))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }






        /// <summary>
        /// Load DataReader
        /// </summary>
        /// <param name="dr"></param>
        /// <returns></returns>
        private ChequeMInstantModel LoadDataInstant(DbDataReader dr)
        {
            try
            {
                var obj = new ChequeMInstantModel();

                // NewState is cast straight to ENUMCheck, and nothing checks that the stored
                // number is a defined member of the enum.
                if (dr["NewState"] != DBNull.Value)
                    obj.Status = (ENUMCheck?)dr["NewState"];

                if (dr["OpGuid"] != DBNull.Value)
                    obj.OperationGuid = (Guid?)dr["OpGuid"];


                // Guid feeds ChequeGuid and OpGuid feeds OperationGuid; both must come back from
                // the database as uniqueidentifier values.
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
