/*
 * Deletes and saves checked-state rows by calling stored procedures on the Global_ModelContext for
 * a given transaction. Both methods pass the report type as a short alongside the entity and
 * detail GUIDs. They return the procedure's result inside a ReturnedSaveFuncInfo. Errors are
 * logged and rethrown, except cancellation-like ones.
 */
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;

using EntityCache.Business;
using System.Threading;
using System.Threading.Tasks;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Data;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class CheckedSavePersistenceRepository : CheckedSavePersistenceRepositoryBase
    {
        public CheckedSavePersistenceRepository(ContextHolder db) : base(db)
        {
        }


        /// <summary>
        /// Removes the row matching report type, entity GUID and detail GUID.
        /// </summary>
        public async override Task<ReturnedSaveFuncInfo> DeleteAsync(checkedTablReportType reportType, Guid hesabGuid, Guid detailGuid, CancellationToken token, string tranName)
        {
            // The monitor is disposed when the method returns, covering the whole call including
            // the argument check.
            using var monitor = new PacketParser.Entities.JaegerMonitor("DeleteAsync");

                // The check is outside the try, so a missing transaction name throws
                // ArgumentNullException without being logged.
                if (string.IsNullOrEmpty(tranName))
                    throw new ArgumentNullException(nameof(tranName));

            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();

            try
            {

                // Cast fails with InvalidCastException if the holder returns another context type;
                // the catch below logs and rethrows it.
                var cntx = (JallaLio.Model.Global_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                List<SqlParameter> prms = new List<SqlParameter>()
                                {
                                     new SqlParameter("@ReportType", (short)reportType),
                                     new SqlParameter("@entityGuid",hesabGuid),
                                     new SqlParameter("@DetailGuid",detailGuid),
                                   };

                ret.AddReturnedValue(await cntx.ExecuteNoneQueryAsync("sp_Acc_CheckedSave_Delete", prms, tranName, token, "", CommandType.StoredProcedure, 30).ConfigureAwait(false));


                return ret;
            }


            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // These two driver messages are reported as a plain OperationCanceledException;
                // the original error is not logged.
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
        }

        /// <summary>
        /// Unlike DeleteAsync, an empty transaction name is not rejected here and is passed on to
        /// GetContextAsync unchanged.
        /// </summary>
        public async override Task<ReturnedSaveFuncInfo> SaveAsync(CheckedSaveBusiness item, CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
           { 

                var cntx = (JallaLio.Model.Global_ModelContext)await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
              List<SqlParameter> prms = new List<SqlParameter>()
                      {
                           new SqlParameter("@ReportType", (short)item.ReportType),
                           new SqlParameter("@entityGuid",item.EntityGuid),
                           new SqlParameter("@DetailGuid",item.DetailGuid),
                           new SqlParameter("@ISDebit",item.IsDebit),
                           new SqlParameter("@Guid",item.Guid),
                           new SqlParameter("@dateM",item.DateM),
                };

                res.AddReturnedValue(await cntx.ExecuteNoneQueryAsync("sp_Acc_CheckedSave_Save", prms, tranName, token, "", CommandType.StoredProcedure, 30).ConfigureAwait(false));

            }

            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if (ex.Message.Contains("Operation cancelled by user.") || ex.Message.Contains("Invalid operation. The connection is closed."))
                    throw new OperationCanceledException();
                WebErrorLog.Instance.StartLog(ex);
                throw;
            }
            return res;


        }


    }

}
