/*
 * Holds one detail row of a Ticket, mapped to Global_TicketDetail and tied to its parent through
 * MasterGuid (IHasMasterGuid), with IsSeen and SeenTime tracking.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities.Tickets
{
  [Table("Global_TicketDetail")]
  public class TicketDet : Serializable<ITicketDet>, ITicketDet, IHasMasterGuid
  {
    private EnTargetType _sourceType;
    [Key]
    public Guid Guid { get; set; }
    public Guid MasterGuid { get; set; }
    public DateTime DateM { get; set; }
    public string MetaData { get; set; }
    public string Description { get; set; }
    public Guid SourceGuid { get; set; }
    public EnTargetType SourceType
    {
      get => _sourceType;
      // Same guard as Ticket.SourceType: assigning UnKnown throws NotImplementedException,
      // including through the ITicketDet cast below.
      set => _sourceType =
        value == EnTargetType.UnKnown ?
          throw new NotImplementedException() : value;
    }
    TicketTargetEnum ITicketDet.SourceType { get => (TicketTargetEnum)SourceType; set => SourceType = (EnTargetType)value; }
    public bool IsSeen { get; set; }
    public DateTime? SeenTime { get; set; }
    /// <summary>
    /// Modified and Status exist to satisfy the interfaces, but NotMapped keeps them out of the
    /// table, so they read as defaults after each load.
    /// </summary>
    [NotMapped]
    public DateTime Modified { get; set; }
    [NotMapped]
    public bool Status { get; set; }

    public virtual Ticket Ticket { get; set; }
  }
}
