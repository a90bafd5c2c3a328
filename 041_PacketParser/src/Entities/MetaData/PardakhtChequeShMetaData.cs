/*
 * Holds sent SMS log entries and a cheque type; its Serializable base is parameterised with
 * ReceptionChequeMetaData.
 */
using PacketParser.Entities.Sms;
using System;
using System.Collections.Generic;

namespace PacketParser.Entities.MetaData
{
    public class PardakhtChequeShMetaData : Serializable<ReceptionChequeMetaData>
    {
        public List<SentSmsLog> SmsLogs { get; set; }
        public EnChequeType ChequeType { get; set; }
    }
}
