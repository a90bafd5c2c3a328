/*
 * Maps a Global_MenuItems row: one typed entry, ordered by Ordinal, that belongs to a Menu through
 * MasterGuid.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Global;

namespace JallaLio.Entities.Global;

[Table("Global_MenuItems")]
public class MenuItem : IMenuItem
{
    [Key] public Guid Guid { get; set; }

    [NotMapped]
    private DateTime _modified;

    public DateTime Modified
    {
        get => _modified;
        set
        {
            // As in Menu, a value earlier than now minus 20 years becomes that bound.
            var v1 = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
            _modified = v1;
        }
    }

    public EnMenuItemType Type { get; set; }
    public Guid TypeGuid { get; set; }
    public int Ordinal { get; set; }
    public bool Status { get; set; }
    /// <summary>
    /// Not nullable, unlike Menu.MasterGuid, so an item always carries a master id; MasterItem is
    /// that Menu.
    /// </summary>
    public Guid MasterGuid { get; set; }

    public Menu MasterItem { get; set; }
}
