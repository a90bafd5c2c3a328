/*
 * Repairs stored own-cheque lines whose credit side is missing. It lists the cheques through the
 * report query with an empty filter and reloads each full line by Guid. A missing credit ledger or
 * detail account is filled in, and the changed line is saved, followed by the payment it belongs
 * to. Every save result is gathered into one returned result.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Filters;
using Serilog;

namespace EntityCache.Business
{
    public partial class PardakhtCheckShBusiness
    {
        /// <summary>
        /// One-off repair run by the accounting upgrade (flag FixPardakhtCheque): an own cheque line
        /// whose credit side was never set gets the side the cheque form writes (moein CLSMoein10,
        /// tafsil = the bank the cheque is drawn on); the line and then its payment are saved again.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> FixDataAsync(string contextGuid, CancellationToken token = default)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                var cheques = await GetAllAsync(contextGuid, new PardakhtChequeFilter(), token);
                // With no cheques there is nothing to repair, and the result comes back empty.
                if (cheques == null || !cheques.Any())
                    return res;
                // Distinct keeps a Guid that the report lists more than once from being fixed and
                // saved twice.
                foreach (var chequeGuid in cheques.Select(q => q.Guid).Distinct())
                {
                    var item = await GetAsync(contextGuid, chequeGuid, token);
                    // A line without a bank detail account is skipped, since there would be
                    // nothing to copy into its credit detail account.
                    if (item == null || item.BankTafsilGuid == Guid.Empty)
                        continue;
                    var hasChange = false;
                    if (item.CreditMoeinGuid == Guid.Empty)
                    {
                        item.CreditMoeinGuid = ParentDefaults.MoeinCoding.CLSMoein10;
                        hasChange = true;
                    }

                    // A credit detail account equal to the CLSTafsil29766 default is replaced as
                    // well as an empty one.
                    if (item.CreditTafsilGuid.GetValueOrDefault() == Guid.Empty ||
                        item.CreditTafsilGuid == ParentDefaults.TafsilCoding.CLSTafsil29766)
                    {
                        item.CreditTafsilGuid = item.BankTafsilGuid;
                        hasChange = true;
                    }

                    // Lines that already have both credit accounts are left untouched and not
                    // saved.
                    if (!hasChange)
                        continue;
                    // The empty tranName makes the line's save run in its own transaction.
                    res.AddReturnedValue(await item.SaveAsync(EnSystem.Client, 10, token, ""));
                    // A line with no payment is saved alone.
                    if (item.MasterGuid.GetValueOrDefault() == Guid.Empty)
                        continue;
                    var master = await PardakhtBusiness.GetAsync(contextGuid, item.MasterGuid.Value, true, token, "");
                    if (master != null)
                        res.AddReturnedValue(await master.SaveAsync(EnSystem.Client, false, Priority.Normal, token: token, awaitOnSemaphore: true, tryCount: 10, tranName: "", await4send: false));
                }
            }
            catch (Exception ex)
            {
                // An exception ends the loop. Lines saved before it keep their separate saves, and
                // the exception is added to the result.
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }

            return res;
        }
    }
}
