/*
 * Listens on the call-center SignalR hub for three reply messages and routes each one to its own
 * pending task. InitializeConnectionAsync binds OnGetAllAsync to _getTask, OnGetAsync to
 * _getUuidTask and OnGetByGuidAsync to _getGuidTask. Two of these replies carry the same
 * WebCallingLog type, so only the message name decides which waiting caller receives a value. Each
 * handler completes its source at most once, skips it while it is null, and logs errors instead of
 * rethrowing them.
 */
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Connection.LowLevel;
using PacketParser.Connection.LowLevel.Accounting.Entities.Crm;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using PacketParser.Filters.Crm;
using Serilog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace ClientHub.AccountingHubs.Crm
{
    public class CallingLogClientHub : RetriableHubConnection, ICallingLogSignalRClient
    {
        /// <summary>
        /// Completed with the full report list sent in OnGetAllAsync.
        /// </summary>
        private TaskCompletionSource<List<WebCallingLogReport>> _getTask;
        private TaskCompletionSource<WebCallingLog> _getUuidTask;
        private TaskCompletionSource<WebCallingLog> _getGuidTask;


        public string ContextGuid { get; set; }
        public override ServiceInfo ServiceInformation => new ServiceInfo("مرکز تماس");


        public CallingLogClientHub(string contextGuid, string endPointUrl, ILogger logger)
            : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }


        public override Task InitializeConnectionAsync()
        {
            try
            {
                Connection.On("OnGetAllAsync",
                    (List<WebCallingLogReport> e) =>
                    {
                        try
                        {
                            // A second OnGetAllAsync after completion is ignored by TrySetResult,
                            // so a later list never replaces the first.
                            _getTask?.TrySetResult(e);
                        }
                        catch (Exception exp)
                        {
                            WebErrorLog.Instance.StartLog(exp);
                        }
                    }
                );

                // This message and OnGetByGuidAsync share a payload type; binding either to the
                // other field would send one lookup's reply to the other caller.
                Connection.On("OnGetAsync",
                    (WebCallingLog e) =>
                    {
                        try
                        {
                            _getUuidTask?.TrySetResult(e);
                        }
                        catch (Exception exp)
                        {
                            WebErrorLog.Instance.StartLog(exp);
                        }
                    }
                );

                Connection.On("OnGetByGuidAsync",
                    (WebCallingLog e) =>
                    {
                        try
                        {
                            _getGuidTask?.TrySetResult(e);
                        }
                        catch (Exception exp)
                        {
                            WebErrorLog.Instance.StartLog(exp);
                        }
                    }
                );
            }
            catch (Exception exp)
            {
                // All three registrations share this catch, so a failure on an earlier one leaves
                // the later messages unbound.
                WebErrorLog.Instance.StartLog(exp);
            }

            return Task.CompletedTask;
        }
    }
}
