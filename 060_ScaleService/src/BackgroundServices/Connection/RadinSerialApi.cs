/*
 * Serial-port connection for Radin scales that forwards received text as Received events, sends
 * through the SerialPort base, and registers itself with the connection manager from StartAsync.
 * Its ConnectionType property reports Radin, but the record it registers is tagged
 * ConnectionType.RadinSerial. Lookups in the manager therefore see RadinSerial, while callers that
 * read the property see Radin.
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
    public class RadinSerialApi : SerialPort, IScaleConnection, IDisposable
    {
        private bool _isDisposed;
        private IScaleInfo _scale;
        private readonly ILogger logger;
        private readonly IScaleConnectionManager connectionManager;
        private readonly IScaleResolver resolver;
        public event Func<object, ReadEventArgs, Task> Received;
        public event Func<object, DisconnectEventArgs, Task> Disconnected;

        /// <summary>
        /// Reflects the base's PortOpened flag at each read.
        /// </summary>
        public ConnectionStatus Status => !PortOpened ? ConnectionStatus.Disconnected : ConnectionStatus.Connected;

        public bool IsDisposed => _isDisposed || base.IsDisposed;

        public ConnectionType ConnectionType => ConnectionType.Radin;

        public RadinSerialApi(IScaleInfo scale, ILogger _logger, IScaleConnectionManager _connectionManager, IScaleResolver resolver) : base(scale.IpSerialPortName, scale.IpPortSerialSpeed, true)
        {
            this._scale = scale;
            this.logger = _logger;
            connectionManager = _connectionManager;
            this.resolver = resolver;

            // Dispose unsubscribes this same handler.
            this.DataRecived += RadinSerialApi_DataRecived;
        }

        private Task RadinSerialApi_DataRecived(object sender, Tuple<DateTime, string> e)
        {
            try
            {
                // Passes on only e.Item2. Subscriber tasks are not awaited, so faults raised after
                // their first await escape this catch.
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

                // Marked disposed first, so repeat calls stop at the check above even when a later
                // step threw.
                _isDisposed = true;
                DataRecived -= RadinSerialApi_DataRecived;
                _scale = null;
                // Nulling both events releases every subscriber at once.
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
            // Five-second delay before resolution and registration.
            await Task.Delay(5000);
            try
            {
                var ipInfo = await resolver.ResolveIp(PortName);
                // Type is set to RadinSerial explicitly rather than taken from the ConnectionType
                // property. Ip and Port carry the port name and baud rate, so COM2 at 9600 baud
                // gives Ip COM2, Port 9600.
                var scaleInfo = new MicroScaleInfo()
                {
                    Ip = PortName,
                    Port = BaudRate,
                    ScaleNumber = ipInfo.ScaleNumber,
                    Id = ipInfo.Id,
                    Type = ConnectionType.RadinSerial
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
                // Resolver or manager failures are logged to both loggers and swallowed, and the
                // port stays unregistered.
                Log.Error(ex, "");
                logger.Warning(ex, "Server connection stopped");
            }
        }
    }
}
