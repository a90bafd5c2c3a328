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
    }
}
