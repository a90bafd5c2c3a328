/*
 * Reads cheque data for one accounting context through two stored procedures and turns each result
 * row into a model. Both public reads take the same path. They get a context for the given
 * transaction name and run the procedure with named SqlParameters. A private loader maps every
 * row, and the finally block disposes the context only when no transaction name was passed. Any
 * exception is logged through Serilog and rethrown unchanged, so callers see the original error
 * and stack trace.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using AccountingSourceV10.Persistence.Repositories.Accounting.Cheque;
using AccountingSourceV10.Persistence.Repositories.Accounting.Grouping;
using JallaLio.Model;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Sanad;
using EntityCache.Core;
using PacketParser.BusinessLayer.Models;
using PacketParser.Entities;
using PacketParser.Entities.Accounting.Sanad;
using PacketParser;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting.Cheque;

namespace JallaLio.Persistence.Repositories.Accounting.Cheque
{
    /// <summary>
    /// Overrides only the read methods shown here; dbContext, used by every method below, is not
    /// declared in this class and comes from ChequeMOperationPersistenceRepositoryBase.
    /// </summary>
    internal class ChequeMOperationPersistenceRepository : ChequeMOperationPersistenceRepositoryBase
    {
        public ChequeMOperationPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        #region Public

        #region Get



        public async override Task<List<MoghayeratChequeAvalDoreModel>> GetAllAvalDoreMoghyerat(Guid chequeMojodGuid, Guid chequeVagozarGuid, CancellationToken token, string tranName)
        {
            var c = await dbContext.GetContextAsync(tranName, 60000, nameof(GetAllAvalDoreMoghyerat));
            try
            {
                var res = new List<MoghayeratChequeAvalDoreModel>();
                var lst = new List<SqlParameter>() 
                        { 
                            new SqlParameter("@MoeinGuid_Vagozar",chequeVagozarGuid),
                            new SqlParameter("@MoeinGuid_Mojod",chequeMojodGuid)
                        };                             
                using (var dr = await c.ExecuteReaderAsync(@"sp_Moghayerat_ChequeAdore", lst, tranName, token, CommandType.StoredProcedure, 30, nameof(GetAllAvalDoreMoghyerat)))
                {
                    while (await dr.ReadAsync())
                    {
                        res.Add(LoadData(dr));
                    }
                    dr.Close();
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
                // With a transaction name the context is left to whoever owns that transaction;
                // only a context obtained outside a transaction is disposed here.
                if (string.IsNullOrEmpty(tranName))
                    await c.DisposeAsync(nameof(GetAllAvalDoreMoghyerat));
            }
        }
        public async override Task<List<ChequeMInstantModel>> GetAllChequeMInstantAsync(DateTime dateM, CancellationToken token, string tranName)
        {
            var c = await dbContext.GetContextAsync(tranName, 60000, nameof(GetAllChequeMInstantAsync));
            try
            {
                var res = new List<ChequeMInstantModel>();
                var lst = new List<SqlParameter>() { new SqlParameter("@DateM", dateM) };
                using (var dr = await c.ExecuteReaderAsync(@"sp_ChequeM_Instant", lst, tranName, token, CommandType.StoredProcedure, 30, nameof(GetAllChequeMInstantAsync)))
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
                    await c.DisposeAsync(nameof(GetAllChequeMInstantAsync));
            }
        }
        #endregion

        #endregion

        #region Private

        /// <summary>
        /// Maps the current reader row. Each DBNull column is skipped, leaving that property at
        /// whatever the model's constructor set. The casts are unboxing casts, so a column whose
        /// value is not exactly a Guid or decimal throws InvalidCastException, which is logged and
        /// rethrown.
        /// </summary>
        private MoghayeratChequeAvalDoreModel LoadData(System.Data.Common.DbDataReader dr)
        {
            try
            {
                var instance = new MoghayeratChequeAvalDoreModel();
                if (dr["MoeinGuid"] != DBNull.Value)
                {
                    instance.MoeinGuid = (Guid)dr["MoeinGuid"];
                }
                if (dr["TafsilGuid"] != DBNull.Value)
                {
                    instance.TafsilGuid = (Guid)dr["TafsilGuid"];
                }
                if (dr["MoeinName"] != DBNull.Value)
                {
                    instance.MoeinName = dr["MoeinName"].ToString();
                }
                if (dr["TafsilName"] != DBNull.Value)
                {
                    instance.TafsilName = dr["TafsilName"].ToString();
                }
                // The result set must spell this column SumAvalDoreFormCheque; its value is stored
                // in SumAvalDoreFromCheque.
                if (dr["SumAvalDoreFormCheque"] != DBNull.Value)
                {
                    instance.SumAvalDoreFromCheque = (decimal)dr["SumAvalDoreFormCheque"];
                }
                if (dr["SumAvalDoreFromSanad"] != DBNull.Value)
                {
                    instance.SumAvalDoreFromSanad = (decimal)dr["SumAvalDoreFromSanad"];
                }

                return instance;
            }
            catch (Exception e)
            {
                Serilog.Log.Error(e, "");
                throw;
            }
        }
        private ChequeMInstantModel LoadDataInstant(System.Data.Common.DbDataReader dr)
        {
            try
            {
                var instance = new ChequeMInstantModel();
                // Unboxing to ENUMCheck works only when the column value has the enum's underlying
                // type, and it does not check for a defined member: an int value 2 becomes the
                // ENUMCheck value 2 whether or not a member has that value.
                if (dr["NewState"] != DBNull.Value)
                {
                    instance.Status = (ENUMCheck)dr["NewState"];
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
