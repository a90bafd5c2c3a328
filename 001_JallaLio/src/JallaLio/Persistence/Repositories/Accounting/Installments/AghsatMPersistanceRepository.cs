/*
 * Reads delayed installment rows from a stored procedure and maps each one into an
 * AghsatMDelayModel, and separately updates reception information through a second stored
 * procedure. Both public methods take a database context from the shared ContextHolder, keyed by
 * the transaction name, and pass parameters to that context's reader or non-query call. The read
 * path returns its list or throws, with cancellation-like failures rethrown as
 * OperationCanceledException. The update path does not throw once its argument check passes and
 * instead records every outcome in a ReturnedSaveFuncInfo. LoadData is the per-row mapper used
 * only by the read path.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;
using JallaLio.Persistence.Repositories.Accounting.Aghsat;
using EntityCache.Business.Accounting.Aghsat;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters.Configs;

namespace JallaLio.Persistence.Repositories.Accounting.Installments {
    internal class AghsatMPersistanceRepository : AghsatMPersistanceRepositoryBase {
        
        public AghsatMPersistanceRepository(ContextHolder db) : 
                base(db) {
        }
        
        /// <summary>
        /// Returns one model per row from sp_Acc_AghsatM_DelayedInstallments. It returns null when
        /// the repository is disposed or the token is cancelled while rows are still being read, so
        /// callers must handle a null result as well as an empty list.
        /// </summary>
        public override async Task<System.Collections.Generic.IEnumerable<AghsatMDelayModel>> GetAllDelayedInstallmentsAsync(AghsatMDelayedConfig config, CancellationToken token, string tranName) {
            // The context is obtained before the try block, so a failure here skips the finally
            // and nothing is disposed.
            BaseModelContext _ = await this.dbContext.GetContextAsync(tranName, 60000, "GetAllDelayedInstallmentsAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedJallaLio\\Persis" +
                        "tence\\Repositories\\Accounting\\Installments\\AghsatMPersistanceRepository.cs", 21).ConfigureAwait(false);
            try {
                List<AghsatMDelayModel> res = new List<AghsatMDelayModel>();
                // These four values are always sent, taken straight from config.
                System.Collections.Generic.List<System.Data.SqlClient.SqlParameter> parameterList = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>() {
                        new System.Data.SqlClient.SqlParameter("@MaxDelayDayCount", config.MaxDelayDayCount),
                        new System.Data.SqlClient.SqlParameter("@dateM", config.DateM),
                        new System.Data.SqlClient.SqlParameter("@PenaltyPercent", config.PenaltyPercent),
                        new System.Data.SqlClient.SqlParameter("@IsLoadAllPenalties", config.IsLoadAllPenalties)};
                // TafsilGuid is optional: a null or Guid.Empty value omits the parameter, e.g.
                // TafsilGuid = Guid.Empty sends only the four values above.
                if ((config?.TafsilGuid ?? Guid.Empty) != Guid.Empty) {
                    parameterList.Add(new System.Data.SqlClient.SqlParameter("@TafsilGuid", config.TafsilGuid.Value));
                }
                using (DbDataReader dr = await _.ExecuteReaderAsync("sp_Acc_AghsatM_DelayedInstallments", parameterList, tranName, token, System.Data.CommandType.StoredProcedure, 30, "GetAllDelayedInstallmentsAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedJallaLio\\Persis" +
                    "tence\\Repositories\\Accounting\\Installments\\AghsatMPersistanceRepository.cs").ConfigureAwait(false)) {
                    while (await dr.ReadAsync(token).ConfigureAwait(false)) {
                        // Checked once per row after a successful read; rows already mapped are
                        // discarded rather than returned as a partial list.
                        if (this.IsDisposed || token.IsCancellationRequested) {
                            return null;
                        }
                        res.Add(this.LoadData(dr));
                    }
                    return res;
                }
            }
            catch (OperationCanceledException) {
                // Rethrown unchanged, so it is neither logged nor translated below.
                throw;
            }
            catch (Exception ex) when (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed.")) {
                throw new OperationCanceledException();
            }
            catch (Exception ex) {
                // Every other failure is logged here and rethrown, including one LoadData has
                // already logged and rethrown, which is therefore logged twice.
                WebErrorLog.Instance.StartLog(ex, "", "GetAllDelayedInstallmentsAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedJallaLio\\Persis" +
                        "tence\\Repositories\\Accounting\\Installments\\AghsatMPersistanceRepository.cs", 46);
                throw;
            }
            finally {
                // Only a call without a transaction name disposes the context; with a name the
                // context is left open, so work under that named transaction can continue after
                // this read.
                if (string.IsNullOrEmpty(tranName)) {
                    await _.DisposeAsync("GetAllDelayedInstallmentsAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedJallaLio\\Persis" +
                            "tence\\Repositories\\Accounting\\Installments\\AghsatMPersistanceRepository.cs").ConfigureAwait(false);
                }
            }
        }
        
        /// <summary>
        /// Runs sp_Acc_AghsatAshkhas_UpdateReceptionInfo inside the named transaction and reports
        /// success or failure through the returned ReturnedSaveFuncInfo rather than by throwing.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> UpdateReceptionInfoAsync(Guid? receptionGuid, CancellationToken token, string tranName) {
            // A transaction name is mandatory: an empty string is rejected with
            // ArgumentNullException just like null, and because the name is always set, this
            // method never disposes the context.
            if (string.IsNullOrEmpty(tranName)) {
                throw new ArgumentNullException(nameof(tranName));
            }
            var res = new ReturnedSaveFuncInfo();
            try {
                var _ = await this.dbContext.GetContextAsync(tranName, 60000, "UpdateReceptionInfoAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedJallaLio\\Persis" +
                        "tence\\Repositories\\Accounting\\Installments\\AghsatMPersistanceRepository.cs", 61).ConfigureAwait(false);
                // Null means the procedure runs with no parameters; e.g. receptionGuid null or
                // Guid.Empty leaves this null, while any other Guid is sent as @ReceptionGuid.
                List<SqlParameter> sqlParams = null;
                if ((receptionGuid ?? Guid.Empty) != Guid.Empty) {
                    sqlParams = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>() {
                            new System.Data.SqlClient.SqlParameter("@ReceptionGuid", receptionGuid)};
                }
                // The procedure's result is cast to ReturnedSaveFuncInfo and merged into res along
                // with a default ReturnedState.
                res.AddReturnedValue((ReturnedSaveFuncInfo)await _.ExecuteNoneQueryAsync("sp_Acc_AghsatAshkhas_UpdateReceptionInfo", sqlParams, tranName, token, "", System.Data.CommandType.StoredProcedure, 30, "UpdateReceptionInfoAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedJallaLio\\Persis" +
                            "tence\\Repositories\\Accounting\\Installments\\AghsatMPersistanceRepository.cs").ConfigureAwait(false), default(PacketParser.Entities.ReturnedState), "UpdateReceptionInfoAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedJallaLio\\Persis" +
                        "tence\\Repositories\\Accounting\\Installments\\AghsatMPersistanceRepository.cs", 64);
            }
            catch (OperationCanceledException) {
                // Cancellation is recorded as a token-cancelled error on res; it is not logged and
                // not rethrown.
                res.AddErrorTokenIsCancelled("", "", "UpdateReceptionInfoAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedJallaLio\\Persis" +
                            "tence\\Repositories\\Accounting\\Installments\\AghsatMPersistanceRepository.cs", 66);
            }
            catch (Exception ex) {
                // Any other failure is logged and also added to res, so the caller sees it only by
                // inspecting the result.
                WebErrorLog.Instance.StartLog(ex, "", "UpdateReceptionInfoAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedJallaLio\\Persis" +
                            "tence\\Repositories\\Accounting\\Installments\\AghsatMPersistanceRepository.cs", 69);
                res.AddReturnedValue(ex, "", "UpdateReceptionInfoAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedJallaLio\\Persis" +
                            "tence\\Repositories\\Accounting\\Installments\\AghsatMPersistanceRepository.cs", 70);
            }
            return res;
        }
        
        /// <summary>
        /// Maps the current reader row to a model, reading each column by name; a DBNull value
        /// leaves the matching property at its default. Values are unboxed directly, so each
        /// column's SQL type must match its cast exactly: a Code column returned as int instead of
        /// bigint would throw InvalidCastException when unboxed to long.
        /// </summary>
        private AghsatMDelayModel LoadData(DbDataReader dr) {
            try {
                var res = new AghsatMDelayModel();
                if (dr["Guid"] != DBNull.Value) {
                    res.Guid = (Guid)dr["Guid"];
                }
                if (dr["VajhEltezam"] != DBNull.Value) {
                    res.VajhEltezam = (decimal)dr["VajhEltezam"];
                }
                if (dr["DateSarResid"] != DBNull.Value) {
                    // Several columns map to differently named properties: DateSarResid to
                    // DateSarresidM, Code to TafsilCode, and Name to TafsilName.
                    res.DateSarresidM = (DateTime)dr["DateSarResid"];
                }
                if (dr["EltezamStartDate"] != DBNull.Value) {
                    res.EltezamStartDateM = (DateTime)dr["EltezamStartDate"];
                }
                if (dr["DelayDayCount"] != DBNull.Value) {
                    res.DelayDayCount = (int)dr["DelayDayCount"];
                }
                if (dr["TafsilGuid"] != DBNull.Value) {
                    res.TafsilGuid = (Guid)dr["TafsilGuid"];
                }
                if (dr["Code"] != DBNull.Value) {
                    res.TafsilCode = (long)dr["Code"];
                }
                if (dr["Name"] != DBNull.Value) {
                    res.TafsilName = dr["Name"].ToString();
                }
                if (dr["MoeinGuid"] != DBNull.Value) {
                    res.MoeinGuid = (Guid)dr["MoeinGuid"];
                }
                if (dr["Id2"] != DBNull.Value) {
                    res.Id2 = (int)dr["Id2"];
                }
                if (dr["Description"] != DBNull.Value) {
                    res.Description = dr["Description"].ToString();
                }
                if (dr["Price"] != DBNull.Value) {
                    res.Price = (decimal)dr["Price"];
                }
                if (dr["SanadNo"] != DBNull.Value) {
                    res.SanadNo = new System.Nullable<int>((int)dr["SanadNo"]);
                }
                if (dr["PenaltyPrice"] != DBNull.Value) {
                    res.PenaltyPrice = (decimal)dr["PenaltyPrice"];
                }
                if (dr["VajhEltezamModified"] != DBNull.Value) {
                    res.VajhEltezamModified = new System.Nullable<System.DateTime>((System.DateTime)dr["VajhEltezamModified"]);
                }
                if (dr["PenaltyRelief"] != DBNull.Value) {
                    res.PenaltyRelief = (decimal)dr["PenaltyRelief"];
                }
                return res;
            }
            catch (OperationCanceledException) {
                throw;
            }
            catch (Exception ex) when (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed.")) {
                // Uses the same message-based translation to cancellation as
                // GetAllDelayedInstallmentsAsync.
                throw new OperationCanceledException();
            }
            catch (Exception ex) {
                // Logged and rethrown, so a single row that fails to map aborts the whole read.
                WebErrorLog.Instance.StartLog(ex, "", "LoadData", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedJallaLio\\Persis" +
                        "tence\\Repositories\\Accounting\\Installments\\AghsatMPersistanceRepository.cs", 101);
                throw;
            }
        }
    }
}
