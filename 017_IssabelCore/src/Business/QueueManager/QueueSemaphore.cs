/*
 * Watches one queue on one Issabel client and turns its queue events into Telegram messages.
 * FactoryAsync reads the queue's alarm settings and bots from the call-center config, then finds
 * the client already registered for that address and subscribes to its queue events. Each handler
 * ignores events for other queue numbers. A join creates a fresh Guid for the caller's number,
 * stores it, updates CurrentCount and sends a message carrying that Guid. A later assignment or
 * abandon takes that Guid back out and sends it with its own message. Customer names come from
 * WebCus, and every failure is logged instead of thrown.
 */
using System.Runtime.CompilerServices;
using PacketParser;
using PacketParser.BusinessLayer;
using PacketParser.Entities;
using PacketParser.EventArgs.Crm.CallCenter;
using PacketParser.Issabel;
using Serilog;

namespace IssabelCore.Business.QueueManager;

public class QueueSemaphore
{
    #region property

    private WebTelegramMessage _abandonToAgentBot;
    private WebTelegramMessage _queueAlarmBot;
    private WebTelegramMessage _assingeToAgentBot;
    /// <summary>
    /// Holds the Guid created at a caller's most recent join, keyed by customer number; assignment
    /// or abandon removes it, and a rejoin replaces it.
    /// </summary>
    private Dictionary<string, Guid> _cusomerNumberToGuidDic = new();
    /// <summary>
    /// Stays null until the first join in this queue; it is then set from the join's Count and
    /// lowered on each leave.
    /// </summary>
    public short? CurrentCount { get; private set; }
    public string IssubleIp { get; private set; }
    public int IssublePort { get; private set; }
    public string QueueNumber { get; private set; }
    public QueueSemaphoreParam WarningConfig { get; private set; }
    public QueueSemaphoreParam ErrorConfig { get; private set; }
    #endregion
  
    public QueueSemaphore(SolvereneCallCenterBase callcenter, int queueNumber)
    {
        IssubleIp = callcenter.Ip ?? "";
        IssublePort = callcenter.Port;
        QueueNumber = queueNumber.ToString();
        // Single throws if this queue number is missing from the list or appears more than once.
        var q = callcenter.Queues.Single(q => q.Number == queueNumber);
        WarningConfig = q.WarningConfig;
        ErrorConfig = q.ErrorConfig;
        _assingeToAgentBot = new(q.TelegramBot_QueueMonitor);
        _abandonToAgentBot = new(q.TelegramBot_Abandon);
        _queueAlarmBot = new(q.TelegramBot_Alarm);
    }

    public static async Task<QueueSemaphore> FactoryAsync(SolvereneCallCenterBase callcenter, int queueNumber)
    {
        try
        {
            var ret = new QueueSemaphore(callcenter, queueNumber);
            // Needs the client to be registered already; a missing client becomes a
            // NullReferenceException, which is logged and rethrown.
            var issable = await IssableInstanceHolder.GetInstanceAsync(callcenter.Port, callcenter.Ip)
            ?? throw new NullReferenceException("there is no instance of issuble with this port and ip address!");
            issable.OnQueueLeave += ret.Instance_OnQueueLeave;
            issable.OnQueueJoin += ret.Instance_OnQueueJoin;
            issable.OnQueueAssingedToAgent += ret.Instance_OnQueueAssingedToAgent;
            issable.OnQueueAbandon += ret.Instance_OnQueueAbandon;
            return ret;
        }
        catch (NullReferenceException ex)
        {
            Log.Error(ex, "");
            throw;
        }
        catch (Exception ex)
        {

            Log.Error(ex, "");
            throw;
        }

    }

    private void Instance_OnQueueLeave(QueueAssingedToAgentEventArgs e)
    {
        try
        {
            // The event's queue number is compared as text with the decimal form of the configured
            // number; for example, 501 must arrive as "501".
            if (e.QueeNumber != QueueNumber)
                return;

            // A leave seen before any join leaves the count null.
            if (CurrentCount != null)
                CurrentCount--;

        }
        catch (Exception ex)
        {

            Log.Error(ex, "");
        }
    }

    private async Task<string> GetCustomerInfoAsync(string number, CancellationToken token = default)
    {
        try
        {
            // An empty number returns a fixed text without calling the API.
            if (string.IsNullOrEmpty(number))
            {
                return "‼️‼️ #شماره_تماس_خالی_است ‼️‼️";
            }

            var tafsilNumber = new WebTafsilNumbers(number);

            var res = await WebCus.GetByNumberAsync(tafsilNumber.CalcedNumber, token);

            // GetByNumberAsync gives null when the API call fails (it logs why), else the matches.
            if (res == null)
            {
                return $"خطا در فراخوانی api بیرونی جهت دریافت مشخصات مشتری\r\n❌❌❌";
            }

            // The result is always a text to embed in a message: zero, one and several matches
            // each get their own wording, and an exception becomes a text too.
            if (!res.Any())
            {
                return $"⁉️ مشتری با شماره تماس \r\n{tafsilNumber.CalcedNumber}\r\n" +
                    $"#در_سیستم_یافت_نشد.";
            }
            else if (res.Count == 1)
            {
                return $"👤 {res.Single().FullName.FixForTelegram()}";
            }
            else
            {
                return
                    $"#بیش_از_یک_نفر_با_این_اطلاعات_تماس_در_سیستم_یافت_شد\r\n{string.Join("\r\n", res.Select(p => $"👤 {p.FullName.FixForTelegram()}"))}";
            }
        }
        catch (Exception ex)
        {

            Log.Error(ex, "");
            return $"GetCustomerInfoAsync({number}) exception=>{ex.Message}";
        }
    }

    private enum EnTimeExpectation : short
    {
        kotah = 0,
        motarf = 1,
        tolani = 2
    }
    /// <summary>
    /// Maps seconds to three bands: up to 60 gives kotah, 61 to 120 gives motarf, and above 120
    /// gives tolani. For example, 90 returns "motarf", and a negative value falls to kotah. The
    /// enum name is returned.
    /// </summary>
    private static async Task<string> TimeExpectation(int time)
    {
        EnTimeExpectation ret = EnTimeExpectation.kotah;
        try
        {
            if (time <= 60)
            {
                ret = EnTimeExpectation.kotah;
            }
            //between 
            if (time > 60 && time <= 120)
            {
                ret = EnTimeExpectation.motarf;
            }
            if (time > 120)
            {
                ret = EnTimeExpectation.tolani;
            }

        }
        catch(Exception ex)
        {
            Log.Error(ex, "");
        }

        return ret.ToString();
    }
    /// <summary>
    /// As an async void handler, any exception escaping it could not reach the event's caller, so
    /// the whole body is wrapped and logged.
    /// </summary>
    private async void Instance_OnQueueAbandon(QueueAbandonEventArgs e)
    {
        try
        {
            if (e.QueeNumber != QueueNumber)
                return;

            // Takes the Guid stored at this caller's join so that it goes out with the abandon
            // message and is not reused.
            _cusomerNumberToGuidDic.Remove(e.CustomerNumber, out var messageGuid);
            var TelegramBotMessage = _abandonToAgentBot;
            // Hour and minute are not zero-padded; for example, 9:05 prints as 9:5.
            var date = $"{Calendar.MiladiToCalture(e.Date)} {e.Date.Hour}:{e.Date.Minute}\r\n";
            var Queue = $"#صف_{e.QueeName} ({e.QueeNumber})\r\n";
            var customerNumber = e.CustomerNumber;
            var customerInfo = await GetCustomerInfoAsync(e.CustomerNumber);
            TelegramBotMessage.Message = $"❌❌❌❌❌❌❌❌❌❌\r\n#لغو_تماس_مشتری\r\n" +
                 $"{date}" +
                 $"{Queue}" +
                 $"#شماره_مشتری_{customerNumber}\r\n{customerInfo}\r\n" +
                 $"موقعیت در صف:{e.Position}\r\n" +
                 $"#زمان_انتظار_{await TimeExpectation(e.HoldTime)} (ثانیه)\r\n" +
                 $"#افراد منتظر در صف:{CurrentCount}";
            // The Guid is set on the shared bot object, and Sent2web() sends whatever Message and
            // Guid the object holds at that moment.
            _abandonToAgentBot.Guid = messageGuid;
            _abandonToAgentBot.Sent2web();

        }
        catch (Exception ex)
        {

            Log.Error(ex, "");

        }
    }

    private async void Instance_OnQueueAssingedToAgent(QueueAssingedToAgentEventArgs e)
    {
        try
        {
            if (e.QueeNumber != QueueNumber)
                return;


            // Takes the Guid from this caller's join, if one was stored, and sends it with the
            // assignment message.
            _cusomerNumberToGuidDic.Remove(e.CustomerNumber, out var messageGuid);
            var TelegramBotMessage = _assingeToAgentBot;
            var date = $"{Calendar.MiladiToCalture(e.Date)} {e.Date.Hour}:{e.Date.Minute}\r\n";
            var Queue = $"#صف_{e.QueeName} ({e.QueeNumber})\r\n";
            var Agent = $"#اپراتور_{e.AgentName.FixForTelegram()} ({e.AgentNumber})\r\n";
            var customerNumber = e.CustomerNumber;
            var customerInfo = await GetCustomerInfoAsync(e.CustomerNumber);
            TelegramBotMessage.Message = $"✅✅✅✅✅✅✅✅✅✅\r\n#تماس_مشتری_با_شرکت\r\n" +
                 $"{date}" +
                 $"{Queue}" +
                 $"{Agent}" +
                 $"#شماره_مشتری_{customerNumber}\r\n{customerInfo}";
            var message = TelegramBotMessage.Message;
            // The assignment message is sent five seconds after the event.
            await Task.Delay(5000);
            // The text is kept locally, so a join arriving during the delay cannot change the text
            // sent here.
            _assingeToAgentBot.Sent2web(message, messageGuid);

        }
        catch (Exception ex)
        {

            Log.Error(ex, "");

        }
    }

    private async void Instance_OnQueueJoin(QueueJoinEventArgs e)
    {
        try
        {
            if (e.QueeNumber != QueueNumber)
                return;
            // Any earlier Guid for this number is dropped, so a caller who joins again gets a new
            // Guid.
            _cusomerNumberToGuidDic.Remove(e.CustomerNumber, out var messageGuid);
            messageGuid = Guid.NewGuid();
            _cusomerNumberToGuidDic.TryAdd(e.CustomerNumber, messageGuid);
            // The event's Count is narrowed to short.
            CurrentCount = (short)e.Count;
            var customerInfo = await GetCustomerInfoAsync(e.CustomerNumber);
            // Join notices go through the same bot object as assignment messages, but are sent
            // right away with the new Guid.
            var TelegramBotMessage = _assingeToAgentBot;
            TelegramBotMessage.Message = $"⏱⏱⏱⏱⏱⏱⏱⏱⏱⏱⏱\r\n" +
                $"#مشتری_وارد_صف_تماس_شد\r\n{Calendar.MiladiToCalture(e.Date)} {e.Date.Hour}:{e.Date.Minute}\r\n" +
                $"#صف_{e.QueeName} ({e.QueeNumber})\r\n" +
                $"#شماره_مشتری_{e.CustomerNumber}\r\n{customerInfo}\r\n" +
                $"موقعیت در صف:{e.Position}\r\n" +
                $"#افراد منتظر در صف:{CurrentCount}";
            _assingeToAgentBot.Sent2web(_assingeToAgentBot.Message, messageGuid);
        }
        catch (Exception ex)
        {

            Log.Error(ex, "");

        }
    }
}
