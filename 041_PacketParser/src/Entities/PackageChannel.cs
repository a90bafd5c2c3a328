/*
 * Alpha is 1, Beta takes 2 implicitly, and Stable jumps to 4; 0 and 3 have no member.
 */
namespace PacketParser.Entities;

public enum PackageChannel
{
    Alpha = 1,
    Beta,
    Stable = 4
}
