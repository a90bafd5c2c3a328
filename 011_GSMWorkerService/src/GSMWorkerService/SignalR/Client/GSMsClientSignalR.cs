/*
 * Connects the SMS worker to a web server's SignalR hub through the retriable base class. It
 * pushes GSM status, send-status text, inbox messages and send results to hub methods by name.
 * InitializeConnectionAsync registers handlers for three server-to-client method names on the
 * inherited Connection. Each send method awaits SendAsync and passes any exception to StartLog
 * instead of rethrowing it.
 */
using ClientHub;
using GSMWorkerService.DTO;
using Microsoft.AspNetCore.SignalR.Client;
using Newtonsoft.Json;
using PacketParser.Entities;
using Serilog;

namespace GSMWorkerService.SignalR.Client;
/// <summary>
/// کلاسی که وظیفه دارد تا بتواند به سرور وب وصل شود سیگنالار آی آر
/// </summary>
public class GSMsClientSignalR : RetriableHubConnection
{
    public GSMsClientSignalR(string endPointUrl, ILogger logger) : base(endPointUrl, logger)
    {
    }

    /// <summary>
    /// A new ServiceInfo is built on every read, so each caller gets a distinct instance.
    /// </summary>
    public ServiceInfo ServiceInformation => new ServiceInfo("پیامک");

    /// <summary>
    /// Handlers are registered synchronously, so the returned task is already complete, and
    /// registration errors go to StartLog.
    /// </summary>
    public override Task InitializeConnectionAsync()
    {
        try
        {
            Connection.On<GSM>
                ("GetGSMInformation", (information) => { 
                });
            Connection.On<String>
                ("GetSendSMSStatus", (result) => { 
                });
            Connection.On<PayamakService.Message>
                ("GetNewReciveMessage", (message) => { 
                });
        }
        catch (Exception ex)
        {
            ex.StartLog("");
        }

        return Task.CompletedTask;
    }


    internal async Task SendNotfiToServerAsync(GSM gsm)
    {
        try
        {
            // ConfigureAwait(false) lets the continuation run off the caller's synchronization
            // context.
            await this.Connection
                .SendAsync("NotifyStatusToAll_UIClients", gsm)
            .ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            ex.StartLog("");
        }
    }

    internal async Task Send_SMS_NotfiToServerAsync(String message , MessageLevel status)
    {
        try
        {
            await this.Connection
                .SendAsync("SendSMSStatusToAll_UIClients", message)
            .ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            ex.StartLog("");
        }
    }

    internal async Task Send_SMSInbox_Async(PayamakService.Message message)
    {
        try
        {
            await this.Connection
                .SendAsync("GetNewInboxMessage", message)
            .ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            ex.StartLog("");
        }
    }

    internal async Task GetSendResultAsync(PayamakService.Message message)
    {
        try
        {
            // The hub method name matches this method's own name.
            await this.Connection
                .SendAsync("GetSendResultAsync", message)
            .ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            ex.StartLog("");
        }
    }
}
