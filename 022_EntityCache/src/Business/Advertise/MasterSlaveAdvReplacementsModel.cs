/*
 * Holds two replacement strings, a phone number and optional master and slave GUIDs for one cache
 * context. It has no behaviour of its own.
 */
using PacketParser.Entities;
using PacketParser.Entities.Interfaces;
using System;

namespace EntityCache.Business.Advertise
{
    public class MasterSlaveAdvReplacementsModel : IHasContext
    {
        public MasterSlaveAdvReplacementsModel(string contextGuid) { ContextGuid = contextGuid; }
        public string ContextGuid { get; set; }

        public string AdvReplacement1 { get; set; }
        public string AdvReplacement2 { get; set; }
        public string Phone { get; set; }
        public Guid? MasterGuid { get; set; }
        public Guid? SlaveGuid { get; set; }
    }
}
