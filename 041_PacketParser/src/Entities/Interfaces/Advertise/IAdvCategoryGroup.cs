using System;

namespace PacketParser.Entities.Interfaces.Advertise
{
    /// <summary>
    /// A named group of Divar and Sheypoor categories, each list kept as JSON text.
    /// </summary>
    public interface IAdvCategoryGroup : IHasGuid, IHasModified, IHasStatus, IHasJustGuid
    {
        string Name { get; set; }
        string DivarCategoryList { get; set; }
        string SheypoorCategoryList { get; set; }
    }
}
