using System;
using PacketParser.Entities.SerializeData;

namespace PacketParser.Entities.Interfaces.Accounting
{
    /// <summary>
    /// A group (level) of detail accounts: the code range its members take, the table they come
    /// from, and the moein accounts its members post to for each kind of document.
    /// </summary>
    public interface ITafsilGroup : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string Name { get; set; }
        string Description { get; set; }
        string Tbl { get; set; }
        long CodeMin { get; set; }
        long CodeMax { get; set; }
        Guid MoeinGuid { get; set; }
        Guid MoeinBuyGuid { get; set; }
        Guid MoeinSellGuid { get; set; }
        Guid MoeinBackBuyGuid { get; set; }
        Guid MoeinBackSellGuid { get; set; }
        Guid MoeinPardakhtGuid { get; set; }
        Guid MoeinReceptionGuid { get; set; }
        Guid MoeinAmaniMaNazdDigaranGuid { get; set; }
        Guid MoeinAmaniDigaranNazdMaGuid { get; set; }
        DefualtBazaryabGuidInTafsilGroup BazaryabDefaultGuid { get; set; }
    }
}
