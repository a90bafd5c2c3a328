/*
 * Short-backed edit kinds, Insert 0, Update 1 and Delete 2, each labelled with its own name.
 */
using static PacketParser.PersianNameAttribute;
namespace PacketParser.Entities;

public enum OrderMode : short
{
    [PersianName("Insert")]
    Insert = 0,

    [PersianName("Update")]
    Update = 1,

    [PersianName("Delete")]
    Delete = 2
}
