/*
 * Fills in missing slugs on product attribute values, once per context. It reads a local setting
 * flag and returns early if it is already true. Otherwise it loads every product attribute and
 * gives each detail with an empty slug one built from its name. Each changed record is saved, and
 * the flag is set only when no save reported an error. Exceptions are logged and swallowed, so the
 * flag stays unset.
 */
using System;
using System.Linq;
using AccountingDal.Interfaces;
using AccountingUi.Properties;
using PacketParser.BusinessLayer;
using EntityCache;
using AccountingUi.Bazsazi;
using PacketParser.Entities.Settings;
using AccountingDal;
using EntityCache.Business;
using Serilog;
using PacketParser.Entities;
using BackUpDLL;
using EntityCache.Business.Accounting;
using EntityCache.Business.Accounting.ProductAttrebutes;
using static System.String;
using Task = System.Threading.Tasks.Task;
using PacketParser;

namespace AccountingUi.WizardForms
{
    public partial class AccountingInitializer : IMaliYear
    {
        private async Task FixProductAttributeValuSlug(string contextGuid)
        {
            try
            {
                // The method name serves as the setting key, so renaming the method would make the
                // fix run again.
                var key = nameof(FixProductAttributeValuSlug);
                var done=await LocalSettingBusiness.GetAsync(contextGuid, key, true);
                // A missing setting, or a value that does not parse as true, falls through and
                // runs the fix.
                if(done != null && PacketParser.Utilities.ParseToBoolean(done, false))
                    return;

                var returned = new ReturnedSaveFuncInfo();

                var productAttributeList =
                    await ProductAttributeBusiness.GetAllAsync(contextGuid, has: true);
                if (productAttributeList != null && productAttributeList.Any())
                {
                    foreach (var item in productAttributeList)
                    {
                        // Entries without a usable Guid are skipped because the full record is
                        // fetched by Guid.
                        if (item?.Guid == Guid.Empty || item?.Guid == null)
                            continue;
                        // Re-fetched by Guid to get the record with its DetailList, which is what
                        // gets edited and saved.
                        var rec= await ProductAttributeBusiness.GetAsync(contextGuid, item.Guid);
                        if (rec.DetailList != null && rec.DetailList.Any())
                        {
                            var clearList = rec.DetailList.Where(q => String.IsNullOrEmpty(q.Slug));
                            if (clearList != null && clearList.Any())
                            {
                                foreach (var product in clearList)
                                {
                                    if (String.IsNullOrEmpty(product?.Slug))
                                        product.Slug = Text.WordPressFixSlugOrSku(product.Name);
                                }

                                // Only records that had at least one empty slug reach this point,
                                // so untouched records are not saved.
                                rec.Modified = DateTime.Now;
                                    // Each save result is gathered into returned so the final
                                    // check sees any failure.
                                    returned.AddReturnedValue(
                           await rec.SaveAsync(), default(ReturnedState), "FixProductAttributeValuSlugAsync");
                            }
                        }
                    }
                }


               
                // On any save error the flag stays unset, and the whole pass repeats on the next
                // call.
                if (!returned.HasError)
                {
                    await LocalSettingBusiness.SaveAsync(key: key,value: true.ToString(), contextGuid: contextGuid);
                }
            }
            catch (Exception e)
            {
                // Logged with an empty message and not rethrown, so the caller goes on as if
                // nothing failed.
                Log.Error(e,"");
            }



        }
    }
}
