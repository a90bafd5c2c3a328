/*
 * Keeps a live set of scale connections keyed by MicroScaleInfo, and pairs each one with a command
 * provider chosen by the key's ConnectionType. Add, which the indexer setter also reaches,
 * replaces any existing connection and provider for the key and builds the new provider from
 * database settings. It then tells the IScaleEventReceiver the scale is handled, raises
 * StatusChanged and subscribes to the connection's Disconnected event. When that event fires,
 * Value_Disconnected looks the scale up again by IP, reports it as unhandled and removes it. Two
 * dictionaries share the keys; Clear and Dispose tear both down, and Add throws after Dispose.
 */
using PacketParser.Scale.EventArguments;
using PacketParser.Scale.Provider;
using PacketParser.Scale;
using PacketParser.Entities;
using ScaleService.CommandProviders;
using PacketParser.BusinessLayer;
using ScaleWirelessApi;
using PacketParser.Scale.Entities.Interfaces;


namespace ScaleService
{
    #region Usings
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    #endregion

    /// <summary>
    /// Implements IDictionary over the connections only; providers is a second map kept beside it
    /// and reached through GetProvider.
    /// </summary>
    public class ScaleConnectionManager : IDictionary<MicroScaleInfo, IScaleConnection>, IScaleConnectionManager
    {
        /// <summary>
        /// Set once by Dispose; from then on Add throws ObjectDisposedException.
        /// </summary>
        private bool _isDisposed;
        /// <summary>
        /// Database connection string passed to the ScaleDal_CSharp lookups and to several
        /// providers.
        /// </summary>
        private readonly string _connectionSring;

        #region Fields
        /// <summary>
        /// Connections and providers use the same keys; Add writes to both, and Remove, Clear and
        /// Dispose empty both.
        /// </summary>
        private Dictionary<MicroScaleInfo, IScaleConnection> connections = new();
        private Dictionary<MicroScaleInfo, IScaleCommandProvider> providers = new();

        /// <summary>
        /// Data to providers.
        /// </summary>
        private readonly IScaleEventReceiver messageAggregator;
        private readonly Serilog.ILogger logger;

        #endregion

        #region Constructors

        /// <summary>
        /// Only the null check on messageAggregator can throw here; the catch sends that
        /// ArgumentNullException to WebErrorLog instead of letting it leave the constructor, and
        /// logger is stored without a check.
        /// </summary>
        public ScaleConnectionManager(string connectionSring, IScaleEventReceiver messageAggregator, Serilog.ILogger logger)
        {

            try
            {

                _connectionSring = connectionSring;
                this.messageAggregator = messageAggregator ?? throw new ArgumentNullException(nameof(messageAggregator));
                this.logger = logger;


            }
            catch (Exception ex)
            {

                _ = WebErrorLog.Instance.StartLog(ex, "", ".ctor");
            }




        }

        #endregion

        #region Indexes

        public IScaleConnection this[MicroScaleInfo key]
        {
            // Throws KeyNotFoundException from the inner dictionary when the key has no
            // connection.
            get => connections[key];
            // Setting through the indexer replaces any connection and provider for the key.
            set => Add(key, value);
        }

        #endregion

        #region Member Functions


        /// <summary>
        /// Called when the stream has been disconnected
        /// </summary>
        private Task Value_Disconnected(object sender, DisconnectEventArgs e)
        {


            // The sender is not used; the scale is found again by e.Ip in the database, so a scale
            // whose lookup returns a null value stays in both maps and stays subscribed.
            try
            {


                var scaleInfoResult = ScaleDal_CSharp.Classes.ClsScaleInfo.LoadData(e.Ip, _connectionSring);
                // A failed lookup throws here and lands in the outer catch, which only logs.
                scaleInfoResult.throwExceptionIfError();

                if (scaleInfoResult.value == null)
                {
                    return Task.CompletedTask;
                }

                // remove the connection from the collection
                var key = scaleInfoResult.value.ToMicroScaleInfo();
                // conn and prov may be null when the key is no longer stored; they are passed on
                // in CacheEventArgs as they are.
                connections.TryGetValue(key, out var conn);
                providers.TryGetValue(key, out var prov);
                // Errors from StatusChanged or Unhandled are logged and swallowed so the
                // unsubscribe and Remove below still run.
                try
                {

                    this.StatusChanged?.Invoke(this, new ScaleConnectionEventArgs(key, false));
                    messageAggregator.Unhandled(new CacheEventArgs(key, conn, prov));

                }
                catch (Exception ex)
                {
                    this.logger.Error(ex, "Error thrown from upstream while invoking scale's unhandled event");
                    _ = WebErrorLog.Instance.StartLog(ex, "Error thrown from upstream while invoking scale's unhandled event", "Value_Disconnected");

                }

                if (conn != null)
                {
                    conn.Disconnected -= Value_Disconnected;
                }

                // Remove drops both entries and raises StatusChanged with false again, so
                // subscribers see two false events for one disconnect.
                Remove(key);


            }
            catch (Exception ex)
            {
                logger.Error(ex, "");
                _ = WebErrorLog.Instance.StartLog(ex, "", "Value_Disconnected");

            }


            return Task.CompletedTask;
        }

        public IScaleCommandProvider GetProvider(MicroScaleInfo key)
        {
            // Presence is decided by connections; an unknown key gives null.
            if (connections.ContainsKey(key))
            {
                return providers[key];
            }

            return null;
        }

        #endregion

        #region IDictionary

        /// <summary>
        /// Keys, Values and Count describe the connections only.
        /// </summary>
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

            if (_isDisposed)
            {
                throw new ObjectDisposedException("You can not add to a disposed object");
            }

            // An existing connection for the key is disposed and unsubscribed, then dropped,
            // before the new one is stored.
            if (connections.TryGetValue(item.Key, out var val))
            {
                val?.Dispose();
                if (val != null) val.Disconnected -= Value_Disconnected;
                connections.Remove(item.Key);
            }

            // The new connection is stored before the provider is built, so if a lookup below
            // throws, the key keeps a connection with no provider.
            connections.Add(item.Key, item.Value);

            // terminate the provider if there is one existis
            if (providers.TryGetValue(item.Key, out var prov1))
            {
                prov1?.Dispose();
                providers.Remove(item.Key);
            }

            // The Radin connection string is fetched for every type, so a failure here stops Add
            // even for scales that are not Radin printers.
            var conStrVariable = ScaleDal_CSharp.Classes.CLSSettings.GetConStrRadin(_connectionSring);
            conStrVariable.throwExceptionIfError();


            // Scale settings are read by the key's IP; only the Calmenia cases use the result,
            // taking ReadWeightType from it.
            var scaleInfo = ScaleDal_CSharp.Classes.ClsScaleInfo.LoadData(item.Key.Ip.ToString(), _connectionSring);
            // Several types share one provider class; for example Pand1, Pand2, Pand and
            // PandSerialApi all get a PandCommandProvider.
            switch (item.Key.Type)
            {
                case ConnectionType.KarimInToKerim:
                case ConnectionType.KarimInStandardScreen:
                    providers.Add(item.Key,
                        new Calmenia1FlashCommandProvider(scaleInfo.value.ReadWeightType, item.Value, messageAggregator, item.Key, logger));
                    break;

                case ConnectionType.KarimInTelvebex:
                    providers.Add(item.Key,
                        new Calmenia2FlashCommandProvider(scaleInfo.value.ReadWeightType, item.Value, messageAggregator, item.Key, logger));
                    break;

                case ConnectionType.Sadr:
                    providers.Add(item.Key,
                        new SadrCommandProvider(item.Value, _connectionSring, messageAggregator, item.Key, logger));
                    break;

                case ConnectionType.Dibal:
                    // Dibal providers need a second connection string from settings; an error
                    // there throws before any provider is stored.
                    var conStrV = ScaleDal_CSharp.Classes.CLSSettings.GetConStrDibal(this._connectionSring);
                    conStrV.throwExceptionIfError();
                    providers.Add(item.Key, new DibalCommandProvider(item.Value, conStrV.value, _connectionSring, messageAggregator, item.Key, logger));

                    break;

                case ConnectionType.Pand1: 
                case ConnectionType.Pand2:
                case ConnectionType.Pand:
                case ConnectionType.PandSerialApi:
                    providers.Add(item.Key, new PandCommandProvider(item.Value, messageAggregator, item.Key, logger));
                    break;

                case ConnectionType.Takin:
                    providers.Add(item.Key, new TakinCommandProvider(item.Value, messageAggregator, item.Key, logger));
                    break;

                // The serial Calbevan scales CalbevanBackgroundService connects to.
                case ConnectionType.CalbevanSerialApi:
                    providers.Add(item.Key, new CalbevanCommandProvider(item.Value, messageAggregator, item.Key, logger));
                    break;

                case ConnectionType.Ampino:
                case ConnectionType.CasDouble:
                case ConnectionType.DaldaRo_Pos:
                case ConnectionType.DaldaRo_PosScaleSerialApi:
                    providers.Add(item.Key, new DaldaRoPosScaleCommandProvider(item.Value, messageAggregator, item.Key, logger));
                    break;
                case ConnectionType.Wireless_Label_Printer_Radin:
                    providers.Add(item.Key,
                        new RadinCommandProvider(item.Value, conStrVariable.value, messageAggregator, item.Key, logger, _connectionSring));
                    break;
                case ConnectionType.Wireless_Link_Label_Printer_Radin:
                    providers.Add(item.Key,
                        new RadinCommandProvider(item.Value, "", messageAggregator, item.Key, logger, ""));
                    break;

                case ConnectionType.UsbSadr:
                    providers.Add(item.Key,
                        new SadrUsbSerialCommandProvider(item.Value, "", messageAggregator, item.Key, logger));
                    break;

                case ConnectionType.ComSadr:
                    providers.Add(item.Key,
                        new SadrComSerialCommandProvider(item.Value, "", messageAggregator, item.Key, logger));
                    break;

                case ConnectionType.PrintSerial_Radin:

                    // Here the Radin string is derived a second time, from the first Radin string
                    // rather than from _connectionSring.
                    var conStrV1 = ScaleDal_CSharp.Classes.CLSSettings.GetConStrRadin(conStrVariable.value);
                    conStrV1.throwExceptionIfError();
                    providers.Add(item.Key,
                        new Radin_Label_Printer_CommandProvider(item.Value, conStrV1.value, messageAggregator, item.Key, logger, _connectionSring));
                    break;
                // Unsupported types drop the stored connection and throw; the old provider is
                // already disposed.
                case ConnectionType.KarimInHighBalance:
                default:
                    connections.Remove(item.Key);
                    throw new NotSupportedException();
            }
            // Handled receives the provider just stored; its exceptions are logged and not
            // rethrown, so the status event and subscription still happen.
            try
            {

                this.messageAggregator.Handled(new CacheEventArgs(item.Key, item.Value, this.providers[item.Key]));
            }
            catch (Exception ex)
            {
                this.logger.Error(ex, "Error thrown from upstream while invoking scale's handled event");
                _ = WebErrorLog.Instance.StartLog(ex, "Error thrown from upstream while invoking scale's handled event", "Add");


            }
            this.StatusChanged?.Invoke(this, new ScaleConnectionEventArgs(item.Key, true));

            // Subscribing last means a connection whose setup threw never triggers
            // Value_Disconnected.
            item.Value.Disconnected += Value_Disconnected;
        }

        /// <summary>
        /// Providers are disposed first, then each non-null connection is disposed and announced
        /// with a false StatusChanged; both maps end empty.
        /// </summary>
        public void Clear()
        {

            // destroy all providers
            if (this.providers != null)
            {

                foreach (var provider in this.providers)
                {
                    (provider.Value as IDisposable)?.Dispose();
                }

            }

            this.providers?.Clear();

            foreach (var conn in this.connections)
            {
                if (conn.Value != null)
                {

                    conn.Value.Dispose();
                    this.StatusChanged?.Invoke(this, new ScaleConnectionEventArgs(conn.Key, false));
                }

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
            // The cast boxes the Dictionary enumerator struct to the interface.
            return (IEnumerator<KeyValuePair<MicroScaleInfo, IScaleConnection>>)connections.GetEnumerator();
        }

        /// <summary>
        /// Neither the connection nor the provider is disposed here, and StatusChanged fires even
        /// when the key was absent.
        /// </summary>
        public bool Remove(MicroScaleInfo key)
        {
            this.providers.Remove(key);
            this.StatusChanged?.Invoke(this, new ScaleConnectionEventArgs(key, false));

            return connections.Remove(key);
        }

        public bool Remove(KeyValuePair<MicroScaleInfo, IScaleConnection> item)
        {
            var key = item.Key;
            this.providers.Remove(key);
            this.StatusChanged?.Invoke(this, new ScaleConnectionEventArgs(key, false));

            return connections.Remove(key);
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
        /// Starts with an empty delegate, so the null-conditional invocations always have a target.
        /// </summary>
        public event EventHandler<ScaleConnectionEventArgs> StatusChanged = delegate { };

        #endregion

        public void Dispose()
        {

            // A second call returns at once.
            if (_isDisposed)
            {
                return;
            }

            _isDisposed = true;

            // Replacing the handler list first means the false StatusChanged raised in the loop
            // below reaches no subscriber.
            this.StatusChanged = delegate { };

            foreach (var prov in providers)
            {
                prov.Value.Dispose();
            }
            providers.Clear();

            foreach (var con in connections)
            {
                con.Value.Dispose();
                StatusChanged?.Invoke(this, new ScaleConnectionEventArgs(con.Key, false));
            }
            connections.Clear();

        }
    }
}
