/*
 * Records sent SMS entries, one SentSmsLogDet per person, inside a SentSmsLog that looks entries
 * up by PersonId.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PacketParser.Entities.Attendance
{
    public class SentSmsLogDet
    {
        public DateTime Date { get; set; } = DateTime.Now;
        public string Mobiles { get; set; }
        public int PersonId { get; set; }
        public string Message { get; set; }
        public string RefrencedIds { get; set; }
        public string Desc { get; set; }
    }

    public class SentSmsLog
    {
        public List<SentSmsLogDet> Persons { get; set; } = new List<SentSmsLogDet>();
        public string DateSh { get; set; } = "";
        public DateTime LastUpdate { get; set; } = DateTime.Now;
        public SentSmsLogDet GetByPersonId(int personId)
        {
            // SingleOrDefault returns null when Persons is null or has no match, but throws
            // InvalidOperationException if two entries share the id.
            return Persons?.SingleOrDefault(p => p.PersonId == personId);
        }

        public bool ExitsForPersonId(int personId)
        {
            // Comparing the bool? with true turns a null Persons into false.
            return Persons?.Any(p => p.PersonId == personId) == true;
        }

    }
}
