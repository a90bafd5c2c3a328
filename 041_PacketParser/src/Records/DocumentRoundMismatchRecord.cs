using System;
using PacketParser.Entities;

namespace PacketParser.Records;

/// <summary>
/// A voucher whose amounts no longer balance once rounded to the configured number of decimals:
/// its date, the voucher (AsGuid) and its kind (AsType), and its number (Id2).
/// </summary>
public record DocumentRoundMismatchRecord
{
    public DateTime DateM { get; set; }
    public Guid AsGuid { get; set; }
    public Document AsType { get; set; }
    public int Id2 { get; set; }
}
