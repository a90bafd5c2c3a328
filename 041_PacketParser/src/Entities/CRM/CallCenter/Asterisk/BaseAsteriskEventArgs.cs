/*
 * Abstract base for the Asterisk event types, holding raw JSON text, call Uuids, receipt time,
 * context and an Attributes dictionary that has no initializer and may be null.
 */
using System;
using System.Collections.Generic;

namespace PacketParser.Entities.CRM.CallCenter.Asterisk
{
    public abstract class BaseAsteriskEventArgs
    {
        public string FullAsterNetEventJsonData { get; set; }
        public string Uuid { get; set; }
        public string LinkedUuid { get; set; }
        public DateTime DateReceived { get; set; } //dateReceived
        public Dictionary<string, string> Attributes { get; set; }
        public string Context { get; set; }
    }
}
