/*
 * Holds one person group record: a short Id and a Guid, a parent link through the int ParentId,
 * its Level and SubGroups count, a code and a name, and the Modified and Status values its
 * interfaces expose.
 */
using PacketParser.Entities.Interfaces;
using PacketParser.Entities.Interfaces.Attendance;
using System;

namespace PacketParser.Entities.Attendance
{
    public class PersonGroup : IPersonGroup, IHasGuid, IHasModified, IHasStatus, IHasJustGuid, IHasContext
    {
        public string ContextGuid { get; set; }

        public short Id { get; set; }

        public Guid Guid { get; set; }

        public int ParentId { get; set; }

        public short SubGroups { get; set; }

        public short Level { get; set; }

        public string Code { get; set; }

        public string Name { get; set; }

        public bool St { get; set; }

        public bool Check { get; set; }

        public DateTime Modified { get; set; }

        public bool Status { get; set; }
    }
}
