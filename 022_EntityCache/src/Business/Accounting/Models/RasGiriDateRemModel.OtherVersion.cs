/*
 * Pairs a date with a decimal Remain value for one context; DateSh is not stored but recomputed
 * from DateM through Calendar.MiladiToCalture on every read.
 */
using PacketParser.Entities.Interfaces;
using System;

namespace EntityCache.Business.Accounting.Models
{
    public class RasGiriDateRemModel : IHasContext
    {
        public DateTime DateM { get; set; }
        public decimal Remain { get; set; }
        public string DateSh => PacketParser.Calendar.MiladiToCalture(DateM);
        public string ContextGuid { get; set; }

        public RasGiriDateRemModel(string contextGuid)
        {
            ContextGuid = contextGuid;
        }
    }
}
