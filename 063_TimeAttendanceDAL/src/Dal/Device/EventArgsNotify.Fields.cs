using System;
using System.Data.SqlClient;
using PacketParser.Entities;

namespace TimeAttendanceDAL.Dal.Device
{
    /// <summary>The notice's kind and state and its constructors, which the notice's other piece uses.</summary>
    public partial class EventArgsNotify
    {
        public NotificationEnum NotificationEnum { get; set; }
        public EventNotifyEnumType StatusNotify { get; set; }

        public EventArgsNotify() { }

        public EventArgsNotify(string contextGuid) => ContextGuid = contextGuid;

        /// <summary>A notice read from its row.</summary>
        public EventArgsNotify(string contextGuid, SqlDataReader dr) : this(contextGuid) => LoadData(dr);
    }
}
