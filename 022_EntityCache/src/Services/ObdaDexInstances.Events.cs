using System;
using System.Threading.Tasks;
using ClientHub;
using PacketParser.Entities;

namespace EntityCache.Services
{
	/// <summary>
	/// Wiring of the hub state events to Instances_Changed, and disposal of the licence hubs.
	/// </summary>
	public partial class ObdaDexInstances
	{
		private object[] Hubs => new object[] { CheckActivation, ActivationCode, Demo, SoftwareSerialManager, Environment, Server };

		private void HandleEvents()
		{
			foreach (var hub in Hubs)
				if (hub is RetriableHubConnection connection)
					connection.StateChanged += Instances_Changed;
		}

		public async ValueTask DisposeAsync()
		{
			if (_isDisposed)
				return;
			_isDisposed = true;
			try
			{
				foreach (var hub in Hubs)
				{
					if (hub is RetriableHubConnection connection)
						connection.StateChanged -= Instances_Changed;
					if (hub is IAsyncDisposable disposable)
						await disposable.DisposeAsync().ConfigureAwait(false);
				}
				CheckActivation = null;
				ActivationCode = null;
				Demo = null;
				SoftwareSerialManager = null;
				Environment = null;
				Server = null;
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex);
			}
		}
	}
}
