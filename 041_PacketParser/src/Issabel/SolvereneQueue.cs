/*
 * Describes a queue by title, number and endpoint, with three telegram bot configs and warning and
 * error thresholds. QueueSemaphoreParam holds each threshold as a number of seconds and a maximum
 * count.
 */
using PacketParser.Entities;

namespace PacketParser.Issabel
{
    public class SolvereneQueue
    {
        public string Title { get; set; }
        public int Number { get; set; }
        public string EndPoint { get; set; }
        public WebTelegramConfig TelegramBot_Abandon { get; set; }
        public WebTelegramConfig TelegramBot_QueueMonitor { get; set; }
        public WebTelegramConfig TelegramBot_Alarm { get; set; }
        public QueueSemaphoreParam WarningConfig { get; set; }
        public QueueSemaphoreParam ErrorConfig { get; set; }
    }

    public class QueueSemaphoreParam
    {
        /// <summary>
        /// Both fields are short, so each tops out at 32767.
        /// </summary>
        public short Seconds { get; set; }
        public short MaxCount { get; set; }
    }
}
