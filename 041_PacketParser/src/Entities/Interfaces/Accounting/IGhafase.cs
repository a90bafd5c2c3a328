/*
 * Declares a record of three text parts, Part1 to Part3, with a Description, plus the shared
 * identity, Modified and Status members.
 */
using PacketParser.Entities.Interfaces.Accounting;

namespace PacketParser.Entities.Interfaces.Accounting
{
    public interface IGhafase : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string Part1 { get; set; }
        string Part2 { get; set; }
        string Part3 { get; set; }
        string Description { get; set; }
    }

}
