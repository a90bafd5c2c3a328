/*
 * Provides two maintenance routines for the accounting initializer. The first regenerates the slug
 * of each accounting product group from its name and saves the groups one by one, gathering every
 * save result. The second is a one-time settings migration guarded by a local flag. It clears the
 * closing inventory-count and closing-document GUIDs from the fiscal-year settings under certain
 * conditions. It saves the settings only if something changed, then records the flag unless a save
 * failed.
 */
using AccountingDal.Interfaces;
using EntityCache.Business;
using EntityCache.Business.Accounting;
using EntityCache.Models.Accounting;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Filters;
using PacketParser.Settings;
using PacketParser.Settings.Accounting;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Serilog;


namespace AccountingUi.WizardForms
{
    public partial class AccountingInitializer : IMaliYear
    {

        public async Task<ReturnedSaveFuncInfo> UpdatePrdGroupSlugAsync(string contextGuid)
        {
            ReturnedSaveFuncInfo returnInfo = new ReturnedSaveFuncInfo();
            try
            {
                // LoadJustParents is false, so child groups are returned along with their parents.
                ProductGroupFilter filter = new ProductGroupFilter()
                {
                    System = EnSystem.Accounting,
                    Status = default,
                    LoadJustParents = false,
                    LoadParentWithGuidEmpty = false
                };

                var resultCol = await PrdGroupBusiness.GetAllAsync(contextGuid, filter);
                if (resultCol?.List?.Any() == true)
                {
                    foreach (var col in resultCol.List)
                    {
                        // The slug is always rebuilt from Name, so any slug set by hand is
                        // overwritten.
                        col.Slug = Text.WordPressFixSlugOrSku(col.Name);
                        // Each save result is collected, and a failed save does not stop the loop
                        // for the remaining groups.
                        returnInfo.AddReturnedValue(await col.SaveAsync(EnSystem.Accounting));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // The exception is added next to any results already collected from earlier saves,
                // not thrown to the caller.
                returnInfo.AddReturnedValue(ex);
            }
            return returnInfo;
        }

        public async Task UpdateSanadEftetahGuidAsync(string contextGuid)
        {
            string valueUpdate = "UpdateSanadEftetahGuid";

            try
            {
                // A missing flag, or one that does not parse as true, lets the migration run.
                var isUpdate = await LocalSettingBusiness.GetAsync(contextGuid, valueUpdate);
                if (isUpdate != null && Utilities.ParseToBoolean(isUpdate, false))
                    return;

                var returnInfo = new ReturnedSaveFuncInfo();
                var setting = await LocalSettingBusiness.GetSettingAsync(contextGuid);

                var isChanges = false;
                var anbarGuid = setting?.MaliYearSettings?.AnbarGardaniEkhtetamiyeGuid ?? Guid.Empty;
                if (anbarGuid != Guid.Empty)
                {
                    // Only the first record of this type is compared with the stored GUID.
                    var anbar = (await PrdAnbarGardaniBusiness.GetAllAsync(contextGuid, new AnbarGardaniFilter()
                    {
                        Type = SanadType.PrdAnbargardaniAksErtalBedehkar
                    }))?.FirstOrDefault();

                    if (anbar is not null && anbar.Guid == anbarGuid)
                    {
                        setting.MaliYearSettings.AnbarGardaniEkhtetamiyeGuid = Guid.Empty;
                        isChanges = true;
                    }
                }

                var sanadGuid = setting?.MaliYearSettings?.MaliyearSanadEKhtetamieGuid ?? Guid.Empty;
                if (sanadGuid != Guid.Empty)
                {
                    // The GUID is cleared when the document is found, not when it is missing.
                    var sanadKalaExist = await SanadBusiness.GetAsync(contextGuid, sanadGuid);
                    if (sanadKalaExist is not null)
                    {
                        setting.MaliYearSettings.MaliyearSanadEKhtetamieGuid = Guid.Empty;
                        isChanges = true;
                    }
                }

                if (isChanges)
                {
                    returnInfo.AddReturnedValue(await setting.SaveAsync(contextGuid, true));
                }

                // The flag is written even when nothing changed, so later calls return early. A
                // failed settings save leaves the flag unset, so the next call retries.
                if (!returnInfo.HasError)
                {
                    await LocalSettingBusiness.SaveAsync(contextGuid, valueUpdate, true.ToString());
                }
            }
            catch (Exception ex)
            {
                // Errors are only logged. The flag stays unset and the caller is not told.
                Log.Error(ex, "");
            }
        }
    }
}
