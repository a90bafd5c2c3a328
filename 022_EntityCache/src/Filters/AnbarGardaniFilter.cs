/*
 * Criteria holder of nullable date bounds and a nullable status, plus a Description that starts as
 * an empty string rather than null.
 */
using PacketParser.Entities;
using System;

namespace EntityCache.Filters
{
   public  class AnbarGardaniFilter
    {
    public    DateTime? DateFrom { get; set; }
      public  DateTime? DateTo { get; set; }
      public  bool? Status { get; set; }
        public string Description { get; set; } = "";
    }
}
