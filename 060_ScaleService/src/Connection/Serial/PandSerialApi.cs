/*
 * Exposes a serial port as a scale connection of the Pand type, forwarding each text line from the
 * base port's DataRecived event to Received subscribers and sending through the base
 * SendDataAsync. Port name and speed come from the scale info given to the constructor, which also
 * attaches the data handler. StartAsync is the step that makes the connection known to the rest of
 * the service: after a delay it resolves the scale by port name and adds itself to the connection
 * manager. Dispose detaches the handler, clears subscribers and disposes the base port.
 */
using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.Scale;
using PacketParser.Scale.EventArguments;
using PacketParser.Scale.Entities.Interfaces;
using Serilog;
using System.Net.Sockets;

namespace ScaleService.Connection.Serial
{
    public class PandSerialApi : SerialPort, IScaleConnection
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

                // Only PortOpened decides the status; a disposed instance is not treated specially
                // here.
                if (!this.PortOpened)
                    return ConnectionStatus.Disconnect;

                return ConnectionStatus.Connect;
            }
        }

        /// <inheritdoc />
        public new bool IsDisposed => this._isDisposed || base.IsDisposed;

        /// <inheritdoc />
        public ConnectionType ConnectionType => ConnectionType.PandSerialApi;

        public PandSerialApi(IScaleInfo scale, Serilog.ILogger _logger, IScaleConnectionManager _connectionManager, IScaleResolver resolver)
                              : base(scale.IpSerialPortName, scale.IpPortSerialSpeed, true)
        {
            this._scale = scale;
            logger = _logger;
            connectionManager = _connectionManager;
            this.resolver = resolver;

            // Attached in the constructor so no data is missed after creation; Dispose detaches
            // the same handler.
            this.DataRecived += PandSerialApi_DataRecived;
        }


        private Task PandSerialApi_DataRecived(object sender, Tuple<DateTime, string> e)
        {
            try
            {
                // The timestamp in Item1 is ignored and only Item2 is sent; the subscriber's Task
                // is not awaited, so only synchronous exceptions are caught here.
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

                // Set before any teardown so repeat calls return early; if a later step throws, it
                // is logged and Dispose will not run again.
                this._isDisposed = true;

                this.DataRecived -= PandSerialApi_DataRecived;

                this._scale = null;

                // Clearing Received and Disconnected lets go of every subscriber.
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
            // Waits a fixed five seconds, without cancellation and outside the try, before
            // resolving.
            await Task.Delay(5000);

            try
            {
                var res = await resolver.ResolveIp(this.PortName);

                // Ip is filled with the serial port name and Port with the baud rate, so "COM5" at
                // 4800 registers as Ip "COM5", Port 4800.
                MicroScaleInfo scale = new()
                {
                    Ip = this.PortName,
                    Port = this.BaudRate,
                    ScaleNumber = res.ScaleNumber,
                    Id = res.Id,
                    Type = ConnectionType.PandSerialApi,
                    WeightZarib = res.WeightZarib
                };

                // A missing manager is thrown so the catch logs it rather than the add being
                // skipped quietly.
                if (connectionManager == null)
                    throw new NullReferenceException(nameof(connectionManager));

                KeyValuePair<MicroScaleInfo, IScaleConnection> scaleKey = new(scale, this);
                this.connectionManager?.Add(scaleKey);
            }
            catch (Exception e)
            {
                // Errors are logged and swallowed; the returned Task still completes normally when
                // registration fails.
                WebErrorLog.Instance.StartLog(e);
                logger.Warning(e, "Server connection stopped");
            }
        }
    }
}
