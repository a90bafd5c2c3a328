/*
 * Receives replies for customer requests on a retrying hub connection and passes each one to its
 * own task source. There are five replies: a save result, three lookups that each return one
 * WebCus, and a boolean user-name check. InitializeConnectionAsync attaches one handler per
 * message name to the inherited Connection. The fields are the only state the handlers share with
 * the rest of the class. Every failure, whether it happens while registering a handler or while
 * completing a source, is logged through WebErrorLog and not rethrown.
 */
using System;
using _01_Connections;
using Common.Interfaces.Connection;
using Microsoft.AspNetCore.SignalR.Client;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using Serilog;
using System.Threading.Tasks;

namespace ClientHub.AccountingHubs.Customer
{
    public class CustomerClientHub:RetriableHubConnection,PacketParser.Connection.LowLevel.Accounting.Entities.Customer.ICustomerSignalRClient
    {
        public string ContextGuid { get; set; }

        public override ServiceInfo ServiceInformation => new ServiceInfo("حسابداری");

        public CustomerClientHub(string contextGuid, string endPointUrl, ILogger logger) : base(endPointUrl, logger)
        {
            ContextGuid = contextGuid;
        }

        
        /// <summary>
        /// Holds the outcome of a save as reported by OnSaveAsync.
        /// </summary>
        TaskCompletionSource<ReturnedSaveFuncInfo> _saveTask;
        /// <summary>
        /// These three sources share the WebCus type, so they are kept apart only by the message
        /// name each handler listens to. For example, an OnGetByNameAsync reply completes
        /// _getByName and leaves _getTask untouched.
        /// </summary>
        TaskCompletionSource<WebCus> _getTask;
        TaskCompletionSource<WebCus> _getByName;
        TaskCompletionSource<WebCus> _getFromDatabase;
        /// <summary>
        /// Completed with the boolean sent by OnCheckUserNameAsync.
        /// </summary>
        TaskCompletionSource<bool> _checkUserNameTask;
        public override Task InitializeConnectionAsync()
        {
            try
            {
                Connection.On<ReturnedSaveFuncInfo>("OnSaveAsync", e =>
                {
                    try
                    {
                        // If _saveTask is null, the null-conditional skips the call and the save
                        // result is discarded.
                        _saveTask?.TrySetResult(e);
                    }
                    catch (Exception ex )
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
                });
                
               Connection.On<WebCus>("OnGetAsync", e =>
               {
                    try
                    {
                        // A second OnGetAsync reply after the first has no effect, because
                        // TrySetResult does not overwrite a completed source.
                        _getTask?.TrySetResult(e);
                    }
                    catch (Exception ex )
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
               });
               Connection.On<WebCus>("OnGetByNameAsync", e =>
               {
                    try
                    {
                        _getByName?.TrySetResult(e);
                    }
                    catch (Exception ex )
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
               });
               Connection.On<WebCus>("OnGetFromDatabaseAsync", e =>
               {
                    try
                    {
                        // Answers from the database lookup arrive under their own message name,
                        // separate from OnGetAsync.
                        _getFromDatabase?.TrySetResult(e);
                    }
                    catch (Exception ex )
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
               });
               Connection.On<bool>("OnCheckUserNameAsync", e =>
               {
                    try
                    {
                        _checkUserNameTask?.TrySetResult(e);
                    }
                    catch (Exception ex )
                    {
                        WebErrorLog.Instance.StartLog(ex);
                    }
               });  
            }
            catch (Exception e)
            {
                // If registration fails partway, the handlers attached before the failure stay
                // registered and the method still returns normally.
                WebErrorLog.Instance.StartLog(e);
            }

            return Task.CompletedTask;
        }
    }
}
