/*
 * Turns text arriving on a scale connection into weight events. Each received chunk is appended to
 * a shared buffer under a semaphore. Weight frames are then matched by regex, removed from the
 * buffer and raised through NewWeight one at a time until no match remains. The buffer is also
 * cleared by a background loop every minute, on disconnect, and after a receipt once more than ten
 * minutes have passed since the last such clear. Dispose detaches both connection handlers and the
 * events.
 */
using PacketParser;
using PacketParser.Entities.Interfaces;
using PacketParser.Scale;
using PacketParser.Scale.EventArguments;
using Serilog;
using System;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;

namespace ScaleWirelessApi.CommandParsers
{
	public class TakinScaleCommandParser : IScalePacketParser
	{
		private bool _isDisposed;
		public bool IsDisposed { get { return _isDisposed; } }

		/// <summary>
		/// Lets only one Connection_Received call at a time append to and scan the buffer.
		/// </summary>
		private SemaphoreSlim _recivedSemaphore = new SemaphoreSlim(1);

		private string buffer;
		private readonly ILogger logger;
		/// <summary>
		/// Matches "wn", an optional minus, digits with an optional point, then "kg", with letters
		/// in either case and optional CR/LF around it.
		/// </summary>
		private MicroScaleInfo _scale; Regex readWeightRegex = new Regex(@"[\r\n]*[wW]{1}[nN]{1}[-]{0,1}[0-9]{0,10}[\.]{0,1}[0-9]{0,10}[kK]{1}[gG]{1}[\r\n]*");
		public IScaleConnection Connection { get; private set; }

		/// <summary>
		/// Starts a month back, so the first received chunk always ends by emptying the buffer.
		/// </summary>
		private DateTime _lastResetBufferTime = DateTime.Now.AddMonths(-1);
		public TakinScaleCommandParser(IScaleConnection connection, ILogger logger, MicroScaleInfo microScaleInfo)
		{
			Connection = connection;
			this.logger = logger;
			_scale = microScaleInfo;
			Connection.Received += Connection_Received;
			Connection.Disconnected += Connection_Disconnected;

			Task.Run(ResetBufferAsync);
		}

		/// <summary>
		/// Runs until disposal, emptying the buffer every 60 seconds and dropping any partial frame
		/// held at that moment.
		/// </summary>
		private async Task ResetBufferAsync()
		{
			while (!IsDisposed)
			{
				try
				{
					#region Reset Buffer
					if (!string.IsNullOrEmpty(buffer))
					{
						buffer = "";
					}
					#endregion
				}
				catch (Exception ex)
				{
					Log.Error(ex, "");
				}
				finally
				{
					await Task.Delay(60000);
				}
			}
		}


		private Task Connection_Disconnected(object sender, DisconnectEventArgs e)
		{
			buffer = "";

			return Task.CompletedTask;
		}

		private async Task Connection_Received(object sender, ReadEventArgs e)
		{
			if (IsDisposed)
				throw new ObjectDisposedException(nameof(TakinScaleCommandParser));

			bool semaphoreHasBeenTaken = false;

			try
			{
				await _recivedSemaphore.WaitAsync();
				semaphoreHasBeenTaken = true;

				bool hasChange = false;
				buffer += e.Data;
				logger.Verbose("buffer: {buffer}", buffer);
				do
				{
					{
						Console.WriteLine("takin data received: " + buffer);
						var match = readWeightRegex.Match(buffer);
						if (!string.IsNullOrEmpty(match.Value))
						{
							// Replace removes every copy of the matched frame, not only the first.
							buffer = buffer.Replace(match.Value, "");
						}

						if (match.Success && NewWeight != null)
						{
							// Example: "WN12.5KG" lowercases to "wn12.5kg" and strips down to
							// "12.5", which is parsed with four digits after the point.
							var ea = new WeightEventArgs(_scale.WeightZarib, match.Value.ToLower().Replace("wn", "").Replace("\n", "").Replace("\n", "").Replace("kg", "").ParseToDecimal(digitAfterPoint: 4), null, null, _scale, DateTime.Now);
							// Raised on a pool thread, so subscribers run outside the semaphore.
							Task.Run(async () => await NewWeight.RaiseEvent(this, ea));
							hasChange = true;
						}
						else
						{
							hasChange = false;
							break;
						}
					}
				} while (hasChange);

				if (DateTime.Now.Subtract(_lastResetBufferTime).TotalMinutes > 10)
				{
					_lastResetBufferTime = DateTime.Now;
					buffer = "";
				}
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
			finally
			{
				// Dispose sets the semaphore to null, so after disposal the release is skipped.
				if (semaphoreHasBeenTaken && !IsDisposed)
					_recivedSemaphore.Release();
			}
		}

		public event Func<object, PacketParser.Scale.EventArguments.FactorEventArgs, Task> NewFactor;
		public event Func<object, PacketParser.Scale.EventArguments.PacketEventArgs, Task> NewMessage;
		public event Func<object, PacketParser.Scale.EventArguments.WeightEventArgs, Task> NewWeight;
		public event Func<object, PacketParser.EventArgs.ShowMessageEventArgs, Task> MessageForUser;

		public virtual void Dispose()
		{
			try
			{
				if (_isDisposed)
					return;

				_isDisposed = true;
				buffer = null;
				NewFactor = null;
				NewWeight = null;
				NewMessage = null;
				if (Connection != null)
				{
					Connection.Received -= Connection_Received;
					Connection.Disconnected -= Connection_Disconnected;
				}
				_recivedSemaphore?.Dispose();
				_recivedSemaphore = null;
			}
			catch (Exception ex)
			{
				Log.Error(ex, "");
			}
		}
    }
}
