using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    /// <summary>
    /// Leave = 0 is what an uninitialised value reads as.
    /// </summary>
    public enum EnPersonLeaveQuiddity : short
    {
        [PersianName("مرخصی")] Leave = 0,
        [PersianName("اضافه کار")] OverTime = 1,
        [PersianName("ماموریت")] Mission = 2,
        [PersianName("مرخصی با حقوق")] PaymentLeave = 3,
        // The names the leave-request window gives the hourly kinds: an hourly request is written as overtime or as a
        // mission of its day.
        HourlyLeave = OverTime,
        HourlyMission = Mission,
    }
}
