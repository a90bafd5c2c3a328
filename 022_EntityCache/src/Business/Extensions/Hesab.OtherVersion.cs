/*
 * Checks the account changes of an accounting document against stored balances before it is saved,
 * covering kol (ledger group) rules, customer credit limits and bank and sandouq balances. The
 * list-based CheckAccountAsync loads the local settings once. For every change it then runs the
 * moein path, which resolves the moein's kol and checks the kol's Mahiat, and the tafsil path,
 * which checks the customer, bank or sandouq behind the tafsil. The config-based overload runs
 * similar checks for one amount. Each method gathers errors, warnings and caught exceptions into a
 * ReturnedSaveFuncInfo that callers inspect.
 */
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.Coding;
using PacketParser.BusinessLayer;
using PacketParser.DefaultsCoding;
using PacketParser.Entities;
using PacketParser.Settings.Accounting;
using Serilog;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.Extensions
{
    /// <summary>
    /// Static holder for the account checks; the first overload is an extension on a sequence of
    /// HesabChanges.
    /// </summary>
    public static class Hesab
    {
        /// <summary>
        /// Returns an empty result for the Presentation and PacketParser_DesktopClient systems and
        /// for a null or empty list. Each item is checked against the whole list, so totals cover
        /// every change on the same tafsil or kol. Two items on one tafsil therefore run the same
        /// total twice, and their messages can repeat.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> CheckAccountAsync(this System.Collections.Generic.IEnumerable<HesabChanges> lstChange, EnSystem system, string contextGuid, CancellationToken token, string tranName, Document asType, bool isDeleteAction)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                if (system is EnSystem.Presentation or EnSystem.PacketParser_DesktopClient) return res;
                if (lstChange?.Any() != true) return res;
                // Fetched once here and handed to every tafsil check, which reads only
                // Factors.ForceCreditLimit from it.
                var setting = await LocalSettingBusiness.GetSettingAsync(contextGuid, token, tranName);

                foreach (var item in lstChange)
                {
                    // The moein check runs before the tafsil check for the same item. Both results
                    // are merged, so an error from one does not stop the other check or the later
                    // items.
                    res.AddReturnedValue(await CheckMoeinAccountAsync(contextGuid, system, item, lstChange, tranName, token));
                    res.AddReturnedValue(await CheckTafsilAccountAsync(contextGuid, asType, system, item, lstChange, tranName, token, isDeleteAction, setting));
                }
            }
            catch (Exception ex)
            {
                // Logged and stored in the result; messages gathered from earlier items stay in
                // res.
                Log.Error(ex, "");
                res.AddReturnedValue(ex);
            }
            return res;
        }

        /// <summary>
        /// Chooses one branch by tafsil.HType. Customer checks the credit limit, Bank checks under
        /// moein CLSMoein4, and Sandouq checks under moein CLSMoein7. Any other type adds nothing.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> CheckTafsilAccountAsync(string contextGuid, Document asType, EnSystem system, HesabChanges item, System.Collections.Generic.IEnumerable<HesabChanges> lstChange, string tranName, CancellationToken token, bool isDeleteAction, AccGlobalSettings setting)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // Deleting a Factorforoosh document skips every tafsil check.
                if (asType == Document.Factorforoosh && isDeleteAction) return res;
                if (asType is Document.SanadEfterazKharid or Document.SanadEftetahiTankhah) return res;
                if (item == null) throw new NullReferenceException("item");

                var moein = await MoeinBusiness.GetAsync(contextGuid, item.MoeinGuid, tranName, token);

                var tafsil = await TafsilBusiness.GetAsync(contextGuid, system, item.TafsilGuid, tranName, token);
                // An unknown tafsil means nothing to check, so the result stays empty.
                if (tafsil == null) return res;

                // Sums every change on this tafsil, whatever its moein. Example: +300 and -100
                // give 200. The sandouq branch uses this total, and the bank branch narrows it.
                var balanceChanges = lstChange.Where(p => p.TafsilGuid == item.TafsilGuid).Sum(p => p.Account);
                // The cached document source is read once. A TankhahPayeh source skips both the
                // bank and the sandouq branches.
                var sanadSource = ClsCache.GetCache(contextGuid).Source;
                if (tafsil.HType == HesabType.Customer)
                {
                    var account = await AccountBusiness.GetAccountSumAsync(contextGuid, item.MoeinGuid, tafsil.Guid, true, tranName, token);

                    // Same total as balanceChanges, now added to the stored balance. Example:
                    // stored -700 and changes -500 give acc = -1200.
                    var acc = lstChange.Where(p => p.TafsilGuid == item.TafsilGuid).Sum(p => p.Account);
                    acc += account;

                    // For Checkkharid, Checkforosh and Factorkharid the credit limit is checked
                    // only when deleting; saving returns here with no check.
                    if (asType is Document.Checkkharid or Document.Checkforosh or Document.Factorkharid)
                        if (!isDeleteAction)
                            return res;

                    var cb = await CusBusiness.GetAsync(contextGuid, system, item.TafsilGuid, token, tranName);
                    // A missing customer or a null Etebar gives 0, and with 0 the limit below is
                    // not tested.
                    var cradit = cb?.Etebar ?? 0;
                    // Example: cradit 1000 and acc -1200 give Math.Abs(acc) = 1200 > 1000, so the
                    // limit is passed by 200. A positive acc never triggers it.
                    if (cradit > 0 && acc < 0 && Math.Abs(acc) > cradit)
                    {
                        // With ForceCreditLimit on, two errors are added and the method stops.
                        // Otherwise a warning is added, except for Presentation.
                        if (setting.Factors.ForceCreditLimit)
                        {
                            res.AddError(system, $" حداکثر اعتبار تعیین شده نقدی {cb?.FullName} : {cradit:N0} \r\n " +
                                                $"میزان اعتبار باقی مانده   : {cradit - Math.Abs(account):N0} \r\n " +
                                                $"مبلغ تجاوز کرده از حداکثر اعتبار تعیین شده : {Math.Abs(acc) - cradit:N0}");
                            res.AddError(system, $"لطفا اعتبار حساب را افزایش دهید و یا مبلغ را اصلاح نمایید");
                            return res;
                        }
                        if (system == EnSystem.Presentation) return res;
                        else res.AddWarning($"با ثبت این سند، حد اعتبار حساب ({tafsil.Name} _ {cradit:N0}) به میزان ({Math.Abs(acc) - cradit:N0}) ریال عبور خواهد کرد");
                    }
                }
                else
                if (tafsil.HType == HesabType.Bank &&
                    asType != Document.Checkkharid &&
                    sanadSource != ENSource.TankhahPayeh &&
                    moein.Guid == ParentDefaults.MoeinCoding.CLSMoein4)
                {
                    // The bank total is recomputed to count only changes that share this tafsil
                    // and this moein.
                    balanceChanges = lstChange.Where(p => p.TafsilGuid == item.TafsilGuid && p.MoeinGuid == moein.Guid).Sum(p => p.Account);
                    // A tafsil of type Bank with no bank record throws, and the catch below adds
                    // that exception to the result.
                    var bank = await BankBusiness.GetAsync(contextGuid, item.TafsilGuid, token, tranName) ?? throw new NullReferenceException("bank is null!");
                    // A positive sum is reported. Example: bank.Account -500 plus changes 800
                    // gives 300 > 0.
                    if (bank.Account + balanceChanges > 0)
                    {
                        var qr = $"با ثبت این سند، موجودی بانک ({tafsil.Name} شعبه: {bank?.Shobe}) به میزان ({bank.Account + balanceChanges:N0}) ریال منفی خواهد شد";
                        // NotAllowed adds two errors and stops. WarningOnly adds a warning outside
                        // Presentation. Any other NegativeAmount state adds nothing.
                        if (bank.NegativeAmount == ReturnedState.NotAllowed)
                        {
                            res.AddError(system, qr);
                            res.AddError(system, $"لطفا قابلیت موجودی منفی را برای بانک فعال نموده و یا مبلغ را اصلاح نمایید");
                            return res;
                        }

                        if (system != EnSystem.Presentation && bank.NegativeAmount == ReturnedState.WarningOnly) res.AddWarning(qr);
                    }
                }
                else
                if (tafsil.HType == HesabType.Sandouq &&
                    asType != Document.Checkkharid &&
                    sanadSource != ENSource.TankhahPayeh &&
                    moein.Guid == ParentDefaults.MoeinCoding.CLSMoein7)
                {
                    // As with the bank, a missing sandouq record throws, and the catch turns it
                    // into a returned exception.
                    var sandouq = await SandoghBusiness.GetAsync(contextGuid, item.TafsilGuid, token, tranName) ?? throw new NullReferenceException("sandouq is null!");
                    // Unlike the bank branch, this uses balanceChanges for all moeins on this
                    // tafsil.
                    if (sandouq.Account + balanceChanges > 0)
                    {
                        var qr = $"با ثبت این سند، موجودی صندوق ({tafsil.Name}) به میزان ({sandouq.Account + balanceChanges:N0}) ریال منفی خواهد شد";
                        if (sandouq.NegativeAmount == ReturnedState.NotAllowed)
                        {
                            res.AddError(system, qr);
                            res.AddError(system, $"لطفا قابلیت موجودی منفی را برای صندوق فعال نموده و یا مبلغ را اصلاح نمایید");
                            return res;
                        }

                        if (system != EnSystem.Presentation && sandouq.NegativeAmount == ReturnedState.WarningOnly) res.AddWarning(qr);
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

        private static async Task<ReturnedSaveFuncInfo> CheckMoeinAccountAsync(string contextGuid, EnSystem system, HesabChanges item, System.Collections.Generic.IEnumerable<HesabChanges> lstChange, string tranName, CancellationToken token)
        {
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                // A null item or an empty MoeinGuid ends the check with an empty result.
                if ((item?.MoeinGuid ?? Guid.Empty) == Guid.Empty) return ret;
                var moein = await MoeinBusiness.GetAsync(contextGuid, item.MoeinGuid, tranName, token);
                // Only the kol check runs on this path; the moein here serves just to find its
                // KolGuid.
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
        /// Checks the kol balance after this document against the kol's Mahiat. Each call looks up
        /// the moein of every change in the list to find which changes belong to kolGuid.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> CheckKolAccountAsync(string contextGuid, EnSystem system, HesabChanges item, Guid kolGuid, System.Collections.Generic.IEnumerable<HesabChanges> lstChange, string tranName, CancellationToken token)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // Thrown here so the catch reports it as a returned exception.
                if (item == null) throw new NullReferenceException("item");
                var kol = await KolBusiness.GetAsync(contextGuid, kolGuid, token, tranName);
                if (kol != null)
                {
                    // Every change of the document under this kol is added to the stored kol
                    // balance. Example: Bes kol at 500 with changes totalling -800 gives -300, a
                    // debit, so it is an error.
                    decimal kolChanges = 0;
                    foreach (var p in lstChange)
                    {
                        // Changes with no moein cannot be tied to a kol and are left out of the
                        // sum.
                        if ((p?.MoeinGuid ?? Guid.Empty) == Guid.Empty) continue;
                        var m = await MoeinBusiness.GetAsync(contextGuid, p.MoeinGuid, tranName, token);
                        if (m != null && m.KolGuid == kolGuid) kolChanges += p.Account;
                    }
                    var acc = kolChanges + kol.Account;
                    // Bes kols must not end below zero, and Bed kols must not end above zero.
                    // Other Mahiat values are not checked.
                    if (kol.Mahiat == ENMahiat.Bes)
                    {
                        if (acc < 0)
                            res.AddError(system, $"حساب {kol.Name} به میزان {acc:N0} بدهکار خواهد در صورتیکه ماهیت این حساب فقط بستانکار است");
                    }
                    else
                    if (kol.Mahiat == ENMahiat.Bed)
                    {
                        // Example: a Bed kol at 200 with changes totalling 100 gives 300 > 0,
                        // which is an error.
                        if (acc > 0)
                            res.AddError(system, $"حساب {kol.Name} به میزان {acc:N0} بستانکار خواهد در صورتیکه ماهیت این حساب فقط بدهکار است");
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
        /// Single-amount check driven by CheckAccountConfig. It tests the stored kol balance plus
        /// config.Account, then the tafsil balance for bank, sandouq and customer. The Presentation
        /// test and the tafsil and customer lookups read config.System. Errors here are added
        /// without a system argument.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> CheckAccountAsync(string contextGuid, CheckAccountConfig config, EnSystem system, CancellationToken token, string tranName)
        {
            var res = new ReturnedSaveFuncInfo();
            try
            {
                // Presentation returns an empty result before any lookup.
                if (config.System == EnSystem.Presentation) return res;

                var setting = await LocalSettingBusiness.GetSettingAsync(contextGuid, token, tranName);

                var moein = await MoeinBusiness.GetAsync(contextGuid, config.MoeinGuid, tranName, token);
                // An unknown moein ends the check with no messages.
                if (moein == null) return res;

                // When the kol is missing, the kol rule is skipped but the tafsil checks still
                // run.
                var kol = await moein.GetKolAsync(token, tranName);
                decimal acc;
                if (kol != null)
                {
                    // Only this one amount is added to the stored kol balance; no other changes
                    // are counted.
                    acc = config.Account + kol.Account;
                    if (kol.Mahiat == ENMahiat.Bes)
                    {
                        if (acc < 0) res.AddError($"حساب {kol.Name} به میزان {acc:N0} بدهکار خواهد در صورتیکه ماهیت این حساب فقط بستانکار است");
                    }
                    else if (kol.Mahiat == ENMahiat.Bed)
                    {
                        if (acc > 0) res.AddError($"حساب {kol.Name} به میزان {acc:N0} بستانکار خواهد در صورتیکه ماهیت این حساب فقط بدهکار است");
                    }
                }
                
                // A null TafsilGuid is looked up as Guid.Empty. If no tafsil is found, only the
                // kol result is returned.
                var tafsil = await TafsilBusiness.GetAsync(contextGuid, config.System, config.TafsilGuid ?? Guid.Empty, tranName, token);
                if (tafsil == null) return res;

                if (tafsil.HType == HesabType.Bank || tafsil.HType == HesabType.Sandouq || tafsil.HType == HesabType.Customer)
                {
                    var account = await AccountBusiness.GetAccountSumAsync(contextGuid, moein.Guid, tafsil.Guid, true, tranName, token);
                    // acc is reused here as this amount plus the stored moein and tafsil sum, and
                    // the bank, sandouq and customer checks all read it.
                    acc = config.Account + account;

                    // Bank and sandouq are reported only for a positive result. Example: a stored
                    // -400 plus an amount of 600 gives 200 > 0.
                    if (acc > 0)
                    {
                        if (tafsil.HType == HesabType.Bank && moein.Guid == ParentDefaults.MoeinCoding.CLSMoein4)
                        {
                            var bank = await BankBusiness.GetAsync(contextGuid, config.TafsilGuid ?? Guid.Empty, token, tranName);
                            // A missing bank record returns quietly here, while the list path
                            // throws instead.
                            if (bank == null) return res;

                            var qr = $"با ثبت این سند، موجودی بانک ({tafsil.Name} شعبه: {bank?.Shobe}) به میزان ({acc:N0}) ریال منفی خواهد شد";
                            // NotAllowed adds two errors and stops; WarningOnly warns outside
                            // Presentation.
                            if (bank.NegativeAmount == ReturnedState.NotAllowed)
                            {
                                res.AddError(qr);
                                res.AddError($"لطفا قابلیت موجودی منفی را برای بانک فعال نموده و یا مبلغ را اصلاح نمایید");
                                return res;
                            }

                            if (config.System != EnSystem.Presentation && bank.NegativeAmount == ReturnedState.WarningOnly) res.AddWarning(qr);
                        }
                        else if (tafsil.HType == HesabType.Sandouq && moein.Guid == ParentDefaults.MoeinCoding.CLSMoein7)
                        {
                            var sandouq = await SandoghBusiness.GetAsync(contextGuid, config.TafsilGuid ?? Guid.Empty, token, tranName);
                            // A missing sandouq record ends the check with the messages gathered
                            // so far.
                            if (sandouq == null) return res;

                            var qr = $"با ثبت این سند، موجودی صندوق ({tafsil.Name}) به میزان ({acc:N0}) ریال منفی خواهد شد";
                            if (sandouq.NegativeAmount == ReturnedState.NotAllowed)
                            {
                                res.AddError(qr);
                                res.AddError($"لطفا قابلیت موجودی منفی را برای صندوق فعال نموده و یا مبلغ را اصلاح نمایید");
                                return res;
                            }

                            if (config.System != EnSystem.Presentation && sandouq.NegativeAmount == ReturnedState.WarningOnly) res.AddWarning(qr);
                        }
                    }

                    // Customer tafsils pass the positive-balance block without change, since it
                    // acts only on Bank and Sandouq, and then reach this credit check.
                    if (tafsil.HType == HesabType.Customer)
                    {
                        // Saving Checkkharid, Checkforosh or Factorkharid skips the credit check;
                        // deleting one runs it.
                        if (config.AsType is Document.Checkkharid or Document.Checkforosh or Document.Factorkharid)
                            if (!config.IsDeleteAction)
                                return res;

                        var cradit = (await CusBusiness.GetAsync(contextGuid, config.System, config.TafsilGuid ?? Guid.Empty, token, tranName))?.Etebar ?? 0;
                        // The limit applies only to a debit (negative) balance beyond the credit.
                        if (cradit > 0 && acc < 0 && Math.Abs(acc) > cradit)
                        {
                            // Forced limits add two errors and stop; otherwise a warning is added
                            // for any system but Presentation.
                            if (setting.Factors.ForceCreditLimit)
                            {
                                res.AddError($"با ثبت این سند، حد اعتبار حساب ({tafsil.Name} _ {cradit:N0}) به میزان ({Math.Abs(acc) - cradit:N0}) ریال عبور خواهد کرد");
                                res.AddError($"لطفا اعتبار حساب را افزایش دهید و یا مبلغ را اصلاح نمایید");
                                return res;
                            }
                            else if (config.System != EnSystem.Presentation)
                                res.AddWarning($"با ثبت این سند، حد اعتبار حساب ({tafsil.Name} _ {cradit:N0}) به میزان ({Math.Abs(acc) - cradit:N0}) ریال عبور خواهد کرد");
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
    /// Input for the single-amount CheckAccountAsync: the system, the moein and optional tafsil to
    /// check, the signed amount, and the document type and delete flag that gate the customer
    /// credit check.
    /// </summary>
    public class CheckAccountConfig
    {
        public EnSystem System { get; set; }
        public Guid MoeinGuid { get; set; }
        /// <summary>
        /// A null value is sent to the tafsil, bank, sandouq and customer lookups as Guid.Empty.
        /// </summary>
        public Guid? TafsilGuid { get; set; }
        /// <summary>
        /// Signed amount added to both the stored kol balance and the stored moein and tafsil sum.
        /// </summary>
        public decimal Account { get; set; }
        public Document AsType { get; set; }
        public bool IsDeleteAction { get; set; }
    }
}
