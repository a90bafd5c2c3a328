using System;
using System.Collections.Generic;
using PacketParser.Entities;

namespace PacketParser.Filters
{
    /// <summary>
    /// Instalment plans; a null or empty Guid, a null date or status and a PardakhtType of 0 leave their criterion unset.
    /// </summary>
    public class AghsatMFilter
    {
        public int PardakhtType { get; set; }
        public Guid? TafsilGuid { get; set; }
        public Guid? GroupGuid { get; set; }
        public Guid? CusGroupGuid { get; set; }
        public Guid? ReceptionGuid { get; set; }
        public List<Guid> TafsilGuidList { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }
        public EnAghsatMStatus? Status { get; set; }
    }
}
