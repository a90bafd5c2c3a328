/*
 * Decides whether an accounting product must be pushed to a WooCommerce store, and copies its data
 * onto the store's product object. The constructor joins the values of every sync-enabled field
 * into one comma-separated string and takes its CRC32. That checksum is then compared with the one
 * saved from the previous sync. ProccessAsync later takes the store product, the accounting
 * product and the old checksums. It changes the store product's type, status, stock, attributes,
 * texts, SKU, slug and a "guid" meta entry in place, and returns it inside a result that also
 * carries errors and warnings. The caller passes the same settings to both steps, and a
 * StringBuilder log that collects progress notes.
 */
using Force.Crc32;

using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.WordPress;



using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using WooCommerceNET.WooCommerce.v3;

using ProductMeta = WooCommerceNET.WooCommerce.v2.ProductMeta;

using static PacketParser.Entities.WebErrorLog;

namespace SharedWpApi.ChangeProcess
{
    /// <summary>
    /// Holds one product's change fingerprint and the settings used to build it, so that HasChanges
    /// and ProccessAsync apply the same choices.
    /// </summary>
    public class WooProductSyncProcess
    {
        /// <summary>
        /// Collects the values that feed the field checksum, in the order the constructor appends
        /// them. Reordering those appends changes every product's CRC, so every stored old CRC
        /// would differ and every product would count as changed.
        /// </summary>
        public List<string> Fileds { get; private set; } = new List<string>();

        /// <summary>
        /// The CRC covers only the fields whose settings are on, so switching a setting also
        /// changes the CRC. Example: only ChangeAmount and ChangeName on, an active product with
        /// shop access, amount 5, name "Pen" and no attribute guids gives "True,5,Pen".
        /// </summary>
        public WooProductSyncProcess(WebProduct prd, WooSyncProductSettings settings, double amount, bool wpHasAccessToThisProduct, long oldCrcFields = 0, long oldCrcPicture = 0)
        {
            try
            {
                Settings = settings;
                Amount = amount;
                OldCrcFields = oldCrcFields;
                OldCrcPicture = oldCrcPicture;
                // The first entry is always the effective visibility: true only when the shop has
                // access and the product is active.
                Fileds.Add((wpHasAccessToThisProduct && prd.Status).ToString());
                if (settings.ChangeAmount) Fileds.Add(amount.ToString());
                if (settings.ChangeCode) Fileds.Add(prd.Code.ToString());
                if (settings.ChangeDescription) Fileds.Add(prd.Description);
                if (settings.ChangePrice)
                {
                    Fileds.Add(prd.Sell1.ToString());
                    Fileds.Add(prd.Sell2.ToString());
                }
                if (settings.ChangeDiscount) Fileds.Add(prd.DiscountPercent.ToString());
                if (settings.ChangeFullContent) Fileds.Add(prd.FullContent);
                if (settings.ChangeGroup) Fileds.Add(prd.GroupName);
                if (settings.ChangeName) Fileds.Add(prd.Name);
                if (settings.ChangeQuickText) Fileds.Add(prd.QuickText);
                // These four entries are tied to one setting, so all of them enter or leave the
                // fingerprint together. A null unit guid adds an empty element, because
                // string.Join writes null as an empty string.
                if (settings.ChangeVahed) Fileds.Add(prd.GuidVahed.ToString());
                if (settings.ChangeVahed) Fileds.Add(prd.V2Guid?.ToString());
                if (settings.ChangeVahed) Fileds.Add(prd.V3Guid?.ToString());
                if (settings.ChangeVahed) Fileds.Add(prd.V4Guid?.ToString());
                // Attribute guids are always added when present, whatever the settings, so any
                // change to the attribute set marks the product as changed.
                if (prd.ProductAttributeGuids != null)
                    Fileds.AddRange(prd.ProductAttributeGuids?.Select(s => s.ToString()));
                // Every entry becomes its text form before joining. Numbers therefore pass through
                // ToString, and a change in their formatting would also change the checksum.
                var bytes = string.Join(",", Fileds);
                // Crc32Algorithm.Compute returns a 32-bit unsigned value, so CrcFields stays
                // between 0 and 4294967295 even though it is a long.
                CrcFields = Crc32Algorithm.Compute(Encoding.UTF8.GetBytes(bytes));
            }
            catch (Exception ex)
            {

                // On failure, for example a null prd failing at the first Add, the exception is
                // only logged. CrcFields then stays 0, while Settings, Amount and the old CRCs are
                // already assigned.
                ex.StartLog();
            }
        }

        /// <summary>
        /// Zero until the constructor finishes the CRC; callers store it to compare on the next
        /// sync.
        /// </summary>
        public long CrcFields { get; private set; }
        public long CrcPicture { get; private set; }
        long OldCrcPicture { get; set; }
        long OldCrcFields { get; set; }
        /// <summary>
        /// A different field CRC always counts as a change. A different picture CRC counts only
        /// when picture syncing is enabled. Example: equal field CRCs and unequal picture CRCs with
        /// ChangePicture off give false.
        /// </summary>
        public bool HasChanges
        {
            get
            {
                return
                    CrcFields != OldCrcFields
                    || (CrcPicture != OldCrcPicture && Settings.ChangePicture);
            }
        }

        public WooSyncProductSettings Settings { get; }
        public double Amount { get; private set; }

        /// <summary>
        /// Changes wooPrd in place and returns it as the result value, but only when the run
        /// reaches the end without an early return or an exception. The old CRC arguments replace
        /// the ones given to the constructor.
        /// </summary>
        internal async Task<ReturnedSaveFuncInfoWithValue<Product>>
            ProccessAsync(StringBuilder sb, WooInstance wooInstance, Product wooPrd, WebProduct prd, long oldCrcFields, long oldCrcPicture, string callerFunction, bool wpHasAccessToThisProduct, CancellationToken token)
        {
            // Errors, warnings and the final product all travel in this result. Early returns hand
            // it back without a value.
            var returnedValue = new ReturnedSaveFuncInfoWithValue<Product>();
            // Records the last step reached, so the catch block can tag an error with its
            // position. The numbers are only markers and are not in order.
            var line = 0;
            try
            {
                var settings = await wooInstance.connection.GetSettingsAsync();
                OldCrcPicture = oldCrcPicture;
                OldCrcFields = oldCrcFields;
                // All four checks run before returning, so one result can list several missing
                // inputs at once.
                if (wooInstance == null) returnedValue.AddError("woo is null", nameof(wooInstance));
                if (wooPrd == null) returnedValue.AddError("wooPrd is null", nameof(wooPrd));
                if (prd == null) returnedValue.AddError("ord is null", nameof(prd));
                if (Settings == null) returnedValue.AddError("sett is null", nameof(Settings));
                if (returnedValue.HasError)
                    return returnedValue;
                line = 1000;
                // The type is forced to "simple" only when the accounting product is simple.
                // Otherwise any shop type, including an empty one, is left unchanged.
                if ((string.IsNullOrEmpty(wooPrd.type) || wooPrd.type.ToLower() != "simple")
                    && prd.IsSimple())
                {
                    sb.AppendLine("نوع کالا ساده.");
                    wooPrd.type = "simple";
                }
                sb.AppendLine($"wordPress productType:{wooPrd.type}");
                line = 10010;
                // An empty status always becomes "publish" (or "pending" without shop access),
                // even when the accounting product is inactive, because this test runs before the
                // demotion branches below. A non-published shop status is changed only when
                // prd.Status is true, and is published only when the shop has access.
                if (string.IsNullOrEmpty(wooPrd.status) || (wooPrd.status?.ToLower() != "publish" && prd.Status))
                {
                    // Example: shop status "draft" with an inactive product matches none of these
                    // branches and stays "draft".
                    line = 1002;
                    wooPrd.status = wpHasAccessToThisProduct ? "publish" : "pending";
                }
                else if (wooPrd.status.ToLower() == "publish" && !prd.Status)
                {
                    // A published product that has become inactive is hidden by moving it to
                    // pending.
                    line = 1003;
                    wooPrd.status = "pending";
                }
                else if (wooPrd.status.ToLower() == "publish" && !wpHasAccessToThisProduct)
                {
                    // A published, active product also drops to pending when the shop has lost
                    // access to it.
                    line = 1004;
                    wooPrd.status = "pending";
                }

                line = 1005;
                if (Settings.ChangeAmount)
                {
                    line = 1006;
                    // Stock management is switched on so that WooCommerce uses stock_quantity.
                    // When it is null, it counts as off.
                    if (!(wooPrd.manage_stock ?? false))
                        wooPrd.manage_stock = true;
                    line = 1010;
                    // The cast drops the fraction toward zero: 3.7 becomes 3 and -1.5 becomes -1.
                    wooPrd.stock_quantity = (int)Amount;
                    line = 1011;
                    sb.AppendLine($"✳️ amount set to:{(int)Amount}");
                }
                else
                    sb.AppendLine($"🤨 amount change is disable!");

                line = 5;
                // The product group is loaded only for this branch, because only the title
                // fallbacks use it.
                if (Settings.ChangeTechInfo)
                {
                    line = 6;
                    var prdGroup = await wooInstance.Dal.ProductGroup.
                        LoadDataAsync(wooInstance.DepId, prd.GuidGroup, token);

                    line = 10;
                    // Each of the eight titles is chosen in the same order: the product's own
                    // title, then its group's title, then the store settings name, then a built-in
                    // numbered default. A title that is null or empty falls through to the next
                    // source.
                    var customTechTitle1 = prd.TechnicalInfoTitle1;
                    if (string.IsNullOrEmpty(customTechTitle1))
                        customTechTitle1 = prdGroup?.TechInfo?.TechnicalInfo1Title;
                    if (string.IsNullOrEmpty(customTechTitle1))
                        customTechTitle1 = settings?.Products?.TechnicalInfo1Name ?? "مشخصه فنی1";

                    var customTechTitle2 = prd.TechnicalInfoTitle2;
                    if (string.IsNullOrEmpty(customTechTitle2))
                        customTechTitle2 = prdGroup?.TechInfo?.TechnicalInfo2Title;
                    if (string.IsNullOrEmpty(customTechTitle2))
                        customTechTitle2 = settings?.Products?.TechnicalInfo2Name ?? "مشخصه فنی2";

                    line = 15;
                    var customTechTitle3 = prd.TechnicalInfoTitle3;
                    if (string.IsNullOrEmpty(customTechTitle3))
                        customTechTitle3 = prdGroup?.TechInfo?.TechnicalInfo3Title;
                    if (string.IsNullOrEmpty(customTechTitle3))
                        customTechTitle3 = settings?.Products?.TechnicalInfo3Name ?? "مشخصه فنی3";

                    line = 20;
                    var customTechTitle4 = prd.TechnicalInfoTitle4;
                    if (string.IsNullOrEmpty(customTechTitle4))
                        customTechTitle4 = prdGroup?.TechInfo?.TechnicalInfo4Title;
                    if (string.IsNullOrEmpty(customTechTitle4))
                        customTechTitle4 = settings?.Products?.TechnicalInfo4Name ?? "مشخصه فنی4";

                    var customTechTitle5 = prd.TechnicalInfoTitle5;
                    if (string.IsNullOrEmpty(customTechTitle5))
                        customTechTitle5 = prdGroup?.TechInfo?.TechnicalInfo5Title;
                    if (string.IsNullOrEmpty(customTechTitle5))
                        customTechTitle5 = settings?.Products?.TechnicalInfo5Name ?? "مشخصه فنی5";

                    line = 30;
                    var customTechTitle6 = prd.TechnicalInfoTitle6;
                    if (string.IsNullOrEmpty(customTechTitle6))
                        customTechTitle6 = prdGroup?.TechInfo?.TechnicalInfo6Title;
                    if (string.IsNullOrEmpty(customTechTitle6))
                        customTechTitle6 = settings?.Products?.TechnicalInfo6Name ?? "مشخصه فنی6";

                    var customTechTitle7 = prd.TechnicalInfoTitle7;
                    if (string.IsNullOrEmpty(customTechTitle7))
                        customTechTitle7 = prdGroup?.TechInfo?.TechnicalInfo7Title;
                    if (string.IsNullOrEmpty(customTechTitle7))
                        customTechTitle7 = settings?.Products?.TechnicalInfo7Name ?? "مشخصه فنی7";

                    line = 35;
                    var customTechTitle8 = prd.TechnicalInfoTitle8;
                    if (string.IsNullOrEmpty(customTechTitle8))
                        customTechTitle8 = prdGroup?.TechInfo?.TechnicalInfo8Title;
                    if (string.IsNullOrEmpty(customTechTitle8))
                        customTechTitle8 = settings?.Products?.TechnicalInfo8Name ?? "مشخصه فنی8";


                    // prdLines is the same object as wooPrd, so lines added through either name
                    // land in one list.
                    var prdLines = wooPrd;

                    // New lines are appended to whatever lines the store product already has; none
                    // are removed or replaced.
                    if (prdLines.attributes == null)
                        prdLines.attributes = new List<ProductAttributeLine>();
                    line = 40;
                    if (!string.IsNullOrEmpty(prd.T1))
                    {
                        line = 4100;
                        if (wooInstance?.Instance() == null)
                        {
                            returnedValue.AddError("wooInstance?.Instance() == null//1234", nameof(ProccessAsync));
                            return returnedValue;
                        }

                        line = 411;
                        // The attribute is looked up by the chosen title. The first match gives
                        // the id, and no match leaves the id null.
                        var attr = await wooInstance.Instance().Attribute_GetAll(wooInstance, customTechTitle1, token);
                        line = 412;
                        // Only slot 1 turns a null lookup result into an exception. The catch
                        // block records it under marker 412.
                        if (attr == null)
                            throw new ArgumentNullException("items",
                                "await wooInstance.Instance().Attribute_GetAll");

                        line = 50;
                        prdLines.attributes.Add(
                            new ProductAttributeLine
                            {
                                id = attr?.value?.FirstOrDefault()?.id,
                                name = customTechTitle1,
                                options = new List<string> { prd.T1 },
                                variation = false
                            }
                            );
                    }

                    line = 60;
                    if (!string.IsNullOrEmpty(prd.T2))
                    {
                        line = 610;
                        // Slot 2 reports a null instance and a requested cancellation the same
                        // way, as a cancelled-token error.
                        if(wooInstance?.Instance() == null || token.IsCancellationRequested)
                            return returnedValue.AddErrorTokenIsCancelled();
                        var attr = await wooInstance.Instance().Attribute_GetAll(wooInstance, customTechTitle2, token);
                        line = 611;
                        prdLines.attributes.Add(
                            new ProductAttributeLine
                            {
                                id = attr?.value?.FirstOrDefault()?.id,
                                name = customTechTitle2,
                                options = new List<string> { prd.T2 },
                                variation = false
                            }
                            );
                    }

                    line = 70;
                    if (!string.IsNullOrEmpty(prd.T3))
                    {
                        line = 7101;
                        // Here a null connection also counts, because a null IsDisposed is not
                        // equal to false.
                        if(wooInstance?.Instance() == null || token.IsCancellationRequested || wooInstance?.connection?.IsDisposed != false)
                            return returnedValue.AddErrorTokenIsCancelled();
                        line = 7102;
                        var attr = await wooInstance.Instance().Attribute_GetAll(wooInstance, customTechTitle3, token);
                        line = 711;
                        // Only slot 3 merges the lookup's own errors into the result, so a failed
                        // lookup stops processing before the line is added.
                        returnedValue.AddReturnedValue(attr);
                        line = 712;
                        if (returnedValue.HasError)
                            return returnedValue;
                        line = 713;
                        wooPrd.attributes.Add(
                            new ProductAttributeLine
                            {
                                id = attr?.value?.FirstOrDefault()?.id,
                                name = customTechTitle3,
                                options = new List<string> { prd.T3 },
                                variation = false
                            }
                            );
                    }

                    line = 80;
                    if (!string.IsNullOrEmpty(prd.T4))
                    {
                        line = 81;
                        // Slots 4 to 8 make no instance or cancellation check of their own.
                        // Cancellation then depends on how the lookup handles the token.
                        var attr = await wooInstance.Instance().Attribute_GetAll(wooInstance, customTechTitle4, token);
                        wooPrd.attributes.Add(
                            new ProductAttributeLine
                            {
                                id = attr?.value?.FirstOrDefault()?.id,
                                name = customTechTitle4,
                                options = new List<string> { prd.T4 },
                                variation = false
                            }
                            );
                    }

                    line = 90;
                    if (!string.IsNullOrEmpty(prd.T5))
                    {
                        line = 91;
                        var attr = await wooInstance.Instance().Attribute_GetAll(wooInstance, customTechTitle5, token);
                        wooPrd.attributes.Add(
                            new ProductAttributeLine
                            {
                                id = attr?.value?.FirstOrDefault()?.id,
                                name = customTechTitle5,
                                options = new List<string> { prd.T5 },
                                variation = false
                            }
                            );
                    }

                    line = 100;
                    if (!string.IsNullOrEmpty(prd.T6))
                    {
                        line = 101;
                        var attr = await wooInstance.Instance().Attribute_GetAll(wooInstance, customTechTitle6, token);
                        wooPrd.attributes.Add(
                            new ProductAttributeLine
                            {
                                id = attr.value?.FirstOrDefault()?.id,
                                name = customTechTitle6,
                                options = new List<string> { prd.T6 },
                                variation = false
                            }
                            );
                    }

                    line = 110;
                    if (!string.IsNullOrEmpty(prd.T7))
                    {
                        line = 111;
                        var attr = await wooInstance.Instance().Attribute_GetAll(wooInstance, customTechTitle7, token);
                        wooPrd.attributes.Add(
                            new ProductAttributeLine
                            {
                                id = attr?.value?.FirstOrDefault()?.id,
                                name = customTechTitle7,
                                options = new List<string> { prd.T7 },
                                variation = false
                            }
                            );
                    }

                    line = 120;
                    if (!string.IsNullOrEmpty(prd.T8))
                    {
                        line = 121;
                        // Slot 8 is the only line that sets visible explicitly; the others keep
                        // the library default.
                        var attr = await wooInstance.Instance().Attribute_GetAll(wooInstance, customTechTitle8, token);
                        wooPrd.attributes.Add(
                            new ProductAttributeLine
                            {
                                id = attr?.value?.FirstOrDefault()?.id,
                                name = customTechTitle8,
                                options = new List<string> { prd.T8 },
                                variation = false,
                                visible = true
                            }
                            );
                    }
                }

                line = 130;
                // The name is filled when the shop has none, or overwritten when name syncing is
                // on, even with an empty source name.
                if (string.IsNullOrEmpty(wooPrd.name) || Settings.ChangeName)
                    wooPrd.name = prd.Name;
                // The short and full descriptions are never cleared by an empty source value.
                if (Settings.ChangeQuickText && !string.IsNullOrEmpty(prd.QuickText))
                    wooPrd.short_description = prd.QuickText;
                if (Settings.ChangeFullContent && !string.IsNullOrEmpty(prd.FullContent))
                    wooPrd.description = prd.FullContent;
                // Because && binds tighter than ||, an empty shop SKU is always replaced, even by
                // an empty one. A non-empty shop SKU is replaced only when syncing is on and the
                // source SKU is not empty. The slug below follows the same rule.
                if (string.IsNullOrEmpty(wooPrd.sku) || Settings.ChangeSku && !string.IsNullOrEmpty(prd.Sku))
                    wooPrd.sku = prd.Sku;
                if (string.IsNullOrEmpty(wooPrd.slug) || Settings.ChangeSlug && !string.IsNullOrEmpty(prd.Slug))
                    wooPrd.slug = prd.Slug;

                if (wooPrd.meta_data == null)
                    wooPrd.meta_data = new List<ProductMeta>();
                // The key is matched without regard to case. SingleOrDefault throws when two
                // entries match, and the catch block reports that as an error.
                var prdGuidMetaPlugin = wooPrd.meta_data.SingleOrDefault(p => string.Equals(p.key, "guid", StringComparison.OrdinalIgnoreCase));
                // Both guids are lower-cased before comparing, so a stored guid that differs only
                // in letter case still matches.
                if (prdGuidMetaPlugin != null &&
                    prdGuidMetaPlugin.value.ToString().ToLower() == prd.Guid.ToString().ToLower())
                {
                    // nothing to do validation is all good
                }
                else if(prdGuidMetaPlugin != null && prdGuidMetaPlugin.value.ToString().ToLower() != prd.Guid.ToString().ToLower())
                {
                    // A mismatched guid is reported but not overwritten, so the existing meta
                    // value stays and the sync goes on.
                    var txt =
                        "این یک اکسپشن نیست ولیکن خطایی در داده های ورد پرسی رو داره گزارش میکنه\r\n" +
                        "CallerFunction:" + callerFunction +
                        "error on metadata Guid value is not valid!!!!\r\n" +
                        $"PrdGuid:{prd.Guid}\r\n" +
                        $"GuidExistsOnMetaData:{prdGuidMetaPlugin.value}\r\n"+
                        $"depid:{wooInstance.DepId}\r\n" +
                        $"wooId:{wooPrd.id}\r\n" +
                        $"{wooPrd}\r\n" +
                        "فعلا از این خطا گذر کردیم!";
                    // A warning, unlike an error, does not stop the product from being returned.
                    returnedValue.AddWarning(txt);
                }
                else
                {
                    // A product with no guid entry gets one, so a later run finds the match and
                    // adds nothing.
                    wooPrd.meta_data.Add(
                        new ProductMeta
                        {
                            display_key = "",
                            key = "guid",
                            value = prd.Guid.ToString(),
                            display_value = ""
                        }
                        );
                }
                // The same object the caller passed in is returned, now carrying all the changes
                // above.
                returnedValue.value = wooPrd;
            }
            catch (Exception ex)
            {
                // The error is tagged with the last marker reached, so a failure inside a given
                // attribute slot can be told apart from the others.
                returnedValue.AddReturnedValue(ex, $"#LineOnProcessAsync_{line}");
                ex.StartLog($"#Line_{line}");
            }
            // After an exception the value stays unset, but wooPrd may already have been partly
            // changed.
            return returnedValue;
        }
    }
}
