/*
 * Keeps one process-wide registry of Issabel TCP clients, keyed by ip and port and guarded by a
 * single semaphore so lookups, inserts and removals never interleave. The public SetInstanceAsync
 * builds a client from a call center config and hooks its connection-state event. The private
 * overload then registers the client, wires its disposal and queue events, and creates a
 * QueueSemaphore for each configured queue number. When a client raises OnDisposed, the handler
 * removes it from the registry and detaches all five handlers this class attached.
 * Connection-state and queue events are forwarded to CallCenterHub.Server only while it is set.
 */
using IssabelCore.Business.QueueManager;
using IssabelCore.SignalRHub;
using PacketParser.EventArgs.Connection;
using PacketParser.EventArgs.Crm.CallCenter;
using PacketParser.Issabel;

namespace IssabelCore.Business;

public class IssableInstanceHolder
{

    private IssableInstanceHolder key;
    /// <summary>
    /// Each lookup builds a fresh IssableInstanceInfo, so a match depends on how that type compares
    /// Ip and Port.
    /// </summary>
    private static Dictionary<IssableInstanceInfo, IssableTcpClient> _instances = new Dictionary<IssableInstanceInfo, IssableTcpClient>();


    /// <summary>
    /// An initial and maximum count of 1 makes this a mutex over _instances; it is not reentrant,
    /// so code holding it must not call another method here that waits on it.
    /// </summary>
    private static SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);

    public static event Func<Object, ConnectionStateEventArgs, Task> ConnectionStateChanged;


    /// <summary>
    /// Called from the disposal handler; takes the semaphore itself.
    /// </summary>
    private static bool RemoveInstances(string ip, int port)
    {
        // This uses a blocking Wait rather than WaitAsync because the method is synchronous and is
        // called from the disposal handler.
        _semaphore.Wait();
        try
        {

            IssableInstanceInfo issableInstanceInfo = new IssableInstanceInfo()
            {
                Port = port,
                Ip = ip
            };
            // This returns false when no client was registered for the pair; the removed client
            // itself is discarded.
            return _instances.Remove(issableInstanceInfo, out IssableTcpClient t);
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e.Message);
        }
        finally
        {
            _semaphore.Release();
        }
        // This line is reached only after an exception has been logged.
        return false;
    }

    public static async Task<IssableTcpClient?> GetInstanceAsync(int port, string ip)
    {
        IssableTcpClient? ret = null;
        await _semaphore.WaitAsync();
        try
        {

            IssableInstanceInfo issableInstanceInfo = new IssableInstanceInfo()
            {
                Port = port,
                Ip = ip
            };
            // On a miss, ret stays null and the caller gets null.
            _instances.TryGetValue(issableInstanceInfo, out ret);
        }
        catch (Exception exp)
        {
            Serilog.Log.Error(exp,"");
        }
        finally
        {
            _semaphore?.Release();
        }
        return ret;
    }

    public static async Task<IssableTcpClient> SetInstanceAsync(SolvereneCallCenterBase config)
    {

        try
        {
            IssableTcpClient issabelClient = new IssableTcpClient(config);

            // The handler is attached before registration, so state changes raised during
            // registration are forwarded too.
            issabelClient.ConnectionStateChanged += IssableClient_ConnectionStateChanged;
            await SetInstanceAsync(config, issabelClient);

            return issabelClient;
        }
        catch (Exception e)
        {
            Serilog.Log.Error(e,"");
            throw;
        }
    }

    private static async Task SetInstanceAsync(SolvereneCallCenterBase callCenter, IssableTcpClient instance)
    {
        try
        {
            await _semaphore.WaitAsync();

            IssableInstanceInfo issableInstanceInfo = new IssableInstanceInfo()
            {
                Port = callCenter.Port,
                Ip = callCenter.Ip
            };

            // A second client for the same ip and port is rejected; the exception is caught and
            // logged below, so the registry keeps the first client.
            if (_instances.TryGetValue(issableInstanceInfo, out IssableTcpClient? tcp))
            {
                throw new Exception("instance already exists!");
            }

            _instances.Add(issableInstanceInfo, instance);
            instance.OnDisposed += Instance_OnDisposed;
            instance.OnQueueAbandon += Instance_OnQueueAbandon;
            instance.OnQueueAssingedToAgent += Instance_OnQueueAssingedToAgent;
            instance.OnQueueJoin += Instance_OnQueueJoin;
            List<QueueSemaphore> listqueues = new List<QueueSemaphore>();
            // A null queue list is treated as empty, so no QueueSemaphore is created.
            callCenter.Queues ??= new List<SolvereneQueue>();
            foreach (SolvereneQueue item in callCenter.Queues)
            {
                // This is awaited while the registry lock is held, so every other lookup waits
                // until all the queues are set up.
                QueueSemaphore queueSemaphore = await QueueSemaphore.FactoryAsync(callCenter, item.Number, instance);
                listqueues.Add(queueSemaphore);
            }
        }
        catch (Exception exception)
        {
            Serilog.Log.Error(exception,"");
        }
        finally
        {
            _semaphore?.Release();
        }
    }

    /// <summary>
    /// The client is removed from the registry first, so lookups stop returning it before its
    /// handlers are detached.
    /// </summary>
    private static async Task Instance_OnDisposed(object sender, EventArgs e)
    {
        try
        {
            IssableTcpClient instance = (IssableTcpClient)sender;
            bool result = RemoveInstances(instance.HostIpAddress, instance.PortNumber);
            if (result)
            {
                instance.OnDisposed -= Instance_OnDisposed;
            }

            instance.OnDisposed -= Instance_OnDisposed;

            instance.ConnectionStateChanged -= IssableClient_ConnectionStateChanged;
            instance.OnQueueAbandon -= Instance_OnQueueAbandon;
            instance.OnQueueAssingedToAgent -= Instance_OnQueueAssingedToAgent;
            instance.OnQueueJoin -= Instance_OnQueueJoin;
        }
        catch (Exception exc)
        {
            Serilog.Log.Error(exc, "");
        }
    }

    private static async Task IssableClient_ConnectionStateChanged(object sender, ConnectionStateEventArgs e)
    {
        try
        {
            // Events arriving while no hub server exists are dropped silently.
            if (CallCenterHub.Server != null)
            {
                await CallCenterHub.Server.OnIssableEvent_Status(sender, e);
            }
        }
        catch (Exception exc)
        {
            Serilog.Log.Error(exc, "");
            throw;
        }
    }

    /// <summary>
    /// The queue events pass their args straight to the matching hub send method when a hub server
    /// exists.
    /// </summary>
    private static Task Instance_OnQueueAssingedToAgent(QueueAssingedToAgentEventArgs e)
    {
        return CallCenterHub.Server?.SendQueueAssingedToAgent(e);
    }

    private static Task Instance_OnQueueAbandon(QueueAbandonEventArgs e)
    {
        return CallCenterHub.Server?.SendOnQueueAbandon(e);
    }

    private static Task Instance_OnQueueJoin(QueueJoinEventArgs e)
    {
        return CallCenterHub.Server?.SendOnQueueJoin(e);
    }


}
