/*
 * Runs a stored procedure that updates depot GUIDs on product serial detail rows within a named
 * transaction, and returns success, cancellation or failure in a ReturnedSaveFuncInfo instead of
 * throwing.
 */
using JallaLio.Model;

using Ninject;

using PacketParser.BusinessLayer;
using PacketParser.Entities;

using System;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting
{
    internal class PrdSerialDetailPersistenceRepository : PrdSerialDetailPersistenceRepositoryBase
    {
        public PrdSerialDetailPersistenceRepository(ContextHolder db) : base(db)
        {
        }

        public override async Task<ReturnedSaveFuncInfo> UpdateDepotGuidAsync(CancellationToken token, string tranName)
        {
            ReturnedSaveFuncInfo res = new ReturnedSaveFuncInfo();
            try
            {
                // The context is looked up by transaction name, so the procedure runs in that
                // transaction.
                BaseModelContext? context = await dbContext.GetContextAsync(tranName).ConfigureAwait(continueOnCapturedContext: false);

                // The procedure gets no parameters, and its result is recorded with the Updated
                // state.
                _ = res.AddReturnedValue(await context!.ExecuteNoneQueryAsync("sp_Acc_PrdSerialDetail_UpdateDepotGuid", null, tranName, token).ConfigureAwait(continueOnCapturedContext: false), ReturnedState.Updated);
            }
            catch (OperationCanceledException)
            {
                // Cancellation is recorded in the result rather than rethrown.
                res.AddErrorTokenIsCancelled();
            }
            catch (System.Exception ex)
            {
                // Any other exception is logged, then stored in the result so the caller sees the
                // failure.
                WebErrorLog.Instance.StartLog(ex);
                _ = res.AddReturnedValue(ex);
            }

            return res;
        }

    }
}
