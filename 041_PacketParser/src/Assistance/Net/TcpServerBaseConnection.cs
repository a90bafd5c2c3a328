/*
 * Runs a TCP listener on the given address and port and passes each accepted client to the
 * subclass through AcceptConnectionAsync. The constructor starts a background loop that cancels
 * the previous token, restarts the listener and launches a new accept loop on a new thread. The
 * loop then waits a minute and repeats until disposal. Subclasses register their client objects
 * with AcceptConnectionAsync_, which subscribes to each one's Disconnected and Disposed events so
 * the handlers can unsubscribe it and drop it from the shared client list. Dispose cancels the
 * current token and stops the listener, which ends both loops.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Serilog;
using System.Net;
using System.Net.Sockets;


namespace PacketParser.Assistance.Net
{
	public abstract class TcpServerBaseConnection<T> : Entities.Interfaces.INpDisposable
		where T : BaseTcpClientConnection, Entities.Interfaces.INpDisposable
	{
		/// <summary>
		/// Replaced on every restart; cancelling the old source stops the previous accept loop from
		/// handing out further clients.
		/// </summary>
		CancellationTokenSource _token = null;
		TcpListener listener;
		public readonly int Port;
		protected readonly Serilog.ILogger logger;
		private bool _isDisposed = false;
		protected abstract Task AcceptConnectionAsync(TcpClient con);
		public bool IsDisposed { get => _isDisposed; }
		public TcpServerBaseConnection(IPAddress address, int port, Serilog.ILogger logger)
		{
			Port = port;
			this.logger = logger;
			listener = new TcpListener(address, port);

			SafeTask.Run(Start_);
		}
		private async Task Start_()
		{
			while (!IsDisposed)
			{
				try
				{
					_token?.Cancel();
					_token = new CancellationTokenSource();
					var token = _token.Token;
					if (listener == null)
						break;
					listener.Start();
					new Thread(() =>
					{
						StartListening_(token);
					}).Start();

				}
				catch (SocketException)
				{

				}
				catch (Exception ex)
				{
					logger?.Error(ex, $"Could not start tcp listener on port {Port}");
					_ = Entities.WebErrorLog.Instance.Warning(ex, $"Could not start tcp listener on port {Port}");
				}
				finally
				{
					await Task.Delay(60000).ConfigureAwait(false);
				}
			}
		}
		private async Task StartListening_(CancellationToken token)
		{
			while (!token.IsCancellationRequested)
			{
				try
				{
					if (IsDisposed || token.IsCancellationRequested)
						break;
					if (listener == null)
						throw new NullReferenceException("listener is null!!!");
					// Awaits the next client, then repeats the disposal and token checks so a
					// client accepted during shutdown is not passed on.
					var acceptedTcpClient = await listener.AcceptTcpClientAsync().ConfigureAwait(false);
					if (IsDisposed || token.IsCancellationRequested)
						break;
					if (acceptedTcpClient != null)
					{
						AcceptConnectionAsync(acceptedTcpClient);
					}
				}
				catch (Exception ex)
				{

					// Remote resets are ignored and accepting resumes at once; any other error is
					// logged and the loop pauses a minute first.
					if (!ex.Message.Contains("An existing connection was forcibly closed by the remote host."))
					{
						_ = Entities.WebErrorLog.Instance.StartLog(ex);
						logger?.Warning(ex, "Server connection stopped");
						await Task.Delay(60000).ConfigureAwait(false);
					}
				}
			}
		}
		public virtual void Dispose()
		{
			try
			{
				// A second call returns here without touching the already cleared fields.
				if (_isDisposed)
					return;
				_isDisposed = true;
				_token?.Cancel();
				_token?.Dispose();
				_token = null;
				listener?.Stop();
				listener = null;
			}
			catch (Exception ex)
			{
				_ = Entities.WebErrorLog.Instance.StartLog(ex);
			}
		}

		/// <summary>
		/// Lets only one AcceptConnectionAsync_ call run at a time.
		/// </summary>
		SemaphoreSlim _handleConnectionSemaphore = new SemaphoreSlim(1, 1);
		protected List<T> _clients = new List<T>();

		public async Task AcceptConnectionAsync_(T con)
		{
			try
			{
				await _handleConnectionSemaphore.WaitAsync().ConfigureAwait(false);
				con.Disconnected += Connection_Disconnected;
				con.Disposed += Connection_Disposed;
				// Once more than 1000 clients are held, every one is disposed and the list is
				// replaced with an empty one before the new client is added.
				if (_clients?.Count > 1000)
				{
					_ = Entities.WebErrorLog.Instance.StartLog("clinet count is more than 300");
					foreach (var i in _clients)
						i?.Dispose();

					_clients = new List<T>();
				}
				_clients.Add(con);
			}
			catch (Exception ex)
			{
				_ = Entities.WebErrorLog.Instance.StartLog(ex);
			}
			finally
			{
				_ = _handleConnectionSemaphore?.Release();
			}
		}
		private Task Connection_Disposed(object conn, System.EventArgs e)
		{
			try
			{
				if (conn != null)
				{
					(conn as T).Disconnected -= Connection_Disconnected;
					(conn as T).Disposed -= Connection_Disposed;
				}
				_ = _clients.Remove(conn as T);
			}
			catch (Exception ex)
			{
				_ = Entities.WebErrorLog.Instance.StartLog(ex);
			}
			return Task.CompletedTask;
		}
		private Task Connection_Disconnected(object conn, Scale.EventArguments.DisconnectEventArgs e)
		{
			try
			{
				// Disposes the connection before unsubscribing and removing it from the list.
				if (conn != null)
				{
					(conn as T).Dispose();
					(conn as T).Disconnected -= Connection_Disconnected;
					(conn as T).Disposed -= Connection_Disposed;
				}
				_ = _clients.Remove(conn as T);
			}
			catch (Exception ex)
			{
				_ = Entities.WebErrorLog.Instance.StartLog(ex);
			}
			return Task.CompletedTask;
		}
	}
}
