/*
 * Holds sent SMS log entries, with serialization from Serializable<AghsatMMetaData>.
 */
using System;
using System.Collections.Generic;

namespace PacketParser.Entities.MetaData
{
    public class AghsatMMetaData : Serializable<AghsatMMetaData>
    {
        public List<Sms.SentSmsLog> SmsLogs { get; set; }
    }
}
