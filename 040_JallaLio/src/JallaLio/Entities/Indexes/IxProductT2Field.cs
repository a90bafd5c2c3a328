/*
 * Each row links one word id to one product Guid in Acc_IxProductT2Field, with FullTextWords as
 * its navigation and WordId ordered first.
 */
using PacketParser.Entities.Interfaces;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities.Indexes;

[Table("Acc_IxProductT2Field")]
public class IxProductT2Field : IIndexEntity
{
    [Column(Order = 1)]
    public int WordId { get; set; }
    [Column(Order = 2)]

    public Guid EntityGuid { get; set; }

    public FullTextWords FullTextWords { get; set; }
}
