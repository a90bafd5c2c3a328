/*
 * Runs a series of calling-log stored procedures, one per method, each against the database
 * context that belongs to a named transaction. Every method follows the same path: open a
 * monitoring span, reject a missing transaction name, fetch and cast the context for that name,
 * execute a parameterless procedure, and record the outcome in a ReturnedSaveFuncInfo.
 * Cancellation and other runtime failures are stored in that result instead of being thrown, so
 * callers must inspect it. The only exception that reaches the caller is the missing-name check.
 */
using JallaLio.Model;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace JallaLio.Persistence.Repositories.Accounting.Crm
{
    /// <summary>
    /// Implements the base repository's update operations; each override differs only in the
    /// procedure name and the monitor label.
    /// </summary>
    internal class CallingLogPersistenceRepository : CallingLogPersistenceRepositoryBase
    {
        /// <summary>
        /// Hands the context holder to the base class unchanged; this class keeps no state of its
        /// own.
        /// </summary>
        public CallingLogPersistenceRepository(ContextHolder db) : base(db)
        {
        }
        /// <summary>
        /// Executes the duration procedure inside the caller's transaction and returns the
        /// procedure's result, or the captured error, wrapped in a ReturnedSaveFuncInfo.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> UpdateDurationAsync(CancellationToken token, string tranName)
        {
            // The using declaration disposes the monitor when the method returns, so the span
            // covers the validation, the call and the error handling.
            using var jmo = new JaegerMonitor("UpdateDurationAsync");

            var res = new ReturnedSaveFuncInfo();
            // This check sits outside the try, so a null or empty name throws straight to the
            // caller. An empty string also raises ArgumentNullException, not ArgumentException,
            // and the failure is neither logged nor added to res.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            try
            {
                // The context is looked up by transaction name so that the procedure joins that
                // transaction. If the holder returns a context of another type, the cast throws
                // InvalidCastException, which the general catch below logs.
                var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                // No parameters are passed (null). The transaction name and token go along with
                // the call, and the value the call returns is recorded as a normal outcome.
                res.AddReturnedValue(await db.ExecuteNoneQueryAsync("sp_Acc_CallingLog_UpdateDuration",
                    null, tranName, token), ReturnedState.Normal);
            }
            catch (OperationCanceledException ex)
            {
                // Cancellation is caught before the general handler, so it is marked as a
                // cancelled token without being written to the error log.
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                // Other failures are logged first and then stored in res, so the caller sees a
                // failed result instead of an exception.
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Runs the caller-id-number procedure with the same steps as the other methods. Unlike
        /// them, it holds the context in a variable outside the try and adds a finally block.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> UpdateCallerIdNumberAsync(CancellationToken token, string tranName)
        {
            using var jmo = new JaegerMonitor("UpdateCallerIdNumberAsync");
            var res = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            // Declared before the try so that the finally block can refer to it.
            Acc_ModelContext db = null;
            try
            {
                db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                res.AddReturnedValue(await db.ExecuteNoneQueryAsync("sp_Acc_CallingLog_UpdateCallerIdNumber",
                    null, tranName, token), ReturnedState.Normal);
            }
            catch (OperationCanceledException ex)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            finally
            {
                if (string.IsNullOrEmpty(tranName))
                    await db.DisposeAsync().ConfigureAwait(false);
            }
            return res;
        }
        /// <summary>
        /// Runs the dialed-number procedure in the named transaction. Validation, cancellation and
        /// error handling match the other methods.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> UpdateDialedNumberAsync(CancellationToken token, string tranName)
        {
            using var jmo = new JaegerMonitor("UpdateDialedNumberAsync");

            var res = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            try
            {
                var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                res.AddReturnedValue(await db.ExecuteNoneQueryAsync("sp_Acc_CallingLog_UpdateDialedNumber",
                    null, tranName, token), ReturnedState.Normal);
            }
            catch (OperationCanceledException ex)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Runs the calced caller-id-number procedure. The result it returns is recorded in the
        /// same ReturnedSaveFuncInfo form as every other method here.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> UpdateCalcedCallerIdNumberAsync(CancellationToken token, string tranName)
        {
            using var jmo = new JaegerMonitor("UpdateCalcedCallerIdNumberAsync");

            // The result object is created before validation, but it is discarded if the name
            // check throws.
            var res = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            try
            {
                var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                res.AddReturnedValue(await db.ExecuteNoneQueryAsync("sp_Acc_CallingLog_UpdateCalcedCallerIdNumber",
                    null, tranName, token), ReturnedState.Normal);
            }
            catch (OperationCanceledException ex)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Runs the calced dialed-number procedure. The flow is identical to the caller-id variant
        /// above, with only the procedure name changed.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> UpdateCalcedDialedNumberAsync(CancellationToken token, string tranName)
        {
            using var jmo = new JaegerMonitor("UpdateCalcedDialedNumberAsync");

            var res = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            try
            {
                var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                res.AddReturnedValue(await db.ExecuteNoneQueryAsync("sp_Acc_CallingLog_UpdateCalcedDialedNumber",
                    null, tranName, token), ReturnedState.Normal);
            }
            catch (OperationCanceledException ex)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Runs the procedure that updates tafsilGuid from the calced number in the calced
        /// caller-id number, within the caller's transaction.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> UpdatetafsilGuidWhitCalcedNumberInCalcedCallerIdNumberAsync(CancellationToken token, string tranName)
        {
            using var jmo = new JaegerMonitor("UpdatetafsilGuidWhitCalcedNumberInCalcedCallerIdNumberAsync");

            var res = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            try
            {
                var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                // The procedure name must match the stored procedure exactly, because the call
                // passes it through as a string with no parameters.
                res.AddReturnedValue(await db.ExecuteNoneQueryAsync("sp_Acc_CallingLog_UpdatetafsilGuidWhitCalcedNumberInCalcedCallerIdNumber",
                    null, tranName, token), ReturnedState.Normal);
            }
            catch (OperationCanceledException ex)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Same flow as above, but the procedure it runs uses the original number instead of the
        /// calced one for the caller-id number.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> UpdatetafsilGuidWhitOriginalNumberInCalcedCallerIdNumberAsync(CancellationToken token, string tranName)
        {
            using var jmo = new JaegerMonitor("UpdatetafsilGuidWhitOriginalNumberInCalcedCallerIdNumberAsync");

            var res = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            try
            {
                var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                res.AddReturnedValue(await db.ExecuteNoneQueryAsync("sp_Acc_CallingLog_UpdatetafsilGuidWhitOriginalNumberInCalcedCallerIdNumber",
                    null, tranName, token), ReturnedState.Normal);
            }
            catch (OperationCanceledException ex)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Runs the dialed-number counterpart of the tafsilGuid update that uses the calced number.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> UpdatetafsilGuidWhitCalcedNumberInCalcedDialedNumberAsync(CancellationToken token, string tranName)
        {
            using var jmo = new JaegerMonitor("UpdatetafsilGuidWhitCalcedNumberInCalcedDialedNumberAsync");

            var res = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            try
            {
                // The context is fetched anew on every call. No method here caches it, so each
                // procedure runs in whatever context the holder currently maps to the name.
                var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                res.AddReturnedValue(await db.ExecuteNoneQueryAsync("sp_Acc_CallingLog_UpdatetafsilGuidWhitCalcedNumberInCalcedDialedNumber",
                    null, tranName, token), ReturnedState.Normal);
            }
            catch (OperationCanceledException ex)
            {
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            return res;
        }
        /// <summary>
        /// Runs the dialed-number counterpart of the tafsilGuid update that uses the original
        /// number, with the same error handling as the rest.
        /// </summary>
        public override async Task<ReturnedSaveFuncInfo> UpdatetafsilGuidWhitOriginalNumberInCalcedDialedNumberAsync(CancellationToken token, string tranName)
        {
            using var jmo = new JaegerMonitor("UpdatetafsilGuidWhitOriginalNumberInCalcedDialedNumberAsync");

            var res = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            try
            {
                var db = (Acc_ModelContext)await dbContext.GetContextAsync(tranName);
                res.AddReturnedValue(await db.ExecuteNoneQueryAsync("sp_Acc_CallingLog_UpdatetafsilGuidWhitOriginalNumberInCalcedDialedNumber",
                    null, tranName, token), ReturnedState.Normal);
            }
            catch (OperationCanceledException ex)
            {
                // A cancelled token ends the method with a cancelled result and no log entry.
                res.AddErrorTokenIsCancelled();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
                res.AddReturnedValue(ex);
            }
            // The result is returned on success and after handled errors alike, so callers must
            // check it rather than rely on exceptions.
            return res;
        }
    }
}
