/*
 * Declares a RetriableHubConnection subclass that only passes the endpoint URL and logger to its
 * base and sets up no hub handlers.
 */
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Entities;
using Serilog;

namespace ClientHub
{
    public class PcPosClient:RetriableHubConnection
    {
        
        #region C

        public PcPosClient(string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
        }
        #endregion

        #region P
        private CancellationTokenSource _connectinToken;
        #endregion


        #region M

        /// <summary>
        /// Completes immediately without touching Connection, so this client handles no server
        /// messages.
        /// </summary>
        public override Task InitializeConnectionAsync()
        {
            return Task.CompletedTask;
  
        }




        
        #endregion
    }
}
