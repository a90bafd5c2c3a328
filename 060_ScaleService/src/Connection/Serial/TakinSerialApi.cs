/*
 * Wraps a serial port as a scale connection. Text the port reports is re-raised as Received events
 * carrying only the string, SendAsync writes through the port, and Status reflects whether the
 * port is open. StartAsync waits five seconds and resolves the scale's identity from the port
 * name. It then registers this connection with the connection manager under a MicroScaleInfo built
 * from the port name and baud rate. Dispose detaches the port handler and drops all event
 * subscribers.
 */
using PacketParser.Assistance;
using PacketParser.Entities;
using PacketParser.EventArgs;
using PacketParser.Scale;
using PacketParser.Scale.Entities.Interfaces;
using PacketParser.Scale.EventArguments;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ScaleService.Connection.Serial;

public class TakinSerialApi : SerialPort, IScaleConnection
{
    private bool _isDisposed;

    public event Func<object, ReadEventArgs, Task> Received;
    public event Func<object, DisconnectEventArgs, Task> Disconnected;

    private readonly ILogger logger;
    private readonly IScaleConnectionManager connectionManager;
    private readonly IScaleResolver resolver;

    private IScaleInfo _scale;

    /// <summary>
    /// Only two states are reported: an open port counts as Connected whether or not a scale is
    /// answering.
    /// </summary>
    public ConnectionStatus Status
    {
        get
        {
            if (!base.PortOpened)
            {
                return ConnectionStatus.Closed;
            }

            return ConnectionStatus.Connected;
        }
    }

    public bool IsDisposed => _isDisposed || base.IsDisposed;

    public ConnectionType ConnectionType => ConnectionType.TakinSerialMode;

    /// <summary>
    /// The port name and speed are taken from the scale record and passed to the base serial port.
    /// </summary>
    public TakinSerialApi(IScaleInfo scale, ILogger _logger, IScaleConnectionManager _connectionManager, IScaleResolver resolver) : base(
        scale.IpSerialPortName, scale.IpPortSerialSpeed, true)
    {
        _scale = scale;
        logger = _logger;
        connectionManager = _connectionManager;
        this.resolver = resolver;

        DataRecived += TakinSerialApi_DataRecived;
    }

    /// <summary>
    /// The timestamp in Item1 is dropped. The subscriber's task is not awaited, so only exceptions
    /// thrown before its first await are caught and logged here.
    /// </summary>
    private Task TakinSerialApi_DataRecived(object sender, Tuple<DateTime, string> e)
    {
        try
        {
            Received?.Invoke(this, new ReadEventArgs()
            {
                Data = e.Item2,
            });
        }
        catch (Exception ex)
        {
            _ = PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
        }
        return Task.CompletedTask;
    }

    /// <summary>
    /// Sets the flag before teardown so a second call returns at once. Clearing the events means no
    /// subscriber is invoked after disposal.
    /// </summary>
    public override void Dispose()
    {
        try
        {
            if (_isDisposed)
            {
                return;
            }
            _isDisposed = true;
            DataRecived -= TakinSerialApi_DataRecived;
            _scale = null;
            Received = null;
            Disconnected = null;
            base.Dispose();
        }
        catch (Exception ex)
        {
            _ = PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
        }
    }

    public Task SendAsync(string data, CancellationToken token = default)
    {
        return SendDataAsync(data, token);
    }

    /// <summary>
    /// Waits a fixed five seconds, then combines the resolved number, id and weight factor with
    /// PortName as Ip and BaudRate as Port. Failures are logged and not rethrown, so the await
    /// completes normally and the connection stays unregistered.
    /// </summary>
    public async Task StartAsync()
    {
        await Task.Delay(5000);

        try
        {
            var scaleResult = await resolver.ResolveIp(PortName);
            var scaleInfo = new MicroScaleInfo()
            {
                Ip = PortName,
                Port = BaudRate,
                ScaleNumber = scaleResult.ScaleNumber,
                Id = scaleResult.Id,
                Type = ConnectionType.TakinSerialMode,
                WeightZarib = scaleResult.WeightZarib,
            };
            // This explicit check sends a missing manager into the catch to be logged, rather than
            // letting the null-conditional Add below skip registration without notice.
            if (this.connectionManager == null)
            {
                throw new NullReferenceException(nameof(connectionManager));
            }

            var pr = new KeyValuePair<MicroScaleInfo, IScaleConnection>(scaleInfo, this);
            this.connectionManager?.Add(pr);
        }
        catch (Exception ex)
        {
            _ = PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            this.logger.Warning(ex, "Server connection stopped");
        }
    }
}
