/*
 * Short-backed queue events, 0 to 3: a caller joins, abandons, is removed by the system, or
 * reaches an agent.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum EnCallCenterQueueActions : short
    {
        [PersianName("ورود به صف")] QueueCallerJoin,
        [PersianName("انصراف تماس‌گیرنده")] QueueCallerAbandon,
        [PersianName("خروج توسط سیستم")] QueueCallerLeave,
        [PersianName("اتصال به پشتیبان")] QueueAssingedToAgent
    }
}
