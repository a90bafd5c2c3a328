/*
 * Describes a product group with codes, HTML text, a picture, a slug and tech info data, plus the
 * shared contracts. Because ParentGuid is nullable, a group can have no parent, and Level stores
 * its depth as a settable int.
 */
namespace PacketParser.Entities
{
    using System;
    using PacketParser.Entities.Interfaces;
    using PacketParser.Settings.Accounting;

    public interface IPrdGroup : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        /// <summary>
        /// Code and FullCode are both long values set independently.
        /// </summary>
        long Code { get; set; }
        string Description { get; set; }
        long FullCode { get; set; }
        string HtmlFull { get; set; }
        string HtmlQuick { get; set; }
        string Name { get; set; }
        string Pic { get; set; }
        bool Special { get; set; }
        string TechInfoData { get; set; }

        Guid? ParentGuid { get; set; }
        ServerStatusForClient ServerStatus { get; set; }
        int Level { get; set; }
        string Slug { get; set; }
    }
}
