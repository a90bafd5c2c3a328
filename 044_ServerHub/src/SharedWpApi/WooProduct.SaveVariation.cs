/*
 * Builds the WooCommerce variations of one parent product and uploads them. Units come first from
 * CreateVahedsAsync, then the product's child variations come from the data layer. Each child's
 * attribute guids become variation attributes, matched by name against the store's attributes.
 * When unit switching is on and there are several units, each child gets one variation per unit.
 * Otherwise each child gets one variation per attribute guid, priced by CalcAmountAsync. All
 * collected variations are saved in one call, and then the parent is updated so its default
 * attributes take effect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using WooCommerceNET;
using PacketParser;
using WooCommerceNET.WooCommerce.v2;
using WooCommerceNET.WooCommerce.v3;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Entities.WordPress;
using Prometheus;
using Serilog;
using ProductDefaultAttribute = WooCommerceNET.WooCommerce.v3.ProductDefaultAttribute;
using ProductReview = WooCommerceNET.WooCommerce.v3.ProductReview;
using VariationAttribute = WooCommerceNET.WooCommerce.v3.VariationAttribute;

namespace SharedWpApi
{
    public partial class WooProduct
    {
        public static async Task<ReturnedSaveFuncInfo> SaveVariationAsync(WooInstance wooInstance, WebProduct prd,
            WooCommerceNET.WooCommerce.v3.Product wooPrd, WooSyncProductSettings sett, double amount, CancellationToken token)
        {
            using (var jaeger = new JaegerMonitor())
            {
                var returnedInfo = new ReturnedSaveFuncInfo();
                // Progress marker that the catch block logs, so a failure can be placed at a step.
                // It has no effect on control flow.
                var line = 0;
                // Captured before the try block so the error log still has a department id when
                // wooInstance is null, using -1 in that case.
                var depId = wooInstance?.DepId ?? -1;
                #region initial...
                var debugSb = new StringBuilder();
                try
                {
                    // The unit result goes into returnedInfo at once, so a unit error stops the
                    // run at the HasError check inside the first child iteration.
                    var unitsRes = await CreateVahedsAsync(wooInstance, prd, token);
                    returnedInfo.AddReturnedValue(unitsRes);
                    line = 4;
                    List<WooVariation> wooVariations = null;
                #endregion

                    // A null result becomes an empty list. With no children nothing is created,
                    // and the method returns returnedInfo with only the unit result.
                    var children = await wooInstance.Dal.Product.GetVarationsAsync(wooInstance.DepId, prd.Guid) ?? new List<WebProduct>();
                    foreach (var child in children)
                    {
                        var linkedVariationAttrs = new System.Collections.Generic.List<VariationAttribute>();
                        if (child.ProductAttributeGuids?.Any() == true)
                        {
                            foreach (var prdVarGuids in child.ProductAttributeGuids)
                            {
                                line = 6;
                                // Each guid is resolved to a local attribute. Its Name picks the
                                // store attribute and its Value becomes the chosen option.
                                var prdVar = wooInstance.Dal.ProductAttribute.Get(prdVarGuids, wooInstance.DepId);

                                line = 7;
                                var linkedVaration = await wooInstance.Instance().Attribute_GetAll(wooInstance,
                                    prdVar.Name, token, null);
                                // The condition is true when wooInstance or its connection is
                                // null, or the connection is disposed. Each of these returns a
                                // cancellation error instead of continuing.
                                if (wooInstance?.connection?.IsDisposed != false)
                                    return returnedInfo.AddErrorTokenIsCancelled();

                                line = 8;
                                // An attribute missing from the store is skipped, so the variation
                                // is created without it.
                                if (linkedVaration.value != null)
                                {
                                    linkedVariationAttrs.Add(new VariationAttribute()
                                    {
                                        id = linkedVaration.value.First().id,
                                        option = prdVar.Value
                                    });
                                }
                            }
                        }

                        line = 90;
                        if (wooInstance?.connection?.IsDisposed != false)
                            return returnedInfo.AddErrorTokenIsCancelled();
                        if (returnedInfo.HasError)
                            return returnedInfo;
                        line = 910;
                        // These checks run inside the child loop, so empty units or a null setting
                        // only throw when at least one child exists.
                        if (unitsRes.value?.Any() != true) throw new Exception("Units is null or empty!!");
                        line = 911;
                        if (sett == null) throw new Exception("setting is null!!");

                        line = 9120;
                        // With exactly one unit, or with ChangeVahed off, the else branch runs
                        // instead. For example, two units give two variations per child.
                        if (sett.ChangeVahed && unitsRes.value?.Count > 1)
                        {
                            line = 10;
                            var extraAttrRes = await wooInstance.Instance().Attribute_GetAll(wooInstance,
                                "واحد", token, null);

                            line = 11;
                            if (wooVariations == null) wooVariations = new List<WooVariation>();
                            VariationAttribute extraAttr = null;
                            foreach (var prdUnit in unitsRes.value)
                            {
                                line = 12;
                                // The unit attribute is added for this call only and removed after
                                // it. Each variation therefore carries the child's attributes plus
                                // exactly one unit option.
                                extraAttr = new VariationAttribute()
                                {
                                    id = extraAttrRes.value.First().id,
                                    option = prdUnit.Option
                                };
                                linkedVariationAttrs.Add(extraAttr);

                                // The unit's Quantity and Guid are passed, whereas the other
                                // branch passes 1 and null.
                                var createVariationRes =
                                    await CreateVariationAsync(wooInstance, (int) wooPrd.id, child, prdUnit.Quantity,
                                        prdUnit.Guid, sett, linkedVariationAttrs, amount, token);
                                returnedInfo.AddReturnedValue(createVariationRes);
                                wooVariations.Add(createVariationRes.value);
                                line = 13;
                                linkedVariationAttrs.Remove(extraAttr);
                                line = 14;
                            }

                            line = 15;
                            // Sets the parent's default attributes to the first unit. This reaches
                            // the store only through the Product_Update call after all variations
                            // are saved.
                            wooPrd.default_attributes = new List<ProductDefaultAttribute>()
                            {
                                new ProductDefaultAttribute()
                                {
                                    id = extraAttrRes.value.First().id,
                                    option = unitsRes.value.First().Option,
                                },
                            };
                            line = 16;
                            extraAttrRes = null;
                            extraAttr = null;
                        }
                        else
                        {
                            line = 9200;
                            if (wooVariations == null) wooVariations = new List<WooVariation>();

                            line = 9201;
                            // One variation is created per attribute guid of the child, each with
                            // the same arguments. A child with no attribute guids gets no
                            // variation in this branch.
                            foreach (var prdForSizeId in child?.ProductAttributeGuids ?? new List<Guid>())
                            {
                                line = 17;
                                // The amount for this branch comes from CalcAmountAsync for the
                                // child, not from the amount parameter.
                                var amountInM2 = await CalcAmountAsync(debugSb, wooInstance, child, token);
                                line = 18;
                                var createVariationRes = await CreateVariationAsync(wooInstance, (int)wooPrd.id, child, 1,
                                                null, sett, linkedVariationAttrs, amountInM2, token);
                                returnedInfo.AddReturnedValue(createVariationRes);
                                wooVariations.Add(createVariationRes.value);
                                line = 19;

                                createVariationRes = null;
                            }
                        }

                        linkedVariationAttrs = null;
                    }

                    // Nothing is saved or updated when no variation was collected.
                    if (wooVariations != null && wooVariations.Any())
                    {
                        line = 20;
                        var saveVars = await SaveVariationsAsync(wooInstance, wooVariations, (int) wooPrd.id, token);
                        returnedInfo.AddReturnedValue(saveVars); //if products can't be uploaded, service will return it inside the response.
                        line = 2100;
                        if (wooInstance?.connection?.IsDisposed != false)
                            return returnedInfo.AddErrorTokenIsCancelled();
                        // Throws if any collected result is an error, which sends control to the
                        // catch block. There the error is logged, the exception is recorded, and
                        // the parent update is skipped.
                        returnedInfo.throwExceptionIfError();

                        line = 211;
                        if (wooInstance?.connection?.IsDisposed != false)
                            return returnedInfo.AddErrorTokenIsCancelled();

                        // Sends the parent product, including any default_attributes set above,
                        // after the variations exist.
                        var uploadRes = await wooInstance.Instance()
                            .Product_Update(debugSb, wooInstance, (int) wooPrd.id, prd.Guid, wooPrd,
                                "wooProduct_SaveVariations", token);
                        line = 22;
                        // An update failure is recorded as an error with both messages joined. The
                        // method still returns normally.
                        if (uploadRes.HasError)
                            returnedInfo.AddReturnedValue(ReturnedState.Error,
                                uploadRes?.exception?.message + "//" + uploadRes?.ErrorMessage);

                        saveVars = null;
                        uploadRes = null;
                    }

                    return returnedInfo;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Single! Line: {@line}, dep: {@depId}, IsConnectionDisposed:{@disposed}", line,
                        depId, wooInstance?.connection?.IsDisposed ?? true);
                    // The exception is added to returnedInfo and returned instead of being
                    // rethrown.
                    returnedInfo.AddReturnedValue(ex);
                    return returnedInfo;
                }
            }
        }
    }
}
