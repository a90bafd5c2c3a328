/*
 * Adapts a serial port base class to the scale connection interface: text the port raises through
 * DataRecived is re-raised as Received, wrapped in ReadEventArgs. StartAsync must be called after
 * construction; it waits five seconds, resolves the scale record by port name and registers a
 * MicroScaleInfo paired with this object in the connection manager. Dispose unhooks the port
 * handler and clears both events before disposing the base port, and repeat calls return early.
 * The constructor body, the data handler, Dispose and StartAsync catch and log exceptions instead
 * of letting them escape.
 */
namespace ScaleWirelessApi
{
    using Serilog;
    using PacketParser;
    using PacketParser.Scale;
    using PacketParser.Entities;
    using PacketParser.Scale.Entities.Interfaces;
    using PacketParser.Scale.EventArguments;
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using PacketParser.Assistance;
    using ILogger = Serilog.ILogger;

    /// <summary>
    /// Serial port API for the Calmenia scale
    /// </summary>
    public class CalmeniaSerialApi : SerialPort, IScaleConnection
    {
        #region Properties
        private bool _isDisposed;

        private IScaleInfo _scale;

        private readonly ILogger logger;

        // ReSharper disable once InconsistentNaming
        private readonly IScaleConnectionManager connectionManager;

        // ReSharper disable once InconsistentNaming
        private readonly IScaleResolver resolver;

        public event Func<object, ReadEventArgs, Task> Received;
        public event Func<object, DisconnectEventArgs, Task> Disconnected;
        /// <summary>
        /// Status reflects only whether the base port is open, so this class never reports a
        /// not-ready state.
        /// </summary>
        public new ConnectionStatus Status => !PortOpened ? ConnectionStatus.Closed : ConnectionStatus.Open;
        /// <summary>
        /// Reads as disposed once either this class's Dispose or the base's own disposal has run.
        /// </summary>
        public new bool IsDisposed => _isDisposed || base.IsDisposed;
        public ConnectionType ConnectionType => ConnectionType.SerialPort;
        #endregion

        /// <summary>
        /// Port name and speed are read from scale before the body runs, so a null scale throws
        /// outside the try below.
        /// </summary>
        public CalmeniaSerialApi(IScaleInfo scale, ILogger _logger, IScaleConnectionManager _connectionManager,
            IScaleResolver resolver) : base(scale.IpSerialPortName, scale.IpPortSerialSpeed, true)
        {
            try
            {
                _scale = scale;
                logger = _logger;
                connectionManager = _connectionManager;
                this.resolver = resolver;
                // Subscribing here forwards received data from construction onward, even before
                // StartAsync registers the connection.
                DataRecived += CalmeniaSerialApi_DataRecived;
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }

        private Task CalmeniaSerialApi_DataRecived(object sender, Tuple<DateTime, string> e)
        {
            try
            {
                // Only the string part of the tuple is forwarded; the timestamp is dropped. The
                // handler's returned task is not awaited.
                Received?.Invoke(this, new ReadEventArgs() { Data = e.Item2 });
            }
            catch (Exception e1)
            {
                Log.Error(e1, "");
            }
            return Task.CompletedTask;
        }

        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }

                // The flag is set first so a second call returns early even if a later step
                // throws.
                _isDisposed = true;
                DataRecived -= CalmeniaSerialApi_DataRecived;
                _scale = null;
                // Clearing both events drops every subscriber, so nothing keeps receiving from a
                // disposed port.
                Received = null;
                Disconnected = null;

                base.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "");
            }
        }


        public Task SendAsync(string data, CancellationToken token = new CancellationToken())
        {
            return SendDataAsync(data, token);
        }

        public async Task StartAsync()
        {
            await Task.Delay(5000);
            try
            {
                // The serial port name is the lookup key; in the record built below Ip holds that
                // port name and Port holds the baud rate.
                var dbInfo = await resolver.ResolveIp(PortName);
                var scale1 = new MicroScaleInfo()
                {
                    Ip = PortName,
                    Port = BaudRate,
                    ScaleNumber = dbInfo.ScaleNumber,
                    Id = dbInfo.Id,
                    Type = ConnectionType.SerialPort
                };
                if (connectionManager == null)
                {
                    throw new NullReferenceException(nameof(connectionManager));
                }
                var firstPair = new System.Collections.Generic.KeyValuePair<MicroScaleInfo, IScaleConnection>(scale1,
                    this);
                connectionManager?.Add(firstPair);
            }
            catch (Exception e)
            {
                // Any failure, including a missing manager, is logged twice and leaves this
                // connection unregistered; nothing is rethrown.
                Log.Error(e, "");
                logger.Warning(e, "Server connection stopped");
            }
        }
    }
}
