/*
 * Keeps one process-wide registry of TCP clients, keyed by IP and port, and guards it with a
 * single semaphore so lookups, registration and removal never overlap. SetInstanceAsync(config)
 * builds a client, registers it under the config's address, and hooks its disposal and queue
 * events. After releasing the lock it creates one QueueSemaphore per configured queue; each of
 * these looks the client up again through GetInstanceAsync. Queue events and connection-state
 * changes are relayed to CallCenterHub.Server when that server is set. When a client reports
 * disposal, it is removed from the registry and the handlers attached here are detached.
 */
using IssabelCore.SignalRHub;
using PacketParser.Entities;
using Serilog;

namespace IssabelCore.Business;

public class IssableInstanceHolder
{
    private IssableInstanceHolder key;
    public static event Func<object, PacketParser.EventArgs.Connection.ConnectionStateEventArgs, Task>
      ConnectionStateChanged;


    /// <summary>
    /// Keys are compared by the struct's default value equality over Ip and Port, so a freshly
    /// built key with the same address finds the stored client.
    /// </summary>
    static Dictionary<IssableInstanceInfo, IssableTcpClient> _instances = new();
    /// <summary>
    /// Holds at most one holder, so it works as an async lock; it is not reentrant, and a caller
    /// that already holds it must not wait on it again.
    /// </summary>
    static SemaphoreSlim _semaphore = new(1, 1);

    /// <summary>
    /// Takes the same semaphore as Get and Set, waiting synchronously.
    /// </summary>
    private static bool RemoveInstances(string ip, int port)
    {
        _semaphore.Wait();
        try
        {
            var key = new IssableInstanceInfo { Port = port, Ip = ip };
            return _instances.Remove(key, out _) ;

        }
        catch (Exception ex)
        {

            Log.Error(ex.Message);
        }
        finally
        {
            _semaphore.Release();
        }
        // Reached only when Remove threw and the error was logged.
        return false;
    }

    /// <summary>
    /// Returns null when no client is registered for this ip and port.
    /// </summary>
    public static async Task<IssableTcpClient> GetInstanceAsync(int port, string ip)
    {
        IssableTcpClient? ret = null;
        await _semaphore.WaitAsync();
        try
        {
            _instances.TryGetValue(new IssableInstanceInfo()
            {
                Port = port,
                Ip = ip
            }, out ret);

        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
        finally
        {
            _semaphore?.Release();
        }

        return ret;
    }

    public static async Task<IssableTcpClient> SetInstanceAsync(PacketParser.Issabel.SolvereneCallCenterBase config)
    {
        try
        {
            // The connection-state relay is attached here, before registration; the remaining
            // handlers are attached only once registration succeeds.
            var issableClient = new IssableTcpClient(config);
            issableClient.ConnectionStateChanged += IssableClient_ConnectionStateChanged;
            await SetInstanceAsync(config, issableClient);
            return issableClient;
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            throw;
        }
    }

    /// <summary>
    /// Fails if a client already holds this address; the error is logged below and rethrown to
    /// the caller.
    /// </summary>
    private static async Task SetInstanceAsync(PacketParser.Issabel.SolvereneCallCenterBase callCenter,
        IssableTcpClient instance)
    {
        // Tracks the early release below, so the finally block does not release a second time; a
        // second release would exceed the semaphore's maximum of one and throw.
        var released = false;
        try
        {
            await _semaphore.WaitAsync();
            var key = new IssableInstanceInfo()
            {
                Port = callCenter.Port,
                Ip = callCenter.Ip
            };

            if (_instances.TryGetValue(key, out _))
            {
                throw new Exception("instance already exists!");
            }

            _instances.Add(key, instance);
            instance.OnDisposed += Instance_OnDisposed;
            instance.OnQueueAbandon += Instance_OnQueueAbandon;
            instance.OnQueueAssingedToAgent += Instance_OnQueueAssingedToAgent;
            instance.OnQueueJoin += Instance_OnQueueJoin;
            // Released before the queue objects are built, because QueueSemaphore.FactoryAsync
            // calls GetInstanceAsync, which waits on this same lock and would never get it.
            _semaphore.Release();
            released = true;
            var listqueues = new List<QueueManager.QueueSemaphore>();
            // A null queue list is replaced with an empty one on the config itself, so no queue
            // objects are created.
            callCenter.Queues ??= new List<PacketParser.Issabel.SolvereneQueue>();
            foreach (var item in callCenter.Queues)
            {
                // Each queue object subscribes itself to this client's events, and those
                // subscriptions keep it reachable.
                var q = await QueueManager.QueueSemaphore.FactoryAsync(callCenter, item.Number);
                listqueues.Add(q);
            }

        }
        catch (Exception e)
        {
            Log.Error(e, "");
            throw;
        }
        finally
        {
            if (!released)
                _semaphore?.Release();
        }


    }

    private static async Task Instance_OnDisposed(object sender, EventArgs e)
    {
        try
        {
            // A sender of any other type makes the cast throw, and the exception is logged below.
            var tcpassistant = (IssableTcpClient)sender;

            bool res = RemoveInstances(tcpassistant.HostIpAddress, tcpassistant.PortNumber);
            if (res)
                tcpassistant.OnDisposed -= Instance_OnDisposed;

            // Detaches every handler this holder attached, whether or not the registry entry was
            // found; removing a handler that is not attached has no effect.
            tcpassistant.OnDisposed -= Instance_OnDisposed;
            tcpassistant.ConnectionStateChanged -= IssableClient_ConnectionStateChanged;
            tcpassistant.OnQueueAbandon -= Instance_OnQueueAbandon;
            tcpassistant.OnQueueAssingedToAgent -= Instance_OnQueueAssingedToAgent;
            tcpassistant.OnQueueJoin -= Instance_OnQueueJoin;
        }
        catch (Exception ex)
        {
            Log.Error(ex, "");
        }
    }

    private static async Task IssableClient_ConnectionStateChanged(object sender, PacketParser.EventArgs.Connection.ConnectionStateEventArgs e)
    {
        try
        {
            // Status changes are dropped while the hub server is not set.
            if (CallCenterHub.Server != null)
                await CallCenterHub.Server.OnIssableEvent_Status(sender, e);
        }
        catch (Exception ex)
        {

            Log.Error(ex, "");
            throw;
        }
    }

    private static void Instance_OnQueueAssingedToAgent(PacketParser.EventArgs.Crm.CallCenter.QueueAssingedToAgentEventArgs e)
    {
        CallCenterHub.Server?.SendQueueAssingedToAgent(e);
    }

    private static void Instance_OnQueueAbandon(PacketParser.EventArgs.Crm.CallCenter.QueueAbandonEventArgs e)
    {
        CallCenterHub.Server?.SendOnQueueAbandon(e);

    }

    private static void Instance_OnQueueJoin(PacketParser.EventArgs.Crm.CallCenter.QueueJoinEventArgs e)
    {
        CallCenterHub.Server?.SendOnQueueJoin(e);
    }
}

/// <summary>
/// Registry key: two instances are equal when both Ip and Port match.
/// </summary>
struct IssableInstanceInfo
{
    public string? Ip;
    public int Port;
}
