/*
 * Maps a Global_SaveTemp row that keeps a byte array (SerialedData) with a description, Id2, DateM
 * and Status. AsGuid and AsType, a Document value, are stored beside those bytes. Modified floors
 * any value earlier than twenty years before now at that bound.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Global;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace JallaLio.Entities.Global;

[Table("Global_SaveTemp")]
public class SaveTemp : ISaveTemp
{
    [Key]
    public Guid Guid { get; set; }
    [NotMapped]
    private DateTime _modified;

    public DateTime Modified
    {
        get => _modified;
        set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
    }
    public Guid AsGuid { get; set; }
    public Document AsType { get; set; }
    public DateTime DateM { get; set; }
    public int Id2 { get; set; }
    public string Description { get; set; }
    public byte[] SerialedData { get; set; }
    public bool Status { get; set; }
}
