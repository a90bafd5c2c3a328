/*
 * Criteria holder of nullable date bounds and a nullable status, none of which has a default
 * value.
 */
using PacketParser.Entities;
using System;

namespace EntityCache.Filters
{
   public  class DepEnteghalFilter
    {
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public bool? Status { get; set; } 

    }
}
