using System;

namespace PacketParser.Entities.Interfaces.Accounting.Tolid
{
    /// <summary>
    /// A cost line of a production (MasterGuid): its amount, the account (Moein, Tafsil) it is
    /// booked on and its description.
    /// </summary>
    public interface ITolidHazine : IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasMasterGuid
    {
        Guid MoeinGuid { get; set; }
        Guid? TafsilGuid { get; set; }
        decimal Price { get; set; }
        string Description { get; set; }
    }
}
