/*
 * Wraps three WooCommerce REST calls: listing product categories with optional search and slug
 * filters, updating one category, and adding a customer. Each returns a WooResult that holds
 * either the fixed-up value or the caught exception. Cancellation is rethrown. Other exceptions
 * are checked with IsServerBusyAsync and logged as a warning if it returns true, or as an error
 * otherwise. Update and add hold the instance's SemaphoreSlime during the remote call and store
 * the result in WooApiCache, keyed by department id, entity kind and id.
 */
#region usings

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Nito.AsyncEx;
using PacketParser;
using PacketParser.BusinessLayer;
using Serilog;
using Serilog.Events;
using StackExchange.Redis;
using WooCommerceNET.WooCommerce.v3;
using Customer = WooCommerceNET.WooCommerce.v3.Customer;
using ProductCategory = WooCommerceNET.WooCommerce.v3.ProductCategory;

#endregion

namespace SharedWpApi
{
	/// <summary>
	///     این کلاس کاستومی برای وو اسپاسیفیک ما اضافه شده است
	/// </summary>
	public partial class CustomWCObject
	{
		/// <summary>
		/// Search and slug are sent as query parameters only when non-empty, after passing through
		/// Text.FixString; this call takes no semaphore.
		/// </summary>
		public async Task<WooResult<List<ProductCategory>>> Category_GetAll(WooInstance wooInstance, string slug, string search, CancellationToken token)
		{
			WooResult<List<ProductCategory>> ret = new WooResult<List<ProductCategory>>(wooInstance);
			try
			{
				var dic = new Dictionary<string, string>();
				if (!string.IsNullOrEmpty(search))
					dic.Add("search", Text.FixString(search));
				if (!string.IsNullOrEmpty(slug))
					dic.Add("slug", Text.FixString(slug));
				// The null-conditional chain yields null when wooInstance or connection is null,
				// so a missing instance is treated the same as a disposed one.
				if (wooInstance?.connection?.IsDisposed != false)
					throw new ObjectDisposedException("connection is disposed");
				token.ThrowIfCancellationRequested();
				ret.value = await instance.Category.GetAll(dic);
				// A null list stays null; otherwise each category goes through FixProductCategory.
				ret.value = ret.value?.Select(p=>FixProductCategory(p)).ToList();
			}
			catch (OperationCanceledException)
			{
				// Rethrowing keeps cancellation visible to the caller instead of folding it into
				// the result.
				throw;
			}
			catch (Exception ex)
			{
				if (await IsServerBusyAsync(ex, wooInstance, token))
				{
					ret.AddReturnedValue(ex);
					Log.Warning(ex, "");
					return ret;
				}

				ret.AddReturnedValue(ex);
				Log.Error(ex, "error in wordpress category_getall. Dep: {@depId}", wooInstance.DepId);
			}

			return ret;
		}

		/// <summary>
		///     فقط شما فیلدهای مورد نظرتان را پر کنیذ
		/// </summary>
		public async Task<WooResult<ProductCategory>> Category_Update(StringBuilder sb, string callerName, WooInstance wooInstance, int wordPressId, ProductCategory cat
			, CancellationToken token)
		{
			var depId = wooInstance?.DepId ?? -1;
			WooResult<ProductCategory> ret = new WooResult<ProductCategory>(wooInstance);
			var line = 0;
			// This check sits outside the try, so the ArgumentException reaches the caller rather
			// than becoming a WooResult error.
			if (wordPressId <= 0)
				throw new ArgumentException(string.Format("category id is out or range value:{0}", cat.id));
			var sw = Stopwatch.StartNew();
			// wpSW stops once the semaphore is acquired, so it measures the wait. With 1,200 ms
			// total and 200 ms of waiting, the finally reports wpTime 1,000 ms and SemaphoreTime
			// 200 ms.
			var wpSW = Stopwatch.StartNew();
			try
			{
				try
				{
					sb.AppendLine("Category_Update...");
					// The line markers record progress so the error message built below shows the
					// last step reached.
					line = 1;
					if (wooInstance?.connection?.IsDisposed != false)
						throw new ObjectDisposedException("connection is disposed");
					line = 2;
					token.ThrowIfCancellationRequested();
					line = 3;
					// The route id overrides any id already set on cat.
					if (wordPressId > 0)
						cat.id = (uint) wordPressId;
					line = 7;
					// Disposing the guard at the end of the using block releases the semaphore,
					// also on the early return or an exception.
					using (await Utilities.GaurdAsync(wooInstance.SemaphoreSlime, true, "Category_Update", 300000, token))
					{
						wpSW.Stop();
						token.ThrowIfCancellationRequested();
						line = 80;
						ret.value = await instance.Category.Update(wordPressId, cat);
						line = 81;
						token.ThrowIfCancellationRequested();
						line = 82;
						if (ret.value == null)
						{
							line = 83;
							ret.AddError("update category has echo null value!");
							return ret;
						}

						line = 11;
						token.ThrowIfCancellationRequested();
						line = 12;
						FixProductCategory(ret.value);
						if (ret.value == null)
							throw new NullReferenceException("ret.value");
						// The cache key is the id returned by the server, falling back to
						// wordPressId when that id is null.
						WooApiCache.Set(depId, WooCacheEntity.ProductCategory, (uint) ((int?) ret.value.id ?? wordPressId), ret.value);
						sb.AppendLine("💚💚UpdateCategory success!!");
					}
				}
				catch (OperationCanceledException)
				{
					throw;
				}
				catch (Exception ex)
				{
					if (await IsServerBusyAsync(ex, wooInstance, token))
					{
						ret.AddReturnedValue(ex);
						Log.Warning(ex, "");
						return ret;
					}

					var msg = $"❌Exception in wordpress category_update.\r\n{ex.Message}" 
					          + $"#Dep_{depId}\r\n" 
					          + $"#Line_{line}\r\n" 
					          + $"category name: {cat?.name}\ncategory image: {cat?.image?.src}\ncallername: {callerName}\nslug:{cat?.slug}\nJsonWooPrd:{Json.ToStringJson(cat, true)}"
					          + $"✍️Sb:{sb}";
					Log.Error(ex, msg);
					sb.AppendLine($"❌ExceptionOnCategory_Update:{ex.Message}\r\n➡️ #❌message :{msg}");
					ret.AddError(msg);
					ret.AddReturnedValue(ex);
					// If the server rejects the image, matched by error code or by the localized
					// message text, the image is cleared and the whole update is retried. Because
					// image is now null, this branch cannot match again, so at most one retry
					// happens and its result replaces this one.
					if (cat.image != null && (ex.Message.Contains("woocommerce_rest_invalid_image") || ex.Message.Contains("تصویر نامعتبر است")))
					{
						cat.image = null;
						return await Category_Update(sb, $"{callerName}=>ExceptionOnUpdateCategory", wooInstance, wordPressId, cat, token);
					}
				}
			}
			finally
			{
				// This runs for the retry as well, so a retried update appends two timing lines.
				sb.AppendLine($"⏰ UpdateCategoryTime:{sw.ElapsedMilliseconds:N0}(ms) wpTime:{(sw.ElapsedMilliseconds - wpSW.ElapsedMilliseconds):N0}(ms) SemaphoreTime:{wpSW.ElapsedMilliseconds:N0}(ms)");
			}

			return ret;
		}

		public async Task<WooResult<Customer>> Customer_Add(WooInstance wooInstance, Customer customer, Guid guid, string caller, StringBuilder sb, CancellationToken token, Dictionary<string, string> dic)
		{
			var ret = new WooResult<Customer>(wooInstance);
			var depId = wooInstance?.DepId ?? -1;
			var line = 0;
			try
			{
				// The customer is normalized before sending, and the guid is written into
				// meta_data so the created record carries it.
				FixCustomer(customer, true);
				sb.AppendLine("➕ #AddCustomer");
				customer.meta_data = WooUtility.FilleGuidMetaData(sb, customer.meta_data, guid);
				if (wooInstance?.connection?.IsDisposed != false)
				{
					// Here a null or disposed instance produces a result holding an
					// ObjectDisposedException, and nothing is logged.
					return new WooResult<Customer>(wooInstance, null, new ObjectDisposedException("wooInstance"));
				}
				line = 1;
				token.ThrowIfCancellationRequested();
				line = 2;
				token.ThrowIfCancellationRequested();
				line = 4;
				using (await Utilities.GaurdAsync(wooInstance.SemaphoreSlime, true, "Customer_Add", 180000, token))
				{
					token.ThrowIfCancellationRequested();
					line = 5;
					ret.value= await instance.Customer.Add(customer);
					ret.value=FixCustomer(ret.value, false);
					token.ThrowIfCancellationRequested();
					if (ret.value == null)
						throw new NullReferenceException("ret.value");
					// A missing id is cached under key 0, because GetValueOrDefault falls back to
					// the default value.
					WooApiCache.Set(depId, WooCacheEntity.Customer, ret.value.id.GetValueOrDefault(), ret.value);
				}
			}
			catch (OperationCanceledException)
			{
				throw;
			}
			catch (Exception ex)
			{
				if (await IsServerBusyAsync(ex, wooInstance, token))
				{
					ret.AddReturnedValue(ex);
					Log.Warning(ex, "");
					return ret;
				}

				ret.AddReturnedValue(ex);
				Log.Error(ex, $"Line:{line}//depId:{depId}//Caller:{caller}//Data:{Json.ToStringJson(customer, false)}\r\n" + $"Caller:{caller}\r\n" + $"sb:{sb}");
			}

			return ret;
		}
	}
}
