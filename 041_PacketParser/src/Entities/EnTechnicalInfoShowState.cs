/*
 * Whether technical details are shown. Show is 0, so a default value means shown.
 */
using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    public enum EnTechnicalInfoShowState : short
    {
        [PersianName("نمایش بده")] Show = 0,
        [PersianName("نمایش نده")] DontShow = 1,
    }
}
