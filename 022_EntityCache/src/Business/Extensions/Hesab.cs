/*
 * Validates the accounting effect of pending account changes before a document is saved, and
 * reports rule breaks as errors or warnings in a ReturnedSaveFuncInfo instead of throwing. The
 * batch overload loads settings once, then for each change runs the moein-to-kol nature check and
 * the tafsil check. The tafsil check covers customer credit limits, bank overdraw and cash-box
 * overdraw. The single-change overload applies the same kol and tafsil rules to one
 * CheckAccountConfig. Each method catches its own exceptions, logs them and passes them to
 * AddReturnedValue, so results from nested checks are merged upward.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Extensions
{
    /// <summary>
    /// Extension and helper methods that pre-check ledger changes. Sign convention in these checks:
    /// a negative total is a debit (bedehkar) and a positive total is a credit (bestankar).
    /// </summary>
    public static class Hesab
    {
        /// <summary>
        /// Batch entry point. Every item is checked against the totals of the whole batch, not only
        /// its own amount. isDeleteAction and asType decide whether customer credit limits apply.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> CheckAccountAsync(this IEnumerable<HesabChanges> lstChange,
            EnSystem system, string contextGuid, CancellationToken token, string tranName, Document asType, bool isDeleteAction)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // The Fin and Reservation systems skip all checks and get an empty result.
                if (system == EnSystem.Fin || system == EnSystem.Reservation)
                    return res;
            
                // A null or empty batch also returns an empty result, because null?.Any() gives
                // null, which is not true.
                if (lstChange?.Any() != true)
                    return res;

                // Settings are read once, before the loop, because every tafsil check needs
                // Factors.ForceCreditLimit.
                var setting = await LocalSettingBusiness.GetSettingAsync(contextGuid, token, tranName);
                foreach (var item in lstChange)
                {
                    // The kol-nature check runs before the tafsil check for the same item. Both
                    // results are merged into res, so one item can add messages from both.
                    res.AddReturnedValue(await CheckMoeinAccountAsync(contextGuid, system, item, lstChange, tranName, token));
                    res.AddReturnedValue(await CheckTafsilAccountAsync(contextGuid, asType, system, item, lstChange, tranName, token, isDeleteAction, setting));

                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Checks one item's tafsil using the summed batch change for that tafsil. Items that share
        /// a tafsil each repeat the same check with the same total.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> CheckTafsilAccountAsync(string contextGuid, Document asType, EnSystem system, HesabChanges item, IEnumerable<HesabChanges> lstChange, string tranName, CancellationToken token, bool isDeleteAction, AccGlobalSettings setting)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // Deleting a TempFactors document skips every tafsil check.
                if (asType == Document.TempFactors && isDeleteAction)
                    return res;

                if (item == null)
                    throw new NullReferenceException(nameof(item));

                // The moein is used only by the bank branch, to compare its Guid with CLSMoein4.
                var moein = await MoeinBusiness.GetAsync(contextGuid, item.MoeinGuid, tranName, token);
                var tafsil = await TafsilBusiness.GetAsync(contextGuid, system, item.TafsilGuid, tranName, token);
                // An unknown tafsil is not an error; the item simply has no tafsil rule to apply.
                if (tafsil == null)
                    return res;

                // Net change of every batch entry with this TafsilGuid. Example: entries of +400
                // and +300 give 700.
                var balanceChanges = lstChange.Where(p => p.TafsilGuid == item.TafsilGuid).Sum(p => p.Account);
                // The source is read from the context cache; the RaahkaranPnl source disables the
                // bank and cash-box checks below.
                var source = ClsCache.GetCache(contextGuid).Source;

                if (tafsil.HType == HesabType.Customers)
                {
                    // Stored balance for this moein and tafsil pair, before the batch is applied.
                    var account = await AccountBusiness.
                        GetAccountSumAsync(contextGuid, item.MoeinGuid, tafsil.Guid, true, tranName, token);

                    var acc = lstChange.Where(p => p.TafsilGuid == item.TafsilGuid).Sum(p => p.Account);
                    acc += account;

                    // For Invoices, Contracts and BeginDoc the credit check runs only on delete
                    // actions; saving those documents returns here with no customer messages.
                    if (asType == Document.Invoices
                        || asType == Document.Contracts
                        || asType == Document.BeginDoc)
                        if (!isDeleteAction)
                            return res;

                    var cus = await CusBusiness.GetAsync(contextGuid, system, item.TafsilGuid, token, tranName);
                    // A missing customer or a zero Etebar gives a limit of 0, which turns the
                    // check off.
                    var maxCashCredit = cus?.Etebar ?? 0;

                    // Only a debit balance larger than the limit counts. Example: limit 1,000,000,
                    // stored -800,000 and batch -300,000 give acc -1,100,000, which exceeds the
                    // limit by 100,000.
                    if (maxCashCredit > 0 && acc < 0 && Math.Abs(acc) > maxCashCredit)
                    {
                        // When ForceCreditLimit is set, the excess becomes two errors. Otherwise
                        // it is only a warning.
                        if (setting.Factors.ForceCreditLimit)
                        {
                            res.AddError(system,
                                $" حداکثر اعتبار تعیین شده نقدی {cus?.FullName} : {maxCashCredit:N0} \r\n " +
                                $"میزان اعتبار باقی مانده   : {maxCashCredit - Math.Abs(account):N0} \r\n " +
                                $"مبلغ تجاوز کرده از حداکثر اعتبار تعیین شده : {Math.Abs(acc) - maxCashCredit:N0}");

                            res.AddError(system, "لطفا اعتبار حساب را افزایش دهید و یا مبلغ را اصلاح نمایید");
                        }
                        else
                        {
                            if (system != EnSystem.Reservation)
                                res.AddWarning(
                                $"با ثبت این سند، حد اعتبار حساب ({tafsil.Name} _ {maxCashCredit:N0}) به میزان ({Math.Abs(acc) - maxCashCredit:N0}) ریال عبور خواهد کرد");
                        }
                    }
                }
                else if (tafsil.HType == HesabType.Bank && asType != Document.Invoices && source != ENSource.RaahkaranPnl)
                {
                    // The bank check applies only when the item's moein is CLSMoein4; bank tafsils
                    // under other moeins pass unchecked.
                    if (moein.Guid == ParentDefaults.MoeinCoding.CLSMoein4)
                    {
                        var bank = await BankBusiness.GetAsync(contextGuid, item.TafsilGuid, token, tranName);
                        // A bank tafsil with no bank record throws. The catch below logs it and
                        // adds it to the result.
                        if (bank == null)
                            throw new NullReferenceException("bank is null!");

                        // Uses the bank's own stored Account plus the batch change. A positive sum
                        // means the bank would be overdrawn. Example: Account -500 with batch +700
                        // gives 200, so the rule fires.
                        if (bank.Account + balanceChanges > 0)
                        {
                            var err = $"با ثبت این سند، موجودی بانک ({tafsil.Name} شعبه: {bank?.Shobe}) به میزان ({bank.Account + balanceChanges:N0}) ریال منفی خواهد شد";
                            // If Manfi is false the overdraw is two errors; if Manfi is true it is
                            // only a warning, unless the system is Reservation.
                            if (!bank.Manfi)
                            {
                                res.AddError(system, err);
                                res.AddError(system, "لطفا قابلیت موجودی منفی را برای بانک فعال نموده و یا مبلغ را اصلاح نمایید");
                            }
                            else
                            {
                                if (system != EnSystem.Reservation)
                                    res.AddWarning(err);
                            }
                        }
                    }
                }
                else if (tafsil.HType == HesabType.Sandouq && asType != Document.Invoices && source != ENSource.RaahkaranPnl)
                {
                    // The cash-box branch has no moein condition; any Sandouq tafsil outside
                    // invoices is checked.
                    var sandouq = await SandoghBusiness.GetAsync(contextGuid, item.TafsilGuid, token, tranName);
                    if (sandouq == null)
                        throw new NullReferenceException("sandouq is null!");

                    // Same rule as for banks: the stored Account plus the batch change must not go
                    // above zero.
                    if (sandouq.Account + balanceChanges > 0)
                    {
                        var err = $"با ثبت این سند، موجودی صندوق ({tafsil.Name}) به میزان ({sandouq.Account + balanceChanges:N0}) ریال منفی خواهد شد";
                        // If Manfi is false the result is errors; if Manfi is true it is a
                        // warning, except for Reservation.
                        if (!sandouq.Manfi)
                        {
                            res.AddError(system, err);
                            res.AddError(system, "لطفا قابلیت موجودی منفی را برای صندوق فعال نموده و یا مبلغ را اصلاح نمایید");
                        }
                        else
                        {
                            if (system != EnSystem.Reservation)
                                res.AddWarning(err);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Resolves the item's moein to its kol and runs the kol-nature check. A missing moein
        /// throws, and the catch below turns it into a returned value.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> CheckMoeinAccountAsync(string contextGuid, 
            EnSystem system, HesabChanges item, IEnumerable<HesabChanges> lstChange, string tranName, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                if (item == null)
                    throw new NullReferenceException(nameof(item));

                var moein = await MoeinBusiness.GetAsync(contextGuid, item.MoeinGuid, tranName, token);
                if (moein == null)
                    throw new NullReferenceException(nameof(moein));

                ret.AddReturnedValue(await CheckKolAccountAsync(contextGuid, system, item, moein.KolGuid, lstChange, tranName, token));

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Enforces the kol nature using every change of the batch under this kol plus the kol's
        /// stored balance.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> CheckKolAccountAsync(string contextGuid,
            EnSystem system, HesabChanges item, Guid kolGuid, IEnumerable<HesabChanges> lstChange, string tranName, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (item == null)
                    throw new NullReferenceException(nameof(item));

                // An unknown kol yields an empty result, so no nature rule is enforced.
                var kol = await KolBusiness.GetAsync(contextGuid, kolGuid, token, tranName);
                if (kol == null)
                    return res;

                decimal kolChanges = 0;
                // Looks up the moein of every batch entry on each call, so a batch of n items
                // costs about n squared moein lookups. Null entries are skipped.
                foreach (var p in lstChange)
                {
                    var m = p == null ? null : await MoeinBusiness.GetAsync(contextGuid, p.MoeinGuid, tranName, token);
                    if (m != null && m.KolGuid == kolGuid) kolChanges += p.Account;
                }
                var acc = kolChanges + kol.Account;
                // Bestankar (credit-only) fails when the result is negative, and Bedehkar
                // (debit-only) fails when it is positive. Example: a credit-only kol at 500 with
                // changes totalling -700 gives -200 and an error.
                if (kol.Mahiat == ENMahiat.Bestankar)
                {
                    if (acc < 0)
                        res.AddError(system, $"حساب {kol.Name} به میزان {acc:N0} بدهکار خواهد در صورتیکه ماهیت این حساب فقط بستانکار است");
                }
                else if (kol.Mahiat == ENMahiat.Bedehkar)
                {
                    if (acc > 0)
                        res.AddError(system, $"حساب {kol.Name} به میزان {acc:N0} بستانکار خواهد در صورتیکه ماهیت این حساب فقط بدهکار است");
                }


            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Single-change counterpart of the batch check. Only config.System is consulted; Fin is
        /// not skipped here, only Reservation.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> CheckAccountAsync(string contextGuid ,CheckAccountConfig config, EnSystem system, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (config.System == EnSystem.Reservation)
                    return res;
                 
                var setting = await LocalSettingBusiness.GetSettingAsync(contextGuid, token, tranName);

                var moein = await MoeinBusiness.GetAsync(contextGuid, config.MoeinGuid, tranName, token);
                // A missing moein ends the check with an empty result and no error.
                if (moein == null)
                    return res;

                // Applies the same kol-nature rule to config.Account alone. Example: a debit-only
                // kol at -300 with +500 gives 200, which adds an error.
                var kol = await moein.GetKolAsync(token, tranName);
                if (kol != null)
                {
                    var acc = config.Account + kol.Account;
                    if (kol.Mahiat == ENMahiat.Bestankar)
                    {
                        if (acc < 0)
                            res.AddError($"حساب {kol.Name} به میزان {acc:N0} بدهکار خواهد در صورتیکه ماهیت این حساب فقط بستانکار است");
                    }
                    else if (kol.Mahiat == ENMahiat.Bedehkar)
                    {
                        if (acc > 0)
                            res.AddError($"حساب {kol.Name} به میزان {acc:N0} بستانکار خواهد در صورتیکه ماهیت این حساب فقط بدهکار است");
                    }
                }

                // A null TafsilGuid is looked up as Guid.Empty; if no tafsil is found, only the
                // kol result is returned.
                var tafsil = await TafsilBusiness.GetAsync(contextGuid, config.System, config.TafsilGuid ?? Guid.Empty, tranName, token);
                if (tafsil == null)
                    return res;

                if (tafsil.HType == HesabType.Bank || tafsil.HType == HesabType.Sandouq || tafsil.HType == HesabType.Customers)
                {
                    // The balance comes from the stored moein and tafsil sum, not from the bank or
                    // cash-box record's own Account.
                    var account = await AccountBusiness.GetAccountSumAsync(contextGuid, moein.Guid, tafsil.Guid, true, tranName, token);
                    var acc = config.Account + account;

                    // A positive combined balance triggers the bank and cash-box rules. The
                    // customer rule below uses the same acc independently.
                    if (acc > 0)
                    {
                        if (tafsil.HType == HesabType.Bank || tafsil.HType == HesabType.Sandouq)
                        {
                            // Banks are checked only under CLSMoein4 and cash boxes only under
                            // CLSMoein7; other pairings add nothing.
                            if (tafsil.HType == HesabType.Bank && moein.Guid == ParentDefaults.MoeinCoding.CLSMoein4)
                            {
                                var bank = await BankBusiness.GetAsync(contextGuid, config.TafsilGuid ?? Guid.Empty, token, tranName);
                                // A missing bank record returns the result so far, which may
                                // already hold kol errors.
                                if (bank == null)
                                    return res;

                                var err = $"با ثبت این سند، موجودی بانک ({tafsil.Name} شعبه: {bank?.Shobe}) به میزان ({acc:N0}) ریال منفی خواهد شد";
                                // If Manfi is false the result is two errors; if Manfi is true it
                                // is a warning, unless the system is Reservation.
                                if (!bank.Manfi)
                                {
                                    res.AddError(err);
                                    res.AddError("لطفا قابلیت موجودی منفی را برای بانک فعال نموده و یا مبلغ را اصلاح نمایید");
                                }
                                else if (config.System != EnSystem.Reservation)
                                    res.AddWarning(err);

                            }
                            else if (tafsil.HType == HesabType.Sandouq && moein.Guid == ParentDefaults.MoeinCoding.CLSMoein7)
                            {
                                var sandouq = await SandoghBusiness.GetAsync(contextGuid, config.TafsilGuid ?? Guid.Empty, token, tranName);
                                // A missing cash-box record returns without further checks, like
                                // the bank case.
                                if (sandouq == null)
                                    return res;

                                var err = $"با ثبت این سند، موجودی صندوق ({tafsil.Name}) به میزان ({acc:N0}) ریال منفی خواهد شد";
                                if (!sandouq.Manfi)
                                {
                                    res.AddError(err);
                                    res.AddError("لطفا قابلیت موجودی منفی را برای صندوق فعال نموده و یا مبلغ را اصلاح نمایید");
                                }
                                else if (config.System != EnSystem.Reservation)
                                    res.AddWarning(err);
                            }
                        }
                    }

                    if (tafsil.HType == HesabType.Customers)
                    {
                        // As in the batch path, saving Invoices, Contracts or BeginDoc skips the
                        // credit limit; only deletes are checked.
                        if (config.AsType == Document.Invoices
                            || config.AsType == Document.Contracts
                            || config.AsType == Document.BeginDoc)
                            if (!config.IsDeleteAction)
                                return res;

                        var cus = await CusBusiness.GetAsync(contextGuid, config.System, config.TafsilGuid ?? Guid.Empty, token, tranName);
                        // A missing customer or zero Etebar gives a limit of 0, which disables the
                        // rule below.
                        var maxCashCredit = cus?.Etebar ?? 0;

                        // The limit applies only to a debit (negative) balance beyond the credit.
                        if (maxCashCredit > 0 && acc < 0 && Math.Abs(acc) > maxCashCredit)
                        {
                            if (setting.Factors.ForceCreditLimit)
                            {
                                // Reports the excess: with a limit 1,000,000 and acc -1,200,000
                                // the message shows 200,000.
                                res.AddError($"با ثبت این سند، حد اعتبار حساب ({tafsil.Name} _ {maxCashCredit:N0}) به میزان ({Math.Abs(acc) - maxCashCredit:N0}) ریال عبور خواهد کرد");
                                res.AddError("لطفا اعتبار حساب را افزایش دهید و یا مبلغ را اصلاح نمایید");
                            }
                            else if (config.System != EnSystem.Reservation)
                            {
                                res.AddWarning(
                                    $"با ثبت این سند، حد اعتبار حساب ({tafsil.Name} _ {maxCashCredit:N0}) به میزان ({Math.Abs(acc) - maxCashCredit:N0}) ریال عبور خواهد کرد");
                            }
                        }
                    }

                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }
    }

    /// <summary>
    /// Input for the single-change CheckAccountAsync: one signed Account amount posted to a moein
    /// and an optional tafsil. AsType and IsDeleteAction control the customer credit rule.
    /// </summary>
    public class CheckAccountConfig
    {
        public EnSystem System { get; set; }
        public Guid MoeinGuid { get; set; }
        public Guid? TafsilGuid { get; set; }
        public decimal Account { get; set; }
        public Document AsType { get; set; }
        public bool IsDeleteAction { get; set; }
    }
}
