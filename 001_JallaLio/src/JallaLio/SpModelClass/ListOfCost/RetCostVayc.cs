/*
 * Holds one cost row of a sanad: SanadNo and ChildNo, a Kol, a Moin and five Taf codes, and Bed
 * and Bes amounts. It also has two date forms, row and sanad descriptions, a SanadSt, and Guids
 * for the row and its sanad.
 */
using PacketParser.Entities;
using System;

namespace JallaLio.SpModelClass.ListOfCost
{
    public class RetCostVayc
    {
        public int SanadNo { get; set; }
        public int Kol { get; set; }
        public int Moin { get; set; }
        public int Taf1 { get; set; }
        public int Taf2 { get; set; }
        public int Taf3 { get; set; }
        public int Taf4 { get; set; }
        public int Taf5 { get; set; }
        public decimal Bed { get; set; }
        public decimal Bes { get; set; }
        public string DateSh { get; set; }
        public DateTime DateM { get; set; }
        public string Description { get; set; }
        public string SanadDescription { get; set; }
        public SanadSt SanadSt { get; set; }
        public int ChildNo { get; set; }
        public Guid Guid { get; set; }
        public Guid SanadGuid { get; set; }
    }
}
