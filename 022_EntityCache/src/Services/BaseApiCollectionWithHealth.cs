/*
 * Holds a named set of API client objects and tracks one connection status for them by polling a
 * health URL in a background loop. Start launches HealthCheckLoopAsync, which sends a GET to the
 * URL, takes the status from the HTTP result and stores the parsed ApiHealth. When the status
 * changes it raises both status events, then waits HealthyInterval or UnhealthyInterval.
 * ReportSuccess marks the status Connected and releases a semaphore, which ends the current wait
 * early so the next check runs at once. Dispose cancels the loop and frees the semaphore and the
 * HttpClient.
 */
using ClientHub.WelreTra.LockApi;
using PacketParser;
using PacketParser.Connection;
using PacketParser.Connection.LowLevel.Accounting.Lock;
using PacketParser.Entities;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace EntityCache.Services
{
	public class BaseApiCollectionWithHealth : IDisposable, ISuccessReporter
    {
		/// <summary>
		/// Maps a name to an API client object; the second constructor leaves this null, and
		/// subclasses fill it in their own constructors.
		/// </summary>
		protected Dictionary<string, object> _apis;
		private string _healthEndpointUrl;
		private HealthCheckPolicy _policy;
		private HttpClient _httpClient;
		private Task _healthLoopTask;
		private CancellationTokenSource _cts;
		/// <summary>
		/// Starts with a count of zero, and each ReportSuccess adds one; WaitWithResetAsync drains
		/// the count first, so only a release that arrives during a wait ends that wait early.
		/// </summary>
		private SemaphoreSlim _delayResetSignal;
		private EnConnectionState _currentStatus;
		private ApiHealth _lastHealth;
		/// <summary>
		/// Declared volatile so that a Dispose on one thread is seen by ReportSuccess calls on
		/// other threads.
		/// </summary>
		private volatile bool _disposed;

		public event Action<object, EnConnectionState> HealthStatusChanged;
		public event Func<object, EnConnectionState, Task> HealthStatusChangedAsync;

		/// <summary>
		/// Runs the synchronous handler on the thread pool without awaiting it, so a slow handler
		/// cannot hold up the health loop; its exceptions are logged.
		/// </summary>
		private static void FireEvent(Action<object, EnConnectionState> handler, EnConnectionState status, object sender)
		{
			if (handler == null) return;
			_ = Task.Run(() =>
			{
				try
				{
					handler.Invoke(sender, status);
				}
				catch (Exception ex)
				{
					WebErrorLog.Instance.StartLog(ex);
				}
			});
		}

		/// <summary>
		/// Awaits the asynchronous handler and logs any exception instead of passing it to the
		/// loop.
		/// </summary>
		private static async Task FireEventAsync(Func<object, EnConnectionState, Task> handler, EnConnectionState status, object sender)
		{
			if (handler == null) return;
			try
			{
				await handler(sender, status);
			}
			catch (Exception ex)
			{
				WebErrorLog.Instance.StartLog(ex);
			}
		}

		public EnConnectionState CurrentStatus => _currentStatus;
		public ApiHealth LastHealth => _lastHealth;
		public IReadOnlyDictionary<string, object> Apis => _apis;

		public BaseApiCollectionWithHealth(Dictionary<string, object> apis, string baseAddress, string healthEndpointPath, HealthCheckPolicy policy = null)
		{
			_apis = apis ?? new Dictionary<string, object>();
			_healthEndpointUrl = (baseAddress ?? throw new ArgumentNullException(nameof(baseAddress))) + (healthEndpointPath ?? throw new ArgumentNullException(nameof(healthEndpointPath)));
			_policy = policy ?? new HealthCheckPolicy();
			_httpClient = new HttpClient();
			_currentStatus = EnConnectionState.Disconnected;
			_delayResetSignal = new SemaphoreSlim(0);
			_cts = new CancellationTokenSource();
		}

		public BaseApiCollectionWithHealth(string baseAddress, string healthEndpointPath, HealthCheckPolicy policy = null)
		{
			_healthEndpointUrl = (baseAddress ?? throw new ArgumentNullException(nameof(baseAddress))) + (healthEndpointPath ?? throw new ArgumentNullException(nameof(healthEndpointPath)));
			_policy = policy ?? new HealthCheckPolicy();
			_httpClient = new HttpClient();
			_currentStatus = EnConnectionState.Disconnected;
			_delayResetSignal = new SemaphoreSlim(0);
			_cts = new CancellationTokenSource();
		}

		/// <summary>
		/// The loop reads the URL and the policy again on every pass, so a change here takes effect
		/// on the next check and needs no restart.
		/// </summary>
		public void UpdateConfiguration(string baseAddress,string healthEndpointPath,HealthCheckPolicy policy = null)
		{
			_healthEndpointUrl = (baseAddress ?? throw new ArgumentNullException(nameof(baseAddress))) + (healthEndpointPath ?? throw new ArgumentNullException(nameof(healthEndpointPath)));
			_policy = policy ?? new HealthCheckPolicy();
		}

		public void Start(CancellationToken? externalToken = null)
		{
			if (_disposed) throw new ObjectDisposedException(nameof(BaseApiCollectionWithHealth));

			if (externalToken.HasValue)
			{
				// The linked source cancels when either the internal token or the caller's token
				// cancels, and Dispose later cancels this linked source.
				var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(_cts.Token, externalToken.Value);
				var oldCts = _cts;
				_cts = linkedCts;
				oldCts.Dispose();
			}

			// A new loop starts only when none exists or the previous one has finished, so calling
			// Start again does not run two loops at once.
			if (_healthLoopTask == null || _healthLoopTask.IsCompleted)
				_healthLoopTask = HealthCheckLoopAsync(_cts.Token);
		}

		public void ReportSuccess()
		{
			if (_disposed) return;

			// The events fire only on a change of status, but the release below happens on every
			// success so that the next wait is cut short.
			if (_currentStatus != EnConnectionState.Connected)
			{
				_currentStatus = EnConnectionState.Connected;
				FireEvent(HealthStatusChanged, EnConnectionState.Connected, this);
				_ = FireEventAsync(HealthStatusChangedAsync, EnConnectionState.Connected, this);
			}

			_delayResetSignal.Release();
		}

		private async Task HealthCheckLoopAsync(CancellationToken token)
		{
			TimeSpan interval = _policy.UnhealthyInterval;

			while (!token.IsCancellationRequested)
			{
				try
				{
					if (token.IsCancellationRequested) break;

					var response = await _httpClient.GetAsync(_healthEndpointUrl, token);

					// The status depends only on the HTTP status code; the body is parsed in
					// either case.
					EnConnectionState newStatus = response.IsSuccessStatusCode
						? EnConnectionState.Connected   
						: EnConnectionState.Disconnected;

					var responseString = await response.Content.ReadAsStringAsync();

					// If parsing throws, the catch block below sets the status to Disconnected
					// even when the HTTP call succeeded.
					var apiHealth = Json.FromJson<ApiHealth>(responseString);
					_lastHealth = apiHealth;
					
					if (_currentStatus != newStatus)
					{
						_currentStatus = newStatus;
						FireEvent(HealthStatusChanged, newStatus, this);
						// Synchronous handlers run without being awaited, while the asynchronous
						// handler is awaited before the loop moves on to its wait.
						await FireEventAsync(HealthStatusChangedAsync, newStatus, this);
					}

					interval = newStatus == EnConnectionState.Connected
						? _policy.HealthyInterval
						: _policy.UnhealthyInterval;
				}
				catch (OperationCanceledException)
				{
					// Cancellation ends the loop without raising a status change.
					break;
				}
				catch (Exception ex)
				{
					WebErrorLog.Instance.StartLog(ex);
					// After a failed check, LastHealth reads null until a later check succeeds.
					_lastHealth = null;
					if (_currentStatus != EnConnectionState.Disconnected)
					{
						_currentStatus = EnConnectionState.Disconnected;
						FireEvent(HealthStatusChanged, EnConnectionState.Disconnected, this);
						await FireEventAsync(HealthStatusChangedAsync, EnConnectionState.Disconnected, this);
					}

					interval = _policy.UnhealthyInterval;
				}

				
				try
				{
					await WaitWithResetAsync(interval, token);
				}
				catch (OperationCanceledException)
				{
					break;
				}
			}
		}

		/// <summary>
		/// Returns when the interval elapses or when a ReportSuccess release arrives, whichever
		/// comes first. For example, with a 30-second healthy interval and a success reported after
		/// 5 seconds, it returns at 5 seconds and the loop checks again at once.
		/// </summary>
		private async Task WaitWithResetAsync(TimeSpan interval, CancellationToken token)
		{
			// A null semaphore means Dispose has run; throwing OperationCanceledException makes
			// the loop's catch block end the loop.
			if (token.IsCancellationRequested || _delayResetSignal == null)
				throw new OperationCanceledException();

			// Releases that piled up during the health check are dropped here, so they do not skip
			// the wait that follows.
			while (_delayResetSignal.CurrentCount > 0)
				_delayResetSignal.Wait(0);

			using var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(token);
			var delayTask = Task.Delay(interval, linkedCts.Token);
			var resetTask = _delayResetSignal.WaitAsync(linkedCts.Token);

			await Task.WhenAny(delayTask, resetTask);
			// Cancels whichever task is still pending; otherwise a leftover WaitAsync could take
			// the next release and a delay timer could stay alive.
			linkedCts.Cancel();
		}

		public void Dispose()
		{
			if (_disposed) return;
			_disposed = true;

			// Cancelling first lets the loop leave its wait before the semaphore it waits on is
			// disposed on the next lines.
			_cts?.Cancel();
			_cts?.Dispose();
			_cts = null;

			_delayResetSignal?.Dispose();
			_delayResetSignal = null;

			_httpClient?.Dispose();
		}
	}
}
