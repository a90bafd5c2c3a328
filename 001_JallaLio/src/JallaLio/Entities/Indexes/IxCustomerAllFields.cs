/*
 * Maps rows of the Acc_IxCustomerAllFields table, each pairing a WordId with an EntityGuid and
 * carrying a FullTextWords reference.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities.Indexes
{
    [Table("Acc_IxCustomerAllFields")]
    public class IxCustomerAllFields : IIndexEntity
    {
        [Column(Order = 1)]
        public int WordId { get; set; }
        [Column(Order = 2)]
        public Guid EntityGuid { get; set; }

        public FullTextWords FullTextWords { get; set; }
    }
}
