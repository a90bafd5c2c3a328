/*
 * NotSet is 0, then Low, Medium and High take 1 to 3.
 */
namespace PacketParser.Entities;

public enum LogSumStatus
{
    NotSet = 0,
    Low = 1,
    Medium = 2,
    High = 3

}
