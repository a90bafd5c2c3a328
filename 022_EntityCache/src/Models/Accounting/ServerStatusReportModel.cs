/*
 * Data contract for one row of a server status report. It carries a record's Guid, ordinal, date,
 * EntityPart type, Id2, total, TafsilName, ServerStatusForClient value and delivery messages.
 * Three read-only properties derive display text: DateSh comes from Date through
 * Calendar.MiladiToShamsi, and TypeForDisplay and ServerStatusForDisplay come through
 * PacketParser.Utilities.GetDisplay.
 */
using PacketParser;
using PacketParser.Entities;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace EntityCache.Models.Accounting
{
    [DataContract]
    public class ServerStatusReportModel
    {
        /// <summary>
        /// Key marks Guid as the identifying property for any code that reads data annotations.
        /// </summary>
        [DataMember, Key]
        public Guid Guid { get; set; } = Guid.Empty;
        [DataMember]
        public int Ordinal { get; set; } = 0;
        [DataMember]
        public DateTime? Date { get; set; } = null;
        [DataMember]
        public string DateSh => Calendar.MiladiToShamsi(Date);
        [DataMember]
        public EntityPart Type { get; set; }
        [DataMember]
        public string TypeForDisplay => PacketParser.Utilities.GetDisplay(Type);
        [DataMember]
        public long Id2 { get; set; } = 0;
        [DataMember]
        public decimal TotalSum { get; set; } = 0;
        [DataMember]
        public string TafsilName { get; set; }
        [DataMember]
        public ServerStatusForClient ServerStatus { get; set; }
        [DataMember]
        public string ServerStatusForDisplay => PacketParser.Utilities.GetDisplay(ServerStatus);
        [DataMember]
        public string DeliveryMessage { get; set; }
        [DataMember]
        public string DeliveryShortMessage { get; set; }
        /// <summary>
        /// Left out of serialization, so the flag stays on the side that set it, and a deserialized
        /// instance has it false.
        /// </summary>
        [IgnoreDataMember]
        public bool IsChecked { get; set; } = false;
    }
}
