/*
 * Holds one process-wide instance of this class and records the last connection status it
 * received. The instance exposes nullable interfaces for the lock-related hubs. SetInstance
 * installs an instance only when none is held or the held one is disposed, and then calls
 * HandleEvents on it. Instances_Changed stores each status event in LastStatus and forwards it to
 * the static OnHubChanged event.
 */
using System;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser;
using ClientHub.WelreTra.LockApi;
using PacketParser.Connection.LowLevel.Accounting.Lock;
using PacketParser.EventArgs;
using System.Data;

namespace EntityCache.Services
{
	public partial class ObdaDexInstances : INpAsyncDisposable
	{
		private bool _isDisposed;
		private static ObdaDexInstances _instance;
		public static ObdaDexInstances Instance => _instance;

		public bool IsDisposed => _isDisposed;

		public PacketParser.Connection.LowLevel.Accounting.Lock.ICheckActivationSignalR? CheckActivation { get;set; }
		
		public PacketParser.Connection.LowLevel.Accounting.Lock.IActivationCodeSignalR? ActivationCode { get; set; }
		
		public PacketParser.Connection.LowLevel.Accounting.Lock.IDemoSignalR? Demo { get; set; }
		
		public PacketParser.Connection.LowLevel.Accounting.Lock.ISoftwareSerialManagerSignalR? SoftwareSerialManager { get; set; }

		public PacketParser.Connection.LowLevel.Accounting.Lock.ILkEnvironmentSignalR? Environment { get; set; }

		public PacketParser.Connection.LowLevel.Accounting.Lock.ILkServerTcpSignalR? Server { get; set; }
		
		public PacketParser.EventArgs.ConnectionEventArgs<PacketParser.Entities.EnConnectionState>? LastStatus { get;set; }

		public static event Func<object, PacketParser.EventArgs.ConnectionEventArgs<PacketParser.Entities.EnConnectionState>, Task> OnHubChanged;

		/// <summary>
		/// contextGuid is used only in the error message. When a live instance already exists, the
		/// DuplicateNameException is caught and logged right away, so the caller gets no exception
		/// and the old instance stays in place.
		/// </summary>
		public static void SetInstance(string contextGuid,ObdaDexInstances instance)
		{
			try
			{
				if (_instance != null && !_instance.IsDisposed)
				{
					throw new DuplicateNameException("Context with Guid:" + contextGuid +
					                                 " is already Exist");
				}
				_instance = instance;
				// Passing null clears the held instance, and the null-conditional call then skips
				// HandleEvents.
				_instance?.HandleEvents();
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex);
			}
		}
		
		/// <summary>
		/// The constructor does nothing; the hub properties are assigned after construction.
		/// </summary>
		public ObdaDexInstances()
		{
		}

		private Task Instances_Changed(object sender, PacketParser.EventArgs.ConnectionEventArgs<PacketParser.Entities.EnConnectionState> e)
		{
			try
			{
				LastStatus = e;
				// Invoke returns the handler's Task without awaiting it, so only exceptions thrown
				// synchronously reach the catch below.
				OnHubChanged?.Invoke(sender, e);
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex);
			}
			return Task.CompletedTask;
		} 
	}
}
