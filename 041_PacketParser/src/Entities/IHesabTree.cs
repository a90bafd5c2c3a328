using System;
using PacketParser.Entities.Interfaces;

namespace PacketParser.Entities
{
    /// <summary>
    /// A node of the account tree (kol, moein or tafsil, by Level) with its codes, names, parent,
    /// balance and, for a tafsil, the kind of party (HType) and the group it belongs to.
    /// </summary>
    public interface IHesabTree : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        int Id { get; set; }
        HesabType HType { get; set; }
        int HId { get; set; }
        int Parent { get; set; }
        bool IsUpdated { get; set; }
        int KolId { get; set; }
        int MoeinId { get; set; }
        int TafsilId { get; set; }
        string Name { get; set; }
        bool Special { get; set; }
        string KolName { get; set; }
        string MoeinName { get; set; }
        string CodeTafsil { get; set; }
        decimal Account { get; set; }
        short TafsilLevel { get; set; }
        bool Tedadi { get; set; }
        short GroupId { get; set; }
        int VisitorId { get; set; }
        Guid KolGuid { get; set; }
        Guid MoeinGuid { get; set; }
        Guid TafsilGuid { get; set; }
        Guid TafsilGroupGuid { get; set; }
        Guid VisitorGuid { get; set; }
        Guid GroupGuid { get; set; }
        ENHesabLevel Level { get; set; }
        string Code { get; set; }
        string FullCode { get; set; }
        string ParentName { get; set; }
        ENMahiat Mahiat { get; set; }
        string MahiatName { get; set; }
        string CodeKol { get; set; }
        string CodeMoein { get; set; }
        Guid ParentGuid { get; set; }
        string Description { get; set; }
        DateTime DateM { get; set; }
        bool Peygiri { get; set; }
        bool System { get; set; }
    }
}
