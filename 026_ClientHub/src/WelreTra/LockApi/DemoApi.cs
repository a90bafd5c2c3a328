/*
 * Checks a lock for a version and package against a remote HTTP service and returns the server's
 * string value in a result object. Success goes to the injected reporter, and any exception
 * becomes an error message on the result.
 */
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel.Accounting.Lock;
using PacketParser.DepartmentApiModel;
using PacketParser.Entities;

namespace ClientHub.WelreTra.LockApi
{
	public class DemoApi : IDemoService
	{
		private readonly ISuccessReporter reporter;
		private const string checkLockEndpoint = "api/v1/demo/checklock";


		private readonly string baseAddress = LockApiAddress.BaseAddress;

		public DemoApi(string baseAddress, ISuccessReporter reporter)
		{

			// A null base address falls back to the shared default. The endpoint is appended
			// directly, so the base should end with a slash.
			this.baseAddress = baseAddress ?? LockApiAddress.BaseAddress;
			this.reporter = reporter;
		}


		public async Task<ReturnedSaveFuncInfoWithValue<string>> CheckLockAsync(string version, Package package, bool ignoreHttpExceptions, CancellationToken token)
		{
            using var monitor = new JaegerMonitor(timeout: 60000);
			var ret = new ReturnedSaveFuncInfoWithValue<string>();
			try
			{
				// Values are inserted as-is through ToString. For version 1.2 and
				// ignoreHttpExceptions true, the query ends
				// "?version=1.2&package=...&ignoreHttpExceptions=True".
				var address = baseAddress + checkLockEndpoint + $"?version={version}&package={package}&ignoreHttpExceptions={ignoreHttpExceptions}";
				using (var httpClient = new HttpClient())
				{
					var result = await HttpHelpers.GetStreamAsync(address, httpClient, null, token);
					// A null response fails this check without throwing, so only a success status
					// is parsed and reported.
					if (result.value?.IsSuccessStatusCode == true)
					{
						var webResponse = Json.FromJson<WebResponseModel<string>>(await result.value.Content.ReadAsStringAsync());
						ret = ret.AddReturnedValue(webResponse);
						ret.value = webResponse.Value;
						reporter.ReportSuccess();

					}
					ret.AddReturnedValue(result);
				}

				return ret;
			}
			catch (Exception ea)
			{
				return ret.AddError(ea.Message);
			}
		}
	}
}
