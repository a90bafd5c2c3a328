using System;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;

namespace PacketParser.Entities.Interfaces.Accounting.Tolid
{
    /// <summary>
    /// A production formula: the products it uses and makes are its relations.
    /// </summary>
    public interface ITolidFormula : IHasJustGuid, IHasModified
    {
        string Title { get; set; }
        string Description { get; set; }
        DateTime DateM { get; set; }
    }
}
