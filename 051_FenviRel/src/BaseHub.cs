/*
 * A SignalR hub base class that keeps a shared table of connected clients, each described by a
 * connection-info object of type T, keyed by connection id. OnConnectedAsync registers a client
 * and OnDisconnectedAsync or a send timeout removes it. Clients push instructions through
 * SystemMessagesAsync, which handles them in the background; a ping gets a pong back, and a
 * settings message is stored on the client's entry. Every method that touches the table waits on
 * one shared semaphore for up to 10 seconds. If that wait times out, the method carries on without
 * the lock.
 */
namespace FenviRel;
using Microsoft.AspNetCore.Http.Connections;
using Microsoft.AspNetCore.Http.Connections.Features;
using Microsoft.AspNetCore.SignalR;
using PacketParser;
using PacketParser.Connection;
using PacketParser.Entities;
using PacketParser.Issabel;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using BusinessLayer = PacketParser.BusinessLayer;
using Connection = PacketParser.Connection;
using Entities = PacketParser.Entities;

/// <summary>
/// The static members belong to each closed generic type, so all hub instances for the same T share
/// one connection table, one semaphore and the captured caller proxies.
/// </summary>
public class BaseHub<T> : Hub where T : BaseConnectionInfo, new()
{
  /// <summary>
  /// This is a single-slot gate that serialises adds, lookups and removals. A caller that gets
  /// false from WaitAsync must not call Release, which is why each method tracks
  /// semaphoreHasBeenTaken.
  /// </summary>
  private static SemaphoreSlim _connectionSemaphore = new SemaphoreSlim(1, 1);
  private static ConcurrentDictionary<string, T> _connections = new ConcurrentDictionary<string, T>();

  /// <summary>
  /// 5 × 60 × 1000 = 300000 ms, which is five minutes. SendSystemMessageAsync waits this long
  /// before it drops the connection.
  /// </summary>
  private static int connectionTimeOut = 5 * 60 * 1000;

  public static BaseHub<T> Server { get; protected set; }
  protected static IEnumerable<T> Connections => _connections.Values;
  /// <summary>
  /// This holds the Clients of whichever hub instance last called SetServer. Code running outside
  /// an invocation, such as the background message handling, can use it to reach clients.
  /// </summary>
  protected static IHubCallerClients Clients { get; set; }

  public BaseHub()
  {
    Server = this;
  }
  /// <summary> klient pinguje server. A server si odpovida.
  /// </summary>
  [Obsolete("remove on 2027-01-01")]
  public async Task<bool> PingPong(string message)
  {
    using var monitor = new Entities.JaegerMonitor();
    var res = new BusinessLayer.ReturnedSaveFuncInfo();
    try
    {
      // The caller's proxy is found through the shared table, so an id that is not registered gets
      // no reply. The method returns true even when a failure has been caught and logged.
      SetServer(this);
      var client = await GetConnectionAsync(Context.ConnectionId);
      if (client != null)
        await client.SendAsync("PingPongAsync", true).ConfigureAwait(false);

    }
    catch (Exception ex)
    {
      Entities.WebErrorLog.Instance.StartLog(ex);
      res.AddReturnedValue(ex);
    }
    return true;
  }

  /// <summary>
  /// This copies this instance's Clients into the static property. The value parameter is not read.
  /// An error whose message contains "Cannot access a disposed object" is swallowed without
  /// logging, and any other error is logged.
  /// </summary>
  protected void SetServer(BaseHub<T> value)
  {
    try
    {
      Clients = base.Clients;
      Server = this;
    }
    catch (Exception e)
    {
      if (!e.Message.Contains("Cannot access a disposed object"))
        Entities.WebErrorLog.Instance.StartLog(e);
    }
  }
  public override async Task OnConnectedAsync()
  {
    using var monitor = new Entities.JaegerMonitor();
    bool semaphoreHasBeenTaken = false;
    try
    {
      SetServer(this);
      // The connection is still added if this 10-second wait times out; it is just added without
      // holding the gate.
      semaphoreHasBeenTaken = await _connectionSemaphore.WaitAsync(10000);

      var transportType = Context.Features?.Get<IHttpTransportFeature>()?.TransportType;
      var connection = new T() { ConnectionUniqueid = Context.ConnectionId };

      // This check runs after the entry has been built. The exception is caught below and logged,
      // so the connect itself does not fail.
      if (string.IsNullOrEmpty(Context.ConnectionId))
      {
        throw new InvalidOperationException("connectionId is null or empty!!");
      }
      // TryAdd leaves an existing entry with the same id in place.
      _connections.TryAdd(connection.ConnectionUniqueid, connection);
      // This is fire-and-forget, so the connect finishes without waiting the five seconds the
      // settings fallback needs.
      _ = Task.Run(() => SettingTimeOutAsync(connection));
      Entities.WebErrorLog.Instance.Information($"connect by{Context.ConnectionId} \r\n TransportType : {transportType}");
    }
    catch (Exception e)
    {
      Entities.WebErrorLog.Instance.StartLog(e);
    }
    finally
    {
      if (semaphoreHasBeenTaken)
        _connectionSemaphore?.Release();
    }
  }

  private async Task SettingTimeOutAsync(T connection)
  {
    using var monitor = new Entities.JaegerMonitor();
    try
    {
      // The client has 5 seconds to send a setting instruction. After that, an entry with no
      // settings gets clientVersion 1. A setting that arrives later overwrites this one.
      await Task.Delay(5000);
      if (connection.Setting is null)
      {
        connection.Setting = new ClientConnectionSettings()
        {
          clientVersion = 1
        };
      }
    }
    catch (Exception e)
    {
      Entities.WebErrorLog.Instance.StartLog(e);
    }
  }


  /// <summary>
  /// Returns null when the id is not in the table. A failure is logged and then rethrown.
  /// </summary>
  public async Task<T> GetConnectionInfoAsync(string connectionUniqueId)
  {

    using var monitor = new Entities.JaegerMonitor();
    bool semaphoreHasBeenTaken = false;
    try
    {
      semaphoreHasBeenTaken = await _connectionSemaphore.WaitAsync(10000);


      _connections.TryGetValue(connectionUniqueId, out var connection);
      return connection;
    }
    catch (Exception e)
    {
      Entities.WebErrorLog.Instance.StartLog(e);
      throw;
    }
    finally
    {
      if (semaphoreHasBeenTaken)
        _connectionSemaphore?.Release();
    }
  }
  public async Task<ISingleClientProxy> GetConnectionAsync(string connectionUniqueId)
  {
    using var monitor = new Entities.JaegerMonitor();
    bool semaphoreHasBeenTaken = false;
    try
    {
      // The empty-id check runs before the semaphore is requested, so nothing has to be released
      // on this path.
      if (string.IsNullOrEmpty(connectionUniqueId))
      {
        throw new InvalidOperationException("connectionId is null or empty!!");
      }
      semaphoreHasBeenTaken = await _connectionSemaphore.WaitAsync(10000);
      _connections.TryGetValue(connectionUniqueId, out var connection);

      if (connection is null)
      {
        return null;
      }
      // Returns null both for an unregistered id and when no Clients proxy has been captured yet.
      return Clients?.Client(connectionUniqueId);
    }
    catch (Exception e)
    {
      // The log entry includes the whole connection table serialised as JSON, to help match a
      // missing id against what is registered.
      Entities.WebErrorLog.Instance.StartLog(e, "connectionUniqueId:" + connectionUniqueId + "//connections:" + Json.ToStringJson(_connections, false));
      throw;
    }
    finally
    {
      if (semaphoreHasBeenTaken)
        _connectionSemaphore?.Release();
    }
  }

  public override async Task OnDisconnectedAsync(Exception? exception)
  {
    using var monitor = new Entities.JaegerMonitor();
    try
    {
      SetServer(this);
      // The entry is removed before the base handler runs. The exception message, which may be
      // empty, is only recorded as the reason.
      await UnHandleConnection(Context.ConnectionId, "OnDisconnectedAsync/ExceptionMessage:" + exception?.Message);
      await base.OnDisconnectedAsync(exception);
    }
    catch (Exception e)
    {
      Entities.WebErrorLog.Instance.StartLog(e);
    }
  }

  public async Task SystemMessagesAsync(PacketParser.Entities.EnServerMessageInstruction instruction, string data)
  {
    var stopwatch = System.Diagnostics.Stopwatch.StartNew();
    try
    {
      SetServer(this);
      // The handling task is not awaited, so the client's invocation returns at once. Failures are
      // logged inside RecieveSystemMessagesAsync.
      _ = RecieveSystemMessagesAsync(Context.ConnectionId, instruction, data);
    }
    catch (Exception er)
    {
      Entities.WebErrorLog.Instance.StartLog(er);
    }
  }
  /// <summary>
  /// Removes the entry only if it exists, and logs only when TryRemove succeeds. The line counter
  /// marks the last step reached and goes into the error log.
  /// </summary>
  private async Task UnHandleConnection(string connectionId, string reason)
  {
    using var monitor = new Entities.JaegerMonitor();
    bool semaphoreHasBeenTaken = false;
    var line = 0;
    try
    {

      semaphoreHasBeenTaken = await _connectionSemaphore.WaitAsync(10000);
      line = 1;
      _connections.TryGetValue(connectionId, out var connection);
      line = 2;
      if (connection != null)
      {
        line = 3;
        // TryRemove can still fail if another remover ran while the gate was not held, in which
        // case nothing is logged.
        if (_connections.TryRemove(connectionId, out _))
        {
          line = 4;
          Entities.WebErrorLog.Instance.Information($@"connection({connectionId}) has been unhandeled. reson:{reason} /existsConnection:{connection != null}/ connectionId:{connectionId}/ reason:{reason}");
          line = 5;
        }
      }
    }
    catch (Exception e)
    {
      Entities.WebErrorLog.Instance.StartLog(e, $"#line_{line}/_connections is null:{_connections is null}/ connectionId:{connectionId}");
    }
    finally
    {
      if (semaphoreHasBeenTaken)
        _connectionSemaphore.Release();
    }
  }

  private async Task RecieveSystemMessagesAsync(string connectionUniqueId, PacketParser.Entities.EnServerMessageInstruction instruction, string data)
  {
    var line = 0;
    bool semaphoreHasBeenTaken = false;
    try
    {
      // This waits for OnConnectedAsync to register the id, delaying 200 ms per pass only while it
      // is missing. That gives at most 10 × 200 = 2000 ms, after which handling goes ahead even if
      // the id never appeared.
      for (int i = 0; i < 10; i++)
      {
        if (!_connections.ContainsKey(connectionUniqueId))
        {
          await Task.Delay(200);
        }
      }
      // Only setting takes the gate. The ping path reaches SendSystemMessageAsync, which may call
      // UnHandleConnection, and that method waits on the same semaphore.
      if (instruction == EnServerMessageInstruction.setting)
        semaphoreHasBeenTaken = await _connectionSemaphore.WaitAsync(10000);
      line = 1;
      line = 2;

      switch (instruction)
      {
        case EnServerMessageInstruction.ping:
          line = 5;
          await PongAsync(connectionUniqueId);
          break;
        case EnServerMessageInstruction.setting:
          line = 40;
          Connection.ClientConnectionSettings recSetting = Json.FromJson<Connection.ClientConnectionSettings>(data);
          _connections.TryGetValue(connectionUniqueId, out var outConnection);
          if (outConnection is null)
          {
            throw new InvalidOperationException("connection is null!!");
          }
          outConnection.Setting = recSetting;

          break;
        default:
          throw new NotImplementedException($@"instruction:{instruction}");
      }

    }
    catch (Exception e)
    {
      Entities.WebErrorLog.Instance.StartLog(e,
        $@"Line:{line}");
    }
    finally
    {
      if (semaphoreHasBeenTaken)
        _connectionSemaphore?.Release();
    }
  }

  /// <summary>
  /// The 10485760-character limit (10 × 1024 × 1024) is checked outside the try block, so an
  /// oversized payload throws to the caller instead of returning an error result.
  /// </summary>
  public async Task<BusinessLayer.ReturnedSaveFuncInfo> SendSystemMessageAsync(string connectionUniqueId, PacketParser.Entities.EnServerMessageInstruction instruction, string data)
  {
    BusinessLayer.ReturnedSaveFuncInfo ret = new BusinessLayer.ReturnedSaveFuncInfo();
    if ((data?.Length ?? 0) > 10485760)
      throw new ArgumentException($"Data(string) len is {data?.Length:N} characters!");
    try
    {
      var client = Clients.Client(connectionUniqueId);
      if (client is null)
        return ret.AddError("Connection(" + connectionUniqueId + ") not found!");

      // The send is raced against a five-minute delay. The delay does not cancel the send; it only
      // decides whether the connection is dropped.
      var timeout = Task.Delay(connectionTimeOut);
      var delayTask = await Task.WhenAny(timeout, client.SendAsync("RecieveSystemMessagesAsync", instruction, data));

      if (delayTask == timeout)
      {
        // The entry removed here is the one for the hub's current Context.ConnectionId. The
        // connectionUniqueId parameter is not used for this removal.
        await UnHandleConnection(Context.ConnectionId, "SendAsync(" + Context.ConnectionId + ") process rerquets has been timeOut!");
      }
    }
    catch (Exception e)
    {
      Entities.WebErrorLog.Instance.StartLog(e);
      ret.AddReturnedValue(e);
    }
    return ret;
  }

  private async Task PongAsync(string connectionUniqueId)
  {
    try
    {
      SetServer(this);
      if (string.IsNullOrEmpty(connectionUniqueId))
      {
        throw new NullReferenceException(nameof(connectionUniqueId));
      }

      _connections.TryGetValue(connectionUniqueId, out var connection);

      // The reply tells the client whether its id is still in the table. pongNotExists is sent
      // through the same proxy lookup, which works without a table entry.
      if (connection is null)
      {
        await SendSystemMessageAsync(connectionUniqueId, Entities.EnServerMessageInstruction.pongNotExists, null);
        return;
      }
      await SendSystemMessageAsync(connectionUniqueId, Entities.EnServerMessageInstruction.pongExists, null);
    }
    catch (Exception e)
    {
      Entities.WebErrorLog.Instance.StartLog(e);
    }
  }
}
