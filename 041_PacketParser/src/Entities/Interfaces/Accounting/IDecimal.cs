/*
 * Declares a named record that holds Country, Description and Abstract text, a decimal LastPrice
 * with its LastUpdate time, and a short IconIndex.
 */
using System;

namespace PacketParser.Entities.Interfaces.Accounting
{
    public interface IDecimal : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string Name { get; set; }
        string Country { get; set; }
        string Description { get; set; }
        string Abstract { get; set; }
        DateTime LastUpdate { get; set; }
        decimal LastPrice { get; set; }
        short IconIndex { get; set; }
    }

}
