/*
 * Maps rows of the Acc_IxProductNameAndCodeField table, each pairing a WordId with an EntityGuid,
 * with WordId ordered first.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities.Indexes
{
    [Table("Acc_IxProductNameAndCodeField")]
    public class IxProductNameAndCodeField : IIndexEntity
    {
        [Column(Order = 1)]
        public int WordId { get; set; }
        [Column(Order = 2)]
        public Guid EntityGuid { get; set; }
    }
}
