/*
 * Asks a remote lock service whether a client, given by a unique id and a package, is valid, and
 * returns the server's clsLkError value in a result object. Success goes to the injected reporter,
 * and exceptions become an error message on the result.
 */
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.LkService;
using PacketParser.Connection.LowLevel.Accounting.Lock;
using PacketParser.DepartmentApiModel;
using PacketParser.Entities;

namespace ClientHub.WelreTra.LockApi
{
	public class LkServerApi : ILkServerService
	{
		private readonly ISuccessReporter reporter;
		private const string checkValidClient = "api/v1/lkserver/check-valid-client";


		private readonly string baseAddress = LockApiAddress.BaseAddress;

		public LkServerApi(string baseAddress, ISuccessReporter reporter)
		{
			// A null base address falls back to the shared default, and the endpoint is appended
			// to it directly.
			this.baseAddress = baseAddress ?? LockApiAddress.BaseAddress;
			this.reporter = reporter;
		}


		public async Task<ReturnedSaveFuncInfoWithValue<clsLkError>> CheckValidLkClientAsync(string uniqueId, Package package, CancellationToken token)
		{
            using var monitor = new JaegerMonitor(timeout: 60000);
            var ret = new ReturnedSaveFuncInfoWithValue<clsLkError>();
			try
			{
				// Both values are inserted as-is, and the request is a POST with an empty body.
				var address = baseAddress + checkValidClient + $"?clientUniqueId={uniqueId}&package={package}";
					var result = await HttpHelpers.PostStreamAsync("", address, token);
					// A non-success status skips parsing and returns ret with no value set and no
					// error added.
					if (result.IsSuccessStatusCode)
					{
						var webResponse = Json.FromJson<WebResponseModel<clsLkError>>(await result.Content.ReadAsStringAsync());
						ret.AddReturnedValue(webResponse);
						ret.value = webResponse.Value;
						reporter.ReportSuccess();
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
