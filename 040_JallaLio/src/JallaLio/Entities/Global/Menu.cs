/*
 * Maps a menu row of Global_Menu with a grid size (RowCount by ColumnCount), a required title of
 * at most 500 characters, a description, a type and a Status flag. Its entries are the MenuItem
 * rows of DetailItem.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Global;
using JallaLio.Entities.Shared;

namespace JallaLio.Entities.Global
{
    [Table("Global_Menu")]
    public class Menu : IMenu
    {
        [Key]
        public Guid Guid { get; set; }
        [NotMapped]
        private DateTime _modified;
        public DateTime Modified
        {
            get => _modified;
            // Floors old values instead of replacing them: anything before now minus twenty years
            // is stored as that bound.
            set => _modified = value < DateTime.Now.AddYears(-20) ? DateTime.Now.AddYears(-20) : value;
        }
        public int RowCount { get; set; }
        public int ColumnCount { get; set; }
        [Required, MaxLength(500)]
        public string Title { get; set; }
        public string Description { get; set; }
        public bool Status { get; set; }
        public EnMenuType Type { get; set; }
        public ICollection<MenuItem> DetailItem { get; set; }
    }
}
