/*
 * Holds a sanad header for reports: a DateTime and a string date, a description, number, SanadSt
 * and SanadType values, a user Guid, its own Guid, a Modified time and a decimal Sum.
 */
using PacketParser.Entities;
using System;

namespace JallaLio.ModelClass
{
   public class SanadReportModel
    {
        public DateTime DateM { get; set; }
        public string DateSh { get; set; }
        public string Description { get; set; }
        public int SanadNo { get; set; }
        public SanadSt SanadSt { get; set; }
        public SanadType SanadType{ get; set; }
        public Guid UserGuid { get; set; }
     
        public Guid Guid { get; set; }
        public DateTime Modified { get; set; }
        public decimal Sum{ get; set; }
       
    }
}
