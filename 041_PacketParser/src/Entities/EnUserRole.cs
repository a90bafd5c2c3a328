/*
 * User roles numbered 0 to 2: regular user, unit manager and general manager, as their Persian
 * captions say.
 */
using static PacketParser.PersianNameAttribute;

// ReSharper disable once CheckNamespace
namespace PacketParser.Entities
{
    public enum EnUserRole : short
    {
        [PersianName("کاربر عادی")]
        RegularUser = 0,
        [PersianName("مدیر واحد")]
        DepartmentAdmin = 1,
        [PersianName("مدیر کل")]
        Manager = 2
    }
}
