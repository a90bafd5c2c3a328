/*
 * Recomputes an issued cheque's stored status from its operation history inside an open
 * transaction. It writes only when the value differs, and it reports failures other than
 * cancellation through the returned result instead of throwing.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JallaLio.Model;
using Microsoft.EntityFrameworkCore;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

namespace JallaLio.Persistence.Repositories.Accounting.Cheque
{
    /// <summary>
    /// IPardakhtCheckShRepository.UpdateReportAsync for the EF store: the issued cheque's row takes
    /// the state of its latest operation (by date, then ordinal). The change is staged on the
    /// transaction's context; the caller commits it.
    /// </summary>
    internal static class ChequeShReport
    {
        public static async Task<ReturnedSaveFuncInfo> UpdateAsync(ContextHolder holder, Guid chequeGuid, CancellationToken token, string tranName)
        {
            // A transaction name is required because the update is only staged on that
            // transaction's shared context. Without one, no caller would commit it.
            if (string.IsNullOrEmpty(tranName))
                throw new ArgumentNullException(nameof(tranName));
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                var db = (Acc_ModelContext)await holder.GetContextAsync(tranName).ConfigureAwait(false);
                var cheque = await db.PardakhtCheckSh.FirstOrDefaultAsync(q => q.Guid == chequeGuid, token).ConfigureAwait(false);
                // An unknown cheque is not an error: the empty result reports success and nothing
                // is written.
                if (cheque == null)
                    return ret;
                var last = await db.ChequeShOperation.Where(q => q.ChequeGuid == chequeGuid)
                    .OrderByDescending(q => q.DateM).ThenByDescending(q => q.Ordinal)
                    .FirstOrDefaultAsync(token).ConfigureAwait(false);
                // A cheque with no operations falls back to Skip.
                var status = last?.NewState ?? ENCheckSHStatus.Skip;
                // Unchanged statuses are skipped, so repeated calls stage nothing.
                if (cheque.Status != status)
                {
                    cheque.Status = status;
                    ret.AddReturnedValue(await db.AddOrUpdateAsync(cheque, token, cheque.Guid).ConfigureAwait(false));
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Other failures are logged and folded into ret, so callers must check HasError.
                WebErrorLog.Instance.StartLog(ex);
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
}
