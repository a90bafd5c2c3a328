/*
 * Runs three one-time data fixes, each guarded by its own local setting flag read from
 * LocalSettingBusiness for the given context. A fix does its work only when its flag is not
 * already true. It sets the flag only when no save reported an error, or when it finds nothing to
 * change. Exceptions are logged through Serilog and swallowed, so a failed fix is simply tried
 * again on a later call. The file fix re-saves every active file that has content and then
 * completes _fileInfoTask. The industrial fix recodes one account group, then its ledgers (Kol),
 * then their sub-accounts (Moein). The product attribute fix appends report options onto their
 * attributes.
 */
using AccountingDal.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using EntityCache.Business;
using Serilog;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.DefaultsCoding;
using EntityCache.Business.Accounting.ProductAttrebutes;
using EntityCache.Business.Accounting;
using PacketParser.Filters;

namespace AccountingUi.WizardForms
{
    public partial class AccountingInitializer : IMaliYear
    {
        #region Fix 5 - ذخیره مجدد اطلاعات فایل

        private static async Task FixFileInfo3Async(string contextGuid)
        {
            // This key is the flag that marks the fix as done; changing it would make the fix run
            // again in every context that had already recorded it.
            string key = "FixFileInfo5";
            // Declared outside the try so the finally block can still read HasError after an early
            // return or an exception.
            ReturnedSaveFuncInfo returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
            try
            {
                string fixedAll = await LocalSettingBusiness.GetAsync(contextGuid, key, true);
                // A stored true means the fix already ran; a missing setting lets it run.
                if (fixedAll != null && Utilities.ParseToBoolean(fixedAll))
                    return;

                List<Guid> FileInfoGuids = await FileInfoBusiness.GetAllGuidListAsync(contextGuid, new FileInfoFilter() { Status = true });

                if (FileInfoGuids != null && FileInfoGuids.Any())
                {
                    foreach (Guid Guid in FileInfoGuids)
                    {
                        FileInfoBusiness fileInfo = await FileInfoBusiness.GetAsync(contextGuid, Guid);
                        // Records that fail to load or have no file content are skipped and cannot
                        // cause an error.
                        if (fileInfo?.FileContent == null)
                            continue;

                        // Each file is saved again with validation skipped. Collecting every
                        // result means one failure leaves the flag unset, so the whole set is
                        // retried later.
                        ReturnedSaveFuncInfo retSave =
                            await fileInfo.SaveAsync(EnSystem.HotelAccounting, ignoreValidate: true);
                        returnedSaveFuncInfo.AddReturnedValue(retSave);
                    }
                }

                if (!returnedSaveFuncInfo.HasError)
                    await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            finally
            {
                // Completes _fileInfoTask, when it is set, on every exit path so that whatever
                // awaits it is released. The result is true when no save reported an error.
                _fileInfoTask?.TrySetResult(!returnedSaveFuncInfo.HasError);
            }
        }

        #endregion

        #region Fix 9.1 - رفع اشکال در کد حسابهای صنعتی 

        private static async Task FixIndustrialAccountAsync(string contextGuid)
        {
            try
            {
                string key = "FixIndustrialAccount";
                string fixedAll = await LocalSettingBusiness.GetAsync(contextGuid, key, true);
                if (fixedAll != null && Utilities.ParseToBoolean(fixedAll))
                    return;

                HesabGroupBusiness _hesabGroup = await
                   HesabGroupBusiness.GetAsync(contextGuid, ParentDefaults.HesabGroupGuids.HesabSanati);

                // A missing or inactive group, or one already of the profit-and-loss type, needs
                // no change and is marked done. A null group also takes this branch, because null
                // != true.
                if (_hesabGroup?.Status != true ||
                    _hesabGroup?.TypeGuid == ParentDefaults.HesabTypeGuids.HesabhayeSoodoZiani)
                {
                    await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString()); ;
                    return;
                }

                ReturnedSaveFuncInfo returnedSaveFuncInfo = new ReturnedSaveFuncInfo();

                // The old group code is kept so ledger codes starting with it can be re-prefixed.
                int hesabGroupCode = _hesabGroup.Code;
                _hesabGroup.Code = 81;
                _hesabGroup.TypeGuid = ParentDefaults.HesabTypeGuids.HesabhayeSoodoZiani;

                ReturnedSaveFuncInfo retSaveGroup =
                    await _hesabGroup.SaveAsync(EnSystem.HotelAccounting, ignoreValidate: true);
                returnedSaveFuncInfo.AddReturnedValue(retSaveGroup);

                // If the group save fails, the method returns without setting the flag, so the fix
                // is attempted again.
                if (returnedSaveFuncInfo.HasError)
                    return;

                //كدهاي حسابی كل
                IEnumerable<KolBusiness> Kols = await KolBusiness.GetAllAsync(contextGuid, hesabGroupGuid: _hesabGroup.Guid);
                // Only active ledgers are rewritten; with none, the fix counts as done.
                Kols = Kols?.Where(q => q.Status);
                if (Kols == null || !Kols.Any())
                {
                    await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
                    return;
                }

                foreach (KolBusiness kol in Kols)
                {
                    // Despite its name, this holds the ledger's own code before rewriting, and the
                    // Moein codes below are matched against it.
                    int oldHesabGroupCode = kol.Code;
                    // The ledger code is rewritten as text, replacing the leading old group code
                    // with the new one. For example, with an old group code of 3, ledger 31 becomes
                    // 811.
                    kol.Code = kol.Code.ToString().StartsWith(hesabGroupCode.ToString()) ? Utilities.ParseToInt(_hesabGroup.Code.ToString() + kol.Code.ToString().Substring(hesabGroupCode.ToString().Length)) : kol.Code;
                    // Each ledger is saved with its server status reset and with canSyncToServer
                    // true.
                    kol.ServerStatus = ServerStatusForClient.روی_همین_سرور_وجود_ندارد;
                    ReturnedSaveFuncInfo retSaveKol =
                        await kol.SaveAsync(EnSystem.HotelAccounting, canSyncToServer: true, discardCode: false, priority: Priority.Medium);
                    returnedSaveFuncInfo.AddReturnedValue(retSaveKol);

                    // A failed ledger skips its Moein accounts, but the other ledgers still run.
                    // The recorded error keeps the flag unset.
                    if (retSaveKol.HasError)
                        continue;


                    //كدهاي حسابی معين
                    IEnumerable<MoeinBusiness> hids = await MoeinBusiness.GetAllAsync(contextGuid, kolGuid: kol.Guid);
                    hids = hids?.Where(q => q.Status);
                    if (hids == null || !hids.Any())
                        continue;

                    foreach (MoeinBusiness hid in hids)
                    {
                        // Same prefix swap one level down. With old ledger 31 now 811, Moein 3101
                        // starts with "31" and becomes "811" + "01" = 81101. Codes without the
                        // prefix are left as they are.
                        hid.Code = hid.Code.ToString().StartsWith(oldHesabGroupCode.ToString()) ? Utilities.ParseToInt(kol.Code.ToString() + hid.Code.ToString().Substring(oldHesabGroupCode.ToString().Length)) : hid.Code;
                        hid.ServerStatus = ServerStatusForClient.روی_همین_سرور_وجود_ندارد;

                        ReturnedSaveFuncInfo retSaveTafzili =
                           await hid.SaveAsync(EnSystem.HotelAccounting, discardCode: false,
                               priority: Priority.Medium, ignoreValidate: true);
                        returnedSaveFuncInfo.AddReturnedValue(retSaveTafzili);
                    }
                }

                if (!returnedSaveFuncInfo.HasError)
                    await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        #endregion

        #region Fix:Duplicate_Options_ProductAttribute
        private static async Task Fix_Duplicate_Options_ProductAttribute_Async(string contextGuid)
        {
            try
            {
                string key = "Add_Duplicate_Options_ProductAttribute";
                string fixedAll = await LocalSettingBusiness.GetAsync(contextGuid, key, true);
                // The false default makes a missing or unreadable flag count as not yet done.
                if (Utilities.ParseToBoolean(fixedAll,false))
                    return;

                IEnumerable<ProductAttributeReportBusiness> productAttributeReports = await ProductAttributeReportBusiness.GetAllAsync(contextGuid);

                if (productAttributeReports == null || !productAttributeReports.Any())
                {
                    await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
                    return;
                }

                ReturnedSaveFuncInfo returnedSaveFuncInfo = new ReturnedSaveFuncInfo();
                foreach (ProductAttributeReportBusiness productAttReport in productAttributeReports)
                {
                    ProductAttributeBusiness productAttribute = await
                        ProductAttributeBusiness.GetAsync(contextGuid, productAttReport.ProductAttributeGuid);

                    if (productAttribute == null)
                        continue;

                    // Appends this report's options after a ";" separator. An attribute matched by
                    // several reports gets each report's options appended in turn.
                    productAttribute.Options += ";" + productAttReport.Options;
                    ReturnedSaveFuncInfo retSave =
                        await productAttribute.SaveAsync(EnSystem.HotelAccounting, true, false, 0, Priority.Medium);
                    returnedSaveFuncInfo.AddReturnedValue(retSave);

                    // Stops at the first failed save; the error keeps the flag unset, so a later
                    // run repeats the appends.
                    if (returnedSaveFuncInfo.HasError)
                        break;
                }

                // The flag is written only after every report was applied without error.
                if (!returnedSaveFuncInfo.HasError)
                {
                    await LocalSettingBusiness.SaveAsync(contextGuid, key, true.ToString());
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        #endregion
    }
}
