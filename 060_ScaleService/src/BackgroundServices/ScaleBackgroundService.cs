/*
 * Connects the scales of one brand when the host starts. ExecuteAsync reads every scale of the
 * scale table with the configured connection string, then hands the whole list to the subclass's
 * ConnectScales, which keeps only its brand's connection types. Network scales get one TCP
 * listener per distinct port through OpenListeners. Serial scales get one connection each through
 * StartSerial, started without waiting. The injected connection manager, message aggregator and
 * listener manager are handed to every connection or listener the subclasses create, so all scales
 * of the process share them.
 */
using System.Net;
using Microsoft.Extensions.Hosting;
using PacketParser;
using PacketParser.Assistance.Net;
using PacketParser.Entities;
using PacketParser.Scale;
using PacketParser.Scale.Entities.Interfaces;
using ScaleDal_CSharp.Classes;
using ScaleService.Connection;
using ScaleWirelessApi;

namespace ScaleService.BackgroundServices
{
    /// <summary>
    /// What the Dibal, Pand, Calbevan and DaldaRo services share, as the Calmenia and Takin services do it: at start
    /// each lists the scales of the scale table and connects to those of its brand, a TCP listener on each port its
    /// network scales send to, a serial connection to each of its serial scales, or a connection to the brand's own
    /// sales database.
    /// </summary>
    public abstract class ScaleBackgroundService : BackgroundService
    {
        protected readonly ScaleConnectionManager connectionManager;
        protected readonly IMessageAggregator messageAggregator;
        protected readonly TcpListenerManager<TcpServerConnectionBase> listenerManager;
        /// <summary>
        /// Besides the "scale" logger, each TCP listener gets a separate "scaleCommand" logger from
        /// this cache.
        /// </summary>
        protected readonly LogCache loggerFactory;
        protected readonly ILogger logger;
        /// <summary>
        /// Taken from ConnectionStringOptions.Default, and used only to list the scales at start.
        /// </summary>
        private readonly string connectionString;

        protected ScaleBackgroundService(ScaleConnectionManager connectionManager, IMessageAggregator messageAggregator,
            TcpListenerManager<TcpServerConnectionBase> listenerManager, ConnectionStringOptions conProvider, LogCache loggerFactory)
        {
            this.connectionManager = connectionManager;
            this.messageAggregator = messageAggregator;
            this.listenerManager = listenerManager;
            this.loggerFactory = loggerFactory;
            logger = loggerFactory.Get("scale");
            connectionString = conProvider.Default;
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            // BackgroundService runs ExecuteAsync synchronously up to its first await, so this
            // yield keeps the blocking database listing below from holding up host startup. A stop
            // requested during the delay cancels it and nothing is listed.
            await Task.Delay(10, stoppingToken);
            var scales = ClsScaleInfo.ListAll(connectionString);
            // When the listing fails, ExecuteAsync ends here and no scale of this brand is
            // connected until the service restarts.
            if (scales.HasError)
            {
                logger.Error("Could not list scales. {ErrorMessage}", scales.ErrorMessage);
                return;
            }
            // A null list is treated as empty, so ConnectScales runs but finds no scale.
            ConnectScales(scales.value ?? new List<IScaleInfo>());
        }

        /// <summary>
        /// Connects to the scales of this service's brand among those listed.
        /// </summary>
        protected internal abstract void ConnectScales(IEnumerable<IScaleInfo> scales);

        protected void OpenListeners(IEnumerable<IScaleInfo> scales, ConnectionType type,
            Func<int, TcpServerConnectionBase> listenerOnPort)
        {
            // For network scale types IpPortSerialSpeed holds the port the scale sends to. Scales
            // on ports 5000, 5000 and 5001 give two listeners, one on 5000 and one on 5001, each
            // accepting on every local address.
            foreach (int port in scales.Where(x => x.ConnetcionType == type).Select(x => x.IpPortSerialSpeed).Distinct())
                listenerManager.TryAdd(port, listenerOnPort(port));
        }

        protected void StartSerial(IEnumerable<IScaleInfo> scales, ConnectionType type,
            Func<IScaleInfo, IScaleConnection> connectionTo, Func<IScaleConnection, Task> start)
        {
            // Unlike the listeners, each matching scale gets its own connection, even when two
            // share a port name.
            foreach (var scale in scales.Where(x => x.ConnetcionType == type))
            {
                logger.Debug("Connecting to scale {name} at {port}", scale.Name, scale.IpSerialPortName);
                var connection = connectionTo(scale);
                // The start is not awaited: ConnectScales returns at once, and a slow or hanging
                // serial port does not delay the next scale.
                Task.Run(() => start(connection));
            }
        }
    }

    public class PandBackgroundService : ScaleBackgroundService
    {
        public PandBackgroundService(ScaleConnectionManager connectionManager, IMessageAggregator messageAggregator,
            TcpListenerManager<TcpServerConnectionBase> listenerManager, ConnectionStringOptions conProvider, LogCache loggerFactory)
            : base(connectionManager, messageAggregator, listenerManager, conProvider, loggerFactory) { }

        protected internal override void ConnectScales(IEnumerable<IScaleInfo> scales)
        {
            // Pand network scales are served by listeners and PandSerialApi scales by serial
            // connections. The start lambda's cast holds because connectionTo builds exactly that
            // type.
            OpenListeners(scales, ConnectionType.Pand, port => new Connection.TCP.PandTcpServerConnection(IPAddress.Any, port,
                messageAggregator, connectionManager, logger, loggerFactory.Get("scaleCommand")));
            StartSerial(scales, ConnectionType.PandSerialApi, scale => new Connection.Serial.PandSerialApi(scale, logger, connectionManager, messageAggregator),
                c => ((Connection.Serial.PandSerialApi)c).StartAsync());
        }
    }

    public class CalbevanBackgroundService : ScaleBackgroundService
    {
        public CalbevanBackgroundService(ScaleConnectionManager connectionManager, IMessageAggregator messageAggregator,
            TcpListenerManager<TcpServerConnectionBase> listenerManager, ConnectionStringOptions conProvider, LogCache loggerFactory)
            : base(connectionManager, messageAggregator, listenerManager, conProvider, loggerFactory) { }

        /// <summary>
        /// Calbevan scales are only reached through serial connections; no listener is opened.
        /// </summary>
        protected internal override void ConnectScales(IEnumerable<IScaleInfo> scales)
            => StartSerial(scales, ConnectionType.CalbevanSerialApi, scale => new Connection.Serial.CalbevanSerialApi(scale, logger, connectionManager, messageAggregator),
                c => ((Connection.Serial.CalbevanSerialApi)c).StartAsync());
    }

    public class DaldaRo_PosScaleBackgroundService : ScaleBackgroundService
    {
        public DaldaRo_PosScaleBackgroundService(ScaleConnectionManager connectionManager, IMessageAggregator messageAggregator,
            TcpListenerManager<TcpServerConnectionBase> listenerManager, ConnectionStringOptions conProvider, LogCache loggerFactory)
            : base(connectionManager, messageAggregator, listenerManager, conProvider, loggerFactory) { }

        protected internal override void ConnectScales(IEnumerable<IScaleInfo> scales)
        {
            // Same split as Pand: listeners for DaldaRo_Pos network scales, serial connections for
            // the DaldaRo_PosScaleSerialApi type.
            OpenListeners(scales, ConnectionType.DaldaRo_Pos, port => new Connection.TCP.DaldaRo_PosScalecConnection(IPAddress.Any, port,
                messageAggregator, connectionManager, logger, loggerFactory.Get("scaleCommand")));
            StartSerial(scales, ConnectionType.DaldaRo_PosScaleSerialApi, scale => new Connection.Serial.DaldaRo_PosScaleSerialApi(scale, logger, connectionManager, messageAggregator),
                c => ((Connection.Serial.DaldaRo_PosScaleSerialApi)c).StartAsync());
        }
    }

    /// <summary>
    /// Dibal scales are read through their own sales database (the Dibal connection string of the settings table), so
    /// each gets a connection that only names the scale, as the Radin service's database-read scales do.
    /// </summary>
    public class DibalBackgroundService : ScaleBackgroundService
    {
        public DibalBackgroundService(ScaleConnectionManager connectionManager, IMessageAggregator messageAggregator,
            TcpListenerManager<TcpServerConnectionBase> listenerManager, ConnectionStringOptions conProvider, LogCache loggerFactory)
            : base(connectionManager, messageAggregator, listenerManager, conProvider, loggerFactory) { }

        protected internal override void ConnectScales(IEnumerable<IScaleInfo> scales)
        {
            // One settings object, in Process mode, is shared by every Dibal connection below.
            var settings = new ScaleConnectionSettings { Mode = ConnectionMode.Process };
            foreach (var scale in scales.Where(x => x.ConnetcionType == ConnectionType.Dibal))
            {
                // When the stored name is not an IP address, TryParse leaves address null and the
                // scale is given IPAddress.None.
                IPAddress.TryParse(scale.IpSerialPortName, out var address);
                var connection = DummyScaleConnection.Initialize(messageAggregator, address ?? IPAddress.None, settings, logger, ConnectionType.Dibal);
                var info = scale.ToMicroScaleInfo();
                // The type is set after conversion so the registered entry is always marked Dibal,
                // whatever ToMicroScaleInfo produced.
                info.Type = ConnectionType.Dibal;
                // Nothing is started for these scales; the connection is only registered with the
                // shared manager under its scale info.
                connectionManager.Add(new KeyValuePair<MicroScaleInfo, IScaleConnection>(info, connection));
            }
        }
    }
}
