/*
 * SaveWebPrdAsync converts a WebProduct into a ProductBusiness and saves it together with its
 * warehouse relations, technical entries and barcodes. It first awaits SendProduct2ScaleAsync,
 * passing a TaskCompletionSource that is completed only in the finally block with the save
 * outcome. It then maps each child list, points the mapped children at the product's guid, and
 * fills an empty Sku or Slug with the guid. The child lists go to SaveAsync in dictionaries keyed
 * by the product guid. Every exit path, including early returns and caught exceptions, ends in the
 * finally block, which builds the SaveResponse and completes the TaskCompletionSource.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using EntityCache.Business.Accounting;
using EntityCache.Business.Core;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using EntityCache.Interfaces;
using EntityCache.Mapping.BusinessMappers;
using EntityCache.Mapping.BusinessMappers.Accounting;
using Newtonsoft.Json;
using PacketParser.Entities.Accounting;
using PacketParser.TransferLayer.Waiters.Accounting.Product;
using Serilog;
using EntityCache.Core;
using PacketParser.Assistance;
using PacketParser.EventArgs;
using PacketParser.Entities.Interfaces;

namespace EntityCache.Business
{
    public partial class ProductBusiness : BaseBusiness<ProductBusiness>,
        IProduct,
        IProductCompact,
        IHasGuid,
        IHasModified,
        IHasStatus,
        IHasJustGuid,
        ISyncFromClient2Server<ProductBusiness>,
        IDeliverableEntity,
        IEditableDelivery,
        IFileAttachment
    {        
        /// <summary>
        /// autoFixValidationErrorsCount is passed to SaveAsync unchanged, and updateAmount is
        /// passed to it as autoSetAnbarRemainder.
        /// </summary>
        public async Task<ReturnedSaveFuncInfoWithValue<SaveResponse>> SaveWebPrdAsync(
            string contextGuid,
            WebProduct webProduct,
            EnSystem system,
            CancellationToken token,
            short autoFixValidationErrorsCount = 10,
            bool updateAmount = false
        )
        {            
            var returnValue = new ReturnedSaveFuncInfoWithValue<SaveResponse>();
            
            // TrySetResult in finally gives this source the same success flag that the
            // SaveResponse reports, and it does not throw if the source is already completed.
            var tcs = new TaskCompletionSource<bool>();            

            try
            {                
                var sendProductTask =  ProductBusiness.SendProduct2ScaleAsync(contextGuid, webProduct, system, tcs, token);

                // The send is awaited to completion before any mapping starts, so nothing is saved
                // until it returns.
                await sendProductTask;
                                                
                // This early return still runs finally, so the response carries the cancellation
                // error and the source receives false.
                if (token.IsCancellationRequested)
                    return returnValue.AddErrorTokenIsCancelled(
                        "token is Cancelled!", 
                        nameof(CancellationToken), 
                        nameof(this.SaveWebPrdAsync)
                    );
                
                // A null product returns the untouched returnValue, and finally then reports
                // Guid.Empty as the guid.
                if(webProduct == null)
                    return returnValue;
                
                List<PrdAnbarRelationBusiness> prAnbarRelation = null;
                
                // Relations are mapped only for a non-empty list; otherwise prAnbarRelation stays
                // null, and that null becomes the dictionary value for the product.
                if (webProduct?.PrdAnbarRelation != null && webProduct.PrdAnbarRelation.Any())
                {
                    // Null entries and null amounts count as 0 in the sum; the -1 fallback cannot
                    // appear here because the guard above has already ruled out a null list.
                    Console.WriteLine($"SaveProduct=>{webProduct.Name}/TotalAmount:{webProduct?.PrdAnbarRelation?.Sum(p => p?.Amount ?? 0) ?? -1}/ data:{webProduct.ToString(false)}");
                        
                    // Unlike the other checks, this one throws, so cancellation at this point
                    // reaches the catch block as an exception instead of AddErrorTokenIsCancelled.
                    token.ThrowIfCancellationRequested();                    
                    
                    prAnbarRelation =
                        await PrdAnbarRelationMapper.Instance.MapListAsync(
                            contextGuid,
                            webProduct.PrdAnbarRelation,
                            null,
                            "",
                            token
                        );
                        
                    foreach (var relation in prAnbarRelation)
                    {
                        if (token.IsCancellationRequested)
                            return returnValue.AddErrorTokenIsCancelled(
                                "token is Cancelled!", 
                                nameof(CancellationToken), 
                                nameof(this.SaveWebPrdAsync)
                            );
                        
                        // Each mapped relation is tied to the web product's guid, which is the
                        // product these relations are saved with.
                        relation.PrdGuid = webProduct.Guid;
                    }
                }
                    
                List<PrdTechnicalBusiness> prdTechnical = null;
    
                // Comparing with true treats a null list and an empty list alike, leaving
                // prdTechnical null.
                if (webProduct?.PrdTechnicalList?.Any() == true)
                {
                    prdTechnical =
                        await PrdTechnicalMapper.Instance.MapListAsync(
                            contextGuid,
                            webProduct.PrdTechnicalList,
                            null,
                            "",
                            token
                        );
                        
                    foreach (var prdTech in prdTechnical)
                    {
                        if (token.IsCancellationRequested)
                            return returnValue.AddErrorTokenIsCancelled(
                                "token is Cancelled!", 
                                nameof(CancellationToken), 
                                nameof(this.SaveWebPrdAsync)
                            );
                        
                        prdTech.ProductGuid = webProduct.Guid;
                    }
                }
                    
                ProductBusiness product =
                    await ProductMapper.Instance.MapAsync(
                        contextGuid,
                        webProduct,
                        null,
                        "",
                        token
                    );

                // An empty Sku or Slug falls back to the product guid's standard 36-character
                // string form.
                if (string.IsNullOrEmpty(product.Sku))
                    product.Sku = product.Guid.ToString();

                if (string.IsNullOrEmpty(product.Slug))
                    product.Slug = product.Guid.ToString();

                List<BarcodeBusiness> prodBarcodeList = null;

                // Barcodes are mapped whenever the list is non-null, even when it is empty, with a
                // new list given as the mapping target.
                if (webProduct.PrdBarcode != null)
                    prodBarcodeList = await BarcodeMapper.Instance.MapListAsync(
                        contextGuid,
                        webProduct.PrdBarcode,
                        new List<BarcodeBusiness>(),
                        "",
                        token
                    );

                if (token.IsCancellationRequested)
                    return returnValue.AddErrorTokenIsCancelled(
                        "token is Cancelled!", 
                        nameof(CancellationToken), 
                        nameof(this.SaveWebPrdAsync)
                    );

                // Each of the three dictionaries has a single entry keyed by product.Guid, and its
                // value may be null when the web product had no such children.
                Dictionary<Guid, List<PrdAnbarRelationBusiness>> relationsDic =
                    new Dictionary<Guid, List<PrdAnbarRelationBusiness>> {{product.Guid, prAnbarRelation}};

                Dictionary<Guid, List<BarcodeBusiness>> barcodesDic =
                    new Dictionary<Guid, List<BarcodeBusiness>> {{product.Guid, prodBarcodeList}};
                
                Dictionary<Guid, List<PrdTechnicalBusiness>> prdTechnicalBusinessDic = 
                    new Dictionary<Guid, List<PrdTechnicalBusiness>> {{product.Guid, prdTechnical}};
                    
                // The save runs with fullSync set, a 60000 timeout and a bulkSize of 10, and its
                // result is merged into returnValue so that its errors decide HasError.
                returnValue.AddReturnedValue(
                    await product.SaveAsync(
                        systemConfirmed: false,
                        autoFixValidationErrorsCount: autoFixValidationErrorsCount,
                        cancellationToken: token,
                        system: system,
                        true,
                        fullSync: true,
                        processId: "",
                        sourceId: "",
                        timeOut: 60000,
                        prdTechnicalBusinesses: prdTechnicalBusinessDic,
                        removeExtraPrdAnbarRelationDic: relationsDic,
                        bulkSize: 10,
                        dataSetHashValueCheck: "",
                        customerOrderDic: null,
                        autoSetAnbarRemainder:updateAmount,
                        prdBarcodesDic: barcodesDic,
                        sourceOption: null
                    )
                );
            }
            catch (Exception e)
            {
                // The exception is logged and recorded in returnValue, so a thrown failure,
                // including cancellation, is reported as an error.
                Log.Error(e, "");
                returnValue.AddReturnedValue(e);
            }
            finally
            {
                // Because this runs in finally, value is set on every path; message and errorCode
                // both receive the same error text, and customerId is always 0.
                returnValue.value = new SaveResponse(
                    customerId: 0, 
                    guid: webProduct?.Guid ?? Guid.Empty, 
                    eventTime: DateTime.Now, 
                    isSuccess: !returnValue.HasError,
                    message: returnValue.GetErrorMessage(),
                    errorCode: returnValue.GetErrorMessage()
                );        
                
                tcs.TrySetResult(!returnValue.HasError);
                
                // The failure log includes the guid, the collected error message and the product's
                // text form; both product parts are empty when webProduct is null.
                if (returnValue.HasError)
                    Log.Error(string.Format("Saving product({0}) has error.{1}\r\n", webProduct?.Guid,
                                  returnValue.ErrorMessage) + webProduct?.ToString(false));
            }

            return returnValue;
        }
    }
}
