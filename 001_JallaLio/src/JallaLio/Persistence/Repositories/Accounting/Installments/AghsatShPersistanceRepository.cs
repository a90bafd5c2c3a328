/*
 * Updates payment information for installments by running a stored procedure inside a caller-named
 * transaction, and reports the outcome through a ReturnedSaveFuncInfo instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;
using JallaLio.Persistence.Repository.Accounting.Aghsat;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace JallaLio.Persistence.Repositories.Accounting.Installments {
    internal class AghsatShPersistanceRepository : AghsatShPersistanceRepositoryBase {
        
        public AghsatShPersistanceRepository(ContextHolder db) : 
                base(db) {
        }
        
        public async Task<ReturnedSaveFuncInfo> UpdatePardakhtInfoAsync(Guid? pardakhtGuid, CancellationToken token, string tranName) {
            // Requires a non-empty transaction name: null and empty both raise
            // ArgumentNullException before any database work, and the context obtained under that
            // name is never disposed here.
            if (string.IsNullOrEmpty(tranName)) {
                throw new ArgumentNullException(nameof(tranName));
            }
            var res = new ReturnedSaveFuncInfo();
            try {
                var _ = await this.dbContext.GetContextAsync(tranName, 60000, "UpdatePardakhtInfoAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedJallaLio\\Persis" +
                        "tence\\Repositories\\Accounting\\Installments\\AghsatShPersistanceRepository.cs", 22).ConfigureAwait(false);
                List<SqlParameter> sqlParams = null;
                // A null or Guid.Empty pardakhtGuid leaves sqlParams null and runs
                // sp_Acc_AghsatShakhsi_UpdateReceptionInfo with no parameters; any other value is
                // sent as @PardakhtGuid.
                if ((pardakhtGuid ?? Guid.Empty) != Guid.Empty) {
                    sqlParams = new System.Collections.Generic.List<System.Data.SqlClient.SqlParameter>() {
                            new System.Data.SqlClient.SqlParameter("@PardakhtGuid", pardakhtGuid)};
                }
                // The procedure's result is cast to ReturnedSaveFuncInfo and merged into res along
                // with a default ReturnedState.
                res.AddReturnedValue((ReturnedSaveFuncInfo)await _.ExecuteNoneQueryAsync("sp_Acc_AghsatShakhsi_UpdateReceptionInfo", sqlParams, tranName, token, "", System.Data.CommandType.StoredProcedure, 30, "UpdatePardakhtInfoAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedJallaLio\\Persis" +
                            "tence\\Repositories\\Accounting\\Installments\\AghsatShPersistanceRepository.cs").ConfigureAwait(false), default(PacketParser.Entities.ReturnedState), "UpdatePardakhtInfoAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedJallaLio\\Persis" +
                        "tence\\Repositories\\Accounting\\Installments\\AghsatShPersistanceRepository.cs", 25);
            }
            catch (Exception ex) {
                // There is no separate cancellation branch, so unlike UpdateReceptionInfoAsync, an
                // OperationCanceledException is logged and recorded on res like any other error.
                WebErrorLog.Instance.StartLog(ex, "", "UpdatePardakhtInfoAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedJallaLio\\Persis" +
                            "tence\\Repositories\\Accounting\\Installments\\AghsatShPersistanceRepository.cs", 29);
                res.AddReturnedValue(ex, "", "UpdatePardakhtInfoAsync", "D:\\Projects\\IXRIVAN\\WebService_Team\\WebService\\SharedJallaLio\\Persis" +
                            "tence\\Repositories\\Accounting\\Installments\\AghsatShPersistanceRepository.cs", 30);
            }
            // Reached on every path once the argument check passes, so callers must inspect res to
            // detect a failure.
            return res;
        }
    }
}
