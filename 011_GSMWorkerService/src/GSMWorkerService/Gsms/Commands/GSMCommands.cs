using GSMWorkerService.DTO;
using GSMWorkerService.SignalR.Client;
using PacketParser.Payamak.Entities;
using PayamakDalCore.Business;
using PayamakDalCore.Mapper;

namespace GSMWorkerService.Gsms.Commands;

/// <summary>
/// What the GSM workers share: the send-time settings the desktops last set, keeping what they sent and received
/// in the SMS database, and telling the desktops a modem's state through the service's own SmsHub.
/// </summary>
public static class GSMCommands
{
    public static Settings settings;
    /// <summary>The SMS database (ConnectionStrings:Default); the start sets it.</summary>
    public static string ConnectionString { get; set; }
    /// <summary>The workers' SignalR link to SmsHub (NotifyStatusToAll_UIClients); the start sets it.</summary>
    public static GSMsClientSignalR HubClient { get; set; }

    /// <summary>Keeps a message a worker has tried to send in the sent box, and takes a sent one out of the outbox.</summary>
    public static async Task SaveSendSMSResultAsync(PayamakService.Message message)
    {
        var sent = await MapperAggregator.Map_MessageDto_To_SMSSent.MapAsync("", message).ConfigureAwait(false);
        var saved = await SmsSent.SaveAsync(ConnectionString, sent).ConfigureAwait(false);
        if (!saved.HasError && message.DeliveryStatus && message.ID > 0)
            await SmsOutBox.DeleteListAsync(ConnectionString, new List<int> { message.ID }).ConfigureAwait(false);
    }

    /// <summary>Keeps a message the modem of the line simNumber received.</summary>
    public static Task<PacketParser.BusinessLayer.ReturnedSaveFuncInfo> SaveInbox(string text, int accountId, string simNumber)
    {
        return SMSInBox.SaveAsync(ConnectionString, new BaseSmsInBox { Message = text, NetAccountId = accountId, Number = simNumber, DateM = DateTime.Now });
    }

    public static Task SendMessageToClients(GSM gsm)
    {
        return HubClient?.SendNotfiToServerAsync(gsm) ?? Task.CompletedTask;
    }
}
