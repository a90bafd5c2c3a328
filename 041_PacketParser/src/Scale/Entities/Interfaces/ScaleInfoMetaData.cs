/*
 * Declares an empty subclass of WebMetaData_Base that adds no members of its own.
 */
using PacketParser.Entities;

namespace PacketParser.Scale.Entities.Interfaces
{
    public class ScaleInfoMetaData: WebMetaData_Base
    {
    }
}
