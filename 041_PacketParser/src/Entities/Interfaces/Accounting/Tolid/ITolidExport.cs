using System;

namespace PacketParser.Entities.Interfaces.Accounting.Tolid
{
    /// <summary>
    /// A product line a production (MasterGuid) puts into a depot: product, quantity, price and
    /// second unit.
    /// </summary>
    public interface ITolidExport : IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasMasterGuid
    {
        Guid ProductGuid { get; set; }
        Guid DepotGuid { get; set; }
        decimal Quantity { get; set; }
        decimal Price { get; set; }
        string Serial { get; set; }
        string Description { get; set; }
        Guid? V2Guid { get; set; }
    }
}
