/*
 * Four modes, 0 to 3, each tagged with a PersianName text equal to its own member name.
 */
using static PacketParser.PersianNameAttribute;
namespace PacketParser.Entities;

public enum Mode
{
    [PersianName("Alert")]
    Alert = 0,

    [PersianName("SaveInPhone")]
    SaveInPhone = 1,

    [PersianName("SaveInSim")]
    SaveInSim = 2,

    [PersianName("Newjersy")]
    Newjersy = 3
}
