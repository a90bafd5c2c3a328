/*
 * Fetches a user account over a SignalR hub by sending a request and waiting for the server to
 * push the reply. InitializeConnectionAsync registers an "OnGetUser" handler that completes the
 * pending completion source. GetAsync holds the base class's connection semaphore, checks the
 * connection and replaces the completion source. It then sends the request and waits up to 10
 * seconds for that handler. Other failures are logged and returned in the result, but cancellation
 * exceptions are rethrown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using PacketParser.Connection.LowLevel;
using Microsoft.AspNetCore.SignalR.Client;

namespace ClientHub;

public class UserAccClientHub : RetriableHubConnection, IUserAccSignalRClient
{
	public string ContextGuid { get; set; }
	/// <summary>
	/// Pending reply for the current GetAsync call; the handler completes it and each new call
	/// replaces it.
	/// </summary>
	private TaskCompletionSource<WebUserAcc>? _getTask;
	public UserAccClientHub(string contextGuid, string endPointUrl, ILogger logger) :
		base(endPointUrl, logger)
	{
		this.ContextGuid = contextGuid;
	}

	public override Task InitializeConnectionAsync()
	{
		try
		{
			Connection.On<WebUserAcc>("OnGetUser", e =>
			{
				try
				{
					// When no request is pending, the null check skips the call; a duplicate reply
					// makes TrySetResult return false.
					_getTask?.TrySetResult(e);
				}
				catch (System.Exception ex)
				{
					Log.Error(ex, "");
				}
			});
		}
		catch (System.Exception ex)
		{
			Log.Error(ex, "");
		}
		return Task.CompletedTask;
	}
	public async Task<ReturnedSaveFuncInfoWithValue<WebUserAcc>> GetAsync(Guid guid
		, CancellationToken token, string tranName)
	{
		var res = new ReturnedSaveFuncInfoWithValue<WebUserAcc>();
		// Lets finally release the semaphore only if WaitAsync succeeded; if WaitAsync throws,
		// nothing is released.
		bool semaphoreHasBeenTaken = false;
		try
		{
			await _connectionSemaphore.WaitAsync(token);
			semaphoreHasBeenTaken = true;
			if (IsDisposed || token.IsCancellationRequested)
			{
				return res.AddErrorTokenIsCancelled("token is Cancelled!");
			}

			res.AddReturnedValue(await CheckConnectionAsync());
			if (res.HasError)
			{
				return res;
			}

			// A source left over from an earlier call is cancelled so anything still awaiting it
			// finishes.
			_getTask?.TrySetCanceled();

			_getTask = new TaskCompletionSource<WebUserAcc>();

			await Connection.SendAsync("GetAsync", guid, token, tranName);
			// The 10000 ms timer ignores the token; a timeout is reported with the same cancelled
			// error as a cancelled token.
			var delayTask = Task.Delay(10000);
			if (await Task.WhenAny(delayTask, _getTask.Task) == delayTask)
			{
				return res.AddErrorTokenIsCancelled("token is Cancelled!");
			}

			res.value = await _getTask.Task;


		}
		catch (OperationCanceledException)
		{
			// Cancellation from WaitAsync or SendAsync reaches the caller instead of becoming an
			// error result.
			throw;
		}
		catch (System.Exception ex)
		{
			Log.Error(ex, "");
			res.AddReturnedValue(ex);
		}
		finally
		{
			if (semaphoreHasBeenTaken && !IsDisposed) { _connectionSemaphore.Release(); }
		}

		return res;
	}
}
