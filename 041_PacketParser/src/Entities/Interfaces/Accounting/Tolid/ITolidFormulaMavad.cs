using System;

namespace PacketParser.Entities.Interfaces.Accounting.Tolid
{
    /// <summary>
    /// A material line of a production formula (MasterGuid): product, depot and quantity.
    /// </summary>
    public interface ITolidFormulaMavad : IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasMasterGuid
    {
        Guid ProductGuid { get; set; }
        Guid DepotGuid { get; set; }
        decimal Quantity { get; set; }
        string Serial { get; set; }
        string Description { get; set; }
        Guid? V2Guid { get; set; }
    }
}
