/*
 * Reads and writes the scale settings stored in the database for SignalR clients, using the
 * default connection string. Each call runs in a JaegerMonitor scope. Exceptions are logged to the
 * "scale" logger and StartLog, then returned as error results instead of failing the hub call.
 */
using Microsoft.AspNetCore.SignalR;

using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale.Entities;

using ScaleDal_CSharp.Classes;

using Serilog;

using System;
using System.Threading.Tasks;


namespace ScaleService.Hubs
{
	public class SettingsHub : Hub
	{
		readonly string connectionString;
		readonly ILogger logger;

		public SettingsHub(ConnectionStringOptions conProvider, LogCache loggerFactory)
		{
			connectionString = conProvider.Default;
			logger = loggerFactory.Get("scale");
		}

		public bool PingPong(string message)
		{
			return true;
		}

		public async Task<ReturnedSaveFuncInfoWithValue<BaseScaleSettings>> Get()
		{
			using JaegerMonitor jaeger = new JaegerMonitor();
			{
				try
				{
					// Runs synchronously because there is no await. The returned task is complete
					// by the time the client receives it.
					return CLSSettings.Get(connectionString);
				}
				catch (Exception ex)
				{
					logger.Error(ex, "");
					ex.StartLog();
					var ret = new ReturnedSaveFuncInfoWithValue<BaseScaleSettings>();
					ret.AddError(ex.Message);
					return ret;
				}
			}
		}

		public async Task<ReturnedSaveFuncInfo> Set(BaseScaleSettings settings)
		{
			using JaegerMonitor jaeger = new JaegerMonitor();
			{
				try
				{
					// The settings object from the client goes straight to CLSSettings.Set with no
					// checks here. Any validation happens inside that call.
					return CLSSettings.Set(settings, connectionString);
				}
				catch (Exception ex)
				{
					logger.Error(ex, "");
					ex.StartLog();
					var ret = new ReturnedSaveFuncInfo();
					ret.AddError(ex.Message);
					return ret;
				}
			}
		}
	}
}
