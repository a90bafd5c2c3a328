using System;

namespace PacketParser.Entities.Interfaces.Accounting.Tolid
{
    /// <summary>
    /// A cost line of a production formula (MasterGuid): the account (Moein, Tafsil) it is booked
    /// on, its amount, its kind and description.
    /// </summary>
    public interface ITolidFormulaHazine : IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasMasterGuid
    {
        Guid MoeinGuid { get; set; }
        Guid? TafsilGuid { get; set; }
        decimal Price { get; set; }
        HazineType Type { get; set; }
        string Description { get; set; }
    }
}
