/*
 * Pairs a product attribute with the result of validating it, so that attributes which fail
 * validation can be listed with their error text. The static ProductAttributeErrorViewAsync reads
 * the attribute summaries for a context and loads each attribute in full. It then validates each
 * one for the given system and keeps only the views whose result reports an error. If the token is
 * cancelled or an attribute cannot be loaded, the scan stops with a cancellation error. Any
 * exception is logged and recorded in the returned result instead of being thrown.
 */
using EntityCache.Business;
using EntityCache.Business.Accounting.ProductAttrebutes;
using EntityCache.Business.Accounting;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Serilog;

namespace AccountingUi.EntitiesForDisplay
{
    public class ProductAttributeErrorView
    {
        public ProductAttributeErrorView(EntityCache.Business.Accounting.ProductAttributeBusiness att, ReturnedSaveFuncInfo retunedSavedValue)
        {
            try
            {
                // Only assignments run here, so the catch logs but leaves the view half-set only
                // if an assignment itself throws.
                ProductAttribute = att;
                RetunedSavedValue = retunedSavedValue;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }



        public EntityCache.Business.Accounting.ProductAttributeBusiness ProductAttribute { get; private set; }
        public ReturnedSaveFuncInfo RetunedSavedValue { get; private set; }
#pragma warning disable CS8604 // Possible null reference argument.
        /// <summary>
        /// These display properties read straight through to the wrapped attribute and its
        /// validation result at access time; nothing is cached.
        /// </summary>
        public Guid Guid
            => ProductAttribute.Guid;
        public bool HasError
            => RetunedSavedValue.HasError;
        public string Name
            => ProductAttribute.Name;
        public string Slug
            => ProductAttribute.Slug;
        public string ErrorMessage
            => RetunedSavedValue.GetErrorMessage();

        public static async Task<ReturnedSaveFuncInfoWithValue<List<ProductAttributeErrorView>>> ProductAttributeErrorViewAsync(string? contextGuid, EnSystem system, CancellationToken token)
        {
            using JaegerMonitor monitor = new JaegerMonitor("ProductAttributeErrorViewAsync");
            ReturnedSaveFuncInfoWithValue<List<ProductAttributeErrorView>> ret;
            ret = new ReturnedSaveFuncInfoWithValue<List<ProductAttributeErrorView>>();
            List<ProductAttributeErrorView> lst;
            lst = new List<ProductAttributeErrorView>();
            try
            {
                // The call passes true as its second argument; a null or empty result skips the
                // loop and yields an empty list.
                IEnumerable<ProductAttributeReportBusiness>? products = await ProductAttributeBusiness.GetAllAsync(contextGuid, true);
                if (products != null && products.Any())
                {
                    foreach (ProductAttributeReportBusiness item in products)
                    {
                        var product = await ProductAttributeBusiness.GetAsync(contextGuid, item.Guid, token);
                        // A missing attribute is reported the same way as cancellation, and the
                        // rows collected so far are not returned, because ret.value is only set
                        // after the loop.
                        if (token.IsCancellationRequested || product == null)
                        {
                            return ret.AddErrorTokenIsCancelled();
                        }

                        ProductAttributeErrorView err = new ProductAttributeErrorView(product, await product.CheckValidationAsync(system, token));
                        if (err.HasError)
                        {
                            lst.Add(err);
                        }
                    }
                }
                // Empty when there are no attributes or none fails validation.
                ret.value = lst;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }
    }
    #pragma warning restore CS8604 // Possible null reference argument.
}
