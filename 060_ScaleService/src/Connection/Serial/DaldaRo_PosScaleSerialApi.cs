/*
 * Wraps a serial port as a scale connection of the DaldaRo_PosScale type: text raised by the base
 * port's DataRecived event is republished through Received, and SendAsync writes through the base
 * SendDataAsync. The constructor passes the scale's port name and speed to the base and wires the
 * data handler. Registration happens only in StartAsync, which waits, resolves the scale's number,
 * id and WeightZarib by port name, then adds this instance to the connection manager. Dispose
 * reverses the wiring, clears subscribers and disposes the base port.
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
    public class DaldaRo_PosScaleSerialApi : SerialPort, IScaleConnection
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

                // Connected state is read only from the base PortOpened flag, regardless of
                // disposal.
                if (!this.PortOpened)
                    return ConnectionStatus.Disconnect;

                return ConnectionStatus.Connect;
            }
        }

        /// <inheritdoc />
        public new bool IsDisposed => this._isDisposed || base.IsDisposed;

        /// <inheritdoc />
        public ConnectionType ConnectionType => ConnectionType.DaldaRo_PosScaleSerialApi;

        public DaldaRo_PosScaleSerialApi(IScaleInfo scale, Serilog.ILogger _logger, IScaleConnectionManager _connectionManager, IScaleResolver resolver)
                              : base(scale.IpSerialPortName, scale.IpPortSerialSpeed, true)
        {
            this._scale = scale;
            logger = _logger;
            connectionManager = _connectionManager;
            this.resolver = resolver;

            // Hooked here so data is forwarded as soon as the object exists; Dispose unhooks the
            // same method.
            this.DataRecived += DaldaRo_PosScaleSerialApi_DataRecived;
        }


        private Task DaldaRo_PosScaleSerialApi_DataRecived(object sender, Tuple<DateTime, string> e)
        {
            try
            {
                // Item2 text becomes ReadEventArgs.Data while the Item1 timestamp is discarded;
                // because the subscriber's Task is not awaited, asynchronous failures never reach
                // this catch.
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

                // Marking disposed first makes later calls return immediately, and also means a
                // teardown step that throws is logged once and not attempted again.
                this._isDisposed = true;

                this.DataRecived -= DaldaRo_PosScaleSerialApi_DataRecived;

                this._scale = null;

                // Nulling the events drops all subscribers so they are not held after disposal.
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
            // A fixed five-second pause, not cancellable and outside the try, precedes the lookup.
            await Task.Delay(5000);

            try
            {
                // The serial port name is the key given to the resolver; a null result fails on
                // the next line and is logged below.
                var res = await resolver.ResolveIp(this.PortName);

                // Ip holds the port name and Port the baud rate, e.g. "COM4" at 19200 registers as
                // Ip "COM4", Port 19200.
                MicroScaleInfo scale = new()
                {
                    Ip = this.PortName,
                    Port = this.BaudRate,
                    ScaleNumber = res.ScaleNumber,
                    Id = res.Id,
                    Type = ConnectionType.DaldaRo_PosScaleSerialApi,
                    WeightZarib = res.WeightZarib
                };

                if (connectionManager == null)
                    throw new NullReferenceException(nameof(connectionManager));

                KeyValuePair<MicroScaleInfo, IScaleConnection> scaleKey = new(scale, this);
                this.connectionManager?.Add(scaleKey);
            }
            catch (Exception e)
            {
                // Failures are logged and a warning written, but nothing is rethrown, so callers
                // see a completed Task either way.
                WebErrorLog.Instance.StartLog(e);
                logger.Warning(e, "Server connection stopped");
            }
        }

    }
}
