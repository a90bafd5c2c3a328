/*
 * Wraps WooCommerce REST calls for fetching and updating customers, adding order notes and listing
 * orders, each returning a WooResult bound to the WooInstance rather than throwing. Each method
 * appends a marker to the caller's StringBuilder trace, checks cancellation and calls the shared
 * `instance` client. Failures go through one pattern: cancellation is rethrown, a busy server is
 * recorded in the result and only warned about, and anything else is recorded and logged. Customer
 * reads and updates share WooApiCache, keyed by department id and customer id. Updates are
 * serialized through the instance's semaphore.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Models;
using Serilog;
using WooCommerceNET.WooCommerce.v3;
namespace SharedWpApi
{
    public partial class CustomWCObject 
    {

        #region Customer

        /// <summary>
        /// Reads the cache first and calls the API only on a miss. A result is cached only when
        /// FixCustomer returns non-null, and cancellation is the only exception that reaches the
        /// caller.
        /// </summary>
        public async Task<WooResult<Customer>> GetCustomerByIdAsync(WooInstance wooInstance, int id, Dictionary<string, string> dic, CancellationToken token, StringBuilder sb)
        {
            WooResult<Customer> ret = new WooResult<Customer>(wooInstance);
            // A missing instance gives -1, which is then used both as the cache key and in the log
            // text.
            var depId = wooInstance?.DepId ?? -1;
            // Records the last step reached, so the error log can show where the failure happened.
            int line = 0;
            try
            {
                sb.AppendLine($"🔍#GetCustomerById:{id}");
                line = 1;
                // The API gets a copy rather than the caller's dictionary, and a null dic stays
                // null.
                Dictionary<string, string> dicNew = dic?.CloneDictionary();
                line = 20;
                // A null instance or null connection also counts as disposed. The exception is
                // caught below and ends up in the result.
                if (wooInstance?.connection?.IsDisposed ?? true)
                    throw new ObjectDisposedException($"connection is disposed");
                line = 25;
                token.ThrowIfCancellationRequested();
                // On a cache hit the method returns without an API call, though the trace line has
                // already been appended.
                if (WooApiCache.TryGet<Customer>(depId, WooCacheEntity.Customer, id, out var customer))
                {
                    ret.value = customer;
                    return ret;
                }

                line = 300;
                Customer cus = await instance.Customer.Get(id, dicNew);
                line = 301;
                // Both the stored and the cached value are FixCustomer's output, not the raw
                // response.
                ret.value = FixCustomer(cus);
                line = 35;
                // Turning a null into an exception sends it through the catch block, and the
                // message carries the trace and the instance state.
                if (ret.value == null)
                    throw new NullReferenceException(
                        $"ret.value is null!!\r\n" +
                        $"#DepId_{depId}\r\n" +
                        $"#CusId:{id}\r\n" +
                        $"#GottenCusIdFromWp:{cus?.id ?? -1}\r\n" +
                        $"sb:{sb}\r\n" +
                        $"WooInstance is null:{wooInstance == null}\r\n" +
                        $"WooInstance.Instance() is null:{wooInstance?.Instance() == null}");
                // Reached only with a non-null value, so this path never caches null.
                WooApiCache.Set(depId, WooCacheEntity.Customer, id, ret.value);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                // Errors from a busy server are returned with the exception and only warned about.
                // They skip HandleInvalidId.
                bool is_server_busy = await IsServerBusyAsync(ex, wooInstance, token);
                if (is_server_busy)
                {
                    ret.AddReturnedValue(ex);
                    Log.Warning(ex, "");
                    return ret;
                }
                // Whatever HandleInvalidId returns decides HasError. When it leaves no error, the
                // failure is logged as a warning instead of an error.
                ret.AddReturnedValue(WooUtility.HandleInvalidId(ex));
                if (ret.HasError)
                    Log.Error(ex, $"error in wordpress customer_getasync.\n" +
                        $"depId:{depId}\n" +
                        $"Line:{line}\n" +
                        $"Id:{id}\r\n" +
                        $"#Line_{line}");
                else
                    Log.Warning(ex, $"error in wordpress customer_getasync.\n" +
                        $"depId:{depId}\n" +
                        $"Line:{line}\n" +
                        $"Id:{id}\r\n" +
                        $"#Line_{line}");
            }
            return ret;

        }
        /// <summary>
        /// Prepares the item with its guid metadata, sends it while holding the instance semaphore,
        /// and caches the server's reply. Errors follow the same busy/error split as the get.
        /// </summary>
        public async Task<WooResult<Customer>> UpdateCustomerAsync(WooInstance wooInstance, long id, Guid guid, Customer item, Dictionary<string, string> dic, long crcFields, long crcPicFace, long crcPicSign, StringBuilder sb, CancellationToken token)
        {
            WooResult<Customer> ret = new WooResult<Customer>(wooInstance);
            var depId = wooInstance?.DepId ?? -1;
            try
            {
                // The customer's guid meta field is put last before sending (FixCustomer).
                FixCustomer(item);
                sb.AppendLine($"✏️#UpdateCustomer:{id}");
                // The item's metadata list is replaced by the one returned with the guid entry
                // filled in.
                item.meta_data = WooUtility.FilleGuidMetaData<WooCommerceNET.WooCommerce.v2.CustomerMeta>(sb, item.meta_data, guid);

                Dictionary<string, string> dicNew = dic?.CloneDictionary();
                if (wooInstance?.connection?.IsDisposed ?? true)
                    throw new ObjectDisposedException($"connection is disposed");
                token.ThrowIfCancellationRequested();
                // wooInstance is non-null here because the disposed check would have thrown. The
                // wait lasts up to 3 * 60000 = 180000 ms and can be cancelled by the token, and
                // the using block releases the guard even when the update throws.
                using (SemaphoreUtil sem203 = await PacketParser.Utilities.GaurdAsync(wooInstance.SemaphoreSlime, true, "Customer_Update", 3 * 60000, token))
                {
                    token.ThrowIfCancellationRequested();
                    // The client takes an int id, so the long id is cast.
                    var cus_ret = await instance.Customer.Update((int)id, item, dicNew);
                    ret.value = FixCustomer(cus_ret);
                    token.ThrowIfCancellationRequested();
                    if (ret.value == null)
                        throw new NullReferenceException($"ret.value");
                    // The cache receives the customer the server returned, not the item that was
                    // sent.
                    WooApiCache.Set(depId: wooInstance.DepId, WooCacheEntity.Customer, id, ret.value);
                }
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                bool is_server_busy = await IsServerBusyAsync(ex, wooInstance, token);
                if (is_server_busy)
                {
                    ret.AddReturnedValue(ex);
                    Log.Warning(ex, "");
                    return ret;
                }
                // Unlike the get, the exception is not passed through HandleInvalidId, so every
                // non-busy failure is logged as an error.
                ret.AddReturnedValue(ex);
                // Serilog fills the depId, id and sb placeholders from the trailing arguments. The
                // item is serialized with empty strings written as null.
                Log.Error(ex, "❌error in wordpress customer_update.\n" +
                    "🏦Dep:{@depId}\n" +
                    "🔑id:{@id}\n" +
                    "➡️sb:{@sb}\n" +
                    "⭐️data: " + PacketParser.Json.ToStringJson(item, string_empty_to_null: true),
                    depId, id, sb.ToString());
            }
            return ret;

        }
        #endregion Customer

        #region Order Note
        /// <summary>
        /// Unlike the customer methods, this has no disposed-connection check and no cache, and it
        /// passes dic to the client unchanged. The caller string is used only in log messages.
        /// </summary>
        public async Task<WooResult<OrderNote>> AddOrderNoteAsync(WooInstance wooInstance, int orderId, OrderNote note, Dictionary<string, string> dic, StringBuilder sb, CancellationToken token, string caller)
        {
            WooResult<OrderNote> ret = new WooResult<OrderNote>(wooInstance);
            var depId = wooInstance?.DepId ?? -1;
            int line = 0;
            try
            {
                sb.AppendLine($"➕ #AddOrderNote");
                token.ThrowIfCancellationRequested();
                line = 4;


                token.ThrowIfCancellationRequested();
                OrderNote on = await instance.Order.Notes.Add(note, orderId, dic);
                ret.value = on;
                // A null reply is treated as a failure and recorded through the catch block.
                if (ret.value == null)
                    throw new NullReferenceException($"ret.value");
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                bool is_server_busy = await IsServerBusyAsync(ex, wooInstance, token);
                if (is_server_busy)
                {
                    ret.AddReturnedValue(ex);
                    Log.Warning(ex, "");
                    return ret;
                }
                // As in the customer get, HandleInvalidId decides whether this is logged as an
                // error or a warning. The note is serialized with empty strings kept as they are.
                ret.AddReturnedValue(WooUtility.HandleInvalidId(ex));
                if (ret.HasError)
                    Log.Error(ex, $"Line:{line}//depId:{depId}//Caller:{caller}//Data:{PacketParser.Json.ToStringJson(note, string_empty_to_null: false)}");
                else
                    Log.Warning(ex, $"Line:{line}//depId:{depId}//Caller:{caller}//Data:{PacketParser.Json.ToStringJson(note, string_empty_to_null: false)}");
            }
            return ret;
        }


        #endregion Order Note

        #region Custom Orders

        /// <summary>
        /// Fetches a list of orders with the query parameters in dic. The result is not cached.
        /// </summary>
        private async Task<WooResult<List<Order>>> Wp_CustomOrders_GetAllAsync(WooInstance wooInstance, Dictionary<string, string> dic, CancellationToken token)
        {
            WooResult<List<Order>> ret = new WooResult<List<Order>>(wooInstance);
            var depId = wooInstance?.DepId ?? -1;
            string hostName = wooInstance?.HostName ?? "";
            int line = 0;
            try
            {
                Dictionary<string, string> dicNew = dic?.CloneDictionary();
                if (wooInstance?.connection?.IsDisposed ?? true)
                    throw new ObjectDisposedException($"connection is disposed");
                line = 1;
                token.ThrowIfCancellationRequested();
                line = 2;
                line = 5;

                ret.value = await instance.Order.GetAll(dic);
            }
            catch (OperationCanceledException) { throw; }
            catch (Exception ex)
            {
                bool is_server_busy = await IsServerBusyAsync(ex, wooInstance, token);
                if (is_server_busy)
                {
                    ret.AddReturnedValue(ex);
                    Log.Warning(ex, "");
                    return ret;
                }
                ret.AddReturnedValue(ex);
                // Hostname and disposal state are logged so that a dropped connection can be told
                // apart from an API failure.
                Log.Error(ex, $"Line:{line}\r\n" +
                    $"HostName:{hostName}\r\n" +
                $"DepId:{wooInstance?.DepId ?? -1}\r\n" +
                $"IsDisposed:{wooInstance?.connection?.IsDisposed ?? true}\r\n" +
                $"#DepId_{depId}");
            }
            // On any non-cancellation failure, value is left unset and the exception is carried in
            // the result.
            return ret;

        }

        #endregion Custom Orders
    }

}
