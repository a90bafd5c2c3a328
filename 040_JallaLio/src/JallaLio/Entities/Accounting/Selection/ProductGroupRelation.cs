/*
 * Maps a row of Acc_ProductGroupRelation that pairs one ProductGuid with one GroupGuid, linking a
 * Product to a ProductGroup. Several such rows give one product several groups.
 */
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces.Accounting.Selection;
using PacketParser.Entities.Interfaces.Accounting.Tolid;

namespace JallaLio.Entities.Accounting.Selection
{
    [Table("Acc_ProductGroupRelation")]
    public class ProductGroupRelation : IProductGroupRelation
    {
        public Guid GroupGuid { get; set; }
        public Guid ProductGuid { get; set; }
        public Product Product { get; set; }
        public ProductGroup Group { get; set; }
    }
}
