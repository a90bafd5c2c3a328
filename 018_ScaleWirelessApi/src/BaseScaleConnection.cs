/*
 * Wraps an accepted TCP client as a wireless scale connection. The constructor checks its
 * dependencies. InitializeAsync looks up the scale's database record from the remote IP address
 * before the base connection starts, and the scale number and MicroScaleInfo are then read from
 * that record. The IScaleConnection members are implemented explicitly and forward to the
 * inherited events, Status and SendAsync. Dispose runs the base cleanup once and logs any failure
 * instead of throwing it.
 */
namespace ScaleWirelessApi
{
    using PacketParser.Scale;
    using PacketParser.Scale.Entities;
    using PacketParser.Scale.EventArguments;
    using PacketParser.Assistance.Net;
    using Serilog;
    using System;
    using System.Net.Sockets;
    using System.Threading.Tasks;
    using PacketParser.Entities;

    public abstract class BaseScaleConnection : BaseTcpClientConnection, IScaleConnection, PacketParser.Entities.Interfaces.INpDisposable
    {
        private bool _isDisposed;
        private readonly IScaleResolver resolver;
        #region Catching the scale DB info
        /// <summary>
        /// Set only by InitializeAsync. ScaleNumber and MicroScaleInfo read it, so that call must
        /// have completed before they are used.
        /// </summary>
        protected ScaleResolutionResult dbInfo;
        /// <summary>
        /// Builds a new MicroScaleInfo on every read, combining the resolved Id and WeightZarib
        /// with this connection's IP, port and scale number.
        /// </summary>
        public MicroScaleInfo MicroScaleInfo =>
            new MicroScaleInfo
            {
                Id = this.dbInfo.Id,
                Ip = this.Ip.ToString(),
                Port = Port,
                ScaleNumber = ScaleNumber,
                Type = ConnectionType,
                WeightZarib = this.dbInfo.WeightZarib
            };
        #endregion Catching the scale DB info
        public ScaleConnectionSettings Settings { get; set; }
        private readonly ILogger commandLogger;
        public int ScaleNumber
        {
            get => this.dbInfo.ScaleNumber;
        }

        public bool IsDisposed => this._isDisposed || base.IsDisposed;

        public ConnectionType ConnectionType => ConnectionType.WirelessScale;



        /// <summary>
        /// Settings and resolver must be non-null or ArgumentNullException is thrown; the command
        /// logger is stored without a check.
        /// </summary>
        protected BaseScaleConnection(int port, TcpClient connection, IScaleResolver resolver, ScaleConnectionSettings settings, ILogger logger, ILogger scaleCommandLogger)
            : base(port, connection, logger, 1024)
        {
            this.Settings = settings ?? throw new ArgumentNullException(nameof(settings));
            this.resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
            this.commandLogger = scaleCommandLogger;
        }

        public override async Task InitializeAsync()
        {
            // Only the address of the remote IPEndPoint is looked up, not its port, and the record
            // is resolved before base initialization runs.
            this.dbInfo = await this.resolver.ResolveIp(((System.Net.IPEndPoint)Connection.Client.RemoteEndPoint).Address);
            await base.InitializeAsync();
        }

        public override void Dispose()
        {
            try
            {
                // The flag is set before base.Dispose, so a second call returns at once even if
                // the first one failed. Exceptions go to both the instance and static loggers and
                // are swallowed.
                if (this._isDisposed)
                    return;
                this._isDisposed = true;
                base.Dispose();
            }
            catch (Exception e)
            {
                logger.Error(e, "");
                Log.Error(e, "");
            }
        }

        #region IScaleConnection implementations
        event Func<object, ReadEventArgs, Task> IScaleConnection.Received
        {
            add
            {
                this.Received += value;
            }
            remove
            {
                this.Received -= value;
            }
        }

        event Func<object, DisconnectEventArgs, Task> IScaleConnection.Disconnected
        {
            add
            {
                this.Disconnected += value;
            }
            remove
            {
                this.Disconnected -= value;
            }
        }


        ConnectionStatus IScaleConnection.Status => Status;
        Task IScaleConnection.SendAsync(string data, System.Threading.CancellationToken token)
        {
            return this.SendAsync(data, token);
        } 
        #endregion
    }
}
