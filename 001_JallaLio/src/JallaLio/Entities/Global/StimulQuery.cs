/*
 * Maps a StimulQuery row with a nullable Guid and Id, an order, a date and an unbounded SecondKey
 * text.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Global;

namespace JallaLio.Entities.Global;

[Table("StimulQuery")]
public class StimulQuery : IStimulQuery
{
    public Guid? Guid { get; set; }

    public int? Id { get; set; }

    public int RefrencedId { get; set; }
    public int Order { get; set; }
    public DateTime Date { get; set; }
    [MaxLength]
    public string SecondKey { get; set; }
    [NotMapped]
    public DateTime Modified { get; set; }
    [NotMapped]
    public bool Status { get; set; }

    /// <summary>
    /// Explicit implementation with its own storage, separate from the public Guid? property;
    /// setting one leaves the other unchanged.
    /// </summary>
    Guid IHasJustGuid.Guid { get; set; }
}
