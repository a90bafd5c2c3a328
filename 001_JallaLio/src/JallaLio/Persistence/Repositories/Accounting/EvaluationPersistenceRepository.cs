/*
 * Reads evaluation detail rows from a stored procedure and maps each row into an
 * EvaluationDetailModel. GetAllDetailsAsync gets a context and runs sp_Acc_Evaluation_GetDetails
 * with the date and master guid. It hands each reader row to LoadData along with the rounding
 * digit count from the per-context cache. Both methods turn user-cancel or closed-connection
 * messages into OperationCanceledException, and log and rethrow every other exception.
 */
using JallaLio.Model;
using EntityCache;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer.Models.Evaluation;
using PacketParser.Entities;
using SharedAccEntityFramworkPersistence.Persistence.Repositories.Accounting;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting;

/// <summary>
/// Only the detail read is overridden here; the context holder is passed straight to the base
/// repository.
/// </summary>
internal class EvaluationPersistenceRepository : EvaluationBasePersistenceRepository
{
    public EvaluationPersistenceRepository(ContextHolder db) : base(db)
    {
    }

    /// <summary>
    /// Reads one detail row per product for the evaluation dated dateM; guid may be null, and a SQL
    /// error that is not a user cancel is logged and rethrown.
    /// </summary>
    public override async Task<List<EvaluationDetailModel>> GetAllDetailsAsync(Guid? guid, DateTime dateM, CancellationToken token, string tranName = "")
    {
        using (new JaegerMonitor())
        {
            var listOut = new List<EvaluationDetailModel>();
            // The context is cast through object, so a context of any other runtime type throws
            // InvalidCastException. This sits before the try, so a failure here skips the logging
            // and disposal below.
            var db = (Acc_ModelContext)(object)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
            try
            {
                // The rounding setting is read once per call and passed to every model built from
                // the reader.
                var digitForRound = ClsCache.GetCache(ContextGuid).MultiLanguageConfig.DigitForRound;
                var cmd = new List<SqlParameter>
                {   new ("@DateM", dateM),
                    new ("@MasterGuid", guid), };
                using (var dr = await db.ExecuteReaderAsync("sp_Acc_Evaluation_GetDetails", cmd, tranName, token, CommandType.StoredProcedure).ConfigureAwait(false))
                {
                    while (await dr.ReadAsync(token).ConfigureAwait(false))
                    {
                        // This checks the token again for each row, so a cancel between reads
                        // stops the loop before the row is mapped.
                        token.ThrowIfCancellationRequested();
                        listOut.Add(LoadData(dr, digitForRound));
                    }
                    dr.Close();
                }
            }
            catch(SqlException ex) 
            { 
                // SQL errors whose message contains "By User" are treated as user cancellations
                // and surface as OperationCanceledException; other errors are logged and rethrown.
                if(ex.Message.Contains("By User"))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex); 
                throw;
            }
            catch(OperationCanceledException) { throw; }
            catch(Exception ex)
            { 
                // Cancellation is recognised only by these exact message texts; any other wording
                // is logged and rethrown unchanged.
                if (ex.Message.Contains("Operation cancelled by user.") || (ex.Message.Contains("Invalid operation. The connection is closed.")))
                {
                    throw new OperationCanceledException();
                }
                WebErrorLog.Instance.StartLog(ex); 
                throw; 
            }
            finally
            {
                // A call made under a named transaction leaves its context open; only an unnamed
                // call disposes the context it obtained.
                if (string.IsNullOrEmpty(tranName))
                {
                    await db.DisposeAsync().ConfigureAwait(false);
                }
            }
            return listOut;
        }
    }
    /// <summary>
    /// Each column is copied only when it is not DBNull. A null column leaves the property at
    /// whatever the constructor set.
    /// </summary>
    EvaluationDetailModel LoadData(System.Data.Common.DbDataReader dr, short digitForRound)
    {
        try
        {
            var result = new EvaluationDetailModel(digitForRound);
            if (dr["ProductGuid"] != DBNull.Value)
            {
                result.ProductGuid = (Guid)dr["ProductGuid"];
            }

            if (dr["ProductName"] != DBNull.Value)
            {
                result.ProductName = dr["ProductName"].ToString();
            }
            if (dr["ProductCode"] != DBNull.Value)
            {
                // Only the product code is trimmed; names are copied as read.
                result.IdProduct = dr["ProductCode"].ToString().Trim();
            }
            if (dr["ProductGroupGuid"] != DBNull.Value)
            {
                result.ProductGroupGuid = (Guid)dr["ProductGroupGuid"];
            }
            if (dr["ProductGroupName"] != DBNull.Value)
            {
                result.ProductGroupName = dr["ProductGroupName"].ToString();
            }
            if (dr["UnitName"] != DBNull.Value)
            {
                result.UnitName = dr["UnitName"].ToString();
            }
            if (dr["LastDate"] != DBNull.Value)
            {
                result.LastEvaluationDateM = (DateTime)dr["LastDate"];
            }
            if (dr["LastQuantity"] != DBNull.Value)
            {
                // The boxed value must be a double before it is converted. For example, 2.5
                // becomes 2.5m, while a column of another type throws InvalidCastException.
                result.LastQuantity = (decimal)(double)dr["LastQuantity"];
            }
            if (dr["LastUnitPrice"] != DBNull.Value)
            {
                // Unboxing to decimal requires a decimal column; any other column type throws and
                // reaches the handler below.
                result.LastKardexPrice = (decimal)dr["LastUnitPrice"];
            }
            if (dr["NewPrice"] != DBNull.Value)
            {
                result.NewPrice = (decimal)dr["NewPrice"];
            }

            return result;
        }
        catch(OperationCanceledException)
        {
            throw;
        }
        catch (Exception ex)
        {
            // This applies the same message mapping as the caller. An exception rethrown here then
            // also passes through the caller's general handler.
            if (ex.Message.Contains("Operation cancelled by user.") || (ex.Message.Contains("Invalid operation. The connection is closed.")))
            {
                throw new OperationCanceledException();
            }
            WebErrorLog.Instance.StartLog(ex);
            throw;
        }
    }
}
