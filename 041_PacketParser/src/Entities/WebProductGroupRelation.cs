/*
 * Links a product group Guid to an ordinal position and implements the relation interface, whose
 * ProductGuid is reachable only through that interface.
 */
using static PacketParser.PersianNameAttribute;
using System;
using System.ComponentModel.DataAnnotations;

namespace PacketParser.Entities
{
    using static GetValueOrdinal;
    using static IdentityAttribute;

    /// <summary>
    /// ارتباط گروه کالا و گروه کالای منبع
    /// </summary>
    [PersianName("گروه کالا")]
    public class WebProductGroupRelation : PacketParser.Entities.Interfaces.Accounting.Selection.IProductGroupRelation
    {
        [IdentityValue("شناسه برای مقایسه")]
        [PersianName("شناسه گروه")]
        public Guid GroupGuid { get; set; }

        [Ordinal("ردیف")]
        public short Ordinal { get; set; }
        /// <summary>
        /// Explicit implementation, so code holding a WebProductGroupRelation reference cannot see
        /// ProductGuid without casting.
        /// </summary>
        Guid PacketParser.Entities.Interfaces.Accounting.Selection.IProductGroupRelation.ProductGuid { get; set; }
    }


}
