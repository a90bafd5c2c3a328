using System;

namespace PacketParser.Entities.Interfaces.Accounting.Tolid
{
    /// <summary>
    /// A material line of a production (MasterGuid): the product taken from a depot, its quantity,
    /// price and second unit.
    /// </summary>
    public interface ITolidMavad : IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasMasterGuid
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
