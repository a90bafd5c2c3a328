/*
 * Wraps the WooCommerce customer list and delete calls for one shop instance and returns each
 * outcome in a WooResult instead of throwing. Each method treats a missing or disposed connection
 * as a failure, checks the cancellation token before the remote call, and rethrows cancellation
 * unchanged. Other exceptions are stored in the result. They are logged as a warning when
 * IsServerBusyAsync reports a busy server, and otherwise mostly as an error along with the local
 * line counter. Delete also holds the instance's semaphore around the remote call, drops the
 * cached customer, and removes the local mapping record.
 */
using Nito.AsyncEx;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using StackExchange.Redis;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
using WooCommerceNET.Base;
using WooCommerceNET.WooCommerce.v3;
using static PacketParser.Globals;
namespace SharedWpApi
{
    public partial class CustomWCObject
    {
        /// <summary>
        /// Fetches customers using the caller's query parameters; the dictionary may be null, and a
        /// null dictionary stays null when cloned.
        /// </summary>
        public async Task<WooResult<List<Customer>>> Customer_GetAll(WooInstance wooInstance, CancellationToken token, Dictionary<string, string> dic)
        {
            // depId falls back to -1 when wooInstance is null, so the log call in the catch block
            // still has a value.
            short depId = wooInstance?.DepId ?? -1;
            var ret = new WooResult<List<Customer>>(wooInstance);
            // line is raised as steps complete and is logged on failure to show how far the method
            // got.
            var line = 0;
            try
            {
                var clone = dic == null ? null : Utilities.CloneDictionary(dic);
                // Through ?? true, a null wooInstance or null connection counts as disposed, and
                // the exception lands in the general catch below.
                if (wooInstance?.connection?.IsDisposed ?? true)
                    throw new ObjectDisposedException("connection is disposed");
                token.ThrowIfCancellationRequested();
                line = 1;
                line = 2;
                ret.value = await instance.Customer.GetAll(clone);
                token.ThrowIfCancellationRequested();
                line = 3;
                // ToList forces the deferred Select to run, so FixCustomer is called on each
                // returned customer.
                ret.value?.Select((p) => FixCustomer(p, false)).ToList();
                clone = null;
            }
            catch (OperationCanceledException)
            {
                // Cancellation reaches the caller instead of being stored in the result.
                throw;
            }
            catch (Exception ex)
            {
                // A busy server returns early with only a warning; any other failure is stored and
                // logged as an error with depId and line.
                if (await IsServerBusyAsync(ex, wooInstance, token))
                {
                    ret.AddReturnedValue(ex);
                    Log.Warning(ex, "");
                    return ret;
                }
                else
                {
                    ret.AddReturnedValue(ex);
                    Log.Error(ex, "error in wordpress customer_getall. Dep: {@depId}, line: {@line}", depId, line);
                }
            }
            return ret;
        }
        /// <summary>
        /// Searches customers by user name and/or email, writes a trace of the filters into sb, and
        /// can narrow the result to one customer guid.
        /// </summary>
        public async Task<WooResult<List<Customer>>> Customer_GetAllByUserName_Or_EMail(WooInstance wooInstance, string userName, string eMail, Guid? cusGuid,StringBuilder sb, CancellationToken token)
        {
            short depId = wooInstance?.DepId ?? -1;
            var ret = new WooResult<List<Customer>>(wooInstance);
            var line = 0;
            try
            {
                sb.AppendLine($"🔍#GetAllCustomer\r\nUserName:{userName}\r\nEmail:{eMail}");
                if (wooInstance?.connection?.IsDisposed ?? true)
                    throw new ObjectDisposedException("connection is disposed");
                var dic = new Dictionary<string, string>();
                line = 1;
                // A single request returns at most 100 customers, and role all asks for customers
                // of every role.
                dic.Add("per_page", "100");
                dic.Add("role", "all");
                // Each filter is added only when its value is non-empty; with both empty, the
                // request lists customers unfiltered, up to the page size.
                if (!string.IsNullOrEmpty(userName))
                {
                    sb.AppendLine($"added filter by userName:({userName})");
                    dic.Add("search", HttpUtility.UrlEncode(userName));
                }
                else
                    sb.AppendLine($"userName is empty so no filter by userName.");
                if (!string.IsNullOrEmpty(eMail))
                {
                    sb.AppendLine($"added filter by Email:({eMail})");
                    dic.Add("email", HttpUtility.UrlEncode(eMail));
                }
                else
                    sb.AppendLine($"email is empty so no filter by email.");
                if (dic != null)
                {
                    foreach (var a in dic.Keys)
                    {
                        dic.TryGetValue(a, out var xx);
                        sb.AppendLine($"dic key:{a}-Value:({xx})");
                    }
                }
                token.ThrowIfCancellationRequested();
                line = 3;
                ret.value = await instance.Customer.GetAll(dic);
                ret.value?.Select((p) => FixCustomer(p, false)).ToList();
                line = 4;
                // Because of (cusGuid ?? Guid.Empty), a null guid and an empty guid both skip the
                // narrowing. For example, three email matches where one username parses to cusGuid
                // leave a single customer.
                if (ret?.value?.Any() == true && (cusGuid ?? Guid.Empty) != Guid.Empty)
                {
                    // Runs only when the search returned customers; the result is narrowed to
                    // those whose username matches the given guid.
                    ret.value = ret.value.Where((x) => Guid.TryParse(x.username, out var g) && g == cusGuid).ToList();
                }
                dic = null;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                sb.AppendLine($"❌ExceptionOnGetFromWp:{ex.Message}");
                if (await IsServerBusyAsync(ex, wooInstance, token))
                {
                    ret.AddReturnedValue(ex);
                    Log.Warning(ex, "");
                    return ret;
                }
                else
                {
                    ret.AddReturnedValue(ex);
                    // The sb trace is logged with the error so the filters that were used can be
                    // seen.
                    Log.Error(ex, "error in wordpress customer_getall.\nDep: {@depId}\nline: {@line}\nSbTrace:{@SbTrace}", depId, line, sb.ToString());
                }
            }
            return ret;
        }
        /// <summary>
        /// Deletes one customer by id, passing force and the cloned dic to the API.
        /// </summary>
        public async Task<WooResult<Customer>> Customer_Delete(WooInstance wooInstance, int id, StringBuilder sb, CancellationToken token, bool force, Dictionary<string, string> dic)
        {
            // A null sb is thrown before the try block, so it reaches the caller rather than the
            // result.
            if (sb == null) throw new NullReferenceException("sb is null!!");
            var ret = new WooResult<Customer>(wooInstance);
            short depId = wooInstance?.DepId ?? -1;
            var line = 0;
            try
            {
                sb.AppendLine($"❌#DeleteCustomerById:{id}");
                var clone = dic == null ? null : Utilities.CloneDictionary(dic);
                line = 1;
                if (wooInstance?.connection?.IsDisposed ?? true)
                {
                    // Unlike the list methods, a disposed connection is returned as a new result
                    // carrying the exception, without logging.
                    return new WooResult<Customer>(wooInstance, null, new Exception("connection is disposed!"));
                }
                line = 2;
                // An id of zero or below returns an error without any remote call.
                if (id <= 0)
                {
                    line = 3;
                    ret.AddError("id <=0");
                    line = 4;
                    return ret;
                }
                line = 5;
                line = 6;
                token.ThrowIfCancellationRequested();
                //2022-03-13 add ty to Guard to know who called it//
                line = 7;
                // GaurdAsync is awaited with the instance's SemaphoreSlime and the method name,
                // and the finally block disposes whatever it returns, even when the delete throws.
                var semaphoreReturned = await Utilities.GaurdAsync(wooInstance.SemaphoreSlime, true, nameof(Customer_Delete), token: token);
                try
                {
                    token.ThrowIfCancellationRequested();
                    line = 10;
                    ret.value = FixCustomer(await instance.Customer.Delete(id, force, clone), false);
                    token.ThrowIfCancellationRequested();
                    // The cache entry is removed as soon as Delete returns, before the null check
                    // below.
                    WooApiCache.Remove(depId, WooCacheEntity.Customer, id);
                    // A null customer throws into the catch, so the mapping delete after the
                    // finally block is skipped.
                    if (ret.value == null) throw new NullReferenceException("ret.value");
                }
                finally
                {
                    semaphoreReturned?.Dispose();
                }
                // The local mapping record is removed only after the remote delete has succeeded.
                await wooInstance.Dal.WooMapping.DeleteAsync(WooEntityType.Customer, wooInstance.DepId, id);
                clone = null;
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                if(await IsServerBusyAsync(ex, wooInstance, token))
                {
                    ret.AddReturnedValue(ex);
                    Log.Warning(ex, "");
                    return ret;
                }
                else
                {
                    // HandleInvalidId decides what is recorded; when the result ends up without an
                    // error, the failure is only logged as a warning.
                    ret.AddReturnedValue(WooUtility.HandleInvalidId(ex));
                    if (ret.HasError)
                        Log.Error(ex, $"Line:{line}//DepId:{depId}//id:{id}");
                    else
                    {
                        Log.Warning(ex, $"Line:{line}//DepId:{depId}//id:{id}");
                        // The shop holds no such customer, so its local mapping goes too.
                        await wooInstance.Dal.WooMapping.DeleteAsync(WooEntityType.Customer, wooInstance.DepId, id);
                    }
                }
            }
            return ret;
        }
    }
}
