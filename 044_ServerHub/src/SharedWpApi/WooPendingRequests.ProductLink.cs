/*
 * Links an accounting product to an existing WooCommerce product by running up to four remote
 * searches in a fixed order and stopping at the first one whose results produce a link. The
 * searches are by Sku, by IdProduct in the same argument slot, by Name, and by IdProduct in a
 * later slot. Each non-empty result set goes to LinkAccountingProductToWpAsync, which checks the
 * local WooMapping table for each returned id and accepts, deletes or creates a mapping.
 * LinkAccountingPrdCategoryToWpAsync does similar mapping work for product categories. All three
 * methods append progress to the shared StringBuilder and fold errors and caught exceptions into a
 * ReturnedSaveFuncInfoWithValue instead of throwing.
 */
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
    /// The result's value is the linked Product, or null when no stage links anything. Each stage
    /// merges its search and link results into the same ret and returns early on HasError. A stale
    /// mapping that the linker deletes is reported as an error, so it ends the whole search instead
    /// of letting it move to the next stage.
    /// </summary>
    public static async Task<ReturnedSaveFuncInfoWithValue<Product>> LinkExistsAccountingProduct_ToWp(StringBuilder sb, WebProduct accountingProduct, WooInstance wooInstance, CancellationToken token)
    {
      var ret = new ReturnedSaveFuncInfoWithValue<Product>();
      // This check sits before the try, so the exception reaches the caller instead of being
      // captured in ret.
      if (accountingProduct == null)
        throw new NullReferenceException(nameof(accountingProduct));
      // Breadcrumb updated before each step and written to the error log in the catch. Its values
      // are markers, not ordered counts.
      int line = 0;
      try
      {
        sb.AppendLine($"LinkExistsAccountingProduct_ToWp... #DepId_{wooInstance.DepId}");
        line = 1;
        if (!string.IsNullOrEmpty(accountingProduct.Sku))
        {
          line = 2;
          // Stage one passes Sku as the second argument. Stage two reuses that slot for IdProduct,
          // and the log text labels the stages Sku and Sku-Code.
          var searchByAcSkuOnWpSku = await wooInstance.Instance().Product_GetAll(wooInstance, accountingProduct.Sku, null, null, null, sb, token);
          line = 3;
          // Merging here makes a failed query show up as HasError on ret.
          ret.AddReturnedValue(searchByAcSkuOnWpSku);
          line = 4;
          if (ret.HasError)
            return ret;
          line = 5;
          // A null or empty result set skips linking and falls through to the next stage.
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
            // A null value after linking means no candidate was accepted or newly mapped, so the
            // next stage is tried.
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
          // A null Instance() is reported through the cancellation-style error here, while later
          // stages use plain errors.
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
          // A cancellation thrown here is caught below and returned as an exception result, not
          // propagated.
          token.ThrowIfCancellationRequested();
          if (wooInstance == null)
            return ret.AddError("wooinstance is nulll!");
          if (accountingProduct==null)
            return ret.AddError("accountingProduct is null!!!!");
          if (string.IsNullOrEmpty(accountingProduct.Name))
            return ret.AddError("accountingProduct.Name is null or empty!");
          if (wooInstance.Instance() == null)
            return ret.AddError("wooInstance.Instance() is null");
          // The name stage passes an empty string in the slot the first two stages used and puts
          // Name in the next slot.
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
        // The null-conditional guards both a null wooInstance and a null Instance() before the
        // last stage.
        if (wooInstance?.Instance() == null) return ret.AddError("instance is null or disposed!");
        if (!string.IsNullOrEmpty(accountingProduct.IdProduct))
        {
          line = 10411;
          // The last stage passes IdProduct in the fourth slot with empty strings before it; its
          // log text labels this Code.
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
            // Unlike earlier stages, cancellation and connection state are checked after the
            // linker's awaited saves have run and before its result is inspected.
            token.ThrowIfCancellationRequested();
            line = 1048;
            // The expression is true when connection is null (null != false) as well as when it is
            // disposed.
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
        // The exception is logged with the breadcrumb and the accumulated sb, stored in ret via
        // AddReturnedValue, and the method then returns normally.
        sb.AppendLine($"❌ExceptionOnLinkExistsAccountingProduct_ToWp:{exc.Message}");
        Log.Error(exc, $"#Line_{line}\r\n" +
                       $"➡️ #sb: {sb}");
        ret.AddReturnedValue(exc);
      }
      return ret;
    }
    /// <summary>
    /// Maps the accounting group to each category with a positive id. If a category is already
    /// mapped to another group that no longer loads, that mapping is deleted and the category is
    /// remapped. If the other group still exists, the category is skipped. The loop never breaks,
    /// so every eligible category gets a mapping to this group and value ends as the last one
    /// saved. A category already mapped to this same Guid is saved again.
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
            if (prdCategory?.id > 0)
            {
              // Lookup is keyed by entity type, WooCommerce id and department.
              var mapping = wooInstance.Dal.WooMapping.Get(WooEntityType.ProductCategory, (int)prdCategory.id, (int)wooInstance.DepId);
              if (mapping != null && mapping.Guid != accountingPrdGroup.Guid)
              {
                var checkAccProductGroup = await wooInstance.Dal.ProductGroup.LoadDataAsync(wooInstance.DepId, mapping.Guid, default);
                if (checkAccProductGroup == null)
                {
                  sb.AppendLine($"یک دسته بندی متناظر گیر آوردم ولیکن به گروه کالای دیگری لینک شده بود.\r\n" +
                                $"PrdGroupGuid:{mapping.Guid}\r\n" +
                                $"ولیکن این گروه کالای دومی در دیتابیس هاست موجود نیست!");
                  // The log level depends on the clock: error when both the current year and month
                  // exceed fixed thresholds, warning otherwise.
                  if (DateTime.Now.Year > 2021 && DateTime.Now.Month > 2)
                    Log.Error($"این یک اکسپشن نیست ولیکن گزارش خطایی هست در سیستم.\r\n" +
                              $"{sb}");
                  else
                    Log.Warning($"این یک اکسپشن نیست ولیکن گزارش خطایی هست در سیستم.\r\n" +
                                $"{sb}");
                  // Deletion uses the other group's Guid. The category then falls through to be
                  // remapped, and a failed delete surfaces as HasError after the save below.
                  ret.AddReturnedValue(await wooInstance.Dal.WooMapping.DeleteAsync(WooEntityType.ProductCategory, wooInstance.DepId, mapping.Guid));
                }
                else
                {
                  sb.AppendLine($"یک دسته بندی متناظر گیر آوردم ولیکن به گروه کالای دیگری لینک شده بود.\r\n" +
                                $"PrdGroupGuid:{mapping.Guid}");
                  continue;
                }
              }
              // The id cast is safe from null because the enclosing check required id > 0.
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
              ret.value = prdCategory;
              sb.AppendLine($"LinkAccountingProductToWpAsync has value.\r\n" +
                            $"🔍search reasult:{ret?.value?.name}\r\n" +
                            $"id=>{ret?.value?.id}");
            }
          }
          // Reached after the loop whether or not any category was mapped.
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
    /// For each product with a positive id, the mapping state decides the outcome. A mapping to
    /// this Guid is accepted and the loop continues. A mapping to another Guid is deleted, an error
    /// is added and the loop continues. No mapping means a new one is saved, and the loop stops on
    /// success. Example: results [A mapped here, B unmapped] leave A accepted, then B mapped and
    /// returned, so both ids point at one Guid.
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
                    // Deletes by the stored mapping's type, department (cast to short) and Guid,
                    // which is the other product's Guid, not by the WooCommerce id.
                    var delResult = await wooInstance.Dal.WooMapping.DeleteAsync(mapping.WooEntityType, (short)mapping.DepId, mapping.Guid);
                    // Adding an error makes HasError true, so the caller stops searching even if a
                    // later item sets value.
                    ret.AddError(
                      $"a wrong mapping in forund! removed from table[{nameof(WooEntityType.Product)}] with `{nameof(delResult.IsSuccess)}::{delResult.IsSuccess}`. {nameof(wooInstance.DepId)}`{wooInstance.DepId}` and {nameof(Environment.MachineName)}:`{Environment.MachineName}`...",
                      nameof(LinkAccountingProductToWpAsync)
                      );
                    continue;
                  }
                  else
                  {
                    // When the other accounting product does exist, the mapping is still removed
                    // and an error recorded, exactly as in the missing case.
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
                  // The item is accepted, but scanning continues, so later items can still add
                  // errors or overwrite value.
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
                  // This is the only early exit from the loop, taken after a new mapping saves.
                  break;
                }
                else
                {
                  // A failed save only logs the mapping fields and ErrorList. ret gets no error,
                  // so the next candidate is tried and the caller sees no failure.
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
          // Also appended after a match, because both continue and break lead here.
          sb.AppendLine($"product data exists({wooProducts.Count()}).but cannot find match item.");
        }
        else
          sb.AppendLine($"wooProducts has no results!");
      }
      catch (Exception exc)
      {
        // The exception goes into ret and the error log, and the method returns the partial
        // result.
        sb.AppendLine($"❌ExceptionOnLinkPrdAsync:{exc.Message}");
        ret.AddReturnedValue(exc);
        Log.Error(exc, "");
      }
      return ret;
    }
  }

}
