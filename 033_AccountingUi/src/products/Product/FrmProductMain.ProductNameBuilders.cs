/*
 * Kvm and Uvm build display text for a product from cached business data. Kvm reads the product,
 * its first group, the global settings and the product's technical specifications, and joins each
 * enabled, non-empty specification into a "title:value" line. Uvm splits the selected item's
 * amount into whole second units and a remainder, using the product's second-unit quantity. Both
 * catch every exception, log it and return the text they have, so callers get a string rather than
 * an error.
 */
using System.Collections.Generic;
using System.Linq;

namespace AccountingUi.Products.Product
{
    public partial class FrmProductMain : FormCustom.AccountingBaseForm
    {
        /// <summary>
        /// Builds up to eight lines, one per specification slot 1 to 8, in slot order; it returns
        /// "" when the product is missing, has no first group, or any step throws before text is
        /// built.
        /// </summary>
        private async global::System.Threading.Tasks.Task<string> Kvm(global::System.Guid guid, global::System.Threading.CancellationToken token)
        {
            string text = "";
            try
            {
                // This lookup and the settings read pass a default token, so cancelling the
                // caller's token cannot stop them.
                global::EntityCache.Business.ProductBusiness productBusiness = await global::EntityCache.Business.ProductBusiness.GetAsync
                                                                               (this.ContextGuid, guid, default(global::System.Threading.CancellationToken), "");
                global::System.Guid? firstGroupGuid = productBusiness?.FirstGroupGuid;
                // A missing product or a null or empty FirstGroupGuid ends the method here, which
                // is also what makes the later FirstGroupGuid.Value and productBusiness uses
                // non-null.
                if ((firstGroupGuid ?? global::System.Guid.Empty) == global::System.Guid.Empty)
                {
                    return "";
                }

                // The form's current order is attached to the product before its specification
                // list is read.
                productBusiness.order = this._orderBusiness;
                global::PacketParser.Settings.Accounting.AccGlobalSettings setting = await global::EntityCache.Business.LocalSettingBusiness.GetSettingAsync
                                                                                    (this.ContextGuid, default(global::System.Threading.CancellationToken), "");
                // Read under EnSystem.Service with a default token; a null list is handled below
                // by treating every slot as empty.
                global::System.Collections.Generic.IReadOnlyList<global::EntityCache.Business.Accounting.PrdTechnicalBusiness> prdTechnicalListAsync = await productBusiness.GetPrdTechnicalListAsync(global::PacketParser.Entities.EnSystem.Service
                                                                                                                                                                                     , default(global::System.Threading.CancellationToken), "");
                // Only this group lookup observes the caller's token; a null group makes every
                // title fall back to the global setting name.
                global::EntityCache.Business.PrdGroupBusiness prdGroupBusiness = await global::EntityCache.Business.PrdGroupBusiness.GetAsync(this.ContextGuid, productBusiness.FirstGroupGuid.Value, token, "");

                string text2;
                if (prdTechnicalListAsync == null)
                {
                    text2 = null;
                }
                else
                {
                    // SingleOrDefault returns null when no specification has type 1 and throws
                    // when two do; the throw lands in the catch before any text is added, so the
                    // result is "".
                    global::EntityCache.Business.Accounting.PrdTechnicalBusiness prdTechnicalBusiness = prdTechnicalListAsync.SingleOrDefault((global::EntityCache.Business.Accounting.PrdTechnicalBusiness q) => q.TechnicalType == 1);
                    text2 = ((prdTechnicalBusiness != null) ? prdTechnicalBusiness.Name : null);
                }

                // Each slot value is normalised to "" so the emptiness checks below compare
                // against one value; the same pattern repeats for types 2 to 8.
                string text3 = (text2 ?? "");
                string text4;
                if (prdTechnicalListAsync == null)
                {
                    text4 = null;
                }
                else
                {
                    global::EntityCache.Business.Accounting.PrdTechnicalBusiness prdTechnicalBusiness2 = prdTechnicalListAsync.SingleOrDefault((global::EntityCache.Business.Accounting.PrdTechnicalBusiness q) => q.TechnicalType == 2);
                    text4 = ((prdTechnicalBusiness2 != null) ? prdTechnicalBusiness2.Name : null);
                }

                string text5 = (text4 ?? "");
                string text6;
                if (prdTechnicalListAsync == null)
                {
                    text6 = null;
                }
                else
                {
                    global::EntityCache.Business.Accounting.PrdTechnicalBusiness prdTechnicalBusiness3 = prdTechnicalListAsync.SingleOrDefault((global::EntityCache.Business.Accounting.PrdTechnicalBusiness q) => q.TechnicalType == 3);
                    text6 = ((prdTechnicalBusiness3 != null) ? prdTechnicalBusiness3.Name : null);
                }

                string text7 = (text6 ?? "");
                string text8;
                if (prdTechnicalListAsync == null)
                {
                    text8 = null;
                }
                else
                {
                    global::EntityCache.Business.Accounting.PrdTechnicalBusiness prdTechnicalBusiness4 = prdTechnicalListAsync.SingleOrDefault((global::EntityCache.Business.Accounting.PrdTechnicalBusiness q) => q.TechnicalType == 4);
                    text8 = ((prdTechnicalBusiness4 != null) ? prdTechnicalBusiness4.Name : null);
                }

                string text9 = (text8 ?? "");
                string text10;
                if (prdTechnicalListAsync == null)
                {
                    text10 = null;
                }
                else
                {
                    global::EntityCache.Business.Accounting.PrdTechnicalBusiness prdTechnicalBusiness5 = prdTechnicalListAsync.SingleOrDefault((global::EntityCache.Business.Accounting.PrdTechnicalBusiness q) => q.TechnicalType == 5);
                    text10 = ((prdTechnicalBusiness5 != null) ? prdTechnicalBusiness5.Name : null);
                }

                string text11 = (text10 ?? "");
                string text12;
                if (prdTechnicalListAsync == null)
                {
                    text12 = null;
                }
                else
                {
                    global::EntityCache.Business.Accounting.PrdTechnicalBusiness prdTechnicalBusiness6 = prdTechnicalListAsync.SingleOrDefault((global::EntityCache.Business.Accounting.PrdTechnicalBusiness q) => q.TechnicalType == 6);
                    text12 = ((prdTechnicalBusiness6 != null) ? prdTechnicalBusiness6.Name : null);
                }

                string text13 = (text12 ?? "");
                string text15;
                if (prdTechnicalListAsync == null)
                {
                    text15 = null;
                }
                else
                {
                    global::EntityCache.Business.Accounting.PrdTechnicalBusiness prdTechnicalBusiness7 = prdTechnicalListAsync.SingleOrDefault((global::EntityCache.Business.Accounting.PrdTechnicalBusiness q) => q.TechnicalType == 7);
                    text15 = ((prdTechnicalBusiness7 != null) ? prdTechnicalBusiness7.Name : null);
                }

                string text14 = (text15 ?? "");
                string text16;
                if (prdTechnicalListAsync == null)
                {
                    text16 = null;
                }
                else
                {
                    global::EntityCache.Business.Accounting.PrdTechnicalBusiness prdTechnicalBusiness8 = prdTechnicalListAsync.SingleOrDefault((global::EntityCache.Business.Accounting.PrdTechnicalBusiness q) => q.TechnicalType == 8);
                    text16 = ((prdTechnicalBusiness8 != null) ? prdTechnicalBusiness8.Name : null);
                }

                string text17 = (text16 ?? "");
                // A slot's title is the group's own title when it is non-empty, otherwise the name
                // from the global product settings, so groups can rename a slot without touching
                // the global setting.
                string text18 = !string.IsNullOrEmpty(prdGroupBusiness?.TechInfo?.TechnicalInfo1Title) ? prdGroupBusiness.TechInfo.TechnicalInfo1Title : setting.Products.TechnicalInfo1Name;
                string text19 = !string.IsNullOrEmpty(prdGroupBusiness?.TechInfo?.TechnicalInfo2Title) ? prdGroupBusiness.TechInfo.TechnicalInfo2Title : setting.Products.TechnicalInfo2Name;
                string text20 = !string.IsNullOrEmpty(prdGroupBusiness?.TechInfo?.TechnicalInfo3Title) ? prdGroupBusiness.TechInfo.TechnicalInfo3Title : setting.Products.TechnicalInfo3Name;
                string text21 = !string.IsNullOrEmpty(prdGroupBusiness?.TechInfo?.TechnicalInfo4Title) ? prdGroupBusiness.TechInfo.TechnicalInfo4Title : setting.Products.TechnicalInfo4Name;
                string text22 = !string.IsNullOrEmpty(prdGroupBusiness?.TechInfo?.TechnicalInfo5Title) ? prdGroupBusiness.TechInfo.TechnicalInfo5Title : setting.Products.TechnicalInfo5Name;
                string text23 = !string.IsNullOrEmpty(prdGroupBusiness?.TechInfo?.TechnicalInfo6Title) ? prdGroupBusiness.TechInfo.TechnicalInfo6Title : setting.Products.TechnicalInfo6Name;
                string text24 = !string.IsNullOrEmpty(prdGroupBusiness?.TechInfo?.TechnicalInfo7Title) ? prdGroupBusiness.TechInfo.TechnicalInfo7Title : setting.Products.TechnicalInfo7Name;
                string text25 = !string.IsNullOrEmpty(prdGroupBusiness?.TechInfo?.TechnicalInfo8Title) ? prdGroupBusiness.TechInfo.TechnicalInfo8Title : setting.Products.TechnicalInfo8Name;

                // A line is added only when the slot is switched on in settings and the product
                // has a value for it. For example, a title "Color" and value "Red" add
                // "Color:Red\r\n"; a disabled slot or empty value adds nothing.
                if (setting.Products.T1Enable && text3 != "")
                {
                    text = text + text18 + ":" + text3 + "\r\n";
                }

                if (setting.Products.T2Enable && text5 != "")
                {
                    text = text + text19 + ":" + text5 + "\r\n";
                }

                if (setting.Products.T3Enable && text7 != "")
                {
                    text = text + text20 + ":" + text7 + "\r\n";
                }

                if (setting.Products.T4Enable && text9 != "")
                {
                    text = text + text21 + ":" + text9 + "\r\n";
                }

                if (setting.Products.T5Enable && text11 != "")
                {
                    text = text + text22 + ":" + text11 + "\r\n";
                }

                if (setting.Products.T6Enable && text13 != "")
                {
                    text = text + text23 + ":" + text13 + "\r\n";
                }

                if (setting.Products.T7Enable && text14 != "")
                {
                    text = text + text24 + ":" + text14 + "\r\n";
                }

                if (setting.Products.T8Enable && text17 != "")
                {
                    // The last appended line keeps its trailing "\r\n", so a non-empty result
                    // always ends with a line break.
                    text = text + text25 + ":" + text17 + "\r\n";
                }
            }
            catch (global::System.Exception ex)
            {
                // An exception after some lines were appended still returns those lines, because
                // text is returned after the catch.
                global::Serilog.Log.Error(ex, "");
            }

            return text;
        }

        /// <summary>
        /// The amount comes from SelectedItem while the product is read by the guid argument, so
        /// callers are expected to pass the selected item's product.
        /// </summary>
        private async global::System.Threading.Tasks.Task<string> Uvm(global::System.Guid guid, global::System.Threading.CancellationToken token)
        {
            string result;
            try
            {
                string result2;
                // A missing selection returns null rather than "", so callers can tell "nothing
                // selected" from "nothing to show".
                if (this.SelectedItem == null)
                {
                    result2 = null;
                }
                else if (this.SelectedItem.Amount <= 0m)
                {
                    // Zero or negative amounts produce no split text.
                    result2 = "";
                }
                else
                {
                    decimal amount = this.SelectedItem.Amount;
                    global::EntityCache.Business.ProductCompactBusiness productCompactBusiness = await global::EntityCache.Business.ProductCompactBusiness.GetAsync
                                                                                                 (this.ContextGuid, guid, this.system, null,
                                                                                                  "", token, true);
                    global::EntityCache.Business.ProductCompactBusiness productCompactBusiness2 = productCompactBusiness;
                    // Disposal or cancellation is checked after each awaited lookup so no text is
                    // built for a form that has closed or a request that was superseded.
                    if (productCompactBusiness2 == null || this.IsDisposed || token.IsCancellationRequested)
                    {
                        result2 = "";
                    }
                    else
                    {
                        string text = "";
                        global::System.Nullable<global::System.Guid> v2Guid = productCompactBusiness2.V2Guid;
                        // The second unit's name is looked up only when V2Guid is set; otherwise
                        // it stays "" and the result has a blank unit name.
                        if ((v2Guid ?? global::System.Guid.Empty) != global::System.Guid.Empty)
                        {
                            string contextGuid = this.ContextGuid;
                            global::EntityCache.Business.PrdVahedBusiness prdVahedBusiness = await global::EntityCache.Business.PrdVahedBusiness.GetAsync(contextGuid,
                                                                                                                                                        v2Guid.Value, token, "");
                            global::EntityCache.Business.PrdVahedBusiness prdVahedBusiness2 = prdVahedBusiness;
                            text = ((prdVahedBusiness2 != null) ? prdVahedBusiness2.Name : null);
                            if (text == null)
                            {
                                text = "";
                            }
                        }

                        if (this.IsDisposed || token.IsCancellationRequested)
                        {
                            result2 = "";
                        }
                        else
                        {
                            decimal num = 0m;
                            int num2 = 0;
                            // A V2Qt of zero or less leaves both parts at 0, which leads to ""
                            // below and avoids dividing by zero.
                            if (productCompactBusiness2.V2Qt > 0m)
                            {
                                // num is the remainder in the main unit and num2 the whole count
                                // of second units. For amount 25 and V2Qt 12, num2 is 2 and num is
                                // 1. Math.Round on a decimal rounds midpoints to even, so a
                                // remainder of 2.5 shows as 2.
                                num = global::System.Math.Round(amount % productCompactBusiness2.V2Qt, 0);
                                num2 = (int)global::System.Math.Floor(amount / productCompactBusiness2.V2Qt);
                            }

                            // When the amount is below one second unit, num2 is 0 and the result
                            // is "", so the split is shown only if at least one whole second unit
                            // fits.
                            if (num2 > 0 && !this.IsDisposed && !token.IsCancellationRequested)
                            {
                                string text2 = productCompactBusiness2.VahedName;
                                // Produces "count secondUnit - remainder mainUnit", for example "2
                                // box - 1 piece" when the unit names are box and piece.
                                result2 = num2.ToString()
                                      + " "
                                      + text
                                      + " - "
                                      + num.ToString()
                                      + " "
                                      + text2;
                            }
                            else
                            {
                                result2 = "";
                            }
                        }
                    }
                }

                result = result2;
            }
            catch (global::System.Exception ex)
            {
                global::Serilog.Log.Error(ex, "");
                result = "";
            }

            return result;
        }
    }
}
