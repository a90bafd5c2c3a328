/*
 * Runs stored procedures that update reception rows, either renaming the customer tied to a tafsil
 * GUID or refreshing their DateMoaser values. It follows the payment repository's pattern with the
 * reception procedures instead. The cheque and attachment repositories are only handed to the base
 * class. Each method demands a transaction name, takes its context from the holder under that
 * name, and reports failures through ReturnedSaveFuncInfo instead of throwing.
 */
using JallaLio.Model;
using EntityCache.Core.Repository.Accounting;
using EntityCache.Core.Repository.Accounting.Details;
using EntityCache.Core.Repository.Accounting.Khazane;
using EntityCache.Business.Accounting.Sanad;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Data.SqlClient;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.Entities.Message;
using PacketParser.BusinessLayer;

namespace JallaLio.Persistence.Repositories.Accounting.Khazane
{
    internal class ReceptionPersistenceRepository : ReceptionPersistenceRepositoryBase
    {
        public ReceptionPersistenceRepository(ContextHolder dbContext
            , IReceptionCheckRepository chequeRepo, ITableRelationShipRepository attachmentRepo)
            : base(dbContext, chequeRepo, attachmentRepo)
        {
        }

        public override async Task<ReturnedSaveFuncInfo> UpdateCustomerFullNameAsync(Guid tafsilGuid, string name, CancellationToken token,
            string tranName)
        {
            // Thrown before the try, so this is the one error callers see as an exception;
            // everything after is reported through res.
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("tranName");
            }

            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // The context belongs to the named transaction and is not disposed here, so the
                // update commits or rolls back with that transaction.
                BaseModelContext context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                List<SqlParameter> lstParams = new List<SqlParameter>()
                {
                    new SqlParameter("@TafsilGuid", tafsilGuid),
                    new SqlParameter("@Name", name),
                };

                res.AddReturnedValue(await context.ExecuteNoneQueryAsync("sp_Acc_Reception_UpdateCustomerFullName", lstParams, token: token, tranName: tranName).ConfigureAwait(false));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                // Storing the exception in res lets a caller running several updates in one
                // transaction check each result and decide whether to roll back.
                res.AddReturnedValue(ex);
            }

            return res;
        }

        public override async Task<ReturnedSaveFuncInfo> UpdateDateMoaserAsync(Guid? guid, CancellationToken token, string tranName)
        {
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("tranName");
            }

            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                List<SqlParameter> lstParams = null;
                // Example: guid = null gives Guid.Empty and no parameters, so the procedure runs
                // without a filter. A real GUID sends one @Guid parameter.
                if (guid.GetValueOrDefault() != Guid.Empty)
                {
                    lstParams = new List<SqlParameter>(1)
                    {
                        new SqlParameter("@Guid", guid),
                    };
                }

                BaseModelContext context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                res.AddReturnedValue(await context.ExecuteNoneQueryAsync("Acc_Reception_UpdateDateMoaser", lstParams, token: token, tranName: tranName).ConfigureAwait(false));
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }

            return res;
        }
    }
}
