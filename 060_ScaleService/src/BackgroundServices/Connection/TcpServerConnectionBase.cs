/*
 * Shared base for the TCP scale listeners. For each accepted TcpClient it asks the subclass to
 * wrap the socket in a BaseScaleConnection with KeepAlive settings, then resolves the remote IP to
 * a scale record. When that record has a positive Id, it adds the connection to the manager and
 * raises ClientAdded. Subclasses supply only ConnectionType and InitializeAsync.
 */
using PacketParser.Assistance.Net;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Scale;
using PacketParser.Scale.Entities;
using ScaleWirelessApi;
using ScaleWirelessApi.Connection;
using Serilog;
using System.Net;
using System.Net.Sockets;

namespace ScaleService.BackgroundServices.Connection
{
    public abstract class TcpServerConnectionBase : TcpServerBaseConnection<BaseScaleConnection>, INpDisposable
    {
        protected readonly IScaleResolver resolver;
        protected readonly ILogger commandLogger;
        protected readonly IScaleConnectionManager connectionManager;
        private bool _isDisposed;

        public event EventHandler<BaseScaleConnection> ClientAdded = null!;
        /// <summary>
        /// Written into the Type of every scale record that AcceptConnectionAsync registers.
        /// </summary>
        public abstract ConnectionType ConnectionType { get; }

        public bool IsDisposed => _isDisposed;

        public TcpServerConnectionBase(IPAddress address, int port, IScaleResolver resolver, IScaleConnectionManager connectionManager, ILogger logger, ILogger scaleCommandLogger) : base(address, port, logger)
        {
            this.resolver = resolver;
            this.commandLogger = scaleCommandLogger;
            this.connectionManager = connectionManager;
        }

        public override void Dispose()
        {
            try
            {
                if (_isDisposed)
                {
                    return;
                }
                // Marked first so that a repeated Dispose returns early. ClientAdded is cleared
                // before the base listener is disposed.
                _isDisposed = true;
                ClientAdded = null;
                base.Dispose();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        protected override async Task AcceptConnectionAsync(TcpClient con)
        {
            try
            {
                var settings = new ScaleConnectionSettings()
                {
                    Mode = ConnectionMode.KeepAlive
                };

                // Port here is the listener's own port, not the client's remote port, and it is
                // also the value registered below.
                var baseCon = await InitializeAsync(Port, con, resolver, settings, logger, commandLogger);


                var ipInfo = await resolver.ResolveIp(baseCon.Ip);
                // An Id of zero or less rejects the client: the wrapper is disposed and the throw
                // lands in the catch below, so the client is neither registered nor announced. An
                // Id of 5 passes.
                if (ipInfo.Id <= 0)
                {
                    baseCon?.Dispose();
                    throw new NotImplementedException($"باید به ui نرم افزار اعلام بشه که یک ترازو که در جدول ترازو ها تعریف نکردی داره بهم وصل میشه!Ip:{baseCon.Ip}");
                }
                var scaleInfo = new MicroScaleInfo()
                {
                    Ip = baseCon.Ip.ToString(),
                    Port = Port,
                    ScaleNumber = ipInfo.ScaleNumber,
                    Id = ipInfo.Id,
                    Type = ConnectionType
                };


                connectionManager?.Add(new KeyValuePair<MicroScaleInfo, IScaleConnection>(scaleInfo, baseCon));

                // Raised only after registration, so handlers run once the connection is already
                // in the manager.
                ClientAdded?.Invoke(this, baseCon);

            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }

        public abstract Task<BaseScaleConnection> InitializeAsync(int port, TcpClient connection, IScaleResolver resolver, ScaleConnectionSettings settings, ILogger logger, ILogger scaleCommandLogger);
    }
}
