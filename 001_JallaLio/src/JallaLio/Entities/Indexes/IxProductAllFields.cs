/*
 * Maps rows of the Acc_IxProductAllFields table, each pairing a WordId with an EntityGuid, with
 * WordId ordered as the first column.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities.Indexes
{
    [Table("Acc_IxProductAllFields")]
    public class IxProductAllFields : IIndexEntity
    {
        [Column(Order = 1)]
        public int WordId { get; set; }
        [Column(Order = 2)]
        public Guid EntityGuid { get; set; }
    }
}
