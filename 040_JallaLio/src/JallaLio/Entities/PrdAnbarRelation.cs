/*
 * Stores one product-depot pairing in Acc_PrdAnbarRelation: PrdGuid and AnbarGuid with
 * Column(Order) 0 and 1, the quantities Min, Amount and an optional Max, and navigation properties
 * to Product and Depot.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities
{
    [Table("Acc_PrdAnbarRelation")]
    public class PrdAnbarRelation : IPrdAnbarRelation
    {
        [Column(Order = 0)]
        public Guid PrdGuid { get; set; }
        [Column(Order = 1)]
        public Guid AnbarGuid { get; set; }
        /// <summary>
        /// Min and Amount are non-nullable, so a row with no value stores zero, while Max can be
        /// null.
        /// </summary>
        public decimal Min { get; set; }
        public decimal Amount { get; set; }
        // Stock maximum, added by 001's Add_Max_to_PrdAnbarRelation (nullable since Fix_Min_in_PrdAnbarRelation).
        [Column(TypeName = "decimal(18, 3)")]
        public decimal? Max { get; set; }
        public DateTime Modified { get; set; }
        public Product Product { get; set; }
        public Depot Depot { get; set; }
        public string MetaData { get; set; }
    }
}
