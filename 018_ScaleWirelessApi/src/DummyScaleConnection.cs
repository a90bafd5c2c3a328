/*
 * Stands in for a scale connection that always reports Connected but never exchanges data.
 * SendAsync only logs a warning, Dispose does nothing, and this class never raises its events.
 * Instances come only from the static Initialize, which builds the object with its connection type
 * and then sets the IP.
 */
namespace ScaleWirelessApi
{
    using PacketParser.Scale;
    using PacketParser.Scale.EventArguments;
    using Serilog;
    using System;
    using System.Net;
    using System.Threading.Tasks;
    using PacketParser.Entities;

    public class DummyScaleConnection : IScaleConnection
    {
        private readonly ScaleConnectionSettings settings;
        private readonly IScaleResolver resolver;
        private readonly ILogger logger;

        public ConnectionStatus Status => ConnectionStatus.Connected;

        public IPAddress Ip { get; private set; }

        public ConnectionType ConnectionType { get; private set; }

        public event Func<object, ReadEventArgs, Task> Received;
        public event Func<object, DisconnectEventArgs, Task> Disconnected;

        private DummyScaleConnection(ScaleConnectionSettings settings, IScaleResolver resolver, ILogger logger, ConnectionType connectionType)
        {
            ConnectionType = connectionType;
            // Settings must be non-null; resolver and logger are stored as given.
            this.settings = settings ?? throw new ArgumentNullException(nameof(settings));
            this.resolver = resolver;
            this.logger = logger;
        }

        public void Dispose()
        {
        }

        public async Task SendAsync(string data, System.Threading.CancellationToken token = default)
        {
            // With no await, the method completes synchronously after logging, and data and token
            // are ignored.
            this.logger.Warning("Dummy connection can not send anything. Check to see what is wrong");
        }

        public static DummyScaleConnection Initialize(IScaleResolver resolver, IPAddress ip, ScaleConnectionSettings settings, ILogger logger,ConnectionType connectionType)
        {
            var ret = new DummyScaleConnection(settings, resolver, logger, connectionType);
            ret.Initialize(ip);
            return ret;
        }


        private void Initialize(IPAddress ip)
        {
            // A null ip throws ArgumentNullException, so every instance returned by the factory
            // has an address.
            Ip = ip ?? throw new ArgumentNullException("ip");
        }
    }
}
