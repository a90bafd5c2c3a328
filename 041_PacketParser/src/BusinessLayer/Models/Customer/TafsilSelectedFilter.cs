/*
 * Filter pair of a nullable Status flag and a nullable TafsilGuid.
 */
using System;

namespace PacketParser.BusinessLayer.Models.Customer
{
    public class TafsilSelectedFilter
    {
        public bool? Status { get; set; }
        public Guid? TafsilGuid { get; set; }
    }
}
