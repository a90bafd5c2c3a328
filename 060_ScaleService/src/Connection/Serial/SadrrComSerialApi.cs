/*
 * Connects a serial port to the IScaleConnection contract for the Sadr connection type. Data the
 * base port raises through DataRecived is forwarded unchanged as ReadEventArgs through Received.
 * After a five-second wait, StartAsync resolves scale details by port name and registers this
 * connection with the manager under a MicroScaleInfo key. A guarded Dispose detaches the handler,
 * drops subscribers and disposes the port only on the first call.
 */
using PacketParser.Assistance;
using PacketParser.Scale;
using PacketParser.Scale.Entities.Interfaces;
using PacketParser.Scale.EventArguments;
using Serilog;

namespace ScaleService.Connection.Serial;

public class SadrrComSerialApi : SerialPort,IScaleConnection
{
    private bool _isDisposed;
    private IScaleInfo _scale;
    private readonly ILogger logger;
    private readonly IScaleConnectionManager connectionManager;
    private readonly IScaleResolver resolver;

    public event Func<object, ReadEventArgs, Task> Received;
    public event Func<object, DisconnectEventArgs, Task> Disconnected;

    /// <summary>
    /// An open port maps to Open, and every other case maps to Error.
    /// </summary>
    public ConnectionStatus Status => PortOpened ? ConnectionStatus.Open : ConnectionStatus.Error;
    /// <summary>
    /// Reports disposal from either this class's flag or the base port.
    /// </summary>
    public bool IsDisposed => _isDisposed || base.IsDisposed;
    public PacketParser.Entities.ConnectionType ConnectionType => PacketParser.Entities.ConnectionType.Sadr;


    public SadrrComSerialApi(IScaleInfo scale, ILogger _logger, IScaleConnectionManager _connectionManager, IScaleResolver resolver) :
        base(scale.IpSerialPortName, scale.IpPortSerialSpeed,true)
    {
        _scale = scale;
        logger = _logger;
        connectionManager = _connectionManager;
        this.resolver = resolver;

        DataRecived += SadrSerialApi_DataRecived;
    }

    private Task SadrSerialApi_DataRecived(object sender, Tuple<DateTime, string> e)
    {
        try
        {
            // Only Item2, the received text, is forwarded. The task the subscriber returns is not
            // awaited, so only exceptions thrown synchronously land in the catch.
            Received?.Invoke(this, new ReadEventArgs()
            {
                Data = e.Item2
            });
        }
        catch (Exception ex){ PacketParser.Entities.WebErrorLog.Instance.StartLog(ex); }

        return Task.CompletedTask;
    }

    public override void Dispose()
    {
        try
        {
            if (_isDisposed) return;
            // Marking the instance disposed first makes later calls return immediately.
            _isDisposed = true;

            DataRecived -= SadrSerialApi_DataRecived;
            _scale = null;
            // Clearing both events drops every subscriber, so holders of this object stop
            // receiving anything.
            Received = null;
            Disconnected = null;
            base.Dispose();
        }
        catch (Exception ex)
        {
            PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
        }
    }

    public Task SendAsync(string data, CancellationToken token = default) => SendDataAsync(data, token);

    public async Task StartAsync()
    {
        try
        {
            await Task.Delay(5000);

            var data = await resolver.ResolveIp(PortName);


            // The key records the port name as Ip and the baud rate as Port, together with the
            // resolved ScaleNumber, Id and WeightZarib.
            var mVar = new MicroScaleInfo(){ Ip = PortName, Port = BaudRate, ScaleNumber = data.ScaleNumber, Id = data.Id, Type = ConnectionType, WeightZarib = data.WeightZarib};
            var r = new KeyValuePair<MicroScaleInfo, IScaleConnection>(mVar, this);
            connectionManager?.Add(r);
        }
        catch (Exception ex)
        {
            // The failure is logged, and the task still completes without an error.
            PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);

            logger.Warning(ex, "Server connection stopped");
        }
    }

}
