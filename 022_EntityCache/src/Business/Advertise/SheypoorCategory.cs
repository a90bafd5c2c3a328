using System;

namespace EntityCache.Business.Advertise
{
    /// <summary>
    /// One Sheypoor category an ad or a category group is posted under; a list of them is kept as
    /// JSON in SheypoorCategoryList. Guid and Name are those of the category's AdvCategoryBusiness row
    /// (Type Sheypoor).
    /// </summary>
    public class SheypoorCategory
    {
        public Guid Guid { get; set; }
        public string Name { get; set; }
    }
}
