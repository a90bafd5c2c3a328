using GSMWorkerService.DTO;
using GSMWorkerService.Gsms.Commands;
using PacketParser.Entities;
using PacketParser.Payamak.Entities;
using PayamakDalCore.Business;
using PayamakDalCore.Mapper;

namespace GSMWorkerService;

/// <summary>
/// Runs the GSM workers: starts each modem's worker (its state and inbox loops), then every SendPeriod hands each
/// connected line the outbox's next messages for it (SmsOutBox.NextMessageAsync) and waits for each to be sent.
/// A worker whose modem DLL does not load logs that in its Start and stays off; with no line connected nothing
/// is handed on and the messages stay in the outbox.
/// </summary>
public class GsmWorkersService : BackgroundService
{
    private static readonly TimeSpan SendPeriod = TimeSpan.FromSeconds(30);

    private readonly (GSM Gsm, Func<PayamakService.Message, Task> Send)[] workers =
    {
        (Start(Gsm1.Start), Gsm1.SendMessageAsync),
        (Start(Gsm2.Start), Gsm2.SendMessageAsync),
        (Start(Gsm3.Start), Gsm3.SendMessageAsync),
        (Start(Gsm6.Start), Gsm6.SendMessageAsync),
        (Start(Gsm7.Start), Gsm7.SendMessageAsync),
        (Start(Gsm9.Start), Gsm9.SendMessageAsync),
        (Start(Gsm10.Start), Gsm10.SendMessageAsync),
    };

    private static GSM Start(Action<GSM> start)
    {
        var gsm = new GSM();
        start(gsm);
        return gsm;
    }

    protected override async Task ExecuteAsync(CancellationToken stoppingToken)
    {
        while (!stoppingToken.IsCancellationRequested)
        {
            try
            {
                foreach (var (gsm, send) in workers.Where(w => w.Gsm.GSM_Connection))
                {
                    BaseSmsOutBox next;
                    while ((next = await SmsOutBox.NextMessageAsync(GSMCommands.ConnectionString, gsm.SenderNumber, EnSmsSenderType.Gsm).ConfigureAwait(false)) != null)
                        await send(await MapperAggregator.Map_SmsOutBox_To_MessageDto.MapAsync("", next).ConfigureAwait(false)).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                PacketParser.Entities.WebErrorLog.Instance.StartLog(ex);
            }
            await Task.Delay(SendPeriod, stoppingToken).ConfigureAwait(false);
        }
    }
}
