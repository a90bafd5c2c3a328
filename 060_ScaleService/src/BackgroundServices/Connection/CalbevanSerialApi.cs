/*
 * Adapts a serial-port scale to IScaleConnection. Text raised by the SerialPort base's DataRecived
 * event is re-raised as Received, SendAsync writes through the base's SendDataAsync, and
 * StartAsync adds the object to the connection manager. Dispose detaches the handler and clears
 * both events before it releases the port.
 */
using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.Scale;
using PacketParser.Scale.Entities;
using PacketParser.Scale.Entities.Interfaces;
using PacketParser.Scale.EventArguments;
using ScaleWirelessApi.Connection;
using Serilog;

namespace ScaleService.BackgroundServices.Connection
{
    /// <summary>
    /// Serial-port connection for Calbevan scales. The port name and speed come from the scale record,
    /// and it registers itself with the connection manager once StartAsync runs.
    /// </summary>
    public class CalbevanSerialApi : SerialPort, IScaleConnection, IDisposable
    {
        private bool _isDisposed;
        private IScaleInfo _scale;
        private readonly ILogger logger;
        private readonly IScaleConnectionManager connectionManager;
        private readonly IScaleResolver resolver;
        public event Func<object, ReadEventArgs, Task> Received;
        public event Func<object, DisconnectEventArgs, Task> Disconnected;

        /// <summary>
        /// Computed on every read from the base's PortOpened flag, whether or not StartAsync has
        /// registered the object.
        /// </summary>
        public ConnectionStatus Status => !PortOpened ? ConnectionStatus.Disconnected : ConnectionStatus.Connected;

        public bool IsDisposed => _isDisposed || base.IsDisposed;

        public ConnectionType ConnectionType => ConnectionType.Calbevan;

        public CalbevanSerialApi(IScaleInfo scale, ILogger _logger, IScaleConnectionManager _connectionManager, IScaleResolver resolver) : base(scale.IpSerialPortName, scale.IpPortSerialSpeed, true)
        {
            this._scale = scale;
            this.logger = _logger;
            connectionManager = _connectionManager;
            this.resolver = resolver;

            this.DataRecived += CalbevanSerialApi_DataRecived;
        }

        private Task CalbevanSerialApi_DataRecived(object sender, Tuple<DateTime, string> e)
        {
            try
            {
                // Only the text in Item2 is forwarded, and the timestamp in Item1 is dropped. The
                // task a subscriber returns is not awaited, so only exceptions thrown before its
                // first await reach this catch.
                Received?.Invoke(this, new ReadEventArgs()
                {
                    Data = e.Item2
                });
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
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

                // Set before the remaining steps so that a second call returns at once, even if
                // base.Dispose threw the first time.
                _isDisposed = true;
                DataRecived -= CalbevanSerialApi_DataRecived;
                _scale = null;
                Received = null;
                Disconnected = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public Task SendAsync(string data, CancellationToken token = default)
        {
            return SendDataAsync(data, token);
        }

        public async Task StartAsync()
        {
            // A fixed 5000 ms pause comes before the resolver is queried.
            await Task.Delay(5000);
            try
            {
                var ipInfo = await resolver.ResolveIp(PortName);
                // The port name takes the place of the IP and the baud rate takes the place of the
                // port. For example, COM3 at 9600 baud is registered as Ip COM3, Port 9600, with
                // whatever Id and ScaleNumber the resolver returned, because no Id check is made
                // here.
                var scaleInfo = new MicroScaleInfo()
                {
                    Ip = PortName,
                    Port = BaudRate,
                    ScaleNumber = ipInfo.ScaleNumber,
                    Id = ipInfo.Id,
                    Type = ConnectionType
                };

                if (connectionManager == null)
                {
                    throw new NullReferenceException(nameof(connectionManager));
                }
                var connection = new KeyValuePair<MicroScaleInfo, IScaleConnection>(scaleInfo, this);
                connectionManager?.Add(connection);
            }
            catch (Exception ex)
            {
                // Any failure is logged to the static Serilog logger and as a warning on the
                // injected one. The method still completes normally and leaves the object
                // unregistered.
                Log.Error(ex, "");
                logger.Warning(ex, "Server connection stopped");
            }
        }
    }
}
