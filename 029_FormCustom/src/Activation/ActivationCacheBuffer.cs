/*
 * Starts a background cache connection of the Assistance type from a list of client configs, and
 * logs any failure instead of throwing. A disconnect handler is attached to the cache instance
 * first. On each disconnect it looks up the cache for the connection's context GUID inside a
 * monitor scope and discards the result.
 */
using EntityCache;

using PacketParser;
using PacketParser.Connection;
using PacketParser.Entities;
using PacketParser.EventArgs;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace FormCustom.Activation
{
	public static class ActivationCacheBuffer
	{
		/// <summary>
		/// Always returns a completed task, because the connection runs fire-and-forget through
		/// SafeTask.Run, so callers cannot await it.
		/// </summary>
		public static Task InitAsync(EntityCache.ClsCache instance, List<ClientConfig> cFList, CancellationToken token)
		{
			try
			{
				// The handler is subscribed before the config check, so it stays attached even
				// when an empty list throws; each call adds another subscription.
				instance.BufferDisconnected += _buffer_Disconnected;
				if (cFList == null || !cFList.Any())
					throw new InvalidOperationException("config for activation is null oe empty!!");
				SafeTask.Run(() => instance.ConnectAsync(EnConnectionType.Assistance, cFList, token, false));
			}
			catch (Exception ex)
			{
				_ = WebErrorLog.Instance.StartLog(ex);
			}
			return Task.CompletedTask;
		}

		private static Task _buffer_Disconnected(object sender, BaseEventArgs e)
		{
			using (JaegerMonitor vMon = new PacketParser.Entities.JaegerMonitor())
			{
				try
				{
					_ = EntityCache.ClsCache.GetCache(e.Connection.ContextGuid);
				}
				catch (Exception ex)
				{
					_ = WebErrorLog.Instance.StartLog(ex);
				}
				return Task.CompletedTask;
			}
		}
	}
}
