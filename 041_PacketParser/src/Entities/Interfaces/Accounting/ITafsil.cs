using System;
namespace PacketParser.Entities.Interfaces.Accounting
{
    /// <summary>
    /// Lowest ledger level (detail account); TafsilGroupGuid gives its group and HType the kind of
    /// party it stands for.
    /// </summary>
    public interface ITafsil : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string Name { get; set; }
        long Code { get; set; }
        string Description { get; set; }
        bool System { get; set; }
        Guid TafsilGroupGuid { get; set; }
        HesabType HType { get; set; }
        DateTime DateM { get; set; }
        string SerializedData { get; set; }
    }
}
