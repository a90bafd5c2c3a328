/*
 * Reads every configured scale from the database and starts connections for the Sadr scale types,
 * grouped by connection type. ExecuteAsync yields briefly, runs Initialize once, then waits on the
 * stopping token for as long as the host runs. First, one awaited startup call is made; then each
 * LSG scale gets a connection object, registered in the shared ScaleConnectionManager under a
 * MicroScaleInfo key. Each USB and COM scale gets a serial API object that receives the same
 * manager and message aggregator and is started on the thread pool.
 */
using System;
using ScaleService.Controllers;
using ScaleService.Connection.Serial;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.Scale;
using PacketParser.Scale.Entities.Interfaces;
using PacketParser.Scale.EventArguments;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using PacketParser.Scale.Entities;
using ScaleDal_CSharp.Classes;
using ScaleService.Connection;
using ScaleWirelessApi;
using Serilog;
using Serilog.Enrichers;
using Serilog.Events;

namespace ScaleService.BackgroundServices
{
    public class SadrBackgroundService : BackgroundService
    {
        /// <summary>
        /// Shared registry of connections. LSG connections are added to it here, and it is also
        /// handed to every USB and COM serial API.
        /// </summary>
        private readonly ScaleConnectionManager connectionManager;
        private readonly IMessageAggregator messageAggregator;
        private readonly IHostApplicationLifetime appLifetime;
        private readonly string connectionString;
        private readonly ILogger logger;

        public SadrBackgroundService(ScaleConnectionManager connectionManager, IMessageAggregator messageAggregator,
            IHostApplicationLifetime appLifetime, ConnectionStringOptions conProvider, LogCache loggerFactory)
        {
            this.connectionManager = connectionManager;
            this.messageAggregator = messageAggregator;
            this.appLifetime = appLifetime;
            // Only the Default connection string is kept. It is used both to list scales and for
            // the LSG startup call.
            connectionString = conProvider.Default;
            logger = loggerFactory.Get("scale");
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            // OnStopped is registered to run once the host reports that it has stopped.
            appLifetime.ApplicationStopped.Register(OnStopped);
            // On .NET 6 and later, the host's StartAsync returns once ExecuteAsync reaches its
            // first incomplete await. This short delay therefore lets startup go on before the
            // synchronous database listing in Initialize runs.
            await Task.Delay(10);
            try
            {
                await Initialize(stoppingToken);
                // An infinite delay that ends only when stoppingToken is cancelled. It then throws
                // TaskCanceledException, which the catch below passes to WebErrorLog.
                await Task.Delay(-1, stoppingToken); //پیام های ورودی هندل و ذخیره می شوند 
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        async Task Initialize(CancellationToken token)
        {
            try
            {
                // Wraps the connection string in a result object so that each branch below can
                // call throwExceptionIfError on it before using it.
                var conString = new ReturnedSaveFuncInfoWithValue<string>() { value = connectionString };
                var scaleInfo = ClsScaleInfo.ListAll(connectionString);
                if (scaleInfo.HasError)
                {
                    logger.Error("Could not list scales. {}", scaleInfo.ErrorMessage);
                    // The failed result is handed to throwExceptionIfError. Any exception it
                    // throws skips all connection setup and lands in the catch at the end of this
                    // method.
                    scaleInfo.throwExceptionIfError();
                }

                // If the listing returns a null value, each filter falls back to an empty list, so
                // no branch runs. The filters are deferred, so Any and foreach each re-run them
                // over scaleInfo.value.
                var lsgList = scaleInfo.value?.Where(x => x.ConnetcionType == ConnectionType.SadrLsg) ?? new List<IScaleInfo>();
                var usbDevices = scaleInfo.value?.Where(x => x.ConnetcionType == ConnectionType.SadrUsbvista) ?? new List<IScaleInfo>();
                var comDevices = scaleInfo.value?.Where(x => x.ConnetcionType == ConnectionType.SadrComvista) ?? new List<IScaleInfo>();

                var anyExists = lsgList != null && lsgList.Any();

                if (anyExists)
                {
                    conString.throwExceptionIfError();
                    // Awaited once, before any LSG connection is created, and only when at least
                    // one LSG scale exists.
                    var result = await RunScript.Instance.StartSadrFendadorAsync(conString.value);

                    // A single KeepAlive settings instance is shared by every LSG connection made
                    // in the loop.
                    var settings = new ScaleConnectionSettings() { Mode = ConnectionMode.KeepAlive };

                    foreach (var info in lsgList)
                    {
                        logger.Debug("Adding sadr_lsg connection. ip: {}", info.IpSerialPortName);
                        IPAddress ip;
                        IPAddress.TryParse(info.IpSerialPortName, out ip);
                        var connection = DummyScaleConnection.Initialize(
                            messageAggregator,
                            ip,
                            settings,
                            logger,
                            ConnectionType.SadrLsg
                        );

                        // The key carries the parsed address as text, the port from
                        // IpPortSerialSpeed, the scale Id and the weight factor WeightZarib. The
                        // manager stores the connection under this key.
                        var key = new MicroScaleInfo
                        {
                            Ip = ip.ToString(),
                            Port = info.IpPortSerialSpeed,
                            Id = info.Id,
                            Type = ConnectionType.SadrLsg,
                            WeightZarib = info.WeightZarib
                        };
                        connectionManager.Add(new KeyValuePair<MicroScaleInfo, IScaleConnection>(key, connection));
                    }
                }

                if (usbDevices != null && usbDevices.Any())
                {
                    conString.throwExceptionIfError(); //از اینجا به بعد نباید کانکشن استرینگ خطا داشته باشه

                    foreach (var info in usbDevices)
                    {
                        logger.Debug("Adding sadr_Usbvista connection. ip: {}", info.IpSerialPortName);
                        var api = new ScaleService.Connection.Serial.SadUsbrrSerialApi(info, logger, connectionManager, messageAggregator);
                        // StartAsync is started on the thread pool and not awaited, so the loop
                        // moves on to the next device at once. Exceptions inside these tasks do
                        // not reach this method's catch.
                        Task.Run(api.StartAsync);
                    }
                }

                if (comDevices != null && comDevices.Any())
                {
                    conString.throwExceptionIfError(); //از اینجا به بعد نباید کانکشن استرینگ خطا داشته باشه

                    foreach (var info in comDevices)
                    {
                        logger.Debug("Adding sadr_Comvista connection. ip: {}", info.IpSerialPortName);
                        var api = new ScaleService.Connection.Serial.SadrrComSerialApi(info, logger, connectionManager, messageAggregator);
                        Task.Run(api.StartAsync);
                    }
                }
            }
            catch (Exception e)
            {
                // Initialization errors are logged and swallowed here, so ExecuteAsync still goes
                // on to its indefinite wait.
                WebErrorLog.Instance.StartLog(e);
            }
        }

        private void OnStopped()
        {
        }
    }
}
