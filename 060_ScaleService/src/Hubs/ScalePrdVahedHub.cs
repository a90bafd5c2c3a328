/*
 * Exposes ClsScalePrdVahed records to SignalR clients: save, list, load by id or name, and count.
 * Each method runs inside a JaegerMonitor scope and uses the default connection string. Any
 * exception is logged to the "scale" logger and StartLog, then returned to the caller as an error
 * inside the result object rather than raised as a hub error.
 */
using Microsoft.AspNetCore.SignalR;

using Serilog;

using ScaleDal_CSharp.Classes;

using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Scale.Entities.Interfaces;
using PacketParser.Scale;
using PacketParser.BusinessLayer;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace ScaleService.Hubs
{
	public class ScalePrdVahedHub : Hub
	{
		readonly string connectionString;
		readonly ILogger logger;

		/// <summary>
		/// SignalR creates a hub per invocation, so this constructor runs for every call. The
		/// connection string and logger are read again each time.
		/// </summary>
		public ScalePrdVahedHub(ConnectionStringOptions conProvider, LogCache loggerFactory)
		{
			using JaegerMonitor jaeger = new JaegerMonitor();
			{
				connectionString = conProvider.Default;
				logger = loggerFactory.Get("scale");
			}
		}

		/// <summary>
		/// Always returns true and ignores the message, so a client can use it only to check that
		/// the hub answers.
		/// </summary>
		public bool PingPong(string message)
		{
			return true;
		}

		public async Task<ReturnedSaveFuncInfo> Save(ClsScalePrdVahed vahed)
		{
			using JaegerMonitor jaeger = new JaegerMonitor();
			{
				try
				{
					// Save, Get, Count and GetByName contain no await. They run synchronously on
					// the invoking thread and return an already completed task.
					return ClsScalePrdVahed.Save(vahed, connectionString);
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

		public async Task<ReturnedSaveFuncInfoWithValue<List<ClsScalePrdVahed>>> GetAll()
		{
			using JaegerMonitor jaeger = new JaegerMonitor();
			{
				try
				{
					// Passing ConnectionAborted lets a client disconnect cancel the query. The
					// resulting exception is then caught and returned as an error result.
					return await ClsScalePrdVahed.GetAllAsync(connectionString, Context.ConnectionAborted);
				}
				catch (Exception ex)
				{
					logger.Error(ex, "");
					ex.StartLog();
					var ret = new ReturnedSaveFuncInfoWithValue<List<ClsScalePrdVahed>>();
					ret.AddError(ex.Message);
					return ret;
				}
			}
		}

		public async Task<ReturnedSaveFuncInfoWithValue<IScalePrdVahed>> Get(short id)
		{
			using JaegerMonitor jaeger = new JaegerMonitor();
			{
				try
				{
					// Get and GetByName call two LoadData overloads, one taking the short id and
					// one taking the name. Both return the same result type.
					return ClsScalePrdVahed.LoadData(id, connectionString);
				}
				catch (Exception ex)
				{
					logger.Error(ex, "");
					ex.StartLog();
					var ret = new ReturnedSaveFuncInfoWithValue<IScalePrdVahed>();
					ret.AddError(ex.Message);
					return ret;
				}
			}
		}

		public async Task<ReturnedSaveFuncInfoWithValue<int>> Count(short id)
		{
			using JaegerMonitor jaeger = new JaegerMonitor();
			{
				try
				{
					// The id is passed unchanged to ClsScalePrdVahed.Count. Its meaning is defined
					// there.
					return ClsScalePrdVahed.Count(id, connectionString);
				}
				catch (Exception ex)
				{
					logger.Error(ex, "");
					ex.StartLog();
					var ret = new ReturnedSaveFuncInfoWithValue<int>();
					ret.AddError(ex.Message);
					return ret;
				}
			}
		}

		public async Task<ReturnedSaveFuncInfoWithValue<IScalePrdVahed>> GetByName(string name)
		{
			using JaegerMonitor jaeger = new JaegerMonitor();
			{
				try
				{
					return ClsScalePrdVahed.LoadData(name, connectionString);
				}
				catch (Exception ex)
				{
					logger.Error(ex, "");
					ex.StartLog();
					var ret = new ReturnedSaveFuncInfoWithValue<IScalePrdVahed>();
					ret.AddError(ex.Message);
					return ret;
				}
			}
		}
	}
}
