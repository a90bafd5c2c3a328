/*
 * Maps rows of the Acc_IxProductNameField table, each pairing a WordId with an EntityGuid, with
 * WordId ordered as the first column.
 */
using System;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces;

namespace JallaLio.Entities.Indexes
{
    [Table("Acc_IxProductNameField")]
    public class IxProductNameField : IIndexEntity
    {
        [Column(Order = 1)]
        public int WordId { get; set; }
        [Column(Order = 2)]
        public Guid EntityGuid { get; set; }
    }
}
