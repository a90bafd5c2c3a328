/*
 * Posts call-queue activity for one queue of a call center to web-hosted Telegram bots.
 * FactoryAsync builds an instance from the call center's queue settings and attaches its handlers
 * to an IssableTcpClient's queue events. Every handler except the state-change one drops events
 * whose queue number differs from its own. A join creates a Guid for the customer number and sends
 * a message under it. A later assignment or abandon removes that Guid and sends its own message
 * with it, so the notices about one caller share a Guid, and each notice embeds a customer lookup
 * from GetCustomerInfoAsync.
 */
using PacketParser.Entities;
using PacketParser;
using Serilog;
using System.Threading.Tasks;
using System;
using PacketParser.Issabel;
using System.Linq;
using PacketParser.EventArgs.Crm.CallCenter;
using PacketParser.Entities.CRM.CallCenter.Asterisk;
using System.Collections.Generic;
using System.Threading;
using IssabelCore.Business;
using System.Reflection.Metadata;
using WebCus = PacketParser.Entities.WebCus;

namespace IssabelCore.Business.QueueManager
{


    //این کلاس باید باید تمام اکشن هایی که روی صف باید به 
    //وقوع بپیونند را اجرا کند که 
    public class QueueSemaphore
    {
        //برای اطلاع رسانی در صف های خاص از رباتی که در برنامه وب 
        //تعریف شده است استفاده می کنیم
        WebTelegramMessage _abandonToAgentBot; //قطع تماس مشتری
        /// <summary>
        /// The three bot fields belong to each instance, so every queue sends through its own
        /// configured bots.
        /// </summary>
        WebTelegramMessage _queueAlarmBot;

        WebTelegramMessage _assingeToAgentBot; //تماس

        /// <summary>
        /// Set only by a join, to the event's Count plus one. Abandon messages report it as the
        /// waiting count, and nothing in this class lowers it.
        /// </summary>
        public short? CurrentCount { get; private set; }
        public string IssubleIp { get; private set; }

        public int IssublePort { get; private set; }

        public string QueueNumber { get; private set; }
        public QueueSemaphoreParam WarningConfig { get; private set; }

        public QueueSemaphoreParam ErrorConfig { get; private set; }

        /// <summary>
        /// Maps a caller's number to the Guid of the message sent when that caller joined. Only
        /// join adds entries, and join, assignment and abandon each remove the caller's entry, so a
        /// number holds at most one Guid.
        /// </summary>
        private Dictionary<string, Guid> _cusomerNumberToGuidDic = new Dictionary<string, Guid>();
        /// <summary>
        /// Reads this queue's thresholds and three bot settings from the call center entry whose
        /// Number matches, and a null Ip becomes an empty string. If Single finds no match or
        /// several, the catch only logs, so the object comes back with just the address and queue
        /// number set.
        /// </summary>
        private QueueSemaphore(SolvereneCallCenterBase callcenter, int queueNumber)
        {
            try
            {
                IssubleIp = callcenter.Ip ?? "";
                IssublePort = callcenter.Port;
                QueueNumber = queueNumber.ToString();

                var q = callcenter.Queues.Single(q => q.Number == queueNumber);

                WarningConfig = q.WarningConfig;
                ErrorConfig = q.ErrorConfig;


                _assingeToAgentBot = new WebTelegramMessage(q.TelegramBot_QueueMonitor);
                _abandonToAgentBot = new WebTelegramMessage(q.TelegramBot_Abandon);
                _queueAlarmBot = new WebTelegramMessage(q.TelegramBot_Alarm);

            }
            catch (Exception e)
            {

                Log.Error(e, "");
            }


        }

        /// <summary>
        /// Subscribes the new instance to five events of the given client. Both catches log and
        /// rethrow, so a null client still reaches the caller as a NullReferenceException.
        /// </summary>
        public static async Task<QueueSemaphore> FactoryAsync(SolvereneCallCenterBase callcenter, int queueNumber, IssableTcpClient instance)
        {
            try
            {
                // The instance is built before the null check, so it is constructed even when
                // the factory then throws.
                var queue = new QueueSemaphore(callcenter, queueNumber);
                if (instance == null)
                {
                    throw new NullReferenceException("there is no instance of issuble with this port and ip address!");
                }

                instance.OnQueueLeave += queue.Instance_OnQueueLeave;
                instance.OnQueueJoin += queue.Instance_OnQueueJoin;
                instance.OnQueueAssingedToAgent += queue.Instance_OnQueueAssingedToAgent;
                instance.OnQueueAbandon += queue.Instance_OnQueueAbandon;
                // This handler is attached once per created instance, so every state
                // change is sent once for each queue subscribed to the same client.
                instance.OnQueueStateChanged += queue.Instance_OnQueueStateChanged;
                return queue;
            }
            catch (NullReferenceException nR)
            {
                Log.Error(nR, "");
                throw;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                throw;
            }
        }

        private async Task Instance_OnQueueStateChanged(object? sender, AsteriskChangeQueueStatusEventArgs e)
        {
            try
            {
                // Each of the three known states gets its own icon row followed by the state's
                // display name, and the text goes out through the queue-monitor bot.
                switch (e.NewState)
                {
                    case IssabelQueueState.STATE_NORMAL:
                        _assingeToAgentBot.Message = "✅✅✅✅✅✅✅✅✅✅\r\nصف در وضعیت " + e.NewState.GetDisplay() + "قرار گرفت";
                        break;
                    case IssabelQueueState.STATE_WARNING:
                        _assingeToAgentBot.Message = "⚠️⚠️⚠️⚠️⚠️⚠️⚠️⚠️⚠️⚠️\r\nصف در وضعیت " + e.NewState.GetDisplay() + "قرار گرفت";

                        break;
                    case IssabelQueueState.STATE_ERROR:
                        _assingeToAgentBot.Message = "❌❌❌❌❌❌❌❌❌❌\r\nصف در وضعیت " + e.NewState.GetDisplay() + "قرار گرفت";
                        break;
                }
                _assingeToAgentBot.Sent2web();
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        /// <summary>
        /// Returns a text line for the message body instead of throwing. The number is normalized
        /// through WebTafsilNumbers before the WebCus lookup. Empty input, an API error, no match,
        /// one match and several matches each yield a different marker text.
        /// </summary>
        private async Task<string> GetCustomerInfoAsync(string number, CancellationToken token = new CancellationToken())
        {
            try
            {
                Log.Error("StartGetCustomerInfoAsync");
                if (string.IsNullOrEmpty(number))
                {
                    return $"‼️‼️ #شماره_تماس_خالی_است ‼️‼️";
                }
                var tafsilNumber = new WebTafsilNumbers(number); ;
                var resp = await WebCus.GetByNumberAsync(tafsilNumber.CalcedNumber, token);
                if (resp.HasError)
                {
                    return $"خطا در فراخوانی api بیرونی جهت دریافت مشخصات مشتری\r\n❌❌❌Errro: {resp.ErrorMessage}";
                }
                if (resp.value == null || !resp.value.Any())
                {
                    return $"⁉️ مشتری با شماره تماس \r\n{tafsilNumber.CalcedNumber}\r\n" +
                        $"#در_سیستم_یافت_نشد.";
                }
                // A resp.Count of one picks the single-name form; any other count lists every
                // returned name, one per line.
                if (resp.Count == 1)
                {
                    return "👤 " + resp.value.Single().FullName.FixForTelegram();
                }
                return "#بیش_از_یک_نفر_با_این_اطلاعات_تماس_در_سیستم_یافت_شد\r\n" + string.Join("\r\n", resp.value.Select(p => "👤 " + p.FullName.FixForTelegram()));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
                // An exception becomes text holding the number and the error message, so the
                // calling handler still sends its notice.
                return $"GetCustomerInfoAsync({number}) exception=>" + ex.Message;
            }
        }

        /// <summary>
        /// Sorts a hold time in seconds into three bands with inclusive upper bounds. For example,
        /// 60 gives very probable, 90 or 120 give high probable, and 150 gives low probable. Zero
        /// or negative values stay in the first band.
        /// </summary>
        private static async Task<EnTimeExpectation> TimeExpectation(int time)
        {
            EnTimeExpectation state = EnTimeExpectation.ENeXPECTATION_VERY_PROB;
            try
            {
                if (time <= 60)
                {
                    state = EnTimeExpectation.ENeXPECTATION_VERY_PROB;

                }
                if (time > 60 && time <= 120)
                {
                    state = EnTimeExpectation.ENeXPECTATION_HIGH_PROB;

                }
                if (time > 120)
                {
                    state = EnTimeExpectation.ENeXPECTATION_LOW_PROB;

                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
            return state;
        }
        async Task Instance_OnQueueAbandon(QueueAbandonEventArgs e)
        {
            try
            {
                Log.Error("StartInstance_OnQueueAbandon");
                // Queue numbers are compared as strings, because QueueNumber stores the
                // constructor's int as text.
                if (e.QueeNumber != this.QueueNumber)
                {
                    return;
                }
                // Taking out the join Guid ties this notice to the caller's join message. If no
                // join was recorded, the out value is the type's default.
                _cusomerNumberToGuidDic.Remove(e.CustomerNumber, out var messageGuid);
                // CurrentCount here is the count recorded by the latest join in this queue and is
                // not recounted for this abandon.
                _abandonToAgentBot.Message = $"❌❌❌❌❌❌❌❌❌❌\r\n#لغو_تماس_مشتری\r\n" +
                    $"{e.Date.MiladiToCalture()} {e.Date.Hour}:{e.Date.Minute}\r\n" +
                    $"#صف_{e.QueeName} ({e.QueeNumber})\r\n" +
                    $"#شماره_مشتری_{e.CustomerNumber}\r\n" +
                    await GetCustomerInfoAsync(e.CustomerNumber) + "\r\n" +
                    $"موقعیت در صف:{e.Position}\r\n" +
                    $"#زمان_انتظار_{(await TimeExpectation(e.HoldTime)).GetDisplay()} ({e.HoldTime}ثانیه)\r\n" +
                    $"#افراد منتظر در صف:{CurrentCount}";
                // This bot sends through its Guid property and the parameterless Sent2web, while
                // the other handlers pass the message and Guid as arguments.
                _abandonToAgentBot.Guid = messageGuid;
                _abandonToAgentBot.Sent2web();

                Log.Error("EndInstance_OnQueueAbandon");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
        async Task Instance_OnQueueAssingedToAgent(QueueAssingedToAgentEventArgs e)
        {
            try
            {
                Log.Error("StartInstance_OnQueueAssingedToAgent");
                if (e.QueeNumber != this.QueueNumber)
                {
                    return;
                }
                // Removing the entry here means a later abandon for the same number finds no Guid.
                _cusomerNumberToGuidDic.Remove(e.CustomerNumber, out var messageGuid);

                // The agent name passes through FixForTelegram like the customer names, while the
                // customer number is inserted as received.
                _assingeToAgentBot.Message = $"✅✅✅✅✅✅✅✅✅✅\r\n#تماس_مشتری_با_شرکت\r\n" +
                    $"{e.Date.MiladiToCalture()} {e.Date.Hour}:{e.Date.Minute}\r\n" +
                    $"#صف_{e.QueeName} ({e.QueeNumber})\r\n" +
                    $"#اپراتور_{e.AgentName.FixForTelegram()} ({e.AgentNumber})\r\n" +
                    $"#شماره_مشتری_{e.CustomerNumber}\r\n" +
                    await GetCustomerInfoAsync(e.CustomerNumber);
                var message = _assingeToAgentBot.Message;

                // The message is composed before the wait and sent after it, and another handler
                // writing to the shared bot during those five seconds does not change the text
                // sent, since it was captured into a local first.
                await Task.Delay(5000);

                _assingeToAgentBot.Sent2web(message, messageGuid);
                Log.Error("EndInstance_OnQueueAssingedToAgent");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }


        async Task Instance_OnQueueJoin(QueueJoinEventArgs e)
        {
            try
            {
                Log.Error("startInstance_OnQueueJoin");
                if (e.QueeNumber != this.QueueNumber)
                {
                    return;
                }

                // A repeated join for the same number first drops the old Guid, so the following
                // TryAdd stores the fresh one.
                _cusomerNumberToGuidDic.Remove(e.CustomerNumber, out var guid);
                var messageGuid = Guid.NewGuid();

                _cusomerNumberToGuidDic.TryAdd(e.CustomerNumber, messageGuid);
                // For example, an event Count of 3 gives 4, and the sum is narrowed to short.
                CurrentCount = (short)(e.Count + 1);

                var info = await GetCustomerInfoAsync(e.CustomerNumber);
                _assingeToAgentBot.Message = $"⏱⏱⏱⏱⏱⏱⏱⏱⏱⏱⏱\r\n" +
                    $"#مشتری_وارد_صف_تماس_شد\r\n{e.Date.MiladiToCalture()} {e.Date.Hour}:{e.Date.Minute}\r\n" +
                    $"#صف_{e.QueeName} ({e.QueeNumber})\r\n" +
                    $"#شماره_مشتری_{e.CustomerNumber}\r\n{info}\r\n" +
                    $"موقعیت در صف:{e.Position}\r\n" +
                    $"#افراد منتظر در صف:{CurrentCount}"
                    ;

                // Sending under messageGuid lets the assignment or abandon notice that follows
                // reuse the same Guid.
                _assingeToAgentBot.Sent2web(_assingeToAgentBot.Message, messageGuid);
                Log.Error("EndInstance_OnQueueJoin");
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }

        }
        /// <summary>
        /// Receives the assignment argument type; after the queue filter it takes no further
        /// action.
        /// </summary>
        async Task Instance_OnQueueLeave(QueueAssingedToAgentEventArgs e)
        {
            try
            {
                if (e.QueeNumber != this.QueueNumber)
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }
    }
}
