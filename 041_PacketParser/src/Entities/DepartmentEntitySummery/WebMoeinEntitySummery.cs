/*
 * Carries a Count and a MinModified timestamp as plain settable data, with no logic.
 */
using System;

namespace PacketParser.Entities.DepartmentEntitySummery
{
    public class WebMoeinEntitySummery
    {
        public int Count { get; set; }
        public DateTime MinModified { get; set; }
    }
}
