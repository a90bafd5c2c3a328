/*
 * Carries a Count and a MinModified timestamp as plain settable data, with no logic.
 */
using System;

namespace PacketParser.Entities.DepartmentEntitySummery
{
    public class WebProductEntitySummery
    {
        public int Count { get; set; }
        public DateTime MinModified { get; set; }
    }
}
