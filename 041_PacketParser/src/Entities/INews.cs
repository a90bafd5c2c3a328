/*
 * Describes a news item with a title, quick text, full content, picture, keywords and meta
 * description, a NewsType and a date, plus the shared guid, modified and status contracts.
 */
namespace PacketParser.Entities
{
    using System;
    using Interfaces;
    using PacketParser.Entities.Interfaces;

    public interface INews : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string Category { get; set; }
        DateTime DateM { get; set; }

        string FullContent { get; set; }
        string KeyWords { get; set; }
        string MetaDescription { get; set; }
        string PicUrl { get; set; }
        string QuickText { get; set; }
        string Title { get; set; }
        NewsType Type { get; set; }
    }
}
