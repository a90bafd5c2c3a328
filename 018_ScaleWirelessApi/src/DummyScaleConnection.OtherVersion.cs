/*
 * Provides an IScaleConnection that holds only an IP address and a connection type and never opens
 * a socket. Status always reports Connected, SendAsync only logs a warning, and Dispose does
 * nothing. The Received and Disconnected events are never raised by this class. Instances can only
 * be created through the static Initialize, which constructs the object and then sets the address.
 */
using System;
using System.Threading.Tasks;
using PacketParser.Entities;
using PacketParser.Scale;
using PacketParser.Scale.Entities;
using PacketParser.Scale.EventArguments;
using Serilog;

namespace ScaleWirelessApi
{
    /// <inheritdoc />
    /// <summary>
    ///     This Class Acts as a lateInitiating wrapper for Initializing instance of
    ///     <see cref="IScaleConnection" /> Later on.
    /// </summary>
    public class DummyScaleConnection : IScaleConnection
    {
        private readonly ScaleConnectionSettings settings;
        private readonly IScaleResolver resolver;
        private readonly ILogger logger;
        /// <summary>
        /// Fixed value, so callers checking status always treat this connection as connected.
        /// </summary>
        public ConnectionStatus Status => ConnectionStatus.Connected;

        public System.Net.IPAddress Ip { get; private set; }

        public ConnectionType ConnectionType { get; private set; }

        public event Func<object, ReadEventArgs, Task> Received;
        public event Func<object, DisconnectEventArgs, Task> Disconnected;

        /// <summary>
        /// Private, so the static Initialize is the only way to create an instance; settings is
        /// required, while resolver and logger are stored unchecked.
        /// </summary>
        private DummyScaleConnection(ScaleConnectionSettings settings, IScaleResolver resolver, ILogger logger, ConnectionType connectionType)
        {
            ConnectionType = connectionType;
            this.settings = settings ?? throw new ArgumentNullException(nameof(settings));
            this.resolver = resolver;
            this.logger = logger;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// Any data is discarded after a warning, and the returned task completes without error.
        /// </summary>
        public async Task SendAsync(string data, System.Threading.CancellationToken token = default)
        {
            logger.Warning("Dummy connection can not send anything. Check to see what is wrong");
            return;
        }

        #region Initializers.

        /// <summary>
        /// Construction happens first and the address is set afterwards, so a null ip throws from
        /// the private Initialize after the object already exists.
        /// </summary>
        public static DummyScaleConnection Initialize(IScaleResolver resolver, System.Net.IPAddress ip,ScaleConnectionSettings settings, ILogger logger, ConnectionType connectionType)
        {
            var ret = new DummyScaleConnection(settings       , resolver, logger, connectionType);
            ret.Initialize(ip);
            return ret;
        }

        private void Initialize(System.Net.IPAddress ip)
        {
            // Rejects a null address with ArgumentNullException; the setter is private, so this is
            // the only place Ip is assigned.
            Ip = ip ?? throw new ArgumentNullException(nameof(ip));
        }

        #endregion
    }
}
