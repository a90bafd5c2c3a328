using System;

namespace EntityCache.Models.Accounting.Prd
{
    /// <summary>
    /// One tag of a product. The product keeps its tags as one comma separated text (Tags); the
    /// business object splits it into these records (TagList).
    /// </summary>
    public record ProductTagsRecord
    {
        public Guid Guid { get; set; }
        public string Tag { get; set; }
    }
}
