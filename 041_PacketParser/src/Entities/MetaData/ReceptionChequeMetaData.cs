/*
 * Holds sent SMS log entries and a cheque type, serializable through
 * Serializable<ReceptionChequeMetaData>.
 */
using PacketParser.Entities.Sms;
using System.Collections.Generic;

namespace PacketParser.Entities.MetaData
{
    public class ReceptionChequeMetaData : Serializable<ReceptionChequeMetaData>
    {
        public List<SentSmsLog> SmsLogs { get; set; }
        public EnChequeType ChequeType { get; set; }
    }
}
