/*
 * Runs once at host startup to connect the configured scales. It lists them from the scale
 * database, makes sure each read-only Radin TCP scale has a workstation row in the Radin database,
 * and opens one TCP listener per distinct Radin TCP port. It then runs the Radin startup scripts
 * and registers placeholder connections with the shared ScaleConnectionManager, keyed by
 * MicroScaleInfo, so incoming readings can be matched to scales. MT220 serial scales each get
 * their own RadinSerialApi started on the thread pool. Failures are written to WebErrorLog instead
 * of stopping the host.
 */
using Microsoft.Extensions.Hosting;
using PacketParser;
using ScaleService.Controllers;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale;
using PacketParser.Scale.Entities.Interfaces;
using ScaleDal;
using ScaleDal.Classes;
using ScaleDal.Radin;
using ScaleDal_CSharp.Classes;
using ScaleService.Connection.Serial;
using ScaleService.Connection.TCP;
using ScaleWirelessApi;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace ScaleService.BackgroundServices
{
    /// <summary>
    /// Holds no per-run state beyond the injected collaborators, and all work happens in a single
    /// pass of Initialize.
    /// </summary>
    public class RadinBackgroundService : BackgroundService
    {
        private readonly ScaleConnectionManager connectionManager;
        private readonly ConnectionStringOptions ConProvider;
        private readonly MessageAggregator messageAggregator;
        private readonly IHostApplicationLifetime appLifetime;
        private readonly string connectionString;
        private readonly ILogger logger;
        private readonly LogCache loggerFactory;

        public RadinBackgroundService(
              ScaleConnectionManager connectionManager
            , IMessageAggregator messageAggregator
            , IHostApplicationLifetime appLifetime
            , ConnectionStringOptions conProvider
            , LogCache loggerFactory)
        {
            // Writes a process-wide static that the ScaleDal classes read, so it must be set
            // before any of them is used; each construction overwrites it.
            ClsScaleConnectionString.ScaleConnectionString = conProvider.Default;
            this.loggerFactory = loggerFactory;
            this.connectionManager = connectionManager;
            // The cast requires the registered IMessageAggregator to be the concrete
            // MessageAggregator; any other implementation throws InvalidCastException here and the
            // service is never built.
            this.messageAggregator = (MessageAggregator)messageAggregator;
            this.appLifetime = appLifetime;
            connectionString = conProvider.Default;
            ConProvider = conProvider;
            logger = loggerFactory.Get("scale");
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            appLifetime.ApplicationStopped.Register(OnStopped);
            // The first incomplete await returns control to the host, so the synchronous database
            // calls in Initialize do not hold up application startup.
            await Task.Delay(10);

            try
            {
                await Initialize();
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private async Task Initialize()
        {
            try
            {
                // Both lookups use the main scale database; the Radin connection string is itself
                // read from settings stored there.
                ReturnedSaveFuncInfoWithValue<string> radinConnectionString = CLSSettings.GetConStrRadin(connectionString);
                ReturnedSaveFuncInfoWithValue<List<IScaleInfo>> scales = ClsScaleInfo.ListAll(connectionString);
                if (scales.HasError)
                {
                    // The throw right after is caught by Initialize's own catch, so a failed
                    // listing registers no scales at all, including MT220 ones.
                    logger.Error("Could not list scales. {}", scales.ErrorMessage);
                    scales.throwExceptionIfError();
                }

                // Station checks and placeholder TCP connections cover only Radin TCP scales set
                // to OnlyReadWeight. A null list becomes empty, and these deferred queries re-run
                // each time they are enumerated.
                IEnumerable<IScaleInfo> radinTcpScales = scales.value?.Where(x => x.ConnetcionType == ConnectionType.RadinTcp && x.ReadWeightType == EnReadWeightType.OnlyReadWeight) ?? new List<IScaleInfo>();
                IEnumerable<IScaleInfo> radinSerialScales = scales.value?.Where(x => x.ConnetcionType == ConnectionType.RadinSerialScale) ?? new List<IScaleInfo>();
                IEnumerable<IScaleInfo> mt220Scales = scales.value?.Where(x => x.ConnetcionType == ConnectionType.SerialMt220_7Din5) ?? new List<IScaleInfo>();

                // Checked only after the scale list, so a scale-listing error is the one reported
                // when both fail.
                radinConnectionString.throwExceptionIfError();
                // Stations are checked one at a time, and CheckStationsAsync logs its own
                // failures, so one bad scale does not stop the rest.
                foreach (var scale in radinTcpScales)
                {
                    await CheckStationsAsync(scale, radinConnectionString.value);
                }

                // Ports come from every Radin TCP scale whatever its ReadWeightType, and GroupBy
                // removes duplicates. For example, scales on 5000, 5000 and 5001 open two
                // listeners.
                IEnumerable<int>? listenPorts = scales?.value?.Where(x => x.ConnetcionType == ConnectionType.RadinTcp)?.GroupBy(x => x.IpPortSerialSpeed)?.Select(x => x.Key) ?? new List<int>();
                if (listenPorts?.Any() == true)
                {
                    foreach (int listenPort in listenPorts)
                    {
                        // Each listener binds to every local interface and gets separate "scale"
                        // and "scaleCommand" loggers.
                        var connection = new RadinTcpServerConnection(IPAddress.Any, listenPort, messageAggregator, connectionManager, loggerFactory.Get("scale"), loggerFactory.Get("scaleCommand"));
                    }
                }

                // With an empty Radin connection string nothing is registered, including MT220
                // scales, even though listeners were already opened above.
                if (!string.IsNullOrEmpty(radinConnectionString.value))
                {
                    // One settings instance is shared by every placeholder connection created
                    // below.
                    ScaleConnectionSettings settings = new ScaleConnectionSettings { Mode = ConnectionMode.Process };
                    // Tests for any Radin TCP scale, not only OnlyReadWeight ones, so the script
                    // can run even when radinTcpScales yields nothing.
                    if (scales.value?.Any(p => p.ConnetcionType == ConnectionType.RadinTcp) == true)
                    {
                        await RunScript.Instance.StartRadin_noLablePrinter_FendadorAsync(radinConnectionString.value);

                        foreach (var scale in radinTcpScales)
                        {
                            logger.Debug("Adding radin connection. ip: " + scale.IpSerialPortName);
                            IPAddress.TryParse(scale.IpSerialPortName, out var address);
                            DummyScaleConnection connectionium = DummyScaleConnection.Initialize(messageAggregator, address, settings, logger, ConnectionType.RadinTcp);

                            // This record is the key the connection manager maps to the
                            // placeholder connection; Port, Id, ScaleNumber and WeightZarib are
                            // copied straight from the scale row.
                            MicroScaleInfo microScaleInfo = new MicroScaleInfo
                            {
                                Ip = address.ToString(),
                                Port = scale.IpPortSerialSpeed,
                                Id = scale.Id,
                                Type = ConnectionType.RadinTcp,
                                ScaleNumber = scale.ScaleId,
                                WeightZarib = scale.WeightZarib
                            };

                            connectionManager.Add(new KeyValuePair<MicroScaleInfo, IScaleConnection>(microScaleInfo, connectionium));
                        }
                    }

                    if (radinSerialScales?.Any() == true)
                    {
                        // Serial Radin scales use the label-printer variant of the startup script,
                        // unlike the TCP branch.
                        await RunScript.Instance.StartRadin_LablePrinter_FendadorAsync(radinConnectionString.value);

                        foreach (var scale in radinSerialScales)
                        {
                            logger.Debug("Adding radin connection. ip: " + scale.IpSerialPortName);
                            // When IpSerialPortName is not an IP address, the connection gets
                            // IPAddress.None and the record keeps the raw name as its Ip.
                            IPAddress.TryParse(scale.IpSerialPortName, out var address);
                            DummyScaleConnection connectionium = DummyScaleConnection.Initialize(messageAggregator, address ?? IPAddress.None, settings, logger, ConnectionType.RadinSerialScale);

                            MicroScaleInfo microScaleInfo = new MicroScaleInfo
                            {
                                Ip = address?.ToString() ?? scale.IpSerialPortName,
                                Port = scale.IpPortSerialSpeed,
                                Id = scale.Id,
                                Type = ConnectionType.RadinSerialScale,
                                ScaleNumber = scale.ScaleId,
                                WeightZarib = scale.WeightZarib
                            };
                            connectionManager.Add(new KeyValuePair<MicroScaleInfo, IScaleConnection>(microScaleInfo, connectionium));
                        }
                    }
                    if (mt220Scales?.Any() == true)
                    {
                        foreach (var scale in mt220Scales)
                        {
                            RadinSerialApi mt220 = new RadinSerialApi(scale, logger, connectionManager, messageAggregator);
                            // Not awaited, so every MT220 reader runs concurrently and Initialize
                            // finishes without waiting. Exceptions thrown inside StartAsync are
                            // not observed here.
                            Task.Run(mt220.StartAsync);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        /// <summary>
        /// Looks up the workstation by IP and port, where an id above zero means it exists, and
        /// inserts it only when missing. This keeps repeated startups from adding duplicates.
        /// Errors are logged, not rethrown.
        /// </summary>
        private async Task CheckStationsAsync(IScaleInfo scale, string radinConnectionString)
        {
            try
            {
                int radinWorkStationId = await RadinWorkStations.GetIdAsync(scale.IpSerialPortName, scale.IpPortSerialSpeed, radinConnectionString);
                if(radinWorkStationId > 0) 
                {
                    return;
                }
                RadinWorkStations station = new RadinWorkStations
                {
                    Ip = scale.IpSerialPortName,
                    Port = scale.IpPortSerialSpeed,
                };
                await station.SaveAsync(radinConnectionString);
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private void OnStopped()
        {
        }


    }
}
