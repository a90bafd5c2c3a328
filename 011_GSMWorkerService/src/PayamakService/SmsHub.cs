/*
 * Runs a SignalR hub that links connected clients to the SMS database through static data-layer
 * and mapper calls. Incoming hub calls either persist data (outgoing messages, account state for a
 * GSM, settings) or read it (the inbox, the account for a sender number). Results and events go
 * back through the private Transporter, which targets the caller, a named group or every
 * connection. A settings change also replaces the static GSMCommands.settings, state shared beyond
 * this hub. Every public method ends in a catch that logs through WebErrorLog or in Transporter's
 * own catch, so none of them throws back to the invoking client.
 */
using GSMWorkerService.DTO;

using GSMWorkerService.Gsms.Commands;

using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http.Connections.Features;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;

using LordaZo.DTO;

using PacketParser.Entities;
using PacketParser.Issabel;
using PacketParser.Payamak.Entities;

using PayamakDalCore.Business;
using PayamakDalCore.Mapper;


using Serilog;

using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;

namespace PayamakService;

[SuppressMessage(
    "Style",
    "IDE0072:Add missing cases",
    Justification = "<Pending>")]
[Route("/SmsHub")]
public class SmsHub(
    ConnectionStringOptions conProvider,
    IHostEnvironment env)
    : BaseHub<BaseConnectionInfo>
{
    private readonly string connectionString = conProvider.Default;
    private readonly IHostEnvironment _env = env;
    /// <summary>The name the desktops' group goes by.</summary>
    private const string GSMUI = nameof(GSMUI);
    /// <summary>
    /// Chooses the Transporter audience. The group name argument is used only for Group, so calls
    /// passing nameof(GSMUI) with All still reach every connection.
    /// </summary>
    private enum ReciverType : short
    {
        Caller,
        Group,
        All
    }

    public async Task SendSMSForContactsAsync(List<Message> messages)
    {
        try
        {
            // Messages are mapped and saved one at a time. An exception stops the loop and is
            // logged, after messages before the failing one have already gone to SaveAsync; an
            // empty list does nothing.
            foreach (var item in messages)
            {
                var items = await MapperAggregator.Map_MessageDto_To_SmsOutBox.MapAsync("", item).ConfigureAwait(false);
                var result = await SmsOutBox.SaveAsync(connectionString, items).ConfigureAwait(false);
            }
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }


    //اطلاع رسانی به همه کلاینت ها درباره وضعیت دستگاه گوشی
    public async Task NotifyStatusToAll_UIClients(GSM gsm)
    {
        try
        {
            // A sender number of "0" skips persisting the account, but the status is still
            // broadcast. If the save throws, the broadcast is skipped.
            if (gsm.SenderNumber != "0")
            {
                var account = await MapperAggregator.Map_GSMDto_TO_SMSAccount.MapAsync("", gsm).ConfigureAwait(false);
                await SMSNet_Account.SaveAsync(connectionString, account).ConfigureAwait(false);
            }
            await Transporter("GetGSMInformation", ReciverType.All, nameof(GSMUI), gsm)
                .ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    //ارسال وضعیت پیام ارسالی به همه کلاینت ها
    public async Task SendSMSStatusToAll_UIClients(string message)
    {
        // There is no try block here because Transporter itself catches and logs send failures.
        await Transporter("GetSendSMSStatus", ReciverType.All, nameof(GSMUI), message)
            .ConfigureAwait(false);
    }
    //async method for get Ping from Client
    public async Task getPing(string message)
    {
        try
        {
            // Only the exact, case-sensitive text "ping" gets "pong" and anything else gets the
            // other reply. A null message throws NullReferenceException, which is logged with no
            // reply sent.
            if (message.Equals("ping"))
            {
                await Transporter("GetPong", ReciverType.Caller, "", "pong")
                      .ConfigureAwait(false);
            }
            else
            {
                await Transporter("GetPong", ReciverType.Caller, "", "داری اشتباه میزنی دوست من")
                      .ConfigureAwait(false);
            }
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }
    //async method for set time in GSM worker service
    public async Task SetTimeForSend(Settings settings)
    {
        try
        {
            // The static setting is replaced before SaveSetting runs. If saving to the content
            // root throws, the new values are already in effect in memory but not on disk, and no
            // confirmation is sent.
            GSMCommands.settings = settings;
            settings.SaveSetting(_env.ContentRootPath);
            await Transporter("ShowResult", ReciverType.Caller, "", "تعییرات اعمال شد")
                    .ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }
    public async Task<List<Message>> GetAllSMSInbox()
    {
        try
        {
            // The token comes from a fresh CancellationTokenSource that is never cancelled, so
            // this read cannot be cancelled from here.
            var SMS = await SMSInBox.GetAllAsync(connectionString, new CancellationTokenSource().Token).ConfigureAwait(false);
            var messages = await MapperAggregator.Map_SMSInBox_To_MessageDTO.MapListAsync("",SMS).ConfigureAwait(false);
            return messages;
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
            // A failure returns an empty list, which the caller cannot tell apart from an empty
            // inbox.
            return [];
        }
    }


    public async Task GetNewInboxMessage(Message message)
    {
        try
        {
            message.SendResult.SetResult(false);
            await Transporter(
                "GetNewReciveMessage",
                ReciverType.All,
                nameof(GSMUI),
                message)
                    .ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    //async method for Get GSM Data
    public async Task SendGSMData(GSM gsm)
    {
        try
        {
            // The account is looked up by the GSM's sender number and merged into the incoming gsm
            // by the mapper, and the merged object goes only to the caller.
            var acc = await SMSNet_Account.GetAsync(connectionString, gsm.SenderNumber).ConfigureAwait(false);
            gsm = await MapperAggregator.Map_SMSAccount_TO_GSMDto.MapAsync("", acc, gsm).ConfigureAwait(false);
            await Transporter("GetGSMData", ReciverType.Caller, "", gsm)
                .ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            WebErrorLog.Instance.StartLog(ex);
        }
    }

    /// <summary>
    /// Method to transfer and deliver message between clients and server services
    /// </summary>
    /// <param name="reciverMethodName">This methos name which should fire from the reciever part</param>
    /// <param name="reciverType">If caller==client.Caller, group send just to the reciever part.All, to send the message to the all end-users</param>
    /// <param name="groupName">Group names</param>
    /// <param name="message">the message which should send</param>
    /// <returns></returns>
    private async Task Transporter(string reciverMethodName, ReciverType reciverType, string groupName = "", params object[] message)
    {
        try
        {
            // Guards against an explicit null array. A single payload object is wrapped by params
            // into a one-element array, so the client handler receives it as one argument.
            ArgumentNullException.ThrowIfNull(message);
            switch (reciverType)
            {
                case ReciverType.All:
                    await Clients
                        .All
                        .SendCoreAsync(reciverMethodName, message)
                            .ConfigureAwait(false);
                    break;
                case ReciverType.Caller:
                    await Clients
                        .Caller
                        .SendCoreAsync(reciverMethodName, message)
                            .ConfigureAwait(false);
                    break;
                case ReciverType.Group:
                    await Clients
                        .Group(groupName)
                        .SendCoreAsync(reciverMethodName, message)
                            .ConfigureAwait(false);
                    break;
                // Reachable only through a value cast outside the three members. The exception is
                // caught below and logged like any send failure.
                default:
                    throw new ArgumentOutOfRangeException(nameof(reciverType));
            }
        }
        catch (Exception ex)
        {
            // Send errors are logged and not rethrown, so the callers' own catch blocks never see
            // them.
            WebErrorLog.Instance.StartLog(ex);
        }
    }
}
