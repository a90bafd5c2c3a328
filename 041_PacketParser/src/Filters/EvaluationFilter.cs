using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace PacketParser.Filters
{
    /// <summary>
    /// Documents to evaluate; a null member, a number of 0 or an empty list leaves its criterion unset.
    /// </summary>
    public class EvaluationFilter
    {
        public Guid? CashierGuid { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public int Id2From { get; set; }
        public int Id2To { get; set; }
        public List<int> NumberList { get; set; }
        public int SanadNoFrom { get; set; }
        public int SanadNoTo { get; set; }
        public List<int> SanadNoList { get; set; }
        public string Description { get; set; } = "";
    }
}
