/*
 * Maps a Global_SaveTemp row that stores serialized bytes in SerialedData, tagged with AsGuid, an
 * AsType Document value, a date, Id2 and a description.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Global;

namespace JallaLio.Entities.Global;

[Table("Global_SaveTemp")]
public class SaveTemp : ISaveTemp
{
    [Key] public Guid Guid { get; set; }

    [NotMapped]
    private DateTime _modified;

    public DateTime Modified
    {
        get => _modified;
        set
        {
            // An assigned value older than the current local time minus 20 years is stored as that
            // bound instead.
            var v1 = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
            _modified = v1;
        }
    }



    public Guid AsGuid { get; set; }
    public Document AsType { get; set; }
    public DateTime DateM { get; set; }
    public int Id2 { get; set; }
    public string Description { get; set; }
    public byte[] SerialedData { get; set; }
    public bool Status { get; set; }
}
