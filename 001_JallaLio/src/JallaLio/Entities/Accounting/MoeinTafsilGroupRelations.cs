/*
 * Links one Moein to one TafsilGroup by their Guids and records the Level of that link. MoeinItem
 * and TafsilLevelItem are the navigation properties for the two sides.
 */
namespace JallaLio.Entities.Accounting
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using PacketParser.Entities;
    using PacketParser.Entities.Interfaces.Accounting;

    [Table("Acc_MoeinTafsilLevelRelations")]
    public class MoeinTafsilGroupRelations : IMoeinTafsilGroupRelations
    {
        public Guid MoeinGuid { get; set; }
        public Guid TafsilGroupGuid { get; set; }

        public Moein MoeinItem { get; set; }
        public EnMoeinTafsilRelationLevel Level { get; set; }

        public TafsilGroup TafsilLevelItem { get; set; }
    }
}
