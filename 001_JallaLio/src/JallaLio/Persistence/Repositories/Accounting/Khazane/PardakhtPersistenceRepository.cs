/*
 * Runs stored procedures that update payment rows, either renaming the customer linked to a tafsil
 * GUID or refreshing their DateMoaser values. Both methods need a non-empty transaction name and
 * get their context from the shared holder under that name. Database failures are logged and
 * folded into the returned ReturnedSaveFuncInfo, so callers must inspect the result rather than
 * expect an exception.
 */
using JallaLio.Model;
using EntityCache.Core.Repository.Accounting;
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
    internal class PardakhtPersistenceRepository : PardakhtPersistenceRepositoryBase
    {
        public PardakhtPersistenceRepository(ContextHolder context)
            : base(context)
        {
        }

        public override async Task<ReturnedSaveFuncInfo> UpdateCustomerFullNameAsync(Guid tafsilGuid, string name, CancellationToken token,
            string tranName)
        {
            // This check sits outside the try, so a missing transaction name throws to the caller
            // instead of being logged and packed into the result.
            if (string.IsNullOrEmpty(tranName))
            {
                throw new ArgumentNullException("tranName");
            }

            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                BaseModelContext context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                List<SqlParameter> lstParams = new List<SqlParameter>()
                {
                    new SqlParameter("@TafsilGuid", tafsilGuid),
                    new SqlParameter("@Name", name),
                };

                // The procedure's outcome is added to res; an exception from the call skips this
                // line and is recorded by the catch instead.
                res.AddReturnedValue(await context.ExecuteNoneQueryAsync("sp_Acc_Pardakht_UpdateCustomerFullName", lstParams, token: token, tranName: tranName).ConfigureAwait(false));
            }
            catch (Exception ex)
            {
                // The exception is logged and stored in res, never rethrown, so the method still
                // completes normally.
                WebErrorLog.Instance.StartLog(ex);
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
                // A null guid becomes Guid.Empty here, so both null and Guid.Empty send no
                // parameter list and run the procedure unfiltered; any other GUID is passed as
                // @Guid.
                if (guid.GetValueOrDefault() != Guid.Empty)
                {
                    lstParams = new List<SqlParameter>(1)
                    {
                        new SqlParameter("@Guid", guid),
                    };
                }

                BaseModelContext context = await dbContext.GetContextAsync(tranName).ConfigureAwait(false);
                res.AddReturnedValue(await context.ExecuteNoneQueryAsync("Acc_Pardakht_UpdateDateMoaser", lstParams, token: token, tranName: tranName).ConfigureAwait(false));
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
