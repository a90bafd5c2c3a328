using System;

namespace PacketParser.Entities.Interfaces.Accounting
{
    /// <summary>
    /// Named selection of detail accounts (tafsil) owned by a user.
    /// </summary>
    public interface ITafsilSelected : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string Code { get; set; }
        string Title { get; set; }
        short? Type { get; set; }
        Guid UGuid { get; set; }
        string Description { get; set; }
    }
}
