/*
 * Criteria holder with two nullable dates, a Search string that starts empty, and a TypeList that
 * stays null until assigned.
 */
using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace EntityCache.Filters
{
   public  class BedehiTalabFilter
    {
       public DateTime? Date1 { get; set; }
       public DateTime? Date2 { get; set; }
       public string Search { get; set; } = "";
      public  List<EnBedehiTalabType> TypeList { get; set; } 
    }
}
