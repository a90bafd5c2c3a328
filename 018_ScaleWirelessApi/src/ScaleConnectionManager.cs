/*
 * Keeps one live scale connection and one command provider per scale key, in two dictionaries that
 * share the same keys, and exposes the connections through the dictionary interface. Adding a
 * connection replaces any earlier one for that key, builds a fresh CalmeniaCommandProvider for it,
 * reports it to the event receiver as handled, raises StatusChanged with true and subscribes to
 * its Disconnected event. When that event fires, the manager raises StatusChanged with false,
 * reports the scale as unhandled, unsubscribes and removes the key. Clear and Dispose dispose
 * every provider and connection, while Remove only drops the entries.
 */
using PacketParser.Scale;
using PacketParser.Scale.EventArguments;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace ScaleWirelessApi
{
    public class ScaleConnectionManager : IDictionary<MicroScaleInfo, IScaleConnection>, IDisposable
    {
        /// <summary>
        /// To know that if the client is disposed or not.
        /// </summary>
        private bool isDisposed;

        /// <summary>
        /// Gets a handled notification on each add and an unhandled notification on each
        /// disconnect; the constructor rejects null for it.
        /// </summary>
        private readonly IScaleEventReceiver messageAggregator;

        private Dictionary<MicroScaleInfo, IScaleConnection> connections = new Dictionary<MicroScaleInfo, IScaleConnection>();

        /// <summary>
        /// Holds the provider for each key in connections; Add and both Remove overloads change
        /// both maps together, and GetProvider depends on that.
        /// </summary>
        private Dictionary<MicroScaleInfo, CalmeniaCommandProvider> providers = new Dictionary<MicroScaleInfo, CalmeniaCommandProvider>();

        /// <summary>
        /// Appends when ever a client is added or removed.
        /// </summary>
        public event EventHandler<ScaleConnectionEventArgs> StatusChanged = delegate { };

        private readonly ILogger logger;

        public ScaleConnectionManager(IScaleEventReceiver messageAggregator, ILogger logger)
        {
            this.messageAggregator = messageAggregator ?? throw new ArgumentNullException(nameof(messageAggregator));
            this.logger = logger;
        }

        /// <summary>
        /// Setting through the indexer goes to Add, so assigning to an existing key disposes and
        /// replaces the old connection instead of throwing.
        /// </summary>
        public IScaleConnection this[MicroScaleInfo key] { get => connections[key]; set => Add(key, value); }

        /// <summary>
        /// Runs when a tracked connection reports it closed; the lookups tolerate a key that is
        /// already gone, leaving connection or provider null in the unhandled notification.
        /// </summary>
        private Task Value_Disconnected(object sender, DisconnectEventArgs e)
        {
            try
            {
                connections.TryGetValue(e.ScaleInfo, out IScaleConnection connection);
                providers.TryGetValue(e.ScaleInfo, out CalmeniaCommandProvider provider);

                if (e != null)
                {
                    var scale = e.ScaleInfo;
                    // Errors from subscribers are logged to both the instance logger and the
                    // static Serilog logger, so unsubscribing and removing still happen
                    // afterwards.
                    try
                    {
                        StatusChanged?.Invoke(this, new ScaleConnectionEventArgs(scale: e.ScaleInfo, status: false));
                        messageAggregator.Unhandled(new CacheEventArgs(scale, connection, provider));
                    }
                    catch (Exception ex)
                    {
                        logger.Error(ex, "Error thrown from upstream while invoking scale's unhandled event");
                        Log.Error(ex, "Error thrown from upstream while invoking scale's unhandled event");
                    }
                    // Unsubscribing before Remove stops a later Disconnected from this same
                    // connection object from running this handler again.
                    if (connection != null)
                        connection.Disconnected -= Value_Disconnected;
                    Remove(e.ScaleInfo);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                Log.Error(ex, "");
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Checks connections rather than providers, relying on both maps holding the same keys;
        /// returns null for an unknown key.
        /// </summary>
        public CalmeniaCommandProvider GetProvider(MicroScaleInfo key)
        {
            if (connections.ContainsKey(key))
                return providers[key];
            return null;
        }

        public ICollection<MicroScaleInfo> Keys => connections.Keys;

        public ICollection<IScaleConnection> Values => connections.Values;

        public int Count => connections.Count;

        public bool IsReadOnly => false;

        public void Add(MicroScaleInfo key, IScaleConnection value)
        {
            Add(new KeyValuePair<MicroScaleInfo, IScaleConnection>(key, value));
        }

        public void Add(KeyValuePair<MicroScaleInfo, IScaleConnection> item)
        {
            if (isDisposed)
                throw new InvalidOperationException("You can not add to a disposed TcpListenerManager");

            // A connection already stored under this key is disposed and unsubscribed first, so
            // only the newest connection for a scale can trigger Value_Disconnected.
            if (connections.TryGetValue(item.Key, out IScaleConnection cached))
            {
                cached?.Dispose();
                if (cached != null)
                    cached.Disconnected -= Value_Disconnected;
                connections.Remove(item.Key);
            }

            connections.Add(item.Key, item.Value);

            // The provider is always recreated and bound to the new connection, even when one
            // already existed for the key.
            if (providers.TryGetValue(item.Key, out CalmeniaCommandProvider cachedProvider))
            {
                cachedProvider?.Dispose();
                providers.Remove(item.Key);
            }
            providers.Add(item.Key, new CalmeniaCommandProvider(item.Value, messageAggregator, item.Key, logger));

            try
            {
                messageAggregator.Handled(new CacheEventArgs(item.Key, item.Value, providers[item.Key]));
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Error thrown from upstream while invoking scale's handled event");
                Log.Error(ex, "Error thrown from upstream while invoking scale's handled event");
            }

            StatusChanged?.Invoke(this, new ScaleConnectionEventArgs(scale: item.Key, status: true));
            // The handler is attached only after the entry and its provider are stored, so
            // Value_Disconnected finds the key unless it was removed in between.
            item.Value.Disconnected += Value_Disconnected;
        }

        public void Clear()
        {
            // Providers are disposed before the connections they were built around; each
            // connection then raises StatusChanged with false.
            foreach (var provider in this.providers)
                provider.Value.Dispose();
            this.providers.Clear();

            foreach (var connection in connections)
            {
                connection.Value.Dispose();
                StatusChanged?.Invoke(this, new ScaleConnectionEventArgs(scale: connection.Key, status: false));
            }
            this.connections.Clear();
        }

        /// <summary>
        /// Matches on the key only; the connection in item is not compared.
        /// </summary>
        public bool Contains(KeyValuePair<MicroScaleInfo, IScaleConnection> item)
        {
            return connections.ContainsKey(item.Key);
        }

        public bool ContainsKey(MicroScaleInfo key)
        {
            return connections.ContainsKey(key);
        }

        public void CopyTo(KeyValuePair<MicroScaleInfo, IScaleConnection>[] array, int index)
        {
            ((ICollection<KeyValuePair<MicroScaleInfo, IScaleConnection>>)connections).CopyTo(array, index);
        }

        public IEnumerator<KeyValuePair<MicroScaleInfo, IScaleConnection>> GetEnumerator()
        {
            return connections.GetEnumerator();
        }

        /// <summary>
        /// Drops the entry and its provider without disposing either or unsubscribing
        /// Value_Disconnected; StatusChanged with false is raised even when the key was absent, and
        /// the return value tells whether a connection was removed.
        /// </summary>
        public bool Remove(MicroScaleInfo key)
        {
            providers.Remove(key);
            StatusChanged?.Invoke(this, new ScaleConnectionEventArgs(scale: key, status: false));
            return connections.Remove(key);
        }

        /// <summary>
        /// Same as Remove by key; the value in item is ignored.
        /// </summary>
        public bool Remove(KeyValuePair<MicroScaleInfo, IScaleConnection> item)
        {
            providers.Remove(item.Key);
            StatusChanged?.Invoke(this, new ScaleConnectionEventArgs(scale: item.Key, status: false));
            return connections.Remove(item.Key);
        }

        public bool TryGetValue(MicroScaleInfo key, out IScaleConnection value)
        {
            return connections.TryGetValue(key, out value);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Once isDisposed is set, Add throws; replacing StatusChanged with an empty delegate
        /// before the loop means the status events raised below reach no earlier subscriber.
        /// </summary>
        public void Dispose()
        {
            isDisposed = true;

            // the server can be disposed right after the client is disposed any suddenly invoke events all around the app
            this.StatusChanged = delegate { };

            foreach (var provider in this.providers)
                provider.Value.Dispose();
            this.providers.Clear();

            foreach (var connection in connections)
            {
                connection.Value.Dispose();
                StatusChanged?.Invoke(this, new ScaleConnectionEventArgs(scale: connection.Key, status: false));
            }
            this.connections.Clear();
        }
    }
}
