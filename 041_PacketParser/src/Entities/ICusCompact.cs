using System;
using PacketParser.Entities.Interfaces;

namespace PacketParser.Entities
{
    /// <summary>
    /// The short form of a customer used in lists: its name, balance, pictures, group and title,
    /// and whether it is a visitor, supervisor or credit customer.
    /// </summary>
    public interface ICusCompact : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string Name { get; set; }
        string Family { get; set; }
        string FullName { get; }
        decimal Account { get; set; }
        bool Special { get; set; }
        string PicFace { get; set; }
        string PicSign { get; set; }
        Guid GroupGuid { get; set; }
        Guid TitleGuid { get; set; }
        Guid TafsilGroupGuid { get; set; }
        bool IsBazaryab { get; set; }
        bool IsSupervisor { get; set; }
        bool IsEtebari { get; set; }
        ServerStatusForClient ServerStatus { get; set; }
    }
}
