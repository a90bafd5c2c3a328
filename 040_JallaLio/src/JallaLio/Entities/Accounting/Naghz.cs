/*
 * Maps the Acc_Naghz table as a Guid-keyed record with a required Message, a short Count, a Status
 * flag and a modification stamp, and no references to other entities.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces.Accounting;

#nullable enable
namespace JallaLio.Entities.Accounting;

[Table("Acc_Naghz")]
public class Naghz : INaghz
{
    [Key]
    public Guid Guid { get; set; }

    #region Implementation of IHasModified

    public DateTime Modified { get; set; }

    #endregion

    [Required] public string Message { get; set; }

    public short Count { get; set; }

    public bool Status { get; set; }
}
