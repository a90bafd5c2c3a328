/*
 * Maps a Global_Menu row that can nest under another menu through MasterGuid and owns MenuItem
 * rows; Modified uses the same 20-year lower clamp as Card.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Global;

namespace JallaLio.Entities.Global;

[Table("Global_Menu")]
public class Menu : IMenu
{
    [Key] public Guid Guid { get; set; }

    [NotMapped]
    private DateTime _modified;

    public DateTime Modified
    {
        get => _modified;
        set
        {
            var v1 = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
            _modified = v1;
        }
    }

    public int RowCount { get; set; }
    public int ColumnCount { get; set; }
    [Required] [MaxLength(500)] public string Title { get; set; }
    public string Description { get; set; }
    public bool Status { get; set; }
    public EnMenuType Type { get; set; }
    /// <summary>
    /// Nullable, so a menu with no master is a top-level one; Master and Details are the parent and
    /// child sides of this link.
    /// </summary>
    public Guid? MasterGuid { get; set; }

    public Menu Master { get; set; }
    public ICollection<MenuItem> DetailItem { get; set; }
    public ICollection<Menu> Details { get; set; }
}
