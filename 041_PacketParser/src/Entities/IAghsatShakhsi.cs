using System;
using PacketParser.Entities.Interfaces;

namespace PacketParser.Entities
{
    /// <summary>
    /// One instalment of a person's plan: the account it is charged to (TafsilGuid, MoeinGuid), its
    /// due date and amount, and the payment that settled it, if any.
    /// </summary>
    public interface IAghsatShakhsi : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        int ID2 { get; set; }
        Guid TafsilGuid { get; set; }
        Guid MoeinGuid { get; set; }
        string Description { get; set; }
        DateTime DateSarResid { get; set; }
        DateTime DateM { get; set; }
        Guid UserGuid { get; set; }
        Guid? PardakhtGuid { get; set; }
        decimal Price { get; set; }
        ENSource Source { get; set; }
    }
}
