using WooCommerceNET.WooCommerce.v3;
using PacketParser.Entities;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Server.Core.Connection;
using PacketParser.BusinessLayer;
using Server.Core;
using PacketParser;
using PacketParser.Models;
using Newtonsoft.Json;
using WooCommerceNET;
using WooCommerceNET.WooCommerce;
using Microsoft.AspNetCore.WebUtilities;
using System.Threading.Tasks.Dataflow;

namespace SharedWpApi
{
  public partial class WooPendingRequests
  {
    /// <summary>
    /// Links an accounting product to an existing shop product by trying, in order: its Sku as shop
    /// SKU, its IdProduct as shop SKU, its Name, then its IdProduct as a third search argument. The
    /// first search that produces a link returns; later searches run only when every earlier one
    /// found nothing or linked nothing.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfoWithValue<Product>> LinkExistsAccountingProduct_ToWp(StringBuilder sb, WebProduct accountingProduct, WooInstance wooInstance, CancellationToken token)
    {
      var ret = new ReturnedSaveFuncInfoWithValue<Product>();
      if (accountingProduct == null)
        throw new NullReferenceException(nameof(accountingProduct));
      // The line counter only marks progress for the exception log, so its values need not be
      // sequential; keep them unique so a logged value points to one step.
      int line = 0;
      try
      {
        sb.AppendLine($"LinkExistsAccountingProduct_ToWp... #DepId_{wooInstance.DepId}");
        line = 1;
        if (!string.IsNullOrEmpty(accountingProduct.Sku))
        {
          line = 2;
          var searchByAcSkuOnWpSku = await wooInstance.Instance().Product_GetAll(wooInstance, accountingProduct.Sku, null, null, null, sb, token);
          line = 3;
          // Merging the search result first means a failed shop call stops the whole method before
          // any mapping is written.
          ret.AddReturnedValue(searchByAcSkuOnWpSku);
          line = 4;
          if (ret.HasError)
            return ret;
          line = 5;
          if (searchByAcSkuOnWpSku.value?.Any() == true)
          {
            line = 6;
            sb.AppendLine($"جستجو بر اساس Sku({accountingProduct.Sku})");
            line = 7;
            ret.AddReturnedValue(await LinkAccountingProductToWpAsync(sb, accountingProduct, (searchByAcSkuOnWpSku.value), wooInstance));
            line = 8;
            if (ret.HasError)
              return ret;
            line = 9;
            // A null value after linking means every candidate was rejected, so the next search
            // key is tried instead of returning.
            if (ret.value != null)
              return ret;
            line = 10;
          }
          line = 11;
        }
        line = 12;
        if (!string.IsNullOrEmpty(accountingProduct.IdProduct))
        {
          line = 130;
          // A missing client instance at this point is reported as a cancelled token, not as a
          // general error.
          if (wooInstance.Instance() == null)
            return ret.AddErrorTokenIsCancelled("token is Cancelled!", "CancellationToken");
          line = 131;
          var searchByIdProductOnWpSku = await wooInstance.Instance().Product_GetAll(wooInstance, accountingProduct.IdProduct, null, null, null, sb, token);
          line = 14;
          ret.AddReturnedValue(searchByIdProductOnWpSku);
          line = 15;
          if (ret.HasError)
            return ret;
          line = 16;
          if (searchByIdProductOnWpSku.value?.Any() == true)
          {
            line = 17;
            sb.AppendLine($"جستجو بر اساس Sku-Code({accountingProduct.IdProduct})");
            line = 18;
            ret.AddReturnedValue(await LinkAccountingProductToWpAsync(sb, accountingProduct, (searchByIdProductOnWpSku.value), wooInstance));
            line = 19;
            if (ret.HasError)
              return ret;
            line = 20;
            if (ret.value != null)
              return ret;
            line = 21;
          }
          line = 22;
        }
        line = 100;
        if (!string.IsNullOrEmpty(accountingProduct.Name))
        {
          line = 1001;
          token.ThrowIfCancellationRequested();
          // These checks sit after the name search starts because the earlier searches already
          // dereferenced these values; they guard only the name search.
          if (wooInstance == null)
            return ret.AddError("wooinstance is nulll!");
          if (accountingProduct==null)
            return ret.AddError("accountingProduct is null!!!!");
          if (string.IsNullOrEmpty(accountingProduct.Name))
            return ret.AddError("accountingProduct.Name is null or empty!");
          if (wooInstance.Instance() == null)
            return ret.AddError("wooInstance.Instance() is null");
          // The empty string fills the SKU slot so the search runs on the name alone.
          var searchByNameOnWp = await wooInstance.Instance().Product_GetAll(wooInstance, "", accountingProduct.Name, null, null, sb, token);
          line = 102;
          ret.AddReturnedValue(searchByNameOnWp);
          line = 1030;
          if (ret.HasError)
            return ret;
          line = 1031;
          if (searchByNameOnWp.value?.Any() == true)
          {
            line = 1032;
            sb.AppendLine($"جستجو بر اساس Name({accountingProduct.Name})");
            line = 1033;
            ret.AddReturnedValue(await LinkAccountingProductToWpAsync(sb, accountingProduct, (searchByNameOnWp.value), wooInstance));
            line = 1034;
            if (ret.HasError)
              return ret;
            line = 1035;
            if (ret.value != null)
              return ret;
          }
        }
        line = 1040;
        // Checked before the code search so a client disposed during the earlier searches ends the
        // method with an error instead of an exception.
        if (wooInstance?.Instance() == null) return ret.AddError("instance is null or disposed!");
        if (!string.IsNullOrEmpty(accountingProduct.IdProduct))
        {
          line = 10411;
          // Two empty strings fill the SKU and name slots, so IdProduct is passed as the third
          // search argument.
          var searchByCodeOnWp = await wooInstance.Instance().Product_GetAll(wooInstance, "", "", accountingProduct.IdProduct, null, sb, token);
          line = 1042;
          ret.AddReturnedValue(searchByCodeOnWp);
          line = 1043;
          if (ret.HasError)
            return ret;
          line = 1044;
          if (searchByCodeOnWp.value?.Any() == true)
          {
            line = 1045;
            sb.AppendLine($"جستجو بر اساس Code({accountingProduct.IdProduct})");
            line = 1046;
            ret.AddReturnedValue(await LinkAccountingProductToWpAsync(sb, accountingProduct, (searchByCodeOnWp.value), wooInstance));
            line = 1047;
            token.ThrowIfCancellationRequested();
            line = 1048;
            // The connection check runs after linking, so a link saved just before disposal is
            // still stored but reported as an error.
            if (wooInstance.connection?.IsDisposed != false) return ret.AddError("connection is null or disposed!");
            if (ret.HasError)
              return ret;
            line = 1049;
            if (ret.value != null)
              return ret;
          }
        }
      }
      catch (Exception exc)
      {
        sb.AppendLine($"❌ExceptionOnLinkExistsAccountingProduct_ToWp:{exc.Message}");
        // The line counter and the whole log buffer are written with the exception so the failing
        // step can be located.
        Log.Error(exc, $"#Line_{line}\r\n" +
                       $"➡️ #sb: {sb}");
        ret.AddReturnedValue(exc);
      }
      return ret;
    }
    /// <summary>
    /// Maps an accounting product group to the first suitable shop category. A category already
    /// mapped to another group is skipped while that group exists, and re-linked when that group is
    /// gone.
    /// </summary>
    static async Task<ReturnedSaveFuncInfoWithValue<ProductCategory>> LinkAccountingPrdCategoryToWpAsync(StringBuilder sb, WebPrdGroup accountingPrdGroup, IEnumerable<ProductCategory> wooPrdCat, WooInstance wooInstance)
    {
      var ret = new ReturnedSaveFuncInfoWithValue<ProductCategory>();
      try
      {
        if (wooPrdCat?.Any() == true)
        {
          foreach (var prdCategory in wooPrdCat)
          {
            // Categories with no positive id cannot be stored in a mapping and are ignored.
            if (prdCategory?.id > 0)
            {
              var mapping = wooInstance.Dal.WooMapping.Get(WooEntityType.ProductCategory, (int)prdCategory.id, (int)wooInstance.DepId);
              if (mapping != null && mapping.Guid != accountingPrdGroup.Guid)
              {
                // The existing mapping is only treated as stale when its group is missing from the
                // accounting database.
                var checkAccProductGroup = await wooInstance.Dal.ProductGroup.LoadDataAsync(wooInstance.DepId, mapping.Guid, default);
                if (checkAccProductGroup == null)
                {
                  sb.AppendLine($"یک دسته بندی متناظر گیر آوردم ولیکن به گروه کالای دیگری لینک شده بود.\r\n" +
                                $"PrdGroupGuid:{mapping.Guid}\r\n" +
                                $"ولیکن این گروه کالای دومی در دیتابیس هاست موجود نیست!");
                  // This is an error after February of each year from 2022 on and a warning
                  // otherwise; for example, January of any year logs a warning.
                  if (DateTime.Now.Year > 2021 && DateTime.Now.Month > 2)
                    Log.Error($"این یک اکسپشن نیست ولیکن گزارش خطایی هست در سیستم.\r\n" +
                              $"{sb}");
                  else
                    Log.Warning($"این یک اکسپشن نیست ولیکن گزارش خطایی هست در سیستم.\r\n" +
                                $"{sb}");
                  // The stale mapping is deleted before the new one is saved, so a category never
                  // keeps two group mappings.
                  ret.AddReturnedValue(await wooInstance.Dal.WooMapping.DeleteAsync(WooEntityType.ProductCategory, wooInstance.DepId, mapping.Guid));
                }
                else
                {
                  sb.AppendLine($"یک دسته بندی متناظر گیر آوردم ولیکن به گروه کالای دیگری لینک شده بود.\r\n" +
                                $"PrdGroupGuid:{mapping.Guid}");
                  continue;
                }
              }
              // A category with no mapping, or whose stale mapping was just deleted, gets a new
              // mapping to this group.
              mapping = new WebWooMapping()
              {
                Guid = accountingPrdGroup.Guid,
                DepId = (int)wooInstance.DepId,
                Id = (int)(prdCategory?.id),
                WooEntityType = WooEntityType.ProductCategory
              };
              ret.AddReturnedValue(await wooInstance.Dal.WooMapping.SaveAsync(mapping));
              if (ret.HasError)
                return ret;
              // The loop does not stop after a successful save, so every suitable category is
              // linked in turn and the value ends as the last one saved.
              ret.value = prdCategory;
              sb.AppendLine($"LinkAccountingProductToWpAsync has value.\r\n" +
                            $"🔍search reasult:{ret?.value?.name}\r\n" +
                            $"id=>{ret?.value?.id}");
            }
          }
          // This line is written even after a match, because the loop has no early return on
          // success.
          sb.AppendLine($"PrdCategory data exists({wooPrdCat.Count()}).but cannot find match item.");
        }
        else
          sb.AppendLine($"LinkAccountingProductCategoryToWpAsync has no results!");
      }
      catch (Exception exc)
      {
        sb.AppendLine($"❌ExceptionOnLinkPrdCategoryAsync:{exc.Message}");
        ret.AddReturnedValue(exc);
        Log.Error(exc, "");
      }
      return ret;
    }
    /// <summary>
    /// Links an accounting product to one of the shop products found by a search. A mapping to this
    /// product's Guid is accepted as it is. A mapping to any other Guid is deleted and recorded as
    /// an error, whether or not that product still exists. An unmapped product gets a new mapping,
    /// and the first successful save ends the loop.
    /// </summary>
    static async Task<ReturnedSaveFuncInfoWithValue<Product>> LinkAccountingProductToWpAsync(StringBuilder sb, WebProduct accountingProduct, IEnumerable<Product> wooProducts, WooInstance wooInstance)
    {
      var ret = new ReturnedSaveFuncInfoWithValue<Product>();
      try
      {
        if (wooProducts?.Any() == true)
        {
          foreach (var item in wooProducts)
          {
            if (item?.id > 0)
            {
              var mapping = wooInstance.Dal.WooMapping.Get(WooEntityType.Product, (int)item.id, (int)wooInstance.DepId);
              if (mapping != null)
              {
                if (mapping.Guid != accountingProduct.Guid)
                {
                  var checkAccProduct = await wooInstance.Dal.Product.GetAsync(wooInstance.DepId, mapping.Guid);
                  if (checkAccProduct == null)
                  {
                    sb.AppendLine($"an item with {nameof(mapping.Guid)} `{mapping.Guid}` founded. but not exists in pwa accounting table!..\r\n");
                    if (DateTime.Now.Year > 2021 && DateTime.Now.Month > 2)
                      Log.Error($"this is not exception but reporting!\r\n" +
                                $"{sb}");
                    else
                      Log.Warning($"this is not exception but reporting!\r\n" +
                                  $"{sb}");
                    // The wrong mapping is removed before the error is recorded, so a later run
                    // can map this shop product afresh.
                    var delResult = await wooInstance.Dal.WooMapping.DeleteAsync(mapping.WooEntityType, (short)mapping.DepId, mapping.Guid);
                    ret.AddError(
                      $"a wrong mapping in forund! removed from table[{nameof(WooEntityType.Product)}] with `{nameof(delResult.IsSuccess)}::{delResult.IsSuccess}`. {nameof(wooInstance.DepId)}`{wooInstance.DepId}` and {nameof(Environment.MachineName)}:`{Environment.MachineName}`...",
                      nameof(LinkAccountingProductToWpAsync)
                      );
                    // Both branches add an error, so the caller sees HasError even when a later
                    // item links; ret.value may still be set.
                    continue;
                  }
                  else
                  {
                    sb.AppendLine($"an item with {nameof(mapping.Guid)} `{mapping.Guid}` and woomapping data `{mapping.Id}` founded. but it is not match with product guid{accountingProduct.Guid}...\r\n" );
                    if (DateTime.Now.Year > 2021 && DateTime.Now.Month > 2)
                      Log.Error($"this is not exception but reporting!\r\n" +
                                $"{sb}");
                    else
                      Log.Warning($"this is not exception but reporting!\r\n" +
                                  $"{sb}");
                    var delResult = await wooInstance.Dal.WooMapping.DeleteAsync(mapping.WooEntityType, (short)mapping.DepId, mapping.Guid);
                    ret.AddError(
                      $"a wrong mapping in forund! removed from table[{nameof(WooEntityType.Product)}] with `{nameof(delResult.IsSuccess)}::{delResult.IsSuccess}`. {nameof(wooInstance.DepId)}`{wooInstance.DepId}` and {nameof(Environment.MachineName)}:`{Environment.MachineName}`...",
                      nameof(LinkAccountingProductToWpAsync)
                      );
                    continue;
                  }
                }
                else
                {
                  // An existing correct mapping sets the value but the loop goes on, so a later
                  // unmapped item can still be linked and replace it.
                  ret.value = item;
                  sb.AppendLine($"LinkAccountingProductToWpAsync has value.\r\n" +
                                $"🔍search reasult:{ret?.value?.name}\r\n" +
                                $"id=>{ret?.value?.id}");

                  continue;
                }
              }
              else
              {
                var temp = new WebWooMapping
                {
                  WooEntityType = WooEntityType.Product,
                  DepId = (int)wooInstance.DepId,
                  Guid = accountingProduct.Guid,
                  Id = (int)item.id,
                };
                var saveResult = await wooInstance.Dal.WooMapping.SaveAsync(temp);
                if (saveResult.IsSuccess)
                {
                  ret.value = item;
                  sb.AppendLine($"LinkAccountingProductToWpAsync has value.\r\n" +
                                $"🔍search reasult:{ret?.value?.name}\r\n" +
                                $"id=>{ret?.value?.id}");
                  break;
                }
                else
                {
                  sb.AppendLine($"mapping saving error!! WpId:{item.id}, AcGuid:{accountingProduct.Guid}, Recepient data:{wooInstance.DepId}\r\n" +
                                $"#Domain:{wooInstance.HostName}\r\n" +
                                $"#MachineName:{Environment.MachineName}\r\n" +

                                $"=>\r\n" +
                                $"#id:{temp.Id}\r\n" +
                                $"#guid:{temp.Guid}\r\n" +
                                $"#reflection:{temp.WooEntityType}\r\n" +
                                $"#depId:{temp.DepId}");
                  foreach (var e in saveResult.ErrorList)
                  {
                    sb.AppendLine(e);
                  }
                }

              }
            }
          }
          // Written whether or not a match was found, because a successful save leaves the loop
          // with break rather than return.
          sb.AppendLine($"product data exists({wooProducts.Count()}).but cannot find match item.");
        }
        else
          sb.AppendLine($"wooProducts has no results!");
      }
      catch (Exception exc)
      {
        sb.AppendLine($"❌ExceptionOnLinkPrdAsync:{exc.Message}");
        ret.AddReturnedValue(exc);
        Log.Error(exc, "");
      }
      return ret;
    }
    /// <summary>
    /// Finds the accounting product for an order line, or imports it from the shop. Lookups run in
    /// this order: the line's local Guid, the mapping table, the accounting code equal to the SKU,
    /// an optional name match, the code equal to the shop product id, and finally an import. On
    /// success the line's LocalProductGuid is set.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfoWithValue<Guid>> LinkOrImportExistsProductFromWp_ToAccounting(StringBuilder sb, int orderId, WooCommerceNET.WooCommerce.v2.OrderLineItem item, WooInstance wooInstance, CancellationToken token, bool ignoreSemaphore)
    {
      var ret = new ReturnedSaveFuncInfoWithValue<Guid>();
      IDisposable distinctSemaphore = null;
      int line = 0;
      WooResult<Product> reqProduct = null;
      try
      {
        // With the optimized loader on, the shop product is not fetched, so reqProduct stays null;
        // later steps that use it must sit behind the same flag or tolerate null.
        if (!EnvironmentSettings.UseOptimizedWooProductLoader)
        {
          line = 22;
          reqProduct = await wooInstance.Instance().Product_Get(wooInstance, (int)item.product_id, null, sb, token);
          if (reqProduct == null)
            return ret.AddError("reqProduct is null");
          line = 221;
          if (reqProduct?.IsSuccess == false || reqProduct?.value == null)
          {
            ret.AddError("WooResult is Empty!", "Error");
            line = 222;
            return ret;
          }
          line = 223;
          ret.AddReturnedValue(reqProduct);
          if (ret.HasError)
            return ret;
        }

        line = 224;
        // Names longer than 450 characters are cut to 300, so a 500-character name becomes 300
        // characters, while one of 400 characters is kept whole.
        if (!string.IsNullOrEmpty(item.name) && item.name?.Length > 450)
          item.name = item.name.Substring(0, 300);
        sb.AppendLine($"start pending product Guid:[{item.LocalProductGuid}][{item.name}][SKU:{item.sku}] ");
        WebProduct loadRest = null;
        if (item.LocalProductGuid != Guid.Empty)
        {
          line = 2241;
          loadRest = await wooInstance.Dal.Product.GetAsync(wooInstance.DepId, item.LocalProductGuid) as WebProduct;
          ret.AddReturnedValue(loadRest);
          if (token.IsCancellationRequested || ret.HasError)
            return ret;
        }
        #region try to search in woo_mapping!
        if (!EnvironmentSettings.UseOptimizedWooProductLoader && loadRest == null)
        {
          line = 2243;
          // This mapping is looked up by the order id, not the product id.
          var mapping = await wooInstance.Dal.WooMapping.GetAsync(WooEntityType.Product, (int)orderId, wooInstance.DepId);
          if (mapping == null) ret.AddError($"mapping not found by id `{orderId}`");
          ret.AddReturnedValue(mapping);
          if (ret.HasError || mapping == null)
            return ret;
          loadRest = await wooInstance.Dal.Product.GetAsync(wooInstance.DepId, mapping.Guid) as WebProduct;
          if (loadRest == null) ret.AddError($"product not found by guid `{mapping.Guid}`");
          ret.AddReturnedValue(loadRest);
          if (token.IsCancellationRequested || ret.HasError || loadRest == null)
            return ret;
        }
        #endregion
        line = 225;

        #region if exists with wp id
        if (loadRest != null)
        {
          line = 2250;
          // A local product is accepted only when its shop id, code and name are all set;
          // otherwise the method goes on to search and import.
          if (loadRest?.WP_id != null && loadRest?.IdProduct != null && loadRest?.Name != null)
          {
            sb.AppendLine($"نمونه گیر آمد با آیدی وردپرس:[{loadRest?.WP_id}][{loadRest?.IdProduct}][{loadRest.Name}] ");
            item.LocalProductGuid = loadRest.Guid;
            // The value stays Guid.Empty on this path; only item.LocalProductGuid carries the
            // result.
            return ret;
          }
        }
        #endregion

        line = 2251;
        #region create semaphore
        if (!ignoreSemaphore)
        {
          (SemaphoreSlim sem, IDisposable distinctSemaphore) vvar = (null, null);
          // The semaphore key is built from the department, SKU and name, so two orders holding
          // the same product are imported one at a time instead of creating a duplicate. A null
          // SKU is keyed as empty and a null name as "name".
          var checkSemaphoreResult = await wooInstance.Dal.Tools.CheckSemaphore($"ProductDuplicateSemaphore_{wooInstance.DepId}_{item.sku ?? ""}_{item.name ?? "name"}", line, token);
          ret.AddReturnedValue(checkSemaphoreResult);
          if (token.IsCancellationRequested || ret.HasError)
            return ret;
          vvar = checkSemaphoreResult.value;
          line = 2252;
          // Waits at most three minutes for the lock; the wait result is merged into ret, so a
          // timeout can stop the method through HasError.
          ret.AddReturnedValue(await vvar.sem.WaitAsync(TimeSpan.FromMinutes(3), token));
          // The lock handle is kept so the finally block releases it on every exit path, including
          // the early returns below.
          distinctSemaphore = vvar.distinctSemaphore;
          if (token.IsCancellationRequested || ret.HasError)
            return ret;
          sb.AppendLine("Released Locker");
        }
        #endregion
        line = 2253;
        if (wooInstance?.Instance() == null || wooInstance.connection?.IsDisposed != false) return ret.AddError("WooInstance or his connection is empty!");

        line = 226;
        //try to link local product with partner wp Product (Woo)
        #region try to find product locally where IdProduct==item.sku
        var ac_prdData = (await wooInstance.Dal.Product.GetAllByCodeAsync(wooInstance.DepId, item.sku))?.FirstOrDefault();
        ret.AddReturnedValue(ac_prdData);
        if (token.IsCancellationRequested || ret.HasError)
          return ret;
        line = 227;
        if (ac_prdData != null)
        {
          line = 228;
          wooInstance.costumeSavingQuery.AddWooOirginModel(ac_prdData, item.price);
          //the sku is defind! return it rightly!
          sb.AppendLine($"item exists localy with Name:{ac_prdData.Name} \r\n" +
                        $"Guid:{ac_prdData.Guid}.\r\n" +
                        $"sku:[{ac_prdData.IdProduct}]"
                        );
          item.LocalProductGuid = ac_prdData.Guid;
          ret.value = ac_prdData.Guid;
          return ret;
        }
        #endregion

        #region //HANDLE_SOLUTIAN
        if (EnvironmentSettings.enableMatchNameSolution)
        {
          line = 230;
          sb.AppendLine($"> LocalSearchByCodeNull-> FailureCount:{wooInstance.FailCounter}");
          sb.AppendLine($"\r\nStart Search localy with `{item.name}::{item.sku}`...");
          var searchLocalyResult = await wooInstance.Dal.Product.LoadDataAsync(wooInstance.DepId, null, token, 0, 0,
            new List<WebSearchFilterItem>
            {
              new WebSearchFilterItem{propertyName = nameof(WebProduct.Name),propertyValue = item.name,searchMode = WebSearchMode.Contains|WebSearchMode.ExactMatch},
              new WebSearchFilterItem{propertyName = nameof(WebProduct.WP_id),propertyValue = item.sku,searchMode = WebSearchMode.ExactMatch},
              new WebSearchFilterItem{propertyName = nameof(WebProduct.IdProduct),propertyValue = item.sku,searchMode = WebSearchMode.ExactMatch},
            },
            WebSearchColumnItem.AllColumns());
          ret.AddReturnedValue(searchLocalyResult);
          if (token.IsCancellationRequested || ret.HasError)
            return ret;
          // A name/SKU search is accepted only when it returns exactly one match; zero or several
          // matches fall through to import.
          if (searchLocalyResult.value?.Count == 1)
          {
            ret.AddReturnedValue(new ReturnedSaveFuncInfoWithValue<Guid>() { value = searchLocalyResult.value[0].Guid });
            if (token.IsCancellationRequested || ret.HasError)
              return ret;
            return ret;
          }
        }
        #endregion

        #region product with item.product_Id is Null
        if (!EnvironmentSettings.UseOptimizedWooProductLoader)
        {
          line = 236;
          var pq = (await wooInstance.Dal.Product.GetAllByCodeAsync(wooInstance.DepId, item.product_id.ToString()))?.FirstOrDefault();
          ret.AddReturnedValue(pq);
          if (token.IsCancellationRequested || ret.HasError)
            return ret;
          line = 237;
          if (pq != null)
          {
            item.LocalProductGuid = pq.Guid;
            sb.AppendLine($"item exists localy with Name:{pq.Name} \r\n" +
                          $"Guid:{pq.Guid}.\r\n" +
                          $"sku:[{pq.IdProduct}]");
            ret.value = pq.Guid;
            // Other lines of the same order with the same shop product get this Guid too, so each
            // product is resolved only once per order.
            foreach (var oProduct in wooInstance.orderData.oProducts)
            {
              if (pq.IdProduct == oProduct.product_id.ToString())
                oProduct.LocalProductGuid = pq.Guid;
            }
            return ret;
          }
          else
          {
            line = 239;
            var name = string.IsNullOrEmpty(item.name) ? "" : item.name.Length > 300 ? item.name.Substring(0, 300) : item.name;
            sb.AppendLine($"item with name({item.name}) sku({item.sku}) and code({item.product_id}) does not exists localy! start add new product with \r\n" +
                          $"Name:{name}.\r\n. \r\n" +
                          $"problem with WooItem.product_id. this prd_id has bugs getting value and product_id always is 0.. so we check exixts from GetById();");
          }
        }
        #endregion

        #region load category
        WebPrdGroup categoryLoad = null;
        if (!EnvironmentSettings.UseOptimizedWooProductLoader)
        {

          line = 238;
          if (reqProduct.value.categories != null && reqProduct.value.categories.Count > 0)
          {
            sb.AppendLine($"start find category for product #{item.id} in line #{line}");
            foreach (var cat in reqProduct.value.categories)
            {
              if (cat.id == 0)
                continue;
              sb.AppendLine($"try to find category in woo_mapping with Guid({cat.id})...\r\n");
              var mapping = await wooInstance.Dal.WooMapping.GetAsync(WooEntityType.ProductCategory, (int)cat.id, wooInstance.DepId);
              if (mapping == null) ret.AddError($"mapping not found by id `{cat.id}`");
              ret.AddReturnedValue(mapping);
              if (token.IsCancellationRequested || ret.HasError)
                return ret;

              if (mapping != null)
              {
                categoryLoad = await wooInstance.Dal.ProductGroup.LoadDataAsync(wooInstance.DepId, mapping.Guid, token, 1);
                ret.AddReturnedValue(categoryLoad);
                if (token.IsCancellationRequested || ret.HasError)
                  return ret;
                else if (categoryLoad == null)
                {
                  sb.AppendLine($"operation is not successfull!!!\r\n" +
                                    $"١. failure Counter:[{wooInstance.FailCounter}]s");

                  ret.AddReturnedValue(await wooInstance.Dal.WooMapping.DeleteAsync(mapping.WooEntityType, (short)mapping.DepId, mapping.Guid));
                  if (token.IsCancellationRequested || ret.HasError)
                    return ret;
                  // The reImportData flag allows one re-import of groups per instance after a
                  // broken category mapping. On the next such failure the flag is cleared instead
                  // of importing again.
                  if (!wooInstance.reImportData)
                  {
                    wooInstance.reImportData = true;
                    sb.AppendLine($"re_load product data...\r\n" +
                                      $"٢. failure Counter:[{wooInstance.FailCounter}]s");

                    ret.AddReturnedValue(await Import2Accounting_Product_Groups(sb, wooInstance));
                    if (token.IsCancellationRequested || ret.HasError)
                    {
                      wooInstance.reImportData = false;
                      return ret;
                    }
                  }
                  else wooInstance.reImportData = false;
                }
                else
                {
                  sb.AppendLine($"category exists with data:\r\n" +
                                $"{cat.name}");
                  break;
                }
              }
            }
          }
          // Shop products whose SKU is empty or has no underscore are rejected without import.
          if (string.IsNullOrEmpty(reqProduct.value.sku) || !reqProduct.value.sku.Contains("_"))
          {
            line = 240;
            sb.AppendLine($"op!...invalid product Sku! pleaseCheck;\r\n" +
                              $"{sb}\r\n" +
                              $"#### skipped ###");
            Log.Warning(sb.ToString());
            ret.AddError($"Invalid data of product name `{reqProduct.value.name}` sku `{reqProduct.value.sku}` !");
            return ret;
          }
          // The name must contain at least one Arabic-script character, or the product is
          // rejected.
          var regEx = new System.Text.RegularExpressions.Regex(@"\p{IsArabic}");
          if (!regEx.IsMatch(reqProduct.value.name))
          {
            sb.AppendLine($"op!...invalid product arabic name! pleaseCheck;\r\n" +
                              $"{sb}\r\n" +
                              $"#### skipped ###");
            Log.Warning(sb.ToString());
            ret.AddError($"Invalid data of product name `{reqProduct.value.name}` sku `{reqProduct.value.sku}` !");
            return ret;
          }
        }
        #endregion

        #region load woomoney
        var woomoneyResult = wooInstance.Dal.Settings.LoadValue(wooInstance.DepId, WpConstants.WooCurrency);
        ret.AddReturnedValue(woomoneyResult);
        if (token.IsCancellationRequested || ret.HasError)
          return ret;
        #endregion
        line = 240;
        // These checks only log what is missing; the call below still runs and dereferences
        // reqProduct.value.
        if (wooInstance?.Instance() == null)
          sb.AppendLine("wooInstance is null!");
        else if (reqProduct?.value == null)
          sb.AppendLine("reqProduct.value is null!");
        else if (categoryLoad == null)
          sb.AppendLine("categoryResult.value is null!");
        else if (woomoneyResult?.value == null)
          sb.AppendLine("woomoneyResult.value is null!");
        //#HANDLE_SOLUTIAN
        var matchPartnerProduct = EnvironmentSettings.enableAutoMatchNameSolution ? wooInstance.Instance().Product_matchNameProduct(sb, wooInstance, reqProduct.value, categoryLoad, woomoneyResult.value?.SettingValue) : reqProduct?.value;
        if (matchPartnerProduct == null)
        {
          line = 241;
          if (reqProduct == null)
            return ret.AddError($"wooIntance invalid product!\r\n" +
                                $"request[Woo].value is null");
          else
            return ret.AddError(item.name + $"::wooIntance invalid product! reqProduct is null\r\n" +
                                $"partner Product.products is null",
                                "Status_CMN_EmptyValue");
        }
        else
        {
          line = 242;
          ret.AddReturnedValue(await Import2Accounting_Product(line, sb, wooInstance, matchPartnerProduct, token));
          if (ret.HasError)
            return ret;
          line = 245;
          // The import must yield a non-empty Guid, because it is written to the order line and
          // used to match other lines.
          if (ret.value == Guid.Empty)
            return ret.AddError("ProductWooToAccounting(...) has return value is empty!!!");
          item.LocalProductGuid = ret.value;//Add Guid to the line at Sale
          line = 261;
          foreach (var oProduct in wooInstance.orderData.oProducts)
          {
            if (reqProduct?.value.id == oProduct.product_id)
              oProduct.LocalProductGuid = ret.value;
            line = 274;
          }
          wooInstance.costumeSavingQuery.AddWooOirginModel(reqProduct.value);
          sb.AppendLine($"#inserted a new Product. Arg.guid[{ret.value}] <=");
        }
      }
      catch (Exception exc)
      {
        sb.AppendLine("❌ExceptionOnFindOrImportProductAsync:" + exc.Message);
        Log.Error(exc, $"❌ExceptionOnFindOrImportProductAsync:\r\n" +
                       $" #DomainName=`{wooInstance?.HostName}`\r\n" +
                       $" #MachineName=`{Environment.MachineName}`\r\n" +
                       $" #@line=`{line}`, #WooInstance: {wooInstance}, #WooOrder: {wooInstance.orderData}, #Order.id: {orderId}, #WooOrder.item: {item}");
        ret.AddReturnedValue(exc);
      }
      finally
      {
        // Releases the duplicate-import lock however the method exits; the handle is null when
        // ignoreSemaphore was set or an early return came before it was taken.
        if (distinctSemaphore != null)
        {
          distinctSemaphore.Dispose();
          sb.AppendLine("Released Locker #DISP!");
        }
      }
      return ret;
    }
  }

}
