using System;

namespace PacketParser.Entities.Interfaces.Accounting.Tolid
{
    /// <summary>
    /// A product line a production formula (MasterGuid) yields: product, depot and quantity.
    /// </summary>
    public interface ITolidFormulaExport : IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasMasterGuid
    {
        Guid ProductGuid { get; set; }
        Guid DepotGuid { get; set; }
        decimal Quantity { get; set; }
        string Description { get; set; }
        Guid? V2Guid { get; set; }
    }
}
