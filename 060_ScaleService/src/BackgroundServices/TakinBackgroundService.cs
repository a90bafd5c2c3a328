/*
 * Lists the configured scales and starts one serial API per Takin RS232 scale, each running on the
 * thread pool. ExecuteAsync yields briefly, calls InitializeAsync, then waits until the stopping
 * token is cancelled. InitializeAsync does its work synchronously and returns a completed task.
 * Listing errors are thrown from it and caught in ExecuteAsync, which logs them and then returns
 * without waiting.
 */
#nullable enable

using System;
using ScaleService.Controllers;
using ScaleService.Connection.Serial;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Scale;
using PacketParser.Scale.Entities.Interfaces;
using PacketParser.Scale.EventArguments;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using PacketParser.BusinessLayer;
using PacketParser.Scale.Entities;
using ScaleDal_CSharp.Classes;
using ScaleWirelessApi;
using Serilog;
using Serilog.Enrichers;
using Serilog.Events;

namespace ScaleService.BackgroundServices
{
    public class TakinBackgroundService : BackgroundService
    {
        private readonly ScaleConnectionManager connectionManager;
        private readonly ConnectionStringOptions ConProvider;
        private readonly MessageAggregator messageAggregator;
        private readonly IHostApplicationLifetime appLifetime;
        private readonly string connectionString;
        private readonly ILogger logger;
        private readonly LogCache loggerFactory;

        public TakinBackgroundService(ScaleConnectionManager connectionManager, IMessageAggregator messageAggregator,
            IHostApplicationLifetime appLifetime, ConnectionStringOptions conProvider, LogCache loggerFactory)
        {
            this.connectionManager = connectionManager;
            // The cast requires the registered IMessageAggregator to be the concrete
            // MessageAggregator. Any other implementation makes construction throw
            // InvalidCastException.
            this.messageAggregator = (MessageAggregator)messageAggregator;
            this.appLifetime = appLifetime;
            connectionString = conProvider.Default;
            ConProvider = conProvider;
            logger = loggerFactory.Get("scale");
            this.loggerFactory = loggerFactory;
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            // OnStopped is registered to run once the host reports that it has stopped.
            appLifetime.ApplicationStopped.Register(OnStopped);
            // Yields so that host startup is not held up by the database listing that follows.
            await Task.Delay(10);
            try
            {
                await InitializeAsync();
                // Cancellation of stoppingToken makes this throw TaskCanceledException, which the
                // catch logs through WebErrorLog.
                await Task.Delay(-1, stoppingToken); //پیام های ورودی هندل و ذخیره می شوند 
            }
            catch (Exception ex)
            {
                WebErrorLog.Instance.StartLog(ex);
            }
        }

        private Task InitializeAsync()
        {
            // Runs synchronously on the calling thread. Here no try/catch wraps it, so a failure
            // propagates to ExecuteAsync.
            var scaleInfo = ClsScaleInfo.ListAll(connectionString);
            if (scaleInfo.HasError)
            {
                logger.Error("Could not list scales. {}", scaleInfo.ErrorMessage);
                scaleInfo.throwExceptionIfError();
            }

            // There is no empty-list fallback, so takinList is null when the listing has no value.
            // The next line checks for that case.
            var takinList = scaleInfo.value?.Where(x => x.ConnetcionType == ConnectionType.TakinRS232);
            if (takinList != null && takinList.Any())
            {
                foreach (var info in takinList)
                {
                    var api = new TakinSerialApi(info, logger, connectionManager, messageAggregator);
                    // Each API's StartAsync runs on the thread pool without being awaited, so
                    // InitializeAsync returns as soon as all of them are queued.
                    Task.Run(api.StartAsync);
                }
            }

            return Task.CompletedTask;
        }

        private void OnStopped()
        {
        }
    }
}
