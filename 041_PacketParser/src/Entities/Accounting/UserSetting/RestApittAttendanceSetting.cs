/*
 * Holds the cloud attendance API level, initialized to Level1 in line with its DefaultValue. Clone
 * returns a MemberwiseClone, which is independent because the only field is a value type.
 */
using static PacketParser.PersianNameAttribute;

using System.ComponentModel;

namespace PacketParser.Entities.Accounting.UserSetting
{
    public class RestApittAttendanceSetting
    {
        [PersianName("سطح خدمات API  ابری حضور و غیاب")]
        [DefaultValue(EnRestApiAttendanceType.Level1)]
        public EnRestApiAttendanceType RestApiAttendanceType { get; set; } = EnRestApiAttendanceType.Level1;

        public RestApittAttendanceSetting Clone()
        {
            return (RestApittAttendanceSetting)this.MemberwiseClone();
        }

    }
}
