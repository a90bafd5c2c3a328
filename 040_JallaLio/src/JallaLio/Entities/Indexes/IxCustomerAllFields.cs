/*
 * Each row links one full-text word id to one customer Guid in Acc_IxCustomerAllFields, with
 * FullTextWords as its navigation.
 */
using PacketParser.Entities.Interfaces;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities.Indexes;

[Table("Acc_IxCustomerAllFields")]
public class IxCustomerAllFields : IIndexEntity
{
    [Column(Order = 1)]
    public int WordId { get; set; }
    [Column(Order = 2)]
    public Guid EntityGuid { get; set; }
    public FullTextWords FullTextWords { get; set; }
}
