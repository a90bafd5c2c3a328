using System;

namespace PacketParser.Entities.Interfaces.Advertise
{
    /// <summary>
    /// An ad of a group (GroupGuid); its images, titles, contents and the Divar and Sheypoor
    /// categories it is posted under are each kept as JSON text.
    /// </summary>
    public interface IAdvAdvertise : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string Name { get; set; }
        Guid GroupGuid { get; set; }
        decimal Price { get; set; }
        bool IsPishNevis { get; set; }
        string ImageList { get; set; }
        string TitleList { get; set; }
        string ContentList { get; set; }
        string DivatCategoryList { get; set; }
        string SheypoorCategoryList { get; set; }
    }
}
