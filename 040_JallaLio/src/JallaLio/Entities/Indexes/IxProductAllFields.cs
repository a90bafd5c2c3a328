/*
 * Each row pairs one word id with one product Guid in Acc_IxProductAllFields, with Column Order
 * putting WordId first.
 */
using PacketParser.Entities.Interfaces;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities.Indexes;

[Table("Acc_IxProductAllFields")]
public class IxProductAllFields : IIndexEntity
{
    [Column(Order = 1)]
    public int WordId { get; set; }
    [Column(Order = 2)]

    public Guid EntityGuid { get; set; }
}
