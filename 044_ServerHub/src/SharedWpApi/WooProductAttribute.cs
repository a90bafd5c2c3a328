/*
 * Pushes product-attribute sync packets to a WooCommerce store and keeps the local
 * Guid-to-store-id mapping table in step with it. SendPacketAsync decodes a WebSync packet into
 * WebProductAttribute items and passes them to the list-level SaveAsync or DeleteAsync. Those loop
 * over the items, and each per-item method reads the mapping, calls the store's attribute
 * endpoint, then adds or removes the mapping row. Every list method sends a sync-done packet for
 * the partition back through the instance's connection only when no error was recorded. Parallel
 * overloads handle WebPrdVahed items, which are stored as attributes under the Vahed mapping type.
 */
using Nito.AsyncEx;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using SharedWpApi;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using WooCommerceNET;
using WooCommerceNET.WooCommerce.v3;

namespace SharedWpApi
{
    /// <summary>
    /// Holds only static methods; all state comes from the WooInstance passed in: the store client,
    /// the data access layer, the connection and DepId.
    /// </summary>
    public class WooProductAttribute
    {
        /// <summary>
        /// Handles one packet. Only PacketType.WebSync is acted on; other types return without
        /// doing any work. The callees get a fixed retry value of 5. Exceptions are logged with the
        /// DepId and swallowed, so the caller never sees a failure.
        /// </summary>
        public static async Task SendPacketAsync(Packet packet, WooInstance wooInstance, CancellationToken token, PacketType packetType, short tryCount = 2)
        {
            // The monitor scope lasts until the method returns, so it spans both the save and the
            // delete calls.
            using var monitor = new JaegerMonitor();
            try
            {
                if (packetType == PacketType.WebSync)
                {
                    // A null or empty list from the JSON leaves the method with nothing to do.
                    var items = Json.FromJson<List<WebProductAttribute>>(packet.PacketContents);
                    if (items != null && items.Any())
                    {
                        // PacketActions is cast to the attribute action enum; a value matching
                        // none of the four cases falls through the switch and nothing is sent.
                        var Actions = (WebProductAttributeActions)packet.PacketActions;
                        switch (Actions)
                        {
                            case WebProductAttributeActions.Add:
                            case WebProductAttributeActions.Edit:
                                {
                                    // On Add or Edit the batch is split by Status: active items
                                    // are saved and inactive ones are deleted. Saving runs first,
                                    // and the delete runs only if the save reported no
                                    // error.
                                    var saveResult = await SaveAsync(items.Where(w => w.Status).ToList(), wooInstance, packet.PartitionId, token, 5);
                                    // The list SaveAsync logs a thrown exception without adding it
                                    // to its result, so that kind of failure leaves HasError false
                                    // and the delete still runs.
                                    if (!saveResult.HasError)
                                        await DeleteAsync(items.Where(w => w.Status == false).ToList(), wooInstance, packet.PartitionId, token, 5);
                                }
                                break;
                            case WebProductAttributeActions.Delete:
                            // GetLog is handled the same way as Delete: the whole batch, active or
                            // not, is removed from the store.
                            case WebProductAttributeActions.GetLog:
                                {
                                    await DeleteAsync(items, wooInstance, packet.PartitionId, token, 5);

                                }
                                break;
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"depId:{wooInstance.DepId}");
            }


        }
        /// <summary>
        /// Deletes each attribute in order and merges the per-item results into one
        /// ReturnedSaveFuncInfo. The first item that reports an error ends the loop, and the
        /// sync-done packet is then not sent. A null list returns an empty result and sends
        /// nothing, while an empty list skips the loop and still sends sync-done.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> DeleteAsync(List<WebProductAttribute> items, WooInstance wooInstance, int partitionId,
          CancellationToken token, int tryCount)
        {
            // The StringBuilder is only handed to RecievePacketAndParse; its contents are not read
            // here afterwards.
            StringBuilder sb = new StringBuilder();
            if (items == null)
                return new ReturnedSaveFuncInfo();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                foreach (var item in items)
                {
                    // Checked before each item, so a cancellation lands in the
                    // OperationCanceledException handler below and is returned as a value instead
                    // of being thrown.
                    token.ThrowIfCancellationRequested();
                    ret.AddReturnedValue(await DeleteAsync(item, wooInstance, token, tryCount));
                    if (ret.HasError)
                        return ret;
                }

                // The sync-done packet is tagged EntityPart.WebPrdIranCode with the packet's
                // partition id, the same part the attribute save list uses.
                var pk = Sync.GenerateSyncDone(EntityPart.WebPrdIranCode, partitionId);

                // The packet is fed back through the connection's own receive-and-parse path,
                // reusing its context, Guid and Ip.
                await wooInstance.connection.RecievePacketAndParse(pk, wooInstance.connection.Context, wooInstance.connection.Guid,
                                                           wooInstance.connection.Ip, sb);
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"depId:{wooInstance.DepId}");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Deletes one attribute. It looks up the store id mapped to the item's Guid and DepId,
        /// deletes that id in the store, and removes the mapping row only on success, so a failed
        /// store delete keeps the mapping. An item with no mapping makes no store call and returns
        /// an empty result.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> DeleteAsync(WebProductAttribute item, WooInstance wooInstance, CancellationToken token, int tryCount)
        {
            if (item == null)
                return new ReturnedSaveFuncInfo();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                var res = wooInstance.Dal.WooMapping.Get(WooEntityType.ProductAttribute, item.Guid, wooInstance.DepId);

                token.ThrowIfCancellationRequested();
                if (res != null)
                {
                    // An error reported by the store is returned, not thrown, so it does not go
                    // through the retry path below.
                    var deleteResult = await wooInstance.Instance().Attribute_Delete(wooInstance, res.Id, token: token);
                    if (deleteResult.HasError)
                        ret.AddReturnedValue(ReturnedState.Error, deleteResult.ErrorMessage);
                    else
                        await wooInstance.Dal.WooMapping.DeleteAsync(WooEntityType.ProductAttribute, wooInstance.DepId, res.Id);

                }

            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                // Thrown exceptions are retried by recursion with tryCount-1; the value 5 from
                // SendPacketAsync allows up to six attempts. A message that contains the 508
                // resource-limit text (case-insensitive) waits 120 s, any other waits 60 s. Only
                // when the retries run out is the error logged with the item JSON and returned.
                if (tryCount > 0)
                {
                    if (ex.Message.ToLower().Contains("508 Resource Limit Is Reached".ToLower()))
                        await Task.Delay(120000);
                    else
                        await Task.Delay(60000);
                    return await DeleteAsync(item, wooInstance, token, tryCount - 1);
                }
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"DepId:{wooInstance.DepId}, Item:{Json.ToStringJson(item, false)}");
                ret.AddReturnedValue(ex);
            }


            return ret;

        }

        /// <summary>
        /// Vahed counterpart of the list delete, with the same stop-at-first-error loop and
        /// sync-done rule, but the sync-done packet carries EntityPart.WebPrdVahed. tryCount
        /// defaults to 2 and is passed unchanged to each item.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> DeleteAsync(List<WebPrdVahed> items, WooInstance wooInstance, int partitionId,
           CancellationToken token = default, short tryCount = 2)
        {
            StringBuilder sb = new StringBuilder();
            if (items == null)
                return new ReturnedSaveFuncInfo();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                foreach (var item in items)
                {
                    token.ThrowIfCancellationRequested();
                    ret.AddReturnedValue(await DeleteAsync(item, wooInstance, token, tryCount));
                    if (ret.HasError)
                        return ret;
                }
                var pk = Sync.GenerateSyncDone(EntityPart.WebPrdVahed, partitionId);

                await wooInstance.connection.RecievePacketAndParse(pk, wooInstance.connection.Context, wooInstance.connection.Guid,
                                                           wooInstance.connection.Ip, sb);
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"depId:{wooInstance.DepId}");
                ret.AddReturnedValue(ex);
            }
            return ret;
        }

        /// <summary>
        /// Same flow as the attribute item delete, but the mapping is looked up and removed under
        /// WooEntityType.Vahed while the store call is Attribute_Delete.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> DeleteAsync(WebPrdVahed item, WooInstance wooInstance, CancellationToken token, short tryCount)
        {
            if (item == null)
                return new ReturnedSaveFuncInfo();
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            try
            {
                var res = wooInstance.Dal.WooMapping.Get(WooEntityType.Vahed, item.Guid, wooInstance.DepId);

                token.ThrowIfCancellationRequested();
                if (res != null)
                {
                    var deleteResult = await wooInstance.Instance().Attribute_Delete(wooInstance, res.Id, token: token);
                    
                    if (deleteResult.HasError)
                        ret.AddReturnedValue(ReturnedState.Error, deleteResult.ErrorMessage);
                    else
                        await wooInstance.Dal.WooMapping.DeleteAsync(WooEntityType.Vahed, wooInstance.DepId, res.Id);

                }

            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                // The default tryCount of 2 gives up to three attempts, with the same 120 s or 60
                // s waits as the attribute delete. The decrement is cast back to short because
                // short arithmetic yields int.
                if (tryCount > 0)
                {
                    if (ex.Message.ToLower().Contains("508 Resource Limit Is Reached".ToLower()))
                        await Task.Delay(120000);
                    else
                        await Task.Delay(60000);
                    return await DeleteAsync(item, wooInstance, token, (short)(tryCount - 1));
                }
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"DepId:{wooInstance.DepId}, Item:{Json.ToStringJson(item, false)}");
                ret.AddReturnedValue(ex);
            }


            return ret;

        }
        /// <summary>
        /// Saves Vahed items one by one through SaveItemAsync and returns at the first error;
        /// sync-done for WebPrdVahed is sent only after every item saved. A null list returns an
        /// empty result, while an empty list still sends sync-done.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> SaveAsync(List<WebPrdVahed> items, WooInstance wooInstance, int partitionId,
            CancellationToken token = default, short tryCount = 2)
        {
            StringBuilder sb = new StringBuilder();
            using var monitor = new JaegerMonitor();
            if (items == null)
                return new ReturnedSaveFuncInfo();
            var ret = new ReturnedSaveFuncInfo();
            try
            {
                token.ThrowIfCancellationRequested();
                foreach (var prd in items)
                {
                    token.ThrowIfCancellationRequested();
                    // Each item is saved with a retry count of 2.
                    ret.AddReturnedValue(await SaveItemAsync(prd, wooInstance, token, 2));
                    if (ret.HasError)
                        return ret;
                }
                if (!ret.HasError)
                {
                    var pk = Sync.GenerateSyncDone(EntityPart.WebPrdVahed, partitionId);

                    await wooInstance.connection.RecievePacketAndParse(pk, wooInstance.connection.Context, wooInstance.connection.Guid,
                                                               wooInstance.connection.Ip, sb);

                }
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"depId:{wooInstance.DepId}");
                ret.AddReturnedValue(ex);
            }
            return ret;

        }
        /// <summary>
        /// Saves attribute items after dropping duplicates by Name, keeping the first occurrence,
        /// so two items with the same name yield one store attribute mapped to the first item's
        /// Guid. Unlike the delete loop, an error on one item does not stop the rest; sync-done is
        /// sent only if none reported an error.
        /// </summary>
        private static async Task<ReturnedSaveFuncInfo> SaveAsync(List<WebProductAttribute> items, WooInstance wooInstance, int partitionId,
           CancellationToken token, int retryCount)
        {

            StringBuilder sb = new StringBuilder();
            using var monitor = new JaegerMonitor();
            var ret = new ReturnedSaveFuncInfo();
            if (items == null || !items.Any())
                return ret;

            try
            {
                items = items.DistinctBy(d=>d.Name).ToList();
                foreach (var item in items)
                {
                    // Cancellation is polled rather than thrown; the method returns what was
                    // gathered so far plus a cancellation error.
                    if (token.IsCancellationRequested)
                        return ret.AddErrorTokenIsCancelled();

                    ret.AddReturnedValue(await SaveAsync(item.Name, item.Guid, wooInstance, token));
                }
                if (!ret.HasError)
                {
                    var pk = Sync.GenerateSyncDone(EntityPart.WebPrdIranCode, partitionId);

                    await wooInstance.connection.RecievePacketAndParse(pk, wooInstance.connection.Context, wooInstance.connection.Guid,
                                                               wooInstance.connection.Ip, sb);

                }


            }
            catch (Exception ex)
            {
                // The exception is logged without the DepId and is not added to ret, so the
                // caller's result shows no error from it.
                WebErrorLog.ErrorLogInstance.StartLog(ex);
            }
            return ret;

        }

        /// <summary>
        /// Creates or updates one select-type store attribute for name. A mapping for itemGuid
        /// under ProductAttribute with a positive Id selects the update path. Otherwise the
        /// attribute is added and, on success, a new mapping row stores the id the store assigned.
        /// A null or empty name returns an empty result without any call.
        /// </summary>
        public static async Task<ReturnedSaveFuncInfo> SaveAsync(string name, Guid itemGuid, WooInstance wooInstance, CancellationToken token)
        {

            using var monitor = new JaegerMonitor();

            var ret = new ReturnedSaveFuncInfo();
            if (string.IsNullOrEmpty(name))
                return ret;
            try
            {
                var mapp = wooInstance.Dal.WooMapping.Get(WooEntityType.ProductAttribute, itemGuid, wooInstance.DepId);
                // id stays 0 when there is no mapping, and the slug comes from GenerateSlug, so
                // characters it does not list become dashes.
                ProductAttribute wooPrd = new ProductAttribute
                {
                    id = (uint)(mapp?.Id ?? 0),
                    name = name,
                    slug = GenerateSlug(name),
                    type = "select",
                     has_archives=true,
                    order_by = "menu_order"
                };
                WooResult<ProductAttribute> wooSaveResult;
                    // mapp.Id is only dereferenced on this branch, where the condition guarantees
                    // mapp is not null.
                    if ((mapp?.Id ?? 0) > 0)
                        wooSaveResult = await wooInstance.Instance().Attribute_Update(wooInstance, WooEntityType.ProductAttribute, mapp.Id, itemGuid,
                                     wooPrd, token);

                    else
                    {
                        wooSaveResult = await wooInstance.Instance().Attribute_Add(wooInstance, WooEntityType.ProductAttribute, wooPrd, itemGuid,
                            token);
                        // The mapping is saved only after a successful add; the store's uint id is
                        // cast to int for the mapping row.
                        if (!wooSaveResult.HasError)
                            await wooInstance.Dal.WooMapping.SaveAsync(new WebWooMapping
                            {
                                Id = (int)wooSaveResult.value.id.Value,
                                Guid = itemGuid,
                                WooEntityType = WooEntityType.ProductAttribute,
                                DepId = wooInstance.DepId
                            });
                    }



                    // The error text joins the exception message and ErrorMessage with "//";
                    // either part may be empty.
                    if (wooSaveResult.HasError)
                        ret.AddReturnedValue(ReturnedState.Error, wooSaveResult.exception?.message + "//" + wooSaveResult.ErrorMessage);

                
            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                // No retry happens here, unlike in the item deletes; the exception is logged with
                // the name, entity type and Guid, and then returned.
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"DepId:{wooInstance.DepId}, Item name:{name}, " +
                    $"wooEntityType:{WooEntityType.ProductAttribute}, Guid:{itemGuid}");
                ret.AddReturnedValue(ex);
            }


            return ret;
        }
        /// <summary>
        /// Builds the slug one character at a time through ReplaceChar, so it grows longer than the
        /// name wherever a letter maps to two characters. Example: "Red 1" becomes "----1", because
        /// the Latin letters fall to the default dash, the space gives a dash and the digit 1 maps
        /// to itself. The only caller has already rejected null or empty names.
        /// </summary>
        private static string GenerateSlug(string name)
        {
      var text = "";
      
      var chars = name.ToArray();
      foreach (var item in chars)
      {
        text += ReplaceChar(item);
      }
      return text;
        }

      /// <summary>
      /// Maps each digit to itself and each listed Persian letter to a fixed Latin sequence; a
      /// space and every other character, including Latin letters and punctuation, become "-".
      /// Several letters share an output, such as "s", while others get suffixed or upper-case
      /// forms such as "Z1", "Z2" and "T", so a slug cannot be turned back into the name.
      /// </summary>
      private static string ReplaceChar(char item)
      {
        switch (item)
        {
          case '1':
            return "1";
          case '2':
            return "2";
          case '3':
            return "3";
          case '4':
            return "4";
          case '5':
            return "5";
          case '6':
            return "6";
          case '7':
            return "7";
          case '8':
            return "8";
          case '9':
            return "9";
          case '0':
            return "0";

          case 'ض':
            return "z";
          case 'ص':
            return "s";
          case 'ث':
            return "s";
          case 'ق':
            return "gh";
          case 'ف':
            return "f";
          case 'غ':
            return "gh";
          case 'ع':
            return "e";
          case 'ه':
            return "h";
          case 'خ':
            return "kh";
          case 'ح':
            return "h";
          case 'ج':
            return "j";
          case 'چ':
            return "ch";
          case 'ش':
            return "sh";
          case 'س':
            return "s";
          case 'ی':
            return "e";
          case 'ب':
            return "b";
          case 'ل':
            return "l";
          case 'ا':
            return "a";
          case 'ت':
            return "t";

          case 'ن':
            return "n";
          case 'م':
            return "m";
          case 'ک':
            return "k";
          case 'گ':
            return "g";
          case 'ظ':
            return "Z";
          case 'ط':
            return "T";
          case 'ژ':
            return "zh";
          case 'ز':
            return "Z1";
          case 'ر':
            return "r";
          case 'ذ':
            return "Z2";
          case 'د':
            return "d";

          case 'پ':
            return "p";
          case 'و':
            return "v";
          case ' ':
            return "-";


          default:
            return "-";
        }


      }

      /// <summary>
      /// Creates or updates one Vahed as a select-type store attribute. It uses the same
      /// add-or-update and mapping logic as the named SaveAsync, but under WooEntityType.Vahed, and
      /// its slug only turns spaces into dashes. A null item or empty name returns an empty result.
      /// </summary>
      private static async Task<ReturnedSaveFuncInfo> SaveItemAsync(WebPrdVahed vahed, WooInstance wooInstance, CancellationToken token,
            short tryCount = 2)
        {
            ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
            if (vahed == null || string.IsNullOrEmpty(vahed.Name))
                return ret;
            try
            {
                var mapp = wooInstance.Dal.WooMapping.Get(WooEntityType.Vahed, vahed.Guid, wooInstance.DepId);
                // These cancellation checks, before the attribute is built and before the store
                // call, raise OperationCanceledException, which is returned and never retried.
                token.ThrowIfCancellationRequested();
                ProductAttribute wooPrd = new ProductAttribute
                {
                    id = (uint)(mapp?.Id ?? 0),
                    name = vahed.Name,
                    slug = vahed.Name.Replace(' ', '-'),
                    type = "select",
                    has_archives = true,
                    order_by = "menu_order"
                };
                token.ThrowIfCancellationRequested();
                WooResult<ProductAttribute> wooSaveResult;
                    if ((mapp?.Id ?? 0) > 0)
                        wooSaveResult = await wooInstance.Instance().Attribute_Update(wooInstance, WooEntityType.Vahed, mapp.Id, vahed.Guid,
                                     wooPrd, token);

                    else
                    {
                        wooSaveResult = await wooInstance.Instance().Attribute_Add(wooInstance, WooEntityType.Vahed, wooPrd, vahed.Guid, token);
                        if (!wooSaveResult.HasError)
                            await wooInstance.Dal.WooMapping.SaveAsync(new WebWooMapping
                            {
                                Id = (int)wooSaveResult.value.id.Value,
                                Guid = vahed.Guid,
                                WooEntityType = WooEntityType.Vahed,
                                DepId = wooInstance.DepId
                            });
                    }

                    if (wooSaveResult.HasError)
                        ret.AddReturnedValue(ReturnedState.Error, wooSaveResult.exception?.message + "//" + wooSaveResult.ErrorMessage);


            }
            catch (OperationCanceledException ex)
            {
                ret.AddReturnedValue(ex);
            }
            catch (Exception ex)
            {
                // Thrown exceptions are retried with tryCount-1 after a 60 s wait in both
                // branches; the default of 2 allows three attempts before the error is logged and
                // returned.
                if (tryCount > 0)
                {
                    if (ex.Message.ToLower().Contains("508 Resource Limit Is Reached".ToLower()))
                        await Task.Delay(60000);
                    else
                        await Task.Delay(60000);
                    return await SaveItemAsync(vahed, wooInstance, token, (short)(tryCount - 1));
                }
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"DepId:{wooInstance.DepId}, Item:{Json.ToStringJson(vahed, false)}");
                ret.AddReturnedValue(ex);
            }


            return ret;
        }

        /// <summary>
        /// Fetches one store attribute by id and returns its value. Failures are logged with the
        /// DepId and rethrown, so unlike the save and delete methods the caller must handle them.
        /// </summary>
        private static async Task<ProductAttribute> GetAsync(WooInstance wooInstance, int id, CancellationToken token)
        {
            using var monitor = new JaegerMonitor();
            try
            {
                var res = await wooInstance.Instance().Attribute_Get(wooInstance,id, token:token);
                return res.value;

            }
            catch (Exception ex)
            {
                WebErrorLog.ErrorLogInstance.StartLog(ex, $"depId:{wooInstance.DepId}");
                throw;
            }

        }
    }
}
