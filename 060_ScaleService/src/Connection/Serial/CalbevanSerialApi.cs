/*
 * Exposes a serial port as a scale connection of the Calbevan type, turning text from the base
 * port's DataRecived event into Received events and sending through the base SendDataAsync. The
 * constructor takes the port name and speed from the given scale info and subscribes the data
 * handler. StartAsync must be called to register the instance: after a delay it looks up the
 * scale's identity by port name and adds itself to the connection manager. Dispose unhooks the
 * handler, drops all event subscribers and then disposes the base port.
 */
using PacketParser.Assistance;
using Serilog;

namespace ScaleService.Connection.Serial
{
    using PacketParser.Entities;
    using PacketParser.Scale;
    using PacketParser.Scale.EventArguments;
    using PacketParser.Scale.Entities.Interfaces;
    using System.Net.Sockets;

    public class CalbevanSerialApi : SerialPort, IScaleConnection
    {
        private bool _isDisposed;

        private IScaleInfo _scale;
        private readonly Serilog.ILogger logger;
        private readonly IScaleConnectionManager connectionManager;
        private readonly IScaleResolver resolver;


        /// <inheritdoc />
        public event Func<object, ReadEventArgs, Task>? Received;

        /// <inheritdoc />
        public event Func<object, DisconnectEventArgs, Task>? Disconnected;

        /// <inheritdoc />
        public ConnectionStatus Status
        {
            get
            {

                // Status depends only on the base PortOpened flag; disposal is not checked here.
                if (!this.PortOpened)
                    return ConnectionStatus.Disconnect;

                return ConnectionStatus.Connect;
            }
        }

        /// <inheritdoc />
        public new bool IsDisposed => this._isDisposed || base.IsDisposed;

        /// <inheritdoc />
        public ConnectionType ConnectionType => ConnectionType.CalbevanSerialApi;

        public CalbevanSerialApi(IScaleInfo scale, Serilog.ILogger _logger, IScaleConnectionManager _connectionManager, IScaleResolver resolver)
                              : base(scale.IpSerialPortName, scale.IpPortSerialSpeed, true)
        {
            this._scale = scale;
            logger = _logger;
            connectionManager = _connectionManager;
            this.resolver = resolver;

            // Subscribing in the constructor forwards data from the moment the object exists;
            // Dispose removes this same handler.
            this.DataRecived += CalbevanSerialApi_DataRecived;
        }


        private Task CalbevanSerialApi_DataRecived(object sender, Tuple<DateTime, string> e)
        {
            try
            {
                // Only the text in Item2 is passed on and the timestamp in Item1 is dropped; the
                // returned Task is not awaited, so only exceptions a subscriber throws
                // synchronously reach the catch.
                Received?.Invoke(this, new ReadEventArgs { Data = e.Item2 });
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
            return Task.CompletedTask;

        }

        /// <inheritdoc />
        public override void Dispose()
        {
            try
            {
                if (this._isDisposed) return;

                // The flag is set before teardown, so a repeated or re-entrant call returns at
                // once, and a failure further down is logged but never retried.
                this._isDisposed = true;

                this.DataRecived -= CalbevanSerialApi_DataRecived;

                this._scale = null;

                // Clearing both events releases every subscriber so none is kept alive by a
                // disposed connection.
                this.Received = null;
                this.Disconnected = null;



                base.Dispose();
            }
            catch (Exception e)
            {
                WebErrorLog.Instance.StartLog(e);
            }

        }

        /// <inheritdoc />
        /// <exception cref="InvalidOperationException"></exception>
        public Task SendAsync(string data, CancellationToken token = default)
        {
            return this.SendDataAsync(data, token);
        }

        /// <inheritdoc />
        public async Task StartAsync()
        {
            // Fixed five-second wait, outside the try and not cancellable, before the resolver is
            // asked.
            await Task.Delay(5000);
            try
            {
                var res = await resolver.ResolveIp(this.PortName);

                // Ip carries the serial port name and Port the baud rate, so a scale on "COM3" at
                // 9600 registers as Ip "COM3", Port 9600.
                MicroScaleInfo scale = new()
                {
                    Ip = this.PortName,
                    Port = this.BaudRate,
                    ScaleNumber = res.ScaleNumber,
                    Id = res.Id,
                    Type = ConnectionType.CalbevanSerialApi,
                    WeightZarib = res.WeightZarib
                };

                // Throwing sends a missing manager into the catch below, where it is logged
                // instead of skipped silently.
                if (connectionManager == null)
                    throw new NullReferenceException(nameof(connectionManager));

                KeyValuePair<MicroScaleInfo, IScaleConnection> scaleKey = new(scale, this);
                this.connectionManager?.Add(scaleKey);
            }
            catch (Exception e)
            {
                // Errors are logged twice and swallowed, so the returned Task completes normally
                // even when registration failed.
                WebErrorLog.Instance.StartLog(e);
                logger.Warning(e, "Server connection stopped");
            }
        }
    }
}
