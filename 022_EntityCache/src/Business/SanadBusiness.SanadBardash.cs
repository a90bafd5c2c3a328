/*
 * Builds a new BardashtInternational voucher, fills its detail lines from account balances, and
 * returns it wrapped in a result object. Detail lines come from three places, in this order: the
 * tafsil accounts of Bardasht type, the accounts under the CLSMoein3 moein filtered to a fixed set
 * of moein codes, and a remainder line for the moein itself. A final line on CLSMoein15 offsets
 * any gap between total debit and credit. The voucher is returned only when it ends with a
 * positive debit or credit total.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Threading.Tasks.Dataflow;
using System.Xml.Serialization;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
using EntityCache.Entities;
using EntityCache.Filters;
using EntityCache.Interfaces;
using Newtonsoft.Json;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters;
using PacketParser.DefaultsCoding;
using Serilog;
using Log = Serilog.Log;
using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;

namespace EntityCache.Business
{
    public partial class SanadBusiness : ISanad, ISanadBusiness
    {

                /// <summary>
        /// ایجاد و برگشت سند برداشت
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<SanadBusiness>> GetSanadBardashAsync(string contextGuid, string tranName, CancellationToken token)
        {
            var returnResult = new ReturnedSaveFuncInfoWithValue<SanadBusiness>();
            try
            {
                // The moein's Account balance, read here, later decides whether the moein-based
                // lines and the remainder line are added at all.
                var bardashMoein =
                    await MoeinBusiness.GetAsync(contextGuid, ParentDefaults.MoeinCoding.CLSMoein3, tranName, token);

                // Only the Guids are kept, and they serve as the tafsil filter for the account
                // query below, so both lists describe the same set of tafsils.
                var sanadBardashts =
                    (await TafsilBusiness.GetAllAsync(contextGuid, EnSystem.Accounting,
                         new TafsilFilter() { HesabType = HesabType.Bardasht }, token, tranName: tranName))?
                .Select(q => q.Guid)
                .ToList();

                var sanadBardasht =
                    await SanadBusiness.GenerateNewWithDefaultsAsync(contextGuid, "", token: token, tran: tranName,
                        tempType: SanadType.BardashtInternational);

                var listAccountsDet =
                    (await AccountBusiness.GetAllAsync(contextGuid, tafsilGuidList: sanadBardashts,
                        token: token, tranName: tranName))
                    ?.ToList();

                //حسابهای بد هکار و بستانکار این حساب
                if (sanadBardashts?.Any() ?? false)
                    foreach (var guid in sanadBardashts)
                    {
                        // Empty Guids are skipped, so they never match accounts whose TafsilGuid
                        // is unset.
                        if (guid == Guid.Empty)
                            continue;
                        var accounts = listAccountsDet
                            ?.Where(q => q.TafsilGuid == guid && q.Account != 0)?.ToList();

                        // The property pattern rejects both a null list and an empty one.
                        if (accounts is not { Count: > 0 })
                            continue;

                        foreach (var account in accounts)
                        {
                            // Zero balances are already filtered out above; this check also drops
                            // negative ones, so this loop adds only positive balances.
                            if ((account?.Account ?? 0) <= 0) continue;
                            await sanadBardasht.AddDetailAsync(account.MoeinGuid, account.TafsilGuid, account.Account,
                                token, tranName);
                        }
                    }

                if ((bardashMoein?.Account ?? 0) != 0)
                {
                    var moeinAccounts = (await AccountBusiness.GetAllAsync(contextGuid, bardashMoein.Guid,
                        null, token: token, tranName: tranName))?.ToList();

                    // The local Predicate keeps only accounts whose moein is one of the seven
                    // listed codes; all others under the moein are ignored.
                    var accts = moeinAccounts?.Where(Predicate)?.ToList();

                    static bool Predicate(AccountBusiness q)
                    {
                        return q.MoeinGuid == ParentDefaults.MoeinCoding.CLSMoein24 ||
                               q.MoeinGuid == ParentDefaults.MoeinCoding.CLSMoein25 ||
                               q.MoeinGuid == ParentDefaults.MoeinCoding.CLSMoein26 ||
                               q.MoeinGuid == ParentDefaults.MoeinCoding.CLSMoein28 ||
                               q.MoeinGuid == ParentDefaults.MoeinCoding.CLSMoein31 ||
                               q.MoeinGuid == ParentDefaults.MoeinCoding.CLSMoein128 ||
                               q.MoeinGuid == ParentDefaults.MoeinCoding.CLSMoein130;
                    }

                    if (accts?.Any() ?? false)
                        foreach (var accountBusiness in accts)
                        {
                            await sanadBardasht.AddDetailAsync(accountBusiness.MoeinGuid, accountBusiness.TafsilGuid,
                                accountBusiness.Account, token, tranName);
                        }

                    //تفسیل اون مورد رو باید داشته باشیم جدا از این سند
                    var sumOfDetails = listAccountsDet?.Where(q =>
                        q.TafsilGuid == Defaults.DefaultGuidForNullTafsilBardasht ||
                        q.TafsilGuid == Defaults.DefaultGuidForNullTafsilBardshtOrganization)?
                        .Sum(q => q.Account) ?? 0;

                    // The totals of the lines just added are subtracted next, so the moein line
                    // carries only what they leave.
                    var taxes = accts?.Sum(q => q.Account) ?? 0;

                    // For example, a moein balance of 1000, default-tafsil sum 200 and taxes 300
                    // give a remainder line of 500.
                    var val = bardashMoein.Account - (sumOfDetails + taxes);

                    // A null tafsil is passed, so this line sits on the moein alone.
                    await sanadBardasht.AddDetailAsync(bardashMoein.Guid, null, val, token: token, tran: tranName);
                }

                // With no detail lines, returnResult.value stays unset and the caller gets an
                // empty result.
                if (sanadBardasht?.ListSanad_Det?.Any() ?? false)
                {
                    var debit = sanadBardasht.ListSanad_Det.Sum(q => q.Debit);
                    var credit = sanadBardasht.ListSanad_Det.Sum(q => q.Credit);

                    // Equal totals add no balancing line.
                    if (debit > credit)
                    {
                        // The gap is passed as debit minus credit, e.g. debit 700 and credit 500
                        // pass 200.
                        await sanadBardasht.AddDetailAsync(ParentDefaults.MoeinCoding.CLSMoein15, null,
                            debit - credit,
                            token, tran: tranName);
                    }
                    else if (credit > debit)
                    {
                        await sanadBardasht.AddDetailAsync(ParentDefaults.MoeinCoding.CLSMoein15, null,
                            debit - credit,
                            token, tran: tranName);
                    }

                    // A voucher whose totals are both zero is not returned.
                    if (sanadBardasht.Debit > 0 || sanadBardasht.Credit > 0)
                        returnResult.value = sanadBardasht;
                }
            }
            catch (Exception ex)
            {
                // The error is logged with an empty message and rethrown, so callers receive the
                // exception instead of a result.
                Log.Error(ex, "");
                throw;
            }

            return returnResult;
        }
    }

}
