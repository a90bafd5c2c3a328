/*
 * Short-backed device group: _290 is 0, and None is set apart at 100.
 */
using static PacketParser.PersianNameAttribute;

namespace PacketParser.Entities
{
    public enum EnDeviceGroup : short
    {
        [PersianName("290")] _290 = 0,
        [PersianName("None")] None = 100
    }
}
