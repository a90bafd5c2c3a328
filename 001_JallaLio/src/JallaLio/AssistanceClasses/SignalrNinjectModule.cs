/*
 * Ninject module, reachable as a lazily created singleton, that binds IConnection to
 * SignalRCoreConnection with a new instance per resolve.
 */
using Ninject.Modules;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using SignalRCoreConnectionCore;
using System;
using System.Net.Mime;

namespace JallaLio.AssistanceClasses
{
	public class SignalrNinjectModule : NinjectModule
	{
		private class NestedSignalRNinjectModule
		{
			internal static readonly SignalrNinjectModule  Instance;

			static NestedSignalRNinjectModule()
			{
				Instance = new SignalrNinjectModule();
			}
		}
		/// <summary>
		/// The static flag makes Load bind at most once per process, even across module instances.
		/// </summary>
		private static bool _injected;
		public static SignalrNinjectModule Instance => NestedSignalRNinjectModule.Instance;
		public override void Load()
		{
			try
			{
				if (_injected)
				{
					return;
				}
				_injected = true;

				// assigns IConnection to SignalRCoreConnection
				Bind<IConnection>().To<SignalRCoreConnection>().InTransientScope();

			}
			catch (Exception exception)
			{
				// The exception is logged and not rethrown, so a failed binding does not propagate
				// out of Load.
				WebErrorLog.Instance.StartLog(exception);
			}
		}
	}
}
