/*
 * Declares a decimal Price at a Date for a TafsilGuid and PrdGuid pair, with an Invalidated flag.
 */
using System;
namespace PacketParser.Entities.Interfaces
{
    public interface ILastPrice : IHasModified
    {
        DateTime Date { get; set; }
        decimal Price { get; set; }
        Guid TafsilGuid { get; set; }
        Guid PrdGuid { get; set; }
        bool Invalidated { get; set; }
    }
}
