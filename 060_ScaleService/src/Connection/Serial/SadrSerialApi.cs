/*
 * Exposes a serial port as a scale connection and registers it with the connection manager. Text
 * from the base port's DataRecived event is passed on as Received events, and SendAsync writes
 * through the base port. StartAsync waits five seconds, looks up the port name through the
 * resolver, and adds a MicroScaleInfo paired with this connection to the manager. Dispose runs its
 * cleanup once, removing the data subscription and every event handler before it disposes the
 * port.
 */
using PacketParser;
using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.Scale;
using PacketParser.Scale.Entities;
using PacketParser.Scale.Entities.Interfaces;
using PacketParser.Scale.EventArguments;

using Serilog;


namespace ScaleService.Connection.Serial;

public class SadrSerialApi : SerialPort, IScaleConnection
{
    #region Fields
    bool _isDisposed;
    private IScaleInfo _scale;
    private readonly Serilog.ILogger logger;
    private readonly IScaleConnectionManager connectionManager;
    private readonly IScaleResolver resolver;
    #endregion Fields

    #region Events
    public event Func<object, ReadEventArgs, Task>? Received;
    public event Func<object, DisconnectEventArgs, Task>? Disconnected;
    #endregion Events

    #region Properties
    public ConnectionStatus Status
    {
        get
        {
            // A closed port is reported as BaseMeetsScale, and only an open port counts as
            // Connected.
            if (!base.PortOpened)
                return ConnectionStatus.BaseMeetsScale;

            return ConnectionStatus.Connected;
        }
    }
    /// <summary>
    /// Counts as disposed if either this wrapper or the base port was disposed.
    /// </summary>
    public new bool IsDisposed => _isDisposed || base.IsDisposed;

    public ConnectionType ConnectionType => ConnectionType.SADR_Serial;
    #endregion Properties

    #region Ctor
    public SadrSerialApi(IScaleInfo scale, Serilog.ILogger _logger, IScaleConnectionManager _connectionManager, IScaleResolver resolver) : base(scale.IpSerialPortName, scale.IpPortSerialSpeed, true)
    {
        _scale = scale;
        logger = _logger;
        connectionManager = _connectionManager;
        this.resolver = resolver;

        DataRecived += SadrSerialApi_DataRecived;
    }
    #endregion Ctor

    #region Methods
    private Task SadrSerialApi_DataRecived(object sender, Tuple<DateTime, string> e)
    {
        try
        {
            // The handler's task is not awaited, so the catch only sees exceptions thrown before
            // the handler's first await.
            Received?.Invoke(this, new ReadEventArgs { Data = e.Item2 });
        }
        catch (Exception excb)
        {
            Log.Error(excb, "");
        }

        return Task.CompletedTask;
    }
    public override void Dispose()
    {
        try
        {
            // This guard makes repeated Dispose calls return without doing anything.
            if (_isDisposed)
                return;

            _isDisposed = true;
            // The data subscription is removed before the base port is disposed, so no later data
            // reaches Received.
            DataRecived -= SadrSerialApi_DataRecived;

            _scale = null;
            this.Received = null;
            Disconnected = null;

            base.Dispose();
        }
        catch (Exception e)
        {
            Log.Error(e, "");
        }
    }


    public Task SendAsync(string data, CancellationToken token = default) => base.SendDataAsync(data, token);

    #endregion Methods

    #region INewScaleConnection
    public async Task StartAsync()
    {
        await Task.Delay(5000);
        try
        {
            var tmp = await resolver.ResolveIp(base.PortName);
            // The serial port name is stored in Ip and the baud rate in Port, so the manager
            // identifies the connection by port name.
            var n = new MicroScaleInfo { Ip = base.PortName, Port = base.BaudRate, ScaleNumber = tmp.ScaleNumber, Id = tmp.Id, Type = ConnectionType.SADR_Serial };
            // This throw falls into the catch below, so the connection is logged as stopped and
            // never registered.
            if (connectionManager == null)
                throw new NullReferenceException(nameof(connectionManager));
            var kv = new KeyValuePair<MicroScaleInfo, IScaleConnection>(n, this);
            connectionManager?.Add(kv);
        }
        catch (Exception e)
        {
            Log.Error(e, "");
            logger.Warning(e, "Server connection stopped");
        }
    }
    #endregion INewScaleConnection

}
