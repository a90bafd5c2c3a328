/*
 * Wraps a remote lock-environment HTTP service in typed methods. Getters send a GET, read the body
 * and take the payload from the wrapper's Message property. Setters POST either a JSON body or an
 * empty body with values in the query string. Every method opens a monitor for its duration,
 * reports success through the shared reporter and turns a thrown exception into an error message
 * on the returned result.
 */
using Microsoft.AspNetCore.SignalR.Client;
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Attendance.Entities;
using PacketParser.BusinessLayer;
using PacketParser.BusinessLayer.Models.LkService;
using PacketParser.Connection.LowLevel.Accounting.Lock;
using PacketParser.DepartmentApiModel;
using PacketParser.Entities;
using PacketParser.Entities.Department;
using PacketParser.LkService;

namespace ClientHub.WelreTra.LockApi
{
	public class LkEnvironmentApi : ILkEnvironmentService
	{
		private readonly ISuccessReporter reporter;
		private const string lkInfoEndpoint = "api/v1/lkenvironment/lk-info";
		private const string cleanActivationCodesEndpoint = "api/v1/lkenvironment/clean-activation-codes";
		private const string lkSerialEndpoint = "api/v1/lkenvironment/lk-serial";
		private const string lockInformationEndpoint = "api/v1/lkenvironment/lock-information";
		private const string serialNumbersEndpoint = "api/v1/lkenvironment/serial-number";

		private readonly string baseAddress = LockApiAddress.BaseAddress;

		public LkEnvironmentApi(string baseAddress, ISuccessReporter reporter)
		{
			// A null base address falls back to the shared default, and endpoints are appended to
			// it directly.
			this.baseAddress = baseAddress ?? LockApiAddress.BaseAddress;
			this.reporter = reporter;
		}
        public async Task<ReturnedSaveFuncInfo> CleanActivationCodesAsync(Package package, CancellationToken token)
		{
            // Declared with using var, the monitor is disposed when the method returns or throws,
            // so it covers the whole request; every method here opens one the same way.
            using var monitor = new JaegerMonitor(timeout: 60000);
            var ret = new ReturnedSaveFuncInfo();
			try
			{
				// The body is empty; only the package travels, in the query string.
				var address = baseAddress + cleanActivationCodesEndpoint + $"?package={package}";
				var result = await HttpHelpers.PostStreamAsync("", address, token);
				// Any other status returns ret as created. Only a thrown exception adds an error,
				// and the same holds for every POST method below.
				if (result.IsSuccessStatusCode == true)
				{
					reporter.ReportSuccess();

				}
			}
			catch (Exception ea)
			{
				return ret.AddError(ea.Message);
			}


			return ret;
		}

		public async Task<ReturnedSaveFuncInfoWithValue<WebLkInfo>> GetLkInfoAsync(CancellationToken token)
		{
            using var monitor = new JaegerMonitor(timeout: 60000);
            var ret = new ReturnedSaveFuncInfoWithValue<WebLkInfo>();
			try
			{
				var address = baseAddress + lkInfoEndpoint;
				var result = await HttpHelpers.GetStreamAsync(address, new HttpClient(), null, token);
				// Needs both no error and a response. Otherwise ret is returned without the call's
				// result merged in, unlike GetLockInformationAsync.
				if (result.HasError == false && result.value != null)
				{

					var res = await result.value.Content.ReadAsStringAsync();
					// The server wraps the payload in ApiWrapperResponseEntity, and the value
					// itself is its Message property.
					ret.value = Json.FromJson<ApiWrapperResponseEntity<WebLkInfo>>(res).Message;
					reporter.ReportSuccess();

				}
			}
			catch (Exception ea)
			{
				return ret.AddError(ea.Message);
			}


			return ret;
		}

		public async Task<ReturnedSaveFuncInfoWithValue<long>> GetLkSerialAsync(CancellationToken token)
		{
            using var monitor = new JaegerMonitor(timeout: 60000);
            var ret = new ReturnedSaveFuncInfoWithValue<long>();
			try
			{
				var address = baseAddress + lkSerialEndpoint;
				var result = await HttpHelpers.GetStreamAsync(address, new HttpClient(), null, token);
				// On failure value keeps its default of 0, so a failed call and a real serial of 0
				// look alike in value alone.
				if (result.HasError == false && result.value != null)
				{

					var res = await result.value.Content.ReadAsStringAsync();
					ret.value = Json.FromJson<ApiWrapperResponseEntity<long>>(res).Message;
					reporter.ReportSuccess();

				}

				return ret;
			}
			catch (Exception ea)
			{
				return ret.AddError(ea.Message);
			}
		}

		public async Task<ReturnedSaveFuncInfoWithValue<LockInformation>> GetLockInformationAsync(Package package, CancellationToken token)
		{
            using var monitor = new JaegerMonitor(timeout: 60000);
            var ret = new ReturnedSaveFuncInfoWithValue<LockInformation>();
			try
			{
				var address = baseAddress + lockInformationEndpoint + $"?package={package}";
				var result = await HttpHelpers.GetStreamAsync(address, new HttpClient(), null, token);
				if (result.HasError == false && result.value != null)
				{
					var res = await result.value.Content.ReadAsStringAsync();
					ret.value = Json.FromJson<ApiWrapperResponseEntity<LockInformation>>(res).Message;
					reporter.ReportSuccess();
				}
				else
				{
					// Only this getter copies the failed call's result into ret.
					ret.AddReturnedValue(result);
				}

				return ret;
			}
			catch (Exception ea)
			{
				return ret.AddError(ea.Message);
			}
		}

		public async Task<ReturnedSaveFuncInfo> SetLkInfoAsync(WebLkInfo lk, CancellationToken token)
		{
            using var monitor = new JaegerMonitor(timeout: 60000);
			var ret = new ReturnedSaveFuncInfo();
			try
			{
				// The same endpoint serves GetLkInfoAsync by GET and this method by POST, with lk
				// serialized to JSON as the body.
				var address = baseAddress + lkInfoEndpoint;
				var result = await HttpHelpers.PostStreamAsync(Json.ToStringJson(lk), address, token);
				if (result.IsSuccessStatusCode == true)
				{
					reporter.ReportSuccess();
				}
			}
			catch (Exception ea)
			{
				return ret.AddError(ea.Message);
			}


			return ret;
		}

		public async Task<ReturnedSaveFuncInfo> SetLkSerialAsync(long value, CancellationToken token)
		{
            using var monitor = new JaegerMonitor(timeout: 60000);
            var ret = new ReturnedSaveFuncInfo();
			try
			{
				// The serial goes in the query with an empty body, e.g. value 42 gives
				// "lk-serial?value=42".
				var address = baseAddress + lkSerialEndpoint + $"?value={value}";
				var result = await HttpHelpers.PostStreamAsync("", address, token);
				if (result.IsSuccessStatusCode == true)
				{
					reporter.ReportSuccess();
				}
			}
			catch (Exception ea)
			{
				return ret.AddError(ea.Message);
			}
			return ret;
		}

		public async Task<ReturnedSaveFuncInfo> SetLockInformationAsync(LockInformation lk, Package package, CancellationToken token)
		{
            using var monitor = new JaegerMonitor(timeout: 60000);
            var ret = new ReturnedSaveFuncInfo();
			try
			{
				// Same endpoint as GetLockInformationAsync, now POSTing the object as JSON with
				// the package in the query.
				var address = baseAddress + lockInformationEndpoint + $"?package={package}";
				var result = await HttpHelpers.PostStreamAsync(Json.ToStringJson(lk), address, token);
				if (result.IsSuccessStatusCode == true)
				{
					reporter.ReportSuccess();
				}
			}
			catch (Exception ea)
			{
				return ret.AddError(ea.Message);
			}


			return ret;
		}

		public async Task<ReturnedSaveFuncInfo> SetSerialNumberAsync(long value, Package package, CancellationToken token)
		{
            using var monitor = new JaegerMonitor(timeout: 60000);
            var ret = new ReturnedSaveFuncInfo();
			try
			{
				// For value 42 the URL ends "serial-number?package=...&value=42". This endpoint is
				// serial-number, not the lk-serial used by SetLkSerialAsync.
				var address = baseAddress + serialNumbersEndpoint + $"?package={package}&value={value}";
				var result = await HttpHelpers.PostStreamAsync("", address, token);
				if (result.IsSuccessStatusCode == true)
				{
					reporter.ReportSuccess();
				}
			}
			catch (Exception ea)
			{
				return ret.AddError(ea.Message);
			}


			return ret;
		}
	}
}
