/*
 * Maps one entry of a menu to Global_MenuItems: its Type, a TypeGuid stored beside that Type, an
 * Ordinal position and a Status flag. MasterGuid holds the owning Menu's key and MasterItem is
 * that Menu. Modified floors any earlier value at now minus twenty years.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PacketParser;
using PacketParser.Entities;
using PacketParser.Entities.Interfaces.Global;
using JallaLio.Entities.ShopAndSell;

namespace JallaLio.Entities.Global
{
    [Table("Global_MenuItems")]
    public class MenuItem : IMenuItem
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
        public EnMenuItemType Type { get; set; }
        public Guid TypeGuid { get; set; }
        public int Ordinal { get; set; }
        public bool Status { get; set; }
        public Guid MasterGuid { get; set; }
        public Menu MasterItem { get; set; }

    }
}
