using System;

namespace PacketParser.Entities.Interfaces.Advertise
{
    /// <summary>
    /// A phone number gathered from a chat on an ad site, with its city and category.
    /// </summary>
    public interface IChatNumber : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string Number { get; set; }
        DateTime DateM { get; set; }
        string City { get; set; }
        string Category { get; set; }
        bool IsUsed { get; set; }
    }
}
