/*
 * Describes a link record with a title, URL, target, icon, style, category, parent and ordering,
 * on top of the shared guid, modified and status contracts.
 */
namespace PacketParser.Entities
{
    using System;
    using Interfaces;
    using PacketParser.Entities.Interfaces;

    public interface IHyperLink : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string Category { get; set; }
        bool Enable { get; set; }
        string Icon { get; set; }
        short Order { get; set; }
        Guid ParentGuid { get; set; }
        string Style { get; set; }
        string Target { get; set; }
        string Title { get; set; }
        string Url { get; set; }
    }
}
