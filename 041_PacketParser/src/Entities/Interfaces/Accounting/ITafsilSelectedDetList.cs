using System;

namespace PacketParser.Entities.Interfaces.Accounting
{
    /// <summary>
    /// A detail account (HGuid, of kind HType) listed in a named selection (MasterGuid, see
    /// ITafsilSelected).
    /// </summary>
    public interface ITafsilSelectedDetList : IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasMasterGuid
    {
        Guid HGuid { get; set; }
        short HType { get; set; }
        string Description { get; set; }
    }
}
