/*
 * Holds an id, date, tafsil name, description and price; DateSh has no stored value and is derived
 * from DateM through Calendar.MiladiToCalture on each read.
 */
using PacketParser.Entities;
using System;

namespace PacketParser.BusinessLayer.Models.Aghsat
{
    public class VamModel
    {
        public Guid Guid { get; set; }
        public int Id2 { get; set; }
        public DateTime DateM { get; set; }
        public string DateSh => Calendar.MiladiToCalture(DateM);
        public string TafsilName { get; set; }
        public string Description { get; set; }
        public decimal Price { get; set; }
    }
}
