/*
 * Fetches the current user's information over a SignalR hub. The "OnGetItem" handler completes a
 * completion source that GetAsync waits on. GetAsync holds the connection semaphore, checks the
 * connection, sends a request carrying only the token and transaction name, and then waits up to
 * 10 seconds. Every exception, cancellation included, is logged and returned in the result.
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

public class UserInformationClientHub : RetriableHubConnection, IUserInfoSignalRClient
{
	public string ContextGuid { get; set; }
	/// <summary>
	/// Completed by the "OnGetItem" handler and replaced on each GetAsync call.
	/// </summary>
	private TaskCompletionSource<WebUserInformation> _getTask;
	public UserInformationClientHub(string contextGuid, string endPointUrl, ILogger logger) :
		base(endPointUrl, logger)
	{
		this.ContextGuid = contextGuid;
	}

	public override Task InitializeConnectionAsync()
	{
		try
		{
			Connection.On<WebUserInformation>("OnGetItem", e =>
			{
				try
				{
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

	public async Task<ReturnedSaveFuncInfoWithValue<WebUserInformation>> GetAsync(CancellationToken token, string tranName)
	{
		var res = new ReturnedSaveFuncInfoWithValue<WebUserInformation>();
		// Ensures finally releases the semaphore only after WaitAsync has succeeded.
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

			await Connection.SendAsync("GetAsync", token, tranName);

			// The source is created after SendAsync returns, and the previous source is replaced
			// without being cancelled.
			_getTask = new();
			// Ten seconds without a reply ends the wait and reports the cancelled-token error.
			var delayTask = Task.Delay(10000);
			if (await Task.WhenAny(delayTask, _getTask.Task) == delayTask)
			{
				return res.AddErrorTokenIsCancelled("token is Cancelled!");
			}

			res.value = await _getTask.Task;


		}
		catch (System.Exception ex)
		{
			// OperationCanceledException also lands here, so cancellation comes back as an error
			// result rather than an exception.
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
