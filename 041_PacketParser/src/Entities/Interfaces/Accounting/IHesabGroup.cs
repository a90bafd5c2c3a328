using System;

namespace PacketParser.Entities.Interfaces.Accounting
{
    /// <summary>
    /// Group of accounts with a stored Count and Sum.
    /// </summary>
    public interface IHesabGroup : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string Name { get; set; }
        string Code { get; set; }
        Guid TypeGuid { get; set; }
        int Count { get; set; }
        decimal Sum { get; set; }
    }

}
