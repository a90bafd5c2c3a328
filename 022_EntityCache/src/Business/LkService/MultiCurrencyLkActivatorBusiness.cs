/*
 * Decides whether the multi-currency package is activated and returns the answer in an
 * AccountingPackageClass, along with the serials it found. It first checks demo status and lock
 * information. When the demo check gives a nonempty, nonzero TinyErrorCode and the lock is not a
 * demo, it reads the serials from a pre-connect client and compares that client's stored code with
 * a freshly computed one. Otherwise it compares the stored activation code with one computed from
 * the accounting serial; on a mismatch it clears the stored code, may show an activation form and
 * checks again. Every sub-result is merged into the returned value, and exceptions are logged and
 * merged instead of thrown.
 */
using PacketParser;
using PacketParser.Assistance;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.LkService;
using Serilog;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Business.LkService
{
    public class MultiCurrencyLkActivatorBusiness : LkActivatorBaseBusiness
    {
        /// <summary>
        /// Only forwards its arguments to the base class; ContextGuid and ClientManagerInstance
        /// used below come from there.
        /// </summary>
        public MultiCurrencyLkActivatorBusiness(string contextGuid, ENSource source,
    Interfaces.ILkClientManager instance) : base(contextGuid, source, instance)
        {

        }

        /// <summary>
        /// Never throws; owner is used only by the pre-connect branch, and a failed check ends with
        /// MultiCurrencyResult false or an added error.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<AccountingPackageClass>> CheckActivationAsync(ILkUiFactory owner, CancellationToken token = default(CancellationToken))
        {
            var res = new ReturnedSaveFuncInfoWithValue<AccountingPackageClass>();
            try
            {
                // Created before any call, so every return path, including the catch, hands back a
                // non-null package object.
                res.value = new AccountingPackageClass();
                var resCheckDemo = await CheckDemoAsync(Package.MultiCurrency, token);
                res.AddReturnedValue(resCheckDemo);
                var resLockInfo = await GetLockInformationAsync(Package.MultiCurrency, token);
                res.AddReturnedValue(resLockInfo);
                // The pre-connect branch runs only when TinyErrorCode is neither "0" nor null or
                // empty and the lock is not a demo; a code of "0" or "" falls to the else branch.
                if (resCheckDemo.value.TinyErrorCode != "0" &&
                    !string.IsNullOrEmpty(resCheckDemo.value.TinyErrorCode) &&
                    !resLockInfo.value.IsDemo)
                {
                    //for get softserial and lkserial
                    LkPreClientConnectBusiness preBus = new LkPreClientConnectBusiness(ContextGuid);
                    // If the connection fails, serials are still copied from preBus.Client and the
                    // result is false.
                    if (await preBus.ConnectAsync(ClientManagerInstance, owner, Package.MultiCurrency))
                    {
                        res.value.SoftwareSerial = preBus.Client.SoftSerial;
                        res.value.LkSerial = preBus.Client.LkSerial;
                        // The expected code is built from the client's soft serial and LkSerial as
                        // text, with the General package, two zeros and the current time; equality
                        // with the client's stored code is the only success in this branch.
                        var resMult = await GetMultiCurrencyActivationCodeAsync(preBus.Client.SoftSerial, preBus.Client.LkSerial.ToString(), AccountingPackage.General, 0, 0, DateTime.Now, token);
                        if (resMult.value == preBus.Client.MultiCurrencyActiveCode)
                        {
                            res.value.MultiCurrencyResult = true;
                            return res;
                        }
                        else
                        {
                            res.value.LkSerial = preBus.Client.LkSerial;
                            res.value.SoftwareSerial = preBus.Client.SoftSerial;
                            res.value.MultiCurrencyResult = false;
                            return res;
                        }
                    }
                    else
                    {
                        res.value.LkSerial = preBus.Client.LkSerial;
                        res.value.SoftwareSerial = preBus.Client.SoftSerial;
                        res.value.MultiCurrencyResult = false;
                        return res;
                    }
                }
                else
                {
                    var resAcc = await GetSoftwareSerialAccountingAsync(token);
                    res.AddReturnedValue(resAcc);
                    // soft is the accounting serial passed through RemoveNoNumbers and trimmed; it
                    // is also appended to lkSerialstr for the CRM event below.
                    string soft = PacketParser.Text.RemoveNoNumbers(resAcc.value, empty: "").Trim();

                    var resLkSerlialFromCrm = await GetLkSerialAsync(token);

                    // A null result from GetLkSerialAsync leaves lkSerialstr null, so ParseToLong
                    // falls back to 0 for LkSerial.
                    string lkSerialstr = resLkSerlialFromCrm == null ? null : PacketParser.Text.RemoveNoNumbers(resLkSerlialFromCrm.value.ToString(), "")?.Trim();
                    res.value.LkSerial = PacketParser.Utilities.ParseToLong(lkSerialstr, 0);
                    // Receives both the raw accounting serial and its digits-only form; resg keeps
                    // this expected code for both comparisons below.
                    var resMult = await GetMultiCurrencyActivationCodeAsync(resAcc.value, soft, AccountingPackage.General, 0, 0, DateTime.Now, token);
                    var resg = resMult;

                    var resAct = await GetActivationCodeAsync(Package.MultiCurrency, token);


                    var resCurAct = resAct;
                    res.AddReturnedValue(resCurAct);

                    // A stored code that matches the expected code ends with success and writes
                    // nothing.
                    if (resCurAct.value == resg.value)
                    {
                        res.value.MultiCurrencyResult = true;
                        return res;
                    }
                    else
                    {
                        // The stored code is cleared first, so the reread further down reflects
                        // the state after this reset and any demo serial.
                        var resSetActCode = await SetActivationCodeAsync("", Package.MultiCurrency, token);
                        res.AddReturnedValue(resSetActCode);
                        resSetActCode = null;
                        var resDemo = await CheckDemoAsync(Package.MultiCurrency, token);//demo
                        res.AddReturnedValue(resDemo);
                        if (resDemo.value.IsDemo)
                        {
                            // In demo mode a fixed serial number is written before the code is
                            // read again.
                            var resSerial = await SetSerialNumberAsync(1234567890L, Package.MultiCurrency, token);
                            res.AddReturnedValue(resSerial);
                            resSerial = null;
                        }
                        var resSetAcc = await SetSoftwareSerialAccounting("", token);
                        var resCurActNull = await GetActivationCodeAsync(Package.MultiCurrency, token);
                        var resCur = resCurActNull;
                        res.AddReturnedValue(resCur);
                        // An empty code after the reset ends with false, and no activation form is
                        // shown.
                        if (string.IsNullOrEmpty(resCur.value))
                        {
                            res.value.MultiCurrencyResult = false;
                            return res;
                        }

                        var resLockInformation = await GetLockInformationAsync(Package.MultiCurrency, token);
                        res.AddReturnedValue(resLockInformation);
                        var resLk = await GetLkInfoAsync(token);
                        res.AddReturnedValue(resLk);
                        // Only a lock reporting HasSpecialMultiCurrency gets the activation form;
                        // otherwise the code stays cleared and an error message is added.
                        if (resLk.value.HasSpecialMultiCurrency)
                        {

                            // The form receives res.value, which so far holds LkSerial; its bool
                            // result chooses between rechecking the code and clearing it.
                            bool result = ClientManagerInstance.ShowActivationForm(res.value, Package.MultiCurrency);
                            if (result)
                            {
                                var resCode = await GetActivationCodeAsync(Package.MultiCurrency, token);
                                res.AddReturnedValue(resCode);
                                var resDaye = await CheckDaysAsync(Package.MultiCurrency, token);
                                res.AddReturnedValue(resDaye);
                                // Success needs both the newly stored code to equal resg and
                                // CheckDaysAsync to return true; if either fails, the code is
                                // cleared and the CRM event is raised.
                                if (resCode.value == resg.value && resDaye.value)
                                {
                                    res.value.MultiCurrencyResult = true;
                                    return res;
                                }
                                else
                                {
                                    var resSet = await SetActivationCodeAsync("", Package.MultiCurrency, token);
                                    res.AddReturnedValue(resSet);

                                    // The event text is lkSerialstr followed by soft; a null
                                    // lkSerialstr concatenates as empty.
                                    FireOnProcessCrm(lkSerialstr + soft);

                                    res.value.MultiCurrencyResult = false;
                                    return res;
                                }
                            }
                            else
                            {
                                var resSet = await SetActivationCodeAsync("", Package.MultiCurrency, token);
                                res.AddReturnedValue(resSet);

                                FireOnProcessCrm(lkSerialstr + soft);

                                res.value.MultiCurrencyResult = false;
                                return res;
                            }
                        }
                        else
                        {
                            var resSet = await SetActivationCodeAsync("", Package.MultiCurrency, token);
                            res.AddReturnedValue(resSet);

                            // Adds a fixed user-facing error and leaves MultiCurrencyResult at its
                            // default.
                            res.AddError("زیر بسته ی چند ارزی  بر روی قفل سخت افزاری شما فعال نمی باشد");
                            return res;

                        }
                    }
                }

            }
            catch (Exception exp)
            {
                // Any exception ends the flow with whatever fields were set so far, plus the
                // merged exception.
                Log.Error(exp, "");
                res.AddReturnedValue(exp, "");

            }
            return res;
        }
    }
}
