using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace PacketParser.Filters
{
    /// <summary>
    /// Receivables and payables due between Date1 and Date2, of the kinds in TypeList; Search, the price range and the Debit, Credit and Countless switches narrow the rows.
    /// </summary>
    public class BedehiTalabFilter
    {
        public DateTime? Date1 { get; set; }
        public DateTime? Date2 { get; set; }
        public string Search { get; set; } = "";
        public List<EnBedehiTalabType> TypeList { get; set; }
        public decimal? FromPrice { get; set; }
        public decimal? ToPrice { get; set; }
        public bool Debit { get; set; }
        public bool Credit { get; set; }
        public bool Countless { get; set; }
    }
}
