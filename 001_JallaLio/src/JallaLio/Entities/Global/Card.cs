/*
 * Maps a Global_Card row holding four text fields, a theme, a tooltip, image bytes and a colour,
 * plus its CardTargetRelation children; Modified is clamped on assignment.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Global;
using SharedAccEntityFramworkPersistence.Entities.Global;

namespace JallaLio.Entities.Global;

[Table("Global_Card")]
public class Card : ICard
{
    [Key]
    public Guid Guid { get; set; }

    [NotMapped]
    private DateTime _modified;

    public DateTime Modified
    {
        get => _modified;
        set
        {
            // Any value earlier than the current local time minus 20 years is raised to that
            // bound, so an unset DateTime.MinValue is stored as now minus 20 years; later values
            // pass through unchanged.
            var v1 = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
            _modified = v1;
        }
    }


    public string TextString1 { get; set; }
    public string TextString2 { get; set; }
    public string TextString3 { get; set; }
    public string TextString4 { get; set; }
    public EnCardTheme Theme { get; set; }
    public string ToolTipMessage { get; set; }
    public byte[] Image { get; set; }
    public string BackColor { get; set; }
    public EnCardType Type { get; set; }
    public bool Status { get; set; }


    public ICollection<CardTargetRelation> DetailItems { get; set; }
}
