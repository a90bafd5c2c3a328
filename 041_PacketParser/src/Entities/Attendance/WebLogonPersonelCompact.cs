using PacketParser.Attendance.InterFaces;
using PacketParser.Entities.Interfaces;

using System;

namespace PacketParser.Entities.Attendance
{
    public class WebLogonPersonelCompact : ILogOnPersonelCompact
    {
        public Guid Guid { get; set; }

        public DateTime LogTime { get; set; }

        /// <summary>
        /// LogTime is taken as local time at a fixed offset of 210 minutes, that is +03:30; for
        /// example 08:00 gives 08:00+03:30, which is 04:30 UTC.
        /// </summary>
        public DateTimeOffset LogTimeUtc
        {
            get
            {
                // LogTime's Kind is cleared first, because the constructor throws when the Kind is
                // Utc or Local and the offset does not match it.
                return new DateTimeOffset(DateTime.SpecifyKind(LogTime, DateTimeKind.Unspecified), TimeSpan.FromMinutes(210));
            }
        }

        public int PersonNo { get; set; }

        public WebDeviceComapct DeviceInfo { get; set; }

        public WebPersonCompact PersonInfo { get; set; }

        public TypeTaradodEnumType TypeTaradod { get; set; }

        public TypeTaradodEnumType TypeTaradodVacationOrMission { get; set; }

        public DateTime Modified { get; set; }

        public int DeviceNo { get; set; }
    }
}
