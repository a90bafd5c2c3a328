/*
 * One timed event of a WebCall, keeping event and receipt times apart, with a type and metadata
 * text.
 */
using System;

namespace PacketParser.Entities.CRM.CallCenter
{
    public class WebCallDetail
    {
        public DateTime EventDateM { get; set; }
        public DateTime RecieveDateM { get; set; }
        public EnCallCenterEventType Type { get; set; }
        public string MetaData { get; set; }
    }
}
