using System;

namespace EntityCache.Business.Advertise
{
    /// <summary>
    /// One Divar category an ad or a category group is posted under; a list of them is kept as
    /// JSON in DivarCategoryList. Guid and Name are those of the category's AdvCategoryBusiness row
    /// (Type Divar).
    /// </summary>
    public class DivarCategory
    {
        public Guid Guid { get; set; }
        public string Name { get; set; }
    }
}
