/*
 * Maps a cashier-to-SarNakh link row to table Global_SarNakhCashierRelation, keyed on both Guids
 * together.
 */
using System;
using PacketParser.Entities.Interfaces.Global.Tasks;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace SharedAccEntityFramworkPersistence.Entities.Global.Tasks
{
    [System.ComponentModel.DataAnnotations.Schema.Table("Global_SarNakhCashierRelation")]
    public class SarNakhCashierRelation : ISarNakhCashierRelation
    {
        /// <summary>
        /// Order 0 and 1 set the composite key order: SarNakhGuid first, then CashierGuid.
        /// </summary>
        [Key, Column(Order = 0)]
        public Guid SarNakhGuid { get; set; }

        [Key, Column(Order = 1)]
        public Guid CashierGuid { get; set; }

        public SarNakh SarNakh { get; set; }
    }
}
