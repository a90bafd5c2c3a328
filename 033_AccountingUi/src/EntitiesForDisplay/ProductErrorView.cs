/*
 * Finds the products of a context that fail validation and wraps each one with its result in a
 * ProductErrorView row. ProductErrorViewAsync loads compact product entries, fetches the full
 * product for each entry, validates it, and keeps the failures. The result comes back in a
 * ReturnedSaveFuncInfoWithValue. Each row reads its properties straight from the stored product
 * and result.
 */
using EntityCache.Business;
using EntityCache.Filters;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace AccountingUi.EntitiesForDisplay
{
    public class ProductErrorView
    {
        public ProductBusiness Product { get; private set; }
        public ReturnedSaveFuncInfo RetunedSavedValue { get; private set; }


        public Guid Guid
        {
            get { return Product.Guid; }
        }
        public bool HasError
        {
            get { return RetunedSavedValue.HasError; }
        }
        public string Name
        {
            get { return Product.Name; }
        }
        public string ErrorMessage
        {
            get { return RetunedSavedValue.GetErrorMessage(); }
        }

        /// <summary>
        /// This code column is the product's IdProduct string, not a numeric code as in the other
        /// error views.
        /// </summary>
        public string Code
        {
            get { return Product.IdProduct; }
        }


        /// <summary>
        /// Stores both references without checks, and the properties read through them later.
        /// </summary>
        public ProductErrorView(ProductBusiness prd, ReturnedSaveFuncInfo retunedSavedValue)
        {
            try
            {
                Product = prd;
                RetunedSavedValue = retunedSavedValue;
            }
            catch (Exception ex)
            {

                Log.Error(ex, "");
            }
        }


        /// <summary>
        /// Makes two awaited calls per product, one after the other: loading the full product, then
        /// validating it. Neither call receives the caller's token, so a running call is not
        /// interrupted. The token is checked after the initial load, before each item and after
        /// each validation.
        /// </summary>
        public async static Task<ReturnedSaveFuncInfoWithValue<List<ProductErrorView>>> ProductErrorViewAsync(string contextGuid, EnSystem system, CancellationToken token, short maxParellelTaskCount = 20)
        {
            using (JaegerMonitor monitor = new JaegerMonitor("ProductErrorViewAsync"))
            {
                var ret = new ReturnedSaveFuncInfoWithValue<List<ProductErrorView>>();
                try
                {
                    // Declared inside the try, so after an exception no partial list reaches the
                    // result.
                    List<ProductErrorView> lst = new List<ProductErrorView>();


                    // A null filter loads every compact entry for the context and system, and only
                    // this call receives the token.
                    var allItem = await ProductCompactBusiness.GetAllAsync(contextGuid, system, (ProductCompactFilter)null, token);
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled("token is Cancelled!");

                    if (allItem != null && allItem.Any())
                    {
                        foreach (var item in allItem)
                        {
                            if (token.IsCancellationRequested)
                                return ret.AddErrorTokenIsCancelled("token is Cancelled!");

                            var prd = await item.GetFullProductAsync(default);

                            var saveReturn = await prd.CheckValidationAsync(system, default, default, default, default, default, "");

                            // Checked again after validation, so a cancel that arrives during a
                            // long check discards the results instead of adding one more row.
                            if (token.IsCancellationRequested)
                                return ret.AddErrorTokenIsCancelled("token is Cancelled!");

                            if (saveReturn.HasError)
                            {
                                // The row holds the full product rather than the compact entry, so
                                // its Name and IdProduct come from the loaded product.
                                lst.Add(new ProductErrorView(prd, saveReturn));
                            }
                        }
                    }
                    ret.value = lst;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "");
                    // Failures are logged and recorded in the result, and value stays unassigned.
                    ret.AddReturnedValue(ex);
                }
                return ret;
            }
        }
    }
}
