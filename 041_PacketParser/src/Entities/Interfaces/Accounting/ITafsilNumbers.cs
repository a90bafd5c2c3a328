using System;

namespace PacketParser.Entities.Interfaces.Accounting
{
    /// <summary>
    /// A phone number of a detail account (TafsilGuid) with its title; CalcedNumber and Prefix are
    /// the number as worked out from OriginalNumber.
    /// </summary>
    public interface ITafsilNumbers
    {
        Guid TafsilGuid { get; set; }
        long OriginalNumber { get; set; }
        long CalcedNumber { get; }
        short Prefix { get; }
        string Title { get; set; }
    }
}
