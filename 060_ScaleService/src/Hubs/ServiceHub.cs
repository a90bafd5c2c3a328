/*
 * Lets SignalR clients start the Fendador script run and read its status. The status comes from a
 * shared FendadorResult injected into the hub, not from the task started here.
 */
using System;
using System.Reflection;
using System.Threading.Tasks;

using Microsoft.AspNetCore.SignalR;

using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;

using ScaleDal_CSharp.Classes;


namespace ScaleService.Hubs
{
	public class ServiceHub : Hub
	{
		readonly string connectionString;
		readonly FendadorResult fendadorResult;

		public ServiceHub(ConnectionStringOptions conProvider, FendadorResult fendadorResult)
		{
			connectionString = conProvider.Default;
			this.fendadorResult = fendadorResult;
		}

		public bool PingPong(string message)
		{
			return true;
		}


		public async Task<ReturnedSaveFuncInfo> StartFendadorAsync()
		{
			using JaegerMonitor jaeger = new JaegerMonitor();
			ReturnedSaveFuncInfo ret = new ReturnedSaveFuncInfo();
			{
				try
				{
					// The service assembly's version is sent as a string, or as an empty string
					// when the version is absent. Errors are stored in ret as messages and not
					// logged.
					ret.AddReturnedValue(await RunScript.Instance.StartFendadorAsync(Assembly.GetAssembly(typeof(Program))!.GetName().Version?.ToString()??"",connectionString));
				}
				catch (Exception ex)
				{
					ret.AddError(ex.Message);
				}
				return ret;
			}
		}


		public async Task<ReturnedSaveFuncInfo> GetFendadorStatusAsync()
		{
			using JaegerMonitor jaeger = new JaegerMonitor();
			{
				// Returns whatever the injected FendadorResult currently holds. It does not wait
				// for a run started by StartFendadorAsync.
				return fendadorResult.Result;
			}
		}
	}
}
