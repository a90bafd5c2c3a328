/*
 * Wraps an accepted TCP client as a wireless scale connection. InitializeAsync first asks the
 * resolver which database record belongs to the remote IP and stores it in dbInfo, then runs the
 * base initialization. ScaleNumber and MicroScaleInfo both read dbInfo, so they are only
 * meaningful once InitializeAsync has completed. The IScaleConnection members are implemented
 * explicitly and forward to the base connection's events, status and send method. Dispose is
 * guarded by a flag and logs failures instead of throwing.
 */
using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using PacketParser.Assistance.Net;
using PacketParser.Entities;
using PacketParser.Scale;
using PacketParser.Scale.Entities;
using PacketParser.Scale.EventArguments;
using Serilog;

namespace ScaleWirelessApi
{
    public abstract class BaseScaleConnection : BaseTcpClientConnection, IScaleConnection
    {
        /// <summary>
        /// Builds a new snapshot on every read from dbInfo and the live endpoint data, so it
        /// reflects whatever InitializeAsync resolved.
        /// </summary>
        public MicroScaleInfo MicroScaleInfo =>
            new MicroScaleInfo {Id = dbInfo.Id, Ip = Ip.ToString(), Port = Port, ScaleNumber = ScaleNumber, Type = ConnectionType};

        /// <summary>
        ///     Resolver Object that resolves IPs to ScaleNumbers
        /// </summary>
        private readonly IScaleResolver resolver;

        public ScaleConnectionSettings Settings { get; set; }

        /// <summary>
        ///     Some jobs require a seperate logger, cuz of their hot log flow and slot compromises the readability of
        ///     other slots.
        /// </summary>
        private readonly ILogger commandLogger;

        /// <summary>
        /// Filled by InitializeAsync from the resolver; protected so derived connections can read
        /// the resolved record.
        /// </summary>
        protected ScaleResolutionResult dbInfo;


        /// <summary>
        ///     Scale number resolved after doing a check in the connected database.
        /// </summary>
        public int ScaleNumber => dbInfo.ScaleNumber;

        private bool _isDisposed;
        /// <summary>
        /// Reports disposed if either this class's Dispose ran or the base connection considers
        /// itself disposed.
        /// </summary>
        public bool IsDisposed => _isDisposed || base.IsDisposed;

        public ConnectionType ConnectionType => ConnectionType.WirelessScale;

        /// <summary>
        /// Settings and resolver are required and throw ArgumentNullException when null;
        /// scaleCommandLogger is stored as given without a check.
        /// </summary>
        protected BaseScaleConnection(int port, TcpClient connection, IScaleResolver resolver, ScaleConnectionSettings settings, ILogger logger, ILogger scaleCommandLogger) :
            base(port, connection, logger)
        {
            Settings = settings ?? throw new ArgumentNullException(nameof(settings));
            this.resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
            commandLogger = scaleCommandLogger;
        }


        public override async Task InitializeAsync()
        {
            // The remote endpoint is cast to IPEndPoint to get its address, and the lookup is
            // awaited before base initialization, so dbInfo is already set when the base starts.
            dbInfo = await resolver.ResolveIp(((System.Net.IPEndPoint) Connection.Client.RemoteEndPoint).Address);

            await base.InitializeAsync();
        }

        public override void Dispose()
        {
            try
            {
                // A repeated call returns here, so base.Dispose runs at most once through this
                // method.
                if (_isDisposed)
                {
                    return;
                }

                // The flag is set before base.Dispose, so if the base throws, the exception is
                // only logged and later calls still return early.
                _isDisposed = true;
                base.Dispose();
            }
            catch (Exception e)
            {
                logger.Error(e, "");
                Log.Error(e, "");
            }
        }

        #region IScaleConnection implementation

        /// <summary>
        /// Explicit interface events add and remove handlers directly on the base events, so
        /// interface subscribers get the base connection's notifications.
        /// </summary>
        event Func<object, ReadEventArgs, Task> IScaleConnection.Received
        {
            add => base.Received += value;
            remove => base.Received -= value;
        }

        event Func<object, DisconnectEventArgs, Task> IScaleConnection.Disconnected
        {
            add => base.Disconnected += value;
            remove => base.Disconnected -= value;
        }

      

        ConnectionStatus IScaleConnection.Status => base.Status;

        /// <summary>
        /// The interface send forwards unchanged to the base connection.
        /// </summary>
        Task IConnection.SendAsync(string data, System.Threading.CancellationToken token) => base.SendAsync(data, token);

        #endregion
    }
}
