using System;
using PacketParser.Entities;

namespace EntityCache.Business.Accounting.Tolid.Base
{
    /// <summary>
    /// A cost row of a production sheet or formula (the row kinds differ, the lists hold them
    /// through this contract).
    /// </summary>
    public interface IBaseHazineBusiness
    {
        Guid Guid { get; set; }
        Guid MasterGuid { get; set; }
        Guid MoeinGuid { get; set; }
        Guid? TafsilGuid { get; set; }
        decimal Price { get; set; }
        string Description { get; set; }
        HazineType Type { get; set; }
    }
}
