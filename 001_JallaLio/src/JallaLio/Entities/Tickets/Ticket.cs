/*
 * Models a ticket mapped to Global_Ticket, with a title, target and source identities, a priority,
 * an optional master ticket, and collections of detail rows and referencing tickets. DateM and
 * Modified start at the creation time and clamp older assignments. SourceType refuses UnKnown on
 * assignment, including writes made through the ITicket view of the property.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities.Tickets
{
  [Table("Global_Ticket")]
  public class Ticket : Serializable<ITicket>, ITicket
  {
    private DateTime _dateM = DateTime.Now;
    private EnTargetType _sourceType;
    private DateTime _modified = DateTime.Now;
    [Key]
    public Guid Guid { get; set; }
    public int Number { get; set; }
    [Required, MaxLength(500)]
    public string Title { get; set; }
    public DateTime DateM
    {
      get => _dateM;
      // Reception substitutes the current time for an old date, but here the value is clamped to
      // exactly twenty years before now. For example, default(DateTime) becomes the cutoff itself.
      set => _dateM =
        value < DateTime.Now.AddYears(-20) ?
          DateTime.Now.AddYears(-20) :
          value;
    }
    public EnTargetType TargetType { get; set; }
    public EnTargetType SourceType
    {
      get => _sourceType;
      // Assigning UnKnown throws NotImplementedException, so any code that sets this must supply a
      // concrete source type.
      set => _sourceType =
        value == EnTargetType.UnKnown ?
          throw new NotImplementedException() : value;
    }
    /// <summary>
    /// The interface exposes SourceType as TicketTargetEnum. The casts convert by underlying
    /// numeric value, and writes through the interface still go through the UnKnown check above.
    /// </summary>
    TicketTargetEnum ITicket.SourceType { get => (TicketTargetEnum)SourceType; set => SourceType = (EnTargetType)value; }
    public Guid TargetGuid { get; set; }
    /// <summary>
    /// Clamped the same way as DateM, to twenty years before now.
    /// </summary>
    public DateTime Modified
    {
      get => _modified;
      set => _modified =
        value < DateTime.Now.AddYears(-20) ?
          DateTime.Now.AddYears(-20) :
          value;
    }
    public string MetaData { get; set; }
    public string Description { get; set; }
    public Guid? ReferenceGuid { get; set; }
    public Guid SourceGuid { get; set; }
    public short StatusId { get; set; }
    public Priority Priority { get; set; }
    public bool Status { get; set; }
    public virtual Ticket MasterTicket { get; set; }
    public ICollection<TicketDet> TicketDets { get; set; }
    public ICollection<Ticket> Refrences { get; set; }
  }
}
